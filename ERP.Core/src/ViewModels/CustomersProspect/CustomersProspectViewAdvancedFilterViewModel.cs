/*
 * Advanced filter for the customer prospect list view, offering three combo box lookups for sales
 * agents, commercials and transport areas. Each list is read once on first access from a
 * short-lived data source and cached in its field; deleted rows are left out. Agents and
 * commercials come from a new database container on the selected connection string and show only
 * their description, while transport areas come through TransportAreaModel and show "Code -
 * Description". The constructor just hands the parent filter to the base class.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using LinqKit;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.CustomersProspect
{
    public class CustomersProspectViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<CustomerItem>
    {

        private Dictionary<int, string> _agentsComboItems;
        private Dictionary<int, string> _commercialComboItems;
        private Dictionary<int, string> _transportAreaComboItems;
       

        public Dictionary<int, string> AgentsComboItems
        {
            get
            {
                if (_agentsComboItems == null)
                {
                    // The container is opened on the currently selected connection string and
                    // disposed as soon as the dictionary has been built.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _agentsComboItems = dbContext.SalesAgents.Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _agentsComboItems;
            }
        }

        public Dictionary<int, string> CommercialComboItems
        {
            get
            {
                if (_commercialComboItems == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _commercialComboItems = dbContext.Commercials.Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _commercialComboItems;
            }
        }

        public Dictionary<int, string> TransportAreaComboItems
        {
            get
            {
                if (_transportAreaComboItems == null)
                {
                    using (var model = new TransportAreaModel())
                    {
                        // Unlike the add form, this list is never narrowed by city, so every
                        // non-deleted area is offered.
                        _transportAreaComboItems = model.GetEntities(x =>
                        !x.IsDeleted
                        ).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _transportAreaComboItems;
            }
        }
        public CustomersProspectViewAdvancedFilterViewModel(BaseViewFilterViewModel<CustomerItem> filterViewModel) : base(filterViewModel)
        {
        }
    }
}
