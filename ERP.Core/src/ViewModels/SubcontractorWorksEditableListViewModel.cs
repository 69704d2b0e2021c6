/*
 * Drives the subcontractor works list screen. The constructor wires a filter view model that
 * re-runs Filter, a query over DbContext.SubcontractorWorks that includes Supplier, three sortable
 * fields and a paginator, then starts building the list, wrapping each entity in a model through
 * ModelBuilder. Add, Edit and Delete pass this list to the window or dialog they open, and
 * undocking moves the list into its own maximized window.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.SubcontractorWorks;
using ERP.Database;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Core.UserControls.SubcontractorWorks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Class that represents a SubcontractorWork EditableListViewModel.
    /// </summary>
    public class SubcontractorWorksEditableListViewModel : BaseEditableListViewModel<SubcontractorWorkModel, SubcontractorWork>
    {
        public SubcontractorWorksEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new SubcontractorWorksFilterViewModel(() => Filter());

            // Supplier is included because the third sort field orders by Supplier.Name1.
            List<string> navigationProperties = new List<string>() { nameof(SubcontractorWork.Supplier) };
            IQueryBuilder<SubcontractorWork> queryBuilder = new QueryBuilder<SubcontractorWork>(DbContext.SubcontractorWorks, null, null, null, navigationProperties);
            // The default condition is always true, so no row is excluded before the user filters.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            var sortableList = new List<SortableField<SubcontractorWork>>
            {
                new SortableField<SubcontractorWork>((entity) => entity.Code),
                new SortableField<SubcontractorWork>((entity) => entity.Description, 1, 0),
                new SortableField<SubcontractorWork>((entity) => entity.Supplier.Name1)
            };

            Sorter<SubcontractorWork> sorter = new Sorter<SubcontractorWork>(sortableList);

            Paginator = new Paginator<SubcontractorWork>(queryBuilder, 15, 7, sorter);

            // The call is not awaited, so the constructor can return while the first page is still
            // loading.
            BuildListAsync(ModelBuilder);
        }

        public override SubcontractorWorkModel ModelBuilder(SubcontractorWork entity)
        {
            return new SubcontractorWorkModel(entity);
        }

        public override void Add(object param)
        {
            // A fresh, unsaved entity is wrapped in a model for the add window.
            WindowsManager.OpenWindow(new AddWindow(new SubcontractorWorkAdd(this, new SubcontractorWorkModel(new SubcontractorWork())), false), "SubcontractorWorks.SubcontractorWorkAdd.Title.Label");
        }

        public override void Edit(SubcontractorWorkModel model)
        {
            // Only the id is passed, not the model already in the list.
            WindowsManager.OpenWindow(new EditWindow(new SubcontractorWorkEdit(this, model.Entity.Id), false), "SubcontractorWorks.SubcontractorWorkEdit.Title.Label");
        }

        public override void Delete(SubcontractorWorkModel model)
        {
            // The confirmation dialog's view model gets this list and the model to delete, and the
            // dialog title is empty.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate
                (
                    new Core.UserControls.Dialogs.ConfirmDeletionDialog
                    {
                        DataContext = new SubcontractorWorkDeleteViewModel(this, model)
                    }
                ), string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            // The base class handles this docked instance first, then a new list control is hosted
            // in a maximized child window that does not size to its content.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(
                new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new SubcontractorWorksEditableList())) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual }
            , "Views.MainWindow.Menu.Items.SubcontractorWorks.Text");
        }
    }
}
