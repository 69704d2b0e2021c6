/*
 * Contains teardown, a row-movement check, driver linking and mailing helpers for the outbound
 * product transaction editor. CheckRowReturnLaterMovements is static and reports its finding
 * through a notification as well as its return value. Dispose releases commands, cached combo
 * lists, the rows recap and the nested list and search view models, then unlocks the model.
 * PersistDriver writes a carrier-driver link straight to the database through the drivers search
 * list's context. SendDocumentsByMail turns a missing recipient list or any exception into false.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class DynaOutboundProductTransactionAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Returns true when the row has later movements and, in that case, also shows an error
        /// notification. Callers can therefore act on the result without reporting the error
        /// themselves.
        /// </summary>
        public static async Task<bool> CheckRowReturnLaterMovements(int productTransactionRowId, ErpDatabaseContainer dbContext)
        {
            var flag = await ProductTransactionRowHelpers.HasLaterMovementsAsync(productTransactionRowId, dbContext);
            if (flag)
                NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Default.Properties.Error.Label", null), App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text", null), NotificationType.Error, "");
            return flag;
        }

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed before the local disposedValue check, so the base call
            // runs even on a repeated Dispose.
            base.Dispose(disposing);

            if (disposedValue)
                return;

            // References are released only when disposing is true. When it is false, only
            // disposedValue is set.
            if (disposing)
            {
                _buildTripCommand = null;
                _printTripDocumentCommand = null;
                _openPalletMovementsCommand = null;
                _updateRowsRecapCommand = null;

                // Clears the cached combo item lists and the rows recap so this instance no longer
                // references them.
                _userComboItems = null;
                _plantsComboItems = null;
                _salesAgentsComboItems = null;
                _depositsComboItems = null;
                _holderDepositsComboItems = null;
                _paymentMethodsComboItems = null;
                _carriageTypesComboItems = null;
                _transportTypesComboItems = null;
                _currenciesComboItems = null;

                _dynaOutboundProductTransactionRowsRecap = null;

                // Dispongo del inner EditableListViewModel de las filas
                OutboundProductTransactionRowsInnerEditableListViewModel.Dispose();

                // Limpieza de referencias
                _outboundProductTransactionRowsInnerEditableListViewModel = null;

                // Dispongo del inner EditableListViewModel de los palets y de las filas palleteadas
                PalletMovementsInnerEditableListViewModel.Dispose();
                _palletMovementsInnerEditableListViewModel = null;

                // Each remaining nested view model is checked on its backing field first and
                // disposed only when one exists.
                if (_palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel != null)
                {
                    PalletMovementsOutboundProductTransactionRowsInnerEditableListViewModel.Dispose();
                    _palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel = null;
                }

                if (_carriersSearchListViewModel != null)
                {
                    CarriersSearchListViewModel.Dispose();
                    _carriersSearchListViewModel = null;
                }

                if (_customersDestinationsSearchListViewModel != null)
                {
                    _customersDestinationsSearchListViewModel.Dispose();
                    _customersDestinationsSearchListViewModel = null;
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
                // Unlock runs last, after every nested view model is released, and only on the
                // disposing path.
                Model.Unlock();
            }

            // Set on both paths, so a second call returns at the disposedValue check.
            disposedValue = true;
        }

        #endregion Protected Methods

        /// <summary>
        /// Requires Model.Entity.CarrierId to have a value, since .Value throws
        /// InvalidOperationException on null. _driversSearchListViewModel must also be set.
        /// </summary>
        private void PersistDriver(int insertedId)
        {
            // A zero id means there is no inserted driver to link, so nothing is written.
            if (insertedId.IsNullOrZero())
                return;
            //Solo si es incluido el conductor se persiste.
            var carrierDater = new CarrierDriver
            {
                CarrierId = Model.Entity.CarrierId.Value,
                DriverId = insertedId
            };
            // Saved immediately through the drivers search list's own context, separately from any
            // save of the transaction itself.
            _driversSearchListViewModel.DbContext.CarriersDrivers.Add(carrierDater);
            _driversSearchListViewModel.DbContext.SaveChanges();
        }

        private async Task<bool> SendDocumentsByMail(string generatedFilePath)
        {
            try
            {
                // The generated file is the only attachment passed to BuildEmail.
                var email = Model.BuildEmail(new List<string> { generatedFilePath });
                // With no recipients, nothing is sent and false is returned. Otherwise the result
                // is whatever the mail sender reports.
                if (email.Entity.Recipients.Any())
                    return App.MailSender.Send(email.Entity);
                return false;
            }
            catch
            {
                // Any exception from building or sending the mail is swallowed and returned as
                // false, the same result as having no recipients.
                return false;
            }
        }
    }
}
