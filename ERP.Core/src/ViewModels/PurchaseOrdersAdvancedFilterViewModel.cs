/*
 * Builds, on demand, the lookup sources that an advanced purchase order filter view binds to: four
 * search list view models tied to the filter's Window, and five id-to-text dictionaries read from
 * the database with soft-deleted rows left out. Each getter fills its backing field on first read
 * and hands back that same instance afterwards, so each list is queried at most once per instance
 * of this view model. Three dictionaries take their text straight from entity descriptions, while
 * two map resource keys through App.Resources when they load. A culture change raises one notice
 * that covers every property.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Advanced filter for purchase orders: lookups for supplier, product group, product and
    /// category, and combo lists for statistical group, transaction state, row filter, reason and
    /// deposit.
    /// </summary>
    public class PurchaseOrdersAdvancedFilterViewModel : BaseAdvancedFilterViewModel<PurchaseOrderModel, PurchaseOrder>
    {
        #region Fields

        // Search
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        /// <summary>
        /// Backing fields for the search lookups stay null until their getter first runs, so a
        /// search view model that is never shown is never created.
        /// </summary>
        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;

        // ComboBoxes
        private Dictionary<int, string> _suppliersStatisticalGroupComboItems;
        /// <summary>
        /// Each combo dictionary maps an entity id to its display text; null here means not yet
        /// loaded, unlike an empty dictionary.
        /// </summary>
        private Dictionary<int, string> _productTransactionStateComboItems;
        private Dictionary<int, string> _purchaseOrderRowsEditableListFilterComboItems;
        private Dictionary<int, string> _purchaseOrderReasonComboItems;
        private Dictionary<int, string> _depositsComboItems;

        #endregion Fields

        #region Properties

        // Suppliers Search
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            // Reading this builds the suppliers search with the Window current at that moment, so
            // the first read should come after the filter is attached to its window.
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // Each search view model is made on first read and kept for the life of this
                    // filter.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }
                return _suppliersSearchListViewModel;
            }
            // Only the suppliers search can be replaced from outside; assigning null makes the
            // next read build a fresh one.
            set
            {
                _suppliersSearchListViewModel = value;
            }
        }

        // ProductGroups Search
        public ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    // Passing Window lets the search open its own dialogs over the same window as
                    // the filter.
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Window);
                }
                return _productGroupsSearchListViewModel;
            }
        }

        // Products Search
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // This search starts with no preselected product, unlike the row detail view,
                    // which passes the row's product id.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }
                return _productsSearchListViewModel;
            }
        }

        // ProductCategories Search
        public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    // Same lazy pattern as the other searches; the instance is reused on every
                    // later read.
                    _productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(Window);
                }
                return _productCategoriesSearchListViewModel;
            }
        }


        // SuppliersStatisticalGroupComboItems
        public Dictionary<int, string> SuppliersStatisticalGroupComboItems
        {
            get
            {
                if (_suppliersStatisticalGroupComboItems == null)
                {
                    // Begin using SuppliersStatisticalGroupModel
                    using (var suppliersStatisticalGroupModel = new SuppliersStatisticalGroupModel())
                    {
                        // Loaded once and cached; soft-deleted groups are left out and later
                        // additions show only in a new instance of this view model.
                        _suppliersStatisticalGroupComboItems = suppliersStatisticalGroupModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            Key = x.Id,
                            Value = x.Description
                        })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                // Later reads return this cached dictionary without touching the database.
                return _suppliersStatisticalGroupComboItems;
            }
        }

        // ProductTransactionStateComboItems
        public Dictionary<int, string> ProductTransactionStateComboItems
        {
            get
            {
                if (_productTransactionStateComboItems == null)
                {
                    // Begin using ProductTransactionStateModel
                    using (var ProductTransactionStateModel = new ComboBoxItemModel())
                    {
                        // Only items of the combo box described as "ProductTransactionStates" are
                        // listed; "ComboBox" is eagerly included so that description can be
                        // matched.
                        _productTransactionStateComboItems = ProductTransactionStateModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ProductTransactionStates", new List<string>() { "ComboBox" }).Select(x => new
                        {
                            Key = x.Id,
                            Value = App.Resources.GetByKey(x.NameResourceKey)
                        })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                // Labels come from the resource lookup at load time, so the dictionary holds text
                // in the culture that was active on first read.
                return _productTransactionStateComboItems;
            }
        }

        // PurchaseOrderRowsEditableListFilterComboItems
        public Dictionary<int, string> PurchaseOrderRowsEditableListFilterComboItems
        {
            get
            {
                if (_purchaseOrderRowsEditableListFilterComboItems == null)
                {
                    // Begin using PurchaseOrderRowsEditableListFilterModel
                    using (var purchaseOrderRowsEditableListFilterModel = new ComboBoxItemModel())
                    {
                        // Same pattern as transaction states, restricted to the
                        // "PurchaseOrderRowsEditableListFilters" combo box.
                        _purchaseOrderRowsEditableListFilterComboItems = purchaseOrderRowsEditableListFilterModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PurchaseOrderRowsEditableListFilters", new List<string>() { "ComboBox" }).Select(x => new
                        {
                            Key = x.Id,
                            Value = App.Resources.GetByKey(x.NameResourceKey)
                        })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                // Keys are combo box item ids, so a binding selects by item id rather than by any
                // fixed numeric code.
                return _purchaseOrderRowsEditableListFilterComboItems;
            }
        }

        // PurchaseOrderReasonComboItems
        public Dictionary<int, string> PurchaseOrderReasonComboItems
        {
            get
            {
                if (_purchaseOrderReasonComboItems == null)
                {
                    // Begin using PurchaseOrderReasonModel
                    using (var purchaseOrderReasonModel = new PurchaseOrderReasonModel())
                    {
                        // If every reason is soft-deleted, the result is an empty but non-null
                        // dictionary, which is still cached, so the query is not repeated.
                        _purchaseOrderReasonComboItems = purchaseOrderReasonModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            Key = x.Id,
                            Value = x.Description
                        })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                // The model is disposed when the using block ends, but the dictionary has already
                // been fully built by ToDictionary.
                return _purchaseOrderReasonComboItems;
            }
        }

        // DepositComboItems
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    // Begin using DepositModel
                    using (var depositModel = new DepositModel())
                    {
                        // Deposits follow the reason pattern: ids as keys, descriptions as values,
                        // deleted rows excluded.
                        _depositsComboItems = depositModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            Key = x.Id,
                            Value = x.Description
                        })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                // Repeat reads return this same dictionary instance, so a change made to it
                // through one binding is seen by all others.
                return _depositsComboItems;
            }
        }

        #endregion Properties

        #region Constructors

        // Main Constructor
        public PurchaseOrdersAdvancedFilterViewModel(BaseFilterViewModel<PurchaseOrderModel, PurchaseOrder> searchViewModel) : base(searchViewModel)
        {
        }

        #endregion Constructors

        #region Methods

        // OnCurrentCulturePropertyChangedEventHandler
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            // An empty property name tells bindings that every property changed, so the whole view
            // refreshes on a culture change.
            this.NotifyPropertyChanged("");
        }

        #endregion Methods
    }
}
