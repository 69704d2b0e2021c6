/*
 * Shows a MahApps Metro dialog where the user decides, for trip rows, whether a delivery keeps its
 * theoretical quantity or adapts to what production really yielded, storing the choice in each
 * item's nullable Result. The dialog control builds its view model around a single item. A second
 * constructor takes a collection of items; in that mode confirming is allowed only once every item
 * has a Result, and cancelling clears every Result. Each item view model reads display values from
 * the database context it was given (order number, product code, customer, order user, stock,
 * pallet breakdowns and tolerance warnings), caching most of them on first read. Every close path
 * hides the dialog through DialogManager, using the window and dialog instance stored at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows.Controls;

using TomsToolbox.Essentials;

using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.TripPlannings;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.TripPlannings;
using ERP.Domain.Helpers;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Asks how one trip row follows what was produced; the choice ends up in the item's Result.
    /// </summary>
    public partial class TripRowAdaptQuantityToProductionDialog : CustomDialog
    {
        /// <summary>
        /// Passes this dialog instance to the view model so its commands can hide it later.
        /// DataContext is set before InitializeComponent so the bindings that InitializeComponent
        /// creates find the view model straight away.
        /// </summary>
        public TripRowAdaptQuantityToProductionDialog(TripRowAdaptQuantityToProductionItemViewModel item, MetroWindow window)
        {
            this.DataContext = new TripRowAdaptQuantityToProductionDialogViewModel(item, window, this);
            InitializeComponent();
        }
    }

    /// <summary>
    /// Runs in one of two modes chosen by the constructor: a single item
    /// (TripRowAdaptQuantityToProductionItem) or a collection
    /// (TripRowAdaptQuantityToProductionItems). The other member stays null. Window and
    /// CustomDialog must both be set, because every close path calls
    /// DialogManager.HideMetroDialogAsync with them.
    /// </summary>
    public class TripRowAdaptQuantityToProductionDialogViewModel : BaseViewModel
    {
        #region Properties

        private DelegateCommand _closeDialogCommand;
        /// <summary>
        /// The command is created on first read and the same instance is returned afterwards, so
        /// bindings and RaiseCanExecuteChanged calls all act on one object. The other command
        /// properties follow the same pattern.
        /// </summary>
        public DelegateCommand CloseDialogCommand
        {
            get
            {
                if (_closeDialogCommand == null)
                    _closeDialogCommand = new DelegateCommand(param => CloseDialog());

                return _closeDialogCommand;
            }
        }

        private DelegateCommand _openAvailableDeliveriesChecksCommand;
        public DelegateCommand OpenAvailableDeliveriesChecksCommand
        {
            get
            {
                if (_openAvailableDeliveriesChecksCommand == null)
                    _openAvailableDeliveriesChecksCommand = new DelegateCommand(param => OpenAvailableDeliveriesChecks(param));

                return _openAvailableDeliveriesChecksCommand;
            }
        }

        /// <summary>
        /// The dialog instance handed to HideMetroDialogAsync; it has to be the one shown on Window
        /// for the hide to find it.
        /// </summary>
        public CustomDialog CustomDialog { get; set; }

        public MetroWindow Window { get; set; }

        private DelegateCommand _closeDialogAndSetResultCommand;
        public DelegateCommand CloseDialogAndSetResultCommand
        {
            get
            {
                if (_closeDialogAndSetResultCommand == null)
                    _closeDialogAndSetResultCommand = new DelegateCommand(param => CloseDialogAndSetResult(param));

                return _closeDialogAndSetResultCommand;
            }
        }

        /// <summary>
        /// Only set by the collection constructor; CanConfirmDialog, CloseDialog and the
        /// parameterless CloseDialogAndSetResult work on it.
        /// </summary>
        public ObservableCollection<TripRowAdaptQuantityToProductionItemViewModel> TripRowAdaptQuantityToProductionItems { get; set; }

        private TripRowAdaptQuantityToProductionItemViewModel _tripRowAdaptQuantityToProductionItem;
        /// <summary>
        /// Only set by the single-item constructor; CloseDialogAndSetResult(object) writes the
        /// chosen option into this item.
        /// </summary>
        public TripRowAdaptQuantityToProductionItemViewModel TripRowAdaptQuantityToProductionItem
        {
            get
            {
                return _tripRowAdaptQuantityToProductionItem;
            }

            set
            {
                _tripRowAdaptQuantityToProductionItem = value;
                NotifyPropertyChanged("TripRowAdaptQuantityToProductionItem");
            }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Single-item mode. TripRowAdaptQuantityToProductionItems is left null.
        /// </summary>
        public TripRowAdaptQuantityToProductionDialogViewModel(TripRowAdaptQuantityToProductionItemViewModel tripRowAdaptQuantityToProductionItem, MetroWindow window, CustomDialog customDialog) : base(true)
        {
            TripRowAdaptQuantityToProductionItem = tripRowAdaptQuantityToProductionItem;
            Window = window;
            CustomDialog = customDialog;
        }

        /// <summary>
        /// Collection mode. TripRowAdaptQuantityToProductionItem is left null.
        /// </summary>
        public TripRowAdaptQuantityToProductionDialogViewModel(ObservableCollection<TripRowAdaptQuantityToProductionItemViewModel> tripRowAdaptQuantityToProductionItems, MetroWindow window, CustomDialog customDialog) : base(true)
        {
            TripRowAdaptQuantityToProductionItems = tripRowAdaptQuantityToProductionItems;
            Window = window;
            CustomDialog = customDialog;
        }

        #endregion Constructors

        #region Methods

        #region Public

        /// <summary>
        /// Toggles the selected row between DeliveryTheorical and no choice. For example, null
        /// becomes DeliveryTheorical, DeliveryTheorical becomes null, and AdaptToReality is
        /// replaced by DeliveryTheorical. So each row holds at most one option at a time.
        /// </summary>
        public void SetResultDeliveryTheorical(object selectedItem)
        {
            if (selectedItem == null)
                return;

            TripRowAdaptQuantityToProductionItemViewModel output = selectedItem as TripRowAdaptQuantityToProductionItemViewModel;
            if (output.Result == TripRowAdaptQuantityToProductionDialogOptions.DeliveryTheorical)
                output.Result = null;
            else
                output.Result = TripRowAdaptQuantityToProductionDialogOptions.DeliveryTheorical;

            // Any Result change can flip whether every row is answered, so the confirm button must
            // re-query CanConfirmDialog.
            ConfirmDialogCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Mirror of SetResultDeliveryTheorical for AdaptToReality. Clicking the same option twice
        /// clears the row, and the confirm command is re-evaluated afterwards.
        /// </summary>
        public void SetResultAdaptToReality(object selectedItem)
        {
            if (selectedItem == null)
                return;

            TripRowAdaptQuantityToProductionItemViewModel output = selectedItem as TripRowAdaptQuantityToProductionItemViewModel;
            if (output.Result == TripRowAdaptQuantityToProductionDialogOptions.AdaptToReality)
                output.Result = null;
            else
                output.Result = TripRowAdaptQuantityToProductionDialogOptions.AdaptToReality;

            ConfirmDialogCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The command parameter goes through Convert.ToInt32 and is then cast to the enum, so the
        /// parameter can be a number or a numeric string from XAML. The hide call is not awaited,
        /// so this method returns before the dialog has finished closing.
        /// </summary>
        public void CloseDialogAndSetResult(object result)
        {
            TripRowAdaptQuantityToProductionItem.Result = (TripRowAdaptQuantityToProductionDialogOptions?)Convert.ToInt32(result);
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        /// <summary>
        /// Parameterless overload for collection mode. It wipes every row's choice before hiding,
        /// so no partial answers remain. CloseDialogAndSetResultCommand calls the other overload,
        /// not this one.
        /// </summary>
        public void CloseDialogAndSetResult()
        {
            if (TripRowAdaptQuantityToProductionItems != null && TripRowAdaptQuantityToProductionItems.Any())
                TripRowAdaptQuantityToProductionItems.ForEach(x => x.Result = null);

            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        /// <summary>
        /// True only when every row has an option. All returns true on an empty collection, so an
        /// empty list can be confirmed immediately.
        /// </summary>
        public bool CanConfirmDialog()
        {
            return TripRowAdaptQuantityToProductionItems.All(x => x.Result != null);
        }

        /// <summary>
        /// Confirming only hides the dialog; the Results already set on the items are what remain
        /// as the outcome.
        /// </summary>
        public void ConfirmDialog()
        {
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        /// <summary>
        /// Cancel path: in collection mode every Result is reset to null before hiding. In
        /// single-item mode the item's Result is left as it was.
        /// </summary>
        public void CloseDialog()
        {
            if (TripRowAdaptQuantityToProductionItems != null && TripRowAdaptQuantityToProductionItems.Any())
            {
                foreach (TripRowAdaptQuantityToProductionItemViewModel viewModel in TripRowAdaptQuantityToProductionItems)
                    viewModel.Result = null;
            }

            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        /// <summary>
        /// Opens the available-deliveries check in a maximized child window, pre-filtered to the
        /// selected row's sales order row. The date range runs from the earliest to the latest
        /// shipping date of that row's non-deleted deliveries, and the text filter is the row's
        /// OrderNumber. FirstAsync throws when no delivery matches.
        /// </summary>
        public async void OpenAvailableDeliveriesChecks(object selectedItem)
        {
            if (selectedItem == null)
                return;

            TripRowAdaptQuantityToProductionItemViewModel tripRowAdaptQuantityToProductionItem = selectedItem as TripRowAdaptQuantityToProductionItemViewModel;

            AvailableDeliveriesChecks availableDeliveries = new AvailableDeliveriesChecks(false);

            AvailableDeliveriesViewModel availableDeliveriesViewModel = (availableDeliveries.DataContext as AvailableDeliveriesChecksViewModel).AvailableDeliveriesViewModel;
            // StartDate is the smallest ShippingDate among the sales order row's non-deleted
            // deliveries (ascending order, first element).
            availableDeliveriesViewModel.StartDate = await tripRowAdaptQuantityToProductionItem.DbContext.Deliveries.Where(x => !x.IsDeleted && x.SalesOrderRowId != null && x.SalesOrderRowId == tripRowAdaptQuantityToProductionItem.DeliveryModel.Entity.SalesOrderRowId).Select(x => x.ShippingDate).OrderBy(x => x).FirstAsync();

            availableDeliveriesViewModel = (availableDeliveries.DataContext as AvailableDeliveriesChecksViewModel).AvailableDeliveriesViewModel;
            // EndDate is the largest ShippingDate for the same deliveries (descending order, first
            // element). With a single delivery, StartDate equals EndDate.
            availableDeliveriesViewModel.EndDate = await tripRowAdaptQuantityToProductionItem.DbContext.Deliveries.Where(x => !x.IsDeleted && x.SalesOrderRowId != null && x.SalesOrderRowId == tripRowAdaptQuantityToProductionItem.DeliveryModel.Entity.SalesOrderRowId).Select(x => x.ShippingDate).OrderByDescending(x => x).FirstAsync();

            (availableDeliveries.DataContext as AvailableDeliveriesChecksViewModel).AvailableDeliveriesViewModel.MixedFilterString = tripRowAdaptQuantityToProductionItem.OrderNumber;

            // The window is opened with the control already configured, and
            // LoadAvailableDeliveries runs last. That way the first load uses the date range and
            // filter string set above.
            ERP.Core.UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(new ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child(ApplicationFunctionalities.ContentPresenterTemplate.BuildContentPresenterTemplate(availableDeliveries)) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual, }, Resources.Views_MainWindow_Menu_Items_AvailableDeliveriesCheck_Text);
            (availableDeliveries.DataContext as AvailableDeliveriesChecksViewModel).AvailableDeliveriesViewModel.LoadAvailableDeliveries();
        }

        #endregion Public

        #region Commands

        /// <summary>
        /// CanExecute is tied to CanConfirmDialog. The two SetResult methods raise
        /// CanExecuteChanged so the button enables once every row is answered.
        /// </summary>
        private DelegateCommand _confirmDialogCommand;
        public DelegateCommand ConfirmDialogCommand
        {
            get
            {
                if (_confirmDialogCommand == null)
                    _confirmDialogCommand = new DelegateCommand(
                        param => this.ConfirmDialog(),
                        param => CanConfirmDialog());

                return _confirmDialogCommand;
            }
        }

        private DelegateCommand _setResultDeliveryTheoricalCommand;
        public DelegateCommand SetResultDeliveryTheoricalCommand
        {
            get
            {
                if (_setResultDeliveryTheoricalCommand == null)
                    _setResultDeliveryTheoricalCommand = new DelegateCommand(param => SetResultDeliveryTheorical(param));

                return _setResultDeliveryTheoricalCommand;
            }
        }

        private DelegateCommand _setResultAdaptToRealityCommand;
        public DelegateCommand SetResultAdaptToRealityCommand
        {
            get
            {
                if (_setResultAdaptToRealityCommand == null)
                    _setResultAdaptToRealityCommand = new DelegateCommand(param => SetResultAdaptToReality(param));

                return _setResultAdaptToRealityCommand;
            }
        }

        #endregion Commands

        #endregion Methods
    }

    /// <summary>
    /// One trip row shown in the dialog. It wraps a DeliveryModel, the related production order row
    /// and a shared database context. Its display properties query that context lazily the first
    /// time they are read, not in the constructor.
    /// </summary>
    public class TripRowAdaptQuantityToProductionItemViewModel : BaseViewModel
    {
        #region Properties

        public DeliveryModel DeliveryModel { get; set; }

        public ERP.Database.ProductionOrderRow ProductionOrderRow { get; set; }

        public ERP.Database.ErpDatabaseContainer DbContext { get; set; }

        public MetroWindow Window { get; set; }

        /// <summary>
        /// Null means the user has not chosen yet; the dialog view model sets it, toggles it and
        /// clears it.
        /// </summary>
        private TripRowAdaptQuantityToProductionDialogOptions? _result;
        public TripRowAdaptQuantityToProductionDialogOptions? Result
        {
            get
            {
                return _result;
            }

            set
            {
                _result = value;
                NotifyPropertyChanged("Result");
            }
        }

        /// <summary>
        /// Builds a planned pallet summary from the shipping quantity. Example: quantity 1050, 100
        /// per pallet, UdcNumber 11 leaves remainder 50, so the last pallet holds 1050 − 100×10 =
        /// 50 and the text is "Nr. 10 x 100" then "Nr. 1 x 50". With 1000 and UdcNumber 10 there is
        /// no remainder, giving "Nr. 10 x 100". A QuantityPerPallet of zero or less yields an empty
        /// string.
        /// </summary>
        public string Palletizzazion
        {
            get
            {
                string palletizzazion = string.Empty;
                if (DeliveryModel.QuantityPerPallet > 0)
                {
                    if (((decimal)DeliveryModel.Entity.ShippingQuantity % DeliveryModel.QuantityPerPallet) > 0)
                    {
                        int lastPalletQuantity = (int)((decimal)DeliveryModel.Entity.ShippingQuantity - (DeliveryModel.QuantityPerPallet * (DeliveryModel.UdcNumber - 1)));
                        palletizzazion = String.Format("Nr. {0} x {1}{2}Nr. 1 x {3}", DeliveryModel.UdcNumber - 1, DeliveryModel.QuantityPerPallet.ToString("N0"), Environment.NewLine, lastPalletQuantity);
                    }
                    else
                        palletizzazion = String.Format("Nr. {0} x {1}", DeliveryModel.UdcNumber, DeliveryModel.QuantityPerPallet.ToString("N0"));
                }

                return palletizzazion;
            }
        }

        /// <summary>
        /// Only for locked orders, this lists the pallets actually held for the matching production
        /// order row (same row number, production order id equal to the sales order id). Counted
        /// pallets are not deleted, not downloaded and not yet on an outbound transaction. Unlocked
        /// orders fall back to the planned Palletizzazion. The result is not cached, so every read
        /// queries the database again.
        /// </summary>
        public string RealPalletizzazion
        {
            get
            {
                string realPalletizzazion = string.Empty;
                if (DeliveryModel.SalesOrderRowModel.Entity.Order.IsLocked)
                {
                    ERP.Database.ProductionOrderRow productionOrderRow = DbContext.ProductionOrderRows.Where(x => x.RowNumber == DeliveryModel.Entity.SalesOrderRow.RowNumber && x.ProductionOrderId == DeliveryModel.Entity.SalesOrderRow.SalesOrderId && !x.IsDeleted).FirstOrDefault();
                    List<decimal> pallets = DbContext.Pallets.Where(x => x.ProductId == productionOrderRow.ProductId && x.ProductionOrderRowId == productionOrderRow.Id && x.OutboundProductTransactionRowId == null && !x.IsDeleted && !x.HasBeenDownloaded).Select(x => x.Quantity).ToList();

                    Dictionary<decimal, int> palletsPacking = new Dictionary<decimal, int>();
                    // Counts pallets per distinct quantity. For example, quantities [100, 100,
                    // 100, 50] give {100: 3, 50: 1}, which renders as "Nr. 3 x 100" and "Nr. 1 x
                    // 50", most common size first.
                    foreach (decimal quantity in pallets.Distinct())
                        palletsPacking.Add(quantity, pallets.Count(x => x == quantity));

                    palletsPacking = palletsPacking.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, y => y.Value);
                    foreach (var palletPacking in palletsPacking)
                        realPalletizzazion += String.Format("Nr. {0} x {1}\n", palletPacking.Value, palletPacking.Key.ToString("N0"));

                    return realPalletizzazion;
                }

                return Palletizzazion;
            }
        }

        /// <summary>
        /// Computed once and cached as an anonymous object with HasTolerance, Range and Actual,
        /// which bindings read by property name. When the delivery cannot be checked or has no
        /// warning, it holds HasTolerance false with zero Range and Actual.
        /// </summary>
        private object _deliveryTolerance;
        public object DeliveryTolerance
        {
            get
            {
                if (_deliveryTolerance == null)
                {
                    bool canCheckDelivery = ToleranceHelper.CanCheckDeliverySync(DeliveryModel.Entity.Id, DbContext);
                    if (canCheckDelivery)
                    {
                        ERP.Database.SalesOrderRow salesOrderRow = DbContext.Deliveries.Where(x => x.Id == DeliveryModel.Entity.Id).Select(x => x.SalesOrderRow).Include("Order").FirstOrDefault();

                        // The delivery's ShippingQuantity is used as the amount to send, so this
                        // tolerance reflects the theoretical quantity.
                        decimal scheduledTripRow = ToleranceHelper.GetTripRowScheduledToSendSync(0, DeliveryModel.Entity.Id, DeliveryModel.Entity.ShippingQuantity, DbContext);
                        bool hasTripRowToleranceWarning = ToleranceHelper.HasTripRowToleranceWarningSync(DeliveryModel.Entity.Id, scheduledTripRow, DbContext);
                        if (hasTripRowToleranceWarning)
                        {
                            ToleranceHelperItem toleranceWarning = ToleranceHelper.GetTripRowToleranceWarningSync(DeliveryModel.Entity.Id, scheduledTripRow, DbContext);
                            _deliveryTolerance = new
                            {
                                HasTolerance = true,
                                Range = toleranceWarning.TolerancePercentage,
                                Actual = toleranceWarning.CurrentPercentage
                            };
                            return _deliveryTolerance;
                        }
                    }

                    _deliveryTolerance = new
                    {
                        HasTolerance = false,
                        Range = 0m,
                        Actual = 0m
                    };
                }

                return _deliveryTolerance;
            }
        }

        /// <summary>
        /// Same procedure as DeliveryTolerance, but the amount to send is
        /// DeliveryModel.StockQuantity. This shows the tolerance if the trip row followed what
        /// production actually put in stock. It is cached once per item.
        /// </summary>
        private object _productionTolerance;
        public object ProductionTolerance
        {
            get
            {
                if (_productionTolerance == null)
                {
                    bool canCheckDelivery = ToleranceHelper.CanCheckDeliverySync(DeliveryModel.Entity.Id, DbContext);
                    if (canCheckDelivery)
                    {
                        ERP.Database.SalesOrderRow salesOrderRow = DbContext.Deliveries.Where(x => x.Id == DeliveryModel.Entity.Id).Select(x => x.SalesOrderRow).Include("Order").FirstOrDefault();

                        decimal scheduledTripRow = ToleranceHelper.GetTripRowScheduledToSendSync(0, DeliveryModel.Entity.Id, DeliveryModel.StockQuantity, DbContext);
                        bool hasTripRowToleranceWarning = ToleranceHelper.HasTripRowToleranceWarningSync(DeliveryModel.Entity.Id, scheduledTripRow, DbContext);
                        if (hasTripRowToleranceWarning)
                        {
                            ToleranceHelperItem toleranceWarning = ToleranceHelper.GetTripRowToleranceWarningSync(DeliveryModel.Entity.Id, scheduledTripRow, DbContext);
                            _productionTolerance = new
                            {
                                HasTolerance = true,
                                Range = toleranceWarning.TolerancePercentage,
                                Actual = toleranceWarning.CurrentPercentage
                            };
                            return _productionTolerance;
                        }
                    }

                    _productionTolerance = new
                    {
                        HasTolerance = false,
                        Range = 0m,
                        Actual = 0m
                    };
                }

                return _productionTolerance;
            }
        }

        /// <summary>
        /// Formats the order document number with the one-based row number padded to two digits.
        /// For example, RowNumber 4 on document X gives "X.05", and RowNumber 99 gives "X.100". If
        /// no sales order row is found, nothing is cached and the query repeats on every read.
        /// OpenAvailableDeliveriesChecks uses this value as its filter.
        /// </summary>
        private string _orderNumber;
        public string OrderNumber
        {
            get
            {
                if (_orderNumber == null)
                {
                    ERP.Database.SalesOrderRow salesOrderRow = DbContext.Deliveries.Where(x => x.Id == DeliveryModel.Entity.Id).Select(x => x.SalesOrderRow).Include("Order").FirstOrDefault();
                    if (salesOrderRow != null)
                        _orderNumber = salesOrderRow.Order.DocumentNumber + "." + (salesOrderRow.RowNumber + 1).ToString("00");
                }

                return _orderNumber;
            }
        }

        /// <summary>
        /// Caches the product code of the delivery's sales order row; a missing product leaves it
        /// null, so it is queried again next time.
        /// </summary>
        private string _productCode;
        public string ProductCode
        {
            get
            {
                if (_productCode == null)
                {
                    ERP.Database.Product product = DbContext.Deliveries.Where(x => x.Id == DeliveryModel.Entity.Id).Select(x => x.SalesOrderRow.Product).FirstOrDefault();
                    if (product != null)
                        _productCode = product.Code;
                }

                return _productCode;
            }
        }

        /// <summary>
        /// Customer Name1 of the order, with a null name turned into "". An empty name is therefore
        /// cached, while a missing delivery returns null and is re-queried.
        /// </summary>
        private string _holder;
        public string Holder
        {
            get
            {
                if (_holder == null)
                    _holder = DbContext.Deliveries.Where(x => x.Id == DeliveryModel.Entity.Id).Select(x => x.SalesOrderRow.Order.Customer.Name1 ?? "").FirstOrDefault();

                return _holder;
            }
        }

        /// <summary>
        /// Prefers the authentication entity's personal information for the order's user. It falls
        /// back to the plain user name, or "" if neither is found. The AuthenticationEntityModel is
        /// disposed right after its string is read.
        /// </summary>
        private string _orderUser;
        public string OrderUser
        {
            get
            {
                if (_orderUser == null)
                {
                    ERP.Database.SalesOrderRow salesOrderRow = DbContext.Deliveries.Where(x => x.Id == DeliveryModel.Entity.Id).Select(x => x.SalesOrderRow).Include("Order").FirstOrDefault();
                    if (salesOrderRow != null)
                    {
                        var authenticationEntity = ERP.Domain.Components.SessionHandler.GetAuthenticationEntity(salesOrderRow.Order.UserId);
                        if (authenticationEntity != null)
                        {
                            using (AuthenticationEntityModel authenticationModel = new AuthenticationEntityModel(authenticationEntity))
                            {
                                _orderUser = authenticationModel.PersonalInformationsString;
                            }
                        }
                        else
                        {
                            var user = ERP.Domain.Components.SessionHandler.GetUser(salesOrderRow.Order.UserId);
                            _orderUser = user != null ? user.Username : String.Empty;
                        }
                    }
                }

                return _orderUser;
            }
        }

        /// <summary>
        /// Stock available outside quality deposits. For example, StockQuantity 500 with
        /// QualityStock 80 gives 420. It is cached on first read, so later changes to DeliveryModel
        /// are not reflected.
        /// </summary>
        decimal? _stock;
        public decimal Stock
        {
            get
            {
                if (_stock == null)
                    _stock = DeliveryModel.StockQuantity - QualityStock;

                return _stock.Value;
            }
        }

        /// <summary>
        /// Quality deposit stock taken from the stock production order row model; it is cached on
        /// first read and also feeds Stock.
        /// </summary>
        decimal? _qualityStock;
        public decimal QualityStock
        {
            get
            {
                if (_qualityStock == null)
                    _qualityStock = DeliveryModel.StockProductionOrderRowModel.StocksReportQualityDepositsStock;

                return _qualityStock.Value;
            }
        }

        /// <summary>
        /// Queried through its own short-lived views context, opened on the selected views
        /// connection string and disposed after the query. A null result is not cached.
        /// </summary>
        private ERP.Database.Views.OrderRowItem _orderRowItem;
        public ERP.Database.Views.OrderRowItem OrderRowItem
        {
            get
            {
                if (_orderRowItem == null)
                {
                    using (var context = new ERP.Database.Views.ViewsDbContext(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
                        _orderRowItem = context.OrderRowsEditableList.Where(x => x.SalesOrderRowId == DeliveryModel.Entity.SalesOrderRowId).FirstOrDefault();
                }

                return _orderRowItem;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Only stores the references; no database access happens until a lazy property is read.
        /// </summary>
        public TripRowAdaptQuantityToProductionItemViewModel(DeliveryModel deliveryModel, ERP.Database.ProductionOrderRow productionOrderRow, ERP.Database.ErpDatabaseContainer dbContext) : base(true)
        {
            DeliveryModel = deliveryModel;
            ProductionOrderRow = productionOrderRow;
            DbContext = dbContext;
        }

        #endregion Constructors
    }
}
