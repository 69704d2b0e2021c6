/*
 * Holds the filter choices for a report of semi-finished stock by production order row, and turns
 * them into report query text or a Crystal viewer. Lookup lists and the category list are loaded
 * from the database on first read and cached in fields. Some setters change other state: a deposit
 * type reloads the deposit list, a category id of 0 becomes null, and the decrease percentage is
 * clamped. GetCustomQuery rewrites the default SET lines of the query text with the current
 * values. CanExportCrystal checks that the template file exists and that the filter validates
 * before ExportCrystal opens the viewer with a snapshot of the same values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Components.Exporter;
using FluentValidation;
using Humanizer;
using ERP.Domain.Components;
using ERP.Core.DynaReports.ProductionOrderRowsStocksReport;
using ZetaLongPaths;

namespace ERP.Core.ViewModels.DynaReports
{
    /// <summary>
    /// View model for the semi-finished stock report by production order row; its filter properties
    /// are written into the report query text and passed to the Crystal viewer.
    /// </summary>
    public class SemiFinishedProductionOrderRowsStocksReportViewModel : BaseDynaReportViewModel
    {
        #region Fields

        private CustomersSearchListViewModel _customersSearchListViewModel;
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        /// <summary>
        /// Each combo dictionary stays null until its getter first runs, then holds id-to-label
        /// pairs; only the deposit list is replaced after that.
        /// </summary>
        private Dictionary<int, string> _depositTypeComboItems;
        private Dictionary<int, string> _depositComboItems;
        private Dictionary<int, string> _orderTypeComboItems;
        private Dictionary<int, string> _salesAgentsComboItems;
        private Dictionary<int, string> _commercialComboItems;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        /// <summary>
        /// Only the SelectAll setter writes this flag in this class, so checking categories one by
        /// one does not change it.
        /// </summary>
        private bool _selectAll;
        /// <summary>
        /// Null until ProductCategoryModels is first read; SelectAll, GetCustomQuery and
        /// ExportCrystal all read the same instances, so their IsChecked flags are shared.
        /// </summary>
        private ObservableCollection<ProductCategoryModel> _productCategoryModels;
        private bool _isMultipleProductCategorySelected;
        private int? _orderTypeId;
        private int? _customerId;
        private int? _productId;
        private int? _productCategoryId;
        private int? _productGroupId;
        private int? _depositTypeId;
        private int? _depositId;
        /// <summary>
        /// Management is on by default, so the validator passes until both flags are cleared.
        /// </summary>
        private bool _isManagement=true ;
        /// <summary>
        /// When null, GetCustomQuery writes today's date into the query, while ExportCrystal passes
        /// the null to the viewer as it is.
        /// </summary>
        private DateTime? _situationAtDate;
        private int? _productionOrderRowId;
        /// <summary>
        /// Starts false while management starts true; ChangeRadioButtonSelectedIndex always sets
        /// the two flags to opposite values.
        /// </summary>
        private bool _isFiscal;
        /// <summary>
        /// The setter keeps this between 0 and 100 inclusive.
        /// </summary>
        private decimal _decreasePercentage;
        private int? _commercialId;
        private int? _salesAgentId;
        private DelegateCommand _changeRadioButtonSelectedIndexCommand;

        #endregion Fields

        #region Properties

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // Built once with the base class Window and then reused, so the search keeps its
                // state between reads.
                if (_customersSearchListViewModel == null) _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                return _customersSearchListViewModel;
            }
        }
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null) _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                return _productionOrderRowsSearchListViewModel;
            }
        }

        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                // Takes undeleted items of the combo box described as "DepositTypes", with
                // "ComboBox" in the include list the call takes, and turns each item's
                // NameResourceKey into display text through App.Resources.
                if (_depositTypeComboItems == null)
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                        _depositTypeComboItems = comboBoxItemModel
                            .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes", new List<string>() { "ComboBox" })
                            .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Key, x => x.Value);
                return _depositTypeComboItems;
            }
        }

        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                // The first read lists every undeleted deposit, keyed by id with its description
                // as the label.
                if (_depositComboItems == null)
                    using (var model = new DepositModel())
                        _depositComboItems = model.GetEntities(x => !x.IsDeleted)
                                .Select(x => new { Key = x.Id, Value = x.Description })
                                .ToDictionary(x => x.Key, x => x.Value);

                return _depositComboItems;
            }

            // DepositTypeId uses this setter to replace the list, and the change notification lets
            // bound controls pick up the new items.
            set
            {
                _depositComboItems = value;
                NotifyPropertyChanged("DepositComboItems");
            }
        }
        public Dictionary<int, string> OrderTypeComboItems
        {
            get
            {
                // The order type configured as FoldingCartonBoxes is left out of the list.
                if (_orderTypeComboItems == null)
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // The excluded id is read from settings once, when the list is first
                        // built; a later change to the setting does not affect the cached list.
                        var foldingCartonBoxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");
                        _orderTypeComboItems = comboBoxItemModel
                                  .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrderTypes" && x.Id != foldingCartonBoxes, new List<string>() { "ComboBox" })
                                  .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                                  .ToDictionary(x => x.Key, x => x.Value);
                    }
                return _orderTypeComboItems;
            }
        }
        public Dictionary<int, string> SalesAgentsComboItems
        {
            get
            {
                // Labels join code and description, e.g. code "A1" and description "North" give
                // "A1 - North".
                if (_salesAgentsComboItems == null)
                    using (var model = new SalesAgentModel())
                        _salesAgentsComboItems = model.GetEntities(x => !x.IsDeleted)
                                .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                                .ToDictionary(x => x.Key, x => x.Value);

                return _salesAgentsComboItems;
            }
        }
        public Dictionary<int, string> CommercialComboItems
        {
            get
            {
                // Uses the same "Code - Description" label as the sales agents, built by
                // ToDictionary on the entities themselves.
                if (_commercialComboItems == null)
                    using (var model = new CommercialModel())
                        _commercialComboItems = model.GetEntities(x => !x.IsDeleted)
                                .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                return _commercialComboItems;
            }
        }

        /// <summary>
        /// Created on first read; product group and product searches are limited to the four
        /// semi-finished product types.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // These four type values are captured in locals and used by both filter
                    // expressions below.
                    var semiFinishedPieces = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.SemifinishedPieces;
                    var semiFinishedPrintedSheets = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.SemifinishedPrintedSheets;
                    var semiFinishedSheets = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.SemifinishedSheets;
                    var pairedSemiFinished = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.PairedSemifinished;
                    // The getter and setter pairs route the nested selection into this view
                    // model's group, category and product ids.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(value => ProductGroupId = value, () => ProductGroupId, value => ProductCategoryId = value,
                        () => ProductCategoryId, value => ProductId = value, () => ProductId);
                    // Both the group search and the product search get the same condition, so a
                    // group or product picked through them has one of the four semi-finished
                    // types.
                    _productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel
                        .DefaultWhereExpressions.Add(x =>x.ProductTypeId == semiFinishedPieces || x.ProductTypeId == semiFinishedPrintedSheets
                        || x.ProductTypeId == semiFinishedSheets || x.ProductTypeId == pairedSemiFinished);
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel
                        .DefaultWhereExpressions.Add(x => x.ProductTypeId == semiFinishedPieces || x.ProductTypeId == semiFinishedPrintedSheets
                        || x.ProductTypeId == semiFinishedSheets || x.ProductTypeId == pairedSemiFinished);
                    
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }
        /// <summary>
        /// Checks or unchecks every loaded product category; the setter reads
        /// ProductCategoryModels, so it may load them from the database.
        /// </summary>
        public bool SelectAll
        {
            get => _selectAll;

            set
            {
                _selectAll = value;

                if (value)
                {
                    // ToList takes a copy before setting IsChecked on each model; with no
                    // categories nothing is checked, but the flag is still stored and notified.
                    ProductCategoryModels.ToList().ForEach(s => s.IsChecked = true);
                }
                else
                {
                    ProductCategoryModels.ToList().ForEach(s => s.IsChecked = false);
                }
                NotifyPropertyChanged("SelectAll");
            }
        }
        public ObservableCollection<ProductCategoryModel> ProductCategoryModels
        {
            get
            {
                if (_productCategoryModels == null)
                {
                    // A new context is opened with the connection string currently selected in
                    // DatabaseContextManager and is disposed once the list is built.
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Filtering and ordering by code run in the database; ToList brings the
                        // rows into memory before each one is wrapped in a ProductCategoryModel,
                        // which keeps that constructor out of the LINQ to Entities query. The
                        // deferred Select is enumerated by the ObservableCollection constructor
                        // while the context is still open.
                        var productCategories = context.ProductCategories.Where(x => !x.IsDeleted).OrderBy(x => x.Code).ToList()
                            .Select(x => new ProductCategoryModel(x));
                        _productCategoryModels = new ObservableCollection<ProductCategoryModel>(productCategories);
                    }
                }
                return _productCategoryModels;
            }

            set
            {
                // A replaced list is not rechecked against SelectAll, so checked flags come only
                // from the new models.
                _productCategoryModels = value;
                NotifyPropertyChanged("ProductCategoryModels");
            }
        }
        public bool IsMultipleProductCategorySelected
        {
            get => _isMultipleProductCategorySelected;
            set
            {
                // Only stored and notified here; GetCustomQuery and ExportCrystal use the checked
                // categories whatever this flag holds.
                _isMultipleProductCategorySelected = value;
                NotifyPropertyChanged("IsMultipleProductCategorySelected");
            }
        }


        /// <summary>
        /// In the query this id appears only as the IsSheetOrder flag from _getIsSheetOrderParam,
        /// while ExportCrystal passes the raw id to the viewer.
        /// </summary>
        public int? OrderTypeId
        {
            get => _orderTypeId;
            set
            {
                _orderTypeId = value;
                NotifyPropertyChanged("OrderTypeId");
            }
        }

        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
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
        /// The nested group and category selector reads this property back through its getter, so
        /// after it writes 0 it sees null.
        /// </summary>
        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                // A category id of 0 is stored as null, so it reaches the query as NULL rather
                // than as a filter on id 0.
                _productCategoryId = value == 0 ? null : value;
                NotifyPropertyChanged("ProductCategoryId");
            }
        }

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
            }
        }

        public int? DepositTypeId
        {
            get => _depositTypeId;
            set
            {
                // Changing the deposit type reloads the deposit list: all undeleted deposits when
                // cleared, otherwise only those of that type.
                _depositTypeId = value;

                // A new DepositModel is used for each change. Assigning through DepositComboItems
                // raises that list's notification before the one for DepositTypeId.
                using (var depositModel = new DepositModel())
                    if (!value.HasValue)
                        DepositComboItems = depositModel.GetEntities(x => !x.IsDeleted)
                                .Select(x => new { Key = x.Id, Value = x.Description })
                                .ToDictionary(x => x.Key, x => x.Value);
                    else
                        DepositComboItems = depositModel.GetEntities(x => !x.IsDeleted && x.DepositTypeId == value)
                                    .Select(x => new { Key = x.Id, Value = x.Description })
                                    .ToDictionary(x => x.Key, x => x.Value);
                NotifyPropertyChanged("DepositTypeId");
            }
        }

        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
                NotifyPropertyChanged("DepositId");
            }
        }

        /// <summary>
        /// A query value only when set; otherwise GetCustomQuery falls back to today.
        /// </summary>
        public DateTime? SituationAtDate
        {
            get => _situationAtDate;
            set
            {
                _situationAtDate = value;
                NotifyPropertyChanged("SituationAtDate");
            }
        }
        public int? ProductionOrderRowId
        {
            get => _productionOrderRowId;
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }
        /// <summary>
        /// Written into the query as 1 or 0 and passed to the viewer as a bool.
        /// </summary>
        public bool IsFiscal
        {
            get => _isFiscal;
            set
            {
                _isFiscal = value;
                NotifyPropertyChanged("IsFiscal");
            }
        }
        public bool IsManagement
        {
            get => _isManagement;
            set
            {
                _isManagement = value;
                NotifyPropertyChanged("IsManagement");
            }
        }
        /// <summary>
        /// Clamped to 0..100; an out-of-range value is stored first, then overwritten by the
        /// recursive set, which raises the change notification twice.
        /// </summary>
        public decimal DecreasePercentage
        {
            get => _decreasePercentage;
            set
            {
                // Worked case: setting 150 first stores 150, then the nested set stores 100;
                // setting -5 ends at 0; setting 40 is stored once and notified once.
                _decreasePercentage = value;
                if (value < 0)
                    DecreasePercentage = 0;
                else if (value > 100)
                    DecreasePercentage = 100;
                NotifyPropertyChanged("DecreasePercentage");
            }
        }
        public int? CommercialId
        {
            get => _commercialId;
            set
            {
                _commercialId = value;
                NotifyPropertyChanged("CommercialId");
            }
        }
        public int? SalesAgentId
        {
            get => _salesAgentId;
            set
            {
                _salesAgentId = value;
                NotifyPropertyChanged("SalesAgentId");
            }
        }

        public DelegateCommand ChangeRadioButtonSelectedIndexCommand
        {
            get
            {
                // On first read the new command is stored and returned in the same statement.
                if (_changeRadioButtonSelectedIndexCommand==null)
                    return _changeRadioButtonSelectedIndexCommand = new DelegateCommand(param => ChangeRadioButtonSelectedIndex(param));

                return _changeRadioButtonSelectedIndexCommand;
            }
        }
        /// <summary>
        /// Index "0" selects management records and "1" fiscal ones; any other value leaves both
        /// flags as they are.
        /// </summary>
        void ChangeRadioButtonSelectedIndex(object param)
        {
            // The parameter is compared as text, so the string "0" and the integer 0 both select
            // management.
            if (param.ToString() == "0")
            {
                IsManagement = true;
                IsFiscal = false;
            }
            if (param.ToString() == "1")
            {
                IsManagement = false;
                IsFiscal = true;
            }
        }
        #endregion
        /// <summary>
        /// Only the report name goes to the base class; all lookups are loaded on demand by the
        /// property getters.
        /// </summary>
        public SemiFinishedProductionOrderRowsStocksReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        public override string GetCustomQuery(string query)
        {
            // The date is written as dd-MM-yyyy for SQL style 105; with no date chosen, today is
            // used instead, e.g. 5 March 2024 becomes '05-03-2024'.
            query = query.Replace("SET @AtDate = NULL", "SET @AtDate = CONVERT(datetime, '" + (SituationAtDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");

            // A category id set to 0 has already become null in the setter, so it gives NULL here.
            query = query.Replace("SET @ProductCategoryId = NULL", "SET @ProductCategoryId = " + (ProductCategoryId?.ToString() ?? "NULL"));
            query = query.Replace("SET @ProductGroupId = NULL", "SET @ProductGroupId = " + (ProductGroupId?.ToString() ?? "NULL"));
            query = query.Replace("SET @ProductId = NULL", "SET @ProductId = " + (ProductId?.ToString() ?? "NULL"));
            // With the fiscal radio selected this writes "SET @IsFiscal = 1", and the next line
            // writes "SET @IsManagement = 0".
            query = query.Replace("SET @IsFiscal = 0", string.Format("SET @IsFiscal = {0}", IsFiscal ? 1 : 0));
            query = query.Replace("SET @IsManagement = 1", string.Format("SET @IsManagement = {0}", IsManagement ? 1 : 0));
            query = query.Replace("SET @ProductionOrderRowId = NULL", "SET @ProductionOrderRowId = " + (ProductionOrderRowId?.ToString() ?? "NULL"));
            query = query.Replace("SET @CustomerId = NULL", "SET @CustomerId = " + (CustomerId?.ToString() ?? "NULL"));
            // Only the deposit type is written here; DepositId follows a few lines below as a
            // separate parameter.
            query = query.Replace("SET @DepositTypeId = NULL", "SET @DepositTypeId = " + (DepositTypeId?.ToString() ?? "NULL"));
            // The decimal is culture-formatted, so a comma separator is turned into a dot for SQL,
            // e.g. "12,5" becomes 12.5.
            query = query.Replace("SET @DecreasePercentage = 0", "SET @DecreasePercentage = " + ((DecreasePercentage.ToString().Replace(",", "."))  ?? "0"));
            query = query.Replace("SET @DepositId = NULL", "SET @DepositId = " + (DepositId?.ToString() ?? "NULL"));
            // The order type is reduced to a flag: null leaves the filter off, the sheets order
            // type gives 1, any other type gives 0.
            query = query.Replace("SET @IsSheetOrder = NULL", "SET @IsSheetOrder = " + (_getIsSheetOrderParam(OrderTypeId)?.ToString() ?? "NULL"));
            query = query.Replace("SET @CommercialId = NULL", "SET @CommercialId = " + (CommercialId?.ToString() ?? "NULL"));
            query = query.Replace("SET @SalesAgentId = NULL", "SET @SalesAgentId = " + (SalesAgentId?.ToString() ?? "NULL"));

            // The category insert is only uncommented when at least one category is checked; with
            // none, the table variable stays empty.
            if (ProductCategoryModels.Where(x => x.IsChecked).Any())
            {
                // Builds a VALUES list of one-column rows, e.g. ids 3 and 7 give "(3), (7)".
                var productCategories = string.Join(", ", ProductCategoryModels.Where(x => x.IsChecked).Select(x => $"({x.Entity.Id})"));
                // The target is a commented-out insert with an empty VALUES list; replacing it
                // removes the "--" marker and supplies the ids, so the insert runs in the query.
                query = query.Replace($"--INSERT @ProductCategories(Id) VALUES ()", "INSERT @ProductCategories(Id) VALUES " + productCategories);
            }


            // Lines that matched nothing stay as they were, so the query runs with their default
            // values.
            return query;
        }
        /// <summary>
        /// Null means no order type filter; only OrderModel.SheetsOrderId maps to 1.
        /// </summary>
        private int? _getIsSheetOrderParam(int? orderTypeId)
        {
            // Null leaves the flag off, so orders of every type are included.
            if (orderTypeId == null) return null;

            // Worked case: an order type equal to OrderModel.SheetsOrderId gives 1, and any other
            // non-null id, such as another order type from the combo, gives 0.
            if (orderTypeId == OrderModel.SheetsOrderId)
                return 1;
            else return 0;
        }

        /// <summary>
        /// Crystal export is offered only if the template file exists at the client templates path
        /// and the filter passes validation.
        /// </summary>
        public override bool CanExportCrystal()
        {

            // The template sits in a fixed subfolder and file name under the client Crystal
            // templates path.
            var crystalFilePath = DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\ProductionOrderRowsStocksReport\SemiFinishedProductionOrderRowsStocksCrystal.rpt";

            // ZlpIOHelper checks the path, which is built by plain string concatenation onto the
            // templates folder.
            if (!ZlpIOHelper.FileExists(crystalFilePath))
            {
                // A missing template disables export before the validator is ever created.
                return false;
            }
            // The file check comes first, so validation runs only when the template is present.
            return ValidateFilter();
        }

        /// <summary>
        /// Passes the current filters, including the ids of checked categories, to the viewer and
        /// opens it maximized.
        /// </summary>
        public override async void ExportCrystal()
        {
            // The viewer gets the values at this moment, including a fresh list of checked
            // category ids; later filter changes do not reach an open viewer.
            var viewModel = new SemiFinishedProductionOrderRowsStocksReportCrystalViewerViewModel(
                SituationAtDate,
                ProductCategoryId,
                OrderTypeId,
                ProductGroupId,
                ProductId,
                IsFiscal,
                IsManagement,
                ProductionOrderRowId,
                useSalesOrderRowPrice: true,CustomerId,DepositId,DepositTypeId,DecreasePercentage,
                ProductCategoryModels.Where(x => x.IsChecked).Select(x => x.Entity.Id).ToList(), CommercialId, SalesAgentId);

            // The viewer opens maximized and centered, with size not taken from its content.
            var window =
                  new CrystalViewerWindow(viewModel)
                  {
                      SizeToContent = SizeToContent.Manual,
                      WindowStartupLocation = WindowStartupLocation.CenterScreen,
                      WindowState = WindowState.Maximized
                  };


            // The window is handed to WindowsManager together with a resource key string for the
            // menu item.
            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.SemiFinishedProductionOrderRowsStocks.Text");


        }

        /// <summary>
        /// The validator is created on first use and then reused.
        /// </summary>
        public override bool ValidateFilter()
        {
            // The validator is created lazily, so a view model that never validates never builds
            // one.
            if (Validator == null)
            {
                Validator = new SemiFinishedProductionOrderRowsStocksReportValidator();
            }
            // Validate from the base class runs the validator stored in Validator against the
            // current filter values.
            return Validate();
        }
    }
}
