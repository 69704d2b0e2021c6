/*
 * Filters regions by one text typed by the user, matching it as a substring of the region name,
 * the code or the country name.
 */
using System.Linq;
using System;
using ERP.Core.Interfaces;
using ERP.Database;
using System.Linq.Expressions;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.Regions
{
    internal class RegionsFilterViewModel : BaseFilterViewModel<RegionModel, Region>
    {
        public RegionsFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The list is rebuilt on every call, and the advanced-filter flag is not read here, so
            // no advanced filter is created.
            FilterableFields = new System.Collections.Generic.List<FilterableField<Region>>
            {
                new FilterableField<Region>(region => region.Name.Contains( MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name.Label")),
                new FilterableField<Region>(region => region.Code.Contains( MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<Region>(region => region.Country.Name.Contains( MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Country.Label")),
            };

        }
    }
}
