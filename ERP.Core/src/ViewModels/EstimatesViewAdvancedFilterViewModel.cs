/*
 * Holds the lookup data for the estimates view's advanced filter. It exposes two dictionaries of
 * selectable items, two more built from database tables, and three search-list view models tied to
 * the filter's Window. Each property is built on its first read and cached in a backing field for
 * the life of the instance. Database changes made after that first read are therefore not
 * reflected. The constructor only forwards the filter view model to the base class.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ERP.Core.ViewModels.EstimatesViews;
using ERP.Database.Views;

namespace ERP.Core.ViewModels
{
    public class EstimatesViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<EstimateItem>
    {
        /// <summary>
        /// Null means the items have not been loaded yet. The getter fills the field once and
        /// returns the same dictionary on every later read.
        /// </summary>
        Dictionary<int, string> _quotemanagementsItems = null;
        public Dictionary<int, string> QuotemanagementsItems
        {
            get
            {
                if (_quotemanagementsItems == null)
                {
                    using (var comboModel = new ComboBoxItemModel())
                    {
                        // Keeps only non-deleted items belonging to the combo box whose
                        // Description is "QuoteManagement". The ComboBox relationship is requested
                        // along with them.
                        var t_quotemanagementsItems = comboModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "QuoteManagement", new List<string>() { "ComboBox" });
                        // Keys are item Ids; values are the localized text looked up from each
                        // item's NameResourceKey.
                        _quotemanagementsItems = t_quotemanagementsItems.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _quotemanagementsItems;
            }
        }

        BomsDynaSearchListViewModel _bomsDynaSearchListViewModel = null;
        public BomsDynaSearchListViewModel BomsDynaSearchListViewModel
        {
            get
            {
                if (_bomsDynaSearchListViewModel == null)
                {
                    _bomsDynaSearchListViewModel = new BomsDynaSearchListViewModel(Window);
                    // The flag is cleared before the instance is stored, so every caller gets the
                    // search list with adding disabled.
                    _bomsDynaSearchListViewModel.CanAddPermission = false;
                }
                return _bomsDynaSearchListViewModel;
            }
        }

        CustomersSearchListViewModel _customersSearchListViewModel = null;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Unlike the boms search list, no permission flag is changed here.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
            }
        }

        UsersDynaSearchListViewModel _usersDynaSearchListViewModel = null;
        public UsersDynaSearchListViewModel UsersDynaSearchListViewModel
        {
            get
            {
                if (_usersDynaSearchListViewModel == null)
                {
                    _usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(Window);
                }
                return _usersDynaSearchListViewModel;
            }
        }

        Dictionary<int, string> _agentsComboItems = null;
        public Dictionary<int, string> AgentsComboItems
        {
            get
            {
                if (_agentsComboItems == null)
                {
                    // A separate context is opened on the currently selected connection string.
                    // ToDictionary runs the query inside the using block, so the results exist
                    // before the context is disposed.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Maps each non-deleted sales agent's Id to its Description.
                        _agentsComboItems = dbContext.SalesAgents.Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _agentsComboItems;
            }
        }

        Dictionary<int, string> _commercialComboItems = null;
        public Dictionary<int, string> CommercialComboItems
        {
            get
            {
                if (_commercialComboItems == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Same pattern as the agents dictionary, applied to non-deleted
                        // commercials.
                        _commercialComboItems = dbContext.Commercials.Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _commercialComboItems;
            }
        }

        public EstimatesViewAdvancedFilterViewModel(EstimatesViewFilterViewModel filterViewModel) : base(filterViewModel)
        {
        }
    }
}
