/*
 * Lists customer statistical groups in a paged, sortable grid and opens add, edit,
 * delete-confirmation and undocked windows for them. The constructor wires the filter callback,
 * builds a query that eager-loads each group's parent, and sets up a three-column sorter and a
 * paginator before loading the list once. ModelBuilder wraps each entity in a
 * CustomersStatisticalGroupModel. Child view models get this instance so they can call Filter
 * after a change.
 */
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CustomersStatisticalGroups;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.Utils;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;

namespace ERP.Core.ViewModels
{
    public class CustomersStatisticalGroupsEditableListViewModel : BaseEditableListViewModel<CustomersStatisticalGroupModel, CustomersStatisticalGroup>
    {
        public CustomersStatisticalGroupsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The callback lets the filter view model re-run this list's Filter when its criteria
            // change.
            FilterViewModel = new CustomersStatisticalGroupsFilterViewModel(() => Filter());

            // The parent group is loaded together with each group, so its description can be shown
            // and sorted on.
            var includes = new List<string>()
            {
                "FatherCustomersStatisticalGroup",
            };

            var queryBuilder = new QueryBuilder<CustomersStatisticalGroup>(DbContext.CustomersStatisticalGroups, includes: includes);

            // An always-true condition matches every group, so no row is excluded before the user
            // filters.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            var sortableFields = new List<SortableField<CustomersStatisticalGroup>>()
            {
                new SortableField<CustomersStatisticalGroup>(entity => entity.Code),
                new SortableField<CustomersStatisticalGroup>(entity => entity.Description, SortDirection.Ascending),
                new SortableField<CustomersStatisticalGroup>(entity => entity.FatherCustomersStatisticalGroup.Description),
            };
            Sorter<CustomersStatisticalGroup> sorter = new Sorter<CustomersStatisticalGroup>(sortableFields);

            Paginator = new Paginator<CustomersStatisticalGroup>(queryBuilder, 15, 7, sorter);

            // Fills the grid as soon as the view model is constructed.
            BuildListAsync(ModelBuilder);
        }

        #region Methods

        public override CustomersStatisticalGroupModel ModelBuilder(CustomersStatisticalGroup entity) => new CustomersStatisticalGroupModel(entity);

        public override void Add(object param)
        {
            // A new, unsaved group is wrapped in a model, and this list is passed along with it.
            WindowsManager.OpenWindow(new AddWindow(new CustomersStatisticalGroupAdd(this, new CustomersStatisticalGroupModel(new CustomersStatisticalGroup()))), "CustomersStatisticalGroups.CustomersStatisticalGroupAdd.Title.Text");
        }

        public override void Edit(CustomersStatisticalGroupModel model)
        {
            // Only the id is passed; the edit view model reloads the group from the database.
            WindowsManager.OpenWindow(new EditWindow(new CustomersStatisticalGroupEdit(this, model.Entity.Id)), "CustomersStatisticalGroups.CustomersStatisticalGroupEdit.Title.Text");
        }

        public override void Delete(CustomersStatisticalGroupModel model)
        {
            var customerstatisticalGroupDeleteViewModel = new CustomersStatisticalGroupDeleteViewModel(this, model);
            // The confirmation dialog is bound to the delete view model, whose Delete removes the
            // group and refilters this list.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog()
            {
                DataContext = customerstatisticalGroupDeleteViewModel,
            }));
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // Opens a new CustomersStatisticalGroupsEditableList control in a maximized child
            // window with manual sizing.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new CustomersStatisticalGroupsEditableList()))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual,
            }, "Views.MainWindow.Menu.Items.CustomersStatisticalGroups.Text");
        }

        #endregion
    }
}
