/*
 * Runs the save of an outbound product transaction and everything that follows it. SaveAsync first
 * runs the confirmation and destination checks, any of which can cancel the save. It then calls
 * Model.SaveMany, which can produce one or several movements. After a successful save it updates
 * the linked trip, locks the entity and pushes each saved movement to the enabled external
 * interfaces, syncs, stock-alarm helpers and exports. The private helpers build the email
 * attachment list and ask for confirmation about later movements. The public helpers recompute
 * trip costs and open the dialog for child transactions.
 */
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductTransactionChildren;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Maps.MapControl.WPF;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using static ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions.DynaOutboundProductTransactionAddViewModel;
using static ERP.Core.ViewModels.DynaOutboundProductTransactionEditViewModel;
using Task = System.Threading.Tasks.Task;
using DynaConnect;
using DynaConnect.Pelvinex;
using DynaConnect.BRANOLIX;
using DynaConnect.Drarotix;
using DynaConnect.TELRENEX;
using System.Windows.Controls;
using Notification.Wpf;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class DynaOutboundProductTransactionAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Returns true only when SaveMany produced at least one movement and none of them is null;
        /// every other path returns false, including a cancel from the user. The order of steps
        /// matters: the checks and dialogs run before anything is written, and all exports run only
        /// after the save has succeeded.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> SaveAsync()
        {

            /// <summary>
            /// Controlla che le quantità raggruppate siano uguali a quelle presenti nelle righe di imballaggio sotto ai bom
            /// </summary>
            if (AppSettings.GetValue<bool>("Trips.ShouldValidateMultiBomQuantitiesWhenShipping"))
            {
                // Each string returned is shown in its own warning dialog, one at a time. If the
                // list is empty, no dialog is shown and the save goes on.
                List<string> validateErrors = await Model.ValidateMultiBomComponents(DbContext);

                foreach (string error in validateErrors)
                {
                    // The affirmative button means "continue". Choosing it moves to the next
                    // error, so with three errors the user has to accept all three before the save
                    // proceeds.
                    MetroDialogSettings settings = new MetroDialogSettings
                    {
                        AffirmativeButtonText = Properties.Resources.Default_Tooltips_Ok_Text,
                        NegativeButtonText = Properties.Resources.Default_Actions_Back_Button_Text
                    };

                    // The dialog is shown on this view model's Window.
                    MessageDialogResult result = await DialogManager.ShowMessageAsync(Window, Properties.Resources.Default_Messages_Warning_Label, error, MessageDialogStyle.AffirmativeAndNegative, settings);

                    if (result == MessageDialogResult.Negative) // non salva
                    {
                        // Stops at the first error the user rejects. Any errors after it are never
                        // shown, and nothing has been saved yet.
                        return false;
                    }
                }
            }

            /// <summary>
            /// Controlla che non esistano movimenti successivi con lo stesso contatore numero
            /// </summary>
            bool result3 = await _laterMovementsWithSameNumberCounterWarning();

            // False means the user declined in the later-movements dialog. The save stops before
            // SaveMany runs.
            if (!result3)
            {
                return false;
            }

            // This is read before SaveMany, so it records whether the entity was passed in
            // detached. It is not affected by whatever state the save leaves the entity in. It
            // later decides whether Model.Lock is called.
            bool isEntityDetached = DbContext.Entry(Model.Entity).State == EntityState.Detached;

            /// <summary>
            /// Controlliamo se esiste il codice deposito interno di destinazione nel caso di trasferimento interno di magazzino
            /// </summary>
            if (CustomizedCode.IsVellalor() && Model.TransactionTypeModel.Entity.Id == 75 && Model.Entity.DestinationId.IsNullOrZero())
            {
                // Applies only for this customization with transaction type 75. The user gets an
                // error notification, and nothing is saved until a destination is set.
                NotificationAlertManager.Send(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.Destination.Label"),
                    App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransaction.InsertDestination.Label"),
                    NotificationType.Error);

                // A null destination and a zero destination both reach this return, because
                // IsNullOrZero treats them alike.
                return false;
            }

            /// <summary>
            /// Controlliamo se esiste il codice deposito interno di destinazione nel caso di tray assembly
            /// </summary>
            if (ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly && Model.Entity.DestinationId.IsNullOrZero())
            {
                // This is the same destination requirement as above, but it applies to any
                // transaction type whenever tray assembly is active.
                NotificationAlertManager.Send(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.Destination.Label"),
                    App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransaction.InsertDestination.Label"),
                    NotificationType.Error);

                return false;
            }

            // This is captured before SaveMany, so the later transfer checks use the value as it
            // was before saving.
            bool isStateIdEditing = Model.IsStateIdEditing;

            // The movements come back in a list. Its length picks the export branch below: exactly
            // one movement uses Model.Entity, and more than one loops over each saved movement.
            List<ProductTransaction> productTransactions = await Model.SaveMany(DbContext);
            // DocumentNumber is raised here so the view shows the number the save assigned, even
            // if a later step fails.
            NotifyPropertyChanged("DocumentNumber");

            // Any() is needed because All() is true on an empty list. Without it, an empty result
            // would count as a success.
            if (productTransactions.All(x => x != null) && productTransactions.Any())
            {
                /// <summary>
                /// Se il movimento è un carico/scarico viaggio, aggiornso il viaggio
                /// </summary>
                if (!Model.Entity.TripId.IsNullOrZero())
                {
                    // Only the first returned movement is passed to the trip update, even when
                    // SaveMany returned several.
                    TripsHelper.UpdateTripData(DbContext, Model.Entity.TripId.Value, productTransactions.FirstOrDefault());
                }

                /// <summary>
                /// Se l'entità era passata per parametro, effettuiamo il locking
                /// </summary>
                if (isEntityDetached)
                {
                    // Runs only after a successful save, and only for an entity that was detached
                    // before the save.
                    Model.Lock();
                }

                #region EXPORT

                // Single-movement path. Every interface here reads from Model.Entity. The else
                // branch reloads each saved movement by Id instead.
                if (productTransactions.Count() == 1)
                {
                    // CanSendWebord is checked against the customer of the model, and the single
                    // movement is sent by its Id.
                    if (CanSendWebord(Model.Entity.CustomerId))
                    {
                        SendWebord(DbContext, customerId: Model.Entity.CustomerId, productTransactionId: Model.Entity.Id);
                    }

                    if (PelvinexManager.IsConnected)
                    {
                        // If the movement has neither customer nor supplier, the code stays empty
                        // and is then compared against the Pelvinex codes.
                        string code = string.Empty;

                        if (Model.Entity.CustomerId.HasValue)
                        {
                            // If the customer row is not found, FirstOrDefault gives null. Null
                            // matches neither configured code unless that code is also null.
                            code = DbContext.Customers.Where(x => x.Id == Model.Entity.CustomerId).Select(x => x.Code).FirstOrDefault();
                        }
                        else if (Model.Entity.SupplierId.HasValue)
                        {
                            code = DbContext.Suppliers.Where(x => x.Id == Model.Entity.SupplierId).Select(x => x.Code).FirstOrDefault();
                        }

                        // Only counterparties whose code equals the configured Pelvinex customer
                        // or supplier code generate an upload; an upload error is reported and
                        // does not stop the save.
                        if (code == PelvinexManager.CustomerCode || code == PelvinexManager.SupplierCode)
                        {
                            // Returns an error text. An empty or whitespace result is treated as
                            // success.
                            string error = await PelvinexManager.GenerateDocumentAndUpload(Model.Entity.Id);

                            if (!string.IsNullOrWhiteSpace(error))
                            {
                                NotificationAlertManager.Send(String.Empty, "Errore generazione file per Pelvinex: " + error, NotificationType.Error);
                            }
                        }
                    }

                    // The holder deposit must exist and carry the BRANOLIX deposit code;
                    // Model.HolderDeposit is the same for every movement here and in the loop.
                    if (BRANOLIXManager.IsConnected && Model.HolderDeposit != null && Model.HolderDeposit.Code == BRANOLIXManager.DepositCode)
                    {
                        string error = await BRANOLIXManager.GenerateDocumentAndUpload(Model.Entity.Id);

                        if (!string.IsNullOrWhiteSpace(error))
                        {
                            NotificationAlertManager.Send(String.Empty, "Errore generazione file per BRANOLIX: " + error, NotificationType.Error);
                        }
                    }

                    // IsSaved becomes true only at the end of a successful save. Because of that,
                    // the children dialog opens on the first save of this view model and not on
                    // later saves.
                    if (!IsSaved)
                    {
                        OpenProductTransactionChildren();
                    }

                    // An indeterminate progress dialog covers the tray-assembly send, the transfer
                    // sends and the two syncs. It is closed before the trip-cost question is
                    // asked.
                    ProgressDialogController loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
                    loader.SetIndeterminate();

                    // This reduces to: not tray assembly, or the send-on-save setting is on. For
                    // example, with tray assembly active and the setting off, the send is skipped.
                    // With tray assembly inactive, it always runs.
                    if (!ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly || (ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly && AppSettings.GetValue<bool>("TrayAssembly.ShouldSendTrayAssemblyDocumentsOnSave")))
                    {
                        await ERP.Core.Helpers.TrayAssemblyHelper.SendAndNotifyError(Model.Entity.Id);
                    }

                    // This branch counts as a transfer when there is no supplier, a holder deposit
                    // is set, and the state flag captured before the save is true. Each connected
                    // interface then receives the same movement Id.
                    if ((Model.Entity.SupplierId.IsNullOrZero() && !Model.Entity.HolderDepositId.IsNullOrZero()) && isStateIdEditing) // trasferimento
                    {
                        if (DrarotixManager.CanConnectToDrarotix())
                        {
                            await DrarotixManager.TrySendTransferToDrarotix(Model.Entity.Id);
                        }

                        if (global::DynaConnect.Evrarex.EvrarexManager.CanConnectToEvrarex())
                        {
                            await global::DynaConnect.Evrarex.EvrarexManager.TrySendTransferToEvrarex(Model.Entity.Id);
                        }
                    }

                    // ArxivarSync and DecaLawSync receive the current Model, not a reloaded copy.
                    await ArxivarSync(Model, DbContext);

                    await DecaLawSync(Model, DbContext);

                    await loader.CloseAsync();

                    // The trip-cost question is asked only for movements linked to a trip, and
                    // only when the setting enables it.
                    if (!Model.Entity.TripId.IsNullOrZero() && AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUpdateTripCostsFromTransaction"))
                    {
                        // If Window is null, the main window is used. If the main window is not a
                        // MetroWindow, the cast gives null.
                        MetroWindow metroWin = Window ?? Application.Current.MainWindow as MetroWindow;

                        // Cancelling the dialog counts as No, so closing it never updates the trip
                        // costs.
                        MetroDialogSettings option = new()
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                            DialogResultOnCancel = MessageDialogResult.Negative
                        };

                        MessageDialogResult resultYesNo = await DialogManager.ShowMessageAsync(metroWin,
                               Properties.Resources.Views_MainWindow_Menu_Items_TripsReport_Text,
                               App.Resources.GetByKey("Default.Actions.Save.ModifyTripCosts.Text"), MessageDialogStyle.AffirmativeAndNegative, option);

                        if (resultYesNo == MessageDialogResult.Affirmative)
                        {
                            // The costs are recomputed in a separate context, as
                            // UpdateTripCostSave below shows.
                            await UpdateTripCostSave();
                        }
                    }

                    if (CustomCanExport())
                    {
                        // The movement is reloaded with DefaultIncludes in its own model, which is
                        // disposed after the export.
                        using (var loadedProductTransactionModel = new DynaOutboundProductTransactionModel(Model.Entity.Id, DbContext, DynaOutboundProductTransactionModel.DefaultIncludes))
                        {
                            await TryExport(loadedProductTransactionModel, DbContext, Window ?? Application.Current.MainWindow as MetroWindow, this, null, true);
                        }

                        // The attachments are built after TryExport has run. The email is then
                        // sent through the named dialog host.
                        _sendEmail(await _getEmailAttachments(), "MainWindow_DialogHost");
                    }

                    if (TELRENEXManager.IsConnected)
                    {
                        // TELRENEX is sent only for movements that have both a customer and a
                        // destination.
                        if (Model.Entity.CustomerId.HasValue && Model.Entity.DestinationId.HasValue)
                        {
                            // The send returns an error text. The error is shown as a
                            // notification, and the save still counts as successful.
                            string error = await global::DynaConnect.TELRENEX.TELRENEXManager.SendToTELRENEX(Model.Entity.Id);

                            if (!string.IsNullOrWhiteSpace(error))
                            {
                                NotificationAlertManager.Send("ERRORE Interfaccia TELRENEX", error, NotificationType.Error);
                            }
                        }
                    }

                    if (AlarmStockHelper.ShouldReorderWhenUnderAlarmStockAfterTripOrTransactionSave)
                    {
                        // Only rows that are not deleted are checked, against the deposit of the
                        // model.
                        await AlarmStockHelper.CheckAndCreateProductionRequirement(Model.Entity.ProductTransactionRows
                            .Where(x => !x.IsDeleted)
                            .ToList(),
                            DbContext,
                            Model.Entity.DepositId);
                    }

                    if (AlarmStockHelper.ShouldSendAlarmStockNotification)
                    {
                        // The movement Id, its transaction type entity and the deposit are passed
                        // to the notification check.
                        await AlarmStockHelper.CheckAndSendAlarmStockNotification(Model.Entity.Id,
                            Model.TransactionTypeModel.Entity,
                            DbContext,
                            Model.Entity.DepositId);
                    }

                    // The quality export runs only when the TALLARIA helper is active, the model
                    // can export a quality document, and the movement has a customer.
                    if (global::DynaConnect.TALLARIA.Requests.BaseHelper.IsActive && ExportHelper.CanExportQualityDocument(Model) && Model.Entity.CustomerId.HasValue)
                    {
                        // The two false flags are passed through unchanged to
                        // ExportQualityDocument.
                        string msg = await ExportQualityDocument(Model, DbContext, false, false);

                        if (!string.IsNullOrWhiteSpace(msg))
                        {
                            // A non-empty message is queued as an TALLARIA request for this
                            // movement; an empty result queues nothing.
                            DynaConnectivityHelper.Request(DbContext, AuthenticationHelper.CurrentUser.Id, "TALLARIA#SendQualityDocument", Model.Entity.Id, msg);
                        }
                    }
                }
                else
                {
                    if (CanSendWebord(Model.Entity.CustomerId))
                    {
                        // In the multi-movement path, Webord receives the whole list in one call,
                        // not one call per movement.
                        SendWebord(DbContext, productTransactions: productTransactions);
                    }

                    // Each saved movement is reloaded by Id into its own model inside a using
                    // block. Per-movement data such as the rows, the transaction type and the
                    // quality document come from that copy.
                    foreach (var productTransaction in productTransactions)
                    {
                        using (var loadedProductTransactionModel = new DynaOutboundProductTransactionModel(productTransaction.Id, DbContext, DynaOutboundProductTransactionModel.DefaultIncludes))
                        {
                            if (PelvinexManager.IsConnected)
                            {
                                string code = string.Empty;

                                if (productTransaction.CustomerId.HasValue)
                                {
                                    // This is the same code lookup as in the single-movement path,
                                    // but it uses the customer or supplier of this movement.
                                    code = DbContext.Customers.Where(x => x.Id == productTransaction.CustomerId).Select(x => x.Code).FirstOrDefault();
                                }
                                else if (productTransaction.SupplierId.HasValue)
                                {
                                    code = DbContext.Suppliers.Where(x => x.Id == productTransaction.SupplierId).Select(x => x.Code).FirstOrDefault();
                                }

                                if (code == PelvinexManager.CustomerCode || code == PelvinexManager.SupplierCode)
                                {
                                    string error = await PelvinexManager.GenerateDocumentAndUpload(productTransaction.Id);

                                    if (!string.IsNullOrWhiteSpace(error))
                                    {
                                        NotificationAlertManager.Send(String.Empty, "Errore generazione file per Pelvinex: " + error, NotificationType.Error);
                                    }
                                }
                            }

                            // As the earlier comment notes, the holder deposit test uses Model and
                            // gives the same answer on every pass.
                            if (BRANOLIXManager.IsConnected && Model.HolderDeposit != null && Model.HolderDeposit.Code == BRANOLIXManager.DepositCode)
                            {
                                string error = await BRANOLIXManager.GenerateDocumentAndUpload(productTransaction.Id);

                                if (!string.IsNullOrWhiteSpace(error))
                                {
                                    NotificationAlertManager.Send(String.Empty, "Errore generazione file per BRANOLIX: " + error, NotificationType.Error);
                                }
                            }

                            if (TELRENEXManager.IsConnected)
                            {
                                // The customer and destination test reads Model.Entity, so it
                                // gives the same answer for every movement in the loop. Only the
                                // Id that is sent changes.
                                if (Model.Entity.CustomerId.HasValue && Model.Entity.DestinationId.HasValue)
                                {
                                    string error = await global::DynaConnect.TELRENEX.TELRENEXManager.SendToTELRENEX(productTransaction.Id);

                                    if (!string.IsNullOrWhiteSpace(error))
                                    {
                                        NotificationAlertManager.Send("ERRORE Interfaccia TELRENEX", error, NotificationType.Error);
                                    }
                                }
                            }

                            // Here the export runs for each movement before its progress dialog
                            // opens. No email is sent from this path.
                            await TryExport(loadedProductTransactionModel, DbContext, Window ?? Application.Current.MainWindow as MetroWindow, this, null, true);

                            // A separate progress dialog is opened for each movement and closed at
                            // the end of the same iteration.
                            ProgressDialogController loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
                            loader.SetIndeterminate();

                            if (!ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly || (ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly && AppSettings.GetValue<bool>("TrayAssembly.ShouldSendTrayAssemblyDocumentsOnSave")))
                            {
                                await ERP.Core.Helpers.TrayAssemblyHelper.SendAndNotifyError(productTransaction.Id);
                            }

                            // The transfer test uses the supplier and holder deposit of this
                            // movement, together with the state flag captured before the save.
                            if ((productTransaction.SupplierId.IsNullOrZero() && !productTransaction.HolderDepositId.IsNullOrZero()) && isStateIdEditing) // trasferimento
                            {
                                if (DrarotixManager.CanConnectToDrarotix())
                                {
                                    await DrarotixManager.TrySendTransferToDrarotix(productTransaction.Id);
                                }

                                if (global::DynaConnect.Evrarex.EvrarexManager.CanConnectToEvrarex())
                                {
                                    await global::DynaConnect.Evrarex.EvrarexManager.TrySendTransferToEvrarex(productTransaction.Id);
                                }
                            }

                            // Only ArxivarSync runs inside the loop, and it uses the reloaded
                            // model.
                            await ArxivarSync(loadedProductTransactionModel, DbContext);

                            if (AlarmStockHelper.ShouldReorderWhenUnderAlarmStockAfterTripOrTransactionSave)
                            {
                                // The rows come from the reloaded movement, but the deposit comes
                                // from Model.Entity.
                                await AlarmStockHelper.CheckAndCreateProductionRequirement(loadedProductTransactionModel.Entity.ProductTransactionRows
                                    .Where(x => !x.IsDeleted)
                                    .ToList(),
                                    DbContext,
                                    Model.Entity.DepositId);
                            }

                            if (AlarmStockHelper.ShouldSendAlarmStockNotification)
                            {
                                // The transaction type comes from the reloaded model of this
                                // movement.
                                await AlarmStockHelper.CheckAndSendAlarmStockNotification(productTransaction.Id,
                                    loadedProductTransactionModel.TransactionTypeModel.Entity,
                                    DbContext,
                                    Model.Entity.DepositId);
                            }

                            if (global::DynaConnect.TALLARIA.Requests.BaseHelper.IsActive && ExportHelper.CanExportQualityDocument(loadedProductTransactionModel) && loadedProductTransactionModel.Entity.CustomerId.HasValue)
                            {
                                string msg = await ExportQualityDocument(loadedProductTransactionModel, DbContext, false, false);

                                if (!string.IsNullOrWhiteSpace(msg))
                                {
                                    // The request is keyed by the Id of the reloaded movement, so
                                    // each movement can queue its own quality-document request.
                                    global::DynaConnect.DynaConnectivityHelper.Request(DbContext, AuthenticationHelper.CurrentUser.Id, "TALLARIA#SendQualityDocument", loadedProductTransactionModel.Entity.Id, msg);
                                }
                            }

                            await loader.CloseAsync();
                        }
                    }

                    #endregion
                }

                #region Saving completed section
                // This is set only here. It is what stops the children dialog from opening again
                // on later saves.
                IsSaved = true;
                return true;

                #endregion
            }

            // This is reached when SaveMany returned an empty list or a list with any null entry.
            // No export runs and IsSaved is left unchanged.
            return false;
        }
        /// <summary>
        /// Builds the file paths for the email. The path from _export always comes first, followed
        /// by the order attachments and then the quality files the customization calls for.
        /// </summary>
        private async System.Threading.Tasks.Task<List<string>> _getEmailAttachments()
        {
            List<string> generatedFilePaths = new List<string>();

            // This path is added without checking whether it is empty.
            generatedFilePaths.Add(await _export());

            List<string> orderAttachmentsFilePaths = await _exportOrderAttachments();

            // Empty or null paths are filtered out. If the order has no attachments, nothing is
            // added.
            if (orderAttachmentsFilePaths.Any(x => !string.IsNullOrEmpty(x)))
            {

                generatedFilePaths.AddRange(orderAttachmentsFilePaths.Where(x => !string.IsNullOrEmpty(x)));
            }
            // For these customizations, a quality document is added only if at least one pallet on
            // any row has the quality control Id read from the setting.
            if (CustomizedCode.IsQuameren() || CustomizedCode.IsVeltatec() || CustomizedCode.IsDORDANIA() || CustomizedCode.IsObnora() || CustomizedCode.IsDraderel())
            {
                // The Id is read from settings, so it is compared directly to each pallet's
                // CQControlId and no lookup is needed.
                int suitableProductTransactionRowPalletQualityStatusControlId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletQualityStatus:Suitable");

                if (Model.DynaOutboundProductTransactionRowModels.Any(x => x.ProductTransactionRowPallets.Any(y => y.Pallet.CQControlId == suitableProductTransactionRowPalletQualityStatusControlId)))
                {
                    generatedFilePaths.Add(await _exportQualityDocument());
                }
            }
            // This branch is independent of the one above. A customization from the first list
            // that is not Ralvatia can therefore get both the quality document and the
            // _exportQuality result.
            if (CustomizedCode.IsRalvatia())
            {
                generatedFilePaths.Add(await _exportQualityDocument());
            }
            else
            {
                // The result is added only when it is non-empty.
                string quality = await _exportQuality(true);

                if(!string.IsNullOrEmpty(quality))
                {
                    generatedFilePaths.Add(quality);
                }
            }

            return generatedFilePaths;
        }

        /// <summary>
        /// Returns true when no later movements with the same number counter exist, or when the
        /// user chooses Yes. It returns false only when the user chooses No.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> _laterMovementsWithSameNumberCounterWarning()
        {
            bool isLaterMovementsWithSameNumberCounter = await Model.FoundLaterMovementsWithSameNumberCounterWarning();

            if (isLaterMovementsWithSameNumberCounter)
            {
                MetroDialogSettings settings = new MetroDialogSettings
                {
                    AffirmativeButtonText = ERP.Core.Properties.Resources.Default_Actions_Yes_Button_Text,
                    NegativeButtonText = ERP.Core.Properties.Resources.Default_Actions_No_Button_Text
                };

                string msg = ERP.Core.Properties.Resources.Entities_ProductTransactionRow_Properties_FoundLaterMovementsWithSameNumerCounterWarning_Label;

                // The warning text and the continue prompt are joined with ", " into one message.
                var result2 = await DialogManager.ShowMessageAsync(Window, ERP.Core.Properties.Resources.Default_Messages_Warning_Label,
                                                                           msg + ", " + ERP.Core.Properties.Resources.Entities_ProductTransactionRows_Continue_Label,
                                                                           MessageDialogStyle.AffirmativeAndNegative, settings);

                if (result2 == MessageDialogResult.Negative) // non salva
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Recomputes the costs of the linked trip, writes them to the trip and clears the cost
        /// fields on the model. Model.Entity.TripId must have a value, and the call in SaveAsync
        /// checks this first.
        /// </summary>
        public async Task UpdateTripCostSave()
        {
            // A new context is used here, so only the trip change is saved and pending changes in
            // DbContext are not affected.
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var costs = await TripCostsHelper.GetCosts(Model.Entity.TripId.Value, dbContext);


                // FirstAsync throws if the trip does not exist.
                Trip trip = await dbContext.Trips.Where(x => x.Id == Model.Entity.TripId.Value).FirstAsync();
                // The first item of the pair becomes the transport cost and the second becomes the
                // extra cost.
                trip.TransportCost = costs.Item1;

                trip.ExtraCost = costs.Item2;

                // Saving here writes the recomputed costs to the trip row.
                await dbContext.SaveChangesAsync();

                // Both model cost fields are set to null once the trip has been updated.
                Model.TransportCost = null;
                Model.TransportExtraCost = null;
            }
        }

        /// <summary>
        /// Opens the child-transaction dialog only when the transaction type of the saved movement
        /// has children rules. Otherwise it does nothing.
        /// </summary>
        public void OpenProductTransactionChildren()
        {
            // The context is created here and passed to the children view. The using block ends
            // once OpenWindowDialog returns.
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                Dictionary<TransactionTypeChildrenRule, Dictionary<int, bool>> transationTypeRulesValues = null;

                // This returns whether any rules exist and fills the out dictionary that the
                // children view receives.
                bool hasRules = ProductTransactionHelpers.HasTransactionTypeChildrenRules(Model.Entity.Id, dbContext, out transationTypeRulesValues);

                if (hasRules)
                {
                    var productTransactionChildren = new ProductTransactionChildren(Model.Entity.Id, transationTypeRulesValues, dbContext);

                    // The window opens centered, at normal state, with manual sizing and no
                    // maximize/restore button.
                    var window = new ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child(productTransactionChildren)
                    {
                        ShowMaxRestoreButton = false,
                        WindowStartupLocation = WindowStartupLocation.CenterScreen,
                        WindowState = WindowState.Normal,
                        SizeToContent = SizeToContent.Manual,
                    };

                    (window.DataContext as ViewModels.Base.BaseViewModel).Window = window;

                    // The new window is opened as a dialog of this view model's Window, with the
                    // title taken from the resource key.
                    WindowsManager.OpenWindowDialog(window, Window, "Entities.ProductTransactions.ProductTransactionChildren.Label");
                }
            }
        }
    }

}
