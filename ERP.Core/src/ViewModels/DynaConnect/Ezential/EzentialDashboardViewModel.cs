/*
 * Backs a dashboard that sends records to an external service through Api and shows the results.
 * Lazily built search-list view models provide the lookups, and the user's picks land in nullable
 * id properties. Some of those setters also read a parent id from DbContext. CallApiCommand passes
 * a string parameter to CallApi, which opens a progress dialog, clears Exceptions, runs the
 * matching call and reports the outcome as notifications or as entries in Exceptions. Dispose
 * releases only the customer search list.
 */
using DynaConnect.Ezential;
using DynaConnect.Ezential.Requests;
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
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.DynaConnect.Ezential
{
    /// <summary>
    /// Most collection and lookup properties are built on first read and cached, so repeated
    /// bindings reuse one instance. Every search list gets the base class's Window.
    /// </summary>
    public class EzentialDashboardViewModel : BaseViewModel
    {
        private CustomersDynaSearchListViewModel _customersSearchListViewModel;

        /// <summary>
        /// Created on first get and kept for the view model's lifetime, so the bound list keeps its
        /// search state between reads.
        /// </summary>
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
        }
        private SuppliersDynaSearchListViewModel _suppliersSearchListViewModel;

        public SuppliersDynaSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
        }
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;

        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                }

                return _productsDynaSearchListViewModel;
            }
        }
        /// <summary>
        /// A second, separate ProductsDynaSearchListViewModel for the stock filters, so a stock
        /// product search does not share state with the general product lookup.
        /// </summary>
        private ProductsDynaSearchListViewModel _stockProductsDynaSearchListViewModel;

        public ProductsDynaSearchListViewModel StockProductsDynaSearchListViewModel
        {
            get
            {
                if (_stockProductsDynaSearchListViewModel == null)
                {
                    _stockProductsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                }

                return _stockProductsDynaSearchListViewModel;
            }
        }
        private PurchaseOrderRowDynaSearchListViewModel _purchaseOrderRowDynaSearchListViewModel;

        public PurchaseOrderRowDynaSearchListViewModel PurchaseOrderRowDynaSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowDynaSearchListViewModel == null)
                {
                    _purchaseOrderRowDynaSearchListViewModel = new PurchaseOrderRowDynaSearchListViewModel(Window);
                }

                return _purchaseOrderRowDynaSearchListViewModel;
            }
        }
        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsDynaSearchListViewModel;

        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsDynaSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsDynaSearchListViewModel == null)
                {
                    _productionOrderRowsDynaSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(Window);
                }

                return _productionOrderRowsDynaSearchListViewModel;
            }
        }
        /// <summary>
        /// Kept apart from ProductionOrderRowsDynaSearchListViewModel so the stock filter's
        /// production-row search has its own state.
        /// </summary>
        private ProductionOrderRowsDynaSearchListViewModel _stockProductionOrderRowsDynaSearchListViewModel;

        public ProductionOrderRowsDynaSearchListViewModel StockProductionOrderRowsDynaSearchListViewModel
        {
            get
            {
                if (_stockProductionOrderRowsDynaSearchListViewModel == null)
                {
                    _stockProductionOrderRowsDynaSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(Window);
                }

                return _stockProductionOrderRowsDynaSearchListViewModel;
            }
        }
        private DynaProductTransactionRowsDynaSearchListViewModel _productTransactionRowsDynaSearchListViewModel;

        public DynaProductTransactionRowsDynaSearchListViewModel ProductTransactionRowsDynaSearchListViewModel
        {
            get
            {
                if (_productTransactionRowsDynaSearchListViewModel == null)
                {
                    _productTransactionRowsDynaSearchListViewModel = new DynaProductTransactionRowsDynaSearchListViewModel(Window);
                }

                return _productTransactionRowsDynaSearchListViewModel;
            }
        }
        private Dictionary<int, string> _depositComboItems;

        /// <summary>
        /// Maps deposit Id to Description for a combo box, loaded once on first read. Deposits
        /// added or deleted afterwards do not show until a new view model is built. ToDictionary
        /// throws if two non-deleted deposits share an Id.
        /// </summary>
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    // ToDictionary materializes the rows inside the using block, before the model
                    // is disposed.
                    using (DepositModel depositModel = new DepositModel())
                    {
                        _depositComboItems = depositModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _depositComboItems;
            }
        }

        private DelegateCommand _callApiCommand;
        private ObservableCollection<EzentialException> _exceptions;

        public DelegateCommand CallApiCommand
        {
            get
            {
                if (_callApiCommand == null)
                {
                    // The parameter is cast to string, so a non-string parameter throws here. A
                    // null parameter matches no case in CallApi. The returned task is discarded,
                    // so the command returns at CallApi's first await, and errors inside the try
                    // are handled by CallApi itself.
                    _callApiCommand = new DelegateCommand((param) =>
                    {
                        CallApi((string)param);
                    });
                }

                return _callApiCommand;
            }
        }
        /// <summary>
        /// Bound list of errors from the last call. CallApi clears it before each run, then
        /// _parseEzentialExceptions appends to it.
        /// </summary>
        public ObservableCollection<EzentialException> Exceptions
        {
            get
            {
                if (_exceptions == null)
                {
                    _exceptions = new ObservableCollection<EzentialException>();
                }

                return _exceptions;
            }
        }

        #region Credentials

        /// <summary>
        /// Seeded from EzentialManager when the view model is constructed. The setter changes only
        /// this field and does not write back to EzentialManager.
        /// </summary>
        private string _username = EzentialManager.Username;
        public string Username { get => _username; set { _username = value; NotifyPropertyChanged(nameof(Username)); } }

        private string _password = EzentialManager.Password;
        public string Password { get => _password; set { _password = value; NotifyPropertyChanged(nameof(Password)); } }

        #endregion
        #region LOOK UPS

        private int? _customerId;
        public int? CustomerId { get => _customerId; set { _customerId = value; NotifyPropertyChanged(nameof(CustomerId)); } }
        private int? _supplierId;
        public int? SupplierId { get => _supplierId; set { _supplierId = value; NotifyPropertyChanged(nameof(SupplierId)); } }
        private int? _productId;
        public int? ProductId { get => _productId; set { _productId = value; NotifyPropertyChanged(nameof(ProductId)); } }
        private int? _purchaseOrderId;
        public int? PurchaseOrderId { get => _purchaseOrderId; set { _purchaseOrderId = value; NotifyPropertyChanged(nameof(PurchaseOrderId)); } }
        private int? _purchaseOrderRowId;
        /// <summary>
        /// Setting a row id also looks up that row's PurchaseOrderId in DbContext and assigns it.
        /// An id with no matching row gives FirstOrDefault's default value, so an earlier
        /// PurchaseOrderId is overwritten.
        /// </summary>
        public int? PurchaseOrderRowId { get => _purchaseOrderRowId; set { _purchaseOrderRowId = value; PurchaseOrderId = DbContext.PurchaseOrderRows.Where(x => x.Id == value).Select(x => x.PurchaseOrderId).FirstOrDefault(); NotifyPropertyChanged(nameof(PurchaseOrderId)); NotifyPropertyChanged(nameof(PurchaseOrderRowId)); } }
        private int? _productionOrderRowId;
        public int? ProductionOrderRowId { get => _productionOrderRowId; set { _productionOrderRowId = value; NotifyPropertyChanged(nameof(ProductionOrderRowId)); } }
        private int? _productTransactionId;
        public int? ProductTransactionId { get => _productTransactionId; set { _productTransactionId = value; NotifyPropertyChanged(nameof(ProductTransactionId)); } }
        private int? _productTransactionRowId;
        /// <summary>
        /// Keeps ProductTransactionId in step with the chosen row. The "ProductTransactions" call
        /// reads that id, so picking a row is enough to enable the call.
        /// </summary>
        public int? ProductTransactionRowId { get => _productTransactionRowId; set { _productTransactionRowId = value; ProductTransactionId = DbContext.ProductTransactionRows.Where(x => x.Id == value).Select(x => x.ProductTransactionId).FirstOrDefault(); NotifyPropertyChanged(nameof(ProductTransactionId)); NotifyPropertyChanged(nameof(ProductTransactionRowId)); } }
        private int? _stockDepositId;
        public int? StockDepositId { get => _stockDepositId; set { _stockDepositId = value; NotifyPropertyChanged(nameof(StockDepositId)); } }
        /// <summary>
        /// Starts at today's local date with no time part.
        /// </summary>
        private DateTime _stockAtDate = DateTime.Today;
        public DateTime StockAtDate { get => _stockAtDate; set { _stockAtDate = value; NotifyPropertyChanged(nameof(StockAtDate)); } }
        private int? _stockProductGroupId;
        public int? StockProductGroupId { get => _stockProductGroupId; set { _stockProductGroupId = value; NotifyPropertyChanged(nameof(StockProductGroupId)); } }
        private int? _stockProductId;
        public int? StockProductId { get => _stockProductId; set { _stockProductId = value; NotifyPropertyChanged(nameof(StockProductId)); } }
        private int? _stockProductCategoryId;
        public int? StockProductCategoryId { get => _stockProductCategoryId; set { _stockProductCategoryId = value; NotifyPropertyChanged(nameof(StockProductCategoryId)); } }
        private int? _stockProductionOrderRowId;
        /// <summary>
        /// Choosing a production order row also sets StockProductId to that row's ProductId. An
        /// unmatched id assigns FirstOrDefault's default.
        /// </summary>
        public int? StockProductionOrderRowId { get => _stockProductionOrderRowId; set { _stockProductionOrderRowId = value; StockProductId = DbContext.ProductionOrderRows.Where(x => x.Id == value).Select(x => x.ProductId).FirstOrDefault(); NotifyPropertyChanged(nameof(StockProductionOrderRowId)); } }

        #endregion

        /// <summary>
        /// Observes errors: the base class's validation timer runs.
        /// </summary>
        public EzentialDashboardViewModel() : base(true)
        {
        }

        /// <summary>
        /// Runs one service call named by the command parameter, with a blocking progress dialog
        /// shown for the whole call. Failures of type EzentialExceptions are listed in Exceptions;
        /// any other exception is shown as an error notification, and the dialog is always closed.
        /// </summary>
        private async Task CallApi(string param)
        {
            // The dialog opens over the main window before the try block, so the finally clause
            // can always close it.
            var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
            // No progress figures are reported, so the bar spins without a percentage.
            loader.SetIndeterminate();

            try
            {
                // Cleared first, so the list only ever shows errors from this call.
                Exceptions.Clear();

                // Any other parameter matches no case. The dialog still opens and closes, and
                // nothing is sent.
                switch (param)
                {
                    case "Authenticate":
                        {
                            try
                            {
                                // The returned string is shown to the user as the token
                                // notification. It is not stored on this view model.
                                var result = await Api.Authenticate(Username, Password);

                                NotificationAlertManager.Send("Your Token", result, NotificationType.Success);
                            }
                            catch (EzentialExceptions exceptions)
                            {
                                // Each call catches EzentialExceptions on its own, so
                                // service-reported errors go to the list and not to the generic
                                // error notification below.
                                _parseEzentialExceptions(exceptions);
                            }
                            break;
                        }
                    case "ProductTransactions":
                        {
                            // The call is skipped without any message when IsNullOrZero reports
                            // true. Value is read only after this check, which keeps it off a null
                            // id.
                            if (!ProductTransactionId.IsNullOrZero())
                            {
                                try
                                {
                                    // Sends the transaction id. The string result is shown as the
                                    // Guid notification.
                                    var result = await Api.CreateOrUpdateDispatchOrder(ProductTransactionId.Value);

                                    NotificationAlertManager.Send("Your Guid", result, NotificationType.Success);
                                }
                                catch (EzentialExceptions exceptions)
                                {
                                    _parseEzentialExceptions(exceptions);
                                }
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Catches anything that is not an EzentialExceptions, including failures inside
                // either case, and shows only its Message.
                NotificationAlertManager.Send("Error", ex.Message, NotificationType.Error);
            }
            finally
            {
                // Runs on success, on a caught error and on an unknown parameter alike, so the
                // blocking dialog never stays open.
                await loader.CloseAsync();
            }
        }

        /// <summary>
        /// Copies every EzentialException carried by the aggregate into Exceptions in the order
        /// given, appending to what is already there.
        /// </summary>
        private void _parseEzentialExceptions(EzentialExceptions e)
        {
            foreach (EzentialException ex in e.Exceptions)
            {
                this.Exceptions.Add(ex);
            }
        }

        #region IDisposable

        /// <summary>
        /// Set after the first full dispose, so later calls skip releasing the child view model.
        /// </summary>
        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed on every call, before the disposedValue check, so repeat
            // calls still reach it.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only the customer search list is disposed and cleared here. The other lazily
                    // created search lists are left as they are.
                    if (_customersSearchListViewModel != null)
                    {
                        _customersSearchListViewModel.Dispose();
                        _customersSearchListViewModel = null;
                    }
                }

                disposedValue = true;
            }
        }

        #endregion
    }
}
