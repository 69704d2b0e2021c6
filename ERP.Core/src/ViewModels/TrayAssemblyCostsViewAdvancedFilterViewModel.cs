/*
 * Holds the extra filter sources for the tray assembly cost view: supplier, customer and product
 * search lists, and tool family choices for a combo box. Each is created on first read and cached
 * in its field. Later reads return the same instance, and the search lists share the Window from
 * the base at the time they are created.
 */
using ERP.Core.ViewModels.TrayAssemblyCosts;
using ERP.Database;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    public class TrayAssemblyCostsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<TrayAssemblyCostItem>
    {
        private SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;
        public SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel
        {
            get
            {
                // Created on first access, so Window must already be set when the view first binds
                // this property.
                if (_suppliersDynaSearchListViewModel == null)
                {
                    _suppliersDynaSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
                    // CanAddPermission is turned off because this list only serves as a filter
                    // source.
                    _suppliersDynaSearchListViewModel.CanAddPermission = false;
                }
                return _suppliersDynaSearchListViewModel;
            }
        }

        private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;
        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                if (_customersDynaSearchListViewModel == null)
                {
                    _customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    // Same lazy pattern as the supplier list, with adding new records turned off.
                    _customersDynaSearchListViewModel.CanAddPermission = false;
                }
                return _customersDynaSearchListViewModel;
            }
        }

        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                    // Same lazy pattern, with adding new products turned off.
                    _productsDynaSearchListViewModel.CanAddPermission = false;
                }
                return _productsDynaSearchListViewModel;
            }
        }

        private Dictionary<int, string> _toolFamiliesComboItems;
        public Dictionary<int, string> ToolFamiliesComboItems
        {
            get
            {
                // Tool families are read once; later reads reuse the cached dictionary.
                if (_toolFamiliesComboItems == null)
                {
                    // The using block disposes the ToolFamilyModel after the query, so
                    // ToDictionary must load the results inside it.
                    using (var toolFamilyApplication = new ToolFamilyModel())
                    {
                        // Keys are tool family Ids and values are "Code - Description", for
                        // example Id 3 with "TF" and "Drill" becomes 3 → "TF - Drill".
                        // Soft-deleted families are excluded.
                        _toolFamiliesComboItems = toolFamilyApplication.GetEntities(x =>
                            !x.IsDeleted
                        ).Select(x => new
                        {
                            x.Id,
                            Value = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _toolFamiliesComboItems;
            }
        }

        public TrayAssemblyCostsViewAdvancedFilterViewModel(TrayAssemblyCostsViewFilterViewModel filterViewModel) : base(filterViewModel)
        {
        }
    }
}
