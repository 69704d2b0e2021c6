/*
 * Builds the filterable fields that the base filter view model applies to transport cost rows.
 * Each predicate tests whether a code or name contains the current mixed search text. Labels are
 * looked up once, when the fields are built, and the empty culture-change override does nothing
 * when the culture changes.
 */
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
            // Both predicates read MixedFilterString when they are evaluated, so a new search text
            // takes effect without rebuilding this list. The customer entry is only a defined
            // field until its isActive flag is set.
            this.FilterableFields = new List<FilterableField<FluteTransportCost>>()
            {
                new FilterableField<FluteTransportCost>(
                    predicate: fluteTransportCost => fluteTransportCost.FluteDefinition.Code.Contains(MixedFilterString),
                    fieldDisplayName: App.Resources.GetByKey("Entities.FluteDefinition.Properties.FluteDefinition.Label"),
                    isActive: true,
                    isAdvanced: false),
                new FilterableField<FluteTransportCost>(
                    predicate: fluteTransportCost => fluteTransportCost.Customer.Name1.Contains(MixedFilterString),
                    fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"),
                    isActive: false,
                    isAdvanced: false),
            };
        }

        /// <inheritdoc/>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
