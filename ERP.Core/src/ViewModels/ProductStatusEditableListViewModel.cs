/*
 * Lists product statuses in a paged, sortable grid. The constructor links a filter view model back
 * to Filter, builds a query over DbContext.ProductStatus with a sorter and paginator, and then
 * starts the first load. Add, Edit and Delete open windows or a dialog whose view models get this
 * list as their source. Sort changes a field's direction and reloads, and UndockEditableList opens
 * the list again in a separate window.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.ProductStatus;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Editable list of product statuses. Default order: code, then description descending, then
    /// the default flag.
    /// </summary>
    public class ProductStatusEditableListViewModel : BaseEditableListViewModel<ProductStatusModel, ProductStatus>
    {
        public ProductStatusEditableListViewModel(bool shouldPaginate = true) 
            : base(shouldPaginate)
        {
            // The callback makes every filter change re-run this list's query.
            FilterViewModel = new ProductStatusFilterViewModel(() => this.Filter());

            IQueryBuilder<ProductStatus> queryBuilder = new QueryBuilder<ProductStatus>(DbContext.ProductStatus);
            // Matches every row, so the list starts unfiltered.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // List order sets the priority: Code first, then Description, then IsDefault. For
            // example, two statuses with code "A" and descriptions "Alpha" and "Zeta" list "Zeta"
            // first.
            List<SortableField<ProductStatus>> defaultSortableFields = new List<SortableField<ProductStatus>>
            {
                { new SortableField<ProductStatus>(entity => entity.Code) },
                { new SortableField<ProductStatus>(entity => entity.Description, direction: SortDirection.Descending) },
                { new SortableField<ProductStatus>(entity => entity.IsDefault) }
            };

            Sorter<ProductStatus> sorter = new Sorter<ProductStatus>(defaultSortableFields);

            Paginator = new Paginator<ProductStatus>(queryBuilder, sorter: sorter);

            // Not awaited, so the constructor returns before the rows are loaded.
            BuildListAsync(ModelBuilder);
        }

        /// <summary>
        /// Wraps each loaded entity in its model, both on the first load and on every rebuild.
        /// </summary>
        public override ProductStatusModel ModelBuilder(ProductStatus entity) => new ProductStatusModel(entity);

        public override void Add(object param)
        {
            // The add form gets a blank status wrapped in a model. Nothing is stored until its
            // save succeeds.
            DynaWindow addProductStatusWindow = new AddWindow(new ProductStatusAdd(this, new ProductStatusModel(new ProductStatus())));
            WindowsManager.OpenWindow(addProductStatusWindow, "ProductStatus.ProductStatusAdd.Title.Label");
        }

        public override void Edit(ProductStatusModel model)
        {
            // Only the id is passed, so the edit view model loads the status again through its own
            // context.
            DynaWindow editProductStatusWindow = new EditWindow(new ProductStatusEdit(this, model.Entity.Id));
            WindowsManager.OpenWindow(editProductStatusWindow, "ProductStatus.ProductStatusEdit.Title.Label");
        }

        public override void Delete(ProductStatusModel model)
        {
            // The delete view model gets this list and the row, and the confirmation dialog opens
            // over this list.
            ConfirmDeletionDialog dialog = new ConfirmDeletionDialog() { DataContext = new ProductStatusDeleteViewModel(this, model) };
            this.ShowDialog(dialog.BuildContentPresenterTemplate());
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            // Window
            string windowTitle = "Views.MainWindow.Menu.Items.ProductStatus.Text";
            // A new list control is built for the child window, which opens maximized with manual
            // sizing so it does not shrink to its content.
            DynaWindow dynaWindow = new Child(new ProductStatusEditableList().BuildContentPresenterTemplate()) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
            WindowsManager.OpenWindow(dynaWindow, windowTitle);
        }

        /// <summary>
        /// Changes the sort direction of the given field and then rebuilds the list at once, so the
        /// new order is shown without calling Filter.
        /// </summary>
        public override void Sort(SortableField<ProductStatus> sortableField)
        {
            // Only the direction changes here, and the rebuild on the next line applies the new
            // order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);

            // Rebuilt with the same model factory as the first load, so the rows keep the same
            // type.
            BuildListAsync(ModelBuilder);
        }
    }
}
