/*
 * Defines the purchase order filters. Text predicates look for MixedFilterString in document
 * fields and related names. Selection predicates read a PurchaseOrderFilterModel captured by
 * closure and let every order through when their value is null. InitializeViewModel builds the
 * list, publishes the model as FilterModel, and creates the advanced filter control with this view
 * model. The row open/closed predicate is chosen once from the model's value at build time, so
 * UpdateFilterableFields replaces it whenever a filter is restored.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.PurchaseOrders
{
    public class PurchaseOrdersFilterViewModel : BaseFilterViewModel<PurchaseOrderModel, PurchaseOrder>
    {
        public PurchaseOrdersFilterViewModel(Action filter) : base(filter)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            HasCustomFilterableExpression = true;
            var filterModel = new PurchaseOrderFilterModel();
            // Order matters: UpdateFilterableFields replaces the entry at index 12 by position, so
            // adding or removing earlier entries would overwrite a different filter. The selection
            // predicates read filterModel members when the query is built. The product group,
            // product and category predicates look only at non-deleted rows, and an order matches
            // if any such row fits.
            FilterableFields = new List<FilterableField<PurchaseOrder>>() 
            {
                // TEXT FIELDS
                new FilterableField<PurchaseOrder>(purchaseOrder => purchaseOrder.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label")),
                new FilterableField<PurchaseOrder>(purchaseOrder => purchaseOrder.DocumentDate.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label")),
                new FilterableField<PurchaseOrder>(purchaseOrder => purchaseOrder.PaymentMethod.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label")),
                new FilterableField<PurchaseOrder>(purchaseOrder => purchaseOrder.PurchaseRequestReference.Contains(MixedFilterString), App.Resources.GetByKey("Entities.PurchaseOrder.Properties.PurchaseRequestReference.Label")),

                // SEARCH LIST FIELDS
                new FilterableField<PurchaseOrder>(purchaseOrder => purchaseOrder.SupplierId == filterModel.SupplierId && filterModel.SupplierId != null || filterModel.SupplierId == null, App.Resources.GetByKey("Entities.Properties.Suppliers.Label"), false, true),
                new FilterableField<PurchaseOrder>(purchaseOrder => purchaseOrder.Supplier.Name1.Contains(MixedFilterString) || purchaseOrder.Supplier.Name2.Contains(MixedFilterString) || purchaseOrder.Supplier.Name3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.PurchaseOrder.SupplierFilter.Label")),
                new FilterableField<PurchaseOrder>(purchaseOrder => filterModel.ProductGroupId == null || filterModel.ProductGroupId != null && purchaseOrder.PurchaseOrderRows.Any(purchaseOrderRow => purchaseOrderRow.Product.ProductGroupId == filterModel.ProductGroupId && !purchaseOrderRow.IsDeleted), App.Resources.GetByKey("Entities.Product.Properties.ProductGroup.Label"), false, true),
                new FilterableField<PurchaseOrder>(purchaseOrder => filterModel.ProductId == null || filterModel.ProductId != null && purchaseOrder.PurchaseOrderRows.Any(purchaseOrderRow => purchaseOrderRow.ProductId == filterModel.ProductId && !purchaseOrderRow.IsDeleted), App.Resources.GetByKey("Entities.Product.Properties.Product.Label"), false, true),
                new FilterableField<PurchaseOrder>(purchaseOrder => filterModel.ProductCategoryId == null || filterModel.ProductCategoryId != null && purchaseOrder.PurchaseOrderRows.Any(purchaseOrderRow => purchaseOrderRow.ProductCategoryId == filterModel.ProductCategoryId && !purchaseOrderRow.IsDeleted), App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"), false, true),
                new FilterableField<PurchaseOrder>(purchaseOrder => purchaseOrder.Supplier.StatisticalGroupId == filterModel.SupplierStatisticalGroupId && filterModel.SupplierStatisticalGroupId != null || filterModel.SupplierStatisticalGroupId == null, App.Resources.GetByKey("Entities.Customer.Properties.StatisticalGroup.Label"), false, true),
                new FilterableField<PurchaseOrder>(purchaseOrder => purchaseOrder.DocumentDate >= filterModel.StartDate && filterModel.StartDate != null || filterModel.StartDate == null, App.Resources.GetByKey("Entities.ProjectRowActualDuration.Properties.StartDate.Label"), false, true),
                new FilterableField<PurchaseOrder>(purchaseOrder => purchaseOrder.DocumentDate <= filterModel.EndDate && filterModel.EndDate != null || filterModel.EndDate == null, App.Resources.GetByKey("Entities.ProjectRowActualDuration.Properties.EndDate.Label"), false, true),
                new FilterableField<PurchaseOrder>(_getIsClosedExpression(filterModel), App.Resources.GetByKey("Entities.Order.Properties.Show.Label"), true, true),
                new FilterableField<PurchaseOrder>(purchaseOrder => purchaseOrder.StateId == filterModel.ProductTransactionStateFilterId && filterModel.ProductTransactionStateFilterId != null ||  filterModel.ProductTransactionStateFilterId == null, App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label"), false, true),

                // COMBO FIELDS
                new FilterableField<PurchaseOrder>(purchaseOrder => filterModel.DepositId == null || filterModel.DepositId != null && purchaseOrder.DepositId == filterModel.DepositId, App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label"), false, true),
                new FilterableField<PurchaseOrder>(purchaseOrder => purchaseOrder.Deposit.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositFilter.Label")),
                new FilterableField<PurchaseOrder>(purchaseOrder => filterModel.PurchaseOrderReasonId == null || filterModel.PurchaseOrderReasonId != null && purchaseOrder.PurchaseOrderReasonId == filterModel.PurchaseOrderReasonId, App.Resources.GetByKey("Entities.PurchaseOrderReason.Item.Label"), false, true),
            };

            // Published after the list is built, so FilterModel is the same instance that the
            // predicates above captured.
            FilterModel = filterModel;
            AdvancedFilter = new PurchaseOrdersAdvancedFilter(this);
        }

        /// <summary>
        /// Culture changes trigger nothing here; labels are read from App.Resources only when
        /// InitializeViewModel builds the fields.
        /// </summary>
        protected override 
            void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }

        public override void UpdateFilterableFields()
        {
            // This is called each time the filter is restored, purpose is to restore the custom expression
            var filterModel = (PurchaseOrderFilterModel)FilterModel;
            // The cast requires FilterModel to hold a PurchaseOrderFilterModel. The predicate is
            // rebuilt because _getIsClosedExpression fixes its choice when called instead of
            // reading the model during the query.
            FilterableFields[12].Predicate = _getIsClosedExpression(filterModel);
        }

        /// <summary>
        /// Picks one of three expressions from PurchaseOrderRowsFilterId. Null, 0, or an id
        /// matching neither constant gives a predicate that is true for every order.
        /// </summary>
        private Expression<Func<PurchaseOrder, bool>> _getIsClosedExpression(PurchaseOrderFilterModel filterModel)
        {
            if(filterModel.PurchaseOrderRowsFilterId != null && filterModel.PurchaseOrderRowsFilterId != 0)
            {
                if(filterModel.PurchaseOrderRowsFilterId == PurchaseOrderRowFilterModel.OnlyOpen )
                {
                    // An order counts as open when at least one non-deleted row is not closed; an
                    // order with no non-deleted rows fails this test.
                    return x => x.PurchaseOrderRows.Where(y => !y.IsDeleted).Any(y => !y.IsClosed);
                }

                if (filterModel.PurchaseOrderRowsFilterId == PurchaseOrderRowFilterModel.OnlyClosed)
                {
                    // An order counts as closed when every non-deleted row is closed. All is true
                    // on an empty set, so an order whose rows are all deleted, or that has no
                    // rows, also counts as closed.
                    return x => x.PurchaseOrderRows.Where(y => !y.IsDeleted).All(y => y.IsClosed);
                }
            }

            return x => true;
        }
    }
}
