/*
 * Supplies the search fields for filtering countries. Each field is a predicate that matches when
 * Code, Name or IsoCode contains MixedFilterString, labelled from localized resources. The
 * constructor passes the filter action to the base class with the flag set to true.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
namespace ERP.Core.ViewModels.Countries
{
    internal class CountriesFilterViewModel : BaseFilterViewModel<CountryModel, Country>
    {
        #region Constructors
        public CountriesFilterViewModel(Action filterAction) : base(filterAction, true) { }
        #endregion

        #region Methods
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // MixedFilterString is captured through the instance, so each predicate uses the text
            // current at evaluation time. The shouldLoadAdvancedFilters parameter is ignored.
            FilterableFields = new List<FilterableField<Country>>
            {
                new FilterableField<Country>(country => country.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<Country>(country => country.Name.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name.Label")),
                new FilterableField<Country>(country => country.IsoCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Country.Properties.IsoCode.Label")),
            };
        }
        #endregion
    }
}
