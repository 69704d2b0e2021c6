/*
 * Defines which fields the transport cost list's text filter searches, pairing each predicate over
 * TransportCost with a localized column label. Each predicate reads MixedFilterString when it is
 * evaluated, not when it is created, so changing the filter text affects the next filtering pass
 * without rebuilding the list.
 */
using ERP.Core.Models;
using ERP.Database;
using System;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The filter for transport costs matches on the columns the list shows: province, supplier
    /// and vehicle type.
    /// </summary>
    public class TransportCostsFilterViewModel : BaseFilterViewModel<TransportCostModel, TransportCost>
    {
        public TransportCostsFilterViewModel(Action filter) : base(filter, true)
        {

        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The list is replaced on every call, and shouldLoadAdvancedFilters is not consulted,
            // so only these three text fields are ever configured.
            FilterableFields = new()
            {
                new(transportCost => transportCost.Province.Name.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Province.Label")),
                new(transportCost => transportCost.Supplier.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label")),
                new(transportCost => transportCost.VehicleType.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.VehicleType.Label")),
            };
        }
    }
}
