/*
 * Filters purchase order rows for the product stocks view by order date range and closed state.
 * InitializeViewModel creates one PurchaseOrderRowFilterModel, captures it in all three predicates
 * and stores it as FilterModel. As a result, edits made through FilterModel change what the
 * predicates test the next time they run.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.PurchaseOrderRows;
using ERP.Domain.Components.Paginator;
using ERP.Database;

using System;
using System.Collections.Generic;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.PurchaseOrderRows
{
    public class PurchaseOrderRowsProductStocksFilterViewModel : BaseFilterViewModel<PurchaseOrderRowModel, PurchaseOrderRow>
    {
        /// <summary>
        /// Passes the filter action and a true flag to the base.
        /// </summary>
        public PurchaseOrderRowsProductStocksFilterViewModel(Action filter) : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            AdvancedFilter = new PurchaseOrderRowsAdvancedFilter(this);

            PurchaseOrderRowFilterModel filterModel = new PurchaseOrderRowFilterModel();

            // Each predicate lets every row through while its criterion is null. The two dates are
            // inclusive bounds on the parent order's DocumentDate. ClosedOnly set to true keeps
            // only closed rows, false keeps only open rows, and null keeps both.
            FilterableFields = new List<FilterableField<PurchaseOrderRow>>
            {
                new FilterableField<PurchaseOrderRow>
                    (purchaseOrderRow => filterModel.StartDate == null || (filterModel.StartDate!=null && purchaseOrderRow.PurchaseOrder.DocumentDate >= filterModel.StartDate), App.Resources.GetByKey("Entities.Default.Properties.From.Label") , isActive: true),

                new FilterableField<PurchaseOrderRow>
                    (purchaseOrderRow => filterModel.EndDate == null || (filterModel.EndDate!=null && purchaseOrderRow.PurchaseOrder.DocumentDate <= filterModel.EndDate), App.Resources.GetByKey("Entities.Default.Properties.To.Label") , isActive: true),

                new FilterableField<PurchaseOrderRow>
                    (purchaseOrderRow => filterModel.ClosedOnly == null ||(filterModel.ClosedOnly != null && filterModel.ClosedOnly == purchaseOrderRow.IsClosed), App.Resources.GetByKey("Entities.Default.Properties.To.Label") , isActive: true)
            };

            FilterModel = filterModel;
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target,
            System.ComponentModel.PropertyChangedEventArgs args)
        {
        }

        public override void UpdateFilterableFields()
        {
            PurchaseOrderRowFilterModel filterModel = (PurchaseOrderRowFilterModel)FilterModel;
        }
    }
}
