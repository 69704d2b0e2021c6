namespace ERP.Core.ViewModels.Filters
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using ERP.Core.Models;
    using ERP.Database;

    /// <summary>
    /// Filters transport costs by flute code in the mixed search; the customer field is defined but
    /// enabled in neither mixed nor advanced filtering.
    /// </summary>
    public class FluteTransportCostsFilterViewModel : BaseFilterViewModel<FluteTransportCostModel, FluteTransportCost>
    {
        public FluteTransportCostsFilterViewModel(Action filter)
            : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            this.FilterableFields = new List<FilterableField<FluteTransportCost>>()
            {
                new FilterableField<FluteTransportCost>(
                    filterableExpression: fluteTransportCost => fluteTransportCost.FluteDefinition.Code.Contains(MixedFilterString),
                    header: App.Resources.GetByKey("Entities.FluteDefinition.Properties.FluteDefinition.Label"),
                    isOnMixedFilter: true,
                    isOnAdvancedFilter: false),
                new FilterableField<FluteTransportCost>(
                    filterableExpression: fluteTransportCost => fluteTransportCost.Customer.Name1.Contains(MixedFilterString),
                    header: App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"),
                    isOnMixedFilter: false,
                    isOnAdvancedFilter: false),
            };
        }

        /// <inheritdoc/>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
