/*
 * Supplies the lookup sources for an advanced filter over lite order rows: dyna-search list view
 * models for picking customers, destinations, products, categories, qualities, pallet types and
 * subcontractors, and id-to-label dictionaries for combo boxes. Every property builds its object
 * on first read and caches it in a backing field, so each construction or database query runs at
 * most once per instance unless a setter or Dispose clears the field. The customer search drives
 * two others: a change of customer clears the product and destination selections and narrows their
 * default filters to that customer. Dispose runs the base disposal, then disposes six of the
 * searches and clears their fields.
 */
using ERP.Core.ViewModels.CustomersDestinations;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.PalletTypes;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database.DynaSearchs;
using ERP.Database.Views;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Relies on the inherited Window being usable when a search property is first read, because
    /// each search is constructed with it.
    /// </summary>
    public class LiteOrderRowsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<LiteOrderRowItem>
    {
        /// <summary>
        /// Backing field for the customer search. It is null until first read, or again after the
        /// setter stores null or Dispose runs.
        /// </summary>
        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // The selection callback is attached only here, at creation. A search object
                    // assigned through the setter does not get it, so it would not narrow products
                    // or destinations.
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    // Every search list in this class has CanAddPermission set to false straight
                    // after construction.
                    _customersSearchListViewModel.CanAddPermission = false;
                    // Runs on each customer selection change. Both dependent searches are reset
                    // first and their default where lists emptied, so filters from an earlier
                    // customer never pile up. When the selection is null, both stay unfiltered.
                    _customersSearchListViewModel.OnSelectedModelChanged = (CustomerDynaSearchItem customerModel) =>
                    {
                        ProductsSearchListViewModel.SelectedModel = null;
                        ProductsSearchListViewModel.DefaultWhereExpressions.Clear();
                        CustomersDestinationsSearchListViewModel.SelectedModel = null;
                        CustomersDestinationsSearchListViewModel.DefaultWhereExpressions.Clear();
                        if (CustomersSearchListViewModel.SelectedModel != null)
                        {
                            // Wrapping the id in commas makes Contains match only a whole entry,
                            // provided CustomerIds holds ids between commas. For example, customer
                            // 12 gives ",12,", which matches ",3,12,40," but not ",112,".
                            var customerId = "," + CustomersSearchListViewModel.SelectedModel.Id.ToString() + ",";
                            ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerIds.Contains(customerId));
                            // Unlike the product filter, this expression reads the selected
                            // customer's Id each time it is evaluated instead of capturing a local
                            // copy.
                            CustomersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == CustomersSearchListViewModel.SelectedModel.Id);
                        }
                    };
                }
                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Destination search whose default filter is set from outside, by the customer callback.
        /// It carries no filter of its own.
        /// </summary>
        private CustomersDestinationsDynaSearchListViewModel _customersDestinationsSearchListViewModel;
        public CustomersDestinationsDynaSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(Window);
                    _customersDestinationsSearchListViewModel.CanAddPermission = false;
                }
                return _customersDestinationsSearchListViewModel;
            }
            set
            {
                _customersDestinationsSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Product search with only a getter. Its default where list is filled and cleared by the
        /// customer selection callback.
        /// </summary>
        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                    _productsSearchListViewModel.CanAddPermission = false;
                }
                return _productsSearchListViewModel;
            }
        }

        /// <summary>
        /// Category search with no link to the customer or product selection.
        /// </summary>
        private ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel;
        public ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    _productCategoriesSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(Window);
                    _productCategoriesSearchListViewModel.CanAddPermission = false;
                }
                return _productCategoriesSearchListViewModel;
            }
        }

        /// <summary>
        /// Request and production qualities use two separate instances of the same search type, so
        /// each keeps its own selection and filters.
        /// </summary>
        private QualitiesDynaSearchListViewModel _requestQualitiesSearchListViewModel;
        public QualitiesDynaSearchListViewModel RequestQualitiesSearchListViewModel
        {
            get
            {
                if (_requestQualitiesSearchListViewModel == null)
                {
                    _requestQualitiesSearchListViewModel = new QualitiesDynaSearchListViewModel(Window);
                    _requestQualitiesSearchListViewModel.CanAddPermission = false;
                }
                return _requestQualitiesSearchListViewModel;
            }
        }

        private QualitiesDynaSearchListViewModel _productionQualitiesSearchListViewModel;
        public QualitiesDynaSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel == null)
                {
                    _productionQualitiesSearchListViewModel = new QualitiesDynaSearchListViewModel(Window);
                    _productionQualitiesSearchListViewModel.CanAddPermission = false;
                }
                return _productionQualitiesSearchListViewModel;
            }
        }

        private PalletTypesDynaSearchListViewModel _palletTypesSearchListViewModel;
        public PalletTypesDynaSearchListViewModel PalletTypesSearchListViewModel
        {
            get
            {
                if (_palletTypesSearchListViewModel == null)
                {
                    _palletTypesSearchListViewModel = new PalletTypesDynaSearchListViewModel(Window);
                    _palletTypesSearchListViewModel.CanAddPermission = false;
                }
                return _palletTypesSearchListViewModel;
            }
        }

        /// <summary>
        /// Supplier search limited to subcontractors.
        /// </summary>
        private SuppliersDynaSearchListViewModel _supplierSubcontractorDynaSearchListViewModel;
        public SuppliersDynaSearchListViewModel SupplierSubcontractorDynaSearchListViewModel
        {
            get
            {
                if (_supplierSubcontractorDynaSearchListViewModel == null)
                {
                    _supplierSubcontractorDynaSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
                    _supplierSubcontractorDynaSearchListViewModel.CanAddPermission = false;
                    // Added once, at creation, so the IsTrayAssembly restriction applies for the
                    // whole life of this search object.
                    _supplierSubcontractorDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsTrayAssembly);
                }
                return _supplierSubcontractorDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Order types, keyed by combo item Id. Each label comes from the item's resource key.
        /// </summary>
        private Dictionary<int, string> _orderTypeComboItems;
        public Dictionary<int, string> OrderTypeComboItems
        {
            get
            {
                if (_orderTypeComboItems == null)
                {
                    // ToDictionary materialises the query inside the using block. Moving it
                    // outside would query through a model that has already been disposed.
                    using (var model = new Models.ComboBoxItemModel())
                    {
                        // The combo item whose Id equals this configured value is left out of the
                        // order type list.
                        var boxOrder = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");
                        // Only non-deleted items belonging to the combo box described as
                        // "OrderTypes" are kept. "ComboBox" is passed as an include so the
                        // navigation used in the filter is loaded. ToDictionary would throw if two
                        // items shared an Id.
                        _orderTypeComboItems = model
                            .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrderTypes" && x.Id != boxOrder, new List<string> { "ComboBox" })
                            .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _orderTypeComboItems;
            }
        }

        /// <summary>
        /// Same pattern as the order types, reading the combo box described as
        /// "OrdersEditableListFilters", with no exclusion.
        /// </summary>
        private Dictionary<int, string> _ordersEditableListFilterComboItems;
        public Dictionary<int, string> OrdersEditableListFilterComboItems
        {
            get
            {
                if (_ordersEditableListFilterComboItems == null)
                {
                    using (var model = new Models.ComboBoxItemModel())
                    {
                        _ordersEditableListFilterComboItems = model
                            .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrdersEditableListFilters", new List<string> { "ComboBox" })
                            .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _ordersEditableListFilterComboItems;
            }
        }

        /// <summary>
        /// Users keyed by Id, with the username as the label.
        /// </summary>
        private Dictionary<int, string> _userComboItems;
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var model = new Models.UserModel())
                    {
                        // Deleted users are dropped through the lowercase isDeleted flag. A null
                        // username becomes an empty label so the combo never shows null.
                        _userComboItems = model
                            .GetEntities(x => !x.isDeleted, new List<string> { "Role" })
                            .Select(x => new { Key = x.Id, Value = x.Username ?? "" })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _userComboItems;
            }
        }

        private Dictionary<int, string> _fluteDefinitionsComboItems;
        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (_fluteDefinitionsComboItems == null)
                {
                    using (var model = new Models.FluteDefinitionModel())
                    {
                        // Labels join code and flute with " - ". For example, Code "C1" and Flute
                        // "C" give "C1 - C".
                        _fluteDefinitionsComboItems = model
                            .GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Flute);
                    }
                }
                return _fluteDefinitionsComboItems;
            }
        }

        /// <summary>
        /// Fixed three-entry list that needs no database query. Key 0 means all, 1 on time and 2
        /// late.
        /// </summary>
        private Dictionary<int, string> _showDeliveryOnTimeOrNotComboItems;
        public Dictionary<int, string> ShowDeliveryOnTimeOrNotComboItems
        {
            get
            {
                if (_showDeliveryOnTimeOrNotComboItems == null)
                {
                    _showDeliveryOnTimeOrNotComboItems = new Dictionary<int, string>();
                    // ResourceManager.GetString returns null for a missing key. The
                    // null-coalescing turns that into an empty label, so the entry is still added.
                    _showDeliveryOnTimeOrNotComboItems.Add(0, Core.Properties.Resources.ResourceManager.GetString("Entities.Estimates.AllFilter.Label") ?? "");
                    _showDeliveryOnTimeOrNotComboItems.Add(1, Core.Properties.Resources.ResourceManager.GetString("ShowDeliveryOnTimeOrNotComboItems.OnTime.Label") ?? "");
                    _showDeliveryOnTimeOrNotComboItems.Add(2, Core.Properties.Resources.ResourceManager.GetString("ShowDeliveryOnTimeOrNotComboItems.Late.Label") ?? "");
                }
                return _showDeliveryOnTimeOrNotComboItems;
            }
        }

        /// <summary>
        /// Fixed list keyed 0 for delivery, 1 for the first outbound date and 2 for the last.
        /// Labels are resource strings, with an empty string when a key is missing.
        /// </summary>
        private Dictionary<int, string> _shippingTypesComboItems;
        public Dictionary<int, string> ShippingTypesComboItems
        {
            get
            {
                if (_shippingTypesComboItems == null)
                {
                    _shippingTypesComboItems = new Dictionary<int, string>();
                    _shippingTypesComboItems.Add(0, Core.Properties.Resources.ResourceManager.GetString("ToleranceTypeEnum.Delivery") ?? "");
                    _shippingTypesComboItems.Add(1, Core.Properties.Resources.ResourceManager.GetString("Entities.SalesOrderRow.Properties.FirstOutboundDate.Label") ?? "");
                    _shippingTypesComboItems.Add(2, Core.Properties.Resources.ResourceManager.GetString("Entities.SalesOrderRow.Properties.LastOutboundDate.Label") ?? "");
                }
                return _shippingTypesComboItems;
            }
        }

        /// <summary>
        /// Colours come from the combo box described as "PaperTypeColors", with labels resolved
        /// through App.Resources.
        /// </summary>
        private Dictionary<int, string> _colorsComboItems;
        public Dictionary<int, string> ColorsComboItems
        {
            get
            {
                if (_colorsComboItems == null)
                {
                    using (var model = new Models.ComboBoxItemModel())
                    {
                        _colorsComboItems = model
                            .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PaperTypeColors", new List<string> { "ComboBox" })
                            .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _colorsComboItems;
            }
        }

        private Dictionary<int, string> _vatComboItems;
        public Dictionary<int, string> VatComboItems
        {
            get
            {
                if (_vatComboItems == null)
                {
                    using (var model = new Models.VatModel())
                    {
                        // Labels have the form "Code - Description", built from each non-deleted
                        // VAT record.
                        _vatComboItems = model
                            .GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _vatComboItems;
            }
        }

        private Dictionary<int, string> _businessUnitsComboItems;
        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    using (var model = new Models.BusinessUnitModel())
                    {
                        // Same "Code - Description" label as VAT, built through an anonymous
                        // projection before the dictionary.
                        _businessUnitsComboItems = model
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _businessUnitsComboItems;
            }
        }

        private Dictionary<int, string> _productionOrderRowRoutingsModeComboItems;
        public Dictionary<int, string> ProductionOrderRowRoutingsModeComboItems
        {
            get
            {
                if (_productionOrderRowRoutingsModeComboItems == null)
                {
                    using (var model = new Models.ComboBoxItemModel())
                    {
                        // Routing modes read from the combo box described as
                        // "ProductionOrderRowRoutingsModes", keyed by item Id.
                        _productionOrderRowRoutingsModeComboItems = model
                            .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ProductionOrderRowRoutingsModes", new List<string> { "ComboBox" })
                            .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productionOrderRowRoutingsModeComboItems;
            }
        }

        /// <summary>
        /// Only forwards the filter view model to the base. Every lookup in this class is built
        /// later, on demand.
        /// </summary>
        public LiteOrderRowsViewAdvancedFilterViewModel(BaseViewFilterViewModel<LiteOrderRowItem> filterViewModel) : base(filterViewModel) { }

        #region IDisposable Support
        /// <summary>
        /// Guards the cleanup below so it runs at most once per instance.
        /// </summary>
        private bool disposedValue = false;
        /// <summary>
        /// base.Dispose is called before the guard, so it runs on every call. The local cleanup
        /// runs only on the first call with disposing true, which also sets the flag.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Each search is reached through its getter, so one not yet created is built
                    // here and then disposed. Its field is then cleared, so a later read creates a
                    // fresh object.
                    CustomersSearchListViewModel.Dispose();
                    _customersSearchListViewModel = null;

                    CustomersDestinationsSearchListViewModel.Dispose();
                    _customersDestinationsSearchListViewModel = null;

                    // The product and destination searches are disposed after the customer search,
                    // whose callback refers to them.
                    ProductsSearchListViewModel.Dispose();
                    _productsSearchListViewModel = null;

                    RequestQualitiesSearchListViewModel.Dispose();
                    _requestQualitiesSearchListViewModel = null;

                    ProductionQualitiesSearchListViewModel.Dispose();
                    _productionQualitiesSearchListViewModel = null;

                    SupplierSubcontractorDynaSearchListViewModel.Dispose();
                    _supplierSubcontractorDynaSearchListViewModel = null;
                }
                // Set even when disposing is false, so a later call with disposing true skips the
                // local cleanup.
                disposedValue = true;
            }
        }
        #endregion
    }
}
