/*
 * Filter for Deposit entities that tests the shared MixedFilterString against the code,
 * description, city name and address. Each test is paired with a localized label taken from the
 * application resources.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.DynaDeposits
{
    class DepositsFilterViewModel : BaseFilterViewModel<DepositModel, Deposit>
    {
        public DepositsFilterViewModel(Action filterAction) : base(filterAction, true)
        {

        }

        #region Methods

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each predicate is a substring test through Contains. The city field reads through
            // the City navigation, so it matches on the city's Name. Rebuilding this list replaces
            // any fields set earlier.
            FilterableFields = new List<FilterableField<Deposit>>
            {
                new FilterableField<Deposit>(
                    deposit => deposit.Code.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<Deposit>(
                    deposit => deposit.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                new FilterableField<Deposit>(
                    deposit => deposit.City.Name.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.City.Label")),
                new FilterableField<Deposit>(
                    deposit => deposit.Address.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Address.Label")),
            };
        }

        #endregion
    }
}
