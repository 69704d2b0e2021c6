/*
 * Shows pallet types as a paged, sortable and filterable list, and opens the add, edit,
 * delete-confirmation and undocked windows for them. The constructor wires a filter callback, a
 * query over the context's pallet types, a sorter and a paginator, in that order, and only then
 * builds the list. ModelBuilder is passed to BuildListAsync to turn each PalletType into the
 * PalletTypeModel row the list shows. Add, Edit and Delete hand this list to the screens they
 * open.
 */
#region

using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.PalletTypes;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;

#endregion

namespace ERP.Core.ViewModels
{
    public class PalletTypesEditableListViewModel : BaseEditableListViewModel<PalletTypeModel, PalletType>
    {
        #region Constructors

        public PalletTypesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Applying the filter calls back into this list's Filter, so the filter view model
            // needs no reference to the list.
            FilterViewModel = new PalletTypesFilterViewModel(() => { Filter(); }
            );

            // The query reads from this list's own DbContext.
            IQueryBuilder<PalletType> queryBuilder = new QueryBuilder<PalletType>(DbContext.PalletTypes);

            // A where-clause that is always true, so the query keeps every pallet type until the
            // filter adds conditions.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Only the code and the three description fields can be sorted.
            Sorter<PalletType> sorter = new Sorter<PalletType>(new List<SortableField<PalletType>> {
                new SortableField<PalletType>(entity => entity.Code),
                new SortableField<PalletType>(entity => entity.Description1),
                new SortableField<PalletType>(entity => entity.Description2),
                new SortableField<PalletType>(entity => entity.Description3)
            });

            // Pages of 15 rows; the 7 is passed on to the paginator as it stands.
            Paginator = new Paginator<PalletType>(queryBuilder, 15, 7, sorter);

            // Built last, because BuildListAsync reads the paginator set above.
            BuildListAsync(ModelBuilder);
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Each row wraps the entity itself, so Edit and Delete reach it through model.Entity.
        /// </summary>
        public override PalletTypeModel ModelBuilder(PalletType entity)
        {
            return new PalletTypeModel(entity);
        }

        public override void Add(object param)
        {
            // The add form edits a new, unsaved PalletType. No window state is set here, so the
            // window keeps the AddWindow defaults rather than opening maximized.
            WindowsManager.OpenWindow(
                new AddWindow(new PalletTypeAdd(this, new PalletTypeModel(new PalletType())), false),
                "PalletType.PalletTypeAdd.Title.Label");
        }

        public override void Edit(PalletTypeModel model)
        {
            // Only the Id is passed, so the edit screen loads its own copy with the child
            // collections.
            WindowsManager.OpenWindow(
                new EditWindow(new PalletTypeEdit(this, model.Entity.Id), false),
                "PalletType.PalletTypeEdit.Title.Label");
        }

        public override void Delete(PalletTypeModel model)
        {
            // Nothing is deleted here: the confirmation dialog gets a PalletTypeDeleteViewModel
            // built from this list and the chosen row, and the dialog title is empty.
            ShowDialog(
                ContentPresenterTemplate.BuildContentPresenterTemplate(
                    new ConfirmDeletionDialog
                    {
                        DataContext = new PalletTypeDeleteViewModel(this, model)
                    }
                ),
                string.Empty
            );
        }

        public override void UndockEditableList(object param)
        {
            // The base call runs first; a new PalletTypesEditableList control then opens in a
            // child window.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(
                new Child(
                    ContentPresenterTemplate.BuildContentPresenterTemplate(
                        new PalletTypesEditableList()
                    )
                )
                {
                    WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual
                },
                "Views.MainWindow.Menu.Items.PalletTypes.Text");
        }

        #endregion
    }
}
