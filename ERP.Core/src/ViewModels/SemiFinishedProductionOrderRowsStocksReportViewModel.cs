/*
 * Backs the filter screen of a semi-finished production order rows stock report by holding every
 * filter value as a property that raises change notifications for the bound view. Lookup lists for
 * the combo boxes and the category checklist are read from the database the first time they are
 * requested and are then kept. Choosing a deposit type rebuilds the deposit list so that it holds
 * only deposits of that type. The Crystal export reads the current filters and the checked
 * categories into locals and passes them to a viewer window. The Excel export passes the already
 * loaded row models to an export dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Core.DynaReports.ProductionOrderRowsStocksReport;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Filter and export view model built on the generic report base, with ProductionOrderRowModel
    /// as the model type and ProductionOrderRow as the entity type.
    /// </summary>
    public class SemiFinishedProductionOrderRowsStocksReportViewModel : BaseReportViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        private Dictionary<int, string> _depositTypeComboItems;
        private Dictionary<int, string> _depositComboItems;
        private Dictionary<int, string> _productCategoryComboItems;
        private Dictionary<int, string> _productGroupComboItems;
        private Dictionary<int, string> _orderTypeComboItems;
        private Dictionary<int, string> _productionOrderRowsStocksValueTypeComboItems;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        /// <summary>
        /// Holds only the last value the checkbox sent; it is not recomputed when single categories
        /// are checked or unchecked afterwards.
        /// </summary>
        private bool _selectAll;
        private ObservableCollection<ProductCategoryModel> _productCategoryModels;
        private bool _isMultipleProductCategorySelected;
        private int? _orderTypeId;
        private int? _customerId;
        private bool _isFinished;
        private int? _productId;
        private int? _productCategoryId;
        private int? _productGroupId;
        private int? _depositTypeId;
        private int? _depositId;
        private DateTime? _situationAtDate;
        private decimal _decreasePercentage;
        /// <summary>
        /// Starts as true, so management mode is already selected and the Crystal export can be
        /// enabled before the user touches the radio buttons.
        /// </summary>
        private bool _isManagement = true;
        private bool _shouldSeeDetails;
        private int? _productionOrderRowId;
        private bool _isFiscal;
        /// <summary>
        /// Starts at the same configured id as ValueTypeSalesOrderRowPrice, so ExportCrystal passes
        /// shouldDisplayValue as true until the user picks another value type.
        /// </summary>
        private int? _productionOrderRowsStocksValueTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:SalesOrderRowPrice");

        /// <summary>
        /// Configured combo item id that ExportCrystal compares against the selected value type to
        /// decide whether values are displayed.
        /// </summary>
        public int ValueTypeSalesOrderRowPrice = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:SalesOrderRowPrice");

        /// <summary>
        /// Configured id of the other value type option; nothing in this class reads it.
        /// </summary>
        public int ValueTypeAveragePurchasePriceOrLastPurchasePrice = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:AveragePurchasePriceOrLastPurchasePrice");
        
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                // Created on first access with the current Window, then reused for the life of
                // this view model, so any search state it holds stays until the view model is
                // gone.
                if (_productsSearchListViewModel == null)
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);

                return _productsSearchListViewModel;
            }
        }
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);

                return _customersSearchListViewModel;
            }
        }
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);

                return _productionOrderRowsSearchListViewModel;
            }
        }
        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                // Filled on first read only, from combo items that are not deleted and belong to
                // the combo box described as "DepositTypes"; each label is looked up by resource
                // key, and later reads return the cached dictionary.
                if (_depositTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                        _depositTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes", new List<string> { "ComboBox" }).Select(x => new
                        {
                            x.Id,
                            Value = App.Resources.GetByKey(x.NameResourceKey)
                        }).ToDictionary(x => x.Id, x => x.Value);
                }

                return _depositTypeComboItems;
            }
        }
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                // Until a deposit type is chosen, this holds every deposit that is not deleted;
                // the DepositTypeId setter later replaces it through the setter below.
                if (_depositComboItems == null)
                {
                    using (var depositModel = new DepositModel())
                        _depositComboItems = depositModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            x.Id,
                            x.Description
                        }).ToDictionary(x => x.Id, x => x.Description);
                }
                return _depositComboItems;
            }
            set
            {
                _depositComboItems = value;
                // The notification is needed because the DepositTypeId setter swaps in a new
                // dictionary after the combo has already bound to the old one.
                NotifyPropertyChanged(nameof(DepositComboItems));
            }
        }

        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems == null)
                {
                    // Each label joins code and description, so a category with code "A1" and
                    // description "Boards" shows as "A1 - Boards".
                    using (var productCategoryModel = new ProductCategoryModel())
                        _productCategoryComboItems = productCategoryModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            x.Id,
                            Value = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Id, x => x.Value);
                }
                return _productCategoryComboItems;
            }
        }
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (var productGroupModel = new ProductGroupModel())
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            x.Id,
                            x.Description
                        }).ToDictionary(x => x.Id, x => x.Description);
                }

                return _productGroupComboItems;
            }
        }
        public Dictionary<int, string> OrderTypeComboItems
        {
            get
            {
                if (_orderTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // The folding carton boxes order type, whose id comes from settings, is
                        // left out of this list, so it can never be chosen as an order type filter
                        // here.
                        var foldingCartonBoxesId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");
                        _orderTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrderTypes" && x.Id != foldingCartonBoxesId, new List<string> { "ComboBox" }).Select(x => new
                        {
                            x.Id,
                            Value = App.Resources.GetByKey(x.NameResourceKey)
                        }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return _orderTypeComboItems;
            }
        }
        public Dictionary<int, string> ProductionOrderRowsStocksValueTypeComboItems
        {
            get
            {
                if (_productionOrderRowsStocksValueTypeComboItems == null)
                {
                    // Loaded once from combo items under "ProductionOrderRowsStocksValueTypes";
                    // the selected key ends up in ProductionOrderRowsStocksValueTypeId.
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                        _productionOrderRowsStocksValueTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ProductionOrderRowsStocksValueTypes", new List<string> { "ComboBox" }).Select(x => new
                        {
                            x.Id,
                            Value = App.Resources.GetByKey(x.NameResourceKey)
                        }).ToDictionary(x => x.Id, x => x.Value);
                }

                return _productionOrderRowsStocksValueTypeComboItems;
            }
        }
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The child view model reads and writes the group, category and product
                    // filters only through these delegates, and each getter turns null into 0. For
                    // example, with ProductGroupId still null, the child reads 0, and any value it
                    // writes goes straight into ProductGroupId.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => ProductGroupId = value, () => ProductGroupId ?? 0,
                        value => ProductCategoryId = value, () => ProductCategoryId ?? 0,
                        value => ProductId = value, () => ProductId ?? 0,
                        false, true, true, true
                        );
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }
        public bool SelectAll
        {
            get
            {
                return _selectAll;
            }
            set
            {
                // Checking or unchecking the box sets IsChecked on every loaded category, which
                // changes the set of ids that ExportCrystal sends. Reading ProductCategoryModels
                // here loads the list first if it was not loaded yet.
                _selectAll = value;
                if (value == true)
                {
                    ProductCategoryModels.ToList().ForEach(s => s.IsChecked = true);
                }
                else
                {
                    ProductCategoryModels.ToList().ForEach(s => s.IsChecked = false);
                }
                NotifyPropertyChanged(nameof(SelectAll));
            }
        }
        public ObservableCollection<ProductCategoryModel> ProductCategoryModels
        {
            get
            {
                if (_productCategoryModels == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // ToList runs the query against the database before the Select, so each
                        // ProductCategoryModel wraps an entity already in memory. The categories
                        // are ordered by code, and deleted ones are left out.
                        var productCategoryModels = new ObservableCollection<ProductCategoryModel>(dbContext.ProductCategories.Where(x => !x.IsDeleted).OrderBy(x => x.Code).ToList().Select(x=> new ProductCategoryModel(x)));
                        _productCategoryModels = productCategoryModels;
                    }
                }
                return _productCategoryModels;
            }
            set
            {
                _productCategoryModels = value;
                NotifyPropertyChanged(nameof(ProductCategoryModels));
            }
        }
        public bool IsMultipleProductCategorySelected
        {
            get
            {
                return _isMultipleProductCategorySelected;
            }
            set
            {
                _isMultipleProductCategorySelected = value;
                NotifyPropertyChanged(nameof(IsMultipleProductCategorySelected));
            }
        }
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
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }
        public bool IsFinished
        {
            get
            {
                return _isFinished;
            }
            set
            {
                _isFinished = value;
                NotifyPropertyChanged(nameof(IsFinished));
            }
        }
        public int? ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }
        public int? ProductCategoryId
        {
            get
            {
                return _productCategoryId;
            }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }
        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }
        public int? DepositTypeId
        {
            get
            {
                return _depositTypeId;
            }
            set
            {
                _depositTypeId = value;
                // Each assignment runs a new query. A non-null type keeps only the deposits of
                // that type, and null brings back every deposit that is not deleted. The new
                // dictionary goes through the DepositComboItems setter so the combo refreshes;
                // DepositId itself is left as it was.
                using (var depositModel = new DepositModel())
                {
                    if (value != null)
                        DepositComboItems = depositModel.GetEntities(x => !x.IsDeleted && x.DepositTypeId == value).Select(x => new
                        {
                            x.Id,
                            x.Description
                        }).ToDictionary(x => x.Id, x => x.Description);
                    else
                        DepositComboItems = depositModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            x.Id,
                            x.Description
                        }).ToDictionary(x => x.Id, x => x.Description);
                }

                NotifyPropertyChanged(nameof(DepositTypeId));
            }
        }
        public int? DepositId
        {
            get
            {
                return _depositId;
            }
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        public DateTime? SituationAtDate
        {
            get
            {
                return _situationAtDate;
            }
            set
            {
                _situationAtDate = value;
                NotifyPropertyChanged(nameof(SituationAtDate));
            }
        }
        public decimal DecreasePercentage
        {
            get
            {
                return _decreasePercentage;
            }
            set
            {
                _decreasePercentage = value;
                // Out-of-range input is clamped by assigning back through this same property. For
                // example, 150 is first stored as 150, then the nested call stores 100 and
                // notifies, and then the outer call notifies again. Values from 0 to 100 are
                // stored as given with a single notification.
                if (value < 0)
                    DecreasePercentage = 0;
                else if (value > 100)
                    DecreasePercentage = 100;
                NotifyPropertyChanged(nameof(DecreasePercentage));
            }
        }
        public bool ShouldSeeDetails
        {
            get
            {
                return _shouldSeeDetails;
            }
            set
            {
                _shouldSeeDetails = value;
                NotifyPropertyChanged(nameof(ShouldSeeDetails));
            }
        }
        public int? ProductionOrderRowId
        {
            get
            {
                return _productionOrderRowId;
            }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }
        public bool IsFiscal
        {
            get
            {
                return _isFiscal;
            }
            set
            {
                _isFiscal = value;
                NotifyPropertyChanged(nameof(IsFiscal));
            }
        }
        /// <summary>
        /// IsManagement and IsFiscal are each set on their own here; ChangeRadioButtonSelectedIndex
        /// is what sets them as an opposite pair.
        /// </summary>
        public bool IsManagement
        {
            get
            {
                return _isManagement;
            }
            set
            {
                _isManagement = value;
                NotifyPropertyChanged(nameof(IsManagement));
            }

        }
        public int? ProductionOrderRowsStocksValueTypeId
        {
            get
            {
                return _productionOrderRowsStocksValueTypeId;
            }
            set
            {
                _productionOrderRowsStocksValueTypeId = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowsStocksValueTypeId));
            }
        }
        private DelegateCommand _changeRadioButtonSelectedIndexCommand;
        public DelegateCommand ChangeRadioButtonSelectedIndexCommand
        {
            get
            {
                if (_changeRadioButtonSelectedIndexCommand == null)
                {
                    // The CanExecute delegate always returns true, so the command is never
                    // disabled.
                    _changeRadioButtonSelectedIndexCommand = new DelegateCommand(param => ChangeRadioButtonSelectedIndex(param), param => CanChangeRadioButtonSelectedIndex());
                }

                return _changeRadioButtonSelectedIndexCommand;
            }
        }

        private bool CanChangeRadioButtonSelectedIndex()
        {
            return true;
        }
        private void ChangeRadioButtonSelectedIndex(object param)
        {
            // The radio button index arrives as the command parameter and is compared as text. "0"
            // selects management and clears fiscal, "1" selects fiscal and clears management, and
            // any other text leaves both flags unchanged.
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
        public SemiFinishedProductionOrderRowsStocksReportViewModel()
        {
            // Looks up the functionality record whose user control full name matches the stocks
            // report filter control, and takes the first match, or null when there is none, as
            // CustomTableApplicationFunctionality.
            using (new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                CustomTableApplicationFunctionality = DbContext.TablesApplicationFunctionalities.Where(x => x.UserControlFullName == "ERP.UserControls.ProductionOrderRowsReports.Filters.ProductionOrderRowsStocksReportFilter").FirstOrDefault();
            }
        }
        /// <summary>
        /// Rows that the Excel export works from. In this class they are only ever assigned from
        /// outside, through the setter.
        /// </summary>
        private ObservableCollection<ProductionOrderRowModel> _productionOrderRowModels;
        public ObservableCollection<ProductionOrderRowModel> ProductionOrderRowModels
        {
            get
            {
                return _productionOrderRowModels;
            }
            set
            {
                _productionOrderRowModels = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowModels));
            }
        }

        public override async Task OnValidationTickElapsed()
        {
            // Raising CanExecuteChanged on the UI thread makes the view call CanExportCrystal
            // again, so the button follows changes to the template file and to the mode flags.
            // Invoke blocks until the dispatcher has run the call.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ExportCrystalCommand.RaiseCanExecuteChanged();
            });
        }

        public override bool CanExportExcel()
        {
            // Excel export is offered only when there is at least one loaded row; both a null
            // collection and an empty one disable it.
            return ProductionOrderRowModels != null && ProductionOrderRowModels.Count > 0;
        }

        public override async void ExportExcel()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The export view model receives the current ProductionOrderRowModels collection,
                // and the dialog is opened modally with Window as its owner.
                var window = new DynaExportWindow(new ProductionOrderRowsStocksReportExportViewModel(ProductionOrderRowModels));
                WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
            }
        }

        public override bool CanExportCrystal()
        {
            // The Crystal export stays disabled while the
            // SemiFinishedProductionOrderRowsStocksCrystal.rpt template is missing from the
            // client's template folder. The long-path helper is used to check that file.
            if (!ZetaLongPaths.ZlpIOHelper.FileExists($"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\\ProductionOrderRowsStocksReport\\SemiFinishedProductionOrderRowsStocksCrystal.rpt"))
            {
                return false;
            }
            // At least one of fiscal and management must be selected for the export to be enabled.
            if (!(IsFiscal || IsManagement))
                return false;
            return true;
        }
        public override async void ExportCrystal()
        {
            try
            {
                // Every filter is copied into a local first, so the viewer is built from one
                // consistent set of values even if bound properties change while it is being
                // created.
                var situationAtDate = SituationAtDate;
                var productCategoryId = ProductCategoryId;
                var orderTypeId = OrderTypeId;
                var productGroupId = ProductGroupId;
                var productId = ProductId;
                var isFiscal = IsFiscal;
                var isManagement = IsManagement;
                var productionOrderRowId = ProductionOrderRowId;
                // Values are shown only when the selected value type equals the configured sales
                // order row price id. A null selection compares as not equal, so nothing is shown
                // in that case.
                var shouldDisplayValue = ProductionOrderRowsStocksValueTypeId == ValueTypeSalesOrderRowPrice;
                var customerId = CustomerId;
                var depositId = DepositId;
                var depositTypeId = DepositTypeId;
                var decreasePercentage = DecreasePercentage;
                // Collects the entity ids of all checked categories. When none are checked, an
                // empty list is passed, separate from the single ProductCategoryId filter.
                var productCategoryIds = ProductCategoryModels.Where(x => x.IsChecked).Select(x => x.Entity.Id).ToList();
                // No production order filter is applied from this screen, so null is passed for
                // it, and null is also passed as the last viewer argument.
                int? productionOrderId = null;

                var crystalViewerViewModel = new SemiFinishedProductionOrderRowsStocksReportCrystalViewerViewModel(situationAtDate, productCategoryId, orderTypeId, productGroupId, productId, isFiscal, isManagement, productionOrderRowId, shouldDisplayValue, customerId, depositId, depositTypeId, decreasePercentage, productCategoryIds, productionOrderId, null);
                
                // The viewer opens as a separate maximized window centered on the screen, and its
                // title is given as a resource key.
                WindowsManager.OpenWindow(new CrystalViewerWindow(crystalViewerViewModel)
                {
                    SizeToContent = SizeToContent.Manual,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    WindowState = WindowState.Maximized
                }, "Views.MainWindow.Menu.Items.SemiFinishedProductionOrderRowsStocks.Text");
                
            }
            catch (Exception)
            {

            }
        }

        public override void CreateReport()
        {
        }
    }
}
