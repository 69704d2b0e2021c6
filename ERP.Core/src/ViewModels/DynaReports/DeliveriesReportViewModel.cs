/*
 * Holds the filter choices of a deliveries report and turns them into SQL by replacing text in a
 * query template. Picking a customer or a supplier loads its destinations or plants into one
 * shared list. Checking a country, region or province loads the next geographic level from the
 * database, so the checklists grow and shrink as the user works. GetCustomQuery reads all of this
 * state and rewrites default lines of the template, such as "SET @X = NULL" or commented-out
 * "--INSERT INTO" lines, into real assignments and value lists. Checked destinations take
 * priority, because reading IsGeographicFilterActive clears the geographic checklists whenever any
 * destination is checked.
 */
using ERP.Core.DynaReports.DeliveriesReport;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.Commercials;
using ERP.Core.ViewModels.SalesAgents;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using ERP.Database;
using ZetaLongPaths;
using ERP.Domain.Components.Exporter;
using ERP.Core.Interfaces.ViewModels;

namespace ERP.Core.ViewModels.DynaReports
{
    /// <summary>
    /// Report view model bound to the filter UI. It overrides GetCustomQuery, CanExportCrystal,
    /// ExportCrystal and ValidateFilter, and most of its filter properties raise change
    /// notifications when they are set.
    /// </summary>
    public class DeliveriesReportViewModel : BaseDynaReportViewModel
    {
        #region Attributes

        private CustomersSearchListViewModel _customersSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private GeographicsSearchListViewModel _geographicsSearchListViewModel;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private Dictionary<int, string> _transportAreaComboItems;
        private Dictionary<BomTypeType, string> _bomTypeTypesComboItems;
        private bool _isGeographicFilterOpen;
        private ObservableCollection<CountryModel> _countryModels;
        private ObservableCollection<RegionModel> _regionModels;
        private ObservableCollection<ProvinceModel> _provinceModels;
        private ObservableCollection<CityModel> _cityModels;
        private ObservableCollection<ReportDeliveryModeItem> _deliveryModeItems;
        private bool _showPlanned;
        /// <summary>
        /// Holds CustomerDestinationModel or SupplierPlantModel items, depending on whether a
        /// customer or a supplier was picked last, which is why the element type is object.
        /// </summary>
        private ObservableCollection<object> _destinationModels;
        private int? _productId;
        private int? _customerId;
        private int? _supplierId;
        /// <summary>
        /// The StartDate and EndDate setters keep these two in order by nulling a value that would
        /// put the start after the end.
        /// </summary>
        private DateTime? _startDate;
        private DateTime? _endDate;
        private bool _hasTrip;
        private bool _showOnlyInStock;
        private ObservableCollection<DeliveryModel> _deliveryModels;
        private int? _cityId;
        private int? _transportAreaId;
        private BomTypeType? _bomTypeTypes;
        private ERP.Core.ViewModels.Commercials.CommercialSelectionViewModel _commercialSelectionViewModel;
        private ERP.Core.ViewModels.SalesAgents.SalesAgentSelectionViewModel _salesAgentSelectionViewModel;

        #endregion

        #region Constructors
        public DeliveriesReportViewModel(string dynaReportName) : base(dynaReportName)
        {
            
        }
        #endregion

        #region Properties

        /// <summary>
        /// Created on first read with the current Window and then reused. The setter swaps the
        /// instance without raising a change notification, so a bound view is not told about the
        /// swap.
        /// </summary>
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

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }

                return _productsSearchListViewModel;
            }
            set => _productsSearchListViewModel = value;
        }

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

        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                if (_geographicsSearchListViewModel == null)
                {
                    _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Window);
                }

                return _geographicsSearchListViewModel;
            }
            set => _geographicsSearchListViewModel = value;
        }

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        null,
                        null,
                        null,
                        null,
                        value => ProductId = value,
                        () => ProductId,
                        false,
                        true,
                        true,
                        true
                    );
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Loaded on first read from the transport areas that are not deleted, keyed by Id, and
        /// then cached, so later database changes are not seen by this instance. ToDictionary
        /// throws if two entities share an Id.
        /// </summary>
        public Dictionary<int, string> TransportAreaComboItems
        {
            get
            {
                if (_transportAreaComboItems == null)
                {
                    using (var model = new TransportAreaModel())
                    {
                        _transportAreaComboItems = model.GetEntities(
                            x =>
                                !x.IsDeleted,
                            null
                        ).ToDictionary(
                            x => x.Id,
                            x => x.Description
                        );
                    }
                }

                return _transportAreaComboItems;
            }
        }

        public Dictionary<BomTypeType, string> BomTypeTypesComboItems
        {
            get
            {
                if (_bomTypeTypesComboItems == null)
                {
                    // The ?? "" keeps a missing resource key from putting a null label into the
                    // combo. The keys are the enum values themselves, so the selected key can be
                    // cast to int in GetCustomQuery.
                    _bomTypeTypesComboItems = new Dictionary<BomTypeType, string>() 
                    { 
                        { BomTypeType.Boxes, Properties.Resources.ResourceManager.GetString("ComboBoxes.OrderTypes.Items.Boxes") ?? "" },
                        { BomTypeType.Sheets, Properties.Resources.ResourceManager.GetString("ComboBoxes.OrderTypes.Items.Sheets") ?? "" },
                        { BomTypeType.All, Properties.Resources.ResourceManager.GetString("Entities.Estimates.AllFilter.Label") ?? "" }
                    };
                }

                return _bomTypeTypesComboItems;
            }
        }

        /// <summary>
        /// Open state of the geographic filter in the view. IsGeographicFilterActive forces it to
        /// false when destinations are checked.
        /// </summary>
        public bool IsGeographicFilterOpen
        {
            get => _isGeographicFilterOpen;
            set
            {
                _isGeographicFilterOpen = value;
                NotifyPropertyChanged("IsGeographicFilterOpen");
            }
        }

        /// <summary>
        /// This getter has side effects. When the current customer, checked first, or else the
        /// current supplier has any checked destination, it closes the geographic filter, clears
        /// every geographic checklist and returns false, so destinations and geography are never
        /// sent together. With no customer and no supplier it returns true.
        /// </summary>
        public bool IsGeographicFilterActive
        {
            get
            {
                if (!CustomerId.IsNullOrZero())
                {
                    // Only customer destinations count; the list holds supplier plants instead
                    // when a supplier was picked after the customer.
                    var anyItemChecked = DestinationModels.OfType<CustomerDestinationModel>().Any(x => x.IsChecked);
                    if (anyItemChecked)
                    {
                        IsGeographicFilterOpen = false;
                        ClearGeographicFilter();
                    }
                    return !anyItemChecked;
                }
                else if (!SupplierId.IsNullOrZero())
                {
                    // In the supplier branch every entry is treated as a SupplierPlantModel,
                    // matching what the SupplierId setter loads.
                    var anyItemChecked = DestinationModels.Any(x => (x as SupplierPlantModel).IsChecked);
                    if (anyItemChecked)
                    {
                        IsGeographicFilterOpen = false;
                        ClearGeographicFilter();
                    }
                    return !anyItemChecked;
                }

                return true;
            }
        }

        /// <summary>
        /// On first read, loads every country that is not deleted and subscribes to each one, so
        /// that checking a country pulls in its regions. After ClearGeographicFilter sets this to
        /// null, the next read loads a fresh list with nothing checked.
        /// </summary>
        public ObservableCollection<CountryModel> CountryModels
        {
            get
            {
                if (_countryModels == null)
                {
                    _countryModels = new ObservableCollection<CountryModel>();

                    var countries = App.DatabaseContext.Countries.Where(
                        x =>
                            !x.IsDeleted
                    );

                    foreach (var country in countries)
                    {
                        var countryModel = new CountryModel(country);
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
        /// Handles the first step of the cascade country → region → province → city. Checking a
        /// country appends its non-deleted regions from the database, and unchecking it removes
        /// them. Example: check country A, then its region R, then a province P of R. Unchecking A
        /// unchecks R, which removes P, which in turn removes P's cities.
        /// </summary>
        private void OnCountryModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var countryModel = sender as CountryModel;

            if (e.PropertyName == "IsChecked")
            {
                if (countryModel.IsChecked)
                {
                    var regions = App.DatabaseContext.Regions.Where(
                        x =>
                            !x.IsDeleted &&
                            x.CountryId == countryModel.Entity.Id
                    );

                    foreach (var region in regions)
                    {
                        var regionModel = new RegionModel(region);
                        regionModel.PropertyChanged += OnRegionModelPropertyChanged;
                        RegionModels.Add(regionModel);
                    }
                }
                else
                {
                    // Uses the same filter as the load, so the regions removed are the ones added
                    // for this country.
                    var regionModels = RegionModels.Where(
                        x =>
                            !x.Entity.IsDeleted &&
                            x.Entity.CountryId == countryModel.Entity.Id
                    );

                    // ToList takes a snapshot of the matches, because removing items from
                    // RegionModels while the deferred Where is still enumerating it would throw.
                    foreach (var regionModel in regionModels.ToList())
                    {
                        // The region is unchecked before its handler is detached, so
                        // OnRegionModelPropertyChanged still runs for it and removes its
                        // provinces. Detaching first would leave those provinces behind.
                        regionModel.IsChecked = false;
                        regionModel.PropertyChanged -= OnRegionModelPropertyChanged;
                        RegionModels.Remove(regionModel);
                    }
                    NotifyPropertyChanged("RegionModels");
                }
            }
        }

        /// <summary>
        /// The same cascade one level down. Checking a region appends its provinces and subscribes
        /// to them. Unchecking it removes them, and each province is unchecked first so that its
        /// cities go too.
        /// </summary>
        private void OnRegionModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var regionModel = sender as RegionModel;

            if (e.PropertyName == "IsChecked")
            {
                if (regionModel.IsChecked)
                {
                    var provinces = App.DatabaseContext.Provinces.Where(
                        x =>
                            !x.IsDeleted &&
                            x.RegionId == regionModel.Entity.Id
                    );

                    foreach (var province in provinces)
                    {
                        var provinceModel = new ProvinceModel(province);
                        provinceModel.PropertyChanged += OnProvinceModelPropertyChanged;
                        ProvinceModels.Add(provinceModel);
                    }
                }
                else
                {
                    var provinceModels = ProvinceModels.Where(
                        x =>
                            !x.Entity.IsDeleted &&
                            x.Entity.RegionId == regionModel.Entity.Id
                    );

                    foreach (var provinceModel in provinceModels.ToList())
                    {
                        provinceModel.IsChecked = false;
                        provinceModel.PropertyChanged -= OnProvinceModelPropertyChanged;
                        ProvinceModels.Remove(provinceModel);
                    }
                    NotifyPropertyChanged("ProvinceModels");
                }
            }
        }

        /// <summary>
        /// Last level of the cascade. Cities are added without a handler because nothing is loaded
        /// below them, and they are removed without being unchecked. Every check runs a new query
        /// on App.DatabaseContext.
        /// </summary>
        private void OnProvinceModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var provinceModel = sender as ProvinceModel;

            if (e.PropertyName == "IsChecked")
            {
                if (provinceModel.IsChecked)
                {
                    var cities = App.DatabaseContext.Cities.Where(
                        x =>
                            !x.IsDeleted &&
                            x.ProvinceId == provinceModel.Entity.Id
                    );

                    foreach (var city in cities)
                    {
                        var cityModel = new CityModel(city);
                        CityModels.Add(cityModel);
                    }
                }
                else
                {
                    var cityModels = CityModels.Where(
                        x =>
                            !x.Entity.IsDeleted &&
                            x.Entity.ProvinceId == provinceModel.Entity.Id
                    );

                    foreach (var cityModel in cityModels.ToList())
                    {
                        CityModels.Remove(cityModel);
                    }
                    NotifyPropertyChanged("CityModels");
                }
            }
        }

        /// <summary>
        /// Starts empty and is filled only by the country handler. Setting it to null makes the
        /// next read create a new empty list, which ClearGeographicFilter relies on.
        /// </summary>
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
        /// <summary>
        /// Filled only by OnRegionModelPropertyChanged. A null value resets it in the same way as
        /// RegionModels.
        /// </summary>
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
        /// <summary>
        /// Filled only by OnProvinceModelPropertyChanged. The most specific checked level of the
        /// cascade wins in GetCustomQuery.
        /// </summary>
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
        /// Built once from the delivery modes that are not deleted. Each item receives UpdateData,
        /// and calling it re-raises notifications for SelectedDeliveryModeIds and
        /// SelectedDeliveryModeDescriptions, since those two are computed and have no setter of
        /// their own.
        /// </summary>
        public ObservableCollection<ReportDeliveryModeItem> DeliveryModeItems
        {
            get
            {
                if (_deliveryModeItems == null)
                {
                    using (var model = new DeliveryModeModel())
                    {
                        _deliveryModeItems = new ObservableCollection<ReportDeliveryModeItem>(
                            model.GetEntities(
                                x =>
                                    !x.IsDeleted,
                                null
                            ).Select(x => new ReportDeliveryModeItem(
                                x.Id,
                                x.Description,
                                x.IsExecutive,
                                UpdateData
                            )).ToList()
                        );
                    }
                }

                return _deliveryModeItems;
            }
        }
        /// <summary>
        /// Recomputed on every read. GetCustomQuery reads it twice, once to test for any selection
        /// and once to list the ids.
        /// </summary>
        public List<int> SelectedDeliveryModeIds
        {
            get => DeliveryModeItems.Where(x => x.IsSelected).Select(x => x.Id).ToList();
        }
        /// <summary>
        /// Joins the selected descriptions with " - ". Two selected modes described "A" and "B"
        /// give "A - B", and no selection gives an empty string.
        /// </summary>
        public string SelectedDeliveryModeDescriptions
        {
            get => string.Join(" - ", DeliveryModeItems.Where(x => x.IsSelected).Select(x => x.Description));
        }

        public bool ShowPlanned
        {
            get => _showPlanned;
            set
            {
                _showPlanned = value;
                NotifyPropertyChanged("ShowPlanned");
            }
        }
        /// <summary>
        /// The setter turns null into an empty list and subscribes to each item, so that toggling
        /// IsChecked re-raises IsGeographicFilterActive. The branch is chosen by CustomerId first.
        /// When a supplier is picked while a customer is still set, the list holds plants but the
        /// customer branch runs, which is why that branch matches both types. Items of a replaced
        /// list keep their subscription.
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
                    foreach (var DestinationModel in DestinationModels)
                    {
                        if (DestinationModel is CustomerDestinationModel customerDestinationModel)
                        {
                            customerDestinationModel.PropertyChanged += OnDestinationModelPropertyChanged;
                        }
                        else if (DestinationModel is SupplierPlantModel supplierPlantModel)
                        {
                            supplierPlantModel.PropertyChanged += OnDestinationModelPropertyChanged;
                        }
                    }
                }
                else if (!SupplierId.IsNullOrZero())
                {
                    foreach (var DestinationModel in DestinationModels)
                    {
                        var customerDestinationModel = DestinationModel as SupplierPlantModel;
                        customerDestinationModel.PropertyChanged += OnDestinationModelPropertyChanged;
                    }
                }

                NotifyPropertyChanged("DestinationModels");
            }
        }

        /// <summary>
        /// Only IsChecked matters. Raising IsGeographicFilterActive makes bindings read its getter,
        /// which is where the geographic lists get cleared.
        /// </summary>
        private void OnDestinationModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                NotifyPropertyChanged("IsGeographicFilterActive");
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }
        /// <summary>
        /// The id is stored before DestinationModels is rebuilt, because the DestinationModels
        /// setter reads CustomerId to decide how to subscribe. Null or zero empties the list.
        /// </summary>
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;

                if (!_customerId.IsNullOrZero())
                {
                    // Loads the customer's non-deleted destinations together with their
                    // destination and city, sorted by destination name. ToList runs the database
                    // query before Select, so the CustomerDestinationModel constructors run in
                    // memory rather than inside the query.
                    var customers = (DbContext.CustomersDestinations
                        .Include("Destination")
                        .Include("Destination.City")
                        .Where(x => x.CustomerId == _customerId && !x.IsDeleted)
                        .OrderBy(x => x.Destination.Name1)
                        .OrderBy(x => x.Destination.Name1)
                        .ToList()
                        .Select(x =>
                            new CustomerDestinationModel(x)
                        ));

                    DestinationModels = new ObservableCollection<object>(customers);
                }
                else
                {
                    DestinationModels = new ObservableCollection<object>();
                }

                NotifyPropertyChanged("CustomerId");
            }
        }
        /// <summary>
        /// Mirrors CustomerId, loading the supplier's non-deleted plants with their plant and city,
        /// sorted by plant name. Whichever of the two setters ran last decides the list contents,
        /// while IsGeographicFilterActive and GetCustomQuery still look at CustomerId first.
        /// </summary>
        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;

                if (!_supplierId.IsNullOrZero())
                {
                    var suppliers = (DbContext.SuppliersPlants
                    .Include("Plant")
                    .Include("Plant.City")
                    .Where(x => x.SupplierId == _supplierId && !x.IsDeleted)
                    .OrderBy(x => x.Plant.Name1)
                    .ToList()
                    .Select(x =>
                        new SupplierPlantModel(x)
                    ));

                    DestinationModels = new ObservableCollection<object>(suppliers);

                }
                else
                {
                    DestinationModels = new ObservableCollection<object>();
                }

                NotifyPropertyChanged("SupplierId");
            }
        }

        /// <summary>
        /// A start later than EndDate is stored as null instead of being refused. Example: with
        /// EndDate on day 10, setting day 15 leaves StartDate null, while day 5 is kept. Setting
        /// null also ends up null, because a comparison with null is false.
        /// </summary>
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                if (!EndDate.HasValue || value <= EndDate)
                {
                    _startDate = value;
                }
                else
                {
                    _startDate = null;
                }

                NotifyPropertyChanged("StartDate");
            }
        }
        /// <summary>
        /// Mirrors StartDate. An end earlier than StartDate is stored as null, and with no
        /// StartDate any value is kept.
        /// </summary>
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                if (!StartDate.HasValue || value >= StartDate)
                {
                    _endDate = value;
                }
                else
                {
                    _endDate = null;
                }

                NotifyPropertyChanged("EndDate");
            }
        }

        public bool HasTrip
        {
            get => _hasTrip;
            set
            {
                _hasTrip = value;
                NotifyPropertyChanged("HasTrip");
            }
        }

        public bool ShowOnlyInStock
        {
            get => _showOnlyInStock;
            set
            {
                _showOnlyInStock = value;
                NotifyPropertyChanged("ShowOnlyInStock");
            }
        }

        /// <summary>
        /// Not created lazily, so it stays null until something assigns it. Nothing in this class
        /// assigns or reads it.
        /// </summary>
        public ObservableCollection<DeliveryModel> DeliveryModels
        {
            get => _deliveryModels;
            set
            {
                _deliveryModels = value;
                NotifyPropertyChanged("DeliveryModels");
            }
        }

        public int? CityId
        {
            get => _cityId;
            set
            {
                _cityId = value;
                NotifyPropertyChanged("CityId");
            }
        }

        public int? TransportAreaId
        {
            get => _transportAreaId;
            set
            {
                _transportAreaId = value;
                NotifyPropertyChanged("TransportAreaId");
            }
        }

        public BomTypeType? BomTypeTypes
        {
            get => _bomTypeTypes;
            set
            {
                _bomTypeTypes = value;
                NotifyPropertyChanged("BomTypeTypes");
            }
        }

        public ERP.Core.ViewModels.Commercials.CommercialSelectionViewModel CommercialSelectionViewModel
        {
            get
            {
                if (_commercialSelectionViewModel == null)
                {
                    _commercialSelectionViewModel = new ERP.Core.ViewModels.Commercials.CommercialSelectionViewModel(Properties.Resources.EntityTypes_Commercial_Label);
                }

                return _commercialSelectionViewModel;
            }
        }

        public List<int> SelectedCommercialsIds
        {
            get
            {
                return CommercialSelectionViewModel.SelectedIds;
            }
        }

        public ERP.Core.ViewModels.SalesAgents.SalesAgentSelectionViewModel SalesAgentSelectionViewModel
        {
            get
            {
                if (_salesAgentSelectionViewModel == null)
                {
                    _salesAgentSelectionViewModel = new ERP.Core.ViewModels.SalesAgents.SalesAgentSelectionViewModel(Properties.Resources.EntityTypes_SalesAgent_Label);
                }

                return _salesAgentSelectionViewModel;
            }
        }

        public List<int> SelectedSalesAgentsIds
        {
            get
            {
                return SalesAgentSelectionViewModel.SelectedIds;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each filter is applied by StringBuilder.Replace on an exact line of the template. If the
        /// template lacks that text or spells it differently, the default stays in place and no
        /// error is raised. Flags only turn 0 into 1, and nullable filters only replace NULL, so an
        /// unset filter keeps the template's default.
        /// </summary>
        public override string GetCustomQuery(string query)
        {
            StringBuilder customQuery = new StringBuilder();
            customQuery.AppendLine(query);

            if (ShowPlanned)
            {
                customQuery.Replace("SET @ShowPlanned = 0", "SET @ShowPlanned = 1");
            }
            if (ShowOnlyInStock)
            {
                customQuery.Replace("SET @ShowOnlyInStock = 0", "SET @ShowOnlyInStock = 1");
            }

            // A customer takes priority. Supplier plants are used only when no customer is set.
            if (!CustomerId.IsNullOrZero() || !SupplierId.IsNullOrZero())
            {
                if (!CustomerId.IsNullOrZero())
                {
                    var anyItemChecked = DestinationModels.OfType<CustomerDestinationModel>().Any(x => x.IsChecked);
                    if (anyItemChecked)
                    {
                        // The ids sent are the linked DestinationId values, not the ids of the
                        // customer-destination link rows.
                        IEnumerable<int> customerDestinationsIds = DestinationModels.OfType<CustomerDestinationModel>().Where(x => x.IsChecked).Select(x => x.Entity.DestinationId);
                        // Example: checked destinations 4 and 9 build ",(4),(9)". Substring drops
                        // the leading comma, and the commented line becomes "INSERT INTO
                        // @CustomerDestinationsIds(Id) VALUES (4),(9)". The anyItemChecked test is
                        // needed because Substring(1, -1) on an empty string throws.
                        string parametros = string.Empty;
                        foreach (var customerDestinationsId in customerDestinationsIds)
                        {
                            parametros += $",({customerDestinationsId})";
                        }
                        customQuery.Replace("--INSERT INTO @CustomerDestinationsIds(Id) VALUES ()", "INSERT INTO @CustomerDestinationsIds(Id) VALUES " + parametros.Substring(1, parametros.Length - 1));
                    }
                }
                else if (!SupplierId.IsNullOrZero())
                {
                    var anyItemChecked = DestinationModels.Any(x => (x as SupplierPlantModel).IsChecked);
                    if (anyItemChecked)
                    {
                        // A plant link without a PlantId contributes 0 through GetValueOrDefault.
                        IEnumerable<int> supplierplantsIds = DestinationModels.Where(x => (x as SupplierPlantModel).IsChecked).Select(x => (x as SupplierPlantModel).Entity.PlantId.GetValueOrDefault());
                        string parametros = string.Empty;
                        foreach (var supplierplantsId in supplierplantsIds)
                        {
                            parametros += $",({supplierplantsId})";
                        }
                        customQuery.Replace("--INSERT INTO @SupplierPlantsIds(Id) VALUES ()", "INSERT INTO @SupplierPlantsIds(Id) VALUES " + parametros.Substring(1, parametros.Length - 1));
                    }
                }
            }

            // Reading IsGeographicFilterActive here clears the geographic lists if any destination
            // is checked, so those choices are erased, not merely skipped, when the query is
            // built.
            if (IsGeographicFilterActive)
            {
                // Only the most specific level with checked items is sent: cities, else provinces,
                // else regions, else countries. Example: country X and region R checked, with no
                // province checked, fills only @RegionIds.
                var cityIds = CityModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
                if (cityIds.Count > 0)
                {
                    string parametros = string.Empty;
                    foreach (var cityId in cityIds)
                    {
                        parametros += $",({cityId})";
                    }
                    customQuery.Replace("--INSERT INTO @CityIds(Id) VALUES ()", "INSERT INTO @CityIds(Id) VALUES " + parametros.Substring(1, parametros.Length - 1));
                }
                else
                {
                    var provinceIds = ProvinceModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
                    if (provinceIds.Count > 0)
                    {
                        string parametros = string.Empty;
                        foreach (var provinceId in provinceIds)
                        {
                            parametros += $",({provinceId})";
                        }
                        customQuery.Replace("--INSERT INTO @ProvinceIds(Id) VALUES ()", "INSERT INTO @ProvinceIds(Id) VALUES " + parametros.Substring(1, parametros.Length - 1));
                    }
                    else
                    {
                        var regionIds = RegionModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
                        if (regionIds.Count > 0)
                        {
                            string parametros = string.Empty;
                            foreach (var regionId in regionIds)
                            {
                                parametros += $",({regionId})";
                            }
                            customQuery.Replace("--INSERT INTO @RegionIds(Id) VALUES ()", "INSERT INTO @RegionIds(Id) VALUES " + parametros.Substring(1, parametros.Length - 1));
                        }
                        else
                        {
                            // Countries are read through CountryModels, which loads them from the
                            // database if the list has not been built yet.
                            var countryIds = CountryModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
                            if (countryIds.Count > 0)
                            {
                                string parametros = string.Empty;
                                foreach (var countryId in countryIds)
                                {
                                    parametros += $",({countryId})";
                                }
                                customQuery.Replace("--INSERT INTO @CountryIds(Id) VALUES ()", "INSERT INTO @CountryIds(Id) VALUES " + parametros.Substring(1, parametros.Length - 1));
                            }
                        }
                    }
                }
            }

            if (StartDate != null)
            {
                // The format "dd-MM-yyyy" matches SQL Server style 105, so day and month are read
                // in a fixed order whatever the server's language. The time of day is dropped.
                customQuery.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" + StartDate?.ToString("dd-MM-yyyy") + "', 105)");
            }
            if (EndDate != null)
            {
                customQuery.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" + EndDate?.ToString("dd-MM-yyyy") + "', 105)");
            }
            if (ProductId != null)
            {
                // ProductId is written as a number. Unlike CustomerId, zero counts as a value here
                // and is sent as 0.
                customQuery.Replace("SET @ProductId = NULL", $"SET @ProductId = {ProductId}");
            }
            // The same value-list pattern as the destinations. The Any test keeps Substring from
            // running on an empty string.
            if (SelectedDeliveryModeIds.Any())
            {
                string parametros = string.Empty;
                foreach (var id in SelectedDeliveryModeIds)
                {
                    parametros += $",({id})";
                }
                customQuery.Replace("--INSERT INTO @DeliveryModesIds(Id) VALUES ()", "INSERT INTO @DeliveryModesIds(Id) VALUES " + parametros.Substring(1, parametros.Length - 1));
            }
            if (CityId != null)
            {
                customQuery.Replace("SET @CityId = NULL", $"SET @CityId = {CityId}");
            }
            if (TransportAreaId != null)
            {
                customQuery.Replace("SET @TransportAreaId = NULL", $"SET @TransportAreaId = {TransportAreaId}");
            }
            if (BomTypeTypes != null)
            {
                // The enum is sent as its number: Boxes 0, Sheets 1, All 2.
                customQuery.Replace("SET @BomType = NULL", $"SET @BomType = {(int)BomTypeTypes.Value}");
            }
            // Reads SelectedIds directly rather than through SelectedSalesAgentsIds, which returns
            // the same list.
            if (SalesAgentSelectionViewModel.SelectedIds.Any())
            {
                string parametros = string.Empty;
                foreach (var id in SalesAgentSelectionViewModel.SelectedIds)
                {
                    parametros += $",({id})";
                }
                customQuery.Replace("--INSERT INTO @SalesAgentsIds(Id) VALUES ()", "INSERT INTO @SalesAgentsIds(Id) VALUES " + parametros.Substring(1, parametros.Length - 1));
            }
            if (CommercialSelectionViewModel.SelectedIds.Any())
            {
                string parametros = string.Empty;
                foreach (var id in CommercialSelectionViewModel.SelectedIds)
                {
                    parametros += $",({id})";
                }
                customQuery.Replace("--INSERT INTO @CommercialsIds(Id) VALUES ()", "INSERT INTO @CommercialsIds(Id) VALUES " + parametros.Substring(1, parametros.Length - 1));
            }

            return customQuery.ToString();
        }

        /// <summary>
        /// Returns true only when DeliveriesReport\DeliveriesReportCrystal.rpt exists under the
        /// client's Crystal templates folder. ZlpIOHelper checks the path through the ZetaLongPaths
        /// library, which handles paths longer than the usual Windows limit.
        /// </summary>
        public override bool CanExportCrystal()
        {
            var userPath = DynaAssetsManager.GetClientCrystalTemplatesPath();
            if (!ZlpIOHelper.FileExists(userPath + @"\DeliveriesReport\DeliveriesReportCrystal.rpt"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Passes the current filter values and the geographic and destination collections
        /// themselves to the viewer view model, then opens it in a maximized, centred window.
        /// Nothing is awaited, so the method runs to completion synchronously.
        /// </summary>
        public override async void ExportCrystal()
        {
            var viewerCrystalViewModel = new DeliveriesReportCrystalViewerViewModel(StartDate, EndDate, SelectedDeliveryModeIds, ProductId, CityId, TransportAreaId, ShowOnlyInStock, ShowPlanned, CustomerId, SupplierId, CityModels, ProvinceModels, RegionModels, CountryModels, DestinationModels, "");
            var window = new CrystalViewerWindow((ICrystalViewerViewModel)viewerCrystalViewModel) { SizeToContent = SizeToContent.Manual, WindowStartupLocation = WindowStartupLocation.CenterScreen, WindowState = WindowState.Maximized };
            WindowsManager.OpenWindow(window, "Crystals.DeliveriesReport.Description");
        }

        /// <summary>
        /// Each setter raises its own change notification. On the next read, the country list is
        /// reloaded from the database with nothing checked, and the region, province and city lists
        /// come back empty.
        /// </summary>
        public void ClearGeographicFilter()
        {
            CountryModels = null;
            RegionModels = null;
            ProvinceModels = null;
            CityModels = null;
        }

        /// <summary>
        /// Handed to every delivery mode item. It re-raises the two computed selection properties,
        /// which cannot notify on their own.
        /// </summary>
        public void UpdateData()
        {
            NotifyPropertyChanged(nameof(SelectedDeliveryModeIds));
            NotifyPropertyChanged(nameof(SelectedDeliveryModeDescriptions));
        }

        /// <summary>
        /// Accepts any combination of filters, including no filter at all.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }

        public enum BomTypeType
        {
            Boxes,
            Sheets,
            All
        }
        #endregion
    }
}
