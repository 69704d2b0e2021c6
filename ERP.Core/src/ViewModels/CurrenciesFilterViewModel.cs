/*
 * Sets up two free-text predicates for currencies, with resource-based labels, that the base
 * filter view model evaluates against its MixedFilterString.
 */
using System;
using System.Linq;
using ERP.Core.Models;
using ERP.Domain.Helpers;
using System.Collections.Generic;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Free-text filter for currencies. The search string is tried against both code and
    /// description.
    /// </summary>
    class CurrenciesFilterViewModel : BaseFilterViewModel<CurrencyModel, Currency>
    {
        #region Attributes and constructors

        public CurrenciesFilterViewModel(Action filterAction) : base(filterAction) { }

        #endregion Attributes and constructors

        #region ViewModel implementation

        /// <summary>
        /// Neither field passes isActive, so both keep whatever default FilterableField gives.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {

            // Contains is a substring test: a search of "EU" matches code "EUR" and any
            // description containing "EU"; the labels are resolved once, when this list is built.
            this.FilterableFields = new List<FilterableField<Currency>>
            {
                //Mixed
                new FilterableField<Currency>(
                      predicate: currency => currency.Code.Contains(MixedFilterString)
                    , fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<Currency>(predicate: currency => currency.Description.Contains(MixedFilterString), fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
            };
        }

        #endregion ViewModel implementation
    }
}
