/*
 * Loads inbound orders from two optional remote feeds, the DynaOrd order feed and the AI feed, and
 * lists them in ParsedOrders so a user can review them, edit their rows, change the customer,
 * delete them or import them as sales orders. LoadInterfaces runs when the window loads and on the
 * load command. It fetches on a worker thread, drops feed orders already present in the Orders
 * table, and fills the collection back on the calling thread. Selecting an order rebuilds the row
 * item view models, which AddRow and DeleteRow then edit. Import validates the rows and, for AI
 * orders, checks customer risk; _buildOrder then writes the order and its rows through one
 * context. A second Import of an imported order opens the edit window instead, with onClosing
 * guarding orders that are still unnumbered.
 */
using DynaConnect.Components;
using DynaConnect.WebOrd.Requests.Orders;
using ERP.Core.ViewModels.Base;
using FluentValidation.Results;
using Infralution.Localization.Wpf;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using MongoDB.Bson;
using Notification.Wpf;
using ZetaLongPaths;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    /// <summary>
    /// Holds the loaded orders, the current selection and its row items, plus a loading flag and a
    /// cancellation source that are shared between successive loads.
    /// </summary>
    internal class OrdersDynaOrdImporterViewModel : BaseViewModel
    {
        #region Commands

        private DelegateCommand _loadOrdersCommand = null;

        /// <summary>
        /// The task from LoadInterfaces is not awaited here. Load failures inside its try block are
        /// reported through Window.Enqueue instead.
        /// </summary>
        public DelegateCommand LoadOrdersCommand => _loadOrdersCommand ??= new DelegateCommand(param =>
        {
            LoadInterfaces();
        });

        private DelegateCommand _importCommand = null;

        /// <summary>
        /// Any exception from Import is caught here. The order's IsLoading flag is cleared so the
        /// order does not stay shown as busy, and the message and inner message are shown as an
        /// error notification.
        /// </summary>
        public DelegateCommand ImportCommand => _importCommand ??= new DelegateCommand(async param =>
        {
            var order = param as DynaOrdOrder;
            try
            {
                await Import(order);
            }
            catch (Exception e)
            {
                if (order != null)
                {
                    order.IsLoading = false;
                }

                NotificationAlertManager.Send(string.Empty, $"{e.Message}, {e.InnerException?.Message}", 10, NotificationType.Error);
            }
        }, param =>
        {
            return CanImport(param as DynaOrdOrder);
        });

        private DelegateCommand _deleteCommand = null;

        /// <summary>
        /// Delete returns a task that is not awaited. The command is enabled only when the order
        /// has a MessageId, as checked by CanDelete.
        /// </summary>
        public DelegateCommand DeleteCommand => _deleteCommand ??= new DelegateCommand(param =>
        {
            Delete(param as DynaOrdOrder);
        }, param =>
        {
            return CanDelete(param as DynaOrdOrder);
        });

        private DelegateCommand _deleteRowCommand = null;

        /// <summary>
        /// The command toggles the row's deleted flag instead of removing the row, so running it
        /// again restores the row.
        /// </summary>
        public DelegateCommand DeleteRowCommand => _deleteRowCommand ??= new DelegateCommand(param =>
        {
            DeleteRow(param as DynaOrdOrderRowCollectionItemViewModel);
        }, param =>
        {
            return CanDeleteRow(param as DynaOrdOrderRowCollectionItemViewModel);
        });

        private DelegateCommand _addRowCommand = null;

        public DelegateCommand AddRowCommand => _addRowCommand ??= new DelegateCommand(param =>
        {
            AddRow();
        }, param =>
        {
            return CanAddRow();
        });

        private DelegateCommand _changeCustomerCommand = null;

        public DelegateCommand ChangeCustomerCommand => _changeCustomerCommand ??= new DelegateCommand(param =>
        {
            ChangeCustomer(param as DynaOrdOrder);
        }, param =>
        {
            return CanChangeCustomer(param as DynaOrdOrder);
        });

        #endregion Commands

        /// <summary>
        /// Exposes the customized-code switch to bindings. The same check also gates the
        /// production-date reset in LoadInterfaces and the attachment and numbering step in
        /// _buildOrder.
        /// </summary>
        public bool IsCalrafen => CustomizedCode.IsCalrafen();

        /// <summary>
        /// Created on first access and kept as the same instance. Each load clears it rather than
        /// replacing it, so bindings stay attached.
        /// </summary>
        public ObservableCollection<DynaOrdOrder> ParsedOrders => _parsedOrders ??= new ObservableCollection<DynaOrdOrder>();

        #region Fields

        /// <summary>
        /// Must equal the Name of a non-deleted attachment type for the entity "Order". When no
        /// such type exists, _buildOrder skips the attachment.
        /// </summary>
        private const string CalrafenImportAttachmentType = "Pedido Cliente";

        /// <summary>
        /// Look-back window passed to both feed queries. The default is 20.
        /// </summary>
        private int _days = 20;
        private ObservableCollection<DynaOrdOrder> _parsedOrders = null;
        /// <summary>
        /// A value other than CancellationToken.None means a load took a token and did not reset
        /// it. The next LoadInterfaces then cancels, disposes and replaces the source before
        /// starting.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        public int Days
        {
            get
            {
                return _days;
            }
            set
            {
                _days = value;
                NotifyPropertyChanged(nameof(Days));
            }
        }
        private CancellationTokenSource _cancellationTokenSource = null;

        /// <summary>
        /// Created lazily. After LoadInterfaces sets the field to null, the next read returns a
        /// fresh source.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                return _cancellationTokenSource ??= new CancellationTokenSource();
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }
        private bool _isLoading;

        /// <summary>
        /// Besides driving the UI, this flag keeps LoadInterfaces from starting a second load while
        /// one is running.
        /// </summary>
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
        private DynaOrdOrder _selectedItem;

        /// <summary>
        /// AttachmentPath is derived from the selection, so it is notified as well. The row items
        /// are then rebuilt, and setting null empties them.
        /// </summary>
        public DynaOrdOrder SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                NotifyPropertyChanged(nameof(AttachmentPath));
                NotifyPropertyChanged(nameof(SelectedItem));
                _buildDynaOrdOrderRowsCollectionItems();
            }
        }
        private ObservableCollection<DynaOrdOrderRowCollectionItemViewModel> _dynaOrdOrderRowCollectionItemViewModels;

        /// <summary>
        /// Falls back to "about:blank" when nothing is selected or the order has no attachment
        /// path.
        /// </summary>
        public string AttachmentPath => SelectedItem?.AttachmentPath ?? "about:blank";

        public ObservableCollection<DynaOrdOrderRowCollectionItemViewModel> DynaOrdOrderRowCollectionItemViewModels => _dynaOrdOrderRowCollectionItemViewModels ??= new ObservableCollection<DynaOrdOrderRowCollectionItemViewModel>();

        #endregion Fields

        #region Constructors

        public OrdersDynaOrdImporterViewModel() : base(true)
        { }

        #endregion Constructors

        /// <summary>
        /// Starts the first load as soon as the window is shown. The returned task is not awaited.
        /// </summary>
        public override void OnAfterWindowLoaded()
        {
            base.OnAfterWindowLoaded();
            LoadInterfaces();
        }

        #region Methods

        /// <summary>
        /// Sets IsLoading through Dispatcher.CurrentDispatcher, which is the dispatcher of the
        /// thread that calls this method.
        /// </summary>
        private void _setLoading(bool value)
        {
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = value;
            });
        }

        /// <summary>
        /// Reloads both feeds into ParsedOrders. Returns at once if a load is already running.
        /// </summary>
        private async Task LoadInterfaces()
        {
            if (IsLoading)
            {
                return;
            }

            // Cancels and drops the source left by a previous load. Nulling the field makes the
            // CancellationTokenSource getter create a new one.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            // Clears old results first. Setting SelectedItem to null also empties the row item
            // collection.
            ParsedOrders.Clear();
            SelectedItem = null;
            _setLoading(true);

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // Fetching and the duplicate check run on the thread pool. Only the collection
                // updates below run on the caller.
                List<DynaOrdOrder> orders = await Task.Run(async () =>
                {
                    var results = new List<DynaOrdOrder>();

                    var orders = await LoadOrders();
                    if (orders != null && orders.Any())
                    {
                        using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            foreach (var order in orders)
                            {
                                await Task.Delay(1);
                                // A feed order is dropped when a non-deleted Order has the same
                                // CustomerId and a CustomerReference equal to either the order's
                                // reference or its untrimmed reference. When
                                // UntrimmedCustomerReference is null, both comparisons use
                                // CustomerReference.
                                if (!dbContext.Orders.AsNoTracking().Where(x => x.CustomerId == order.CustomerId
                                    && (x.CustomerReference == order.CustomerReference
                                        || x.CustomerReference == (order.UntrimmedCustomerReference ?? order.CustomerReference))
                                        && !x.IsDeleted).Any())
                                {
                                    results.Add(order);
                                }
                            }
                        }
                    }

                    // AI orders are appended after the feed orders and are not checked against
                    // existing Orders here.
                    var dynaOrdOrders = await Load_AI_Orders();
                    if (dynaOrdOrders != null && dynaOrdOrders.Any())
                    {
                        if (CustomizedCode.IsCalrafen())
                        {
                            // On Calrafen the production date of every AI row is reset to today.
                            dynaOrdOrders.ForEach(x => x.Rows.ForEach(y => y.ProductionDate = DateTime.Today));
                        }

                        results.AddRange(dynaOrdOrders);
                    }

                    return results;
                });

                // With no orders from either feed, the list stays empty and the token and loading
                // flag are reset before returning.
                if (!orders.Any())
                {
                    Window.Enqueue("NO VALID DOCUMENTS FOUND!");
                    _currentCancellationToken = CancellationToken.None;
                    _setLoading(false);
                    return;
                }

                // Orders are added one at a time, yielding briefly between additions.
                foreach (DynaOrdOrder order in orders)
                {
                    await Task.Delay(1);
                    ParsedOrders.Add(order);
                }

                // A lone order is selected automatically so its rows show without a click.
                if (ParsedOrders.Count == 1)
                {
                    SelectedItem = ParsedOrders.FirstOrDefault();
                }

                _currentCancellationToken = CancellationToken.None;
                _setLoading(false);
                NotifyPropertyChanged(nameof(ParsedOrders));
            }
            catch (Exception)
            {
                // This path does not reset _currentCancellationToken, so the next load cancels and
                // replaces the source first.
                Window.Enqueue("ERROR LOADING DOCUMENTS!");
                _setLoading(false);
            }
        }

        /// <summary>
        /// Returns null when the DynaOrd feed is disabled. The caller treats null the same as an
        /// empty list.
        /// </summary>
        private async Task<List<DynaOrdOrder>> LoadOrders()
        {
            if (global::DynaConnect.WebOrd.WebordManager.IsDynaOrdEnabled)
                return await global::DynaConnect.WebOrd.Requests.Orders.DynaOrdOrders.GetOrders(Days);
            return null;
        }

        /// <summary>
        /// Returns null when the AI feed is disabled, mirroring LoadOrders.
        /// </summary>
        private async Task<List<DynaOrdOrder>> Load_AI_Orders()
        {
            if (!global::DynaConnect.WebOrd.WebordManager.IsDyna_AI_OrdEnabled)
                return null;

            var orders = await global::DynaConnect.WebOrd.Requests.Orders.DynaOrdOrders.Get_AI_Orders(Days);

            return orders;
        }

        /// <summary>
        /// Null disables import. Otherwise the decision is delegated to the order's own Validate
        /// method.
        /// </summary>
        public bool CanImport(DynaOrdOrder param)
        {
            if (param == null)
            {
                return false;
            }

            return param.Validate();
        }

        /// <summary>
        /// A null or zero OrderId means the order has not been imported yet, so it is built. A
        /// non-zero OrderId opens the existing sales order for editing.
        /// </summary>
        public async Task Import(DynaOrdOrder param)
        {
            if (param == null)
            {
                return;
            }

            if (MathExtensions.IsNullOrZero(param.OrderId))
            {
                // Marks the order as busy. Every exit path in this branch clears the flag again.
                param.IsLoading = true;

                var validator = new DynaOrdOrderRowValidator();
                var results = new List<(int lineNumber, ValidationResult result)>();
                foreach (DynaOrdOrderRow row in param.Rows.Where(x => !x.IsDeleted))
                {
                    // The number is the 1-based position in the full Rows list, deleted rows
                    // included. With rows [deleted A, B], an error on B is reported as 02.
                    int lineNumber = param.Rows.IndexOf(row) + 1;
                    var result = validator.Validate(row);
                    if (result != null)
                    {
                        results.Add((lineNumber, result));
                    }
                }
                // Import stops if any non-deleted row fails validation.
                if (results.Any(x => !x.result.IsValid))
                {
                    var errors = new StringBuilder();
                    foreach ((int lineNumber, ValidationResult result) in results.Where(x => !x.result.IsValid))
                    {
                        errors.AppendLine($"{lineNumber:00}:");
                        foreach (var failure in result.Errors)
                        {
                            errors.AppendLine($"{failure.ErrorMessage}");
                        }
                        errors.AppendLine(string.Empty);
                    }
                    // The notification lasts 3 per newline in the text. One failing row with two
                    // messages produces four lines ("01:", two errors and a blank), so the
                    // duration is 12.
                    NotificationAlertManager.Send(Core.Properties.Resources.ResourceManager.GetString("Entities.Default.Properties.Errors.Label"), errors.ToString(), 3 * Regex.Matches(errors.ToString(), Environment.NewLine).Count, NotificationType.Error);
                    param.IsLoading = false;

                    return;
                }

                // Only AI orders get the customer risk check. It runs off the UI thread, and any
                // returned error blocks the import.
                if (param.Interface == WebOrdInterface.AI)
                {
                    var errors = await Task.Run(() => _getCustomerRiskErrors(param));
                    if (errors.Any())
                    {
                        string message = string.Join(Environment.NewLine, errors);
                        // string.Join adds no trailing newline, so one is added to the count. Two
                        // errors give one separator, so the duration is 3 × 2 = 6.
                        NotificationAlertManager.Send(Core.Properties.Resources.ResourceManager.GetString("Entities.Default.Properties.Errors.Label"), message, 3 * (Regex.Matches(message, Environment.NewLine).Count + 1), NotificationType.Error);
                        param.IsLoading = false;
                        return;
                    }
                }

                // _buildOrder returns the new order Id, or 0 on failure. A 0 leaves the order
                // importable on the next Import.
                param.OrderId = await Task.Run(() =>
                {
                    using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return _buildOrder(dbContext, param);
                    }
                });

                param.IsLoading = false;
            }
            else
            {
                if (param.OrderId != 0)
                {
                    // The callback reloads the sales order. If it was deleted, OrderId is reset to
                    // 0 so the next Import builds it again. Otherwise the order leaves the list,
                    // and for AI documents with the AI feed enabled, the Mongo document is
                    // updated. onClosing is passed as the window's closing handler.
                    OrderRowsViewListViewModel.OpenEditWindow(param.OrderId, () =>
                    {
                        using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            var salesOrder = dbContext.Orders.FirstOrDefault(x => x.Id == param.OrderId);
                            if (salesOrder.IsDeleted)
                            {
                                param.OrderId = 0;
                                return;
                            }

                            ParsedOrders.Remove(param);
                            SelectedItem = null;

                            if (param._id != ObjectId.Empty && global::DynaConnect.WebOrd.WebordManager.IsDyna_AI_OrdEnabled)
                            {
                                string errorMessage = DynaOrdOrders.UpdateMongoDocument(param);

                                if (!string.IsNullOrWhiteSpace(errorMessage))
                                {
                                    NotificationAlertManager.Send(Core.Properties.Resources.Entities_Default_Properties_Error_Label, errorMessage, NotificationType.Error);
                                }
                            }
                        }
                    }, onClosing);
                }
            }
        }

        /// <summary>
        /// An order without a MessageId cannot be deleted, whatever its interface.
        /// </summary>
        public bool CanDelete(DynaOrdOrder param)
        {
            if (param == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(param.MessageId))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Json orders are deleted from the mailbox configured by the Webord.MailSettings values.
        /// AI orders have their Mongo document deleted. Orders of any other interface are left
        /// untouched.
        /// </summary>
        public async Task Delete(DynaOrdOrder param)
        {
            if (param is null)
            {
                return;
            }

            if (param.Interface == WebOrdInterface.Json)
            {
                var dynaOrdOrders = new MailRepository(
                    AppSettings.GetValue("Webord.MailSettings.POP"),
                    AppSettings.GetValue<int>("Webord.MailSettings.PopPort"),
                    AppSettings.GetValue("Webord.MailSettings.Sender"),
                    AppSettings.GetValue("Webord.MailSettings.Password")
                    );

                // The order is removed from the list right after this call, and no result from it
                // is checked here.
                dynaOrdOrders.DeleteMessage(param.MessageId);

                ParsedOrders.Remove(param);
                // Clears the selection only if the removed order was the one selected, so the row
                // grid does not keep showing it.
                if (param == SelectedItem)
                {
                    SelectedItem = null;
                }

                return;
            }

            if (param.Interface == WebOrdInterface.AI)
            {
                // A non-empty message means the delete failed, and the order then stays in the
                // list.
                string errorMessage = DynaOrdOrders.DeleteMongoDocument(param);

                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    NotificationAlertManager.Send(Core.Properties.Resources.Entities_Default_Properties_Error_Label, errorMessage, NotificationType.Error);
                    return;
                }

                ParsedOrders.Remove(param);
                if (param == SelectedItem)
                {
                    SelectedItem = null;
                }
            }
        }

        public bool CanDeleteRow(DynaOrdOrderRowCollectionItemViewModel param)
        {
            if (param == null)
                return false;

            return true;
        }

        /// <summary>
        /// Toggles the row's deleted flag. Deleted rows keep their item in the grid but are skipped
        /// by validation, the risk check and _buildOrder.
        /// </summary>
        public async Task DeleteRow(DynaOrdOrderRowCollectionItemViewModel param)
        {
            if (param == null)
            {
                return;
            }

            param.Row.IsDeleted = !param.Row.IsDeleted;
        }

        public bool CanAddRow()
        {
            if (SelectedItem == null)
                return false;

            return true;
        }

        /// <summary>
        /// Adds a custom row dated today to the order's Rows and to the item collection, so the
        /// grid shows it without a rebuild. Relies on CanAddRow having ensured that SelectedItem is
        /// not null.
        /// </summary>
        public async Task AddRow()
        {
            var row = new DynaOrdOrderRow()
            {
                ProductionDate = DateTime.Today,
                DeliveryDate = DateTime.Today,
                IsCustom = true
            };

            SelectedItem.Rows.Add(row);
            DynaOrdOrderRowCollectionItemViewModels.Add(new DynaOrdOrderRowCollectionItemViewModel(SelectedItem, row));
        }

        #region Event handlers

        /// <summary>
        /// Closing handler for the edit window opened by Import. Closing goes ahead normally unless
        /// the order has an Id and its DocumentNumber still equals EmptyDocumentNumber. In that
        /// case closing is cancelled and the user is asked to confirm. Yes deletes the order and
        /// closes the window, and No keeps the window open.
        /// </summary>
        public async void onClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var window = sender as EditWindow;
            var dynaSheetsOrderAddViewModel = ((EditWindow)sender).DataContext as DynaSheetsOrderEditViewModel;

            if (MathExtensions.IsNullOrZero(dynaSheetsOrderAddViewModel.Model.Entity.Id)
                || dynaSheetsOrderAddViewModel.Model.Entity.DocumentNumber != DynaSheetsOrderModel.EmptyDocumentNumber)
            {
                return;
            }

            e.Cancel = true;

            var dialogSettings = new MetroDialogSettings()
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
            };
            var dialogResult = await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Messages.CancelAdd.Label"), "", MessageDialogStyle.AffirmativeAndNegative, dialogSettings);
            if (dialogResult == MessageDialogResult.Affirmative)
            {
                using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dynaSheetsOrderAddViewModel.Model.Delete(dbContext);
                }

                // The handler is detached before Close so that this close does not raise it and
                // prompt again.
                window.Closing -= onClosing;
                window.Close();
            }
        }

        #endregion Event handlers

        #region Privates

        /// <summary>
        /// Collects blocked-customer errors first, then live risk errors computed from estimated
        /// row amounts of non-deleted rows with a positive quantity.
        /// </summary>
        private List<string> _getCustomerRiskErrors(DynaOrdOrder param)
        {
            var rows = param.Rows.Where(x => !x.IsDeleted).ToList();

            var errors = CustomerRiskHelper.GetBlockedCustomerErrors(param.CustomerId, rows.Any());

            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            using (var customerModel = new CustomerModel(param.CustomerId, dbContext))
            {
                // Takes the latest non-deleted exchange rate for the customer's currency, or 1
                // when there is none.
                decimal exchangeRateValue = dbContext
                    .ExchangeRates
                    .Where(x => !x.IsDeleted && x.CurrencyId == customerModel.Entity.CurrencyId)
                    .OrderByDescending(x => x.Date)
                    .Select(x => x.ExchangeRateValue)
                    .DefaultIfEmpty(1)
                    .FirstOrDefault();

                var measureUnitIds = rows.Select(x => x.MeasureUnitId).Distinct().ToList();
                var measureUnitTypes = dbContext
                    .MeasureUnits
                    .Where(x => measureUnitIds.Contains(x.Id))
                    .ToDictionary(
                        x => x.Id,
                        x => x.Type);

                // A measure unit missing from the lookup gives type 0, so that row is estimated as
                // quantity × price.
                var orderRowAmounts = rows
                    .Where(x => x.Quantity > 0)
                    .Select(row => _estimateRowAmount(
                        row,
                        measureUnitTypes.TryGetValue(row.MeasureUnitId, out int measureUnitType) ? measureUnitType : 0))
                    .ToList();

                // Converts row amounts with the exchange rate, treating a rate of 0 as 1. A row of
                // 25 at rate 1.25 gives 20. Both the converted and the unconverted lists are
                // passed on.
                var orderAmounts = orderRowAmounts
                    .Select(x => x / (exchangeRateValue == 0 ? 1 : exchangeRateValue))
                    .ToList();

                errors.AddRange(CustomerRiskHelper.GetLiveRiskErrors(customerModel, orderAmounts, orderRowAmounts));
            }

            return errors;
        }

        /// <summary>
        /// Area units multiply by M2Sheet as well. 100 sheets × 0.5 × price 2 gives 100, while
        /// other units give quantity × price.
        /// </summary>
        private decimal _estimateRowAmount(DynaOrdOrderRow row, int measureUnitType)
        {
            if (measureUnitType == MeasureUnitTypes.Area)
            {
                return row.Quantity * row.M2Sheet * row.Price;
            }

            return row.Quantity * row.Price;
        }

        /// <summary>
        /// Saves the order header first so it gets an Id, which is copied into param.OrderId before
        /// the rows are built. Each non-deleted row is then saved separately. Returns 0 if the
        /// header save returns -1 or any row fails to save.
        /// </summary>
        private int _buildOrder(ErpDatabaseContainer dbContext, DynaOrdOrder param)
        {
            using (var salesOrderModel = new DynaSheetsOrderModel(new Order()))
            {
                salesOrderModel.Initialize();
                salesOrderModel.Entity.CustomerId = param.CustomerId;
                salesOrderModel.Entity.CustomerReference = param.CustomerReference;
                salesOrderModel.Entity.CustomerReferenceDate = param.CustomerReferenceDate;
                salesOrderModel.Entity.CustomerReferenceRow = param.CustomerReferenceRow;

                dbContext.Orders.Add(salesOrderModel.Entity);

                var saveResult = dbContext.SaveChanges();
                if (saveResult == -1)
                {
                    return 0;
                }

                param.OrderId = salesOrderModel.Entity.Id;

                // Row notes are attached only when this setting gives a non-zero usage Id.
                int noteUsageId = AppSettings.GetValue<int>("Webord.WebordNoteUsageId");

                foreach (var row in param.Rows.Where(x => !x.IsDeleted))
                {
                    using (var model = new DynaSheetsOrderRowModel(new ProductionOrderRow()))
                    {
                        // Initializing with the saved order model and the context ties the row to
                        // that order.
                        model.Initialize(salesOrderModel, dbContext);
                        model.CustomerReference = row.CustomerReference;
                        model.CustomerReferenceDate = row.CustomerReferenceDate;
                        model.CustomerReferenceRow = row.CustomerReferenceRow;
                        // The requested quality and the production quality are both taken from the
                        // row's ProductionQualityId.
                        model.RequestQualityId = row.ProductionQualityId;
                        model.ProductionQualityId = row.ProductionQualityId;
                        model.SheetWidth = row.SheetWidth;
                        model.SheetLength = row.SheetLength;
                        model.Quantity = row.Quantity;
                        model.MeasureUnitId = row.MeasureUnitId;
                        model.Price = row.Price;
                        var machineExpression = SheetsOrderRowAddViewModel.BuildMachinesExpression(model.ProductionQualityId, dbContext);

                        // Uses the first machine that matches the quality's expression, or 0 when
                        // none matches.
                        int machineId = dbContext.Machines.Where(machineExpression).Select(x => x.Id).FirstOrDefault();
                        model.MachineId = machineId;
                        model.Entity.ProductionDate = row.ProductionDate;
                        model.ShippingDate = row.DeliveryDate;

                        // The optional fields below are set only when the source row has a value,
                        // so otherwise whatever Initialize set stays in place.
                        if (!row.CertificationId.IsNullOrZero())
                        {
                            model.CertificationId = row.CertificationId;
                        }

                        if (!row.PalletTypeId.IsNullOrZero())
                        {
                            model.PalletTypeId = row.PalletTypeId;
                        }

                        if (!string.IsNullOrWhiteSpace(row.StandardLabelType))
                        {
                            model.StandardLabelType = row.StandardLabelType;
                        }

                        if (!MathExtensions.IsNullOrZero(row.StandardLabelQuantity))
                        {
                            model.StandardLabelQuantity = row.StandardLabelQuantity;
                        }

                        if (!string.IsNullOrWhiteSpace(row.CustomLabelType))
                        {
                            model.CustomLabelType = row.CustomLabelType;
                        }

                        if (!MathExtensions.IsNullOrZero(row.CustomLabelQuantity))
                        {
                            model.CustomLabelQuantity = row.CustomLabelQuantity;
                        }

                        // Each score becomes a BOM score type with a fixed OrientationId and the
                        // score's type and value.
                        foreach (var score in row.Scores)
                        {
                            var bomScoreType = new BomScoreType
                            {
                                OrientationId = 156,
                                ScoreTypeId = score.TypeId,
                                Value = score.Value
                            };

                            model.BomModel.Entity.BomScoreTypes.Add(bomScoreType);
                        }

                        // First() throws if the initialized row has no delivery. The delivery mode
                        // is always copied, and the destination only when present.
                        var firstDelivery = model.SalesOrderRow.Deliveries.First();
                        firstDelivery.DeliveryModeId = row.DeliveryModeId;
                        if (!row.DestinationId.IsNullOrZero())
                        {
                            firstDelivery.DestinationId = row.DestinationId.Value;
                        }

                        if (!string.IsNullOrEmpty(row.Notes)
                            && !MathExtensions.IsNullOrZero(noteUsageId))
                        {
                            model.AddNote(dbContext, NoteModel.Build(row.Notes, noteUsageId));
                        }

                        if (!string.IsNullOrEmpty(row.PurchaseOrderRequestReference))
                        {
                            // The purchase order reference is stored only if an additional field
                            // definition with this name exists for SalesOrderRow.
                            int additionalFieldDefinitionId = dbContext.AdditionalFieldDefinitions
                                .Where(x => x.Table.EntityName == nameof(SalesOrderRow) && x.Name == "DYNAORD_PurchaseOrderRequestReference")
                                .Select(x => x.Id)
                                .FirstOrDefault();

                            if (!MathExtensions.IsNullOrZero(additionalFieldDefinitionId))
                            {
                                using (var salesOrderRowModel = new SalesOrderRowModel(model.SalesOrderRow))
                                {
                                    salesOrderRowModel.AddAdditionalField(dbContext, new AdditionalField()
                                    {
                                        RecordId = -1,
                                        AdditionalFieldDefinitionId = additionalFieldDefinitionId,
                                        Value = row.PurchaseOrderRequestReference
                                    });
                                }
                            }
                        }

                        // Label types are handled before the row is saved.
                        BomModel.ManageLabelTypes(dbContext, model.StandardLabelType, model.CustomLabelType);

                        // A null result means the row save failed.
                        var result = model.Save(dbContext);
                        if (result == null)
                        {
                            // The message shows the row number plus one as two digits, so
                            // RowNumber 0 appears as 01.
                            string errorMessage = $"{Core.Properties.Resources.Entities_Default_Properties_Row_Label}{model.Entity.RowNumber + 1:00}:" +
                                $"{Core.Properties.Resources.Default_Messages_SaveError_Snackbar}";

                            NotificationAlertManager.Send(Core.Properties.Resources.Entities_Default_Properties_Error_Label, errorMessage, NotificationType.Error);
                            // A failed row stops the build and returns 0. The partly built order
                            // is deleted so the document can be imported again.
                            salesOrderModel.Delete(dbContext);
                            return 0;
                        }
                    }
                }

                // This whole step runs only on Calrafen: attaching the source document, numbering
                // the order and updating the Mongo document.
                if (CustomizedCode.IsCalrafen())
                {
                    try
                    {
                        // Resolves to 0 when no matching type exists, and the attachment step is
                        // then skipped.
                        int attachmentTypeId = dbContext
                            .AttachmentTypes
                            .Where(x => x.EntityName == "Order")
                            .Where(x => !x.IsDeleted)
                            .Where(x => x.Name == CalrafenImportAttachmentType)
                            .Select(x => x.Id)
                            .FirstOrDefault();

                        // A missing file or a failed Build is reported but does not stop the
                        // import. Errors thrown in this block are caught below as well.
                        if (!string.IsNullOrEmpty(param.AttachmentPath) && !MathExtensions.IsNullOrZero(attachmentTypeId))
                        {
                            if (ZlpIOHelper.FileExists(param.AttachmentPath))
                            {
                                var attachment = AttachmentModel.Build(param.AttachmentPath, attachmentTypeId, null, true);
                                if (attachment != null)
                                {
                                    salesOrderModel.AddAttachment(dbContext, AttachmentModel.Build(param.AttachmentPath, attachmentTypeId, null, true));
                                }
                                else
                                {
                                    NotificationAlertManager.Send(
                                        string.Empty,
                                        $"{Resources.DynaOrdOrder_CannotCreateAttachment_Text} - {param.AttachmentPath}",
                                        10,
                                        NotificationType.Error);
                                }
                            }
                            else
                            {
                                NotificationAlertManager.Send(
                                    string.Empty,
                                    $"{Resources.DynaOrdOrder_CannotCreateAttachment_Text} - {param.AttachmentPath}",
                                    10,
                                    NotificationType.Error);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        NotificationAlertManager.Send(string.Empty, $"{e.Message}, {e.InnerException?.Message}", 10, NotificationType.Error);
                    }

                    // Numbering and saving run even when the attachment step failed.
                    salesOrderModel.SetDocumentNumber();
                    dbContext.SaveChanges();

                    // By this point param.OrderId holds the new Id, which is the state sent to the
                    // Mongo update.
                    string errorMessage = DynaOrdOrders.UpdateMongoDocument(param);

                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        NotificationAlertManager.Send(Core.Properties.Resources.Entities_Default_Properties_Error_Label, errorMessage, NotificationType.Error);
                    }
                }

                // Returns the saved order's Id, which Import also stores in param.OrderId.
                return salesOrderModel.Entity.Id;
            }
        }

        /// <summary>
        /// Only a null order disables the change.
        /// </summary>
        private bool CanChangeCustomer(DynaOrdOrder dynaOrdOrder)
        {
            if (dynaOrdOrder == null)
            {
                return false;
            }

            var message = dynaOrdOrder._id;

            return true;
        }

        /// <summary>
        /// Opens the customer search seeded with the current customer. A null or zero selection
        /// leaves the order unchanged.
        /// </summary>
        private async Task ChangeCustomer(DynaOrdOrder dynaOrdOrder)
        {
            using (var viewModel = new CustomersDynaSearchListViewModel(dynaOrdOrder.CustomerId, Window))
            {
                int customerId = await viewModel.SelectItem();
                if (MathExtensions.IsNullOrZero(customerId))
                {
                    return;
                }

                dynaOrdOrder.CustomerId = customerId;
                dynaOrdOrder.CustomerName = viewModel.SelectedModel.Name1;
                dynaOrdOrder.NotifyPropertyChanged(nameof(DynaOrdOrder.CustomerId));
                dynaOrdOrder.NotifyPropertyChanged(nameof(DynaOrdOrder.CustomerName));
                NotifyPropertyChanged(nameof(ParsedOrders));
                // Removing and re-adding the order forces list bindings to refresh the row, which
                // moves the order to the end of the list.
                ParsedOrders.Remove(dynaOrdOrder);
                await Task.Delay(1);
                ParsedOrders.Add(dynaOrdOrder);
            }
        }

        #endregion Privates

        #region Internals

        /// <summary>
        /// Builds one item per row, deleted rows included, so DeleteRow can later restore them.
        /// </summary>
        public void _buildDynaOrdOrderRowsCollectionItems()
        {
            DynaOrdOrderRowCollectionItemViewModels.Clear();

            if (SelectedItem == null)
            {
                return;
            }

            foreach (var row in SelectedItem.Rows)
            {
                var viewModel = new DynaOrdOrderRowCollectionItemViewModel(SelectedItem, row);
                DynaOrdOrderRowCollectionItemViewModels.Add(viewModel);
            }
        }

        #endregion Internals
        #endregion Methods

        /// <summary>
        /// Each tick re-queries the enabled state of all five commands, because their conditions
        /// depend on order and selection state that changes without notifying the commands.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            ImportCommand.RaiseCanExecuteChanged();
            DeleteCommand.RaiseCanExecuteChanged();
            ChangeCustomerCommand.RaiseCanExecuteChanged();
            DeleteRowCommand.RaiseCanExecuteChanged();
            AddRowCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }
    }
}
