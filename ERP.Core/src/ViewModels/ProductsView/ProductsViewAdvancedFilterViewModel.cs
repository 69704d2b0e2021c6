/*
 * Supplies the products view's advanced-filter panel with lookup data. It holds dyna-search lists
 * for customers, suppliers and product groups, and Id-to-label dictionaries for product
 * categories, product statuses and deposit locations. Each member is created on first read and
 * then reused, so the database is queried only when a binding first needs it and is not re-read
 * for the same instance. The filter view model passed in is only forwarded to the base class, and
 * nothing in this class reads it.
 */
using System.Linq;
using System.Collections.Generic;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductGroups;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.ProductsView
{
    /*NOTEST(Apenas inicializacao de dados para preencher combobox)*/
    public class ProductsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<ProductItem>
    {
        /// <summary>
        /// The list is built with the owning Window on first read. A list assigned through the
        /// setter replaces it silently, with no change notification.
        /// </summary>
        private CustomersDynaSearchListViewModel _customersSearchListViewModel = null;
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
            set => _customersSearchListViewModel = value;
        }

        private SuppliersDynaSearchListViewModel _suppliersSearchListViewModel = null;
        public SuppliersDynaSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
            set => _suppliersSearchListViewModel = value;
        }

        private ProductGroupsDynaSearchListViewModel _productGroupsSearchListViewModel = null;
        public ProductGroupsDynaSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                // This product-group list carries no extra where condition, so it offers groups of
                // every category.
                if (_productGroupsSearchListViewModel == null)
                {
                    _productGroupsSearchListViewModel = new ProductGroupsDynaSearchListViewModel(Window);
                }

                return _productGroupsSearchListViewModel;
            }
            set
            {
                // This setter alone notifies bindings, so views showing the group list switch to
                // the new instance.
                _productGroupsSearchListViewModel = value;
                NotifyPropertyChanged(nameof(ProductGroupsSearchListViewModel));
            }
        }

        private Dictionary<int, string> _productCategoryComboItems = null;
        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                // The dictionary is filled once and cached. Categories added or deleted later are
                // not seen until a new filter view model is created.
                if (_productCategoryComboItems == null)
                {
                    using (ProductCategoryModel productCategoryModel = new ProductCategoryModel())
                    {
                        // Keeps non-deleted entities and maps Id to "Code - Description". For
                        // example, Id 2, Code "P1" and Description "Paper" give 2 → "P1 - Paper".
                        // ToDictionary completes inside the using block, before the model is
                        // disposed, and throws on a repeated Id.
                        _productCategoryComboItems = productCategoryModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = (x.Code + " - " + x.Description) })
                            .ToDictionary(
                                x => x.Key,
                                x => x.Value
                            );
                    }
                }

                return _productCategoryComboItems;
            }
        }

        private Dictionary<int, string> _productStatusComboItems = null;
        public Dictionary<int, string> ProductStatusComboItems
        {
            get
            {
                if (_productStatusComboItems == null)
                {
                    // Built the same way as the category dictionary, from product statuses.
                    using (ProductStatusModel productStatusModel = new ProductStatusModel())
                    {
                        _productStatusComboItems = productStatusModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = (x.Code + " - " + x.Description) })
                            .ToDictionary(
                                x => x.Key,
                                x => x.Value
                            );
                    }
                }

                return _productStatusComboItems;
            }
        }

        private Dictionary<int, string> _depositLocationsComboItems = null;
        public Dictionary<int, string> DepositLocationsComboItems
        {
            get
            {
                if (_depositLocationsComboItems == null)
                {
                    // Built the same way as the other dictionaries, from deposit locations that
                    // are not flagged as deleted.
                    using (DepositLocationModel model = new DepositLocationModel())
                    {
                        _depositLocationsComboItems = model
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = (x.Code + " - " + x.Description) })
                            .ToDictionary(
                                x => x.Key,
                                x => x.Value
                            );
                    }
                }

                return _depositLocationsComboItems;
            }
        }

        /// <summary>
        /// All setup is lazy in the property getters, so construction itself touches no database.
        /// </summary>
        public ProductsViewAdvancedFilterViewModel(BaseViewFilterViewModel<ProductItem> filterViewModel) : base(filterViewModel)
        {
        }
    }
}
