/*
 * Lists pending order requests fetched from the DynapackIO service and turns a chosen request into
 * ERP orders. Loading authenticates with the tray credentials and fills
 * OrdersRequestsObjectModels. ManageRequest then places a remote lock on one request, releases the
 * lock on the previous one, and wraps the request's sheets and boxes for editing. AcceptRequest
 * either opens an order wizard for each box, or builds a sheets order in the database and opens
 * its edit window, and waits for each window to close before calling the remote accept. A
 * successful accept, or a refusal that was edited, releases the lock and reloads the list, which
 * also clears the selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.Orders;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Orders;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using Meziantou.Framework.Win32;
using SpreadsheetLight;
using AuthenticationHelper = DynaConnect.DynapackIO.Requests.Authentication.Helper;
using OrdersRequestsHelper = DynaConnect.DynapackIO.Requests.OrdersRequests.Helper;
using DynaConnect.DynapackIO.Serialization.ObjectModels;
using ProductTransaction = ERP.Database.ProductTransaction;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    /// <summary>
    /// View model behind the request importer window; the remote lock held on SelectedOrderRequest
    /// has to be released through lockRequest whenever the selection changes, a request is handled,
    /// or the window closes.
    /// </summary>
    public class DynapackIOExpectantOrderRowsImporterViewModel : BaseViewModel
    {
        #region Fields

        private DelegateCommand _manageRequestCommand;
        private DelegateCommand _acceptRequestCommand;
        private DelegateCommand _validateRequestCommand;

        /// <summary>
        /// Lazily recreated by the CancellationTokenSource property after LoadOrders cancels,
        /// disposes and nulls it.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private bool _isLoading;
        private bool _hasErrors;
        /// <summary>
        /// Backs ExpectantOrderRowObjectModelWrappers; it is only cleared and notified here, never
        /// filled.
        /// </summary>
        private ObservableCollection<RequestsOrdersObjectModelWrapper> _parsedProductTransactionObjectModels;
        private ObservableCollection<OrdersRequestsObjectModel> _ordersRequestsObjectModels;
        private ObservableCollection<SheetsRequestWrapper> _currentSheetsRequests;
        private ObservableCollection<BoxesRequestWrapper> _currentBoxesRequests;
        private OrdersRequestsObjectModel _selectedOrderRequest;

        /// <summary>
        /// CancellationToken.None marks that no load is running; LoadOrders sets it back to None
        /// only after a load succeeds, so after a failed load the next call cancels and replaces
        /// the source.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        /// <summary>
        /// Id of the request whose sheets order was already built and saved, so a repeated accept
        /// on the same request does not create a second order.
        /// </summary>
        private string _createdSheetsOrderRequestId;
        #endregion
        #region Commands

        /// <summary>
        /// Takes the clicked request as its parameter; a parameter that is not an
        /// OrdersRequestsObjectModel arrives as null, and ManageRequest then only unlocks the
        /// current selection.
        /// </summary>
        public DelegateCommand ManageRequestCommand
        {
            get
            {
                if (_manageRequestCommand == null)
                    _manageRequestCommand = new DelegateCommand(param => ManageRequest(param as OrdersRequestsObjectModel));

                return _manageRequestCommand;
            }
        }

        public DelegateCommand AcceptRequestCommand
        {
            get
            {
                // The can-execute check is re-evaluated on every validation tick and on every
                // selection change.
                if (_acceptRequestCommand == null)
                    _acceptRequestCommand = new DelegateCommand(param => AcceptRequest(), param => CanAcceptRequest());

                return _acceptRequestCommand;
            }
        }
        
        public DelegateCommand ValidateRequestCommand
        {
            get
            {
                // A null or false parameter opens the refusal dialog; true does nothing.
                if (_validateRequestCommand == null)
                    _validateRequestCommand = new DelegateCommand(param => ValidateRequest(param as bool?));

                return _validateRequestCommand;
            }
        }



        #endregion
        #region Properties

        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                    _cancellationTokenSource = new CancellationTokenSource();

                return _cancellationTokenSource;
            }
            set => _cancellationTokenSource = value;
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        public bool HasErrors
        {
            get => _hasErrors;
            set
            {
                _hasErrors = value;
                NotifyPropertyChanged("HasErrors");
            }
        }

        public ObservableCollection<RequestsOrdersObjectModelWrapper> ExpectantOrderRowObjectModelWrappers
        {
            get
            {
                if (_parsedProductTransactionObjectModels == null)
                    _parsedProductTransactionObjectModels = new ObservableCollection<RequestsOrdersObjectModelWrapper>();

                return _parsedProductTransactionObjectModels;
            }
        }
        public ObservableCollection<OrdersRequestsObjectModel> OrdersRequestsObjectModels
        {
            get
            {
                if (_ordersRequestsObjectModels == null)
                    _ordersRequestsObjectModels = new ObservableCollection<OrdersRequestsObjectModel>();
                
                return _ordersRequestsObjectModels;
            }
        }
        public ObservableCollection<SheetsRequestWrapper> CurrentSheetsRequests
        {
            get
            {
                if (_currentSheetsRequests == null)
                    _currentSheetsRequests = new ObservableCollection<SheetsRequestWrapper>();

                return _currentSheetsRequests;
            }
        }

        public ObservableCollection<BoxesRequestWrapper> CurrentBoxesRequests
        {
            get
            {
                if (_currentBoxesRequests == null)
                    _currentBoxesRequests = new ObservableCollection<BoxesRequestWrapper>();

                return _currentBoxesRequests;
            }
        }
        #endregion

        #region Constructors

        public DynapackIOExpectantOrderRowsImporterViewModel() : base(true)
        {
            // Queues the first load on the current dispatcher instead of awaiting it, because a
            // constructor cannot await; the load then runs after construction has returned.
            Dispatcher.CurrentDispatcher.InvokeAsync(async () =>
            {
                OrdersRequestsObjectModels.Clear();
                ExpectantOrderRowObjectModelWrappers.Clear();
                IsLoading = true;


                await LoadOrders();

            });

        }

        #endregion

        #region Methods
        

      

        public override async Task OnValidationTickElapsed()
        {
            // CanAcceptRequest reads fields of the wrappers that raise no command notification, so
            // it is polled here on every tick.
            AcceptRequestCommand.RaiseCanExecuteChanged();
            await base.OnValidationTickElapsed();
        }


        //Lock dell'accessore
        public async static void closeLock(object sender, CancelEventArgs e)
        {
            // Static so it can be attached as a Closing handler; it unlocks the selected request.
            // Being async void, the closing does not wait for the remote call to finish.
            var window = (sender as Child).DataContext as DynapackIOExpectantOrderRowsImporterViewModel;

            if (window.SelectedOrderRequest != null)
            {
                await window.lockRequest(window.SelectedOrderRequest._id, false);
            }

        }


        #region LoadOrders





        public async Task LoadOrders()
        {
            // A token other than None means an earlier load is still in flight; its source is
            // cancelled, disposed and dropped so that the property builds a new one.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }


            _currentCancellationToken = CancellationTokenSource.Token;

            
            try
            {
                // Clears the request list, both wrapper lists and the selection before fetching.
                // Because the selection is set to null without calling lockRequest, the remote
                // lock on a previously selected request is not released here.
                OrdersRequestsObjectModels.Clear();
                ExpectantOrderRowObjectModelWrappers.Clear();
                CurrentBoxesRequests.Clear();
                CurrentSheetsRequests.Clear();
                SelectedOrderRequest = null;

                // A null result, from failed authentication or from any exception inside
                // _loadOrders, leaves the list empty. HasErrors is not set in that case, because
                // _loadOrders swallows its own exceptions.
                var listOrders = await _loadOrders(_currentCancellationToken);

                if (listOrders != null)
                {

                    foreach (var orderDynapackIO in listOrders)
                    {
                        OrdersRequestsObjectModels.Add(orderDynapackIO);
                    }
                    
                }

                _currentCancellationToken = CancellationToken.None;


                

                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    ManageRequestCommand.RaiseCanExecuteChanged();
                    NotifyPropertyChanged("ExpectantOrderRowObjectModelWrappers");
                });
            }
            catch (Exception ex)
            {
                // Reached only by exceptions raised outside _loadOrders, such as those from adding
                // to the collections.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                  
                    HasErrors = true;
                });
            }
        }



        //Carica le intestazioni
        private async Task<List<OrdersRequestsObjectModel>> _loadOrders(CancellationToken cancellationToken)
        {
            // Authenticates first and fetches all requests only when authentication returned a
            // response; any exception is swallowed and returned as null. The token parameter is
            // not passed on to either call.
            try
            {
                var response = await AuthenticationHelper.TryAuthenticate(TrayAssemblyHelper.Username, TrayAssemblyHelper.Password,
                    TrayAssemblyHelper.CompanyCode).ConfigureAwait(false);

                if (response is null)
                    return null;
                else
                {
                    return await global::DynaConnect.DynapackIO.Requests.OrdersRequests.Helper.TryGetMany();
                }

            }
            catch (Exception e)
            {
                return null;
            }
               
        }

        #endregion

        public bool CanAcceptRequest()
        {
            // No selection means nothing can be accepted.
            if (SelectedOrderRequest is null) return false;
            // At least one box that is not deleted is enough to enable accepting.
            if (CurrentBoxesRequests.Any(x => !x.Box.IsDeleted)) return true;
            // Otherwise every sheet needs a nonzero production quality and measure unit. All
            // returns true on an empty list, so a selected request with no sheets and only deleted
            // boxes also enables accepting.
            if (CurrentSheetsRequests.All(x => !((int?)x.ProductionQualityId).IsNullOrZero() && !((int?)x.MeasureUnitId).IsNullOrZero())) return true;
            return false;
        }
        public async Task<bool> AcceptRequest()
        {

            // Boxes take precedence: a request that has both boxes and sheets only has its boxes
            // processed in this call.
            if (SelectedOrderRequest.boxes.Any())
            {
                // An indeterminate progress dialog stays open over the window while the wizards
                // run, and is closed whether or not the accept succeeds.
                var loader = await DialogManager.ShowProgressAsync(Window, string.Empty,
                    string.Empty);
                loader.SetIndeterminate();

                var requestResult = await _acceptBoxes();
                
                    

                if (requestResult)
                {
                    // On success the lock is released before the reload, because LoadOrders drops
                    // the selection and its id.
                    await lockRequest(SelectedOrderRequest._id, false);
                    await LoadOrders();
                }
                await loader.CloseAsync();

                return requestResult;
            }


            if (SelectedOrderRequest.sheets.Any())
            {
                var loader = await DialogManager.ShowProgressAsync(Window, string.Empty,
                    string.Empty);
                loader.SetIndeterminate();
                var requestResult = await _acceptSheets();

                if (requestResult)
                {
                    await lockRequest(SelectedOrderRequest._id, false);
                    await LoadOrders();
                }

                await loader.CloseAsync();
                return requestResult;
            }
            // A request with neither boxes nor sheets is never accepted.
            return false;
        }

        /// <summary>
        /// Maps a customer destination id to the destination it refers to. A null or zero id gives
        /// null, for example (int?)0 gives null without a query. Otherwise the first non-deleted
        /// matching row's DestinationId is returned, or the default when no row matches.
        /// </summary>
        private static int? _resolveDestinationId(ErpDatabaseContainer dbContext, int? customersDestinationId)
        {
            if (customersDestinationId.IsNullOrZero()) return null;
            var customerDestinationId = customersDestinationId.Value;
            return dbContext.CustomersDestinations
                .Where(x => x.Id == customerDestinationId && !x.IsDeleted)
                .Select(x => x.DestinationId)
                .FirstOrDefault();
        }

        private async Task<bool> _acceptBoxes()
        {
            // Becomes true at the first successful remote accept and then stays true, so TryAccept
            // is called at most once successfully however many boxes are processed.
            var result = false;
            foreach (var box in SelectedOrderRequest.boxes)
            {
                // Deleted boxes are skipped: they get no wizard and no order.
                if (box.IsDeleted) continue;

                //Wizard importazione                
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // The customer is looked up by the request's customer code among non-deleted
                    // customers, without tracking, in a fresh context for each box.
                    var customer = await dbContext.Customers
                        .Where(x => x.Code == SelectedOrderRequest.customerCode && !x.IsDeleted)
                        .AsNoTracking()
                        .FirstOrDefaultAsync();
                    var boxDestinationId = _resolveDestinationId(dbContext, box.DestinationId);

                    //Creo l'ordine
                    var order = BomModel.CreateOrder(box.BomId, dbContext, SelectedOrderRequest.requestDate, box.Quantity, customer.Id, SelectedOrderRequest.salesAgentId, null, boxDestinationId);

                    var window = new AddWindow(new CasesOrderAdd(null, order) { },false)
                    {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual//Calcola la dimensione da quanto contengono i campi se a true.

                    };
                    // The semaphore starts with no permits, so WaitAsync below blocks until the
                    // Closed handler releases it. This makes the boxes run one wizard after
                    // another.
                    var signal =
                        new SemaphoreSlim(0, 1);
                    var id = 0;
                    // The handler is attached on the application dispatcher because the window
                    // belongs to the UI thread.
                    await Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        window.Closed += (o, e) =>
                        {
                            var addViewModel = (CasesOrderAddViewModel)window.DataContext;
                            // Reads the id of the saved order from the wizard's view model when it
                            // closes; a zero id later skips the accept for this box.
                            id = addViewModel.Model.Entity.Id;
                            signal.Release();
                        };
                    });

                    WindowsManager.OpenWindow(window,
                        "Orders.OrderAdd.Title.Label");
                    await signal.WaitAsync();

                    //Dopo la wizard completa

                    if (!((int?)id).IsNullOrZero())
                    {
                        //Accetto l'oredine
                        var response = await AuthenticationHelper.TryAuthenticate(TrayAssemblyHelper.Username, TrayAssemblyHelper.Password,
                            TrayAssemblyHelper.CompanyCode);

                        // The authentication response is not checked; a null result from TryAccept
                        // counts as false through GetValueOrDefault.
                        if (!result)
                            result = (await OrdersRequestsHelper.TryAccept(SelectedOrderRequest._id)).GetValueOrDefault();
                    }
                }



            }
            return result;


        }





        //Fase 2
        private async Task<bool> _acceptSheets()
        {
            // Phase two for sheet requests: it builds the order, lets the user complete it, and
            // only then accepts remotely.
            var result = false;
            // The order was already created for this request, for example when an earlier remote
            // accept returned false, so only the authentication and the accept are repeated.
            if (_createdSheetsOrderRequestId == SelectedOrderRequest._id)
            {
                // The sheets order for this request already exists; only the acceptance is repeated.
                await AuthenticationHelper.TryAuthenticate(TrayAssemblyHelper.Username, TrayAssemblyHelper.Password,
                    TrayAssemblyHelper.CompanyCode);
                return (await OrdersRequestsHelper.TryAccept(SelectedOrderRequest._id)).GetValueOrDefault();
            }
            // Despite the variable name, this is the id of the new order returned by
            // _buildSheetsOrder; zero skips the edit window and the call returns false.
            var dynaSheetsOrderRowId = await _buildSheetsOrder();
            if (!((int?)dynaSheetsOrderRowId).IsNullOrZero())
            {
                var editWindow = OrderRowsViewListViewModel.GetEditWindow(dynaSheetsOrderRowId,OrderModel.SheetsOrderId);
                var signal =
                    new SemaphoreSlim(0, 1);
                var id = 0;
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    editWindow.Closed += (o, e) =>
                    {
                        var win = (DynaSheetsOrderEditViewModel)((Window)o).DataContext;
                        // The order counts as completed only when its document number differs from
                        // EmptyDocumentNumber. Otherwise id stays 0 and nothing is accepted.
                        id = win.Model.Entity.DocumentNumber != DynaSheetsOrderModel.EmptyDocumentNumber ? win.Model.Entity.Id : 0;
                        signal.Release();
                    };
                });

                // onClosing is attached as the closing handler, so an order that was never given a
                // document number is offered for deletion.
                WindowsManager.OpenWindow(editWindow,
                    "Orders.OrderEdit.Title.Label", null, onClosing);
                await signal.WaitAsync();


                if (!((int?)id).IsNullOrZero())
                {
                    // Recorded before the remote accept, so a failed accept can be retried without
                    // building the order again.
                    _createdSheetsOrderRequestId = SelectedOrderRequest._id;
                    //Accetto l'oredine
                    var response = await AuthenticationHelper.TryAuthenticate(TrayAssemblyHelper.Username, TrayAssemblyHelper.Password,
                        TrayAssemblyHelper.CompanyCode).ConfigureAwait(false);

                    result = (await OrdersRequestsHelper.TryAccept(SelectedOrderRequest._id)).GetValueOrDefault();
                }
            }

            return result;
        }

        #region FunzioniWizard

        /// <summary>
        /// Gestisce la chiusura del Wizard
        /// </summary>
        public async static void onClosing(object sender, CancelEventArgs e)
        {
            // Runs while the sheets order edit window closes. Unsaved orders (id null or zero) and
            // orders that already have a document number close normally.
            var window = sender as EditWindow;
            var dynaSheetsOrderAddViewModel = (DynaSheetsOrderEditViewModel)window.DataContext;
            if (((int?)dynaSheetsOrderAddViewModel.Model.Entity.Id).IsNullOrZero() || dynaSheetsOrderAddViewModel.Model.Entity.DocumentNumber != DynaSheetsOrderModel.EmptyDocumentNumber) return;

            // Closing is cancelled first because the handler awaits a dialog. The window is closed
            // again further down only if the user confirms.
            e.Cancel = true;
            var settings =
                new MetroDialogSettings
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };

            var affirmativeButton = await DialogManager.ShowMessageAsync(window,
                App.Resources.GetByKey("Default.Messages.CancelAdd.Label"),
                "",
                MessageDialogStyle.AffirmativeAndNegative, settings);

            // On Yes the half-built order is deleted in a new context. The handler then detaches
            // itself before calling Close, so that closing does not ask a second time. On No the
            // window stays open.
            if (affirmativeButton == MessageDialogResult.Affirmative)
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    dynaSheetsOrderAddViewModel.Model.Delete(dbContext);
                }

                window.Closing -= onClosing;
                window.Close();

            }

        }

        #endregion
        /// <summary>
        /// Creates and saves an empty sheets order for the request's customer to obtain its id,
        /// then adds one production row per sheet wrapper and saves each row through the same
        /// context.
        /// </summary>
        public async Task<int> _buildSheetsOrder()
        {
            using (var model = new DynaSheetsOrderModel(new Order()))
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                model.Initialize();
                var customer = await dbContext.Customers
                    .Where(x => x.Code == SelectedOrderRequest.customerCode && !x.IsDeleted)
                    .AsNoTracking()
                    .FirstOrDefaultAsync();
                // The customer is resolved by code among non-deleted customers, the same way as in
                // _acceptBoxes.
                model.Entity.CustomerId = customer.Id;
                dbContext.Orders.Add(model.Entity);
                // Saved before the rows are added, because each row is initialized against the
                // saved order model.
                await dbContext.SaveChangesAsync();
                foreach (var sheetWrapper in CurrentSheetsRequests)
                {
                    var sheet = sheetWrapper.SheetOrderRow;
                    var sheetDestinationId = _resolveDestinationId(dbContext, sheet.DestinationId);
                    // Each row is built on the thread pool but awaited before the next starts, so
                    // the shared dbContext is used by one row at a time.
                    await Task.Run(() =>
                    {
                        using (var sheetOrderRowModel = new DynaSheetsOrderRowModel(new ProductionOrderRow()))
                        {
                            sheetOrderRowModel.Initialize(model, dbContext);
                          
                            // The resolved destination goes only to the first non-deleted delivery
                            // of the row's sales order row; with no destination the delivery keeps
                            // its initialized value.
                            if (!sheetDestinationId.IsNullOrZero())
                            {
                                var delivery = sheetOrderRowModel.SalesOrderRow.Deliveries.FirstOrDefault(x => !x.IsDeleted);
                                if (delivery != null)
                                {
                                    delivery.DestinationId = sheetDestinationId;
                                }
                                
                            }

                            sheetOrderRowModel.RequestQualityId = sheet.RequestQualityId;
                            sheetOrderRowModel.ProductionQualityId = sheet.ProductionQualityId;
                            sheetOrderRowModel.SheetWidth = sheet.SheetWidth;
                            sheetOrderRowModel.SheetLength = sheet.SheetLength;
                            sheetOrderRowModel.Quantity = sheet.Quantity;
                            sheetOrderRowModel.ShippingDate = sheet.ShippingDate;
                            // The production date is set to the same value as the shipping date.
                            sheetOrderRowModel.Entity.ProductionDate = sheet.ShippingDate;
                            // Certification and declaration are copied only when nonzero, so the
                            // row keeps its initialized values otherwise.
                            if (!sheet.CertificationId.IsNullOrZero())
                            {
                                sheetOrderRowModel.CertificationId = sheet.CertificationId;
                            }

                            if (!sheet.DeclarationId.IsNullOrZero())
                            {
                                sheetOrderRowModel.DeclarationId = sheet.DeclarationId;
                            }

                            // Measure unit and price come from the wrapper rather than from the
                            // raw sheet; these are the values CanAcceptRequest checks.
                            sheetOrderRowModel.MeasureUnitId = sheetWrapper.MeasureUnitId;
                            sheetOrderRowModel.Price = sheetWrapper.Price;
                            var expression =
                                SheetsOrderRowAddViewModel.BuildMachinesExpression(
                                    sheetOrderRowModel.ProductionQualityId, dbContext);
                            // The machine is the first one matching the expression built from the
                            // production quality; with no match it takes the default value.
                            var machineId = dbContext.Machines.Where(expression).Select(x => x.Id).FirstOrDefault();
                            sheetOrderRowModel.MachineId = machineId;

                            // Scores are a dash-separated list of integers, such as "10-20-30",
                            // which adds three score types with values 10, 20 and 30, all with
                            // undefined orientation and the sheet's score type. A segment that is
                            // not an integer makes int.Parse throw.
                            if (!string.IsNullOrEmpty(sheet.Scores))
                            {
                                var grades = sheet.Scores?.Split('-').Select(int.Parse).ToList();
                                foreach (var grade in grades)
                                {
                                    var bomScoreType = new BomScoreType
                                    { OrientationId = (int)ScoreOrientation.Undefined, ScoreTypeId = sheet.ScoreTypeId, Value = grade };
                                    sheetOrderRowModel.BomModel.Entity.BomScoreTypes.Add(bomScoreType);
                                }
                            }

                            sheetOrderRowModel.Save(dbContext);
                        }
                    });

                }
                return model.Entity.Id;
            }

        }

        public void ValidateRequest(bool? toggleValidation)
        {
            // Only a false or null toggle opens the refusal dialog.
            if (!toggleValidation.GetValueOrDefault())
            {
                Child win;
                // The sheet wrappers are passed when there are any, otherwise the box wrappers,
                // mirroring the precedence used elsewhere.
                if (CurrentSheetsRequests.Any())
                    win = new Child(new Core.UserControls.Orders.OrderRequestRefuseView(CurrentSheetsRequests.ToList(),SelectedOrderRequest));
                else
                    win = new Child(new Core.UserControls.Orders.OrderRequestRefuseView(CurrentBoxesRequests.ToList(),SelectedOrderRequest));


                win.SizeToContent = SizeToContent.Manual;
                win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                WindowsManager.OpenWindow(win, "Entities.Prototype.Properties.RefuseValidation.Label",async () =>
                {
                    // The callback runs after the dialog closes. Only a refusal that changed
                    // something releases the lock and reloads the list.
                    if (((OrderRequestRefuseViewModel)win.DataContext).HasEdit)
                    {
                        await lockRequest(SelectedOrderRequest._id, false);
                        await LoadOrders();
                    } 
                });
            }
        }

        //Utilizzata per il lock e unlock dell'ordine dall'accessore
        public async Task<bool> lockRequest(string id, bool isLock)
        {
            // Authenticates on every call. isLock true takes the remote lock and false releases
            // it; a null authentication response returns false without calling the lock service.
            var response = await AuthenticationHelper.TryAuthenticate(TrayAssemblyHelper.Username, TrayAssemblyHelper.Password,
                TrayAssemblyHelper.CompanyCode).ConfigureAwait(false);
            if (response is not null)
            {
                return await OrdersRequestsHelper.TryManageLock(id, isLock);

            }

            return false;
        }


        //Gestisce l'operatore che gestisce la riga
        public async Task ManageRequest(OrdersRequestsObjectModel ordersRequestsObjectModel)
        {
            // The previous request is unlocked first, whatever happens next. If the new lock then
            // fails, SelectedOrderRequest still points at the old, now unlocked request.
            if (SelectedOrderRequest != null)
            {
                await lockRequest(SelectedOrderRequest._id, false);

            }

            // A null request only releases the current lock and leaves the wrappers unchanged.
            if (ordersRequestsObjectModel is null)
                return;

            // The request is selected only when the remote lock succeeds, so another operator
            // holding it keeps this one from editing it.
            var isLocked = await lockRequest(ordersRequestsObjectModel._id, true);
            if (!isLocked)
                return;

            this.SelectedOrderRequest = ordersRequestsObjectModel;



            // The old wrappers are disposed on the thread pool before the lists are cleared, then
            // new ones are built off the UI thread. Each wrapper is added after its await, one at
            // a time, in the request's order.
            await Task.Run(() =>
            {
                foreach (var sheetWrapper in CurrentSheetsRequests)
                    sheetWrapper.Dispose();
                foreach (var boxWrapper in CurrentBoxesRequests)
                    boxWrapper.Dispose();
            });
            CurrentSheetsRequests.Clear();
            CurrentBoxesRequests.Clear();
            foreach (SheetOrderRow sheetOrderRow in ordersRequestsObjectModel.sheets)
            {
                // Each sheet wrapper gets the customer code and the request id along with its row.
                SheetsRequestWrapper sheetsRequestWrapper = await Task.Run(() => new SheetsRequestWrapper(ordersRequestsObjectModel.customerCode, sheetOrderRow, ordersRequestsObjectModel._id));


                CurrentSheetsRequests.Add(sheetsRequestWrapper);

            }

            foreach (Box box in ordersRequestsObjectModel.boxes)
            {
                BoxesRequestWrapper boxesRequestWrapper = await Task.Run(() => new BoxesRequestWrapper(box, ordersRequestsObjectModel._id)); 


                CurrentBoxesRequests.Add(boxesRequestWrapper);

            }


        }

       
        #endregion
        #region SelectedItem

        /// <summary>
        /// Setting the selection re-evaluates whether accepting is allowed.
        /// </summary>
        public OrdersRequestsObjectModel SelectedOrderRequest
        {
            get => _selectedOrderRequest;
            set
            {
                _selectedOrderRequest = value;
                AcceptRequestCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged("SelectedOrderRequest");
            }
        }

        #endregion
    }
}
