/*
 * Provides lookup sources for the advanced filter of purchase order items. There are lazily
 * created search-list view models for suppliers, product groups, products, product categories and
 * production order rows, and lazily loaded id-to-text dictionaries that feed combo boxes. Every
 * property builds its value on the first read and stores it in its backing field, so later reads
 * return that same object without touching the database again. Each search list is built with the
 * inherited Window and has CanAddPermission switched off. Each dictionary is read through a model
 * object that is disposed as soon as the rows have been projected.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Core.ViewModels.ProductGroups;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using TomsToolbox.Essentials;

namespace ERP.Core.ViewModels.PurchaseOrdersView
{
    /// <summary>
    /// Binds the base advanced-filter behaviour to PurchaseOrderItem and adds only cached lookup
    /// properties on top of it.
    /// </summary>
    public class PurchaseOrdersViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<PurchaseOrderItem>
    {
        /// <summary>
        /// Only hands the filter view model to the base class; no lookup is built here, so
        /// constructing this object costs no database access.
        /// </summary>
        public PurchaseOrdersViewAdvancedFilterViewModel(PurchaseOrdersViewFilterViewModel filterViewModel)
            : base(filterViewModel) { }

        private ERP.Core.ViewModels.SuppliersView.SuppliersDynaSearchListViewModel _suppliersSearchListViewModel;
        /// <summary>
        /// This is the only lookup with a setter. Assigning null clears the cache, and the next get
        /// then builds a fresh list with CanAddPermission off. Assigning an instance makes get
        /// return it as given, without that flag being changed.
        /// </summary>
        public ERP.Core.ViewModels.SuppliersView.SuppliersDynaSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // The list takes whatever the inherited Window holds at the moment of the
                    // first read, not at construction time.
                    _suppliersSearchListViewModel = new SuppliersDynaSearchListViewModel(this.Window);
                    // Set right after creation and before the instance is cached, so no caller can
                    // receive a list that still has the flag at its default.
                    _suppliersSearchListViewModel.CanAddPermission = false;
                }
                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
            }
        }

        private ERP.Core.ViewModels.ProductGroups.ProductGroupsDynaSearchListViewModel _productGroupsSearchListViewModel;
        /// <summary>
        /// There is no setter, so once created the same product group list is returned for the
        /// lifetime of this view model.
        /// </summary>
        public ERP.Core.ViewModels.ProductGroups.ProductGroupsDynaSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    _productGroupsSearchListViewModel = new ProductGroupsDynaSearchListViewModel(this.Window);
                    _productGroupsSearchListViewModel.CanAddPermission = false;
                }
                return _productGroupsSearchListViewModel;
            }
        }

        private ERP.Core.ViewModels.ProductsView.ProductsDynaSearchListViewModel _productsSearchListViewModel;
        public ERP.Core.ViewModels.ProductsView.ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(this.Window);
                    _productsSearchListViewModel.CanAddPermission = false;
                }
                return _productsSearchListViewModel;
            }
        }

        /// <summary>
        /// ProductCategories has no using directive above, so the type is written out with its
        /// namespace in full.
        /// </summary>
        private ERP.Core.ViewModels.ProductCategories.ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel;
        public ERP.Core.ViewModels.ProductCategories.ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    _productCategoriesSearchListViewModel = new ProductCategories.ProductCategoriesDynaSearchListViewModel(this.Window);
                    _productCategoriesSearchListViewModel.CanAddPermission = false;
                }
                return _productCategoriesSearchListViewModel;
            }
        }

        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsSearchListViewModel;
        /// <summary>
        /// Works the same as the other search lists. Its type comes from the ProductionOrderRows
        /// namespace imported at the top.
        /// </summary>
        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(this.Window);
                    _productionOrderRowsSearchListViewModel.CanAddPermission = false;
                }
                return _productionOrderRowsSearchListViewModel;
            }
        }

        private Dictionary<int, string> _suppliersStatisticalGroupComboItems;
        /// <summary>
        /// If the query throws, the field stays null and the next read tries again. A query that
        /// finds no rows stores an empty dictionary, which is not null, so it is never reloaded.
        /// </summary>
        public Dictionary<int, string> SuppliersStatisticalGroupComboItems
        {
            get
            {
                if (_suppliersStatisticalGroupComboItems == null)
                {
                    using (var suppliersStatisticalGroupModel = new SuppliersStatisticalGroupModel())
                    {
                        // Each row becomes a tuple and then a dictionary entry. For example, a row
                        // with Id 4 and Description "North" gives the entry 4 → "North".
                        // ToDictionary throws if two returned rows share an Id.
                        this._suppliersStatisticalGroupComboItems = suppliersStatisticalGroupModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new Tuple<int, string>(x.Id, x.Description)).ToDictionary(x => x.Item1, x => x.Item2);
                    }
                }
                return _suppliersStatisticalGroupComboItems;
            }
        }

        private Dictionary<int, string> _productTransactionStateComboItems;
        public Dictionary<int, string> ProductTransactionStateComboItems
        {
            get
            {
                if (_productTransactionStateComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Selects items whose parent ComboBox has the description
                        // "ProductTransactionStates" and loads that ComboBox relation along with
                        // them. Each display text is looked up from NameResourceKey through
                        // App.Resources at load time, so the cached text keeps whatever the
                        // resources returned on that first read.
                        this._productTransactionStateComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ProductTransactionStates", new List<string> { "ComboBox" })
                           .Select(x => new Tuple<int, string>(x.Id, App.Resources.GetByKey(x.NameResourceKey))).ToDictionary(x => x.Item1, x => x.Item2);
                    }
                }
                return _productTransactionStateComboItems;
            }
        }

        private Dictionary<int, string> _purchaseOrderRowsEditableListFilterComboItems;
        public Dictionary<int, string> PurchaseOrderRowsEditableListFilterComboItems
        {
            get
            {
                if (_purchaseOrderRowsEditableListFilterComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Uses the same lookup pattern as the transaction states, but selects the
                        // items grouped under "PurchaseOrderRowsEditableListFilters".
                        this._purchaseOrderRowsEditableListFilterComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PurchaseOrderRowsEditableListFilters", new List<string> { "ComboBox" })
                           .Select(x => new Tuple<int, string>(x.Id, App.Resources.GetByKey(x.NameResourceKey))).ToDictionary(x => x.Item1, x => x.Item2);
                    }
                }
                return _purchaseOrderRowsEditableListFilterComboItems;
            }
        }

        private Dictionary<int, string> _purchaseOrderReasonComboItems;
        public Dictionary<int, string> PurchaseOrderReasonComboItems
        {
            get
            {
                if (_purchaseOrderReasonComboItems == null)
                {
                    using (var purchaseOrderReasonModel = new PurchaseOrderReasonModel())
                    {
                        // Keeps every purchase order reason that is not deleted, keyed by Id, with
                        // its Description as the shown text.
                        this._purchaseOrderReasonComboItems = purchaseOrderReasonModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new Tuple<int, string>(x.Id, x.Description)).ToDictionary(x => x.Item1, x => x.Item2);
                    }
                }
                return _purchaseOrderReasonComboItems;
            }
        }

        private Dictionary<int, string> _depositsComboItems;
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (var depositModel = new DepositModel())
                    {
                        // Leaves out deleted deposits and also any deposit whose DepositTypeId
                        // equals DepositModel.SubcontractorWorkDepositTypesId. Both conditions
                        // must hold for a deposit to appear.
                        this._depositsComboItems = depositModel.GetEntities(x => x.DepositTypeId != DepositModel.SubcontractorWorkDepositTypesId && !x.IsDeleted)
                            .Select(x => new Tuple<int, string>(x.Id, x.Description)).ToDictionary(x => x.Item1, x => x.Item2);
                    }
                }
                return _depositsComboItems;
            }
        }

        private Dictionary<int, string> _costCentersComboItems;
        public Dictionary<int, string> CostCentersComboItems
        {
            get
            {
                if (_costCentersComboItems == null)
                {
                    using (var costCenterModel = new CostCenterModel())
                    {
                        // Loads every cost center that is not deleted, as an Id → Description
                        // pair.
                        this._costCentersComboItems = costCenterModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new Tuple<int, string>(x.Id, x.Description)).ToDictionary(x => x.Item1, x => x.Item2);
                    }
                }
                return _costCentersComboItems;
            }
        }

        private Dictionary<int, string> _userComboItems;
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var userModel = new UserModel())
                    {
                        // The filter on this entity uses the property isDeleted with a lowercase
                        // i, and the Role relation is requested with the users. A null Username is
                        // turned into an empty string, so the combo shows a blank entry rather
                        // than holding a null value.
                        this._userComboItems = userModel.GetEntities(x => !x.isDeleted, new List<string> { "Role" })
                            .Select(x => new Tuple<int, string>(x.Id, x.Username ?? "")).ToDictionary(x => x.Item1, x => x.Item2);
                    }
                }
                return _userComboItems;
            }
        }

        private Dictionary<int, string> _purchaseOrderStatusComboItems;
        public Dictionary<int, string> PurchaseOrderStatusComboItems
        {
            get
            {
                if (_purchaseOrderStatusComboItems == null)
                {
                    using (var purchaseOrderStatusModel = new PurchaseOrderStatusModel())
                    {
                        // The text joins Code and Description with " - ". For example, Code "02"
                        // and Description "Sent" give "02 - Sent". Because C# string concatenation
                        // treats null as empty, a missing Code would give " - Sent".
                        this._purchaseOrderStatusComboItems = purchaseOrderStatusModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new Tuple<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Item1, x => x.Item2);
                    }
                }
                return _purchaseOrderStatusComboItems;
            }
        }
    }
}
