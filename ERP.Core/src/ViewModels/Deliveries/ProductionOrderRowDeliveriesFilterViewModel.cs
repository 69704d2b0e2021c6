/*
 * Filters the deliveries of production order rows. InitializeViewModel builds eight fields, each a
 * predicate on a Delivery entity with a label, then installs a
 * ProductionOrderRowDeliveryFilterModel as FilterModel. The predicates follow the delivery's
 * production order row to its order and product, or its plant to the plant's suppliers. Each one
 * tests whether the text found there contains MixedFilterString. The System.Action given to the
 * constructor goes to the base class together with true.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Linq;

namespace ERP.Core.ViewModels.Deliveries
{
    public class ProductionOrderRowDeliveriesFilterViewModel : BaseFilterViewModel<ProductionOrderRowDeliveryModel, Delivery>
    {

        public ProductionOrderRowDeliveriesFilterViewModel(System.Action filter) : base(filter, true) { }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            HasCustomFilterableExpression = true;

            var filterModel = new ProductionOrderRowDeliveryFilterModel(null);
            // Date and document number come from the row's order. The holder field matches when
            // any supplier linked to the delivery's plant has a Name1 containing the text. The
            // product reference field matches when any of the product's supplier references
            // contains the text, so one matching reference is enough for the delivery to pass.
            FilterableFields = new System.Collections.Generic.List<FilterableField<Delivery>>
            {
                new FilterableField<Delivery>(
                    (delivery) => delivery.ProductionOrderRow.Order.Date.ToString().Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Date.Label"), true),

                new FilterableField<Delivery>(
                (delivery) => delivery.ProductionOrderRow.Order.DocumentNumber.Contains(MixedFilterString),
                     App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.OrderDocumentNumber.Label")),

                new FilterableField<Delivery>(
                (delivery) => delivery.Plant.SupplierPlants.Any(x => x.Supplier.Name1.Contains(MixedFilterString)),
                    Resources.Entities_ProductStock_Properties_Holder_Label),

                 new FilterableField<Delivery>(
                (delivery) => delivery.ProductionOrderRow.Product.Code.Contains(MixedFilterString),
                    Resources.Entities_Product_Properties_Code_Label),

                 new FilterableField<Delivery>(
                (delivery) => delivery.ProductionOrderRow.Product.Description1.ToString().Contains(MixedFilterString),
                    Resources.Entities_Product_Properties_Description_Label),

                 new FilterableField<Delivery>(
                (delivery) => delivery.ProductionOrderRow.Product.Description2.ToString().Contains(MixedFilterString),
                    Resources.Entities_Product_Properties_Description2_Label),

                  new FilterableField<Delivery>(
                (delivery) => delivery.ProductionOrderRow.Product.Description3.ToString().Contains(MixedFilterString),
                    Resources.Entities_Product_Properties_Description3_Label),

                  new FilterableField<Delivery>(
                (delivery) => delivery.ProductionOrderRow.Product.ProductSupplierReferences.Any(x => x.Reference.Contains(MixedFilterString)),
                    Resources.Entities_Delivery_Properties_ProductHolderReference_Label)
            };
            // The filter model is assigned only after FilterableFields has been built. It was
            // created with a null argument.
            FilterModel = filterModel;
        }

        /// <summary>
        /// This override is empty, so a culture change runs nothing in this class. The labels keep
        /// the text they got when InitializeViewModel ran.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }

        public override void UpdateFilterableFields()
        {
            var productionOrderRowDeliveryFilterModel = (ProductionOrderRowDeliveryFilterModel)FilterModel;
        }
    }
}
