/*
 * Configures the available-heights filter with a single filterable field. A height matches when
 * the text form of its CombinationHeight contains the mixed filter string, and the field's label
 * comes from the localized resources.
 */
using System;
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    /// <inheritdoc />
    internal class AvailableHeightsFilterViewModel : BaseFilterViewModel<AvailableHeightModel, AvailableHeight>
    {
        /// <inheritdoc />
        public AvailableHeightsFilterViewModel(Action filterAction) : base(filterAction)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each call replaces the whole field list.
            FilterableFields = new List<FilterableField<AvailableHeight>>
            {
                new FilterableField<AvailableHeight>(
                    availableHeight => availableHeight.CombinationHeight.ToString().Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.AvailableHeight.Properties.CombinationHeight.Label")
                )
            };
        }
    }
}
