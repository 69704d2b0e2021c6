/*
 * Supplies the lookup data for the inventory advanced filter: three id-to-label dictionaries for
 * the status, deposit and deposit-location combo boxes, and three search-list view models for
 * customers, production order rows and products. Every property builds its value on first read,
 * stores it in its private field and returns that same instance on later reads. The deposit and
 * deposit-location dictionaries query non-deleted rows through a model that is disposed before the
 * getter returns. The search-list view models take whatever the base class's Window holds at the
 * moment of that first read. The constructor only hands the filter view model to the base.
 */
using ERP.Core.ViewModels.CustomersView;
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Linq;
using ERP.Database.Views;
using Infralution.Localization.Wpf.Properties;
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Core.ViewModels.ProductsView;

namespace ERP.Core.ViewModels
{    
    public class InventoriesViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<InventoryItem>
    {
        // HERE: List of String model
        // ------- Statuses -------
        private Dictionary<int, string> _statusesComboItems;        // Required for Statuses combobox
        // ------- Deposits -------
        private Dictionary<int, string> _depositsComboItems;        // Required for Deposits combobox
        // ------- Deposits locations -------
        private Dictionary<int, string> _depositLocationsComboItems;// Required for Deposits Locations combobox
        // HERE: Models of Dyna Search Lists
        // ----------- Customers ----------
        private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;                // Required for Customers editor
        // ----------- Production order rows ----------
        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsDynaSearchListViewModel;                // Required for ProductionOrderRowss editor
        // ----------- Products ----------
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;                // Required for Productss editor

        // HERE: Properties of String model
        // ------- Statuses -------
        public Dictionary<int, string> StatusesComboItems
        {
            get
            {
                // Built once per instance; the keys 0, 1 and 2 are fixed and map to localized
                // status labels, so a selected key is one of these three values.
                if (_statusesComboItems == null)
                {
                    _statusesComboItems = new Dictionary<int, string>();

                    _statusesComboItems.Add(0, Resources.InventoryStatus_ReadingBarcodes);
                    _statusesComboItems.Add(1, Resources.InventoryStatus_PendingForInventory);
                    _statusesComboItems.Add(2, Resources.InventoryStatus_FinishedInventory);
                }

                return _statusesComboItems;
            }
        }
        
        // ------- Deposis -------
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    // ToDictionary runs the query before the using block disposes the model, so
                    // the cached dictionary does not depend on the model staying open.
                    using (DepositModel db = new DepositModel())
                    {
                        // Each label is the code, a dash and the description; for example, code
                        // "D1" with description "Main" becomes "D1 - Main". Keys are entity Ids.
                        _depositsComboItems = db
                            .GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _depositsComboItems;
            }
        }

        // ------- Deposits locations -------
        public Dictionary<int, string> DepositLocationsComboItems
        {
            get
            {
                // If the query throws, the field stays null, so the next read tries the query
                // again.
                if (_depositLocationsComboItems == null)
                {
                    using (DepositLocationModel db = new DepositLocationModel())
                    {
                        // Uses the same label format as the deposits list.
                        _depositLocationsComboItems = db
                            .GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _depositLocationsComboItems;
            }
        }

        // HERE: Properties of Dyna Search List models
        // ------------- Customers ------------- 
        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get 
            {
                // The list is created with the current Window and kept, so a later change to
                // Window does not reach it.
                if (_customersDynaSearchListViewModel == null)
                {
                    _customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                }

                return _customersDynaSearchListViewModel;
            }  
        }

        // ------------- Production order rows ------------- 
        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsDynaSearchListViewModel
        {
            get 
            {
                if (_productionOrderRowsDynaSearchListViewModel == null)
                {
                    _productionOrderRowsDynaSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(Window);
                }

                return _productionOrderRowsDynaSearchListViewModel;
            }  
        }

        // ------------- Products ------------- 
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get 
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                }

                return _productsDynaSearchListViewModel;
            }  
        }

        /// <summary>
        /// Holds no state of its own beyond the lazy caches, so construction is cheap and nothing
        /// touches the database until a property is read.
        /// </summary>
        public InventoriesViewAdvancedFilterViewModel(BaseViewFilterViewModel<InventoryItem> filterViewModel) : 
            base(filterViewModel)
        {
            // Intentionally left blank
        }
    }
}
