/*
 * Saves a new outbound product-transaction row after a chain of confirmations and checks, any of
 * which can return false and end the save. First come the delivery-tolerance prompt and the pallet
 * checks, reusing static helpers from the edit view model. A tray-assembly branch can then save
 * order-selection rows instead of this row and close the window. Otherwise the row is saved after
 * a duplicate credit-note warning, then follow-up steps run in order: reopening a closed purchase
 * order row, the BOM prompt, the status-change email, ghost pallet linking, the charges picker and
 * a reload of the source list.
 */
using DocumentFormat.OpenXml;
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaTransformationProductTransactionRows;
using ERP.Core.ViewModels.TrayAssemblyManager;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using System.Runtime.Remoting;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CrystalDecisions.Shared;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows
{
    public partial class DynaOutboundProductTransactionRowAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow>
    {
        #region METHODS        
       
        /// <summary>
        /// Returns true only when the row, or in the tray-assembly branch the selected rows, were
        /// saved; false means the user declined a prompt or a save failed.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
        // The same Yes/No settings are shared by every confirmation dialog below.
        var dialogSettings = new MetroDialogSettings()
        {
        AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
        NegativeButtonText = Resources.Default_Actions_No_Button_Text,
        };

 
            // The tolerance check only runs when the helper says this row's delivery can be
            // checked, so the later DeliveryId.Value reads depend on that gate.
            if (await ToleranceHelper.CanCheckDelivery(Model.Entity.DeliveryId, DbContext))
            {
                // The sent quantity is computed from the unsaved entity, so the tolerance
                // comparison includes this row.
                var sent = await ToleranceHelper.GetProductTransactionRowSent(Model.Entity, DbContext);

                if (await ToleranceHelper.HasDeliveryToleranceWarning(Model.Entity.DeliveryId.Value, sent, DbContext, true))
                {
                    var toleranceWarning = await ToleranceHelper.GetDeliveryToleranceWarning(Model.Entity.DeliveryId.Value, sent, DbContext);

                    // Both percentages are formatted with two decimals, so a tolerance of 5 shows
                    // as "5.00".
                    var result = await DialogManager.ShowMessageAsync(Window, Resources.Default_Messages_WarningContinue_Label, string.Format(
                        Resources.Entities_Delivery_Properties_PermittedToleranceWarning_Label,
                        toleranceWarning.TolerancePercentage.ToString("N2"),
                        toleranceWarning.CurrentPercentage.ToString("N2")), MessageDialogStyle.AffirmativeAndNegative, dialogSettings);

                    // Answering No ends the save before anything is written.
                    if (result == MessageDialogResult.Negative)
                    {
                    return false;
                    }
                }
            }


            // Only pallets that are checked, new on this row and already used in trips trigger the
            // extra confirmation.
            if (OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Any(x => x.IsChecked && x.Model.IsUsedInTrips && x.Model.Entity.IsNew))
            {
                // The helper is shared with the edit view model, so adding and editing a row apply
                // the same trip-pallet rule.
                if (!await DynaOutboundProductTransactionRowEditViewModel._usePalletsLoadedOnTrips(dialogSettings, OutboundProductTransactionRowPalletsInnerEditableListViewModel, DbContext, Window)) 
                {
                    return false;
                }
            }

            // The whole-pallet check runs on every save, whatever the tray-assembly mode.
            if (!await DynaOutboundProductTransactionRowEditViewModel._checkWholePallets(Model, OutboundProductTransactionRowPalletsInnerEditableListViewModel, DbContext, Window)) 
            {
                return false;
            }



            // The tray-assembly flow needs both the mode flag and a non-empty order selection
            // mode.
            if (TrayAssemblyHelper.IsTrayAssembly && !string.IsNullOrEmpty(TrayAssemblyHelper.OrderSelectionMode))
            {
                var stockTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");

                var productGroup = DbContext.Products.Where(x => x.Id == Model.Entity.ProductId).Select(x => x.ProductGroup).First();


                // Order selection is only offered for products whose group treatment is not the
                // configured stock treatment and for rows not yet tied to a production order row.
                if (productGroup.TreatmentId != stockTreatmentId && Model.Entity.ProductionOrderRowId.IsNullOrZero())
                {
                    var removedModels = await TrayAssemblyOrderSelectorHelper.Select(Model.Entity, Window);

                    // An empty selection ends the save without writing anything.
                    if (!removedModels.Any())
                    {
                        return false;
                    }
                    else
                    {
                        // Whether a descriptive row can be obtained depends on the row's delivery
                        // and sales order row.
                        var canGetDescriptiveRow = await TrayAssemblyOrderSelectorHelper.CanGetUnlockedSalesOrderRowDescriptiveRow(Model.Entity.DeliveryId, Model.SalesOrderRowId, DbContext);

                        if (canGetDescriptiveRow)
                        {
                            // The descriptive row gets the summed main quantity of the selected
                            // models, so models with 10 and 5 give 15.
                            var descriptiveRow = await TrayAssemblyOrderSelectorHelper.GetUnlockedSalesOrderRowDescriptiveRow(Model, removedModels.Sum(x => x.MainQuantity), DbContext);
                            // Save returns null on failure, which is checked next.
                            var savedRow = descriptiveRow.Save(DbContext);

                            if (savedRow == null)
                            {
                                NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Notifications.ErrorSaving.Text"), Notification.Wpf.NotificationType.Error);
                                return false;
                            }
                            else
                            {        
                                // When the saved descriptive row comes back closed and has a
                                // delivery, the sales order row behind that delivery is closed as
                                // well.
                                if (savedRow.IsClosed && !savedRow.DeliveryId.IsNullOrZero())
                                {                                    
                                    var sourceRow = await DbContext.Deliveries.Where(x => x.Id == savedRow.DeliveryId).Select(x => x.SalesOrderRow).FirstOrDefaultAsync();

                                    if (sourceRow != null && !sourceRow.IsClosed)
                                    {
                                        sourceRow.IsClosed = true;

                                        await DbContext.SaveChangesAsync();
                                    }
                                }
                            }
                        }

                        // Each selected model is saved, checked for closure, persisted and
                        // disposed in turn, so one failure stops the loop with earlier models
                        // already stored.
                        foreach (var savedModel in removedModels)
                        {
                            if (canGetDescriptiveRow)
                            {
                                // The link to this row's Id is set only when a descriptive row was
                                // handled.
                                savedModel.Entity.LinkedProductTransactionRowId = Model.Entity.Id;
                            }

                            var vm = savedModel.Save(DbContext);

                            // Closure is worked out after the model's own save, and a null result
                            // counts as open; the SaveChanges below persists this flag.
                            savedModel.Entity.IsClosed = ProductTransactionHelpers.GetProductTransactionRowIsClosed(savedModel.Entity, DbContext, Model.Entity.ProductTransaction.DocumentDate, Model.OutboundProductTransactionModel.TransactionTypeModel.IsIsManagementIdNotManaged) ?? false;

                            if (savedModel.Entity.IsClosed)
                            {
                                // A closed model also closes the sales order row reached through
                                // its delivery.
                                var sourceRow = DbContext.Deliveries.Where(x => x.Id == savedModel.Entity.DeliveryId).Select(x => x.SalesOrderRow).FirstOrDefault();

                                if (sourceRow != null)
                                {
                                    sourceRow.IsClosed = true;
                                }
                            }

                            DbContext.SaveChanges();

                            // The null check on the save result comes after SaveChanges, so
                            // closure changes are already written when the error is shown.
                            if (vm == null)
                            {
                                NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Notifications.ErrorSaving.Text"), Notification.Wpf.NotificationType.Error);
                                return false;
                            }

                            savedModel.Dispose();
                        }

                        // The source list's own context reloads the transaction's rows so the list
                        // shows the newly saved rows.
                        SourceInnerEditableListViewModel.DbContext.Entry((SourceInnerEditableListViewModel as DynaOutboundProductTransactionRowsInnerEditableListViewModel).OutboundProductTransactionModel.Entity).Collection(x => x.ProductTransactionRows).Load();
                        SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

                        // In this branch the window closes and the method returns without saving
                        // Model itself.
                        Window.Close();

                        return true;
                    }
                }
            }

            // The product's system status is read before saving, for the status comparison further
            // down.
            Tool tool = null;
            StereoDefinition stereo = null;
            int? productSystemStatus = null;

            tool = DbContext.Tools.FirstOrDefault(x => x.ProductId == Model.ProductId);
            stereo = DbContext.StereoDefinitions.FirstOrDefault(x => x.ProductId == Model.ProductId);

            if (tool != null) { productSystemStatus = tool.SystemStatusId; }
            // When both a tool and a stereo definition exist, the stereo's status wins because it
            // is assigned last.
            if (stereo != null) { productSystemStatus = stereo.SystemStatusId; }

            // The duplicate warning applies only to credit-note transaction types.
            if (Model.OutboundProductTransactionModel.Entity != null && Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsCreditNote)
            {
                // A match is another non-deleted credit-note row with the same product, linked
                // product, quantities and unit values; delivery and production order row are
                // compared only when this row has them.
                var alreadyExisting = DbContext.ProductTransactionRows.Where(x => !x.IsDeleted).Where(x => x.Id != Model.Entity.Id).Where(x => x.ProductTransaction.TransactionType.IsCreditNote).Where(x => Model.Entity.DeliveryId.HasValue ? x.DeliveryId == Model.Entity.DeliveryId : true).Where(x => Model.Entity.ProductionOrderRowId.HasValue ? x.ProductionOrderRowId == Model.Entity.ProductionOrderRowId : true).Where(x => x.ProductId == Model.Entity.ProductId).Where(x => x.LinkedProductId == Model.Entity.LinkedProductId).Where(x => x.MainQuantity == Model.Entity.MainQuantity).Where(x => x.ValuePerUnit == Model.Entity.ValuePerUnit).Where(x => x.InvoiceQuantity == Model.Entity.InvoiceQuantity).Where(x => x.InvoiceValuePerUnit == Model.Entity.InvoiceValuePerUnit).Select(x => new
                {
                    x.ProductTransaction.DocumentNumber,
                    x.ProductTransaction.DocumentDate,
                    ProductCode = x.Product.Code,
                    LinkedProductCode = x.LinkedProduct.Code,
                    x.Description1,
                    x.Description2,
                    x.Description3,
                    x.InvoiceQuantity,
                    MeasureUnit = x.InvoiceMeasureUnit.Code,
                    x.InvoiceValuePerUnit,
                }).FirstOrDefault();

                if (alreadyExisting != null)
                {
                    var message = new StringBuilder();

                    message.AppendLine(App.Resources.GetByKey("Validator.ValidationRules.Custom.DynaOutboundProductTransactionRows.CreditNoteAlreadyExistingWarning"));
                    message.AppendLine($"{alreadyExisting.DocumentNumber} - {alreadyExisting.DocumentDate:dd/MM/yyyy}");
                    message.AppendLine($"{alreadyExisting.ProductCode} - {alreadyExisting.LinkedProductCode}");
                    message.AppendLine($"{alreadyExisting.Description1}");
                    message.AppendLine($"{alreadyExisting.Description2}");
                    message.AppendLine($"{alreadyExisting.Description3}");
                    // Missing quantity or price counts as 0, and the quantity is rounded to
                    // DecimalsNumber, so 3.456 with two decimals shows 3.46. The price is
                    // multiplied by the PriceManagement setting before being rounded to
                    // ParsedPriceDecimalsNumber.
                    message.AppendLine($"{Math.Round(alreadyExisting.InvoiceQuantity ?? 0, Model.DecimalsNumber)} {alreadyExisting.MeasureUnit} x {Math.Round((alreadyExisting.InvoiceValuePerUnit ?? 0) * AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement"), Model.ParsedPriceDecimalsNumber)}");

                    var box = await DialogManager.ShowMessageAsync(Window, Resources.Default_Messages_WarningContinue_Label, message.ToString(), MessageDialogStyle.AffirmativeAndNegative, dialogSettings);

                    // Answering No keeps the row unsaved.
                    if (box == MessageDialogResult.Negative)
                    {
                    return false;
                    }
                }
            }

            // This is the only save of the row itself; later steps use the Id it gets here.
            var savedEntity = Model.Save(DbContext);

            if (savedEntity == null)
            {
                NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Notifications.ErrorSaving.Text"), Notification.Wpf.NotificationType.Error);
                return false;
            }

            // Reopening is offered only after the row has been saved, so declining leaves the new
            // row stored and the purchase order row closed.
            if (!Model.Entity.PurchaseOrderRowId.IsNullOrZero())
            {
                var purchaseOrderRow = DbContext.PurchaseOrderRows.First(x => x.Id == Model.Entity.PurchaseOrderRowId);

                if (purchaseOrderRow.IsClosed)
                {
                    var result = await DialogManager.ShowMessageAsync(Window, Resources.Default_Messages_Warning_Label, App.Resources.GetByKey("Entities.PurchaseOrderRow.Properties.OpenMessage.Label"), MessageDialogStyle.AffirmativeAndNegative, dialogSettings);

                    if (result == MessageDialogResult.Affirmative)
                    {
                        purchaseOrderRow.IsClosed = false;

                        // Only the first closed, non-deleted transaction row on the same purchase
                        // order row is reopened.
                        var linkedRow = DbContext.ProductTransactionRows.FirstOrDefault(x => x.PurchaseOrderRowId == Model.Entity.PurchaseOrderRowId && x.IsClosed && !x.IsDeleted);

                        if (linkedRow != null)
                        {
                            linkedRow.IsClosed = false;
                        }

                        DbContext.SaveChanges();
                    }
                }
            }

            // The linked-BOM prompt runs only when the row has a system status and the product is
            // a tool or stereo, and only if the product has BOM recap entries.
            if (!Model.Entity.SystemStatusId.IsNullOrZero() && ProductModel.IsToolOrStereo(Model.ProductId))
            {
                using (ProductModel productModel = new ProductModel(Model.ProductId, DbContext))
                {
                    if (productModel.BomsRecapModels.Any())
                    {
                        await DynaOutboundProductTransactionRowEditViewModel._promptLinkedBoms(productModel, Window);
                    }
                }
            }

            // The status-change email belongs to the Maghreb customization and needs a status read
            // from the product's tool or stereo before the save.
            if (Components.CustomizedCode.IsMaghreb() && !productSystemStatus.IsNullOrZero())
            {
                // An email is offered only when the row's status differs from the product's.
                if (Model.Entity.SystemStatusId != productSystemStatus)
                {
                    var systemStatus = DbContext.SystemStatus.FirstOrDefault(x => x.Id == Model.Entity.SystemStatusId);

                    var newCode = DbContext.Products.Where(x => x.Id == Model.ProductId).Select(x => x.Code).FirstOrDefault();

                    // Only statuses flagged ShouldNotify produce an email.
                    if (systemStatus != null && systemStatus.ShouldNotify)
                    {
                        using (var model = new EmailModel())
                        {
                            model.Entity.Subject = App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationTitle.Label");
                            model.Entity.Body = string.Format(App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationBody.Label"), newCode, systemStatus.Description);

                            model.PdfTemplateName = string.Empty;

                            // The entity name and saved row Id tie the email to this row.
                            model.FromEntityName = nameof(ProductTransactionRow);
                            model.FromTableRecordId = Model.Entity.Id;
                            
                            // The mail window opens as a dialog over the current window and the
                            // model is disposed once it is closed.
                            WindowsManager.OpenWindowDialog(new MailWindow(model), Window, Resources.Emails_EmailSend_Title_Label);
                        }
                    }
                }
            }

            // Ghost pallet productions created while editing are linked to the row's Id, which is
            // only set after the save.
            GhostProductionUtils.SetLinkedRowIdOnGhostPalletProductions(GhostPalletTransactionRowNewIds, Model.Entity.Id);

            // The charges picker opens only when the setting is on, the row has a delivery whose
            // sales order row is set, and CanOpenCharges allows it.
            if (AppSettings.GetValue<bool>("DepositInformations.OutboundAskChargesOnSave") && !Model.Entity.DeliveryId.IsNullOrZero() && !Model.Delivery.SalesOrderRowId.IsNullOrZero() && CanOpenCharges())
            {
                OpenChargesPicker();
            }


            // The source list is reloaded from its own context so it shows the saved row.
            SourceInnerEditableListViewModel.DbContext.Entry((SourceInnerEditableListViewModel as DynaOutboundProductTransactionRowsInnerEditableListViewModel).OutboundProductTransactionModel.Entity).Collection(x => x.ProductTransactionRows).Load();
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
            }

        #endregion METHODS
    }
}
