/*
 * Supplies the deposit search with two text filters, one matching the code and one the description
 * against the shared mixed filter string, each labelled with a localized resource text.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.DynaDeposits
{
    public class DepositsDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<DepositDynaSearchItem>
    {
        private List<FilterableDynaSearchField<DepositDynaSearchItem>> _filterableFields;
        public override List<FilterableDynaSearchField<DepositDynaSearchItem>> FilterableFields
        {
            get
            {
                // Built on first read and then cached; the lambdas read MixedFilterString only
                // when invoked, so later changes to it still apply without rebuilding the list.
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableDynaSearchField<DepositDynaSearchItem>>()
                    {
                        new FilterableDynaSearchField<DepositDynaSearchItem>(
                            deposit => (deposit.Code.Contains(MixedFilterString)),
                            App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                        new FilterableDynaSearchField<DepositDynaSearchItem>(
                            deposit => (deposit.Description.Contains(MixedFilterString)),
                            App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
                    };
                }

                return _filterableFields;
            }
        }

        /// <summary>
        /// The filter callback is handed unchanged to the base class.
        /// </summary>
        public DepositsDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {

        }

        public override void InitializeViewModel()
        {
        }
    }
}
