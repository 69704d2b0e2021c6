/*
 * Builds a text search over purchase order rows. InitializeViewModel creates a new
 * PurchaseOrderRowFilterModel and fills FilterableFields with predicates that reach through the
 * order, supplier, production order and product of each row. It then stores that model in
 * FilterModel. The culture handler is empty, and UpdateFilterableFields only casts FilterModel
 * back to the row filter model type, so after initialization the field list stays as built.
 */
using System;

using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Domain.Components.Paginator;
using ERP.Database;
using ERP.Core.ViewModels.Base;


namespace ERP.Core.ViewModels.PurchaseOrderRows
{
    /// <summary>
    /// Text search filter over purchase order rows, reaching through navigation properties to
    /// order, supplier, production order and product.
    /// </summary>
    public class PurchaseOrderRowsFilterViewModel : BaseFilterViewModel<PurchaseOrderRowModel, PurchaseOrderRow>
    {
        /// <summary>
        /// The filter action is handed to the base class together with a fixed true flag; this
        /// class keeps no reference of its own to either.
        /// </summary>
        public PurchaseOrderRowsFilterViewModel(Action filter) : base(filter, true)
        {
        }

        /// <summary>
        /// Each call replaces FilterableFields and FilterModel with new instances, so any earlier
        /// activation choices on the fields are not carried over to the new list.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Marks this filter as supplying its own filterable expression.
            HasCustomFilterableExpression = true;

            // The predicates below read this.MixedFilterString when they run, not when they are
            // built, so a change to the search text takes effect without rebuilding the list.
            PurchaseOrderRowFilterModel filterModel = new PurchaseOrderRowFilterModel();

            // Each field is a Contains test on MixedFilterString; only the document number field
            // cannot be removed by the user.
            FilterableFields = new System.Collections.Generic.List<FilterableField<PurchaseOrderRow>>
            {
                new FilterableField<PurchaseOrderRow>
                    (purchaseOrderRow => purchaseOrderRow.PurchaseOrder.DocumentNumber.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label") ,isActive:true),

                new FilterableField<PurchaseOrderRow>
                    (purchaseOrderRow => purchaseOrderRow.PurchaseOrder.DocumentDate.ToString().Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label")
                    ,isActive:false),

            new FilterableField<PurchaseOrderRow>
                    (purchaseOrderRow => purchaseOrderRow.PurchaseOrder.Supplier.Name1.ToString().Contains(this.MixedFilterString), Properties.Resources.Entities_Properties_Suppliers_Label
                    ,isActive:true),

            new FilterableField<PurchaseOrderRow>
                    (purchaseOrderRow => purchaseOrderRow.ProductionOrderRow.Order.DocumentNumber.ToString().Contains(this.MixedFilterString), Properties.Resources.Entities_ProductionOrderRow_Properties_OrderDocumentNumber_Label
                    ,isActive:false),

                new FilterableField<PurchaseOrderRow>
                    (purchaseOrderRow => purchaseOrderRow.Product.Code.ToString().Contains(this.MixedFilterString), Properties.Resources.Entities_Product_Properties_Code_Label
                    ,isActive:false),

                new FilterableField<PurchaseOrderRow>
                    (purchaseOrderRow => purchaseOrderRow.Product.Description1.ToString().Contains(this.MixedFilterString), Properties.Resources.Entities_Product_Properties_Description_Label
                    ,isActive:false),


                new FilterableField<PurchaseOrderRow>
                    (purchaseOrderRow => purchaseOrderRow.Product.Description2.ToString().Contains(this.MixedFilterString), Properties.Resources.Entities_Product_Properties_Description2_Label
                    ,isActive:false),

                new FilterableField<PurchaseOrderRow>
                    (purchaseOrderRow => purchaseOrderRow.Product.Description3.ToString().Contains(this.MixedFilterString), Properties.Resources.Entities_Product_Properties_Description3_Label
            ,isActive:false)
            };

            // The new model is assigned only after FilterableFields is set; UpdateFilterableFields
            // relies on it being a PurchaseOrderRowFilterModel.
            FilterModel = filterModel;
        }

        /// <summary>
        /// Culture changes are ignored, so the labels resolved in InitializeViewModel keep the
        /// culture of that call until it runs again.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target,
            System.ComponentModel.PropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// The cast throws if FilterModel is not a PurchaseOrderRowFilterModel.
        /// </summary>
        public override void UpdateFilterableFields()
        {
            // A null FilterModel passes this explicit cast without throwing; only a model of
            // another type fails.
            PurchaseOrderRowFilterModel filterModel = (PurchaseOrderRowFilterModel)FilterModel;
        }

    }
}
