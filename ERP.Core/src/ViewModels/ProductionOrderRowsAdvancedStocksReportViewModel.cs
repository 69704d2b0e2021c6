/*
 * Builds a stock report of production order rows and exports it. Filter properties bound to the
 * view hold the user's choices. Combo dictionaries and search-list view models are loaded lazily,
 * on first read. CreateReport turns the filters into predicates on the calling thread. A
 * background task then queries the rows with its own database context and builds
 * ProductionOrderRowModel rows, either one summary row per order row or a header, transaction and
 * balance group per order row. When the task ends, the finished collection goes to
 * ProductionOrderRowModels, a dynamic list bound to this view model is created on the dispatcher,
 * and the export commands are re-queried.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.ProductionOrderRowsAdvancedStocksReport;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ProductionOrderRowsReports.DynamicLists;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ZetaLongPaths;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Members used here but not declared, such as Window, DbContext, DynamicList, StartReport,
    /// StopReport and the export commands, are inherited from the base report view model, which
    /// this class specialises for ProductionOrderRowModel rows over ProductionOrderRow entities.
    /// </summary>
    public class ProductionOrderRowsAdvancedStocksReportViewModel : BaseReportViewModel<ProductionOrderRowModel,ProductionOrderRow>
    {
        #region Internal ViewModels

        /// <summary>
        /// Backing field for the product search list; it stays null until the property is first
        /// read.
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Built on first read with the current Window as owner and kept after that, so
                    // a later change of Window does not reach this instance.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }

                return _productsSearchListViewModel;
            }
        }

        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Same lazy pattern as the product list: one instance per report view model,
                    // given the Window value seen at first read.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
        }

        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    // Created on first read rather than in the constructor, like the other search
                    // lists.
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                }

                return _productionOrderRowsSearchListViewModel;
            }
        }
        #endregion

        #region Comboboxes 

        /// <summary>
        /// Holds the export formats offered in the combo; it is built once, on first read, and
        /// never rebuilt.
        /// </summary>
        private ObservableCollection<IGenericFormatExporter<ProductionOrderRow>> _availableFormatExporters;
        public ObservableCollection<IGenericFormatExporter<ProductionOrderRow>> AvailableFormatExporters
        {
            get
            {
                if (_availableFormatExporters == null)
                {
                    // The add order decides the default format, because SelectedFormatExporter
                    // takes First when nothing is selected.
                    _availableFormatExporters= new ObservableCollection<IGenericFormatExporter<ProductionOrderRow>>();
                    _availableFormatExporters.Add(new XlsExporter<ProductionOrderRow>());
                    _availableFormatExporters.Add(new PdfExporter<ProductionOrderRow>());
                }

                return _availableFormatExporters;
            }
        }


        private Dictionary<int, string> _depositTypeComboItems;
        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                if (_depositTypeComboItems == null)
                {
                    // The model is created only for this read and disposed when the using block
                    // ends; the dictionary keeps only ids and display strings.
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Combo lists are loaded once, on first access, and keyed by item id.
                        // Display names come from the resource keys.
                        var items = comboBoxItemModel.GetEntities(x => x.IsDeleted == false &&
                                                                           x.ComboBox.Description == "DepositTypes", new List<string> { "ComboBox" });

                        // ToDictionary throws ArgumentException if two items share an Id. The
                        // cached dictionary has no setter and is not reloaded, so deposit types
                        // added later appear only in a new view model.
                        _depositTypeComboItems = items.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, null, null) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositTypeComboItems;
            }
        }

        /// <summary>
        /// Unlike the other combo caches this one has a setter, because DepositTypeId replaces the
        /// whole dictionary whenever the deposit type is set.
        /// </summary>
        private Dictionary<int, string> _depositComboItems;
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    using (var depositModel = new DepositModel())
                    {
                        var items =
                            depositModel.GetEntities(x => !x.IsDeleted);
                        // Deposits are shown by Description alone; two deposits with the same text
                        // stay separate keys but look alike in the combo.
                        _depositComboItems = items.Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositComboItems;
            }
            set
            {
                // Replacing the dictionary and notifying is what refreshes the bound combo, since
                // a Dictionary raises no change events of its own.
                _depositComboItems = value;
                NotifyPropertyChanged(nameof(DepositComboItems));
            }
        }

        private Dictionary<int, string> _productCategoryComboItems;
        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems == null)
                {
                    using (var productCategoryModel = new ProductCategoryModel())
                    {
                        var productCategoriesModel = productCategoryModel.GetEntities(x => !x.IsDeleted);
                        // The display text joins code and description, for example code "10" and
                        // description "Cartons" give "10 - Cartons".
                        _productCategoryComboItems = productCategoriesModel.Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _productCategoryComboItems;
            }
        }

        private Dictionary<int, string> _productGroupComboItems;
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (var productGroupModel = new ProductGroupModel())
                    {
                        var items = productGroupModel.GetEntities(x => !x.IsDeleted);
                        // Lists all non-deleted groups, without the finished goods restriction
                        // that the group picker below applies to its own list.
                        _productGroupComboItems = items.Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _productGroupComboItems;
            }
        }

        private Dictionary<int, string> _orderTypeComboItems;

        public Dictionary<int, string> OrderTypeComboItems
        {
            get
            {
                if (_orderTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Folding carton boxes are left out of the list. The report already covers
                        // them when boxes is chosen, because CreateReport widens that choice to
                        // both types.
                        int foldingCarton = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");
                        // Items are kept only when they are not deleted, belong to the OrderTypes
                        // combo and are not the folding carton item.
                        var items = comboBoxItemModel.GetEntities(
                            x =>
                                x.IsDeleted == false &&
                                x.ComboBox.Description == "OrderTypes" &&
                                x.Id != foldingCarton, new List<string> { "ComboBox" });

                        _orderTypeComboItems = items.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, null, null) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _orderTypeComboItems;
            }
        }

        private Dictionary<int, string> _productionOrderRowsStocksValueTypeComboItems;
        public Dictionary<int, string> ProductionOrderRowsStocksValueTypeComboItems
        {
            get
            {
                if (_productionOrderRowsStocksValueTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // nameof(ComboBox) yields the text "ComboBox", so this include list
                        // matches the literal one used by the other combo loaders.
                        var items = comboBoxItemModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "ProductionOrderRowsStocksValueTypes", new List<string>() { $"{nameof(ComboBox)}" });

                        // Keys are combo item ids; the key picked by the user is stored in
                        // ProductionOrderRowsStocksValueTypeId.
                        _productionOrderRowsStocksValueTypeComboItems = items.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, null, null) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _productionOrderRowsStocksValueTypeComboItems;
            }
        }

        /// <summary>
        /// Holds the sales order row price value type id read from settings in the constructor;
        /// ExportCrystal compares the selected value type with it.
        /// </summary>
        public int ValueTypeSalesOrderRowPrice;
        private int? _productionOrderRowsStocksValueTypeId;
        /// <summary>
        /// Within this class only ExportCrystal reads this value; CreateReport and the PDF and
        /// Excel exports do not use it.
        /// </summary>
        public int? ProductionOrderRowsStocksValueTypeId
        {
            get => _productionOrderRowsStocksValueTypeId;
            set
            {
                _productionOrderRowsStocksValueTypeId = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowsStocksValueTypeId));
            }
        }
        #endregion


        #region Group And Filters

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                // The picker reads and writes the three ids through the delegates passed below.
                // Its selection and this view model's ProductGroupId, ProductCategoryId and
                // ProductId are therefore the same values, and GetValueOrDefault hands the picker
                // 0 for a null id.
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // Only the group can be picked here. Category and product are read-only in
                    // this picker.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => ProductGroupId = value,
                        () => ProductGroupId.GetValueOrDefault(),
                        value => ProductCategoryId = value,
                        () => ProductCategoryId.GetValueOrDefault(),
                        value => ProductId = value,
                        () => ProductId.GetValueOrDefault(),
                        productGroupEnabled: true,
                        productCategoryEnabled: false,
                        productEnabled: false);

                    // Only groups of finished goods are offered. The where expression must be
                    // added before BuildList so that the first list already applies it.
                    int finishedGoodId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;
                    // The captured local holds the finished good id, so the expression compares
                    // ProductTypeId with a fixed value.
                    _productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.DefaultWhereExpressions
                        .Add(x => x.ProductTypeId == finishedGoodId);

                    _productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.BuildList();
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Category list used for multi-category selection; each ProductCategoryModel carries the
        /// IsChecked state that CreateReport reads.
        /// </summary>
        private ObservableCollection<ProductCategoryModel> _productCategoryModels;
        public ObservableCollection<ProductCategoryModel> ProductCategoryModels
        {
            get
            {
                if (_productCategoryModels == null)
                {
                    using (var erpDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // ToList runs the query before Select, so the ProductCategoryModel
                        // constructor runs in memory instead of being translated to SQL;
                        // categories arrive ordered by Code.
                        var productCategoryModels = new ObservableCollection<ProductCategoryModel>(
                            erpDbContext
                                .ProductCategories
                                .Where(x => !x.IsDeleted)
                                .OrderBy(x => x.Code)
                                .ToList()
                                .Select(x => new ProductCategoryModel(x)));

                        _productCategoryModels = productCategoryModels;

                    }
                }

                return _productCategoryModels;
            }
            set
            {
                // A new collection brings its own IsChecked states, and CreateReport reads
                // whichever collection is current when it runs.
                _productCategoryModels = value;
                NotifyPropertyChanged(nameof(ProductCategoryModels));
            }
        }

        /// <summary>
        /// Switches CreateReport between the checked categories in ProductCategoryModels and the
        /// single ProductCategoryId.
        /// </summary>
        private bool _isMultipleProductCategorySelected;
        public bool IsMultipleProductCategorySelected
        {
            get { return _isMultipleProductCategorySelected; }
            set
            {
                _isMultipleProductCategorySelected = value;
                NotifyPropertyChanged(nameof(IsMultipleProductCategorySelected));
            }
        }

        private int _isManagementNotManaged;
        /// <summary>
        /// Backing field for the exporter picked in the combo; it is null until first read or first
        /// set.
        /// </summary>
        private IGenericFormatExporter<ProductionOrderRow> _selectedFormatExporter;
        public IGenericFormatExporter<ProductionOrderRow> SelectedFormatExporter
        {
            get
            {
                if (_selectedFormatExporter == null)
                {
                    // Defaults to the first exporter added, which is the Excel one.
                    _selectedFormatExporter = AvailableFormatExporters.First();
                }

                return _selectedFormatExporter;
            }
            set
            {
                _selectedFormatExporter = value;
                NotifyPropertyChanged(nameof(SelectedFormatExporter));
            }
        }

        /// <summary>
        /// Selected order type; null adds no order type condition to the report query.
        /// </summary>
        private int? _orderTypeId;
        public int? OrderTypeId
        {
            get
            {
                return _orderTypeId;
            }
            set
            {
                _orderTypeId = value;
                NotifyPropertyChanged(nameof(OrderTypeId));
            }
        }

        private bool _selectAll;
        /// <summary>
        /// Reading ProductCategoryModels here loads the categories if they are not loaded yet, so
        /// setting SelectAll can trigger a database read.
        /// </summary>
        public bool SelectAll
        {
            get => _selectAll;
            set
            {
                _selectAll = value;
                if (value)
                {
                    // ToList takes a snapshot, so every loaded category is set to the same checked
                    // state.
                    ProductCategoryModels.ToList().ForEach(s => s.IsChecked = true);
                }
                else
                {
                    // Unchecking clears every loaded category, so a report in multi-category mode
                    // then adds no category filter.
                    ProductCategoryModels.ToList().ForEach(s => s.IsChecked = false);
                }

                NotifyPropertyChanged(nameof(SelectAll));
            }
        }

        private int? _customerId;
        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        private int? _productId;
        /// <summary>
        /// Besides filtering the query, CreateReport copies this id onto StocksReportProductId of
        /// the header, balance and summary row models.
        /// </summary>
        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        private int? _productCategoryId;
        /// <summary>
        /// Copied to StocksReportProductCategoryId on each header, balance and summary row model
        /// even in multi-category mode, where the query ignores it.
        /// </summary>
        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        private int? _productGroupId;
        /// <summary>
        /// Also written by the group picker through the setter delegate given to it, which raises
        /// the same notification.
        /// </summary>
        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        private int? _depositTypeId;
        /// <summary>
        /// The deposit list is reloaded on every set, even when the value does not change;
        /// DepositId keeps its value.
        /// </summary>
        public int? DepositTypeId
        {
            get { return _depositTypeId; }
            set
            {
                _depositTypeId = value;
                // Changing the deposit type reloads the deposit list: only deposits of that type,
                // or all non-deleted deposits when the type is null.
                using (DepositModel depositModel = new DepositModel())
                {
                    if (value == null)
                    {
                        // Both branches build Id-to-Description dictionaries and assign them
                        // through the DepositComboItems setter, which notifies before
                        // DepositTypeId does.
                        DepositComboItems = depositModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new {Key = x.Id, Value = x.Description})
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                    else
                    {
                        // For a type id such as 3, only non-deleted deposits with DepositTypeId 3
                        // are listed.
                        DepositComboItems = depositModel.GetEntities(x => !x.IsDeleted && x.DepositTypeId == value)
                            .Select(x => new { Key = x.Id, Value = x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                NotifyPropertyChanged(nameof(DepositTypeId));
            }
        }

        private int? _depositId;
        /// <summary>
        /// Not part of the SQL filter. CreateReport sets a non-zero value on the row models and
        /// passes it to the quantity loaders, and ExportPdf looks up the deposit by it.
        /// </summary>
        public int? DepositId
        {
            get { return _depositId; }
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        private DateTime? _situationFromDate;
        /// <summary>
        /// Neither date enters the query predicates; they are copied onto each row model and given
        /// to the PDF and Crystal exports.
        /// </summary>
        public DateTime? SituationFromDate
        {
            get { return _situationFromDate; }
            set
            {
                _situationFromDate = value;
                NotifyPropertyChanged(nameof(SituationFromDate));
            }
        }

        private DateTime? _situationAtDate;
        public DateTime? SituationAtDate
        {
            get { return _situationAtDate; }
            set
            {
                _situationAtDate = value;
                NotifyPropertyChanged(nameof(SituationAtDate));
            }
        }

        /// <summary>
        /// Starts at 0, so by default the decreased value equals the current value: 200 - 200 * 0 /
        /// 100 = 200.
        /// </summary>
        private decimal? _decreasePercentage = 0;
        public decimal? DecreasePercentage
        {
            get { return _decreasePercentage; }
            set
            {
                // The value is clamped to the range 0..100 by assigning it again through the
                // property. For example, -5 is stored, then the setter runs again with 0. The
                // inner call notifies, and the outer call notifies once more with the clamped
                // value already in place.
                int maxDecrease = 100;
                _decreasePercentage = value;

                // A null value fails both comparisons, so null is stored and kept.
                if (value < 0)
                {
                    DecreasePercentage = 0;
                }
                else if (value > maxDecrease)
                {
                    DecreasePercentage = maxDecrease;
                }

                NotifyPropertyChanged(nameof(DecreasePercentage));
            }
        }

        private bool _shouldSeeDetails;
        /// <summary>
        /// Chooses between the detail grouping and one summary row per order row; CreateReport
        /// reads it on the background task while the rows are built.
        /// </summary>
        public bool ShouldSeeDetails
        {
            get { return _shouldSeeDetails; }
            set
            {
                _shouldSeeDetails = value;
                NotifyPropertyChanged(nameof(ShouldSeeDetails));
            }
        }

        /// <summary>
        /// Starts on, so by default only jobs with stock are shown.
        /// </summary>
        private bool _shouldSeeOnlyJobsOnStock = true;
        public bool ShouldSeeOnlyJobsOnStock
        {
            get { return _shouldSeeOnlyJobsOnStock; }
            set
            {
                _shouldSeeOnlyJobsOnStock = value;
                NotifyPropertyChanged(nameof(ShouldSeeOnlyJobsOnStock));
            }
        }

        private int? _productionOrderRowId;
        /// <summary>
        /// Narrows the query to a single order row by its Id; the value is also passed to the
        /// Crystal viewer.
        /// </summary>
        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }

        private bool _isFiscal;
        /// <summary>
        /// Set together with IsManagement by ChangeRadioButtonSelectedIndex. CreateReport copies it
        /// onto each row model, but the quantity loaders receive only IsManagement.
        /// </summary>
        public bool IsFiscal
        {
            get { return _isFiscal; }
            set
            {
                _isFiscal = value;
                NotifyPropertyChanged(nameof(IsFiscal));
            }
        }

        /// <summary>
        /// Starts in management mode, matching option "0".
        /// </summary>
        private bool _isManagement=true;
        /// <summary>
        /// Goes to every LoadLoadedQuantity and LoadUnloadedQuantity call in CreateReport, as well
        /// as onto each row model.
        /// </summary>
        public bool IsManagement
        {
            get { return _isManagement; }
            set
            {
                _isManagement = value;
                NotifyPropertyChanged(nameof(IsManagement));
            }
        }
        #endregion

        #region Commands
        private DelegateCommand _openOrderCommand;
        public DelegateCommand OpenOrderCommand
        {
            get
            {
                if (_openOrderCommand == null)
                {
                    // The parameter is cast to ProductionOrderRowModel, so a parameter of another
                    // type throws InvalidCastException; null passes the cast but fails in
                    // OpenOrder when Entity is read.
                    _openOrderCommand = new DelegateCommand((param) => OpenOrder((ProductionOrderRowModel)param));
                }

                return _openOrderCommand;
            }
        }

        private DelegateCommand _changeRadioButtonSelectedIndexCommand;
        public DelegateCommand ChangeRadioButtonSelectedIndexCommand
        {
            get
            {
                if (_changeRadioButtonSelectedIndexCommand == null)
                {
                    // CanExecute always returns true, so the radio command is never disabled.
                    _changeRadioButtonSelectedIndexCommand = new DelegateCommand((param) =>
                        ChangeRadioButtonSelectedIndex(param),
                        (param) => CanChangeRadioButtonSelectedIndex());
                }

                return _changeRadioButtonSelectedIndexCommand;
            }
        }

        private DelegateCommand _createReportCommand;
        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand == null)
                {
                    // CanExecute defers to CanCreateReport. ChangeRadioButtonSelectedIndex and
                    // OnValidationTickElapsed raise CanExecuteChanged so that the bound button is
                    // refreshed.
                    _createReportCommand = new DelegateCommand((param) => CreateReport(),
                        (param) => CanCreateReport());
                }

                return _createReportCommand;
            }
        }
        #endregion

        /// <summary>
        /// The setting ids are read once here, so changes to those settings after construction are
        /// not seen by this instance.
        /// </summary>
        public ProductionOrderRowsAdvancedStocksReportViewModel()
        {
            // Both the stored comparison value and the default selection come from the same
            // setting, so the sales order row price value type starts out selected.
            ValueTypeSalesOrderRowPrice = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:SalesOrderRowPrice");
            _productionOrderRowsStocksValueTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:SalesOrderRowPrice");
            _isManagementNotManaged = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeIsManagement:NotManaged");
            using (new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // FirstOrDefault leaves CustomTableApplicationFunctionality null when no
                // functionality record has this control name.
                CustomTableApplicationFunctionality = DbContext.TablesApplicationFunctionalities.Where(x => x.UserControlFullName == "ERP.UserControls.ProductionOrderRowsReports.Filters.ProductionOrderRowsAdvancedStocksReportFilter").FirstOrDefault();
            }
        }

        private ObservableCollection<ProductionOrderRowModel> _productionOrderRowModels;
        /// <summary>
        /// Null until the first report completes; CanExportExcel checks for that null.
        /// </summary>
        public ObservableCollection<ProductionOrderRowModel> ProductionOrderRowModels
        {
            get { return _productionOrderRowModels; }
            set
            {
                _productionOrderRowModels = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowModels));
            }
        }

        private bool CanChangeRadioButtonSelectedIndex()
        {
            return true;
        }

        /// <summary>
        /// The parameter "0" selects management and "1" selects fiscal. Any other value leaves both
        /// flags as they were.
        /// </summary>
        private void ChangeRadioButtonSelectedIndex(object param)
        {
            // param must not be null, because ToString is called on it; any value that prints as
            // "0" or "1", such as the int 1, selects a mode.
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

            // CanCreateReport depends on these flags, so the button state is refreshed here.
            CreateReportCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// At least one of fiscal or management must be set for a report to be built.
        /// </summary>
        public override bool CanCreateReport()
        {
            // Example: with IsManagement and IsFiscal both false the result is false, whatever the
            // base check returns.
            return base.CanCreateReport() &&
                  (IsFiscal || IsManagement);
        }

        public override void CreateReport()
        {
            // Clearing DynamicList removes the previous result while the new one is built; it is
            // created again only when the task succeeds.
            DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;
            // StartReport runs before the predicates are built; StopReport is called at the end of
            // the task or in the fault continuation.
            StartReport();

            // Each predicate becomes a separate Where on the query, so a row is kept only when all
            // of them hold.
            var predicates = new List<Expression<Func<ProductionOrderRow, bool>>>();

            // Rows of a deleted order are excluded, as well as rows deleted on their own.
            predicates.Add(x => !x.IsDeleted && !x.Order.IsDeleted);

            // Folding carton boxes and boxes count as one order type. Picking either one matches
            // orders of both types. Any other type matches only itself.
            if (OrderTypeId.HasValue)
            {
                var foldingCarton = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");
                var boxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:Boxes");
                if (OrderTypeId == foldingCarton || OrderTypeId == boxes)
                {
                    // foldingCarton and boxes are locals, so their values are fixed here. Picking
                    // boxes gives TypeId == foldingCarton || TypeId == boxes.
                    predicates.Add(x => x.Order.TypeId == foldingCarton || x.Order.TypeId == boxes);
                }
                else
                {
                    // These lambdas capture the view model, not a copy of the value. The filter
                    // values are read when the query runs on the background task.
                    predicates.Add(x => x.Order.TypeId == OrderTypeId);
                }
            }

            if (!CustomerId.IsNullOrZero())
            {
                // A zero id is treated like null, so it never adds a filter. The same holds for
                // the other IsNullOrZero checks.
                predicates.Add(x => x.Order.CustomerId == CustomerId);
            }

            if (!ProductId.IsNullOrZero())
            {
                predicates.Add(x => x.ProductId == ProductId);
            }

            if (!ProductGroupId.IsNullOrZero())
            {
                predicates.Add(x => x.Product.ProductGroupId == ProductGroupId);
            }

            // In multi-category mode the single ProductCategoryId is ignored. If no category is
            // checked, no category filter is added at all.
            if (IsMultipleProductCategorySelected)
            {
                // The checked ids are collected now, on the calling thread, so checkbox changes
                // made while the task runs do not affect this report.
                var productCategoryIds =
                    ProductCategoryModels.Where(x => x.IsChecked)
                        .Select(y => y.Entity.Id).ToList();
                // Products whose ProductCategoryId is null never match the id list.
                if (productCategoryIds.Count > 0)
                {
                    // The captured id list becomes an IN condition in the generated SQL.
                    predicates.Add(x => productCategoryIds.Contains(x.Product.ProductCategoryId.Value));
                }
            }
            else
            {
                if (!ProductCategoryId.IsNullOrZero())
                {
                    predicates.Add(x => x.Product.ProductCategoryId == ProductCategoryId);
                }
            }

            if (!ProductionOrderRowId.IsNullOrZero())
            {
                predicates.Add(x => x.Id == ProductionOrderRowId);
            }

            // Created here but filled only inside the task.
            var productionOrderRowModels = new ObservableCollection<ProductionOrderRowModel>();
           
            // The query and the per-row stock loading run off the UI thread. Controls and the
            // cursor are touched only inside the Dispatcher.Invoke below.
            Task.Run(() =>
            {
                // Divisor for DecreasePercentage, which the property keeps in the range 0..100.
                int maxDecrease = 100;
                // This uses its own context, because the task runs on another thread and must not
                // share the view model's DbContext.
                using (var erpDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The third path loads Product and its ProductGroup, so each row arrives with
                    // its order, product and group from one query.
                    var includes = new List<string>
                    {
                        $"{nameof(ProductionOrderRow.Order)}",
                        $"{nameof(ProductionOrderRow.Product)}",
                        $"{nameof(ProductionOrderRow.Product)}.{nameof(Product.ProductGroup)}"
                    };

                    IQueryable<ProductionOrderRow> queryData = erpDbContext
                        .ProductionOrderRows;

                    // Include and Where each return a new query, so queryData is reassigned at
                    // every step and nothing runs until enumeration.
                    foreach (var include in includes)
                    {
                        queryData = queryData.Include(include);
                    }

                    foreach (var predicate in predicates)
                    {
                        queryData = queryData.Where(predicate);
                    }

                    // Rows come out by order date, then by document number within the same date.
                    queryData = queryData.
                        OrderBy(x => x.Order.Date).
                        ThenBy(x => x.Order.DocumentNumber);

                    // Enumerating runs the query, and the loop body runs while the context is
                    // still open inside the using block.
                    foreach (ProductionOrderRow productionOrderRow in queryData)
                    {
                        // In detail mode, each order row that is kept produces several rows in
                        // this order: a header row with the initial balance, one row per product
                        // transaction, then a closing row with the balance. The list and exports
                        // depend on this order, so keep it.
                        if (ShouldSeeDetails)
                        {
                            // Header row of the group for this order row.
                            var productionOrderRowModel = new ProductionOrderRowModel(productionOrderRow);

                            productionOrderRowModel.StocksReportProductId = ProductId;
                            productionOrderRowModel.StocksReportProductGroupId = ProductGroupId;
                            productionOrderRowModel.StocksReportProductCategoryId = ProductCategoryId;
                            productionOrderRowModel.SituationFromDate = SituationFromDate;
                            productionOrderRowModel.SituationAtDate = SituationAtDate;
                            productionOrderRowModel.IsManagement = IsManagement;
                            productionOrderRowModel.IsFiscal = IsFiscal;
                            productionOrderRowModel.ShouldSeeInitialBalance = true;
                            productionOrderRowModel.ShouldSeeBalance = false;
                            // Non-zero deposit filters are copied onto the model; a null or zero
                            // id leaves the model's deposit fields untouched.
                            if (!DepositId.IsNullOrZero())
                            {
                                productionOrderRowModel.DepositId = DepositId;
                            }
                            if (!DepositTypeId.IsNullOrZero())
                            {
                                productionOrderRowModel.DepositTypeId = DepositTypeId;
                            }

                            var currentValue = productionOrderRowModel.CurrentStockValue;
                            // Worked example: a current value of 200 with DecreasePercentage 15
                            // gives 200 - (200 * 15) / 100 = 170. If DecreasePercentage is null,
                            // the lifted decimal arithmetic makes the decreased value null as
                            // well.
                            productionOrderRowModel.CurrentStockValueDecreased = currentValue - (currentValue * DecreasePercentage) / maxDecrease;
                            bool shouldAdd = true;
                            // With ShouldSeeOnlyJobsOnStock on, rows whose stock existence is zero
                            // or negative are dropped. In detail mode this also drops their
                            // transaction and balance rows.
                            if (ShouldSeeOnlyJobsOnStock && productionOrderRowModel.CurrentStockValueExistence <= 0)
                            {
                                shouldAdd = false;
                            }
                            if (shouldAdd)
                            {
                                productionOrderRowModels.Add(productionOrderRowModel);

                                // productionOrderRowModel is reused inside this loop, so after the
                                // first pass it no longer points to the header, which is already
                                // in the list.
                                foreach (var productTransactionRowModel in productionOrderRowModel.ProductTransactionRowModels)
                                {
                                    // Each transaction row is built on an empty
                                    // ProductionOrderRow. It carries only the quantities of that
                                    // single transaction, which are loaded with the current
                                    // management flag and deposit filters.
                                    productionOrderRowModel = new ProductionOrderRowModel(new ProductionOrderRow());
                                    productionOrderRowModel.SituationFromDate = SituationFromDate;
                                    productionOrderRowModel.SituationAtDate = SituationAtDate;
                                    productionOrderRowModel.IsManagement = IsManagement;
                                    productionOrderRowModel.IsFiscal = IsFiscal;

                                    if (!DepositId.IsNullOrZero())
                                    {
                                        productionOrderRowModel.DepositId = DepositId;
                                    }
                                    if (!DepositTypeId.IsNullOrZero())
                                    {
                                        productionOrderRowModel.DepositTypeId = DepositTypeId;
                                    }

                                    productionOrderRowModel.ShouldSeeInitialBalance = false;
                                    productionOrderRowModel.ShouldSeeBalance = false;

                                    // Quantities are loaded on the transaction model itself, then
                                    // copied onto the new row below.
                                    productTransactionRowModel.LoadLoadedQuantity(true, IsManagement, DepositTypeId, DepositId);
                                    productTransactionRowModel.LoadUnloadedQuantity(true, IsManagement, DepositTypeId, DepositId);
                                    productionOrderRowModel.TotalLoadedQuantity = productTransactionRowModel.LoadedQuantity;
                                    productionOrderRowModel.TotalUnloadedQuantity = productTransactionRowModel.UnloadedQuantity;

                                    // Transaction rows get no decreased stock value and no
                                    // existence check; they are kept whenever their header was
                                    // kept.
                                    productionOrderRowModels.Add(productionOrderRowModel);
                                }

                                // The balance row is a fresh model of the same order row. Its
                                // transaction quantities are reloaded so the balance reflects the
                                // deposit and management filters.
                                productionOrderRowModel = new ProductionOrderRowModel(productionOrderRow);
                                productionOrderRowModel.StocksReportProductId = ProductId;
                                productionOrderRowModel.StocksReportProductGroupId = ProductGroupId;
                                productionOrderRowModel.StocksReportProductCategoryId = ProductCategoryId;
                                productionOrderRowModel.SituationFromDate = SituationFromDate;
                                productionOrderRowModel.SituationAtDate = SituationAtDate;
                                productionOrderRowModel.IsManagement = IsManagement;
                                productionOrderRowModel.IsFiscal = IsFiscal;
                                productionOrderRowModel.ShouldSeeInitialBalance = false;
                                // Balance flags are the reverse of the header's: initial balance
                                // hidden, balance shown.
                                productionOrderRowModel.ShouldSeeBalance = true;
                                if (!DepositId.IsNullOrZero())
                                {
                                    productionOrderRowModel.DepositId = DepositId;
                                }

                                if (!DepositTypeId.IsNullOrZero())
                                {
                                    productionOrderRowModel.DepositTypeId = DepositTypeId;
                                }
                                foreach (var productTransactionRowModel in productionOrderRowModel.ProductTransactionRowModels)
                                {
                                    productTransactionRowModel.LoadLoadedQuantity(true, IsManagement, DepositTypeId, DepositId);
                                    productTransactionRowModel.LoadUnloadedQuantity(true, IsManagement, DepositTypeId, DepositId);
                                }

                                // currentValue is read again from the balance model, and the same
                                // decrease formula is applied to it.
                                currentValue = productionOrderRowModel.CurrentStockValue;
                                productionOrderRowModel.CurrentStockValueDecreased = currentValue - (currentValue * DecreasePercentage) / maxDecrease;
                                // The balance row is added without a check of its own; the
                                // header's existence check already decided for the whole group.
                                productionOrderRowModels.Add(productionOrderRowModel);
                            }
                        }
                        else
                        {
                            // Summary row for one order row.
                            var productionOrderRowModel = new ProductionOrderRowModel(productionOrderRow);

                            productionOrderRowModel.StocksReportProductId = ProductId;
                            productionOrderRowModel.StocksReportProductGroupId = ProductGroupId;
                            productionOrderRowModel.StocksReportProductCategoryId = ProductCategoryId;
                            productionOrderRowModel.SituationFromDate = SituationFromDate;
                            productionOrderRowModel.SituationAtDate = SituationAtDate;
                            productionOrderRowModel.IsManagement = IsManagement;
                            productionOrderRowModel.IsFiscal = IsFiscal;
                            productionOrderRowModel.ShouldSeeInitialBalance = true;
                            // Both balance flags are on, so this single row carries the initial
                            // balance and the closing balance together.
                            productionOrderRowModel.ShouldSeeBalance = true;
                            if(!DepositId.IsNullOrZero())
                            {
                                productionOrderRowModel.DepositId = DepositId;
                            }

                            if (!DepositTypeId.IsNullOrZero())
                            {
                                productionOrderRowModel.DepositTypeId = DepositTypeId;
                            }

                            // Quantities must be loaded here, before the sums below read
                            // LoadedQuantity and UnloadedQuantity.
                            foreach (var productTransactionRowModel in productionOrderRowModel.ProductTransactionRowModels)
                            {
                                productTransactionRowModel.LoadLoadedQuantity(true, IsManagement, DepositTypeId, DepositId);
                                productTransactionRowModel.LoadUnloadedQuantity(true, IsManagement, DepositTypeId, DepositId);
                            }

                            // In summary mode, one row holds the loaded and unloaded quantities
                            // summed over all of its transactions.
                            productionOrderRowModel.TotalLoadedQuantity = productionOrderRowModel.ProductTransactionRowModels.Sum(x => x.LoadedQuantity);
                            // Example: transactions with unloaded quantities 4 and 6 give
                            // TotalUnloadedQuantity 10; with no transactions, Sum gives 0.
                            productionOrderRowModel.TotalUnloadedQuantity = productionOrderRowModel.ProductTransactionRowModels.Sum(x => x.UnloadedQuantity);

                            var currentValue = productionOrderRowModel.CurrentStockValue;
                            productionOrderRowModel.CurrentStockValueDecreased = currentValue - (currentValue * DecreasePercentage) / maxDecrease;
                            bool shouldAdd = true;
                            // Here the existence check runs after the transaction quantities and
                            // the totals have been set on the row.
                            if (ShouldSeeOnlyJobsOnStock && productionOrderRowModel.CurrentStockValueExistence <= 0)
                            {
                                shouldAdd = false;
                            }

                            if (shouldAdd)
                            {
                                productionOrderRowModels.Add(productionOrderRowModel);
                            }
                        }
                    }
                }

               

                // The collection is assigned only after it is fully built, so bindings never see a
                // half-filled list.
                ProductionOrderRowModels = productionOrderRowModels;
                // Runs on the background thread, before the list control is created on the UI
                // thread.
                StopReport();
               
                // The dynamic list is a WPF control, so it must be created on the UI thread. The
                // export commands are re-queried here because they depend on the new data.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    
                    // DataContext is this view model, so the control binds to
                    // ProductionOrderRowModels and the other properties here.
                    DynamicList = new ProductionOrderRowsAdvancedStocksReportDynamicList()
                    {
                        DataContext = this
                    };

                    ExportPdfCommand.RaiseCanExecuteChanged();
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    ExportCrystalCommand.RaiseCanExecuteChanged();
                    // Resets the wait cursor set at the start of CreateReport.
                    Mouse.OverrideCursor = null;
                });
            }).ContinueWith(t =>
            {
                // Runs only when the task threw, for example when the query or a row model failed;
                // it does not run on success.
                StopReport();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Mouse.OverrideCursor = null;
                    // GetBaseException unwraps the AggregateException to its innermost exception;
                    // t.Exception is set whenever this continuation runs.
                    MessageBox.Show(t.Exception?.GetBaseException().Message);
                });
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// The commands are re-queried on the UI thread, so CanExecute changes reach the bound
        /// controls.
        /// </summary>
        public override async Task OnValidationTickElapsed()
        {
            // The method contains no await, so it runs synchronously and returns a completed task;
            // each Invoke blocks until the UI thread has run its delegate.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CreateReportCommand.RaiseCanExecuteChanged();
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                // CanExportCrystal checks the template file on disk, so this repeated re-query
                // notices a template file added or removed while the view is open.
                ExportCrystalCommand.RaiseCanExecuteChanged();
            });
        }

        #region Crystal implementation
        private List<CrystalTemplate> _crystalTemplates;
        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();
                    // A single template with id 1; its relative path is the same one
                    // CanExportCrystal looks for under the client templates path.
                    var template1 = new CrystalTemplate(1, "Template 1",
                        Properties.Resources.Crystals_ProductionOrderRowsReport_Description,
                        @"ProductionOrderRowsStocksReport\ProductionOrderRowsStocksAdvancedCrystal.rpt");
                    _crystalTemplates.Add(template1);
                }
                return _crystalTemplates;
            }
        }
        public override bool CanExportCrystal()
        {
            // Crystal export is offered only when the template file exists under the client
            // templates path.
            var crystalTempalte = DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\ProductionOrderRowsStocksReport\ProductionOrderRowsStocksAdvancedCrystal.rpt";
            if (!ZlpIOHelper.FileExists(crystalTempalte))
            {
                return false;
            }

            // Like CanCreateReport, export needs fiscal or management to be selected.
            if (IsFiscal || IsManagement)
            {
                return true;
            }

            // Reached when neither mode is set. Report rows are not checked here, since the
            // Crystal viewer is given the filter values rather than the built rows.
            return false;
        }
        /// <summary>
        /// This is async void, so exceptions cannot reach the caller. Any exception thrown here is
        /// swallowed by the catch below.
        /// </summary>
        public override async void ExportCrystal()
        {
            try
            {
                var selectedCrystalTemplatePath = await this.GetCrystalTemplatePath();
                // An empty path means no template was chosen, so nothing is opened.
                if (!String.IsNullOrEmpty(selectedCrystalTemplatePath))
                {
                    // The viewer gets the current filter values and the checked state of
                    // ProductCategoryModels. The last argument is true only when the selected
                    // value type equals ValueTypeSalesOrderRowPrice.
                    ProductionOrderRowsAdvancedStocksReportCrystalViewerViewModel productionOrderRowsAdvancedStocksReportCrystalViewerViewModel =
                        new ProductionOrderRowsAdvancedStocksReportCrystalViewerViewModel(selectedCrystalTemplatePath, SituationFromDate, SituationAtDate, ProductCategoryId,
                            OrderTypeId, ProductGroupId, ProductId, IsFiscal, IsManagement, ProductionOrderRowId, CustomerId, DepositId, DepositTypeId, ProductCategoryModels, DecreasePercentage,
                            this.ProductionOrderRowsStocksValueTypeId == this.ValueTypeSalesOrderRowPrice);
                    // Opens a centred, maximised viewer window; the last argument is a resource
                    // key passed to the window manager.
                    UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(new UserControls.ApplicationFunctionalities.Templates.Windows.CrystalViewerWindow(productionOrderRowsAdvancedStocksReportCrystalViewerViewModel)
                    {
                        SizeToContent = SizeToContent.Manual,
                        WindowStartupLocation = WindowStartupLocation.CenterScreen,
                        WindowState = WindowState.Maximized
                    }
                    , "Views.MainWindow.Menu.Items.ProductionOrderRowsStocks.Text");
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Exports the rows of the last report rather than running a new query.
        /// </summary>
        public override async void ExportPdf()
        {
            // The progress dialog stays open until the export task finishes.
            var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
            // The Progress<int> passed to the export below is not connected to this dialog, so the
            // dialog shows no percentage.
            loader.SetIndeterminate();

            // ToList takes the rows as they are at this moment. Find looks up the deposit and
            // customer by primary key on the inherited DbContext.
            var generator = new PdfExporter<ProductionOrderRow>
            {
                DataSource = new ProductionOrderRowAdvancedStocksReportModel(ProductionOrderRowModels.ToList())
                {
                    FilterDeposit = this.DbContext.Deposits.Find(DepositId),
                    FilterCustomer = this.DbContext.Customers.Find(CustomerId),
                    FromDate = SituationFromDate,
                    ToDate = SituationAtDate,
                }
            };

            PdfTemplate pdfTemplateEntity;
            using (var erpDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Takes the first PDF template whose type item has this name.
                pdfTemplateEntity = erpDbContext
                    .PdfTemplates
                    .AsNoTracking()
                    .Where(x => x.TypeIdComboBoxItem.Name == "ProductionOrderRowsAdvancedStocksReport")
                    .FirstOrDefault();
            }
            // FirstOrDefault gives null when no template type matches, and that null reaches this
            // constructor. AsNoTracking read the entity without attaching it to the short-lived
            // context.
            var pdfTemplateModel = new PdfTemplateModel(pdfTemplateEntity);
            // The awaited task yields the path of the generated file, which is opened below.
            var generatedFilePath
                = await Exporter.ExportTask<ProductionOrderRow>(generator, pdfTemplateModel, null, null, new Progress<int>(), false, true);

            // The progress dialog is closed before the file is opened, whatever the returned path
            // is.
            await loader.CloseAsync();
            try
            {
                // Opens the generated file with the default program. A failure to start it is
                // ignored.
                System.Diagnostics.Process.Start(generatedFilePath);
            }
            catch { }
        }

        /// <summary>
        /// Excel export is allowed only after a report has produced at least one row.
        /// </summary>
        public override bool CanExportExcel()
        {
            return ProductionOrderRowModels != null && ProductionOrderRowModels.Count > 0;
        }

        public override async void ExportExcel()
        {
            using (var erpDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The export view model receives the ProductionOrderRowModels collection of the
                // last report.
                var productionOrderRowsAdvancedStocksReportExportViewModel = new ProductionOrderRowsAdvancedStocksReportExportViewModel(ProductionOrderRowModels);
                var window = new UserControls.ApplicationFunctionalities.Templates.Windows.DynaExportWindow(productionOrderRowsAdvancedStocksReportExportViewModel);

                // Opened as a dialog with this view model's Window as owner; "EXPORT EXCEL" is
                // passed as literal text.
                UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(window, Window,
                    "EXPORT EXCEL");
            }
        }

        /// <summary>
        /// Opens the order that owns the given row for editing.
        /// </summary>
        public void OpenOrder(ProductionOrderRowModel model)
        {
            // Transaction rows in detail mode are built on a new ProductionOrderRow, so their
            // Entity carries the default ProductionOrderId.
            OrderRowsViews.OrderRowsViewListViewModel.OpenEditWindow(model.Entity.ProductionOrderId, null, null);
        }
    }
}
