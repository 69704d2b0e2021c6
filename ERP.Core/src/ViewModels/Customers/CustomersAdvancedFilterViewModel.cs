/*
 * Supplies the advanced customer filter with a cached combo list of non-deleted sales agents,
 * keyed by agent Id with the description as display text, and links the filter to its customer
 * search view model.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;

namespace ERP.Core.ViewModels.Customers
{
    public class CustomersAdvancedFilterViewModel : BaseAdvancedFilterViewModel<CustomerModel, Database.Customer>
    {
        #region Combos contents

        private Dictionary<int, string> _agentsComboItems = null;
        public Dictionary<int, string> AgentsComboItems
        {
            get
            {
                // Queried once, on first read, from the currently selected connection; later reads
                // return the cached dictionary, so agents changed afterwards are not reflected.
                if (_agentsComboItems == null)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _agentsComboItems = context.SalesAgents
                                                   .Where(x => !x.IsDeleted)
                                                   .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _agentsComboItems;
            }
        }
        #endregion Combos contents

        #region Constructor

        public CustomersAdvancedFilterViewModel(CustomersFilterViewModel searchViewModel) : base(searchViewModel)
        {
            // Set here as well as being passed to the base constructor.
            SearchViewModel = searchViewModel;
        }

        #endregion Constructor
    }
}
