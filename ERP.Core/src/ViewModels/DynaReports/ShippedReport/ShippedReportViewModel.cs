/*
 * Backs a shipped-goods dynamic report: it holds the filter values the report window binds to, and
 * it builds search lists and combo dictionaries on first access. GetCustomQuery fills a SQL text
 * template by swapping "SET @Name = NULL" placeholders for the selected filter values.
 * ExportCrystal opens a Crystal viewer for the chosen template, using the same filters. Customer
 * and supplier filters exclude each other, so setting one clears the other and its sub-filter.
 * Export is offered only when the base template file exists and the validator accepts the filters,
 * and that check is re-run each time OnValidationTickElapsed runs.
 */
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.PalletTypeShippedsReport;
using ERP.Core.DynaReports.ShippedReport;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaReports.ShippedReport;
using ERP.Core.ViewModels.DynaReports.ShippedReport;
using ERP.Domain.Components.Exporter;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using ZetaLongPaths;
using Resources = ERP.Core.Properties.Resources;
using ERP.Core.SolmelioReports.ShippedReport;

namespace ERP.Core.ViewModels.DynaReports.ShippedReport
{
    /// <summary>
    /// Report view model whose filter properties drive both the SQL text produced by GetCustomQuery
    /// and the arguments passed to the Crystal viewer in ExportCrystal.
    /// </summary>
    internal class ShippedReportViewModel : BaseDynaReportViewModel
    {
        #region PUBLIC PROPERTIES

        #region SEARCH LIST IN FILTERS

        private CustomersSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// Created on first read, bound to the same Window as the report, and replaceable through
        /// the setter.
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
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        /// <summary>
        /// Created on first read like the customer list, and replaceable through the setter.
        /// </summary>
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
            set
            {
                _suppliersSearchListViewModel = value;
            }
        }

        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        /// <summary>
        /// Created once on first read and has no setter, so the filter added below is attached only
        /// once and stays for the life of this view model.
        /// </summary>
        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(Window);
                    // The expression refers to this view model's CustomerId rather than a copied
                    // value, so the list follows whatever customer is selected when the expression
                    // is evaluated. With no customer selected, every destination matches.
                    _customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => CustomerId == null || x.CustomerId == CustomerId);
                }
                return _customersDestinationsSearchListViewModel;
            }
        }

        private SuppliersPlantsSearchListViewModel _suppliersPlantsSearchListViewModel;
        public SuppliersPlantsSearchListViewModel SuppliersPlantsSearchListViewModel
        {
            get
            {
                if (_suppliersPlantsSearchListViewModel == null)
                {
                    _suppliersPlantsSearchListViewModel = new SuppliersPlantsSearchListViewModel(Window);
                    // Same pattern as the destinations list: plants are limited to the current
                    // SupplierId, or left unrestricted when no supplier is chosen.
                    _suppliersPlantsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => SupplierId == null || x.SupplierId == SupplierId);
                }
                return _suppliersPlantsSearchListViewModel;
            }
        }

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The getter and setter delegates let the child control read and write
                    // ProductGroupId and ProductCategoryId on this view model directly, so its
                    // selections go straight into the query placeholders and viewer arguments.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                    (value) => { ProductGroupId = value; },
                    () => { return ProductGroupId; },
                    (value) => { ProductCategoryId = value; },
                    () => { return ProductCategoryId; },
                    null, null, false, true, true, true
                    );
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        #endregion

        #region COMBOS ITEMS
        private Dictionary<int, string> _depositTypeComboItems;
        /// <summary>
        /// Built once from the database and cached. Later reads return the same dictionary even if
        /// the underlying rows change.
        /// </summary>
        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                if (_depositTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Keeps only non-deleted combo items whose parent combo box is described
                        // as "DepositTypes", loading the ComboBox navigation for that test. Each
                        // item's Id maps to its localized text, looked up by its resource key.
                        _depositTypeComboItems = comboBoxItemModel.GetEntities
                                                                (
                                                                    x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes"
                                                                    ,
                                                                    new List<string>() { "ComboBox" }
                                                                )
                                                                .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                                                                .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositTypeComboItems;
            }
        }

        private Dictionary<int, string> _depositComboItems;
        /// <summary>
        /// Loaded on first read from all non-deleted deposits, keyed by Id with the description as
        /// text. Assigning null through the setter makes the next read load it again.
        /// </summary>
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    using (var depositModel = new DepositModel())
                    {
                        _depositComboItems = depositModel.GetEntities
                                                                (
                                                                    x => !x.IsDeleted
                                                                )
                                                                .Select(x => new { Key = x.Id, Value = x.Description })
                                                                .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositComboItems;
            }
            set
            {
                _depositComboItems = value;
                NotifyPropertyChanged("DepositComboItems");
            }
        }

        private Dictionary<GroupType, string> _groupTypeComboItems;
        /// <summary>
        /// Offers three grouping choices in this order. The backing field defaults to ProductGroup,
        /// so that entry is selected before the user changes anything.
        /// </summary>
        public Dictionary<GroupType, string> GroupTypeComboItems
        {
            get
            {
                if (_groupTypeComboItems == null)
                {
                    _groupTypeComboItems = new Dictionary<GroupType, string>();
                    _groupTypeComboItems.Add(GroupType.Date, Resources.Entities_Default_Properties_Date_Label);
                    _groupTypeComboItems.Add(GroupType.Deposit, Resources.Entities_DepositLocation_Properties_Deposit_Label);
                    _groupTypeComboItems.Add(GroupType.ProductGroup, Resources.Entities_Product_Properties_ProductGroup_Label);
                }

                return _groupTypeComboItems;
            }        
        }

        private Dictionary<ShippedValueType, string> _shippedValueTypeComboItems;
        public Dictionary<ShippedValueType, string> ShippedValueTypeComboItems
        {
            get
            {
                if (_shippedValueTypeComboItems == null)
                {
                    _shippedValueTypeComboItems = new Dictionary<ShippedValueType, string>();
                    _shippedValueTypeComboItems.Add(ShippedValueType.MQ, Resources.Entities_Widget_Properties_TotalMQ_Label);
                    _shippedValueTypeComboItems.Add(ShippedValueType.M3, Resources.Entities_Widget_Properties_M3_Label);
                    _shippedValueTypeComboItems.Add(ShippedValueType.KG, Resources.Entities_Widget_Properties_Kg_Label);
                    _shippedValueTypeComboItems.Add(ShippedValueType.PZ, Resources.ShippedReport_Properties_PZ_Label);
                    _shippedValueTypeComboItems.Add(ShippedValueType.Value, Resources.Entities_Default_Properties_Value_Label);
                }

                return _shippedValueTypeComboItems;
            }
        }
        #endregion

        #region FILTERS PROPERTIES
        private int? _depositId;
        public int? DepositId
        {
            get
            {
                return _depositId;
            }
            set
            {
                _depositId = value;
                NotifyPropertyChanged("DepositId");
            }
        }
        private int? _depositTypeId;
        public int? DepositTypeId
        {
            get
            {
                return _depositTypeId;
            }
            set
            {
                _depositTypeId = value;
                NotifyPropertyChanged("DepositTypeId");
            }
        }
        private int? _holderDepositId;
        public int? HolderDepositId
        {
            get
            {
                return _holderDepositId;
            }
            set
            {
                _holderDepositId = value;
                NotifyPropertyChanged("HolderDepositId");
            }
        }
        private int? _holderDepositTypeId;
        public int? HolderDepositTypeId
        {
            get
            {
                return _holderDepositTypeId;
            }
            set
            {
                _holderDepositTypeId = value;
                NotifyPropertyChanged("HolderDepositTypeId");
            }
        }
        private int? _productGroupId;
        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
            }
        }
        private int? _productCategoryId;
        public int? ProductCategoryId
        {
            get 
            { 
                return _productCategoryId; 
            }
            set
            {
                _productCategoryId = value; 
                NotifyPropertyChanged("ProductCategoryId");
            }
        }
        private int? _customerId;
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            // Writes _supplierId directly instead of going through SupplierId, because that setter
            // would clear _customerId again and undo this assignment. Clearing SupplierPlantId
            // through its property also raises the two Are...NotNull notifications.
            set
            {
                _customerId = value;
                _supplierId = null;
                SupplierPlantId = null;
                NotifyPropertyChanged("CustomerId");
                NotifyPropertyChanged("SupplierId");
            }
        }
        private int? _supplierId;
        public int? SupplierId
        {
            get
            {
                return _supplierId;
            }
            // Mirror of CustomerId: clears the customer through its field to avoid the setters
            // undoing each other, and clears the destination through its property so the bound
            // state refreshes.
            set
            {
                _supplierId = value;
                _customerId = null;
                CustomerDestinationId = null;
                NotifyPropertyChanged("SupplierId");
                NotifyPropertyChanged("CustomerId");
            }
        }
        private int? _customerDestinationId;
        public int? CustomerDestinationId
        {
            get
            {
                return _customerDestinationId;
            }
            set
            {
                // Raises both computed flags because a destination change can flip
                // AreCustomerValuesNotNull, and the UI listens for both together.
                _customerDestinationId = value;
                NotifyPropertyChanged("CustomerDestinationId");
                NotifyPropertyChanged("AreCustomerValuesNotNull");
                NotifyPropertyChanged("AreSupplierValuesNotNull");
            }
        }
        private int? _supplierPlantId;
        public int? SupplierPlantId
        {
            get
            {
                return _supplierPlantId;
            }
            set
            {
                _supplierPlantId = value;
                NotifyPropertyChanged("SupplierPlantId");
                NotifyPropertyChanged("AreCustomerValuesNotNull");
                NotifyPropertyChanged("AreSupplierValuesNotNull");
            }
        }
        /// <summary>
        /// True when either customer filter is set. It is raised whenever CustomerDestinationId or
        /// SupplierPlantId changes, and therefore also on every customer or supplier change.
        /// </summary>
        public bool AreCustomerValuesNotNull
        {
            get
            {
                return CustomerId != null || CustomerDestinationId != null;
            }
        }
        public bool AreSupplierValuesNotNull
        {
            get
            {
                return SupplierId != null || SupplierPlantId != null;
            }
        }

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            // A start later than the current EndDate is not stored: the start is cleared to null
            // instead. For example, with EndDate on day 10 of a month, setting day 15 of that
            // month leaves StartDate null. Null values, or a missing EndDate, are stored as given.
            set
            {
                if (value == null || 
                    EndDate == null ||
                    value <= EndDate)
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
        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            // Same rule mirrored: an end earlier than the current StartDate clears EndDate to
            // null. Because each setter checks only against the other's current value, the order
            // in which the two dates are set decides which one survives.
            set
            {
                if (value == null ||
                    StartDate == null ||
                    value >= StartDate)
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
        private ShippedValueType _shippedValueType;
        public ShippedValueType ShippedValueType
        {
            get
            {
                return _shippedValueType;
            }
            set
            {
                _shippedValueType = value;
                NotifyPropertyChanged("ShippedValueType");
            }
        }

        /// <summary>
        /// ProductGroup is the starting grouping, and it matches the last entry added to
        /// GroupTypeComboItems.
        /// </summary>
        private GroupType _groupType = GroupType.ProductGroup;
        public GroupType GroupType
        {
            get
            {
                return _groupType;
            }
            set
            {
                _groupType = value;
                NotifyPropertyChanged("GroupType");
            }
        }
        #endregion

        #region COMMANDS PROPERTIES
        private DelegateCommand _exportCrystalCommand;
        /// <summary>
        /// Hides the base command with one wired to this class's ExportCrystal and
        /// CanExportCrystal. OnValidationTickElapsed raises CanExecuteChanged on this instance so
        /// the button's enabled state is refreshed.
        /// </summary>
        public new DelegateCommand ExportCrystalCommand
        {
            get
            {
                if (_exportCrystalCommand == null)
                {
                    _exportCrystalCommand = new DelegateCommand((param) => ExportCrystal(), (param) => CanExportCrystal());
                }

                return _exportCrystalCommand;
            }
        }
        #endregion COMMANDS PROPERTIES

        #endregion

        #region PRIVATE PROPERTIES
        /// <summary>
        /// Cache for CrystalTemplates. Null means the list has not been built yet.
        /// </summary>
        private List<CrystalTemplate> _crystalTemplates;
        #endregion

        #region PUBLIC PROPERTIES
        /// <summary>
        /// Built once. The base ShippedCrystal template is always added first, without checking its
        /// file. Each optional template is added only if its .rpt file exists under the client
        /// template folder at first read.
        /// </summary>
        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();

                    // Ids and "Template n" names come from the current count plus one, so
                    // numbering depends on which optional files exist. For example, if only
                    // ShippedPZCrystal is present besides the base file, it becomes id 2,
                    // "Template 2".
                    var templateShippedsReport = new CrystalTemplate(_crystalTemplates.Count + 1, "Template " + (_crystalTemplates.Count + 1).ToString(), Resources.Crystals_ShippedsReport_Description, @"ShippedsReport\ShippedCrystal.rpt");
                    _crystalTemplates.Add(templateShippedsReport);

                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\ShippedsReport\ShippedM3Crystal.rpt"))
                    {
                        var templateShippedM3sReport = new CrystalTemplate(_crystalTemplates.Count + 1, "Template " + (_crystalTemplates.Count + 1).ToString(), Resources.Crystals_ShippedM3Crystal_Description, @"ShippedsReport\ShippedM3Crystal.rpt");
                        _crystalTemplates.Add(templateShippedM3sReport);
                    }

                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\ShippedsReport\ShippedPZCrystal.rpt"))
                    {
                        var templateShippedsPZReport = new CrystalTemplate(_crystalTemplates.Count + 1, "Template " + (_crystalTemplates.Count + 1).ToString(), Resources.Crystals_ShippedPZCrystal_Description, @"ShippedsReport\ShippedPZCrystal.rpt");
                        _crystalTemplates.Add(templateShippedsPZReport);
                    }

                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\ShippedsReport\ShippedValueCrystal.rpt")) 
                    {
                        var templateShippedsValueReport = new CrystalTemplate(_crystalTemplates.Count + 1, "Template " + (_crystalTemplates.Count + 1).ToString(), Resources.Crystals_ShippedValueCrystal_Description, @"ShippedsReport\ShippedValueCrystal.rpt");
                        _crystalTemplates.Add(templateShippedsValueReport);
                    }

                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\ShippedsReport\ShippedKGCrystal.rpt"))
                    {
                        var templateShippedsKGReport = new CrystalTemplate(_crystalTemplates.Count + 1, "Template " + (_crystalTemplates.Count + 1).ToString(), Resources.Crystals_ShippedKGReport_Description, @"ShippedsReport\ShippedKGCrystal.rpt");
                        _crystalTemplates.Add(templateShippedsKGReport);
                    }

                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\ShippedsReport\PalletTypeProductTransactionRowsCrystal.rpt"))
                    {
                        var templatePalletsTypeShippedsReport = new CrystalTemplate(_crystalTemplates.Count + 1, "Template " + (_crystalTemplates.Count + 1).ToString(), Resources.Crystals_PalletTypeShippedsReport_Description, @"ShippedsReport\PalletTypeProductTransactionRowsCrystal.rpt");
                        _crystalTemplates.Add(templatePalletsTypeShippedsReport);
                    }

                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\ShippedsReport\ShippedRecapCrystal.rpt"))
                    {
                        var shippedReportRecap = new CrystalTemplate(_crystalTemplates.Count + 1, "Template " + (_crystalTemplates.Count + 1).ToString(), Resources.Crystals_ShippedRecapCrystal_Description, @"ShippedsReport\ShippedRecapCrystal.rpt");
                        _crystalTemplates.Add(shippedReportRecap);
                    }

                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\ShippedsReport\ShippedToCustomerKGCrystal.rpt"))
                    {
                        var shippedToCustomerKGReport = new CrystalTemplate(_crystalTemplates.Count + 1, "Template " + (_crystalTemplates.Count + 1).ToString(), Resources.Crystals_ShippedToCustomerKGCrystal_Description, @"ShippedsReport\ShippedToCustomerKGCrystal.rpt");
                        _crystalTemplates.Add(shippedToCustomerKGReport);
                    }
                }
                return _crystalTemplates;
            }
        }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// CrystalOptions gets this view model as its DataContext, so the options control binds
        /// directly to the filters declared here.
        /// </summary>
        public ShippedReportViewModel(string dynaReportName) : base(dynaReportName)
        {
            CrystalOptions = new ShippedReportCrystalOptions();
            CrystalOptions.DataContext = this;
        }
        #endregion

        #region PUBLIC METHODS
        public override string GetCustomQuery(string query)
        {
            StringBuilder customQuery = new StringBuilder();
            customQuery.AppendLine(query);

            // The flag is set to 1 when App.IsF1 is false; when it is true, the query's own "SET
            // @F1 = 0" is left in place.
            if (!App.IsF1)
            {
                customQuery.Replace("SET @F1 = 0", "SET @F1 = 1");
            }

            if (StartDate != null)
            {
                // The date is written as dd-MM-yyyy and read back with SQL Server CONVERT style
                // 105, which is the same day-month-year layout. For example, day 5 of month 3
                // becomes '05-03-yyyy' with the year filled in. This block runs only when
                // StartDate is set.
                string startDateParam = "CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                
                customQuery.Replace("SET @StartDate = NULL", "SET @StartDate = " + startDateParam);
            }

            if (EndDate != null)
            {
                // Same day-month-year formatting as the start date, used for the upper bound.
                string endDateParam = "CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                
                customQuery.Replace("SET @EndDate = NULL", "SET @EndDate = " + endDateParam);
            }

            if (DepositId != null)
            {
                // Integer ids are inserted as their plain digits, for example DepositId 42 gives
                // "SET @DepositId = 42".
                customQuery.Replace("SET @DepositId = NULL", string.Format("SET @DepositId = {0}", DepositId));
            }
            
            if (DepositTypeId != null)
            {
                customQuery.Replace("SET @DepositTypeId = NULL", string.Format("SET @DepositTypeId = {0}", DepositTypeId));
            }

            if (HolderDepositId != null)
            {
                customQuery.Replace("SET @HolderDepositId = NULL", string.Format("SET @HolderDepositId = {0}", HolderDepositId));
            }

            if (HolderDepositTypeId != null)
            {
                customQuery.Replace("SET @HolderDepositTypeId = NULL", string.Format("SET @HolderDepositTypeId = {0}", HolderDepositTypeId));
            }

            if (ProductGroupId != null)
            {
                customQuery.Replace("SET @ProductGroupId = NULL", string.Format("SET @ProductGroupId = {0}", ProductGroupId));
            }

            if (ProductCategoryId != null)
            {
                customQuery.Replace("SET @ProductCategoryId = NULL", string.Format("SET @ProductCategoryId = {0}", ProductCategoryId));
            }

            if (CustomerId != null)
            {
                // Because CustomerId and SupplierId clear each other in their setters, at most one
                // of these two placeholders is ever filled.
                customQuery.Replace("SET @CustomerId = NULL", string.Format("SET @CustomerId = {0}", CustomerId));
            }

            if (SupplierId != null)
            {
                customQuery.Replace("SET @SupplierId = NULL", string.Format("SET @SupplierId = {0}", SupplierId));
            }

            if (CustomerDestinationId != null)
            {
                customQuery.Replace("SET @CustomerDestinationId = NULL", string.Format("SET @CustomerDestinationId = {0}", CustomerDestinationId));
            }

            if (SupplierPlantId != null)
            {
                customQuery.Replace("SET @SupplierPlantId = NULL", string.Format("SET @SupplierPlantId = {0}", SupplierPlantId));
            }

            // Maps the value type to the number the query expects: M3 to 0, KG to 1, PZ to 2,
            // Value to 3. Only one branch can match, and MQ matches none, so @ValueType then stays
            // NULL.
            if (ShippedValueType == ShippedValueType.M3)
            {
                customQuery.Replace("SET @ValueType = NULL", "SET @ValueType = 0");
            }
            if (ShippedValueType == ShippedValueType.KG)
            {
                customQuery.Replace("SET @ValueType = NULL", "SET @ValueType = 1");
            }
            if (ShippedValueType == ShippedValueType.PZ)
            {
                customQuery.Replace("SET @ValueType = NULL", "SET @ValueType = 2");
            }
            if (ShippedValueType == ShippedValueType.Value)
            {
                customQuery.Replace("SET @ValueType = NULL", "SET @ValueType = 3");
            }

            return customQuery.ToString();
        }
        /// <summary>
        /// Raising CanExecuteChanged makes bound buttons call the can-execute checks again. For
        /// export that means re-checking the template file and the filter validation each time this
        /// runs.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            BuildDataTableCommand.RaiseCanExecuteChanged();
            ExportCrystalCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Requires the base ShippedCrystal.rpt file to be present, even when another template
        /// might be selected. Only then does it run filter validation, which requires both dates.
        /// </summary>
        public override bool CanExportCrystal()
        {
            // Same folder and relative path that CrystalTemplates uses for its first,
            // unconditional entry.
            bool checkFile = ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\ShippedsReport\ShippedCrystal.rpt");

            if (!checkFile)
            {
                return false;
            } 

            return ValidateFilter();
        }

        /// <summary>
        /// GetCrystalTemplatePath supplies the chosen template's path. A null or empty path means
        /// nothing is opened. The viewer is picked by whether that path contains "PalletType".
        /// </summary>
        public override async void ExportCrystal()
        {
            try
            {
                var path = await GetCrystalTemplatePath();
                if (!string.IsNullOrEmpty(path))
                {
                    if (path.Contains("PalletType"))
                    {
                        // The pallet-type viewer takes only the customer and the date range. All
                        // other filters, grouping and value type are not passed to it.
                        var viewerViewModel = new PalletTypeShippedsReportCrystalViewerViewModel(path, CustomerId, StartDate, EndDate);
                        WindowsManager.OpenWindow(new CrystalViewerWindow(viewerViewModel)
                        {
                            SizeToContent = SizeToContent.Manual,
                            WindowStartupLocation = WindowStartupLocation.CenterScreen,
                            WindowState = WindowState.Maximized
                        }, "Views.MainWindow.Menu.Items.PalletTypeShippeds.Text");
                    }
                    else
                    {
                        // The argument order must match that viewer model's constructor. Every
                        // filter, plus grouping and value type, is passed as currently set on this
                        // view model.
                        var viewerViewModel = new ShippedReportCrystalViewerViewModel(path, StartDate, EndDate, ProductGroupId, ProductCategoryId, DepositId, DepositTypeId, HolderDepositId, HolderDepositTypeId, CustomerId, SupplierId, SupplierPlantId, CustomerDestinationId, GroupType, ShippedValueType);
                        // Opens maximized and centered. The string argument is passed as a
                        // resource key path, which differs from the pallet-type branch.
                        WindowsManager.OpenWindow(new CrystalViewerWindow(viewerViewModel)
                        {
                            SizeToContent = SizeToContent.Manual,
                            WindowStartupLocation = WindowStartupLocation.CenterScreen,
                            WindowState = WindowState.Maximized
                        }, "Views.MainWindow.Menu.Items.Shippeds.Text");
                    }
                }
            }
            catch (Exception)
            {
                // Any exception during path selection or window opening ends the method without a
                // message. Because the method is async void, the caller cannot observe the failure
                // either.
                return;
            }
        }

        /// <summary>
        /// Assigns the shipped-report validator on first use, then delegates to the base Validate,
        /// which presumably applies that validator to this view model.
        /// </summary>
        public override bool ValidateFilter()
        {
            if (Validator == null)
            {
                Validator = new ShippedReportValidator();
            }

            return base.Validate();
        }
        #endregion
    }

    #region VALIDATORS

    /// <summary>
    /// Validates against the base view model type and casts to ShippedReportViewModel inside each
    /// rule, so it is meant only for instances of that class.
    /// </summary>
    public class ShippedReportValidator : AbstractValidator<BaseDynaReportViewModel>
    {
        public ShippedReportValidator()
        {
            // Both dates are mandatory. WithName shows the localized From and To labels in the
            // validation messages instead of the property names.
            RuleFor(report => (report as ShippedReportViewModel).StartDate).NotNull().WithName(Resources.Entities_Default_Properties_From_Label);
            RuleFor(report => (report as ShippedReportViewModel).EndDate).NotNull().WithName(Resources.Entities_Default_Properties_To_Label);
        }
    }

    #endregion
}
