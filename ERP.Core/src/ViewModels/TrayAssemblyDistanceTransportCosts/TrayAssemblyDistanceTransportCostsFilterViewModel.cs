/*
 * Defines the quick-filter fields for the tray assembly distance transport cost list. Each field
 * tests whether a related text column contains the shared MixedFilterString, and the Action passed
 * to the constructor goes to the base class.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.TrayAssemblyDistanceTransportCosts
{
    public class TrayAssemblyDistanceTransportCostsFilterViewModel : BaseFilterViewModel<TrayAssemblyDistanceTransportCostModel, TrayAssemblyDistanceTransportCost>
    {
        public TrayAssemblyDistanceTransportCostsFilterViewModel(Action filter) : base(filter, true) { }

        /// <summary>
        /// Inicializar el View Model
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // There are three fields, all flagged true: supplier Name1, tool family description
            // and destination Name1. Each predicate reads MixedFilterString when it is evaluated,
            // so the list need not be rebuilt as the text changes.
            FilterableFields = new List<FilterableField<TrayAssemblyDistanceTransportCost>>
            {
                new FilterableField<TrayAssemblyDistanceTransportCost>(TrayAssemblyDistanceTransportCost => TrayAssemblyDistanceTransportCost.Supplier.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label"), true),
                new FilterableField<TrayAssemblyDistanceTransportCost>(TrayAssemblyDistanceTransportCost => TrayAssemblyDistanceTransportCost.ToolFamily.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ToolFamilies.Properties.ToolFamily.Label"), true),
                new FilterableField<TrayAssemblyDistanceTransportCost>(TrayAssemblyDistanceTransportCost => TrayAssemblyDistanceTransportCost.Destination.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Destination.Label"), true)
            };
        }
    }
}
