/*
 * Builds a deliveries report for a WPF window. GetWhereExpression turns the bindable filter
 * properties into LINQ-to-Entities predicates, and GetQuery applies them to Deliveries through the
 * DbContext member. CreateReport runs that query on a worker thread, wraps and sorts the rows,
 * then publishes DeliveryModels and a DynamicList on the UI dispatcher. A country, region,
 * province and city checklist cascades through PropertyChanged handlers. Customer destinations or
 * supplier plants give a second location filter, and ticking one of them clears the checklist. Row
 * commands act on the same DbContext; the per-row deliveries editor, if closed without errors,
 * saves and splices re-queried rows back into the list.
 */
using FluentValidation.Results;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZetaLongPaths;
using ERP.Core.DynaReports.DeliveriesReport;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CasesOrders.Sections.RowDetails.ProductionOrderRows;
using ERP.Core.UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows;
using ERP.Core.UserControls.Deliveries;
using ERP.Core.UserControls.DeliveriesReports.DynamicLists;
using ERP.Core.ViewModels.Commercials;
using ERP.Core.ViewModels.Deliveries;
using ERP.Core.ViewModels.OrderRowsView;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Core.ViewModels.SalesAgents;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Resources = ERP.Core.Properties.Resources;
using ValidationResult = FluentValidation.Results.ValidationResult;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Report view model over Delivery entities. The filters, the loaded rows and all row commands
    /// go through the same DbContext member, so edits made by a command and the rows loaded by the
    /// report query meet in that one context.
    /// </summary>
    public class DeliveriesReportViewModel : BaseReportViewModel<DeliveryModel, Delivery>
    {
        /// <summary>
        /// Each search list view model below is created on first read and handed the Window current
        /// at that moment. The setters swap the instance without raising PropertyChanged, so a
        /// binding already showing the old one is not refreshed.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get { if (_customersSearchListViewModel == null) { _customersSearchListViewModel = new CustomersSearchListViewModel(Window); } return _customersSearchListViewModel; }
            set { _customersSearchListViewModel = value; }
        }
        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get { if (_productsSearchListViewModel == null) { _productsSearchListViewModel = new ProductsSearchListViewModel(Window); } return _productsSearchListViewModel; }
            set { _productsSearchListViewModel = value; }
        }
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get { if (_suppliersSearchListViewModel == null) { _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window); } return _suppliersSearchListViewModel; }
            set { _suppliersSearchListViewModel = value; }
        }
        private GeographicsSearchListViewModel _geographicsSearchListViewModel;
        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get { if (_geographicsSearchListViewModel == null) { _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Window); } return _geographicsSearchListViewModel; }
            set { _geographicsSearchListViewModel = value; }
        }

        /// <summary>
        /// Transport areas for the combo box, keyed by id with their description as text. They are
        /// read once from the non-deleted rows through a TransportAreaModel that is disposed right
        /// after, so areas added later appear only in a new view model instance.
        /// </summary>
        private Dictionary<int, string> _transportAreaComboItems;
        public Dictionary<int, string> TransportAreaComboItems
        {
            get
            {
                if (_transportAreaComboItems == null)
                {
                    using (var model = new TransportAreaModel())
                    {
                        _transportAreaComboItems = model.GetEntities(x=>x.IsDeleted == false).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _transportAreaComboItems;
            }
        }

        /// <summary>
        /// Fixed options for the BOM type filter, built on first read. Labels come from the
        /// resource manager and fall back to an empty string when a key is not found, so a lost
        /// resource shows a blank item instead of failing.
        /// </summary>
        private Dictionary<BomTypeType, string> _bomTypeTypesComboItems;
        public Dictionary<BomTypeType, string> BomTypeTypesComboItems
        {
            get
            {
                if (_bomTypeTypesComboItems == null)
                {
                    _bomTypeTypesComboItems = new Dictionary<BomTypeType, string>();
                    _bomTypeTypesComboItems.Add(BomTypeType.Boxes, Resources.ResourceManager.GetString("ComboBoxes.OrderTypes.Items.Boxes") ?? "");
                    _bomTypeTypesComboItems.Add(BomTypeType.Sheets, Resources.ResourceManager.GetString("ComboBoxes.OrderTypes.Items.Sheets") ?? "");
                    _bomTypeTypesComboItems.Add(BomTypeType.All, Resources.ResourceManager.GetString("Entities.Estimates.AllFilter.Label") ?? "");
                }
                return _bomTypeTypesComboItems;
            }
        }

        /// <summary>
        /// Options for the lateness filter, in the order All, Yes, No; the Yes and No labels reuse
        /// the generic dialog button texts. GetWhereExpression maps IsLate and IsNotLate to
        /// comparisons of ShippingDate with the current time, and All adds no predicate.
        /// </summary>
        private Dictionary<DeliveryStatus, string> _isLateComboItems;
        public Dictionary<DeliveryStatus, string> IsLateComboItems
        {
            get
            {
                if (_isLateComboItems == null)
                {
                    _isLateComboItems = new Dictionary<DeliveryStatus, string>();
                    _isLateComboItems.Add(DeliveryStatus.All, Resources.ResourceManager.GetString("Entities.Estimates.AllFilter.Label") ?? "");
                    _isLateComboItems.Add(DeliveryStatus.IsLate, Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text") ?? "");
                    _isLateComboItems.Add(DeliveryStatus.IsNotLate, Resources.ResourceManager.GetString("Default.Actions.No.Button.Text") ?? "");
                }
                return _isLateComboItems;
            }
        }

        /// <summary>
        /// Drives whether the geographic checklist popup is open; IsGeographicFilterActive closes
        /// it as soon as a destination or plant is ticked.
        /// </summary>
        private bool _isGeographicFilterOpen;
        public bool IsGeographicFilterOpen
        {
            get { return _isGeographicFilterOpen; }
            set { _isGeographicFilterOpen = value; NotifyPropertyChanged("IsGeographicFilterOpen"); }
        }

        /// <summary>
        /// Reading this property has side effects. With a customer selected, a ticked destination
        /// closes the popup, resets every geographic list through ClearGeographicFilter and yields
        /// false; with a supplier, ticked plants do the same. Otherwise it yields true. The
        /// customer check comes first, so it wins if both ids are set. Example: customer 12 with
        /// one ticked destination gives false, and GetWhereExpression then skips the
        /// country-to-city block entirely.
        /// </summary>
        public bool IsGeographicFilterActive
        {
            get
            {
                if (!CustomerId.IsNullOrZero())
                {
                    var geographicFilterEnabled = DestinationModels.Any(x => (x as CustomerDestinationModel).IsChecked);
                    if (geographicFilterEnabled)
                    {
                        IsGeographicFilterOpen = false;
                        ClearGeographicFilter();
                    }
                    return !geographicFilterEnabled;
                }
                if (!SupplierId.IsNullOrZero())
                {
                    var geographicFilterEnabled = DestinationModels.Any(x => (x as SupplierPlantModel).IsChecked);
                    if (geographicFilterEnabled)
                    {
                        IsGeographicFilterOpen = false;
                        ClearGeographicFilter();
                    }
                    return !geographicFilterEnabled;        
                }
                return true;
            }
        }

        /// <summary>
        /// Countries form the top level of the geographic checklist. On first read every
        /// non-deleted country is loaded through App.DatabaseContext, not the report's DbContext,
        /// and each model gets OnCountryModelPropertyChanged so that ticking it loads its regions.
        /// Setting null, as ClearGeographicFilter does, makes the next read rebuild the list with
        /// fresh, unticked models.
        /// </summary>
        private ObservableCollection<CountryModel> _countryModels;
        public ObservableCollection<CountryModel> CountryModels
        {
            get
            {
                if (_countryModels == null)
                {
                    _countryModels = new ObservableCollection<CountryModel>();
                    IQueryable<Country> countries = App.DatabaseContext.Countries.Where(x => x.IsDeleted == false);
                    foreach (Country country in countries)
                    {
                        CountryModel countryModel = new CountryModel(country);
                        countryModel.PropertyChanged += OnCountryModelPropertyChanged;
                        _countryModels.Add(countryModel);
                    }
                }
                return _countryModels;
            }
            set
            {
                _countryModels = value;
                NotifyPropertyChanged("CountryModels");
            }
        }

        /// <summary>
        /// First level of the checklist cascade. Ticking a country appends its non-deleted regions
        /// to RegionModels, each wired to OnRegionModelPropertyChanged, and unticking removes them.
        /// Example: tick country A to add regions R1 and R2, tick R1 to add its provinces, then
        /// untick A. R1 is unticked first, which removes its provinces and their cities, and only
        /// then are R1 and R2 dropped.
        /// </summary>
        private void OnCountryModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var countryModel = sender as CountryModel;
            if (e.PropertyName == "IsChecked")
            {
                if (countryModel.IsChecked)
                {
                    // Queried each time the box is ticked; the query runs while the loop
                    // enumerates it.
                    IQueryable<Region> regions = App.DatabaseContext.Regions.Where(x => x.IsDeleted == false && x.CountryId == countryModel.Entity.Id);
                    foreach (Region region in regions)
                    {
                        RegionModel regionModel = new RegionModel(region);
                        regionModel.PropertyChanged += OnRegionModelPropertyChanged;
                        RegionModels.Add(regionModel);
                    }
                    
                }
                else
                {
                    // ToList takes a snapshot, because removing items from an ObservableCollection
                    // while enumerating a query over it would throw.
                    IEnumerable<RegionModel> selectedRegionModels = RegionModels.Where(x => x.Entity.IsDeleted == false && x.Entity.CountryId == countryModel.Entity.Id);
                    foreach (RegionModel regionModel in selectedRegionModels.ToList())
                    {

                        // Unticking before detaching the handler lets OnRegionModelPropertyChanged
                        // run once more and remove this region's provinces. Reversing these two
                        // lines would leave that region's provinces and cities behind in the
                        // lists.
                        regionModel.IsChecked = false;
                        regionModel.PropertyChanged -= OnRegionModelPropertyChanged;
                        RegionModels.Remove(regionModel);
                    }
                    NotifyPropertyChanged("RegionModels");
                }
            }
        }

        /// <summary>
        /// Second level of the cascade, with the same shape as the country handler. Ticking a
        /// region adds its non-deleted provinces wired to OnProvinceModelPropertyChanged, and
        /// unticking clears and removes them so their cities go too.
        /// </summary>
        private void OnRegionModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var regionModel = sender as RegionModel;
            if (e.PropertyName == "IsChecked")
            {
                if (regionModel.IsChecked)
                {
                    IQueryable<Province> provinces = App.DatabaseContext.Provinces.Where(x => x.IsDeleted == false && x.RegionId == regionModel.Entity.Id);
                    foreach (Province provinces1 in provinces)
                    {
                        ProvinceModel provinceModel = new ProvinceModel(provinces1);
                        provinceModel.PropertyChanged += OnProvinceModelPropertyChanged;
                        ProvinceModels.Add(provinceModel);
                    }
                }
                else
                {
                    IEnumerable<ProvinceModel> selectedProvinceModels = ProvinceModels.Where(x => x.Entity.IsDeleted == false && x.Entity.RegionId == regionModel.Entity.Id);
                    foreach (ProvinceModel provinceModel in selectedProvinceModels.ToList())
                    {

                        // Same ordering as for regions: the province must be unticked while its
                        // handler is still attached, so that its cities are removed.
                        provinceModel.IsChecked = false;
                        provinceModel.PropertyChanged -= OnProvinceModelPropertyChanged;
                        ProvinceModels.Remove(provinceModel);
                    }
                    NotifyPropertyChanged("ProvinceModels");
                }
            }
        }

        /// <summary>
        /// Last level of the cascade: a ticked province adds its cities and an unticked one removes
        /// them. City models get no handler because nothing hangs below them; GetWhereExpression
        /// reads their IsChecked directly.
        /// </summary>
        private void OnProvinceModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var provinceModel = sender as ProvinceModel;
            if (e.PropertyName == "IsChecked")
            {
                if (provinceModel.IsChecked)
                {
                    IQueryable<City> cities = App.DatabaseContext.Cities.Where(x => x.IsDeleted == false && x.ProvinceId == provinceModel.Entity.Id);
                    foreach (City city1 in cities)
                    {
                        CityModel cityModel = new CityModel(city1);
                        CityModels.Add(cityModel);
                    }
                }
                else
                {
                    // Snapshot again before removing; cities of other provinces stay untouched.
                    IEnumerable<CityModel> selectedCityModels = CityModels.Where(x => x.Entity.IsDeleted == false && x.Entity.ProvinceId == provinceModel.Entity.Id);
                    foreach (CityModel cityModel in selectedCityModels.ToList())
                    {
                        CityModels.Remove(cityModel);
                    }
                    NotifyPropertyChanged("CityModels");
                }
            }
        }

        /// <summary>
        /// Empty until a country is ticked. Here and in the province and city lists below, a null
        /// assignment is replaced by a new empty collection on the next read, so the getter never
        /// returns null.
        /// </summary>
        private ObservableCollection<RegionModel> _regionModels;
        public ObservableCollection<RegionModel> RegionModels
        {
            get
            {
                if (_regionModels == null)
                {
                    _regionModels = new ObservableCollection<RegionModel>();
                }

                return _regionModels;
            }
            set
            {
                _regionModels = value;
                NotifyPropertyChanged("RegionModels");
            }
        }

        private ObservableCollection<ProvinceModel> _provinceModels;
        public ObservableCollection<ProvinceModel> ProvinceModels
        {
            get
            {
                if (_provinceModels == null)
                {
                    _provinceModels = new ObservableCollection<ProvinceModel>();
                }
                return _provinceModels;
            }
            set
            {
                _provinceModels = value;
                NotifyPropertyChanged("ProvinceModels");
            }
        }

        private ObservableCollection<CityModel> _cityModels;
        public ObservableCollection<CityModel> CityModels
        {
            get
            {
                if (_cityModels == null)
                {
                    _cityModels = new ObservableCollection<CityModel>();
                }
                return _cityModels;
            }
            set
            {
                _cityModels = value;
                NotifyPropertyChanged("CityModels");
            }
        }

        /// <summary>
        /// Created on first read with four null arguments and a pair of delegates bound to
        /// ProductId. The first delegate writes the chosen product id into ProductId, and the
        /// second reads it back, giving 0 when no product is set.
        /// </summary>
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(null, 
                                                                            null, 
                                                                            null,
                                                                            null,
                                                                            (value) => { ProductId = value; }, 
                                                                            () => { return ProductId.GetValueOrDefault(); });
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Delivery modes, loaded once from the non-deleted rows. Each item receives a callback to
        /// UpdateData, which raises notifications for the two computed properties below; they have
        /// no backing field and would otherwise not refresh in bindings.
        /// </summary>
        private ObservableCollection<ReportDeliveryModeItem> _deliveryModeItems;
        public ObservableCollection<ReportDeliveryModeItem> DeliveryModeItems
        {
            get
            {
                if (_deliveryModeItems == null)
                {
                    using (var model = new DeliveryModeModel())
                    {
                        _deliveryModeItems = new ObservableCollection<ReportDeliveryModeItem>(model.GetEntities(x => x.IsDeleted == false)
                                                                                                    .Select(x => new ReportDeliveryModeItem(x.Id, x.Description, x.IsExecutive, () => UpdateData()))
                                                                                                    .ToList());
                    }
                }

                return _deliveryModeItems;
            }
        }

        /// <summary>
        /// Computed on every read. An empty list means no mode is selected, and GetWhereExpression
        /// then adds no delivery mode predicate.
        /// </summary>
        public List<int> SelectedDeliveryModeIds => DeliveryModeItems.Where(x => x.IsSelected).Select(x => x.Id).ToList();

        /// <summary>
        /// Selected descriptions joined by ' - '; for example, two selected modes named Truck and
        /// Courier give 'Truck - Courier'.
        /// </summary>
        public string SelectedDeliveryModeDescriptions => DeliveryModeItems.Where(x => x.IsSelected).Select(x => x.Description).JoinWith(" - ");


        /// <summary>
        /// When false, GetWhereExpression excludes deliveries that have a non-deleted trip row.
        /// </summary>
        private bool _showPlanned;
        public bool ShowPlanned { get { return _showPlanned; } set { _showPlanned = value; NotifyPropertyChanged("ShowPlanned"); } }

        /// <summary>
        /// Defaults to true. GetWhereExpression then drops deliveries whose sales order row is
        /// closed; deliveries on production order rows pass either way.
        /// </summary>
        private bool _showOnlyOpen = true;
        public bool ShowOnlyOpen
        {
            get { return _showOnlyOpen; }
            set 
            {
                _showOnlyOpen = value;
                NotifyPropertyChanged("ShowOnlyOpen");
            }
        }
        /// <summary>
        /// When false, deliveries referenced by a non-deleted product transaction row are excluded.
        /// </summary>
        private bool _showDelivered; 
        public bool ShowDelivered
        { 
            get { return _showDelivered; }
            set
            {
                _showDelivered = value;
                NotifyPropertyChanged("ShowDelivered");
            }
        }

        /// <summary>
        /// Holds CustomerDestinationModel items when a customer is selected and SupplierPlantModel
        /// items when a supplier is; the setters of CustomerId and SupplierId rebuild it.
        /// </summary>
        private ObservableCollection<object> _destinationModels;

        /// <summary>
        /// The setter never stores null. It subscribes to IsChecked on every item, using the
        /// customer or supplier type, so that ticking a destination re-evaluates
        /// IsGeographicFilterActive. Items of the other type are skipped.
        /// </summary>
        public ObservableCollection<object> DestinationModels
        {
            get
            {
                if (_destinationModels == null)
                {
                    _destinationModels = new ObservableCollection<object>();
                }

                return _destinationModels;
            }
            set
            {
                if (value == null)
                {
                    _destinationModels = new ObservableCollection<object>();
                }
                else
                {
                    _destinationModels = value;
                }

                if (!CustomerId.IsNullOrZero())
                {
                    foreach (CustomerDestinationModel x in DestinationModels.OfType<CustomerDestinationModel>())
                    {
                        x.PropertyChanged += OnDestinationModelPropertyChanged;
                    }
                }
                else if (!SupplierId.IsNullOrZero())
                {
                    foreach (SupplierPlantModel x in DestinationModels.OfType<SupplierPlantModel>())
                    {
                        x.PropertyChanged += OnDestinationModelPropertyChanged;
                    }
                }

                NotifyPropertyChanged("DestinationModels");
            }
        }

        /// <summary>
        /// Forwards a tick as a change notification for IsGeographicFilterActive; the binding that
        /// re-reads it triggers the reset of the geographic checklist.
        /// </summary>
        private void OnDestinationModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                NotifyPropertyChanged("IsGeographicFilterActive");
            }
        }

        /// <summary>
        /// Filters on the product of either the sales or the production order row. The product
        /// group and category picker also writes it through its delegate.
        /// </summary>
        private int? _productId;
        public int? ProductId { get { return _productId; } set { _productId = value; NotifyPropertyChanged("ProductId"); } }

        /// <summary>
        /// _customerId is stored before DestinationModels is rebuilt, because the DestinationModels
        /// setter reads CustomerId to decide which item type to subscribe to. A null or zero id
        /// leaves an empty list.
        /// </summary>
        private int? _customerId;
        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;

                if (!_customerId.IsNullOrZero())
                {
                    // The destinations, with Destination and its City, are materialised with
                    // ToList before Select, because LINQ to Entities cannot translate a call to
                    // the CustomerDestinationModel constructor. They are sorted by the
                    // destination's Name1.
                    var destinations = DbContext.CustomersDestinations.Include("Destination").Include("Destination.City").Where(x => x.CustomerId == _customerId && x.IsDeleted == false).OrderBy(x => x.Destination.Name1).ToList()
                                                    .Select(x => new CustomerDestinationModel(x))
                    .ToList();
                    DestinationModels = new ObservableCollection<object>(destinations);
                }
                else
                {
                    DestinationModels = new ObservableCollection<object>();
                }

                NotifyPropertyChanged("CustomerId");
            }
        }

        private int? _supplierId;


        /// <summary>
        /// Mirror of CustomerId for suppliers. It stores the id first, then loads the supplier's
        /// non-deleted plants with Plant and City, sorted by Plant.Name1, and wraps them as
        /// SupplierPlantModel items.
        /// </summary>
        public int? SupplierId
        {
            get { return _supplierId; }
            set
            {
                _supplierId = value;

                if (!_supplierId.IsNullOrZero())
                {
                    var destinations = DbContext.SuppliersPlants.Include("Plant").Include("Plant.City").Where(x => x.SupplierId == _supplierId && x.IsDeleted == false).OrderBy(x => x.Plant.Name1).ToList()
                                                                                 .Select(x => new SupplierPlantModel(x))
                    .ToList();
                    DestinationModels = new ObservableCollection<object>(destinations);
                }
                else
                {
                    DestinationModels = new ObservableCollection<object>();
                }

                NotifyPropertyChanged("SupplierId");
            }
        }

        /// <summary>
        /// A start date after EndDate is not kept; null is stored instead. Example: with EndDate on
        /// day 10 of a month, setting day 12 stores null and setting day 8 stores day 8. With
        /// EndDate null any value is accepted, while with EndDate set an assigned null also ends as
        /// null.
        /// </summary>
        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                var isValidValue = EndDate == null || (value != null && value <= EndDate);
                _startDate = isValidValue ? value : null;

                NotifyPropertyChanged("StartDate");
            }
        }

        /// <summary>
        /// Symmetric to StartDate: an end before StartDate is replaced by null. ClearFilters nulls
        /// both first, so the new start is accepted unconditionally and the new end is then checked
        /// against it.
        /// </summary>
        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                var isValidValue = StartDate == null || (value != null && value >= StartDate);
                _endDate = isValidValue ? value : null;

                NotifyPropertyChanged("EndDate");
            }
        }

        private bool _hasTrip;
        public bool HasTrip
        {
            get { return _hasTrip; }
            set { _hasTrip = value; NotifyPropertyChanged("HasTrip"); }
        }

        private bool _isTripBuilderVisible;

        public bool IsTripBuilderVisible
        {
            get { return _isTripBuilderVisible; }
            set { _isTripBuilderVisible = value; NotifyPropertyChanged("IsTripBuilderVisible"); }
        }

        /// <summary>
        /// Applied in memory by CreateReport, not in GetWhereExpression: rows with positive
        /// StockQuantity are kept and ordered by their order's document number. The Excel export
        /// runs GetQuery directly and does not apply it; the Crystal viewer receives the flag as a
        /// parameter.
        /// </summary>
        private bool _showOnlyInStock;
        public bool ShowOnlyInStock { get { return _showOnlyInStock; } set { _showOnlyInStock = value; NotifyPropertyChanged("ShowOnlyInStock"); } }

        /// <summary>
        /// Free-text search. GetWhereExpression splits it on single spaces and adds one predicate
        /// per token, so every token must match somewhere. Within a token, any of the listed order,
        /// product, destination, plant or quantity fields may match.
        /// </summary>
        public string _mixedFilterString;
        public string MixedFilterString { get { return _mixedFilterString; } set { _mixedFilterString = value; NotifyPropertyChanged("MixedFilterString"); } }

        private DeliveriesEditableListViewModel _deliveriesEditableListViewModel;
        public DeliveriesEditableListViewModel DeliveriesEditableListViewModel
        {
            get { return _deliveriesEditableListViewModel; }

            set
            {
                _deliveriesEditableListViewModel = value; NotifyPropertyChanged("DeliveriesEditableListViewModel");
            }
        }

        /// <summary>
        /// Null until the first report completes. CreateReport replaces the whole collection from
        /// its worker thread, while the row commands edit it in place.
        /// </summary>
        private ObservableCollection<DeliveryModel> _deliveryModels;
        public ObservableCollection<DeliveryModel> DeliveryModels
        {
            get { return _deliveryModels; }
            set { _deliveryModels = value; NotifyPropertyChanged("DeliveryModels"); }
        }

        public TripsCustomViewModel TripsCustomViewModel { get; set; }

        /// <summary>
        /// Ticks or unticks every loaded row. It needs a completed report, since DeliveryModels is
        /// null before that. The bulk shipping date shifts act on the ticked rows, and CreateReport
        /// sets this to false after each run, which unticks the new rows.
        /// </summary>
        private bool _selectAll;
        public bool SelectAll
        {
            get { return _selectAll; }
            set
            {
                _selectAll = value;
                if (value == true)
                {
                    DeliveryModels.ToList().ForEach(s => s.IsChecked = true);
                }
                else
                {
                    DeliveryModels.ToList().ForEach(s => s.IsChecked = false);
                }

                NotifyPropertyChanged("SelectAll");
            }
        }

        /// <summary>
        /// A single-city filter separate from the checklist, matched against the city of the
        /// destination or of the plant.
        /// </summary>
        private int? _cityId;

        public int? CityId
        {
            get { return _cityId; }
            set { _cityId = value; NotifyPropertyChanged("CityId"); }
        }

        /// <summary>
        /// Transport area filter. GetWhereExpression falls back to the customer's area when the
        /// destination has none.
        /// </summary>
        private int? _transportAreaId;

        public int? TransportAreaId
        {
            get { return _transportAreaId; }
            set { _transportAreaId = value; NotifyPropertyChanged("TransportAreaId"); }
        }

        private BomTypeType? _bomTypeTypes;
        public BomTypeType? BomTypeTypes
        {
            get { return _bomTypeTypes; }
            set { _bomTypeTypes = value; NotifyPropertyChanged("BomTypeTypes"); }
        }

        private DeliveryStatus? _isLate;
        public DeliveryStatus? IsLate
        {
            get { return _isLate; }
            set { _isLate = value; NotifyPropertyChanged("IsLate"); }
        }

        #region CommercialSelectionViewModel

        /// <summary>
        /// Created on first read with the commercial label. SelectedCommercialsIds reads its
        /// current selection each time the predicates are built.
        /// </summary>
        private CommercialSelectionViewModel _commercialSelectionViewModel;
        public CommercialSelectionViewModel CommercialSelectionViewModel =>
            _commercialSelectionViewModel ?? (_commercialSelectionViewModel = new CommercialSelectionViewModel(Resources.EntityTypes_Commercial_Label));

        public List<int> SelectedCommercialsIds => CommercialSelectionViewModel.SelectedIds;
        #endregion

        #region SalesAgentSelectionViewModel

        /// <summary>
        /// Same lazy pattern for sales agents; SelectedSalesAgentsIds feeds the agent predicate.
        /// </summary>
        private SalesAgentSelectionViewModel _salesAgentSelectionViewModel;
        public SalesAgentSelectionViewModel SalesAgentSelectionViewModel =>
            _salesAgentSelectionViewModel ?? (_salesAgentSelectionViewModel = new SalesAgentSelectionViewModel(Resources.EntityTypes_SalesAgent_Label));

        public List<int> SelectedSalesAgentsIds => SalesAgentSelectionViewModel.SelectedIds;
        #endregion


        /// <summary>
        /// In GetWhereExpression, Boxes requires a non-deleted BOM of Type 0 on the product, Sheets
        /// one of Type 1, and All adds no predicate.
        /// </summary>
        public enum BomTypeType
        {
            Boxes,
            Sheets,
            All
        }

        /// <summary>
        /// All adds no predicate; IsLate and IsNotLate split deliveries at the current moment.
        /// </summary>
        public enum DeliveryStatus
        {
            All,
            IsLate,
            IsNotLate
        }

        /// <summary>
        /// Only the trip flags are set here; filters and child view models are created lazily when
        /// first read.
        /// </summary>
        public DeliveriesReportViewModel(bool hasTrip = false)
        {
            HasTrip = hasTrip;
            IsTripBuilderVisible = false;
        }

        /// <summary>
        /// Opens the status view of the production order row behind a delivery. A null argument, a
        /// row without status, or a row that CanViewStatus rejects does nothing.
        /// </summary>
        private void ViewStatus(DeliveryModel deliveryModel)
        {
            if(deliveryModel != null && deliveryModel.HasStatus)            
            {
                if (OrderWindowActionsViewModel.CanViewStatus((deliveryModel.ProductionOrderRowId)))
                {
                    OrderWindowActionsViewModel.ViewStatus(deliveryModel.ProductionOrderRowId.Value, DbContext, Window);
                }
            }
        }

        #region Reports

        /// <summary>
        /// Clears the current list control and shows a wait cursor, then runs the query and the
        /// sorting on a thread pool task. Control creation, the cursor reset and SelectAll go
        /// through Dispatcher.Invoke because they touch WPF objects owned by the UI thread. An
        /// exception from the task surfaces at the await, where the busy state and cursor are reset
        /// and the message is shown as an error notification.
        /// </summary>
        public override async void CreateReport()
        {
            DynamicList = null;

            #region Loader
            Mouse.OverrideCursor = Cursors.Wait;
            StartReport();
            #endregion

            var reportTask = Task.Run(() =>
            {
                ObservableCollection<DeliveryModel> dataR = new ObservableCollection<DeliveryModel>();

                // The query is enumerated here, on the worker thread, so DbContext is in use off
                // the UI thread until this loop finishes.
                var query = GetQuery(DbContext);
                foreach (var entity in query)
                {
                    var model = new DeliveryModel(entity);
                    dataR.Add(model);
                }
             // In stock mode only rows with positive stock remain. They are ordered by the
             // document number of the sales order, or of the production order when there is no
             // sales order row.
             if (ShowOnlyInStock)
                {
                    DeliveryModels = new ObservableCollection<DeliveryModel>(dataR.Where(x => x.StockQuantity > 0)
                                                                                 .OrderBy(x => x.Entity.SalesOrderRow?.Order.DocumentNumber ?? x.Entity.ProductionOrderRow?.Order.DocumentNumber)
                                                                                 .ToList());
                }
                else
                {
                    // Otherwise rows with stock come first, by ShippingDate and then by ascending
                    // StockQuantity, followed by rows with zero stock by ShippingDate. Example:
                    // stock 5 shipping day 3, stock 2 shipping day 3 and stock 0 shipping day 1
                    // come out as stock 2, stock 5, then stock 0.
                    var deliveryModels = dataR.Where(x => x.StockQuantity > 0)
                                              .OrderBy(x => x.Entity.ShippingDate)
                                              .ThenBy(x => x.StockQuantity)
                                              .ToList();
                    deliveryModels.AddRange(dataR.Where(x => x.StockQuantity == 0)
                                                 .OrderBy(x => x.Entity.ShippingDate)
                                                 .ToList());
                    DeliveryModels = new ObservableCollection<DeliveryModel>(deliveryModels);
                }

                // StopReport runs on the worker thread, before the list control is built on the UI
                // thread.
                StopReport();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    DynamicList = new DeliveriesReportDynamicList() { DataContext = this };
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    Mouse.OverrideCursor = null;
                    SelectAll = false;
                });

            });

            try
            {
                await reportTask;
            }
            catch (Exception ex)
            {
                StopReport();
                Mouse.OverrideCursor = null;
                ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, ex.Message, Notification.Wpf.NotificationType.Error, "");
            }
        }

        /// <summary>
        /// Enabled only once a report has produced at least one row. CreateReport raises
        /// CanExecuteChanged after each run so the button re-evaluates this.
        /// </summary>
        public override bool CanExportExcel()
        {
            return (DeliveryModels != null) && (DeliveryModels.Count > 0);
        }

        /// <summary>
        /// Hands the export window a fresh, unexecuted query built from the current filters, so the
        /// exported rows follow the filters at click time rather than the rows on screen.
        /// </summary>
        public override async void ExportExcel()
        {
            var window = new DynaExportWindow(new DeliveriesReportExportViewModel(GetQuery(DbContext)));
            WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
        }

        /// <summary>
        /// Enabled only when the client's Crystal template for this report exists under the client
        /// templates folder.
        /// </summary>
        public override bool CanExportCrystal()
        {
            if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\DeliveriesReport\\DeliveriesReportCrystal.rpt"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Passes the filter values and the live geographic and destination collections to the
        /// Crystal viewer instead of the predicate list, then opens the viewer maximised and
        /// centred.
        /// </summary>
        public override async void ExportCrystal()
        {
            var viewModel = new DeliveriesReportCrystalViewerViewModel(StartDate,
                                                                       EndDate,
                                                                       SelectedDeliveryModeIds,
                                                                       ProductId,
                                                                       CityId,
                                                                       TransportAreaId,
                                                                       ShowOnlyInStock,
                                                                       ShowPlanned,
                                                                       CustomerId,
                                                                       SupplierId,
                                                                       CityModels,
                                                                       ProvinceModels,
                                                                       RegionModels,
                                                                       CountryModels,
                                                                       DestinationModels,
                                                                       MixedFilterString);
            WindowsManager.OpenWindow(new CrystalViewerWindow(viewModel) { SizeToContent = SizeToContent.Manual, WindowStartupLocation = WindowStartupLocation.CenterScreen, WindowState = WindowState.Maximized }, "Crystals.DeliveriesReport.Description");

        }

        #endregion

        #region Commands

        #region OpenOrderCommand

        private DelegateCommand _openOrderCommand;
        public DelegateCommand OpenOrderCommand
        {
            get
            {
                if (_openOrderCommand == null)
                {
                    // The parameter is cast directly, so the command must be bound to an
                    // OrderRowModel.
                    _openOrderCommand = new DelegateCommand(param => OpenOrder((OrderRowModel)param));
                }
                return _openOrderCommand;
            }
        }

        /// <summary>
        /// Opens the sales order when the row carries one, otherwise the production order; a row
        /// with neither does nothing.
        /// </summary>
        public void OpenOrder(OrderRowModel orderRowModel)
        {
            if (orderRowModel.SalesOrderRowModel != null)
            {
                OrderRowsViewListViewModel.OpenEditWindow(orderRowModel.SalesOrderRowModel.Entity.SalesOrderId);
            }
            else if (orderRowModel.ProductionOrderRowModel != null)
            {
                OrderRowsViewListViewModel.OpenEditWindow(orderRowModel.ProductionOrderRowModel.Entity.ProductionOrderId);
            }
        }

        #endregion

        #region RowOpenNotesCommand

        private DelegateCommand _rowOpenNotesCommand;
        public DelegateCommand RowOpenNotesCommand
        {
            get
            {
                if (_rowOpenNotesCommand == null)
                {
                    // A parameter that is not a DeliveryModel reaches RowOpenNotes as null.
                    _rowOpenNotesCommand = new DelegateCommand(param => RowOpenNotes(param as DeliveryModel));
                }
                return _rowOpenNotesCommand;
            }
        }
        /// <summary>
        /// Edits the delivery's notes in a dialog. SaveChanges runs on the shared DbContext when
        /// the dialog closes, so any other pending change tracked there is written at the same
        /// time.
        /// </summary>
        private void RowOpenNotes(DeliveryModel deliveryModel)
        {
            var viewModel = new NotesViewModel<Delivery, DeliveryModel>(DbContext.NoteUsages, DbContext.Notes, deliveryModel);
            var window = new NotesWindow(viewModel);

            WindowsManager.OpenWindowDialog(window, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"), () =>
            {
                DbContext.SaveChanges();
            });
        }

        #endregion

        #region RowDuplicateDeliveryCommand

        private DelegateCommand _rowDuplicateDeliveryCommand;

        public DelegateCommand RowDuplicateDeliveryCommand
        {
            get
            {
                if (_rowDuplicateDeliveryCommand == null)
                {
                    _rowDuplicateDeliveryCommand = new DelegateCommand(param => RowDuplicateDelivery(param as DeliveryModel), param => CanRowDuplicateDelivery(param as DeliveryModel));
                }

                return _rowDuplicateDeliveryCommand;
            }
        }

        /// <summary>
        /// Duplicating is disabled for deliveries that already have a linked document.
        /// </summary>
        private bool CanRowDuplicateDelivery(DeliveryModel deliveryModel)
        {
            return !deliveryModel.HasLinkedDocument;
        }

        /// <summary>
        /// Opens the add window seeded with the source delivery id and the displayed collection.
        /// </summary>
        public void RowDuplicateDelivery(DeliveryModel deliveryModel)
        {
            WindowsManager.OpenWindow(new AddWindow(new DeliveryAdd(DeliveryModels, deliveryModel.Entity.Id), false), "Entities.PurchaseOrders.Properties.Delivery.Label");
        }

        #endregion

        #region RowDeleteCommand

        private DelegateCommand _rowDeleteCommand;

        public DelegateCommand RowDeleteCommand
        {
            get
            {
                if (_rowDeleteCommand == null)
                {
                    _rowDeleteCommand = new DelegateCommand(param => RowDelete(param as DeliveryModel));
                }

                return _rowDeleteCommand;
            }
        }

        /// <summary>
        /// Asks for confirmation first. The row leaves DeliveryModels only if Delete on the model
        /// reports success, so a failed delete keeps it visible.
        /// </summary>
        public async void RowDelete(DeliveryModel deliveryModel)
        {
            var userRes = await DialogsManager.PromptDeletionDialog(CurrentWindow);
            if (userRes)
            {
                var isDeleted = deliveryModel.Delete(DbContext);
                if (isDeleted)
                {
                    DeliveryModels.Remove(deliveryModel);
                }
            }
        }

        #endregion


        #region OpenDeliveriesCommand

        private DelegateCommand _openDeliveriesCommand;
        public DelegateCommand OpenDeliveriesCommand
        {
            get
            {
                if (_openDeliveriesCommand == null)
                {
                    _openDeliveriesCommand = new DelegateCommand(param => OpenDeliveries(param), param => CanOpenDeliveries(param));
                }

                return _openDeliveriesCommand;
            }
        }

        public bool CanOpenDeliveries(object param)
        {
            return true;
        }

        /// <summary>
        /// Opens the deliveries editor of the order row behind a delivery: the sales order row
        /// editor when SalesOrderRowId is set, the production order row editor when
        /// ProductionOrderRowId is set. The two checks are independent. Both editors validate on
        /// close through OnDeliveriesWindowClosing, and the dialog callback saves and refreshes the
        /// report rows only if the editor has no errors.
        /// </summary>
        public void OpenDeliveries(object param)
        {
            var currentDelivery = param as DeliveryModel;

            if (!currentDelivery.Entity.SalesOrderRowId.IsNullOrZero())
            {
                // Loads the order row with its deliveries and order on the shared DbContext; First
                // throws if the row no longer exists.
                var salesOrderRow = DbContext.SalesOrderRows.Include("Deliveries").Include("Order").Where(x => x.Id == currentDelivery.Entity.SalesOrderRowId).First();
                var salesOrderRowCollectionItemViewModel = new SalesOrderRowCollectionItemViewModel(new SalesOrderRowModel(salesOrderRow), Window, DbContext, null, false, true);

                // The fully qualified name picks the sales order Deliveries control, since the
                // production order namespace imported above has a control with the same name.
                var child = new Child(new ERP.Core.UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows.Deliveries { DataContext = salesOrderRowCollectionItemViewModel });
                child.SizeToContent = SizeToContent.Manual;
                child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                child.WindowState = WindowState.Maximized;
                // OnWindowOpened is called before the dialog opens, and OnWindowClosed is the
                // first step of the close callback.
                salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.OnWindowOpened();
                // The title joins the document number and a one-based, two-digit row number;
                // RowNumber 2 on document 100 gives '100.03'.
                WindowsManager.OpenWindowDialog(child, Window, $"{Resources.Views_MainWindow_Menu_Items_Deliveries_Text}: {salesOrderRow.Order.DocumentNumber}.{(salesOrderRow.RowNumber + 1):00}", () =>
                {
                    salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.OnWindowClosed();
                    // Only an error-free editor is saved. After saving, the deliveries of this row
                    // are reloaded with the report filters plus a restriction to this row.
                    if (!salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.HasErrors)
                    {
                        DbContext.SaveChanges();
                        IQueryable<Delivery> query = DbContext.Deliveries.Include("DeliveryMode");
                        List<Expression<Func<Delivery, bool>>> where = GetWhereExpression(DbContext);
                        where.Add(x => x.SalesOrderRowId == currentDelivery.Entity.SalesOrderRowId);
                        foreach (Expression<Func<Delivery, bool>> exp in where)
                        {
                            query = query.Where(exp);
                        }

                        query.OrderBy(x => x.SalesOrderRowId);
                        var deliveries = query.ToList().Select(x => new DeliveryModel(x)).ToList();
                        // Merges the reloaded deliveries into the visible list. A delivery already
                        // shown replaces its old model at the same index and moves i just past it;
                        // a new one is inserted at i. Example: with [A, B, C] shown and [B', D]
                        // reloaded, B' replaces B at index 1, i becomes 2, and D goes to index 2,
                        // giving [A, B', D, C]. A new delivery seen before any match goes to the
                        // top.
                        int i = 0;
                        foreach (var deliveryModel in deliveries)
                        {
                            var oldDeliveryModel = DeliveryModels.Where(x => x.Entity.Id == deliveryModel.Entity.Id).FirstOrDefault();
                            if(oldDeliveryModel != null)
                            {
                                i = DeliveryModels.IndexOf(oldDeliveryModel);
                                DeliveryModels.Remove(oldDeliveryModel);
                                DeliveryModels.Insert(i, deliveryModel);
                                i++;
                            }
                            else
                            {
                                DeliveryModels.Insert(i, deliveryModel);
                                i++;
                            }
                        }

                        // With trip management enabled, this looks for the production order row
                        // paired with this sales order row: same RowNumber, ProductionOrderId
                        // equal to the sales order id, not deleted, and flagged ShouldSync.
                        if(DRUtils.IsDrCorrManagingTrips)
                        {
                            var productionOrderRow = DbContext.ProductionOrderRows.Where(x => x.RowNumber == salesOrderRowCollectionItemViewModel.Model.Entity.RowNumber 
                                                                                           && x.ProductionOrderId == salesOrderRowCollectionItemViewModel.Model.Entity.SalesOrderId 
                                                                                           && x.IsDeleted == false
                                                                                           && x.ShouldSync == true).FirstOrDefault();
                            
                            if (productionOrderRow != null)
                            {
                                // The marketed machine group id comes from application settings;
                                // the ids of its non-deleted machines are collected.
                                var marketed = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Marketed");
                                var marketedMachines = DbContext.Machines.Where(x => x.MachineGroupId == marketed
                                                                                  && x.IsDeleted == false)
                                                                                 .Select(x => x.Id)
                                                                                  .ToList();
                                // True when the product's BOMs have exactly one non-deleted
                                // component with a routing, counted across all its BOMs. Only then
                                // is that component's machine checked against the marketed
                                // machines. With zero or several routed components, the row counts
                                // as not marketed.
                                var isMonochrome = DbContext.Boms.Where(x => x.ProductId == productionOrderRow.ProductId)
                                                                 .SelectMany(x => x.BomComponents.Where(y => y.BomRoutingId != null && y.IsDeleted == false))
                                                                 .Count() == 1;
                                bool isMarketedMachine;
                                if (isMonochrome)
                                {
                                    isMarketedMachine = marketedMachines.Contains(DbContext.Boms.Where(x => x.ProductId == productionOrderRow.ProductId)
                                                                                    .SelectMany(x => x.BomComponents.Where(y => y.BomRoutingId != null && y.IsDeleted == false))
                                                                                    .Select(x => x.BomRouting.MachineId)
                                                                                    .First());
                                }
                                else
                                {
                                    isMarketedMachine = false;
                                }
                                // A sync log entry for the production order row is written unless
                                // its single routed component runs on a marketed machine. Example:
                                // one routed component on a marketed machine writes nothing, while
                                // two routed components write an entry regardless of machine.
                                if (!isMarketedMachine)
                                {
                                    SyncDataLog.Write(DbContext, 
                                                      DrDataTransferClass.ProductionOrderRow, 
                                                      productionOrderRow.Id, 
                                                      productionOrderRow.ProductionOrderId, 
                                                      false);
                                }
                            }
                        }
                    }
                }, OnDeliveriesWindowClosing);
            }
            // Production order branch, built the same way as the sales branch but with the
            // production order row editor and its inner list.
            if (!currentDelivery.Entity.ProductionOrderRowId.IsNullOrZero())
            {
                var productionOrderRow = DbContext.ProductionOrderRows.Include("Deliveries").Include("Order").Where(x => x.Id == currentDelivery.Entity.ProductionOrderRowId).First();
                // Unlike the sales branch, this view model gets the row's order as its last
                // argument.
                var productionOrderRowCollectionItemViewModel = new ProductionOrderRowCollectionItemViewModel(null, new ProductionOrderRowModel(productionOrderRow), Window, DbContext, productionOrderRow.Order);

                var child = new Child(new ERP.Core.UserControls.CasesOrders.Sections.RowDetails.ProductionOrderRows.Deliveries { DataContext = productionOrderRowCollectionItemViewModel });
                child.SizeToContent = SizeToContent.Manual;
                child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                child.WindowState = WindowState.Maximized;
                productionOrderRowCollectionItemViewModel.ProductionOrderRowDeliveriesInnerEditableListViewModel.OnWindowOpened();
                WindowsManager.OpenWindowDialog(child, Window, $"{Resources.Views_MainWindow_Menu_Items_Deliveries_Text}: {productionOrderRow.Order.DocumentNumber}.{(productionOrderRow.RowNumber + 1):00}", () =>
                {
                    productionOrderRowCollectionItemViewModel.ProductionOrderRowDeliveriesInnerEditableListViewModel.OnWindowClosed();
                    if (!productionOrderRowCollectionItemViewModel.ProductionOrderRowDeliveriesInnerEditableListViewModel.HasErrors)
                    {
                        // Same save and merge as in the sales branch, restricted to this
                        // production order row.
                        DbContext.SaveChanges();
                        IQueryable<Delivery> query = DbContext.Deliveries.Include("DeliveryMode");
                        List<Expression<Func<Delivery, bool>>> where = GetWhereExpression(DbContext);
                        where.Add(x => x.ProductionOrderRowId == currentDelivery.Entity.ProductionOrderRowId);
                        foreach (Expression<Func<Delivery, bool>> exp in where)
                        {
                            query = query.Where(exp);
                        }
                        query.OrderBy(x => x.ProductionOrderRowId);
                        var deliveries = query.ToList().Select(x => new DeliveryModel(x)).ToList();
                        int i = 0;
                        foreach (var deliveryModel in deliveries)
                        {
                            var oldDeliveryModel = DeliveryModels.Where(x => x.Entity.Id == deliveryModel.Entity.Id).FirstOrDefault();
                            if (oldDeliveryModel != null)
                            {
                                i = DeliveryModels.IndexOf(oldDeliveryModel);
                                DeliveryModels.Remove(oldDeliveryModel);
                                DeliveryModels.Insert(i, deliveryModel);
                                i++;
                            }
                            else
                            {
                                DeliveryModels.Insert(i, deliveryModel);
                                i++;
                            }
                        }

                        // Same marketed-machine check as in the sales branch, applied directly to
                        // this production order row, since no paired row has to be found.
                        if (DRUtils.IsDrCorrManagingTrips)
                        {
                            var marketed = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Marketed");
                            var marketedMachines = DbContext.Machines.Where(x => x.MachineGroupId == marketed
                                                                              && x.IsDeleted == false)
                                                                             .Select(x => x.Id)
                                                                              .ToList();
                            var isMonochrome = DbContext.Boms.Where(x => x.ProductId == productionOrderRow.ProductId)
                                                             .SelectMany(x => x.BomComponents.Where(y => y.BomRoutingId != null && y.IsDeleted == false))
                                                             .Count() == 1;
                            bool isMarketedMachine;
                            if (isMonochrome)
                            {
                                isMarketedMachine = marketedMachines.Contains(DbContext.Boms.Where(x => x.ProductId == productionOrderRow.ProductId)
                                                                                .SelectMany(x => x.BomComponents.Where(y => y.BomRoutingId != null && y.IsDeleted == false))
                                                                                .Select(x => x.BomRouting.MachineId)
                                                                                .First());
                            }
                            else
                            {
                                isMarketedMachine = false;
                            }

                            if (!isMarketedMachine)
                            {
                                SyncDataLog.Write(DbContext, DrDataTransferClass.ProductionOrderRow, productionOrderRow.Id, productionOrderRow.ProductionOrderId, false);
                            }
                        }
                    }
                }, OnDeliveriesWindowClosing);
            }
        }

        /// <summary>
        /// Closing handler shared by both editor kinds. It cancels the close whenever there is
        /// something to show, and while the tolerance checks run. If the user confirms, it
        /// detaches itself before closing again, so that Close is not intercepted a second time.
        /// </summary>
        public static async void OnDeliveriesWindowClosing(object sender, CancelEventArgs e)
        {
            // The sender is expected to be the Child window; its DataContext tells which editor
            // kind is closing.
            var window = sender as Child;
            if (window.DataContext is SalesOrderRowCollectionItemViewModel)
            {
                var salesOrderRowCollectionItemViewModel = window.DataContext as SalesOrderRowCollectionItemViewModel;

                string errors = string.Empty;
                // When the inner list has errors, the close is cancelled and HasErrors is
                // re-raised so the editor shows them. Each delivery is then validated to collect
                // its messages.
                if (salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.HasErrors)
                {
                    e.Cancel = true;
                    salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.NotifyPropertyChanged("HasErrors");
                    var models = salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.DeliveryCollectionItemViewModels.Select(x => x.Model).ToList();

                    foreach (DeliveryModel model in models)
                    {
                        model.Validate();
                        foreach (var i in model.Errors)
                        {
                            if (!string.IsNullOrEmpty(errors))
                            {
                                errors += Environment.NewLine;
                            }
                            // Each message is prefixed with one-based row and sequence numbers;
                            // RowNumber 2 and Sequence 0 give '3.1: ' followed by the message.
                            errors += string.Format("{0}.{1}: {2}", salesOrderRowCollectionItemViewModel.Model.Entity.RowNumber + 1, model.Entity.Sequence + 1, i.ErrorMessage);
                        }
                    }
                }

                // Row-level delivery rules are checked even when the items are valid, and their
                // failures are appended to the same text.
                ValidationResult r = salesOrderRowCollectionItemViewModel.Model.SalesOrderRowDeliveryValidator.Validate(salesOrderRowCollectionItemViewModel.Model);

                if (r.Errors != null && r.Errors.Any())
                {
                    e.Cancel = true;

                    foreach (ValidationFailure failure in r.Errors)
                    {
                        if (!string.IsNullOrEmpty(errors))
                        {
                            errors += Environment.NewLine;
                        }
                        errors += failure.ErrorMessage;
                    }
                }

                // Any error text keeps the window open and asks whether to close anyway. The
                // handler is detached before Close so the new closing event is not intercepted
                // again. Answering no leaves the window open because Cancel was already set.
                if (!string.IsNullOrEmpty(errors))
                {
                    var mySettings = new MetroDialogSettings
                    {
                        AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                        NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                    };
                    if (await DialogManager.ShowMessageAsync(window, "Ci sono degli elementi non validi, le modifiche non verranno salvate. Chiudere?", errors, MessageDialogStyle.AffirmativeAndNegative, mySettings) == MessageDialogResult.Affirmative)
                    {
                        window.Closing -= OnDeliveriesWindowClosing;
                        window.Close();
                    }
                }
                else
                {
                    // No blocking errors were found, so the text is empty here and only warning
                    // rules are collected into it.
                    ValidationResult w = salesOrderRowCollectionItemViewModel.Model.SalesOrderRowDeliveryWarningValidator.Validate(salesOrderRowCollectionItemViewModel.Model);
                    if (w.Errors != null && w.Errors.Any())
                    {
                        e.Cancel = true;

                        foreach (ValidationFailure failure in w.Errors)
                        {
                            if (!string.IsNullOrEmpty(errors))
                            {
                                errors += Environment.NewLine;
                            }
                            errors += failure.ErrorMessage;
                        }
                    }

                    // Cancel is set unconditionally before the first await. Once the handler
                    // awaits, control returns to WPF, which reads Cancel at that point, so a later
                    // assignment would come too late. The window is then closed explicitly below
                    // unless the user answers no.
                    e.Cancel = true;

                    // A separate context on the selected connection string reads the row as stored
                    // in the database, without the pending edits tracked by the shared DbContext,
                    // and is disposed after the tolerance checks.
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var salesOrderRow = dbContext.SalesOrderRows.Include("Deliveries").Include("Order").Where(x => x.Id == salesOrderRowCollectionItemViewModel.Model.Entity.Id).First();
                        if (ToleranceHelper.CanCheckSalesOrderRowDeliveries(salesOrderRow))
                        {
                            // The produced quantity is checked against the row's tolerance. When
                            // it is out of tolerance, a line with the permitted and current
                            // percentages, formatted with two decimals, is appended.
                            var isOutOfTolerance = await ToleranceHelper.HasProductionOrderRowToleranceWarning(salesOrderRow, salesOrderRow.Quantity, dbContext);
                            if (isOutOfTolerance)
                            {
                                var productedQuantity = await ToleranceHelper.GetProductionOrderRowProduced(salesOrderRow, dbContext);
                                var toleranceWarning = ToleranceHelper.GetSalesOrderRowToleranceWarning(salesOrderRow, productedQuantity.GetValueOrDefault(), dbContext);
                                errors = errors + Environment.NewLine + Resources.Entities_Delivery_Properties_ProductedOutTolerance_Label + ". " + String.Format(Resources.Entities_Delivery_Properties_PermittedToleranceWarning_Label, toleranceWarning.TolerancePercentage.ToString("N2"), toleranceWarning.CurrentPercentage.ToString("N2"));
                            }

                            // A second check, on the quantity scheduled to be sent, appends its
                            // own line in the same format.
                            var productedQty = await ToleranceHelper.GetSalesOrderRowScheduledToSend(salesOrderRow, dbContext);
                            if (ToleranceHelper.HasSalesOrderRowToleranceWarning(salesOrderRow, productedQty, dbContext))
                            {
                                var productedWarning = ToleranceHelper.GetSalesOrderRowToleranceWarning(salesOrderRow, productedQty, dbContext);
                                errors = errors + Environment.NewLine + Resources.Entities_Delivery_Properties_PlannedOutTolerance_Label + ". " + String.Format(Resources.Entities_Delivery_Properties_PermittedToleranceWarning_Label, productedWarning.TolerancePercentage.ToString("N2"), productedWarning.CurrentPercentage.ToString("N2"));
                            }
                        }
                    }

                    // Warnings or tolerance lines ask whether to continue; a yes detaches the
                    // handler and closes.
                    if (!string.IsNullOrEmpty(errors))
                    {
                        var mySettings = new MetroDialogSettings
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                        };
                        if (await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Messages.WarningContinue.Label"), errors, MessageDialogStyle.AffirmativeAndNegative, mySettings) == MessageDialogResult.Affirmative)
                        {
                            window.Closing -= OnDeliveriesWindowClosing;
                            window.Close();
                        }
                    }
                    else
                    {
                        // Here the handler may not have awaited anything, in which case it is
                        // still inside the Closing event, where WPF does not allow Close.
                        // BeginInvoke defers the call until the event has finished.
                        window.Closing -= OnDeliveriesWindowClosing;
                        window.Dispatcher.BeginInvoke(new Action(window.Close));
                    }
                }

            }
            else if (window.DataContext is ProductionOrderRowCollectionItemViewModel)
            {
                // Production order editors are checked only for item errors. With none, Cancel is
                // left unset and the window closes normally.
                var productionOrderRowCollectionItemViewModel = window.DataContext as ProductionOrderRowCollectionItemViewModel;

                string errors = string.Empty;
                if (productionOrderRowCollectionItemViewModel.ProductionOrderRowDeliveriesInnerEditableListViewModel.HasErrors)
                {
                    e.Cancel = true;
                    productionOrderRowCollectionItemViewModel.ProductionOrderRowDeliveriesInnerEditableListViewModel.NotifyPropertyChanged("HasErrors");
                    var models = productionOrderRowCollectionItemViewModel.ProductionOrderRowDeliveriesInnerEditableListViewModel.DeliveryCollectionItemViewModels.Select(x => x.Model).ToList();

                    foreach (ProductionOrderRowDeliveryModel model in models)
                    {
                        model.Validate();
                        foreach (var i in model.Errors)
                        {
                            if (!string.IsNullOrEmpty(errors))
                            {
                                errors += Environment.NewLine;
                            }
                            errors += string.Format("{0}.{1}: {2}", productionOrderRowCollectionItemViewModel.Model.Entity.RowNumber + 1, model.Entity.Sequence + 1, i.ErrorMessage);
                        }
                    }
                }
                if (!string.IsNullOrEmpty(errors))
                {
                    var mySettings = new MetroDialogSettings
                    {
                        AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                        NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                    };
                    if (await DialogManager.ShowMessageAsync(window, "Ci sono degli elementi non validi, le modifiche non verranno salvate. Chiudere?", errors, MessageDialogStyle.AffirmativeAndNegative, mySettings) == MessageDialogResult.Affirmative)
                    {
                        window.Closing -= OnDeliveriesWindowClosing;
                        window.Close();
                    }
                }
            }
        }

        #endregion

        #region IncreaseShippingDateCommand

        private DelegateCommand _increaseShippingDateCommand;
        public DelegateCommand IncreaseShippingDateCommand
        {
            get
            {
                if (_increaseShippingDateCommand == null)
                {
                    // The parameter may be a single DeliveryModel, or anything else, in which case
                    // every ticked row is shifted; see IncreaseShippingDate.
                    _increaseShippingDateCommand = new DelegateCommand(param => IncreaseShippingDate(param));
                }
                return _increaseShippingDateCommand;
            }
        }

        #endregion

        #region DecreaseShippingDateCommand

        private DelegateCommand _decreaseShippingDateCommand;
        public DelegateCommand DecreaseShippingDateCommand
        {
            get
            {
                if (_decreaseShippingDateCommand == null)
                {
                    _decreaseShippingDateCommand = new DelegateCommand(param => DecreaseShippingDate(param));
                }
                return _decreaseShippingDateCommand;
            }
        }

        #endregion

        #region ViewStatusCommand

        private DelegateCommand _viewStatusCommand;
        public DelegateCommand ViewStatusCommand
        {
            get
            {
                if (_viewStatusCommand == null)
                {
                    _viewStatusCommand = new DelegateCommand(param => ViewStatus(param as DeliveryModel));
                }

                return _viewStatusCommand;
            }
        }

        #endregion


        #endregion

        /// <summary>
        /// Resets dates, customer, supplier, product and delivery modes, then derives a default
        /// date window from settings and clears the geographic checklist. Other filters, such as
        /// the text search and the show flags, keep their values.
        /// </summary>
        public void ClearFilters()
        {
            StartDate = null;
            EndDate = null;
            CustomerId = null;
            SupplierId = null;
            ProductId = null;

            foreach (var selectedDeliveryModeItem in DeliveryModeItems)
            {
                selectedDeliveryModeItem.IsSelected = false;
            }

            // The deltas are whole numbers of days; an absent or non-numeric setting leaves the
            // date null after the reset above. Example: a value of 7 puts StartDate seven days
            // before now, keeping the current time of day.
            var startDateDelta = AppSettings.GetValue("Trips.StartDateDelta");
            var endDateDelta = AppSettings.GetValue("Trips.StartDateDelta");
            if (Int32.TryParse(startDateDelta, out int startDeltaValue))
            {
                StartDate = DateTime.Now.AddDays(-startDeltaValue);
            }
            if (Int32.TryParse(endDateDelta, out int endDeltaValue))
            {
                EndDate = DateTime.Now.AddDays(endDeltaValue);
            }

            ClearGeographicFilter();
        }

        /// <summary>
        /// Nulling the four lists lets their lazy getters rebuild them: countries are reloaded
        /// unticked from the database, and the lower levels start empty.
        /// </summary>
        public void ClearGeographicFilter()
        {
            CountryModels = null;
            RegionModels = null;
            ProvinceModels = null;
            CityModels = null;
        }

        #region IncreaseShippingDate

        /// <summary>
        /// Moves one delivery forward by a day, saves at once, then raises the model properties
        /// that depend on the date. If the row was loaded through this same DbContext, First
        /// returns the tracked instance the model wraps, so the model sees the new date. Any other
        /// parameter applies the shift to each ticked row by recursion, with one SaveChanges per
        /// row.
        /// </summary>
        private void IncreaseShippingDate(object param)
        {
            if (param is DeliveryModel)
            {
                var deliveryModel = param as DeliveryModel;
                Delivery delivery = DbContext.Deliveries.First(x => x.Id == deliveryModel.Entity.Id);
                delivery.ShippingDate = delivery.ShippingDate.AddDays(1);
                DbContext.SaveChanges();
                deliveryModel.NotifyPropertyChanged("ShouldWarn");
                deliveryModel.NotifyPropertyChanged("ShippingDateReport");
            }
            else
            {
                foreach (var deliveryModel in DeliveryModels.Where(x => x.IsChecked))
                {
                    IncreaseShippingDate(deliveryModel);
                }
            }
        }

        #endregion

        #region DecreaseShippingDate

        /// <summary>
        /// Mirror of IncreaseShippingDate that moves the date back one day, either for one row or
        /// for every ticked row.
        /// </summary>
        private void DecreaseShippingDate(object param)
        {
            if (param is DeliveryModel)
            {
                var deliveryModel = param as DeliveryModel;
                Delivery delivery = DbContext.Deliveries.First(x => x.Id == deliveryModel.Entity.Id);
                delivery.ShippingDate = delivery.ShippingDate.AddDays(-1);
                DbContext.SaveChanges();
                deliveryModel.NotifyPropertyChanged("ShouldWarn");
                deliveryModel.NotifyPropertyChanged("ShippingDateReport");
            }
            else
            {
                foreach (var deliveryModel in DeliveryModels.Where(x => x.IsChecked))
                {
                    DecreaseShippingDate(deliveryModel);
                }
            }
        }

        #endregion

        /// <summary>
        /// Composes the report query. The listed navigation paths are included for the models and
        /// the sorting, each predicate from GetWhereExpression is added with Where so they combine
        /// as AND, and rows are ordered by the sales order document number. Nothing runs until the
        /// caller enumerates the result.
        /// </summary>
        private IQueryable<Delivery> GetQuery(ErpDatabaseContainer dbContext)
        {
            List<Expression<Func<Delivery, bool>>> where = GetWhereExpression(dbContext);
            List<string> include = new List<string>
            {
                "DeliveryMode",
                "SalesOrderRow",
                "SalesOrderRow.Order",
                "ProductionOrderRow",
                "ProductionOrderRow.Order",
            };

            IQueryable<Delivery> query = dbContext.Deliveries;
            foreach (string i in include)
            {
                query = query.Include(i);
            }
            foreach (Expression<Func<Delivery, bool>> exp in where)
            {
                query = query.Where(exp);
            }
            query = query.OrderBy(x => x.SalesOrderRow.Order.DocumentNumber);
            return query;
        }

        /// <summary>
        /// Translates the filter state into predicates, each to be applied with Where. Predicates
        /// that read view model members such as CustomerId or SelectedDeliveryModeIds take their
        /// values when the query is translated, so a query enumerated later sees the state at that
        /// moment.
        /// </summary>
        private List<Expression<Func<Delivery, bool>>> GetWhereExpression(ErpDatabaseContainer dbContext)
        {
            List<Expression<Func<Delivery, bool>>> where = new List<Expression<Func<Delivery, bool>>>();

            // Example: '1024 LID' gives two predicates, one requiring '1024' and one requiring
            // 'LID' in some field; a delivery matching only one token is excluded.
            if (!string.IsNullOrEmpty(MixedFilterString))
            {
                var mixedFilters = MixedFilterString.Split(' ');
                foreach (var mixedFilter in mixedFilters)
                {
                    Expression<Func<Delivery, bool>> e = entity =>
                        entity.SalesOrderRow.RowNumber.ToString().Contains(mixedFilter)
                        || entity.SalesOrderRow.Order.Date.ToString().Contains(mixedFilter)
                        || entity.SalesOrderRow.Order.DocumentNumber.Contains(mixedFilter)
                        || entity.SalesOrderRow.Product.Code.Contains(mixedFilter)
                        || entity.SalesOrderRow.Product.Description1.Contains(mixedFilter)
                        || entity.SalesOrderRow.Product.Description2.Contains(mixedFilter)
                        || entity.SalesOrderRow.Product.Description3.Contains(mixedFilter)
                        || entity.SalesOrderRow.Order.CustomerReference.Contains(mixedFilter)

                        || entity.ProductionOrderRow.RowNumber.ToString().Contains(mixedFilter)
                        || entity.ProductionOrderRow.Order.Date.ToString().Contains(mixedFilter)
                        || entity.ProductionOrderRow.Order.DocumentNumber.Contains(mixedFilter)
                        || entity.ProductionOrderRow.Product.Code.Contains(mixedFilter)
                        || entity.ProductionOrderRow.Product.Description1.Contains(mixedFilter)
                        || entity.ProductionOrderRow.Product.Description2.Contains(mixedFilter)
                        || entity.ProductionOrderRow.Product.Description3.Contains(mixedFilter)
                        || entity.ProductionOrderRow.Order.CustomerReference.Contains(mixedFilter)

                        || entity.Destination.Code.Contains(mixedFilter)
                        || entity.Plant.Code.Contains(mixedFilter)
                        || entity.ShippingQuantity.ToString().Contains(mixedFilter);  

                    where.Add(e);
                }
            }
            where.Add(x => x.IsDeleted == false);
            // '&&' binds tighter than '||', so this reads as: an open sales order row, or any
            // production order row. The alternative only requires a row of either kind. In both
            // cases a delivery on neither kind of row is excluded.
            if (ShowOnlyOpen == true)
            {
                where.Add(x => x.SalesOrderRowId != null && x.SalesOrderRow.IsClosed == false || x.ProductionOrderRowId != null);
            }
            else
            {
                where.Add(x => x.SalesOrderRowId != null || x.ProductionOrderRowId != null);
            }
            // Correlated subqueries on TripRows here and on ProductTransactionRows below; both
            // ignore deleted rows.
            if (ShowPlanned == false)
            {
                where.Add(x => dbContext.TripRows.Any(y => y.DeliveryId == x.Id && y.IsDeleted == false) == false);
            }
            if (ShowDelivered == false)
            {
                where.Add(x => dbContext.ProductTransactionRows.Any(y => y.DeliveryId == x.Id && y.IsDeleted == false) == false);
            }
            
            #region GeographicFilter
            // Customer or supplier restriction. Ticked destinations restrict to exactly those
            // destinations; with none ticked, any destination delivery whose sales order belongs
            // to the customer passes. For a supplier, ticked plants restrict to those plants;
            // otherwise plant deliveries whose plant's first supplier link points to the supplier
            // pass. The customer branch is taken when both ids are set.
            if (CustomerId.IsNullOrZero() == false || SupplierId.IsNullOrZero() == false)
            {
                if (!CustomerId.IsNullOrZero())
                {
                    if (DestinationModels.Any(x => (x as CustomerDestinationModel).IsChecked))
                    {
                        // The id sequence stays lazy; LINQ to Entities evaluates it into a list of
                        // constants when the query is translated.
                        var destinationIds = DestinationModels.Where(x => (x as CustomerDestinationModel).IsChecked).Select(x => (x as CustomerDestinationModel).Entity.DestinationId);
                        where.Add(x => x.DestinationId != null && destinationIds.Contains((int)x.DestinationId) && x.PlantId == null);
                    }
                    else
                    {
                        where.Add(x => x.DestinationId != null && x.SalesOrderRow.Order.CustomerId == (int)CustomerId && x.PlantId == null);
                    }
                }
                else if (!SupplierId.IsNullOrZero())
                {
                    if (DestinationModels.Any(x => (x as SupplierPlantModel).IsChecked))
                    {
                        var plantIds = DestinationModels.Where(x => (x as SupplierPlantModel).IsChecked).Select(x => (x as SupplierPlantModel).Entity.PlantId);
                        where.Add(x => x.PlantId != null && plantIds.Contains((int)x.PlantId) && x.DestinationId == null);
                    }
                    else
                    {
                        where.Add(x => x.PlantId != null && x.Plant.SupplierPlants.FirstOrDefault().SupplierId == SupplierId && x.DestinationId == null);
                    }
                }

            }

            // Only the most specific ticked level is used: cities, else provinces, else regions,
            // else countries. Example: country X and its region Y ticked, with no province or
            // city, gives a region filter on Y alone, which is narrower than X. Absent province,
            // region or country links compare as 0. A delivery matches through its destination's
            // city or its plant's city.
            if (IsGeographicFilterActive)
            {
                var cityIds = CityModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
                if (cityIds.Count > 0)
                {
                    where.Add(x => x.DestinationId != null && cityIds.Contains(x.Destination.CityId) || x.PlantId != null && cityIds.Contains(x.Plant.CityId));
                }
                else
                {
                    var provincesIds = ProvinceModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
                    if (provincesIds.Count > 0)
                    {
                        where.Add(x => x.DestinationId != null && provincesIds.Contains(x.Destination.City.ProvinceId ?? 0) || x.PlantId != null && provincesIds.Contains(x.Plant.City.ProvinceId ?? 0));
                    }
                    else
                    {
                        var regionIds = RegionModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
                        if (regionIds.Count > 0)
                        {
                            where.Add(x => x.DestinationId != null && regionIds.Contains(x.Destination.City.Province.RegionId ?? 0) || x.PlantId != null && regionIds.Contains(x.Plant.City.Province.RegionId ?? 0));
                        }
                        else
                        {
                            var countryIds = CountryModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
                            if (countryIds.Count > 0)
                            {
                                where.Add(x => x.DestinationId != null && countryIds.Contains(x.Destination.City.Province.Region.CountryId ?? 0) || x.PlantId != null && countryIds.Contains(x.Plant.City.Province.Region.CountryId ?? 0));
                            }
                        }
                    }
                }
            }

            #endregion

            // TruncateTime drops the time of ShippingDate, so a shipping time on EndDate's day
            // still counts. StartDate is compared by its date alone, while EndDate keeps whatever
            // time it carries, such as the DateTime.Now value set in ClearFilters.
            if (StartDate != null)
            {
                where.Add(x => DbFunctions.TruncateTime(x.ShippingDate) >= DbFunctions.TruncateTime(StartDate));
            }
            if (EndDate != null)
            {
                where.Add(x => DbFunctions.TruncateTime(x.ShippingDate) <= EndDate);
            }
            // Matches the product on whichever order row the delivery belongs to.
            if (ProductId != null)
            {
                where.Add(x => (x.SalesOrderRowId != null && x.SalesOrderRow.ProductId == (int)ProductId) || (x.ProductionOrderRowId != null && x.ProductionOrderRow.ProductId == (int)ProductId));
            }

            // The list is read again inside the expression at translation time and becomes an IN
            // list of delivery mode ids.
            if (SelectedDeliveryModeIds.Any())
            {
                where.Add(x => SelectedDeliveryModeIds.Contains(x.DeliveryModeId));
            }

            // Like the checklist, this matches either the destination's city or the plant's city;
            // when both filters are used they combine with AND.
            if (CityId != null)
            {
                where.Add(x => (x.DestinationId != null && x.Destination.CityId == (int)CityId) || (x.PlantId != null && x.Plant.CityId == (int)CityId));
            }

            // Only destination deliveries can match. The destination's own transport area is used
            // when it has one; otherwise the area of the customer on its first non-deleted
            // customer link is used. Example: a destination with no area whose first active
            // customer has area 4 matches TransportAreaId 4.
            if (TransportAreaId != null)
                where.Add(x => x.DestinationId != null &&
                                ((x.Destination.TransportAreaId != null && x.Destination.TransportAreaId == TransportAreaId) ||
                                (x.Destination.TransportAreaId == null
                                 && x.Destination.CustomerDestinations.FirstOrDefault(y => y.IsDeleted == false).Customer.TransportAreaId != null
                                 && x.Destination.CustomerDestinations.FirstOrDefault(y => y.IsDeleted == false).Customer.TransportAreaId == TransportAreaId)));

            // A product with non-deleted BOMs of both types matches either choice.
            if (BomTypeTypes != null)
            {
                if (BomTypeTypes == BomTypeType.Sheets)
                {
                    where.Add(x => x.SalesOrderRowId != null && x.SalesOrderRow.Product.Boms.Any(y => y.IsDeleted == false && y.Type == 1)
                                || x.ProductionOrderRowId != null && x.ProductionOrderRow.Product.Boms.Any(y => y.IsDeleted == false && y.Type == 1));
                }
                if (BomTypeTypes == BomTypeType.Boxes)
                {
                    where.Add(x => x.SalesOrderRowId != null && x.SalesOrderRow.Product.Boms.Any(y => y.IsDeleted == false && y.Type == 0)
                                || x.ProductionOrderRowId != null && x.ProductionOrderRow.Product.Boms.Any(y => y.IsDeleted == false && y.Type == 0));
                }
            }

            // The comparison uses the full timestamp, so a delivery due earlier today counts as
            // late and one due later today as not late.
            if(IsLate != null)
            {
                if(IsLate == DeliveryStatus.IsLate)
                {
                    where.Add(x => x.ShippingDate < DateTime.Now);
                }
                if(IsLate == DeliveryStatus.IsNotLate)
                {
                    where.Add(x => x.ShippingDate >= DateTime.Now);
                }
            }

            // A delivery passes when either agent of its sales order row is among the selected
            // ones.
            if(SelectedSalesAgentsIds.Any())
            {
                where.Add(x => SelectedSalesAgentsIds.Contains((int)x.SalesOrderRow.SalesAgentId) || SelectedSalesAgentsIds.Contains((int)x.SalesOrderRow.SalesAgent2Id));
            }

            // Checks the three commercial slots of the sales order's customer; one match is
            // enough.
            if(SelectedCommercialsIds.Any())
            {
                where.Add(x => SelectedCommercialsIds.Contains((int)x.SalesOrderRow.Order.Customer.CommercialId) || SelectedCommercialsIds.Contains((int)x.SalesOrderRow.Order.Customer.Commercial2Id) || SelectedCommercialsIds.Contains((int)x.SalesOrderRow.Order.Customer.Commercial3Id));
            }
            return where;
        }

        #region UpdateData

        /// <summary>
        /// Called by each delivery mode item through the callback given in DeliveryModeItems. It
        /// notifies the two computed selection properties so that the combo text and any bound
        /// lists refresh.
        /// </summary>
        public void UpdateData()
        {
            NotifyPropertyChanged("SelectedDeliveryModeIds");
            NotifyPropertyChanged("SelectedDeliveryModeDescriptions");
        }

        #endregion
    }
}
