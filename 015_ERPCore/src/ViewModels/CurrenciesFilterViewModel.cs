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

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {

            this.FilterableFields = new List<FilterableField<Currency>>
            {
                //Mixed
                new FilterableField<Currency>(
                      expression: currency => currency.Code.Contains(MixedFilterString)
                    , label: App.Resources.GetByKey("Entities.Default.Properties.Code.Label")
                    , isMixed: true),
                new FilterableField<Currency>(expression: currency => currency.Description.Contains(MixedFilterString), label: App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), isMixed: true)
            };
        }

        #endregion ViewModel implementation
    }
}
