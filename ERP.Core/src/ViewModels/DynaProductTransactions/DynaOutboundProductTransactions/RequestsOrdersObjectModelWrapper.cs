/*
 * Wraps one order request from the remote order-request service, resolves the database records it
 * refers to, and carries out accepting or refusing it. LoadInformations picks the requesting
 * Customer, SalesAgent or Commercial by the request's role, then the order's customer by its
 * customer code, and raises ParsedName. Accept builds an order from Bom and opens the order-add
 * window, and once that order is saved it marks the request closed and sends it through TryDelete.
 * Refuse authenticates and sends the request marked deleted. Both share IsLoading and a
 * cancellation token source that is cancelled and replaced when an earlier token is still
 * recorded.
 */
using DynaConnect.DynapackIO.Serialization.ObjectModels;
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Helpers;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AuthenticationHelper = DynaConnect.DynapackIO.Requests.Authentication.Helper;
using OrdersRequestsHelper = DynaConnect.DynapackIO.Requests.OrdersRequests.Helper;
using Templates = ERP.Core.UserControls.ApplicationFunctionalities.Templates;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    public class RequestsOrdersObjectModelWrapper : BaseViewModel
    {

        #region Methods

        #region DbOperations

        /// <summary>
        /// Each call assigns at most one of Customer, SalesAgent and Commercial and leaves the
        /// other two unchanged, and an unknown role assigns none of them. The admin case takes the
        /// first customer whose Name1 contains CustomizedCode.CompanyCode, while the other cases
        /// match a code and skip deleted rows.
        /// </summary>
        public async Task LoadInformations(ErpDatabaseContainer dbContext, CancellationToken cancellationToken)
        {
            switch (RequestsOrdersObjectModel.role)
            {
                case "admin":
                    Customer = await dbContext.Customers.Where(x => x.Name1.Contains(CustomizedCode.CompanyCode)).FirstOrDefaultAsync(cancellationToken);
                    break;
                case "user":
                case "guest":
                    Customer = await dbContext.Customers.Where(x => x.Code == RequestsOrdersObjectModel.customerCode && !x.IsDeleted).FirstOrDefaultAsync(cancellationToken);
                    break;
                case "salesagent":
                    SalesAgent = await dbContext.SalesAgents.Where(x => x.Code == RequestsOrdersObjectModel.customCode && !x.IsDeleted).FirstOrDefaultAsync(cancellationToken);
                    break;
                case "commercial":
                    Commercial = await dbContext.Commercials.Where(x => x.Code == RequestsOrdersObjectModel.customCode && !x.IsDeleted).FirstOrDefaultAsync(cancellationToken);
                    break;
                default:
                    break;
            }

            // Unlike the role lookups, this one does not filter out deleted customers. When no
            // customer matches, OrderCustomer is null and ParsedCustomerName falls back to the raw
            // customer code.
            OrderCustomer = await dbContext.Customers.Where(x => x.Code == RequestsOrdersObjectModel.customerCode).FirstOrDefaultAsync(cancellationToken);

            // Dispatcher.CurrentDispatcher is the dispatcher of whatever thread runs this
            // continuation, so the notification is raised on that thread.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                NotifyPropertyChanged(nameof(ParsedName));

            });
        }

        #endregion

        #region Button Commands

        public async Task<bool> Accept()
        {
            // A token other than None means an earlier Accept or Refuse recorded one and did not
            // clear it. Its source is cancelled, disposed and set to null so that the
            // CancellationTokenSource getter creates a new one below.
            if(_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
            });

            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A null Bom throws here, and the outer catch then returns false.
                    // OrderCustomer?.Id and SalesAgent?.Id pass null when LoadInformations found
                    // no match.
                    var orderModel = BomModel.CreateOrder(Bom.Id, dbContext, RequestsOrdersObjectModel.requestDate, 0, OrderCustomer?.Id, SalesAgent?.Id);
                    var window = new Templates.Windows.AddWindow(
                                new CasesOrderAdd(null, orderModel),
                                false)
                    {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual
                    };

                    // Stays false unless the callback sends the request, so an unsaved order makes
                    // Accept return false.
                    bool? result = false;

                    // The result is read once the async callback has finished its work.
                    var resultSource = new TaskCompletionSource<bool?>();
                    // The callback gets the AddWindow as sender and reads its
                    // CasesOrderAddViewModel. Accept does not continue past the await on
                    // resultSource.Task until this callback sets a result or an exception.
                    WindowsManager.OpenWindow(window, "Orders.OrderAdd.Title.Label", async (sender, e) =>
                    {
                        try
                        {
                            Templates.Windows.AddWindow addWindow = sender as Templates.Windows.AddWindow;
                            CasesOrderAddViewModel viewModel = addWindow.DataContext as CasesOrderAddViewModel;

                            // The request is closed only when the order entity is no longer new,
                            // meaning it was saved from the window. Otherwise result stays false.
                            if (viewModel.Model.Entity.IsNew == false)
                            {
                                // Because of ConfigureAwait(false), the rest of this callback can
                                // run on a thread-pool thread.
                                var authenticationResponse = await
                                    AuthenticationHelper.TryAuthenticate(TrayAssemblyHelper.Username,
                                        TrayAssemblyHelper.Password,
                                        TrayAssemblyHelper.CompanyCode).ConfigureAwait(false);

                                // Setting isClosed, rather than isDeleted as Refuse does, tells
                                // the service that the request was turned into an order.
                                RequestsOrdersObjectModel.isClosed = true;
                                result = await OrdersRequestsHelper.TryDelete(RequestsOrdersObjectModel);
                            }
                            resultSource.TrySetResult(result);
                        }
                        catch (Exception ex)
                        {
                            // Faulting the task makes the await below rethrow, so the outer catch
                            // hides IsLoading and returns false.
                            resultSource.TrySetException(ex);
                        }
                    });

                    result = await resultSource.Task;

                    // A null or false result goes on to the shared exit below, which returns
                    // false.
                    if (result.HasValue && result.Value)
                    {
                        this._currentCancellationToken = CancellationToken.None;
                        Dispatcher.CurrentDispatcher.Invoke(() =>
                        {
                            IsLoading = false;
                        });
                        return true;
                    }
                }

                // Both normal exits clear the recorded token, so the next call does not cancel
                // this source. The catch path leaves the token set, so the next Accept or Refuse
                // cancels and replaces the source.
                this._currentCancellationToken = CancellationToken.None;
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
                return false;
            }
            catch (Exception)
            {

                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });

                return false;
            }


        }

        /// <summary>
        /// Follows the same start-up steps as Accept but needs no Bom or window. The request is
        /// sent only when authentication returns a response.
        /// </summary>
        public async Task<bool> Refuse()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
            });

            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                var authenticationResponse = await
                                AuthenticationHelper.TryAuthenticate(TrayAssemblyHelper.Username,
                                    TrayAssemblyHelper.Password,
                                    TrayAssemblyHelper.CompanyCode).ConfigureAwait(false);

                if (authenticationResponse != null)
                {

                    // This flag stays set on the shared request model even when TryDelete fails or
                    // throws.
                    RequestsOrdersObjectModel.isDeleted = true;
                    bool? result = await OrdersRequestsHelper
                        .TryDelete(RequestsOrdersObjectModel);

                    // A null result counts as failure here, just like false.
                    if (result == true)
                    {
                        this._currentCancellationToken = CancellationToken.None;
                        Dispatcher.CurrentDispatcher.Invoke(() =>
                        {
                            IsLoading = false;
                        });
                        return true;
                    }
                }

                this._currentCancellationToken = CancellationToken.None;
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
                return false;
            }
            catch (Exception)
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
                return false;
            }
        }
        #endregion

        #endregion
        public RequestsOrdersObjectModelWrapper(OrdersRequestsObjectModel expectantOrderRowObjectModel) : base(false)
        {
            RequestsOrdersObjectModel = expectantOrderRowObjectModel;
        }

        /// <summary>
        /// Holds the request's role, codes, request date and the isClosed and isDeleted flags,
        /// which Accept and Refuse change before sending the model back.
        /// </summary>
        public OrdersRequestsObjectModel RequestsOrdersObjectModel { get; set; }

        #region Instances and Properties

        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                this.NotifyPropertyChanged("IsLoading");
            }
        }
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// The getter creates a source whenever the field is null, so it never returns null. This
        /// lets Accept and Refuse read Token right after dropping the old source.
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

        /// <summary>
        /// None means no operation is recorded. Accept and Refuse store the current source's token
        /// here and reset it to None on their normal exits.
        /// </summary>
        CancellationToken _currentCancellationToken = CancellationToken.None;
        private Customer _orderCustomer;

        public Customer OrderCustomer
        {
            get { return _orderCustomer; }
            set
            {
                _orderCustomer = value;
                NotifyPropertyChanged(nameof(OrderCustomer));
            }
        }

        private Customer _customer;
        public Customer Customer
        {
            get { return _customer; }
            set
            {
                _customer = value;
                NotifyPropertyChanged(nameof(Customer));
            }
        }


        private SalesAgent _salesAgent;
        public SalesAgent SalesAgent
        {
            get { return _salesAgent; }
            set
            {
                _salesAgent = value;
                this.NotifyPropertyChanged(nameof(SalesAgent));
            }
        }
        private Commercial _commercial;
        public Commercial Commercial
        {
            get { return _commercial; }
            set
            {
                _commercial = value;
                this.NotifyPropertyChanged(nameof(Commercial));
            }
        }
        private Bom _bom;
        public Bom Bom
        {
            get { return _bom; }
            set
            {
                _bom = value;
                this.NotifyPropertyChanged(nameof(Bom));
            }
        }

        /// <summary>
        /// Customer wins over SalesAgent, and SalesAgent wins over Commercial. For example, a
        /// Customer with Code "C01" and Name1 "Main" gives "C01 - Main", and when none of the three
        /// is set the result is an empty string.
        /// </summary>
        public string ParsedName
        {
            get
            {
                if (Customer != null)
                {
                    return $"{Customer.Code} - {Customer.Name1}";
                }
                else if (SalesAgent != null)
                {
                    return $"{SalesAgent.Code} - {SalesAgent.Description}";
                }
                else if (Commercial != null)
                {
                    return $"{Commercial.Code} - {Commercial.Description}";
                }
                return "";
            }
        }
        /// <summary>
        /// Falls back to the request's raw customerCode when LoadInformations found no matching
        /// customer.
        /// </summary>
        public string ParsedCustomerName
        {
            get
            {
                if (OrderCustomer != null)
                {
                    return $"{OrderCustomer.Code} - {OrderCustomer.Name1}";
                }
                return RequestsOrdersObjectModel.customerCode;
            }
        }
    }
    #endregion
}
