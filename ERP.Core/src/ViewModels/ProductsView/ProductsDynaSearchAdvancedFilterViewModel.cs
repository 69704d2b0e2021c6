/*
 * Supplies the product dyna-search's advanced-filter panel with lookup data. It holds search lists
 * for customers, suppliers and product groups, and Id-to-label dictionaries for product
 * categories, product statuses and business units. Each member is built lazily on first read and
 * kept for the life of the instance, so the database is read only when a binding first asks. The
 * product-group list depends on the filter passed to the constructor: its query reads the category
 * chosen there, so that filter must be a ProductsDynaSearchFilterViewModel.
 */
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductGroups;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.ProductsView
{
    public class ProductsDynaSearchAdvancedFilterViewModel : BaseDynaSearchAdvancedFilterViewModel<ProductDynaSearchItem>
    {
        /// <summary>
        /// The list is created on first read with the owning Window. A list assigned through the
        /// setter replaces it without raising a change notification.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel = null;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
            set => _customersSearchListViewModel = value;
        }

        private SuppliersSearchListViewModel _suppliersSearchListViewModel = null;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
            set => _suppliersSearchListViewModel = value;
        }

        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel = null;
        public ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                // The category restriction is attached only here, when the getter creates the list
                // itself. A list assigned through the setter gets no such condition.
                if (_productGroupsSearchListViewModel == null)
                {
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Window);
                    // The condition reaches ProductCategoryId through this instance rather than a
                    // copied value, so each query sees the category selected at that moment. Null
                    // or 0 means no category is chosen and lets every group through. With category
                    // 5 selected, only groups whose ProductCategoryId is 5 pass.
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => ProductCategoryId == null || ProductCategoryId == 0 || ProductCategoryId == x.ProductCategoryId);

                }

                return _productGroupsSearchListViewModel;
            }
            set
            {
                _productGroupsSearchListViewModel = value;
                // Unlike the customer and supplier setters, this setter notifies bindings, so
                // views pick up the replacement list.
                NotifyPropertyChanged(nameof(ProductGroupsSearchListViewModel));
            }
        }

        /// <summary>
        /// Passes the value through from the base filter. The as-cast yields null for any other
        /// filter type, and reading ProductCategoryId would then throw.
        /// </summary>
        public int? ProductCategoryId
        {
            get => (FilterViewModel as ProductsDynaSearchFilterViewModel).ProductCategoryId;
        }

        private Dictionary<int, string> _productCategoryComboItems = null;
        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                // The dictionary is loaded once and cached, so category changes made later in the
                // database appear only in a new instance.
                if (_productCategoryComboItems == null)
                {
                    // ToDictionary runs inside the using block, so the query is fully materialized
                    // before the model is disposed.
                    using (ProductCategoryModel productCategoryModel = new ProductCategoryModel())
                    {
                        // Keeps entities not flagged as deleted and maps each Id to "Code -
                        // Description". For example, Id 3 with Code "C01" and Description "Boxes"
                        // gives 3 → "C01 - Boxes". ToDictionary throws if two entities share an
                        // Id.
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

        private Dictionary<int, string> _businessUnitsComboItems = null;
        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    using (BusinessUnitModel businessUnitModel = new BusinessUnitModel())
                    {
                        _businessUnitsComboItems = businessUnitModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = (x.Code + " - " + x.Description) })
                            .ToDictionary(
                                x => x.Key,
                                x => x.Value
                            );
                    }
                }

                return _businessUnitsComboItems;
            }
        }

        /// <summary>
        /// Gives bindings a typed view of the base FilterViewModel. It is null when the filter is
        /// of another type.
        /// </summary>
        public ProductsDynaSearchFilterViewModel ProductsDynaSearchFilterViewModel
        {
            get { return FilterViewModel as ProductsDynaSearchFilterViewModel; }
        }

        public ProductsDynaSearchAdvancedFilterViewModel(BaseDynaSearchFilterViewModel<ProductDynaSearchItem> filterViewModel) : base(filterViewModel)
        {
        }
    }
}
