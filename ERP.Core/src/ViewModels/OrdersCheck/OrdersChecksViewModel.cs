/*
 * Backs a WPF order-check list: it keeps filter values, queries a database view of order-check
 * rows, and offers commands to filter, export to Excel, undock the list, bulk-select rows and open
 * a BOM orders recap for one row. LoadOrdersChecks is the central path: it cancels any earlier
 * load through the shared CancellationTokenSource, clears OrdersChecks and AvailableDeposits,
 * loads deposits and then order rows, and wraps each row together with that deposit collection.
 * The constructor, SelectedTimespan, FilterCommand and closing the filter drawer all start this
 * load. Lazily built search-list view models feed the filter pickers and are disposed with this
 * view model, and export availability is re-evaluated on each validation tick and around each
 * load.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BomOrdersRecap;
using ERP.Core.UserControls.OrdersChecks;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomOrdersRecap;
using ERP.Core.ViewModels.OrdersChecks;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Interfaces;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.OrdersCheck
{
    /// <summary>
    /// Filter values sit in plain properties and are read only when a query runs. Of the filters,
    /// only SelectedTimespan reloads when it changes; the rest take effect at the next
    /// FilterCommand or when the filter drawer closes.
    /// </summary>
    public class OrdersChecksViewModel : Base.BaseViewModel, ISensibleMenuItem
    {
        #region Properties

        #region Commands

        private DelegateCommand _closeFiltersCommand;
        public DelegateCommand CloseFiltersCommand
        {
            get
            {
                if (_closeFiltersCommand == null)
                {
                    // CanCloseFilters returns true for every parameter, so this command is always
                    // enabled; executing it closes the drawer and then reloads.
                    _closeFiltersCommand = new DelegateCommand(param => CloseFilters(param), param => CanCloseFilters(param));
                }

                return _closeFiltersCommand;
            }
        }

        private DelegateCommand _filterCommand;
        public DelegateCommand FilterCommand
        {
            get
            {
                if (_filterCommand == null)
                {
                    // Has no can-execute predicate, so filtering can be started even while a load
                    // is running; the new load cancels the running one.
                    _filterCommand = new DelegateCommand(param => LoadOrdersChecks());
                }

                return _filterCommand;
            }
        }

        private DelegateCommand _exportExcelCommand;
        public DelegateCommand ExportExcelCommand
        {
            get
            {
                if (_exportExcelCommand == null)
                {
                    // The can-execute state is not tracked automatically; it is raised on each
                    // validation tick and when a load starts, finishes or fails.
                    _exportExcelCommand = new DelegateCommand(param => ExportExcel(), param => CanExportExcel());
                }

                return _exportExcelCommand;
            }
        }

        private DelegateCommand _undockCommand;
        public DelegateCommand UndockCommand
        {
            get
            {
                // The command is built only while CanDispose is false; otherwise the getter
                // returns null and a bound control gets no command.
                if (_undockCommand == null && !CanDispose)
                {
                    _undockCommand = new DelegateCommand(param => Undock());
                }

                return _undockCommand;
            }
        }

        private DelegateCommand _updateSelectionItemsCommand;
        public DelegateCommand UpdateSelectionItemsCommand
        {
            get
            {
                if (_updateSelectionItemsCommand == null)
                {
                    // Expects a List<object> whose first item is the grid's selected items and
                    // whose second item is text that parses as a bool; see UpdateSelectionItems.
                    _updateSelectionItemsCommand = new DelegateCommand(param => UpdateSelectionItems(param as List<object>));
                }

                return _updateSelectionItemsCommand;
            }
        }
        #endregion

        #region Speudo ViewModels

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // Each search-list view model is built on first read with this view model's
                    // Window and then cached until Dispose clears it.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);

                    // The finished-good filter is added once, at creation, so every query of this
                    // search list returns only products whose material type is a finished good.
                    int finishedGoodId = ProductGroupProductTypes.FinishedGood;
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == finishedGoodId);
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
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
        }

        private GeographicsSearchListViewModel _geographicsSearchListViewModel;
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
        }

        #endregion

        #region ComboBoxItems

        private Dictionary<int, string> _transportAreaComboItems;
        public Dictionary<int, string> TransportAreaComboItems
        {
            get
            {
                if (_transportAreaComboItems == null)
                {
                    // Loaded once on first read from non-deleted transport areas, keyed by Id with
                    // the description as text; nothing in this class clears or refreshes the
                    // cached dictionary afterwards.
                    using (var crmContactsTypeModel = new TransportAreaModel())
                    {
                        _transportAreaComboItems = crmContactsTypeModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _transportAreaComboItems;
            }
        }

        private Dictionary<int, string> _depositsComboItems;
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (var depotsModel = new DepositModel())
                    {
                        // Display text joins code and description, so a deposit with code "D01"
                        // and description "Main" shows as "D01 - Main"; like the transport areas,
                        // it is cached after the first read.
                        _depositsComboItems = depotsModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositsComboItems;
            }
        }
        #endregion

        #region Filters

        /// <summary>
        /// Defaults to 6. The setter starts a reload before raising the change, without awaiting
        /// it. When the value is 0, LoadStocks drops rows whose stock totals zero.
        /// </summary>
        private int _selectedTimespan = 6;
        public int SelectedTimespan
        {
            get => _selectedTimespan;
            set
            {
                _selectedTimespan = value;
                LoadOrdersChecks();
                NotifyPropertyChanged(nameof(SelectedTimespan));
            }
        }

        /// <summary>
        /// CustomerId and ExternalCustomerId write the same value into both fields and raise both
        /// notifications, so controls bound to either name stay in step; the query reads
        /// CustomerId.
        /// </summary>
        private int? _customerId;
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                _externalCustomerId = value;
                NotifyPropertyChanged(nameof(ExternalCustomerId));
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        private int? _externalCustomerId;
        public int? ExternalCustomerId
        {
            get => _externalCustomerId;
            set
            {
                _externalCustomerId = value;
                _customerId = value;
                NotifyPropertyChanged(nameof(ExternalCustomerId));
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        private int? _supplierId;
        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        private int? _depositId;
        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        private int? _productId;
        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        private string _mixedFilterString;
        public string MixedFilterString
        {
            get => _mixedFilterString;
            set
            {
                _mixedFilterString = value;
                NotifyPropertyChanged(nameof(MixedFilterString));
            }
        }

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start after the current end is stored as null rather than rejected: with
                // EndDate on the 10th, a StartDate on the 12th becomes null, which drops the lower
                // date bound from the query.
                _startDate = value <= EndDate || EndDate == null ? value : null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirrors StartDate: an end before the current start is stored as null, which
                // removes the upper date bound.
                _endDate = value >= StartDate || StartDate == null ? value : null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        private int? _cityId;
        public int? CityId
        {
            get => _cityId;
            set
            {
                _cityId = value;
                NotifyPropertyChanged(nameof(CityId));
            }
        }

        private int? _transportAreaId;
        public int? TransportAreaId
        {
            get => _transportAreaId;
            set
            {
                _transportAreaId = value;
                NotifyPropertyChanged(nameof(TransportAreaId));
            }
        }
        #endregion

        #region Async Handling
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Built lazily on read, so reading the Token always yields a live source. The setter and
        /// SetCancellationTokenSource replace the stored source without cancelling or disposing the
        /// previous one; only LoadOrdersChecks cancels and disposes it.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }

                return _cancellationTokenSource;
            }

            set
            {
                _cancellationTokenSource = value;
            }
        }

        public void SetCancellationTokenSource(CancellationTokenSource value)
        {
            _cancellationTokenSource = value;
        }

        #endregion

        private bool _isSelectable;
        /// <summary>
        /// Switches export between selected rows only and the whole list, and changes how
        /// CanExportExcel decides.
        /// </summary>
        public bool IsSelectable
        {
            get => _isSelectable;
            set
            {
                _isSelectable = value;
                NotifyPropertyChanged(nameof(IsSelectable));
            }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }

            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }


        /// <summary>
        /// Holds the token passed to both queries of the running load; it is set only once the
        /// initial pause ends without cancellation. A run that returns early because it was
        /// cancelled leaves this field and IsLoading for the newer run to set.
        /// </summary>
        public CancellationToken _currentCancellationToken = CancellationToken.None;

        #region Collections

        private ObservableCollection<OrderCheckItemWrapper> _OrdersChecks;
        /// <summary>
        /// Created once and only cleared, never replaced, so bindings keep the same instance across
        /// reloads.
        /// </summary>
        public ObservableCollection<OrderCheckItemWrapper> OrdersChecks
        {
            get
            {
                if (_OrdersChecks == null)
                {
                    _OrdersChecks = new ObservableCollection<OrderCheckItemWrapper>();
                }

                return _OrdersChecks;
            }
        }

        private ObservableCollection<Deposit> _availableDeposits;
        public ObservableCollection<Deposit> AvailableDeposits
        {
            get
            {
                if (_availableDeposits == null)
                {
                    _availableDeposits = new ObservableCollection<Deposit>();
                }

                return _availableDeposits;
            }
        }

        #endregion

        #region Callbacks
        /// <summary>
        /// Each string is passed to Include on the order-check query; null means no includes.
        /// LookFor is the callback supplied to the constructor.
        /// </summary>
        public List<string> DefaultIncludes { get; set; }
        public Func<Func<OrderCheckItemWrapper, bool>, Task> LookFor { get; set; }
        #endregion

        #region Permissions Properties
        /// <summary>
        /// All default to false until SetPermissions runs; CanExportExcelPermission gates
        /// ExportExcelCommand.
        /// </summary>
        public bool CanAddPermission { get; set; }
        public bool CanEditPermission { get; set; }
        public bool CanViewPermission { get; set; }
        public bool CanExportExcelPermission { get; set; }
        public bool CanExportCrystalPermission { get; set; }
        public bool CanDuplicatePermission { get; set; }
        public bool CanDeletePermission { get; set; }
        #endregion
        #endregion

        #region Builder
        /// <summary>
        /// StartDate must be set before EndDate: while EndDate is still null, today is accepted as
        /// the start, and then today passes the end check against that start. The load is started
        /// without being awaited, so the constructor returns while it runs.
        /// </summary>
        public OrdersChecksViewModel(Func<Func<OrderCheckItemWrapper, bool>, Task> lookFor) : base(true)
        {
            LookFor = lookFor;
            StartDate = DateTime.Today;
            EndDate = DateTime.Today;
            LoadOrdersChecks();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Wrapper selection changes are not observed here, so the periodic tick is what re-enables
        /// or disables export after rows are selected or cleared.
        /// </summary>
        public override async Task OnValidationTickElapsed()
        {
            ExportExcelCommand.RaiseCanExecuteChanged();
            await base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Any exception, including the cancellation that ToListAsync raises when a newer load
        /// cancels this one, is caught and only turns the busy flag off and refreshes export;
        /// nothing is reported.
        /// </summary>
        public async Task LoadOrdersChecks()
        {
            // Any earlier source is cancelled and dropped so a load still in flight stops; the
            // getter then builds a fresh one whose token this run takes at once.
            if (_cancellationTokenSource != null)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            var token = CancellationTokenSource.Token;

            // Both lists are cleared before the pause, so the grid empties at once when a new load
            // starts.
            OrdersChecks.Clear();
            AvailableDeposits.Clear();

            if (Application.Current.MainWindow != null)
            {
                // Runs synchronously on the main window's dispatcher; with no main window,
                // IsLoading and the export state are left untouched.
                Application.Current.MainWindow.Dispatcher.Invoke(() => { ExportExcelCommand.RaiseCanExecuteChanged(); IsLoading = true; });
            }

            // The short pause lets the busy indicator render and gives a cancelled earlier load
            // time to unwind.
            await Task.Delay(200);
            // A newer call during the pause cancels this token, so of several quick calls only the
            // latest one goes on to query.
            if (token.IsCancellationRequested)
                return;
            // The token was taken before the pause, so it belongs to the source created for
            // this run even if a later load has replaced it since.
            _currentCancellationToken = token;

            try
            {
                // Deposits are loaded first because every wrapper is built with the shared
                // AvailableDeposits collection.
                var availableDeposits = await _loadAvailableDeposits(_currentCancellationToken);

                foreach (var AvailableDeposit in availableDeposits)
                {
                    AvailableDeposits.Add(AvailableDeposit);
                }

                var ordersChecksList = await _loadOrdersChecks(_currentCancellationToken);

                foreach (var OrderCheckItem in ordersChecksList)
                {
                    // For the first 100 rows a 1 ms delay per row yields, so the grid fills
                    // visibly; later rows are added without a pause. With 250 rows there are 100
                    // delays.
                    if (OrdersChecks.Count < 100)
                        await Task.Delay(1);

                    // Checked per row so that a cancelled run stops adding its rows once a newer
                    // run has cleared the list.
                    if (token.IsCancellationRequested)
                        return;

                    var OrderCheckItemWrapper = new OrderCheckItemWrapper(OrderCheckItem, AvailableDeposits);

                    OrdersChecks.Add(OrderCheckItemWrapper);
                }

                // Resetting to None marks that no load is running.
                _currentCancellationToken = CancellationToken.None;

                if (Application.Current.MainWindow != null)
                {
                    // OrdersChecks is notified as a whole after the loop, besides the per-row
                    // collection changes.
                    Application.Current.MainWindow.Dispatcher.Invoke(() => { IsLoading = false; ExportExcelCommand.RaiseCanExecuteChanged(); NotifyPropertyChanged(nameof(OrdersChecks)); });
                }

            }
            catch (Exception)
            {
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() => { ExportExcelCommand.RaiseCanExecuteChanged(); IsLoading = false; });
                }
            }
        }

        /// <summary>
        /// Stocks are loaded one wrapper at a time against AvailableDeposits. The loop walks a
        /// ToList copy because the callback can remove the current wrapper from OrdersChecks, which
        /// would break direct enumeration. With SelectedTimespan 0, a wrapper whose stock values
        /// sum to zero is removed; DefaultIfEmpty makes a wrapper with no stock entries sum to zero
        /// too, so it is removed as well. Production-order row stocks are loaded after each
        /// wrapper's own stocks.
        /// </summary>
        public async Task LoadStocks(ObservableCollection<Deposit> deposits)
        {
            foreach (var OrderCheckItemWrapper in this.OrdersChecks.ToList())
            {
                await OrderCheckItemWrapper.LoadStocks(AvailableDeposits, () => { if (SelectedTimespan == 0) { if (OrderCheckItemWrapper.Stocks.Select(x => x.Value).DefaultIfEmpty().Sum() == decimal.Zero) { OrdersChecks.Remove(OrderCheckItemWrapper); } } });
                await OrderCheckItemWrapper.LoadProductionOrderRowsStocks();
            }
        }

        /// <summary>
        /// A null customExpression adds no filter. Dates are compared by day through TruncateTime,
        /// so time parts are ignored. The document-number filter applies only to non-empty text and
        /// matches a substring. Customer and product filter only when non-null and non-zero:
        /// CustomerId 0 returns all customers, while 42 keeps only rows with customer 42. Rows are
        /// sorted by CustomerName1 and then by document number.
        /// </summary>
        public async Task<List<OrderCheckItem>> _loadOrdersChecks(CancellationToken _currentCancellationToken, Expression<Func<OrderCheckItem, bool>> customExpression = null)
        {
            using (var dbContext = new ERP.Database.Views.ViewsDbContext(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                IQueryable<OrderCheckItem> query = dbContext.OrdersChecksEditableList.Where(customExpression ?? (x => true))
                                               .Where(x => (StartDate == null || System.Data.Entity.DbFunctions.TruncateTime(x.DocumentDate) >= System.Data.Entity.DbFunctions.TruncateTime(StartDate))
                                                        && (EndDate == null || System.Data.Entity.DbFunctions.TruncateTime(x.DocumentDate) <= System.Data.Entity.DbFunctions.TruncateTime(EndDate)))
                                               .Where(x => MixedFilterString != null && MixedFilterString != "" ? x.FormattedDocumentNumber != null && x.FormattedDocumentNumber.Contains(MixedFilterString) : true)
                                               .Where(x => CustomerId != null && CustomerId != 0 ? x.CustomerId != null && x.CustomerId == CustomerId : true)
                                               .Where(x => ProductId != null && ProductId != 0 ? x.ProductId != null && x.ProductId == ProductId : true);

                if (DefaultIncludes != null)
                {
                    foreach (var include in DefaultIncludes)
                        query = query.Include(include);
                }

                query = query.OrderBy(x => x.CustomerName1)
                             .ThenBy(x => x.FormattedDocumentNumber);

                // The filter properties are read when the query runs here. The context is disposed
                // right after the list is built, so any related data the rows need must come
                // through DefaultIncludes.
                var result = await query.ToListAsync(_currentCancellationToken);

                return result;
            }
        }

        /// <summary>
        /// Uses the main ERP connection, while order rows come from the separate views connection,
        /// and filters deposits with the static DepositExpression on OrderCheckItemWrapper.
        /// </summary>
        private async Task<List<Deposit>> _loadAvailableDeposits(CancellationToken _currentCancellationToken)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var deposits = await dbContext.Deposits.Where(OrderCheckItemWrapper.DepositExpression).ToListAsync(_currentCancellationToken);
                return deposits;
            }
        }


        private void UpdateSelectionItems(List<object> param)
        {
            // param[0] must be a ReadOnlyObservableCollection<object> holding only
            // OrderCheckItemWrapper items, or the cast throws. bool.Parse accepts "True" or
            // "false" in any case and throws FormatException on other text. Only the rows passed
            // in change; other rows keep their IsSelected value.
            var OrdersChecks = ((ReadOnlyObservableCollection<object>)param[0]).Cast<OrderCheckItemWrapper>().ToList();
            bool SelectionState = bool.Parse(param[1].ToString());

            foreach (var OrderCheckItemWrapper in OrdersChecks)
                OrderCheckItemWrapper.IsSelected = SelectionState;
        }

        #endregion

        #region Command Methods

        private bool CanCloseFilters(object param)
        {
            return true;
        }
        /// <summary>
        /// Closing the filter drawer applies the filters: the drawer closes first, then the list
        /// reloads with the current values.
        /// </summary>
        private async Task CloseFilters(object param)
        {
            DrawerHost.CloseDrawerCommand.Execute(param, null);
            await LoadOrdersChecks();
        }

        private bool CanExportExcel()
        {
            // Needs the export permission in every case. With rows and IsSelectable false, export
            // is enabled. With IsSelectable true, at least one row must be selected. With an empty
            // list and IsSelectable false, the condition becomes "any selected and selectable",
            // which is false, so an empty list can never be exported.
            return CanExportExcelPermission && (!OrdersChecks.Any() || IsSelectable ? OrdersChecks.Where(x => x.IsSelected).Any() && IsSelectable : true);
        }

        private void ExportExcel()
        {
            if (IsSelectable)
            {
                // The selected rows are copied into a new collection, and the page limit equals
                // their count; in the other branch the live list and its full count are passed
                // instead.
                using (var viewModel = new OrdersChecksViewExportViewModel(new ObservableCollection<OrderCheckItemWrapper>(OrdersChecks.Where(x => x.IsSelected))))
                {
                    viewModel.PageLimit = OrdersChecks.Where(x => x.IsSelected).Count();
                    var window = new BaseViewExportWindow(viewModel);
                    // The export view model is disposed as the using block ends after
                    // OpenWindowDialog returns.
                    WindowsManager.OpenWindowDialog(window, Application.Current.MainWindow, "EXPORT EXCEL");
                }
            }
            else
            {
                using (var viewModel = new OrdersChecksViewExportViewModel(OrdersChecks))
                {
                    viewModel.PageLimit = OrdersChecks.Count;
                    var window = new BaseViewExportWindow(viewModel);
                    WindowsManager.OpenWindowDialog(window, Application.Current.MainWindow, "EXPORT EXCEL");
                }
            }
        }

        public void Undock()
        {
            // Opens a fresh OrdersChecks user control in a maximized child window sized by the
            // window, not by its content, titled from a resource string.
            var customerItemsView = new UserControls.OrdersChecks.OrdersChecks();

            var contentPresenter = ContentPresenterTemplate.BuildContentPresenterTemplate(customerItemsView);

            var window = new Child(contentPresenter)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };

            WindowsManager.OpenWindow(window, Properties.Resources.Views_MainWindow_Menu_Items_AvailableDeliveriesCheck_Text);
        }

        private DelegateCommand _openPriceRecapCommand;
        public DelegateCommand OpenPriceRecapCommand
        {
            get
            {
                if (_openPriceRecapCommand == null)
                {
                    // The row arrives as the command parameter cast to OrderCheckItemWrapper;
                    // CanOpenBomOrdersRecap returns true for any parameter.
                    _openPriceRecapCommand = new DelegateCommand(param => OpenBomOrdersRecap(param as OrderCheckItemWrapper), param => CanOpenBomOrdersRecap(param as OrderCheckItemWrapper));
                }

                return _openPriceRecapCommand;
            }
        }

        public void OpenBomOrdersRecap(OrderCheckItemWrapper param)
        {
            // The recap is built from the row's ProductId and shown in a maximized window centred
            // on the screen.
            var view = new BomOrdersRecapView() { DataContext = new BomOrdersRecapViewModel(param.OrderCheckItem.ProductId, 10) };

            var window = new Child(view) { WindowState = WindowState.Maximized, WindowStartupLocation = WindowStartupLocation.CenterScreen, SizeToContent = SizeToContent.Manual };

            WindowsManager.OpenWindow(window, "Default.Actions.BomRecap.Button.Text");
        }

        public bool CanOpenBomOrdersRecap(OrderCheckItemWrapper param)
        {
            return true;
        }


        #endregion

        #region Dispose
        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            // base.Dispose runs on every call; only the cleanup below is guarded by disposedValue.
            // Each search list is reached through its getter, so one that was never used is
            // created here and then disposed.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    ProductsSearchListViewModel.Dispose();
                    _productsSearchListViewModel = null;

                    CustomersSearchListViewModel.Dispose();
                    _customersSearchListViewModel = null;

                    SuppliersSearchListViewModel.Dispose();
                    _suppliersSearchListViewModel = null;

                    GeographicsSearchListViewModel.Dispose();
                    _geographicsSearchListViewModel = null;
                }

                disposedValue = true;
            }
        }
        #endregion

        #region Permissions
        /// <summary>
        /// The argument order (edit, add, view, Excel export, Crystal export, duplicate, delete)
        /// differs from the property order, so callers must pass edit first. The export command's
        /// state is not raised here; it updates at the next validation tick or load.
        /// </summary>
        public void SetPermissions(bool canEditPermission, bool canAddPermission, bool canViewPermission, bool canExportExcelPermission, bool canExportCrystalPermission, bool canDuplicatePermission, bool canDeletePermission)
        {
            CanEditPermission = canEditPermission;
            CanAddPermission = canAddPermission;
            CanViewPermission = canViewPermission;
            CanExportExcelPermission = canExportExcelPermission;
            CanExportCrystalPermission = canExportCrystalPermission;
            CanDuplicatePermission = canDuplicatePermission;
            CanDeletePermission = canDeletePermission;
        }
        #endregion
    }
}
