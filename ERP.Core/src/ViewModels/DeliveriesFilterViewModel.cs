using System;
using System.Collections.Generic;
using System.ComponentModel;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Filter for the deliveries search, matching the shared filter text against the order, the
    /// product and the destination of each delivery; its criteria live in a DeliveryFilterModel.
    /// </summary>
    public class DeliveriesFilterViewModel : BaseFilterViewModel<DeliveryModel, Delivery>
    {
        /// <summary>
        /// Whether the search shows its default list control (as its search list was opened).
        /// </summary>
        public bool ShouldUseDefaultUserControl { get; }

        public DeliveriesFilterViewModel(Action filter, bool shouldUseDefaultUserControl = true) : base(filter, true)
        {
            ShouldUseDefaultUserControl = shouldUseDefaultUserControl;
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            FilterModel = new DeliveryFilterModel(null);
            FilterableFields = new List<FilterableField<Delivery>>
            {
                new FilterableField<Delivery>(delivery => delivery.SalesOrderRow.Order.DocumentNumber.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.OrderDocumentNumber.Label"), true),
                new FilterableField<Delivery>(delivery => delivery.SalesOrderRow.Product.Code.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Product.Properties.Code.Label"), true),
                new FilterableField<Delivery>(delivery => delivery.SalesOrderRow.Product.Description1.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), true),
                new FilterableField<Delivery>(delivery => delivery.Destination.Name1.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Name.Label"))
            };
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
