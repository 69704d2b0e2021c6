/*
 * Gives the city chooser four free-text fields, each matching the mixed search string against one
 * level of a city's place chain: the city, its province, that province's region and the region's
 * country. The base class receives the callback that reruns the search, together with the flag
 * true.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Core.ViewModels.Geographics
{
    /// <summary>
    /// Filters the city chooser by the city, province, region or country name in the mixed search box.
    /// </summary>
    public class GeographicsFilterViewModel : BaseFilterViewModel<CityModel, City>
    {
        public GeographicsFilterViewModel(Action filter)
            : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The list is rebuilt whole on every call and ignores shouldLoadAdvancedFilters. Each
            // label is read from resources when this runs. The culture handler below is empty, so
            // a language change does not refresh these labels.
            this.FilterableFields = new List<FilterableField<City>>()
            {
                new FilterableField<City>(city => city.Name.Contains(this.MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.City.Label"), true),
                new FilterableField<City>(city => city.Province.Name.Contains(this.MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Province.Label"), true),
                new FilterableField<City>(city => city.Province.Region.Name.Contains(this.MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Region.Label"), true),
                new FilterableField<City>(city => city.Province.Region.Country.Name.Contains(this.MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Country.Label"), true),
            };
        }

        /// <inheritdoc/>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
