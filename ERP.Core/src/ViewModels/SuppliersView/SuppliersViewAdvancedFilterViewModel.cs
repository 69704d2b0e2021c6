/*
 * Adds a supplier statistical group lookup to the generic advanced filter for the supplier view.
 * It reads the groups once and then keeps them for later reads.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.SuppliersView
{
    public class SuppliersViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<SupplierItem>
    {
        private Dictionary<int, string> _suppliersStatisticalGroupComboItems;
        public Dictionary<int, string> SuppliersStatisticalGroupComboItems
        {
            get
            {
                if (_suppliersStatisticalGroupComboItems == null)
                {
                    // The model is disposed as soon as the query has been turned into a
                    // dictionary.
                    using (var suppliersStatisticalGroupModel = new SuppliersStatisticalGroupModel())
                    {
                        // Deleted groups are left out. Each entry maps a group's Id to "Code -
                        // Description", for example "G1" and "Retail" give "G1 - Retail". A
                        // repeated Id would make ToDictionary throw.
                        _suppliersStatisticalGroupComboItems = suppliersStatisticalGroupModel.GetEntities(x => !x.IsDeleted)
                              .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _suppliersStatisticalGroupComboItems;
            }
        }

        public SuppliersViewAdvancedFilterViewModel(BaseViewFilterViewModel<SupplierItem> filterViewModel) : base(filterViewModel)
        {
        }
    }
}
