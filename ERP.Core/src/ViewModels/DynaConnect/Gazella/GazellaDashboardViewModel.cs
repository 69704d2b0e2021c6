/*
 * Backs a dashboard that pushes single records from the local database to the Gazella service on
 * demand. The user first picks ids through lazily created search lists and the notifying id
 * properties, and then runs CallApiCommand with the name of a request. CallApi uses that name to
 * choose one Api call, shows a progress dialog while it runs, reports the returned value in a
 * notification and copies any GazellaException items into Exceptions. Setters for row ids look up
 * the parent purchase order, product transaction or product in DbContext, so selecting a row also
 * fills the id that the request actually sends.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.DynaProductTransactionRows;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.PurchaseOrderRows;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Newtonsoft.Json;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using DynaConnect.Gazella;
using DynaConnect.Gazella.Requests;

using System;
using System.Net.Security;
using System.Net.Sockets;
using MessageBox = System.Windows.MessageBox;
using DynaConnect.Gazella.Requests.Stock;
using DynaConnect.Gazella.Objects.Stock;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.ViewModels.ProductGroups;
using ListView = System.Windows.Controls.ListView;

namespace ERP.Core.ViewModels.DynaConnect.Gazella
{
    /// <summary>
    /// Developer dashboard that sends single records to the warehouse service on demand and
    /// collects the errors it returns into Exceptions.
    /// </summary>
    public class GazellaDashboardViewModel : BaseViewModel
    {
        #region readonly

        /// <summary>
        /// Defaults come from GazellaManager when the view model is created; later changes there
        /// are not picked up.
        /// </summary>
        string _username = GazellaManager.Username;
        
        /// <summary>
        /// Read once from GazellaManager, like the username. The Password setter writes only this
        /// field and never writes back to GazellaManager, so an edited password affects only the
        /// Authenticate requests sent from this dashboard.
        /// </summary>
        string _password = GazellaManager.Password;

        /// <summary>
        /// Stock is requested as of today unless the user picks another date.
        /// </summary>
        DateTime _stockAtDate = DateTime.Today;

        #endregion

        #region SearchLists
        /// <summary>
        /// Each search list is built on its first read and kept for the life of the view model.
        /// Every list gets this view model's Window, so it has to be read only after Window is
        /// available.
        /// </summary>
        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// Binding targets usually trigger the first read. If the view is never shown, no list is
        /// created and Dispose has nothing to release here.
        /// </summary>
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                return _customersSearchListViewModel;
            }
        }

        /// <summary>
        /// Built lazily in the same way as the customers list. Its selection is meant to end up in
        /// SupplierId, which only the "Suppliers" request reads.
        /// </summary>
        private SuppliersDynaSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersDynaSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                    _suppliersSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
                return _suppliersSearchListViewModel;
            }
        }

        /// <summary>
        /// Used to pick ProductId for the "Products" request. Its selection state is separate from
        /// the stock filter list below.
        /// </summary>
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                return _productsDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// A second products list separate from ProductsDynaSearchListViewModel, so the stock
        /// filter keeps its own selection and search state.
        /// </summary>
        private ProductsDynaSearchListViewModel _stockProductsDynaSearchListViewModel;
        public ProductsDynaSearchListViewModel StockProductsDynaSearchListViewModel
        {
            get
            {
                if (_stockProductsDynaSearchListViewModel == null)
                    _stockProductsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                return _stockProductsDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// The row picked here goes into PurchaseOrderRowId, whose setter turns it into the owning
        /// PurchaseOrderId for the "PurchaseOrders" request.
        /// </summary>
        private PurchaseOrderRowDynaSearchListViewModel _purchaseOrderRowDynaSearchListViewModel;
        public PurchaseOrderRowDynaSearchListViewModel PurchaseOrderRowDynaSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowDynaSearchListViewModel == null)
                    _purchaseOrderRowDynaSearchListViewModel = new PurchaseOrderRowDynaSearchListViewModel(Window);
                return _purchaseOrderRowDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Used for the "ProductionOrderRows" request through ProductionOrderRowId, which is
        /// independent of StockProductionOrderRowId.
        /// </summary>
        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsDynaSearchListViewModel;
        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsDynaSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsDynaSearchListViewModel == null)
                    _productionOrderRowsDynaSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(Window);
                return _productionOrderRowsDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Separate from ProductionOrderRowsDynaSearchListViewModel for the same reason: the stock
        /// filter keeps its own selection.
        /// </summary>
        private ProductionOrderRowsDynaSearchListViewModel _stockProductionOrderRowsDynaSearchListViewModel;
        public ProductionOrderRowsDynaSearchListViewModel StockProductionOrderRowsDynaSearchListViewModel
        {
            get
            {
                if (_stockProductionOrderRowsDynaSearchListViewModel == null)
                    _stockProductionOrderRowsDynaSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(Window);
                return _stockProductionOrderRowsDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// A row picked here sets ProductTransactionRowId. That setter then fills
        /// ProductTransactionId, which all seven transaction-based requests send.
        /// </summary>
        private DynaProductTransactionRowsDynaSearchListViewModel _productTransactionRowsDynaSearchListViewModel;
        public DynaProductTransactionRowsDynaSearchListViewModel ProductTransactionRowsDynaSearchListViewModel
        {
            get
            {
                if (_productTransactionRowsDynaSearchListViewModel == null)
                    _productTransactionRowsDynaSearchListViewModel = new DynaProductTransactionRowsDynaSearchListViewModel(Window);
                return _productTransactionRowsDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// The keys are deposit ids and the values are their descriptions. ToDictionary throws if
        /// two non-deleted deposits share an id.
        /// </summary>
        private Dictionary<int, string> _depositComboItems;
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                // Loaded once from non-deleted deposits and then cached; deposits added later do
                // not appear until a new view model is created.
                if (_depositComboItems == null)
                    using (DepositModel depositsModel = new DepositModel())
                        _depositComboItems = depositsModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                return _depositComboItems;
            }
        }
        #endregion

        #region DelegateCommands

        private DelegateCommand _callApiCommand;
        /// <summary>
        /// The command parameter must be a string; any other type makes the cast throw. A null
        /// parameter reaches CallApi as a null string, which matches no case label. In that case
        /// the dialog still opens and closes, and Exceptions is still cleared.
        /// </summary>
        public DelegateCommand CallApiCommand
        {
            get
            {
                if (_callApiCommand == null)
                    _callApiCommand = new DelegateCommand(param => CallApi((string)param));
                return _callApiCommand;
            }
        }

        #endregion

        #region ObservableCollections

        /// <summary>
        /// Errors from the most recent call only; CallApi clears the collection before each
        /// request.
        /// </summary>
        private ObservableCollection<GazellaException> _exceptions;
        /// <summary>
        /// Created on first read, so Exceptions.Clear() in CallApi never runs on a null collection.
        /// Items are added on the thread that runs CallApi's continuation.
        /// </summary>
        public ObservableCollection<GazellaException> Exceptions
        {
            get
            {
                if (_exceptions == null)
                {
                    _exceptions = new ObservableCollection<GazellaException>();
                }
                return _exceptions;
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// Sent unchanged by the "Authenticate" request. The property name passed to
        /// NotifyPropertyChanged is a literal, so renaming the property also means updating that
        /// string.
        /// </summary>
        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                _username = value;
                NotifyPropertyChanged("Username");
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                NotifyPropertyChanged("Password");
            }
        }

        /// <summary>
        /// Read by both the "Customers" and "CustomerStatus" requests. Either request is skipped
        /// when this is null or zero.
        /// </summary>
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

        private int? _supplierId;
        public int? SupplierId
        {
            get { return _supplierId; }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged("SupplierId");
            }
        }

        /// <summary>
        /// Only the "Products" request reads this id. The stock request uses StockProductId
        /// instead.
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

        private int? _purchaseOrderId;
        public int? PurchaseOrderId
        {
            get { return _purchaseOrderId; }
            set
            {
                _purchaseOrderId = value;
                NotifyPropertyChanged("PurchaseOrderId");
            }
        }

        /// <summary>
        /// Selecting a row also sets the owning purchase order, because the purchase order push
        /// works on the order id.
        /// </summary>
        private int? _purchaseOrderRowId;
        /// <summary>
        /// Example: setting this to a row whose PurchaseOrderId is 4 also sets PurchaseOrderId to
        /// 4, and "PurchaseOrders" then pushes order 4. Setting PurchaseOrderId directly afterwards
        /// replaces the value derived from the row.
        /// </summary>
        public int? PurchaseOrderRowId
        {
            get { return _purchaseOrderRowId; }
            set
            {
                // The row id is stored even when the lookup finds no row. In that case only the
                // derived PurchaseOrderId falls back to its default.
                _purchaseOrderRowId = value;
                // An id with no matching row gives FirstOrDefault's default value, which the
                // IsNullOrZero check in CallApi then skips.
                PurchaseOrderId = DbContext.PurchaseOrderRows.Where(x => x.Id == value).Select(x => x.PurchaseOrderId).FirstOrDefault();
                // The PurchaseOrderId setter has already raised this notification. This line
                // raises it again before the row id's own notification.
                NotifyPropertyChanged("PurchaseOrderId");
                NotifyPropertyChanged("PurchaseOrderRowId");
            }
        }

        /// <summary>
        /// Only the "ProductionOrderRows" request reads this id. No parent is derived from it.
        /// </summary>
        private int? _productionOrderRowId;
        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }

        /// <summary>
        /// Shared by "ProductTransactions", "WarehouseTransfer", "Scrap", "Ingress", "Egress",
        /// "SpecialOrder" and "ConsumeEgress". The request name alone decides how this one
        /// transaction id is sent.
        /// </summary>
        private int? _productTransactionId;
        public int? ProductTransactionId
        {
            get { return _productTransactionId; }
            set
            {
                _productTransactionId = value;
                NotifyPropertyChanged("ProductTransactionId");
            }
        }

        /// <summary>
        /// Selecting a row also sets the owning product transaction, which every transaction-based
        /// push uses.
        /// </summary>
        private int? _productTransactionRowId;
        public int? ProductTransactionRowId
        {
            get { return _productTransactionRowId; }
            set
            {
                _productTransactionRowId = value;
                // The lookup runs on every set, including null. A null value matches no row, so
                // the transaction id falls back to its default and every transaction request is
                // then skipped. Example: row 30 belonging to transaction 7 sets
                // ProductTransactionId to 7.
                ProductTransactionId = DbContext.ProductTransactionRows.Where(x => x.Id == value).Select(x => x.ProductTransactionId).FirstOrDefault();
                NotifyPropertyChanged("ProductTransactionId");
                NotifyPropertyChanged("ProductTransactionRowId");
            }
        }

        /// <summary>
        /// This is the only stock value that is checked. When it is null or zero, both "Stock" and
        /// "StockJSON" do nothing.
        /// </summary>
        private int? _stockDepositId;
        public int? StockDepositId
        {
            get { return _stockDepositId; }
            set
            {
                _stockDepositId = value;
                NotifyPropertyChanged("StockDepositId");
            }
        }

        /// <summary>
        /// DateTime cannot be null, so both stock requests always send a date. If the user never
        /// picks one, that date is today.
        /// </summary>
        public DateTime StockAtDate
        {
            get { return _stockAtDate; }
            set
            {
                _stockAtDate = value;
                NotifyPropertyChanged("StockAtDate");
            }
        }

        /// <summary>
        /// This optional filter is passed as it stands to both the request and the JSON export.
        /// Null is not turned into zero.
        /// </summary>
        private int? _stockProductGroupId;
        public int? StockProductGroupId
        {
            get { return _stockProductGroupId; }
            set
            {
                _stockProductGroupId = value;
                NotifyPropertyChanged("StockProductGroupId");
            }
        }

        private int? _stockProductId;
        public int? StockProductId
        {
            get { return _stockProductId; }
            set
            {
                _stockProductId = value;
                NotifyPropertyChanged("StockProductId");
            }
        }

        /// <summary>
        /// This optional filter is passed through unchanged, like the group and product filters.
        /// </summary>
        private int? _stockProductCategoryId;
        public int? StockProductCategoryId
        {
            get { return _stockProductCategoryId; }
            set
            {
                _stockProductCategoryId = value;
                NotifyPropertyChanged("StockProductCategoryId");
            }
        }

        /// <summary>
        /// Selecting a production order row replaces the stock product filter with that row's
        /// product, overwriting any product chosen before.
        /// </summary>
        private int? _stockProductionOrderRowId;
        /// <summary>
        /// Setting StockProductId directly after this keeps that direct value until another row is
        /// selected. The row id itself is also sent as its own filter.
        /// </summary>
        public int? StockProductionOrderRowId
        {
            get { return _stockProductionOrderRowId; }
            set
            {
                // The row id is stored before the product lookup, so it is kept even when no
                // production order row matches.
                _stockProductionOrderRowId = value;
                // If no row matches, the product filter is reset to its default value.
                StockProductId = DbContext.ProductionOrderRows.Where(x => x.Id == value).Select(x => x.ProductId).FirstOrDefault();
                NotifyPropertyChanged("StockProductionOrderRowId");
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Takes no arguments and passes true to the BaseViewModel constructor. All state here is
        /// created lazily or by field initialisers.
        /// </summary>
        public GazellaDashboardViewModel() : base(true) { }

        #endregion

        /// <summary>
        /// Runs one request selected by param behind an indeterminate progress dialog. Requests
        /// that need an id are skipped silently when that id is null or zero. Only
        /// GazellaExceptions are caught and moved into Exceptions; any other exception leaves the
        /// method after the dialog is closed.
        /// </summary>
        private async Task CallApi(string param)
        {
            // Needs the main window to be a MetroWindow, since the dialog is attached to it.
            ProgressDialogController loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
            // No Api call reports progress, so the dialog only shows that work is running until
            // the finally block closes it.
            loader.SetIndeterminate();
            try
            {
                // Cleared before the switch so the list shows only the errors from this call.
                Exceptions.Clear();
                // The string match is exact and case-sensitive. A name with no case here does
                // nothing beyond clearing Exceptions and showing the dialog.
                switch (param)
                {
                    // No id is needed, so this request runs even when Username or Password is
                    // empty. The token it returns is only shown in a notification and is not
                    // stored by this class.
                    case "Authenticate":
                        try
                        {
                            // Each case wraps its Api call in its own try. The catch handles only
                            // GazellaExceptions and copies the contained errors into Exceptions
                            // through _parseGazellaExceptions.
                            string guid = await Api.Authenticate(Username, Password);
                            NotificationAlertManager.Send("Your Token", guid, Notification.Wpf.NotificationType.Success);
                        }
                        catch (GazellaExceptions e)
                        {
                            _parseGazellaExceptions(e);
                        }
                        break;
                    case "Customers":
                        // Every id-based case uses this guard. For example, CustomerId 0 or null
                        // gives no request, no notification and no new entry in Exceptions, so
                        // nothing visible happens.
                        if (!CustomerId.IsNullOrZero())
                        {
                            try
                            {
                                // The call receives the id, not a customer object.
                                // CustomerId.Value is safe here because the guard has already
                                // ruled out null.
                                string guid = await Api.CreateOrUpdateCustomer(CustomerId.Value);
                                NotificationAlertManager.Send("Your Guid", guid, Notification.Wpf.NotificationType.Success);
                            }
                            catch (GazellaExceptions e)
                            {
                                _parseGazellaExceptions(e);
                            }
                        }
                        break;
                    case "CustomerStatus":
                        // Uses the same CustomerId as "Customers" but calls the status endpoint,
                        // which returns a bool instead of a guid.
                        if (!CustomerId.IsNullOrZero())
                        {
                            try
                            {
                                // The notification is Error when status is true and Success when
                                // false.
                                bool status = await Api.CreateOrUpdateCustomerStatus(CustomerId.Value);
                                NotificationAlertManager.Send("Your customer", "", status ? Notification.Wpf.NotificationType.Error : Notification.Wpf.NotificationType.Success);
                            }
                            catch (GazellaExceptions e)
                            {
                                _parseGazellaExceptions(e);
                            }
                        }
                        break;
                    case "Suppliers":
                        if (!SupplierId.IsNullOrZero())
                        {
                            try
                            {
                                // Sends the supplier chosen through SupplierId. The returned guid
                                // is shown but not kept.
                                string guid = await Api.CreateOrUpdateSupplier(SupplierId.Value);
                                NotificationAlertManager.Send("Your Guid", guid, Notification.Wpf.NotificationType.Success);
                            }
                            catch (GazellaExceptions e)
                            {
                                _parseGazellaExceptions(e);
                            }
                        }
                        break;
                    case "Products":
                        if (!ProductId.IsNullOrZero())
                        {
                            try
                            {
                                // Sends the product chosen through ProductId, not the stock filter
                                // product.
                                string guid = await Api.CreateOrUpdateProduct(ProductId.Value);
                                NotificationAlertManager.Send("Your Guid", guid, Notification.Wpf.NotificationType.Success);
                            }
                            catch (GazellaExceptions e)
                            {
                                _parseGazellaExceptions(e);
                            }
                        }
                        break;
                    case "PurchaseOrders":
                        if (!PurchaseOrderId.IsNullOrZero())
                        {
                            try
                            {
                                // PurchaseOrderId is usually filled by selecting a row in
                                // PurchaseOrderRowId. A row-level push is made for the whole
                                // order.
                                string guid = await Api.CreateOrUpdatePurchaseOrder(PurchaseOrderId.Value);
                                NotificationAlertManager.Send("Your Guid", guid, Notification.Wpf.NotificationType.Success);
                            }
                            catch (GazellaExceptions e)
                            {
                                _parseGazellaExceptions(e);
                            }
                        }
                        break;
                    case "ProductionOrderRows":
                        if (!ProductionOrderRowId.IsNullOrZero())
                        {
                            try
                            {
                                // This pushes a single production order row by its id. No parent
                                // order is looked up for it.
                                string guid = await Api.CreateOrUpdateProductionOrderRow(ProductionOrderRowId.Value);
                                NotificationAlertManager.Send("Your Guid", guid, Notification.Wpf.NotificationType.Success);
                            }
                            catch (GazellaExceptions e)
                            {
                                _parseGazellaExceptions(e);
                            }
                        }
                        break;
                    case "ProductTransactions":
                        if (!ProductTransactionId.IsNullOrZero())
                        {
                            try
                            {
                                // The plain "ProductTransactions" request sends the transaction as
                                // a dispatch order.
                                string guid = await Api.CreateOrUpdateDispatchOrder(ProductTransactionId.Value);
                                NotificationAlertManager.Send("Your Guid", guid, Notification.Wpf.NotificationType.Success);
                            }
                            catch (GazellaExceptions e)
                            {
                                _parseGazellaExceptions(e);
                            }
                        }
                        break;
                    // WarehouseTransfer, Scrap, Ingress, Egress, SpecialOrder and ConsumeEgress all
                    // use the same ProductTransactionId as dispatch orders; the case picks which
                    // endpoint gets it.
                    case "WarehouseTransfer":
                        if (!ProductTransactionId.IsNullOrZero())
                        {
                            try
                            {
                                // Uses the same ProductTransactionId as the dispatch order case,
                                // but sends it to the warehouse transfer endpoint.
                                string guid = await Api.CreateOrUpdateWarehouseTransfer(ProductTransactionId.Value);
                                NotificationAlertManager.Send("Your Guid", guid, Notification.Wpf.NotificationType.Success);
                            }
                            catch (GazellaExceptions e)
                            {
                                _parseGazellaExceptions(e);
                            }
                        }
                        break;
                    case "Scrap":
                        if (!ProductTransactionId.IsNullOrZero())
                            {
                            try
                            {
                                // Same guard and same id as the other transaction requests, sent
                                // to the scrap endpoint.
                                string guid = await Api.CreateOrUpdateScrap(ProductTransactionId.Value);
                                NotificationAlertManager.Send("Your Guid", guid, Notification.Wpf.NotificationType.Success);
                            }
                            catch (GazellaExceptions e)
                            {
                                _parseGazellaExceptions(e);
                            }
                        }
                        break;
                    case "Ingress":
                        if (!ProductTransactionId.IsNullOrZero())
                        {
                            try
                            {
                                // Sends the shared ProductTransactionId to the ingress endpoint.
                                string guid = await Api.CreateOrUpdateIngress(ProductTransactionId.Value);
                                NotificationAlertManager.Send("Your Guid", guid, Notification.Wpf.NotificationType.Success);
                            }
                            catch (GazellaExceptions e)
                            {
                                _parseGazellaExceptions(e);
                            }
                        }
                        break;
                    case "Egress":
                        if (!ProductTransactionId.IsNullOrZero())
                        {
                            try
                            {
                                // Sends the shared ProductTransactionId to the egress endpoint.
                                string guid = await Api.CreateOrUpdateEgress(ProductTransactionId.Value);
                                NotificationAlertManager.Send("Your Guid", guid, Notification.Wpf.NotificationType.Success);
                            }
                            catch (GazellaExceptions e)
                            {
                                _parseGazellaExceptions(e);
                            }
                        }
                        break;
                    case "SpecialOrder":
                        if (!ProductTransactionId.IsNullOrZero())
                        {
                            try
                            {
                                // Sends the shared ProductTransactionId to the special order
                                // endpoint.
                                string guid = await Api.CreateOrUpdateSpecialOrder(ProductTransactionId.Value);
                                NotificationAlertManager.Send("Your Guid", guid, Notification.Wpf.NotificationType.Success);
                            }
                            catch (GazellaExceptions e)
                            {
                                _parseGazellaExceptions(e);
                            }
                        }
                        break;
                    // Deposit and date are required; group, product, category and production order row
                    // are optional filters passed through as they are, null included.
                    case "Stock":
                        if (!StockDepositId.IsNullOrZero())
                        {
                            try
                            {
                                // The filters are passed in the order deposit, date, group,
                                // product, category, production order row. "StockJSON" uses the
                                // same order for Helper.GetBodyObject, so the two stay comparable
                                // only while both argument lists match.
                                string response = await Api.CreateOrUpdateStock(StockDepositId.Value, StockAtDate, StockProductGroupId, StockProductId, StockProductCategoryId, StockProductionOrderRowId);
                                NotificationAlertManager.Send("Your Guid", response, Notification.Wpf.NotificationType.Success);
                            }
                            catch (GazellaExceptions e)
                            {
                                _parseGazellaExceptions(e);
                            }
                        }
                        break;
                    // Builds the same stock request body without sending it, writes it as indented
                    // JSON to the temp folder and opens it with the shell's default program for .json.
                    case "StockJSON":
                        // Nothing is sent to the service here. Only the body is built, so this
                        // case is useful for inspecting what "Stock" would send for the current
                        // filters.
                        if (!StockDepositId.IsNullOrZero())
                        {
                            try
                            {
                                // Building the body can still raise GazellaExceptions, which are
                                // collected like errors from a real request.
                                Body request = await Helper.GetBodyObject(StockDepositId.Value, StockAtDate, StockProductGroupId, StockProductId, StockProductCategoryId, StockProductionOrderRowId);
                                // Indented formatting makes the file easier to read. It does not
                                // change what the service would receive in the "Stock" request.
                                string json = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.Indented);
                                // The file name depends only on the warehouse code, so a later export
                                // for the same warehouse overwrites the earlier one.
                                string jsonPath = Path.Combine(Path.GetTempPath(), "Stock_" + request.warehouseCode + ".json");
                                // IO errors here are not GazellaExceptions. They pass the catch,
                                // leave CallApi after the dialog closes and add nothing to
                                // Exceptions.
                                File.WriteAllText(jsonPath, json);
                                System.Diagnostics.Process.Start(jsonPath);
                            }
                            catch (GazellaExceptions e)
                            {
                                _parseGazellaExceptions(e);
                            }
                        }
                        break;
                    case "ConsumeEgress":
                        if (!ProductTransactionId.IsNullOrZero())
                        {
                            try
                            {
                                // Sends the shared ProductTransactionId to the consume egress
                                // endpoint. This is the seventh request that reads that id.
                                string guid = await Api.CreateOrUpdateConsumeEgress(ProductTransactionId.Value);
                                NotificationAlertManager.Send("Your Guid", guid, Notification.Wpf.NotificationType.Success);
                            }
                            catch (GazellaExceptions e)
                            {
                                _parseGazellaExceptions(e);
                            }
                        }
                        break;
                    // Needs no selected id; the outcome is reported through the returned flag as well
                    // as through exceptions.
                    case "ParseDispatchOrderReturns":
                        try
                        {
                            // A false result raises no exception, so only the error notification
                            // reports it and Exceptions stays empty.
                            bool success = await Api.ParseDispatchOrderReturns();
                            if (success)
                                NotificationAlertManager.Send("DispatchOrderReturns", "Successfully done!", Notification.Wpf.NotificationType.Success);
                            else
                                NotificationAlertManager.Send("DispatchOrderReturns", "Error!", Notification.Wpf.NotificationType.Error);
                        }
                        catch (GazellaExceptions e)
                        {
                            _parseGazellaExceptions(e);
                        }
                        break;
                }
            }
            finally
            {
                // Runs even when a non-Gazella exception escapes, so the progress dialog is closed.
                await loader.CloseAsync();
            }
        }

        /// <summary>
        /// Adds each individual error carried by the aggregate exception so the user sees them all.
        /// </summary>
        private void _parseGazellaExceptions(GazellaExceptions e)
        {
            // Errors are appended in the order the aggregate holds them, after the Clear at the
            // start of CallApi. An empty list adds nothing, and a null list throws from the
            // foreach, which then escapes CallApi.
            foreach (GazellaException exR in e.Exceptions)
                Exceptions.Add(exR);
        }


        #region IDisposable Support
        /// <summary>
        /// Stays false until the first Dispose call completes its cleanup block, whatever the
        /// disposing flag was.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Only the customers search list is disposed here; the other lazily created lists are not
        /// released by this method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The base cleanup runs before this class releases its own list, and it runs on every
            // call, whether or not disposedValue is already set.
            base.Dispose(disposing);
            // The disposedValue guard makes repeated Dispose calls run the cleanup only once,
            // while base.Dispose runs on every call.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Setting the field to null after disposing means a later read of
                    // CustomersSearchListViewModel builds a new list instead of returning the
                    // disposed one.
                    if (_customersSearchListViewModel != null)
                    {
                        _customersSearchListViewModel.Dispose();
                        _customersSearchListViewModel = null;
                    }
                }
                // The flag is set even when disposing is false. A later call with disposing true
                // then skips the list cleanup.
                disposedValue = true;
            }
        }
        #endregion
    }
}
