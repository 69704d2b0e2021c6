/*
 * Builds the free-text filter fields of the banks list. Each field is a predicate on one bank
 * column, paired with its localized column label.
 */
using System;
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Free-text filter for banks: the search string is tried against the description, ABI, CAB,
    /// account number and IBAN, the columns the banks list shows.
    /// </summary>
    class BanksFilterViewModel : BaseFilterViewModel<BankModel, Bank>
    {
        public BanksFilterViewModel(Action filterAction) : base(filterAction) { }

        /// <summary>
        /// Builds a new field list on every call, replacing any previous one.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each predicate reads MixedFilterString when it is evaluated, not when this list is
            // built, so the search text current at filtering time is used.
            this.FilterableFields = new List<FilterableField<Bank>>
            {
                new FilterableField<Bank>(predicate: bank => bank.Description.Contains(MixedFilterString), fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                new FilterableField<Bank>(predicate: bank => bank.Abi.Contains(MixedFilterString), fieldDisplayName: App.Resources.GetByKey("Entities.Bank.Properties.Abi.Label")),
                new FilterableField<Bank>(predicate: bank => bank.Cab.Contains(MixedFilterString), fieldDisplayName: App.Resources.GetByKey("Entities.Bank.Properties.Cab.Label")),
                new FilterableField<Bank>(predicate: bank => bank.AccountNumber.Contains(MixedFilterString), fieldDisplayName: App.Resources.GetByKey("Entities.Bank.Properties.AccountNumber.Label")),
                new FilterableField<Bank>(predicate: bank => bank.Iban.Contains(MixedFilterString), fieldDisplayName: App.Resources.GetByKey("Entities.Bank.Properties.Iban.Label"))
            };
        }
    }
}
