/*
 * Drives the filter screen of a stock report over production order rows. Every filter is a
 * bindable property, and the report itself comes from a Crystal template rather than a list built
 * here. Combo box lookup lists are loaded from the database on first read and then cached, except
 * the deposit list, which is rebuilt whenever the deposit type changes. The chosen values are read
 * only when ExportCrystal runs, which passes them with the ids of checked product categories to a
 * crystal viewer model and opens it maximized. CanExportCrystal and CanExportExcel enable the two
 * exports, and the crystal button's state is re-checked on every validation tick.
 */
using ERP.Core.DynaReports.ProductionOrderRowsStocksReport;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System;
using System.Linq;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Core.Interfaces;
using ZetaLongPaths;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Apart from DepositTypeId, setting a filter property only stores the value and raises its
    /// change notification; all filter values are read together in ExportCrystal.
    /// </summary>
    public class CartonProductionOrderRowsStocksReportViewModel : BaseReportViewModel<Models.ProductionOrderRowModel, Database.ProductionOrderRow>
    {
        /// <summary>
        /// Created on first read with the window the base class holds at that moment, then reused
        /// for the life of this view model.
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;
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
        }

        /// <summary>
        /// Built lazily with the current window, like the products list above, and kept afterwards.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;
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
        }

        /// <summary>
        /// Same lazy pattern: the first read creates the list with the current window, and later
        /// reads return that instance.
        /// </summary>
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                }
                return _productionOrderRowsSearchListViewModel;
            }
        }

        /// <summary>
        /// Fixed three-entry map from grouping level to its localized label, built once on first
        /// read. Dictionary.Add throws on a repeated key, so each enum value can appear only once.
        /// </summary>
        private Dictionary<GroupType, string> _groupTypeComboItems;
        public Dictionary<GroupType, string> GroupTypeComboItems
        {
            get
            {
                if (_groupTypeComboItems == null)
                {
                    _groupTypeComboItems = new Dictionary<GroupType, string>();
                    _groupTypeComboItems.Add(GroupType.Quality, Properties.Resources.Entities_GroupType_Properties_Quality_Label);
                    _groupTypeComboItems.Add(GroupType.QualityFormat, Properties.Resources.Entities_GroupType_Properties_QualityFormat_Label);
                    _groupTypeComboItems.Add(GroupType.QualityFormatScores, Properties.Resources.Entities_GroupType_Properties_QualityFormatScores_Label);
                }
                return _groupTypeComboItems;
            }
        }

        /// <summary>
        /// Deposit types come from the generic combo box item table, limited to non-deleted items
        /// of the box described as "DepositTypes". The ComboBox navigation is included because the
        /// filter reads it. Each label is resolved through the resource key stored on the item, and
        /// ToDictionary throws if an id repeats.
        /// </summary>
        private Dictionary<int, string> _depositTypeComboItems;
        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                if (_depositTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())
                    {
                        _depositTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes", new List<string> { "ComboBox" })
                                                                  .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                                                                  .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _depositTypeComboItems;
            }
        }

        /// <summary>
        /// Holds the deposits offered for selection: all non-deleted deposits on first read, then
        /// whatever DepositTypeId's setter last assigned. The setter raises the notification, so a
        /// bound combo refreshes after the deposit type changes.
        /// </summary>
        private Dictionary<int, string> _depositComboItems;
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    using (var depositModel = new Models.DepositModel())
                    {
                        _depositComboItems = depositModel.GetEntities(x => !x.IsDeleted)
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

        /// <summary>
        /// Category labels join code and description, so code "A1" with description "Boxes" shows
        /// as "A1 - Boxes". Only non-deleted categories are listed, and the map is cached after the
        /// first read.
        /// </summary>
        private Dictionary<int, string> _productCategoryComboItems;
        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems == null)
                {
                    using (var productCategoryModel = new Models.ProductCategoryModel())
                    {
                        _productCategoryComboItems = productCategoryModel.GetEntities(x => !x.IsDeleted)
                                                                         .Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" })
                                                                         .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productCategoryComboItems;
            }
        }

        /// <summary>
        /// Non-deleted product groups labelled by description, loaded once and cached.
        /// </summary>
        private Dictionary<int, string> _productGroupComboItems;
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (var productGroupModel = new Models.ProductGroupModel())
                    {
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted)
                                                                   .Select(x => new { Key = x.Id, Value = x.Description })
                                                                   .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productGroupComboItems;
            }
        }

        /// <summary>
        /// Order types are read the same way as deposit types, except that the item whose id is
        /// configured under the FoldingCartonBoxes setting is left out. The setting is read only
        /// once, when the list is first built.
        /// </summary>
        private Dictionary<int, string> _orderTypeComboItems;
        public Dictionary<int, string> OrderTypeComboItems
        {
            get
            {
                if (_orderTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())
                    {
                        var FoldingCartonBoxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");
                        _orderTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrderTypes" && x.Id != FoldingCartonBoxes, new List<string> { "ComboBox" })
                                                                .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                                                                .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _orderTypeComboItems;
            }
        }

        /// <summary>
        /// Valuation choices come from the combo box items of the
        /// "ProductionOrderRowsStocksValueTypes" box. ExportCrystal compares the selected id with
        /// ValueTypeSalesOrderRowPrice.
        /// </summary>
        private Dictionary<int, string> _productionOrderRowsStocksValueTypeComboItems;
        public Dictionary<int, string> ProductionOrderRowsStocksValueTypeComboItems
        {
            get
            {
                if (_productionOrderRowsStocksValueTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())
                    {
                        _productionOrderRowsStocksValueTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ProductionOrderRowsStocksValueTypes", new List<string> { "ComboBox" })
                                                                                         .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                                                                                         .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productionOrderRowsStocksValueTypeComboItems;
            }
        }
        
        /// <summary>
        /// Both ids are read from settings when the view model is constructed.
        /// ValueTypeSalesOrderRowPrice turns the selected valuation id into the flag that
        /// ExportCrystal passes on.
        /// </summary>
        public int ValueTypeSalesOrderRowPrice = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:SalesOrderRowPrice");
        public int ValueTypeAveragePurchasePriceOrLastPurchasePrice = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:AveragePurchasePriceOrLastPurchasePrice");

        /// <summary>
        /// The shared product picker reads and writes this view model's group, category and product
        /// ids through the delegates passed here. The getters hand it 0 when an id is null, so it
        /// never receives null. Writes go through the public setters, so each write raises its
        /// change notification.
        /// </summary>
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                                                                                        value => ProductGroupId = value,
                                                                                        () => ProductGroupId ?? 0,
                                                                                        value => ProductCategoryId = value,
                                                                                        () => ProductCategoryId ?? 0,
                                                                                        value => ProductId = value,
                                                                                        () => ProductId ?? 0,
                                                                                        false,
                                                                                        true,
                                                                                        true,
                                                                                        true);
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// All non-deleted categories ordered by code, each wrapped in a model whose IsChecked flag
        /// marks it for the report. ToList runs the query before the Select, so the model
        /// constructor runs in memory on the loaded entities. The collection is cached after the
        /// first read.
        /// </summary>
        private ObservableCollection<Models.ProductCategoryModel> _productCategoryModels;
        public ObservableCollection<Models.ProductCategoryModel> ProductCategoryModels
        {
            get
            {
                if (_productCategoryModels == null)
                {
                    using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var productCategoryModels = new ObservableCollection<Models.ProductCategoryModel>(dbContext.ProductCategories.Where(x => !x.IsDeleted)
                                                                                                                                        .OrderBy(x => x.Code)
                                                                                                                                        .ToList()
                                                                                                                                        .Select(x => new Models.ProductCategoryModel(x)));
                        _productCategoryModels = productCategoryModels;
                    }
                }
                return _productCategoryModels;
            }
            set
            {
                _productCategoryModels = value;
                NotifyPropertyChanged("ProductCategoryModels");
            }
        }

        private bool _isMultipleProductCategorySelected;
        public bool IsMultipleProductCategorySelected
        {
            get { return _isMultipleProductCategorySelected; }
            set
            {
                _isMultipleProductCategorySelected = value;
                NotifyPropertyChanged("IsMultipleProductCategorySelected");
            }
        }

        /// <summary>
        /// Checks or unchecks every category in ProductCategoryModels, which loads that list first
        /// if it has not been read yet. The loop runs over a copy made by ToList.
        /// </summary>
        private bool _selectAll;
        public bool SelectAll
        {
            get { return _selectAll; }
            set
            {
                _selectAll = value;
                if (value)
                {
                    ProductCategoryModels.ToList().ForEach(s => { s.IsChecked = true; });
                }
                else
                {
                    ProductCategoryModels.ToList().ForEach(s => { s.IsChecked = false; });
                }
                NotifyPropertyChanged("SelectAll");
            }
        }

        /// <summary>
        /// Grouping level passed unchanged to the crystal viewer. It holds the enum's default value
        /// until it is set.
        /// </summary>
        private GroupType _groupType;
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

        /// <summary>
        /// Starts at the sales-order-row-price valuation id, so ExportCrystal passes true for that
        /// flag until the user picks another type. Null or any other id makes the flag false.
        /// </summary>
        private int? _productionOrderRowsStocksValueTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:SalesOrderRowPrice");
        public int? ProductionOrderRowsStocksValueTypeId
        {
            get
            {
                return _productionOrderRowsStocksValueTypeId;
            }
            set
            {
                _productionOrderRowsStocksValueTypeId = value;
                NotifyPropertyChanged("ProductionOrderRowsStocksValueTypeId");
            }
        }

        private int? _orderTypeId;
        public int? OrderTypeId
        {
            get { return _orderTypeId; }
            set
            {
                _orderTypeId = value;
                NotifyPropertyChanged("OrderTypeId");
            }
        }

        private int? _customerId;
        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        private bool _isFinished;
        public bool IsFinished
        {
            get { return _isFinished; }
            set
            {
                _isFinished = value;
                NotifyPropertyChanged("IsFinished");
            }
        }

        /// <summary>
        /// Product, category and group ids can also be written by the product picker through the
        /// delegates given to ProductGroupsProductCategoriesViewModel.
        /// </summary>
        private int? _productId;
        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        private int? _productCategoryId;
        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged("ProductCategoryId");
            }
        }

        private int? _productGroupId;
        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
            }
        }
        
        /// <summary>
        /// Changing the deposit type rebuilds DepositComboItems from the database. With no type,
        /// every non-deleted deposit is offered; otherwise only non-deleted deposits of that type
        /// are. Choosing type 3, for example, leaves only deposits whose DepositTypeId is 3. The
        /// list is assigned through the DepositComboItems setter, so the deposit combo is notified
        /// before DepositTypeId itself is.
        /// </summary>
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
                using (var depositModel = new Models.DepositModel())
                {
                    if (!value.HasValue)
                    {
                        DepositComboItems = depositModel.GetEntities(x => !x.IsDeleted)
                                                        .Select(x => new { Key = x.Id, Value = x.Description })
                                                        .ToDictionary(x => x.Key, x => x.Value);
                    }
                    else
                    {
                        DepositComboItems = depositModel.GetEntities(x => !x.IsDeleted && x.DepositTypeId == value)
                                                        .Select(x => new { Key = x.Id, Value = x.Description })
                                                        .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                NotifyPropertyChanged("DepositTypeId");
            }
        }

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

        /// <summary>
        /// Passed to the viewer as it stands, null included.
        /// </summary>
        private DateTime? _situationAtDate;
        public DateTime? SituationAtDate
        {
            get { return _situationAtDate; }
            set
            {
                _situationAtDate = value;
                NotifyPropertyChanged("SituationAtDate");
            }
        }

        /// <summary>
        /// Keeps the value within 0 to 100 by assigning the bound back through this same setter.
        /// For example, 150 is stored, then DecreasePercentage = 100 runs the setter again, which
        /// stores 100 and notifies; control then returns and notifies once more. A value inside the
        /// range is stored and notified once.
        /// </summary>
        private decimal _decreasePercentage;
        public decimal DecreasePercentage
        {
            get { return _decreasePercentage; }
            set
            {
                _decreasePercentage = value;
                if (value < 0)
                {
                    DecreasePercentage = 0;
                }
                else if (value > 100)
                {
                    DecreasePercentage = 100;
                }
                NotifyPropertyChanged("DecreasePercentage");
            }
        }

        private bool _shouldSeeDetails;
        public bool ShouldSeeDetails
        {
            get
            {
                return _shouldSeeDetails;
            }
            set
            {
                _shouldSeeDetails = value;
                NotifyPropertyChanged("ShouldSeeDetails");
            }
        }

        /// <summary>
        /// Passed to the crystal viewer as an optional single-row filter, null included.
        /// </summary>
        private int? _productionOrderRowId;
        public int? ProductionOrderRowId
        {
            get
            {
                return _productionOrderRowId;
            }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }

        private bool _isFiscal;
        public bool IsFiscal
        {
            get { return _isFiscal; }
            set
            {
                _isFiscal = value;
                NotifyPropertyChanged("IsFiscal");
            }
        }

        /// <summary>
        /// Management is selected by default and fiscal starts off, matching radio index 0.
        /// ChangeRadioButtonSelectedIndex keeps the two flags opposite.
        /// </summary>
        private bool _isManagement = true;
        public bool IsManagement
        {
            get { return _isManagement; }
            set
            {
                _isManagement = value;
                NotifyPropertyChanged("IsManagement");
            }
        }

        /// <summary>
        /// Command for the fiscal/management radio pair. It can always execute and passes the
        /// button's parameter through to ChangeRadioButtonSelectedIndex.
        /// </summary>
        private DelegateCommand _changeRadioButtonSelectedIndexCommand;
        public DelegateCommand ChangeRadioButtonSelectedIndexCommand
        {
            get
            {
                if (_changeRadioButtonSelectedIndexCommand == null)
                {
                    _changeRadioButtonSelectedIndexCommand = new DelegateCommand((param) => ChangeRadioButtonSelectedIndex(param),
                                                                                 (param) => CanChangeRadioButtonSelectedIndex());
                }
                return _changeRadioButtonSelectedIndexCommand;
            }
        }
        private bool CanChangeRadioButtonSelectedIndex()
        {
            return true;
        }
        /// <summary>
        /// The parameter is compared by its string form: "0" selects management and "1" selects
        /// fiscal, each clearing the other flag. Any other value leaves both flags unchanged.
        /// CreateReportCommand is told to re-query its CanExecute in every case.
        /// </summary>
        private void ChangeRadioButtonSelectedIndex(object param)
        {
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
            CreateReportCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Looks up the custom table functionality row registered for the stocks report filter user
        /// control, by its full name, through the base class's DbContext. FirstOrDefault leaves the
        /// property null when no row matches.
        /// </summary>
        public CartonProductionOrderRowsStocksReportViewModel()
        {
            using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                CustomTableApplicationFunctionality = DbContext.TablesApplicationFunctionalities.Where(x => x.UserControlFullName == "ERP.UserControls.ProductionOrderRowsReports.Filters.ProductionOrderRowsStocksReportFilter")
                                                                                                .FirstOrDefault();
            }
        }

        private ObservableCollection<Models.ProductionOrderRowModel> _productionOrderRowModels;
        public ObservableCollection<Models.ProductionOrderRowModel> ProductionOrderRowModels
        {
            get
            {
                return _productionOrderRowModels;
            }
            set
            {
                _productionOrderRowModels = value;
                NotifyPropertyChanged("ProductionOrderRowModels");
            }
        }

        /// <summary>
        /// Runs on each validation tick and re-queries ExportCrystalCommand through the application
        /// dispatcher. The button therefore follows CanExportCrystal, including the template file
        /// appearing on or disappearing from disk.
        /// </summary>
        public override async Task OnValidationTickElapsed()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ExportCrystalCommand.RaiseCanExecuteChanged();
            });
        }

        /// <summary>
        /// Excel export needs at least one loaded row; a null or empty collection disables it.
        /// </summary>
        public override bool CanExportExcel()
        {
            return ProductionOrderRowModels != null && ProductionOrderRowModels.Count > 0;
        }

        /// <summary>
        /// Opens the export window as a dialog over this view model's window and hands it the
        /// current row collection.
        /// </summary>
        public override async void ExportExcel()
        {
            using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dynaExportWindow = new DynaExportWindow(new ProductionOrderRowsStocksReportExportViewModel(ProductionOrderRowModels));
                WindowsManager.OpenWindowDialog(dynaExportWindow, Window, "EXPORT EXCEL");
            }
        }

        /// <summary>
        /// Crystal export needs the carton template file in the ProductionOrderRowsStocksReport
        /// folder under the client templates path, checked with the long-path file helper on every
        /// call. It also needs at least one of the fiscal or management flags set.
        /// </summary>
        public override bool CanExportCrystal()
        {
            if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\ProductionOrderRowsStocksReport\\CartonProductionOrderRowsStocksCrystal.rpt"))
            {
                return false;
            }
            if (IsFiscal || IsManagement)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The report is printed through its crystal template, as the semi-finished stocks report
        /// is; there is no list to build.
        /// </summary>
        public override void CreateReport()
        {
        }

        /// <summary>
        /// Builds the viewer model from the current filters in a positional order that must match
        /// the viewer's constructor. The valuation id is reduced to a bool that is true only when
        /// it equals ValueTypeSalesOrderRowPrice. Categories are passed as the ids of the checked
        /// models, an empty list when none is checked. The last two arguments are null.
        /// </summary>
        public override async void ExportCrystal()
        {
            try
            {
                var cartonProductionOrderRowsStocksReportCrystalViewerViewModel = new CartonProductionOrderRowsStocksReportCrystalViewerViewModel(
                                                                           SituationAtDate,
                                                                           ProductCategoryId,
                                                                           OrderTypeId,
                                                                           ProductGroupId,
                                                                           ProductId,
                                                                           IsFiscal,
                                                                           IsManagement,
                                                                           ProductionOrderRowId,
                                                                           ProductionOrderRowsStocksValueTypeId == ValueTypeSalesOrderRowPrice,
                                                                           CustomerId,
                                                                           DepositId,
                                                                           DepositTypeId,
                                                                           DecreasePercentage,
                                                                           GroupType,
                                                                           ProductCategoryModels.Where(x => x.IsChecked).Select(x => x.Entity.Id).ToList(),
                                                                           null,
                                                                           null);

                // The viewer opens through OpenWindow rather than as a dialog, centered and
                // maximized. Its title comes from the menu resource key.
                WindowsManager.OpenWindow(new CrystalViewerWindow(cartonProductionOrderRowsStocksReportCrystalViewerViewModel)
                {
                    SizeToContent = SizeToContent.Manual,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    WindowState = WindowState.Maximized
                }, "Views.MainWindow.Menu.Items.CartonProductionOrderRowsStocks.Text");
            }
            catch (Exception)
            {
            }
        }
    }    
}
