/*
 * Sets up free-text filtering for cities. InitializeViewModel fills FilterableFields with four
 * predicates that test whether a city's code, name, province name or region name contains the
 * current MixedFilterString. Each predicate is labelled from a resource key, and the province and
 * region entries pass false as an extra third argument.
 */
using ERP.Core.Models;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.Cities
{
    class CitiesFilterViewModel : BaseFilterViewModel<CityModel, Database.City>
    {
        public CitiesFilterViewModel(System.Action filterAction) : base(filterAction, true) { }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The lambdas read this.MixedFilterString when they are evaluated, not when they are
            // built, so the list does not need rebuilding when the filter text changes.
            FilterableFields = new List<FilterableField<Database.City>>()
            {
                new FilterableField<Database.City>(city=> city.Code.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<Database.City>(city=> city.Name.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name.Label")),
                new FilterableField<Database.City>(city => city.Province.Name.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Province.Label"), false),
                new FilterableField<Database.City>(city=> city.Province.Region.Name.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Region.Label"), false)
            };
        }
    }
}
