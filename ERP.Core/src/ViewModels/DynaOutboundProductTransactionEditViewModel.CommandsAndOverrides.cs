/*
 * Holds the outbound product transaction editor's commands and overrides: emailing exported
 * documents, creating and closing the delivery trip, opening pallet allocation, and sending the
 * transaction to external interfaces. CanSyncDynaConnect decides whether sending is offered.
 * SyncDynaConnect then calls every interface whose manager reports a connection and whose
 * condition the transaction meets. Dispose releases the command fields, combo item lists and inner
 * and nested list view models, and finally unlocks the model.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Deadlines;
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Core.ViewModels.PalletMovements;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.String;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;

namespace ERP.Core.ViewModels
{
    public partial class DynaOutboundProductTransactionEditViewModel : BaseEditViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
    {
        #region PrivateMethods
        /// <summary>
        /// Exports the price document and mails it with BuildPriceEmail. Any exception from export
        /// or sending is caught here, so the task always completes normally.
        /// </summary>
        private static async Task _sendPriceEmail(DynaOutboundProductTransactionModel model, ErpDatabaseContainer sourceDbContext, DynaOutboundProductTransactionAddViewModel addViewModel, DynaOutboundProductTransactionEditViewModel editViewModel)
        {
            try
            {
                var document = await _export(model, sourceDbContext, addViewModel, editViewModel, true, true);
                // The using block disposes the built email once it has been handed to the mail
                // sender.
                using (var email = model.BuildPriceEmail(document))
                {
                    App.MailSender.Send(email.Entity);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sends the exported document with no editor open, so no add or edit view model is passed.
        /// Returns false when the export yields no document or anything throws, and true when there
        /// are no recipients, in which case nothing is sent. Otherwise it returns the mail sender's
        /// own result.
        /// </summary>
        public static async Task<bool> SendBackgroundEmail(DynaOutboundProductTransactionModel model, ErpDatabaseContainer sourceDbContext)
        {
            try
            {
                var document = await _export(model, sourceDbContext, null, null, true, false);
                if (!string.IsNullOrEmpty(document))
                {
                    using (var email = model.BuildEmail(new List<string> { document }))
                    {
                        if (email.Entity.Recipients.Any())
                        {
                            return App.MailSender.Send(email.Entity);
                        }
                    }

                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// A trip can be built only when a transport time and a carrier are set, no trip is linked
        /// yet, and CanAlterTrip allows it.
        /// </summary>
        private bool CanBuildTrip()
        {
            if (Model.TransportDateTime == null || !Model.Entity.CarrierId.HasValue)
            {
                return false;
            }

            return !Model.Entity.TripId.HasValue && CanAlterTrip;
        }

        private void BuildTrip()
        {
            // The id of the trip that TripModel.Build returns is linked back to the transaction
            // and selected in the trips list.
            var trip = TripModel.Build(Model.Entity, DbContext);

            Model.Entity.TripId = trip.Id;
            TripsSearchListViewModel.SetSelectedModel(trip.Id);
        }

        private bool CanOpenPalletMovements()
        {
            // Follows the editor's validity, so the command is off while the transaction has
            // errors.
            return IsValid;
        }
        private async void OpenPalletMovements()
        {
            // Validazioni
            var valid = await Validate();
            // Validate runs again at click time, because data may have changed since
            // CanOpenPalletMovements was evaluated.
            if (!valid)
            {
                return;
            }

            // For the customized build checked here, the transaction type with this id must have a
            // destination before pallets can be allocated.
            if (CustomizedCode.IsVellalor() && Model.TransactionTypeModel.Entity.Id == 75 && Model.Entity.DestinationId.IsNullOrZero())
            {
                NotificationAlertManager.Send(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Destination.Label"),
                    App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransaction.InsertDestination.Label"),
                    NotificationType.Error);
                return;
            }

            // Apro la finestra di gestione dei collegamenti, per poter scegliere
            // e allocare i pallet.
            DbContext.SaveChanges();
            // Pending edits are saved just before this call, so the window opens on the stored
            // transaction. UpdateInnerPallet is handed to the window as its callback.
            PalletMovementsWindowHelper.OpenWindow(Window, Model.Entity, DbContext, UpdateInnerPallet);
        }

        public bool CanCloseTrip()
        {
            // Offered only while the linked trip is not yet closed.
            return !IsTripClosed;
        }

        public void CloseTrip()
        {
            // Without a linked trip there is nothing to close.
            if (MathExtensions.IsNullOrZero(Model.Entity.TripId))
            {
                return;
            }

            // A separate context on the selected connection saves only the trip's status and
            // leaves any unsaved edits in the editor's DbContext untouched. First throws if the
            // trip no longer exists.
            using (var sourceDbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var trip = sourceDbContext.Trips.First(x => x.Id == Model.Entity.TripId);
                trip.StatusId = TripModel.ClosedStatusId;
                sourceDbContext.SaveChanges();
            }

            // Refreshes IsTripClosed so CanCloseTrip and any bindings see the new status.
            NotifyPropertyChanged(nameof(IsTripClosed));
        }
        #endregion Commands
        #region Overriders
        public override bool CanSyncDynaConnect()
        {
            // A transaction type with its own interface can always be sent. Otherwise the first
            // connected manager, in the order below, decides alone, so a later manager's rule is
            // never reached.
            if (!string.IsNullOrEmpty(Model.TransactionTypeModel.Entity.DynaConnectInterface))
                return true;

            if (global::DynaConnect.Pelvinex.PelvinexManager.IsConnected)
            {
                // Any counterpart is enough, whether a customer or a supplier.
                return !Model.Entity.SupplierId.IsNullOrZero() || !Model.Entity.CustomerId.IsNullOrZero();
            }

            if (global::DynaConnect.Drarotix.DrarotixManager.IsConnected || global::DynaConnect.Evrarex.EvrarexManager.IsConnected)
            {
                // Allows only transfers, meaning no supplier but a holder deposit.
                return Model.Entity.SupplierId.IsNullOrZero() && !Model.Entity.HolderDepositId.IsNullOrZero();
            }

            if (global::DynaConnect.BRANOLIX.BRANOLIXManager.IsConnected)
            {
                return !Model.Entity.HolderDepositId.IsNullOrZero();
            }

            if (global::DynaConnect.TELRENEX.TELRENEXManager.IsConnected)
            {
                // Requires both a customer and a destination, which is the same test
                // SyncDynaConnect applies before sending.
                return (Model.Entity.CustomerId != null && Model.Entity.DestinationId != null);
            }

            return false;
        }

        public override async Task SyncDynaConnect()
        {
            ProgressDialogController loader;
            // Unlike CanSyncDynaConnect, each block below runs on its own, so every connected
            // manager whose condition holds is called in turn.
            if (global::DynaConnect.Drarotix.DrarotixManager.IsConnected || global::DynaConnect.Evrarex.EvrarexManager.IsConnected)
            {
                if (Model.Entity.SupplierId.IsNullOrZero() && !Model.Entity.HolderDepositId.IsNullOrZero())
                {
                    // An indeterminate progress dialog covers both transfer attempts and is closed
                    // once they finish.
                    loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
                    loader.SetIndeterminate();

                    // EVRAREX E DRAROTIX
                    if (global::DynaConnect.Drarotix.DrarotixManager.CanConnectToDrarotix())
                    {
                        await global::DynaConnect.Drarotix.DrarotixManager.TrySendTransferToDrarotix(Model.Entity.Id);
                    }

                    if (global::DynaConnect.Evrarex.EvrarexManager.CanConnectToEvrarex())
                    {
                        await global::DynaConnect.Evrarex.EvrarexManager.TrySendTransferToEvrarex(Model.Entity.Id);
                    }

                    await loader.CloseAsync();
                }
            }

            if (global::DynaConnect.Pelvinex.PelvinexManager.IsConnected)
            {
                // Uses the customer's code when a customer is set, else the supplier's. The
                // document is generated only when that code matches the manager's configured
                // customer or supplier code.
                string customerSupplierCode = string.Empty;
                if (Model.Entity.CustomerId.HasValue)
                    customerSupplierCode = DbContext.Customers.Where(x => x.Id == Model.Entity.CustomerId).Select(x => x.Code).FirstOrDefault();
                else if (Model.Entity.SupplierId.HasValue)
                    customerSupplierCode = DbContext.Suppliers.Where(x => x.Id == Model.Entity.SupplierId).Select(x => x.Code).FirstOrDefault();

                if (customerSupplierCode == global::DynaConnect.Pelvinex.PelvinexManager.CustomerCode || customerSupplierCode == global::DynaConnect.Pelvinex.PelvinexManager.SupplierCode)
                {
                    var response = await global::DynaConnect.Pelvinex.PelvinexManager.GenerateDocumentAndUpload(Model.Entity.Id);
                    // A non-blank response is error text and is shown as an error notification; a
                    // blank one means success.
                    if (!string.IsNullOrWhiteSpace(response))
                        NotificationAlertManager.Send(string.Empty, $"Errore generazione file per Pelvinex: {response}", NotificationType.Error);
                }
            }

            if (global::DynaConnect.BRANOLIX.BRANOLIXManager.IsConnected)
            {
                // Sent only when the holder deposit is the deposit configured on the manager.
                if (Model.Entity.HolderDepositId.HasValue && Model.HolderDeposit.Code == global::DynaConnect.BRANOLIX.BRANOLIXManager.DepositCode)
                {
                    var response = await global::DynaConnect.BRANOLIX.BRANOLIXManager.GenerateDocumentAndUpload(Model.Entity.Id);
                    if (!string.IsNullOrWhiteSpace(response))
                        NotificationAlertManager.Send(string.Empty, $"Errore generazione file per BRANOLIX: {response}", NotificationType.Error);
                }
            }

            if (global::DynaConnect.TELRENEX.TELRENEXManager.IsConnected)
            {
                if (Model.Entity.CustomerId != null && Model.Entity.DestinationId != null)
                {
                    var response = await global::DynaConnect.TELRENEX.TELRENEXManager.SendToTELRENEX(Model.Entity.Id);
                    if (!string.IsNullOrWhiteSpace(response))
                    {
                        NotificationAlertManager.Send("ERRORE Interfaccia TELRENEX", response, NotificationType.Error);
                    }
                }
            }

            // The type's own interface is not called directly. Instead, a request is recorded for
            // it under the current user's id, or 0 when there is no session, and a success notice
            // is shown.
            if (!string.IsNullOrEmpty(Model.TransactionTypeModel.Entity.DynaConnectInterface))
            {
                global::DynaConnect.DynaConnectivityHelper.Request(DbContext, SessionHandler.CurrentSession?.UserId ?? 0, Model.TransactionTypeModel.Entity.DynaConnectInterface, Model.Entity.Id);
                NotificationAlertManager.Send(Core.Properties.Resources.Settings_Items_Advanced_ComboBoxItemsIds_RequirementsStatus_RequestMade, string.Empty, NotificationType.Success);
            }
        }

        public override List<string> DynaConnectionLogsClasses
        {
            get
            {
                // Builds a new list on each read, so a caller can change it without affecting
                // later reads.
                return new List<string>()
                {
                    "CDM#CreateProductTransaction",
                    "NTS#ProductTransactions",
                    "SAP#ProductTransactions",
                    "Peltezo#DispatchOrder"
                };
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first, and disposedValue guards the release below so a
            // second call does nothing more.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Libero risorse custom.
                    _buildTripCommand = null;
                    _printTripDocumentCommand = null;
                    _openPalletMovementsCommand = null;
                    _updateRowsRecapCommand = null;

                    _userComboItems = null;
                    _plantsComboItems = null;
                    _salesAgentsComboItems = null;
                    _depositsComboItems = null;
                    _holderDepositsComboItems = null;
                    _paymentMethodsComboItems = null;
                    _carriageTypesComboItems = null;
                    _transportTypesComboItems = null;
                    _currenciesComboItems = null;

                    // Each recap row is disposed before the list is cleared and dropped.
                    if (_dynaOutboundProductTransactionRowsRecap != null)
                    {
                        foreach (var row in _dynaOutboundProductTransactionRowsRecap)
                        {
                            row.Dispose();
                        }
                        _dynaOutboundProductTransactionRowsRecap.Clear();
                        _dynaOutboundProductTransactionRowsRecap = null;
                    }

                    // These two inner lists are disposed without a check. The lists after them are
                    // disposed only when their field shows they were created.
                    OutboundProductTransactionRowsInnerEditableListViewModel.Dispose();
                    _outboundProductTransactionRowsInnerEditableListViewModel = null;

                    PalletMovementsInnerEditableListViewModel.Dispose();
                    _palletMovementsInnerEditableListViewModel = null;

                    if (_palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel != null)
                    {
                        PalletMovementsOutboundProductTransactionRowsInnerEditableListViewModel.Dispose();
                        _palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel = null;
                    }

                    // Libero risorse nested.
                    if (_carriersSearchListViewModel != null)
                    {
                        CarriersSearchListViewModel.Dispose();
                        _carriersSearchListViewModel = null;
                    }

                    if (_driversSearchListViewModel != null)
                    {
                        DriversSearchListViewModel.Dispose();
                        _driversSearchListViewModel = null;
                    }

                    if (_tripsSearchListViewModel != null)
                    {
                        TripsSearchListViewModel.Dispose();
                        _tripsSearchListViewModel = null;
                    }

                    if (_invoiceCustomersSearchListViewModel != null)
                    {
                        InvoiceCustomersSearchListViewModel.Dispose();
                        _invoiceCustomersSearchListViewModel = null;
                    }

                    if (_customersSearchListViewModel != null)
                    {
                        CustomersSearchListViewModel.Dispose();
                        _customersSearchListViewModel = null;
                    }

                    if (_suppliersSearchListViewModel != null)
                    {
                        SuppliersSearchListViewModel.Dispose();
                        _suppliersSearchListViewModel = null;
                    }

                    if (_linkedProductTransactionsSearchListViewModel != null)
                    {
                        LinkedProductTransactionsSearchListViewModel.Dispose();
                        _linkedProductTransactionsSearchListViewModel = null;
                    }

                    if (_authorSuppliersSearchListViewModel != null)
                    {
                        _authorSuppliersSearchListViewModel.Dispose();
                        _authorSuppliersSearchListViewModel = null;
                    }

                    if (_deadlinesDynaSearchListViewModel != null)
                    {
                        _deadlinesDynaSearchListViewModel.Dispose();
                        _deadlinesDynaSearchListViewModel = null;
                    }

                    // Libero il lock.
                    Model.Unlock();
                }

                // Set even when disposing is false, so a later call with disposing true releases
                // nothing.
                disposedValue = true;
            }
        }

        /// <summary>
        /// Links a newly inserted driver to the transaction's carrier through a CarrierDriver row,
        /// saved at once on the drivers list's own context. An id of 0 means nothing was inserted
        /// and is ignored.
        /// </summary>
        private void AddDriver(int insertedId)
        {
            if (!MathExtensions.IsNullOrZero(insertedId))
            {
                var entity = new CarrierDriver { CarrierId = Model.Entity.CarrierId.Value, DriverId = insertedId };
                _driversSearchListViewModel.DbContext.CarriersDrivers.Add(entity);
                _driversSearchListViewModel.DbContext.SaveChanges();
            }
        }

        #endregion Overriders

    }
}
