/*
 * Drives a dashboard that lets a user start one SAP sync or write call at a time for a customer,
 * supplier, product, product transaction or invoice. The view binds the code and id properties,
 * while search list view models are created on first read. CallApiCommand passes a string key to
 * CallApi, which picks the matching helper, checks that its input code or id is set, awaits the
 * call and then shows a success notification. Any SAPExceptions raised by a helper are split into
 * the Exceptions collection, which is cleared when each call starts. Setting
 * ProductTransactionRowId also looks up the row's parent transaction id, which is the input to the
 * transaction write.
 */
using DynaConnect.SAP.Requests;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.DynaProductTransactionRows;
using ERP.Core.ViewModels.Invoices;
using ERP.Core.ViewModels.ProductsView;
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using ERP.Core.Interfaces;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Database;
using System.Linq;
using ERP.Core.ViewModels.SuppliersView;

namespace ERP.Core.ViewModels.DynaConnect.SAP
{
    public class SAPDashboardViewModel : BaseViewModel
    {
        /// <summary>
        /// Each search list view model below is built the first time its property is read, using
        /// the Window value at that moment, and the same instance is returned afterwards.
        /// </summary>
        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);

                return _customersSearchListViewModel;
            }
        }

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

        private InvoicesDynaSearchListViewModel _invoicesSearchListViewModel;
        public InvoicesDynaSearchListViewModel InvoicesSearchListViewModel
        {
            get
            {
                if (_invoicesSearchListViewModel == null)
                    _invoicesSearchListViewModel = new InvoicesDynaSearchListViewModel(Window);

                return _invoicesSearchListViewModel;
            }
        }



        /// <summary>
        /// The command is created once and cached so that every binding shares one instance.
        /// </summary>
        private DelegateCommand _callApiCommand;
        public DelegateCommand CallApiCommand
        {
            get
            {
                if (_callApiCommand is null)
                    _callApiCommand = new DelegateCommand(param => CallApi((string)param));

                return _callApiCommand;
            }
        }


        /// <summary>
        /// Created on first read and never replaced, so bound views keep watching the same
        /// collection while CallApi clears and refills it.
        /// </summary>
        private ObservableCollection<SAPException> _exceptions;
        public ObservableCollection<SAPException> Exceptions
        {
            get
            {
                if (_exceptions is null)
                    _exceptions = new ObservableCollection<SAPException>();

                return _exceptions;
            }
        }


        private int? _customerId;
        /// <summary>
        /// A null or zero id means nothing is selected, and CallApi skips the matching write
        /// action. The other id properties follow the same rule.
        /// </summary>
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        private string _customerCode;
        /// <summary>
        /// An empty or null code makes CallApi skip the matching get action. The same applies to
        /// SupplierCode and ProductCode.
        /// </summary>
        public string CustomerCode
        {
            get
            {
                return _customerCode;
            }
            set
            {
                _customerCode = value;
                NotifyPropertyChanged("CustomerCode");
            }
        }



        private int? _supplierId;
        public int? SupplierId
        {
            get
            {
                return _supplierId;
            }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged("SupplierId");
            }
        }

        private string _supplierCode;
        public string SupplierCode
        {
            get
            {
                return _supplierCode;
            }
            set
            {
                _supplierCode = value;
                NotifyPropertyChanged("SupplierCode");
            }
        }


        private int? _productId;
        public int? ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        private string _productCode;
        public string ProductCode
        {
            get
            {
                return _productCode;
            }
            set
            {
                _productCode = value;
                NotifyPropertyChanged("ProductCode");
            }
        }


        private int? _invoiceId;
        public int? InvoiceId
        {
            get
            {
                return _invoiceId;
            }
            set
            {
                _invoiceId = value;
                NotifyPropertyChanged("InvoiceId");
            }
        }


        private int? _productTransactionId;
        public int? ProductTransactionId
        {
            get
            {
                return _productTransactionId;
            }
            set
            {
                _productTransactionId = value;
                NotifyPropertyChanged("ProductTransactionId");
            }
        }


        private int? _productTransactionRowId;
        public int? ProductTransactionRowId
        {
            get
            {
                return _productTransactionRowId;
            }
            set
            {
                // The row id is stored before the query so it holds the new value even though the
                // database lookup runs next.
                _productTransactionRowId = value;
                // Each assignment runs a query for the row's parent transaction. When no row
                // matches, including when value is null, FirstOrDefault gives the default of the
                // projected type. That default is zero or null, so the WriteProductTransactions
                // guard skips the call.
                this.ProductTransactionId = DbContext.ProductTransactionRows
                            .Where(x => x.Id == value)
                            .Select(x => x.ProductTransactionId)
                            .FirstOrDefault();
                NotifyPropertyChanged("ProductTransactionId");
                // The row id change is announced only after the derived transaction id has been
                // updated, so listeners see both values in step.
                NotifyPropertyChanged("ProductTransactionRowId");
            }
        }




        public SAPDashboardViewModel() : base(true)
        {
        }

        /// <summary>
        /// The key picks exactly one branch and needs an exact, case-sensitive match. An unknown
        /// key only clears Exceptions. Only SAPExceptions are caught, and any other exception from
        /// a helper leaves this method through the returned Task.
        /// </summary>
        private async Task CallApi(string param)
        {
            // Cleared before the switch, so errors from an earlier call are gone even when this
            // call is skipped or succeeds.
            this.Exceptions.Clear();

            switch (param)
            {
                case "GetCustomer":
                    // A missing code skips the call with no notification and no error entry.
                    if (!string.IsNullOrEmpty(CustomerCode))
                    {
                        try
                        {
                            // The second argument is true for both customer calls and the supplier
                            // call, while the product get call passes none.
                            await global::DynaConnect.SAP.Requests.Customers.Helper.SyncPendingCustomers(CustomerCode, true);

                            // Reached only when the awaited helper completes without throwing, so
                            // the success alert never appears alongside new error entries.
                            NotificationAlertManager.Send("OK", string.Empty, Notification.Wpf.NotificationType.Success);
                        }
                        catch (SAPExceptions e)
                        {
                            _parseSAPExceptions(e);
                        }
                    }
                    break;

                case "GetCustomerRisk":
                    if (!string.IsNullOrEmpty(CustomerCode))
                    {
                        try
                        {
                            // Keyed by the same CustomerCode as GetCustomer, so one entered code
                            // serves both actions.
                            await global::DynaConnect.SAP.Requests.CustomerRisks.Helper.SyncPendingCustomers(CustomerCode, true);

                            NotificationAlertManager.Send("OK", string.Empty, Notification.Wpf.NotificationType.Success);
                        }
                        catch (SAPExceptions e)
                        {
                            _parseSAPExceptions(e);
                        }
                    }
                    break;

                case "GetSupplier":
                    if (!string.IsNullOrEmpty(SupplierCode))
                    {
                        try
                        {
                            // Uses SupplierCode, which is bound separately from the customer
                            // fields.
                            await global::DynaConnect.SAP.Requests.Suppliers.Helper.SyncPendingSuppliers(SupplierCode, true);

                            NotificationAlertManager.Send("OK", string.Empty, Notification.Wpf.NotificationType.Success);
                        }
                        catch (SAPExceptions e)
                        {
                            _parseSAPExceptions(e);
                        }
                    }
                    break;

                case "GetProduct":
                    if (!string.IsNullOrEmpty(ProductCode))
                    {
                        try
                        {
                            // Product get takes only the code.
                            await global::DynaConnect.SAP.Requests.Products.Helper.SyncPendingProducts(ProductCode);

                            NotificationAlertManager.Send("OK", string.Empty, Notification.Wpf.NotificationType.Success);
                        }
                        catch (SAPExceptions e)
                        {
                            _parseSAPExceptions(e);
                        }
                    }
                    break;


                case "WriteProduct":
                    // IsNullOrZero rejects both null and zero, so ProductId.Value below always has
                    // a value when reached.
                    if(!ProductId.IsNullOrZero())
                    {
                        try
                        {
                            await global::DynaConnect.SAP.Requests.Products.Helper.WriteProduct(ProductId.Value);

                            NotificationAlertManager.Send("OK", string.Empty, Notification.Wpf.NotificationType.Success);
                        }
                        catch (SAPExceptions e)
                        {
                            _parseSAPExceptions(e);
                        }
                    }
                    break;


                case "WriteProductTransactions":
                    if(!ProductTransactionId.IsNullOrZero())
                    {
                        try
                        {
                            // The nullable id is passed as it is. The guard above ensures that it
                            // holds a non-zero value, which comes from direct entry or from
                            // setting ProductTransactionRowId.
                            await global::DynaConnect.SAP.Requests.ProductTransactions.Helper.SyncPendingTransactions(ProductTransactionId);

                            NotificationAlertManager.Send("OK", string.Empty, Notification.Wpf.NotificationType.Success);
                        }
                        catch (SAPExceptions e)
                        {
                            _parseSAPExceptions(e);
                        }
                    }
                    break;



                case "WriteInvoices":
                    if (!InvoiceId.IsNullOrZero())
                    {
                        try
                        {
                            // The invoice id is passed as a nullable value after the same
                            // null-or-zero check.
                            await global::DynaConnect.SAP.Requests.Invoices.Helper.SyncPendingInvoices(InvoiceId);

                            NotificationAlertManager.Send("OK", string.Empty, Notification.Wpf.NotificationType.Success);
                        }
                        catch (SAPExceptions e)
                        {
                            _parseSAPExceptions(e);
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// Appends each inner exception in the order the SAPExceptions instance lists them. Entries
        /// are added to what is already there, and the list is emptied only at the start of
        /// CallApi.
        /// </summary>
        private void _parseSAPExceptions(SAPExceptions e)
        {
            foreach (var exception in e.Exceptions)
            {
                this.Exceptions.Add(exception);
            }
        }

        #region IDisposable Pattern

        /// <summary>
        /// Records that this class's cleanup has already run, so repeated Dispose calls do nothing
        /// past the base call.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// The base Dispose runs first and on every call, before the disposedValue check.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                // Managed members are released only when disposing is true. Among the search list
                // view models, only the customer one is disposed and nulled here, so a later read
                // of its property would build a new instance.
                if (disposing)
                {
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
