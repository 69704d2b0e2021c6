/*
 * Sets up a paged, sortable search list of purchase order rows over DbContext.PurchaseOrderRows.
 * InitializeViewModel creates the filter view model, whose callback reruns Filter, then a query
 * builder with eager-load paths, a sorter and a paginator. Sort depends on that paginator already
 * existing. Unlike the production and sales row lists here, it sets no guest path strings. Fetched
 * entities become PurchaseOrderRowModel objects through ModelBuilder, and GetSearchListWindow
 * hosts the PurchaseOrderRowsSearchList control bound to this view model.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Domain;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using ERP.Core.Models;
using ERP.Database;

using ERP.Core.ViewModels.PurchaseOrderRows;

namespace ERP.Core.ViewModels
{
    public class PurchaseOrderRowsSearchListViewModel : BaseSearchListViewModel<PurchaseOrderRowModel, PurchaseOrderRow>
    {
        #region  Constructors

        public PurchaseOrderRowsSearchListViewModel(int id, UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null) : base(id, dynaWindow)
        { }
        
        public PurchaseOrderRowsSearchListViewModel(UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null) : base(dynaWindow)
        { }

        #endregion


        #region base methods

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            FilterViewModel = new PurchaseOrderRowsFilterViewModel(() => { Filter(); });
            // The includes cover the purchase order, the production order behind the row, the
            // product with its group and category, and the three measure units, all of which the
            // sort keys read.
            var includePaths = new List<string>
            {
                "PurchaseOrder",
                "ProductionOrderRow.Order",
                "Product",
                "Product.ProductGroup",
                "Product.ProductCategory",
                "MainMeasureUnit",
                "AlternativeMeasureUnit",
                "InvoiceMeasureUnit",
            };

            var queryBuilder = new Domain.Components.Queries.QueryBuilder<PurchaseOrderRow>(DbContext.PurchaseOrderRows, includes: includePaths);
            // A predicate that is always true, so the default where list does not narrow the rows.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Ten sort keys. The purchase order's document number is the only one given 2 and all
            // others get 0. Dates and quantities are turned into strings through ToString.
            Sorter<PurchaseOrderRow> sorter = new Sorter<PurchaseOrderRow>(new List<SortableField<PurchaseOrderRow>>
            {
                new SortableField<PurchaseOrderRow>(entity => entity.PurchaseOrder.DocumentNumber      , 2),
                new SortableField<PurchaseOrderRow>(entity => entity.PurchaseOrder.DocumentDate.ToString()       , 0),
                new SortableField<PurchaseOrderRow>(entity => entity.Product.Code               , 0),
                new SortableField<PurchaseOrderRow>(entity => entity.MainMeasureUnit.Code       , 0),
                new SortableField<PurchaseOrderRow>(entity => entity.MainQuantity.ToString()    , 0),
                new SortableField<PurchaseOrderRow>(entity => entity.AlternativeMeasureUnit.Code, 0),
                new SortableField<PurchaseOrderRow>(entity => entity.AlternativeQuantity.ToString(), 0),
                new SortableField<PurchaseOrderRow>(entity => entity.InvoiceMeasureUnit.Code    , 0),
                new SortableField<PurchaseOrderRow>(entity => entity.InvoiceQuantity.ToString() , 0),
                new SortableField<PurchaseOrderRow>(entity => entity.ProductionOrderRow.Order.DocumentNumber , 0)
            });
            // Five rows per page and a pages display limit of seven, as in the other row lists
            // here.
            Paginator = new Domain.Components.Paginator.Paginator<PurchaseOrderRow>(queryBuilder, pageSize: 5, pagesDisplayLimit: 7, sorter: sorter);
        }

        public override PurchaseOrderRowModel ModelBuilder(PurchaseOrderRow entity)
        {
            var model = new PurchaseOrderRowModel(entity);
            return model;
        }

        public override UserControls.ApplicationFunctionalities.Templates.Windows.SearchListWindow GetSearchListWindow()
        {
            // The search list control takes this view model as its DataContext, so its bindings
            // resolve against this instance.
            return new UserControls.ApplicationFunctionalities.Templates.Windows.SearchListWindow(new UserControls.PurchaseOrderRows.PurchaseOrderRowsSearchList
            {
                DataContext = this
            });
        }

        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first, then the local flag is set.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #endregion


        #region DefaultRelations

        public override bool CanOpenWindow(PurchaseOrderRowModel model)
        {
            // Returns false for every purchase order row model.
            return false;
        }
        #endregion

        public override void Sort(SortableField<PurchaseOrderRow> sortableField)
        {
            // The sorter's directions are updated before the rebuild, and ModelBuilder turns each
            // fetched entity into a model.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
    }
}
