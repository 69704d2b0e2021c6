/*
 * Provides the id-to-text lookup dictionaries behind the customer view's advanced-filter combo
 * boxes: sales agents, commercials, customer blocks, statistical groups and transport areas. Each
 * property loads its dictionary on first read, leaves out rows flagged IsDeleted, and caches the
 * result for the life of the view model. Records added or deleted later therefore show up only in
 * a new instance.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;

namespace ERP.Core.ViewModels.CustomersView
{
    public class CustomersViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<CustomerItem>
    {
        private Dictionary<int, string> _agentsComboItems;
        private Dictionary<int, string> _commercialComboItems;
        private Dictionary<int, string> _customerBlockComboItems;
        private Dictionary<int, string> _customersStatisticalGroupComboItems;
        private Dictionary<int, string> _transportAreaComboItems;

        /// <summary>
        /// The parent filter view model is passed through to the base class.
        /// </summary>
        public CustomersViewAdvancedFilterViewModel(BaseViewFilterViewModel<CustomerItem> filterViewModel) : base(filterViewModel)
        {
        }

        public Dictionary<int, string> AgentsComboItems
        {
            get
            {
                // Opens its own database container on the selected connection string and disposes
                // it once the dictionary is built; ToDictionary throws ArgumentException if two
                // rows share an Id.
                if (_agentsComboItems == null)
                    using (var container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        _agentsComboItems = container.SalesAgents
                            .Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                return _agentsComboItems;
            }
        }

        public Dictionary<int, string> CommercialComboItems
        {
            get
            {
                if (_commercialComboItems == null)
                    using (var container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        _commercialComboItems = container.Commercials
                            .Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                return _commercialComboItems;
            }
        }

        public Dictionary<int, string> CustomerBlockComboItems
        {
            get
            {
                // Keeps only combo-box items whose parent ComboBox has the description
                // "CustomerBlocks". The display text is the localized resource looked up by each
                // item's NameResourceKey, not a stored description.
                if (_customerBlockComboItems == null)
                    using (var model = new ComboBoxItemModel())
                        _customerBlockComboItems =
                            model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CustomerBlocks").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                return _customerBlockComboItems;
            }
        }

        public Dictionary<int, string> CustomersStatisticalGroupComboItems
        {
            get
            {
                // The display text joins code and description, so a group with Code "G1" and
                // Description "Retail" is shown as "G1 - Retail".
                if (_customersStatisticalGroupComboItems == null)
                    using (var model = new CustomersStatisticalGroupModel())
                        _customersStatisticalGroupComboItems =
                            model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                return _customersStatisticalGroupComboItems;
            }
        }

        public Dictionary<int, string> TransportAreaComboItems
        {
            get
            {
                if (_transportAreaComboItems == null)
                    using (var model = new TransportAreaModel())
                        _transportAreaComboItems =
                            model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                return _transportAreaComboItems;
            }
        }
    }
}
