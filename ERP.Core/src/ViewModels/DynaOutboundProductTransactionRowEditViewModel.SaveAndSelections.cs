/*
 * Saves an outbound product transaction row and opens the windows that support its editing.
 * SaveAsync runs its confirmation gates in order: delivery tolerance, pallets already loaded on
 * trips, a customization check on rows edited long after creation, and whole-pallet quantities. If
 * any gate is refused it returns false before Model.Save runs. After saving it may show the
 * product's BOM recap, offer a status-change mail, run the stock alarm and reorder helpers, and
 * reload the parent list's rows. The static helpers take their model, pallet list, context and
 * owner window as arguments. The other members gate and open price, packing list and advance
 * invoice windows, decide deletion, and detach the delivery from its trip.
 */
using ERP.Core.Helpers;
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactionRows;
using ERP.Core.UserControls.DynaProductTransactionRows.DynaOutboundProductTransactionRows;
using ERP.Core.UserControls.ProductBomsRecap;
using ERP.Core.UserControls.ProductTransactionRowPackingLists;
using ERP.Core.UserControls.Pallets;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.ProductBomsRecap;
using ERP.Core.ViewModels.DynaProductTransactionRows;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using Infralution.Localization.Wpf;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Action = System.Action;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Provides functionalities for ProductTransactionRowEdit.
    /// </summary>
    public partial class DynaOutboundProductTransactionRowEditViewModel : BaseEditViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow>
    {
        #region Methods

        /// <summary>
        /// Saves the current model to the Database.
        /// </summary>
        /// <returns>Returns true if the save operation succeeds.</returns>
        public async override Task<bool> SaveAsync()
        {
            // One Yes/No settings object is built once and shared by the tolerance dialog and the
            // trip-pallet dialog below.
            var metroDialogSettings = new MetroDialogSettings()
            {
                AffirmativeButtonText = Properties.Resources.Default_Actions_Yes_Button_Text,
                NegativeButtonText = Properties.Resources.Default_Actions_No_Button_Text
            };

            // The tolerance gate only runs when the helper says the delivery can be checked.
            // Choosing No in the dialog aborts the whole save with false, and nothing has been
            // written yet.
            if (await ToleranceHelper.CanCheckDelivery(Model.Entity.DeliveryId, DbContext))
            {
                var sent = await ToleranceHelper.GetProductTransactionRowSent(Model.Entity, DbContext);

                if (await ToleranceHelper.HasDeliveryToleranceWarning(Model.Entity.DeliveryId.Value, sent, DbContext, saldare: true))
                {
                    // The warning item supplies both the allowed tolerance percentage and the
                    // current percentage. Both are formatted with N2, so a value of 5 shows as
                    // 5.00.
                    var toleranceHelperItem = await ToleranceHelper.GetDeliveryToleranceWarning(Model.Entity.DeliveryId.Value, sent, DbContext);

                    var result = await DialogManager.ShowMessageAsync(Window, Properties.Resources.Default_Messages_WarningContinue_Label, string.Format(Properties.Resources.Entities_Delivery_Properties_PermittedToleranceWarning_Label, toleranceHelperItem.TolerancePercentage.ToString("N2"), toleranceHelperItem.CurrentPercentage.ToString("N2")), MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
                    if (result == MessageDialogResult.Negative)
                    {
                        return false;
                    }
                }
            }

            // This applies only to checked pallets that are new on this row and already used in
            // trips. Declining the helper's prompt returns false and skips the save.
            if (OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels
                .Any(x => x.IsChecked && x.Model.IsUsedInTrips && x.Model.Entity.IsNew))
            {
                if (!await _usePalletsLoadedOnTrips(metroDialogSettings, OutboundProductTransactionRowPalletsInnerEditableListViewModel, DbContext, Window)) return false;
            }

            if (CustomizedCode.IsFENLELIO() && Model.IsEdited(DbContext))
            {
                // The dialog appears only for rows created at least three hours ago. For example,
                // a row created at 09:00 and saved at 12:30 is compared as 09:00 <= 09:30, so the
                // dialog is shown.
                if (Model.Entity.CreatedAt <= DateTime.Now.AddHours(-3))
                {
                    var openagainv = await DialogsManager.FENLELIOModifiedDocumentDialog(Window);
                    if (!openagainv)
                    {
                        // If the user declines, the pending edits are discarded by resetting the
                        // entity to Unchanged. The window then closes and the method returns true
                        // without saving.
                        DbContext.Entry(Model.Entity).State = EntityState.Unchanged;
                        Window.Close();
                        return true;
                    }
                }
            }

            // This gate runs after the trip-pallet prompt, so pallets just released from trips are
            // still counted here.
            if (!await _checkWholePallets(Model, OutboundProductTransactionRowPalletsInnerEditableListViewModel, DbContext, Window)) return false;

            // The status is read before Model.Save so the mail branch below can compare the old
            // value with the saved one.
            int? oldSystemStatus = null;

            var tool = DbContext.Tools.Where(x => x.ProductId == Model.ProductId).FirstOrDefault();

            var stereo = DbContext.StereoDefinitions.Where(x => x.ProductId == Model.ProductId).FirstOrDefault();

            if (tool != null)
            {
                oldSystemStatus = tool.SystemStatusId;
            }

            // If the product has both a tool and a stereo definition, the stereo's status wins
            // because it is assigned last.
            if (stereo != null)
            {
                oldSystemStatus = stereo.SystemStatusId;
            }

            // A null result means the save failed. In that case an error notification is shown,
            // the method returns false, and none of the post-save steps run.
            var entity = Model.Save(DbContext);
            if (entity is null)
            {
                NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Notifications.ErrorSaving.Text"), Notification.Wpf.NotificationType.Error);
                return false;
            }

            // The post-save branch needs a non-zero status on the saved row and a product that is
            // a tool or stereo. The BOM recap window is awaited until it closes before the status
            // mail is considered.
            if (!Model.Entity.SystemStatusId.IsNullOrZero() && ProductModel.IsToolOrStereo(Model.ProductId))
            {
                using (var productModel = new ProductModel(Model.ProductId, DbContext))
                {
                    if (productModel.BomsRecapModels.Any())
                    {
                        await _promptLinkedBoms(productModel, Window);
                    }
                }

                // A mail is only offered when a previous status existed and the saved status
                // differs from it. A first status assignment therefore sends nothing.
                if (CustomizedCode.IsFentenia() && !oldSystemStatus.IsNullOrZero())
                {
                    if (Model.Entity.SystemStatusId != oldSystemStatus)
                    {
                        var systemStatus = DbContext.SystemStatus.Where(x => x.Id == Model.Entity.SystemStatusId).FirstOrDefault();
                        var code = DbContext.Products.Where(x => x.Id == Model.ProductId).Select(x => x.Code).FirstOrDefault();
                        // A saved status id that matches no SystemStatus row (for example a
                        // cleared status) gives null and offers no mail.
                        if (systemStatus != null && systemStatus.ShouldNotify)
                        {
                            using (var email = new EmailModel())
                            {
                                email.Entity.Subject = App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationTitle.Label");
                                // The body template receives the product code and the new status
                                // description, in that order.
                                email.Entity.Body = string.Format(App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationBody.Label"), code, systemStatus.Description);

                                email.PdfTemplateName = string.Empty;
                                email.FromEntityName = nameof(ProductTransactionRow);
                                email.FromTableRecordId = Model.Entity.Id;

                                WindowsManager.OpenWindowDialog(new MailWindow(email), Window, Properties.Resources.Emails_EmailSend_Title_Label);
                            }
                        }
                    }
                }
            }

            // Both stock helpers run after a successful save and are keyed by the saved row id and
            // the transaction's deposit.
            if (AlarmStockHelper.ShouldSendAlarmStockNotification)
            {
                await AlarmStockHelper.CheckAndSendAlarmStockNotification(Model.Entity.Id, DbContext, Model.OutboundProductTransactionModel.Entity.DepositId);
            }

            if (AlarmStockHelper.ShouldReorderWhenUnderAlarmStockAfterTripOrTransactionSave)
            {
                await AlarmStockHelper.CheckAndCreateProductionRequirement(Model.Entity.Id, nameof(ProductTransactionRow), Model.OutboundProductTransactionModel.Entity.DepositId);
            }

            //Refresh the InnerEditableListViewModel    
            SourceInnerEditableListViewModel.DbContext.Entry((SourceInnerEditableListViewModel as DynaOutboundProductTransactionRowsInnerEditableListViewModel).OutboundProductTransactionModel.Entity).Collection(x => x.ProductTransactionRows).Load();
            // Raising ModelsList after reloading the collection makes bindings on the parent list
            // show the reloaded rows.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }

        /// <summary>
        /// The add screen of an outbound row runs the same checks.
        /// </summary>
        internal static async Task<bool> _checkWholePallets(Models.DynaOutboundProductTransactionRowModel model, DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel pallets, ErpDatabaseContainer dbContext, DynaWindow owner)
        {
            // The whole check applies only when the transaction has a customer flagged
            // OnlyUseBomQuantityPerPallet. For any other customer it returns true.
            if (model.OutboundProductTransactionModel.Customer != null && model.OutboundProductTransactionModel.Customer.OnlyUseBomQuantityPerPallet)
            {
                var palletList = pallets.OutboundProductTransactionRowPalletCollectionItemViewModels.Where(x => x.IsChecked).ToList();
                var error = string.Empty;
                // This reads the pallet quantity of the routing with the highest Sequence among
                // non-deleted BOM components of the row's product. A null or zero result skips the
                // check entirely.
                var quantityPerPallet = await dbContext.BomComponents.Where(x => x.BomRouting != null && !x.IsDeleted && x.Bom.ProductId == model.Entity.ProductId).OrderByDescending(x => x.BomRouting.Sequence).Select(x => x.BomRouting.QuantityPerPallet).FirstOrDefaultAsync();
                if (!quantityPerPallet.IsNullOrZero())
                {
                    foreach (var pallet in palletList.OrderBy(x => x.Model.Pallet.Sequence).Select(x => x.Model.Pallet))
                    {
                        var quantity = pallet.Quantity;
                        // A pallet passes only if its quantity is an exact multiple of the routing
                        // quantity. With 48 per pallet, 96 passes, while 100 gives a remainder of
                        // 4 and is listed.
                        if (quantity % quantityPerPallet != 0)
                        {
                            // Each failing pallet adds one line with its SSCC, its two-digit
                            // sequence, its quantity and the expected quantity. All failures are
                            // shown together in a single dialog.
                            error += $" {pallet.Sscc}:{pallet.Sequence:00} : {Properties.Resources.Entities_Product_Properties_PalletQuantity_Label} " + $@"({pallet.Quantity:N0}) {Properties.Resources.TripPickingsViewModel_PalletQuantityDifferentFromLastBomRouting_Label} ({quantityPerPallet:N0})" + Environment.NewLine;
                        }
                    }

                    if (!string.IsNullOrEmpty(error))
                    {
                        var metroDialogSettings = new MetroDialogSettings()
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                        };

                        // Choosing No rejects the row with false. Choosing Yes accepts the
                        // mismatched pallets.
                        if (await DialogManager.ShowMessageAsync(owner, App.Resources.GetByKey("Default.Messages.WarningContinue.Label"), error, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings) == MessageDialogResult.Negative)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        internal static async Task<bool> _usePalletsLoadedOnTrips(MetroDialogSettings metroDialogSettings, DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel pallets, ErpDatabaseContainer dbContext, DynaWindow owner)
        {
            // The warning is asked once for all pallets. Choosing No returns false and leaves
            // every trip untouched.
            if (await DialogManager.ShowMessageAsync(owner, Properties.Resources.Default_Messages_Warning_Label, string.Format(Properties.Resources.Entities_ProductTransactionRow_Properties_UsingTripPalletAlert_Label, Environment.NewLine, Environment.NewLine), MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings) == MessageDialogResult.Negative) return false;

            foreach (var palletId in pallets.OutboundProductTransactionRowPalletCollectionItemViewModels.Where(x => x.IsChecked && x.Model.IsUsedInTrips && x.Model.Entity.IsNew).Select(x => x.Model.Entity.PalletId))
            {
                // For each affected pallet, its trip rows on trips that are not closed are marked
                // deleted in the context. Nothing is saved here, and pallets on closed trips keep
                // their rows.
                await dbContext.TripRowPallets.Where(x => x.TripRow.Trip.StatusId != TripModel.ClosedStatusId && x.PalletId == palletId && !x.IsDeleted).ForEachAsync(x => x.IsDeleted = true);
            }

            // The IsUsedInTrips flag is cleared on every new pallet used in trips, including
            // unchecked ones, so the SaveAsync prompt does not appear again for them.
            pallets.OutboundProductTransactionRowPalletCollectionItemViewModels.Where(x => x.Model.IsUsedInTrips && x.Model.Entity.IsNew).ToList().ForEach(x => x.Model.IsUsedInTrips = false);
            return true;
        }

        internal static async Task _promptLinkedBoms(ProductModel productModel, DynaWindow owner)
        {
            // The semaphore starts at zero and is released only by the window's Closed event. This
            // makes the final wait last until the recap window is closed.
            var signal = new SemaphoreSlim(0, 1);

            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var productBomsRecapViewModel = new ProductBomsRecapViewModel(productModel.BomsRecapModels);

                var window = new Child(new ProductBomsRecapView()
                {
                    DataContext = productBomsRecapViewModel
                });

                window.ShowMaxRestoreButton = false;
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                window.WindowState = System.Windows.WindowState.Normal;
                // The window is fixed at 800 by 800 and centered, with its maximize/restore button
                // hidden.
                window.SetStaticDimensions(800, 800);

                window.Closed += (o, e) => { signal.Release(); };

                WindowsManager.OpenWindowDialog(window, owner, "Products.ProductBomsRecap.Title.Label");
            });

            await signal.WaitAsync();
        }

        /// <summary>
        /// Checks if this instance can be deleted.
        /// </summary>
        /// <returns>Returns true if this instance can be deleted.</returns>
        public override bool CanDelete()
        {
            // Deletion needs the base check to pass and no pallet that is not deleted may have
            // later movements. Deleted pallets are ignored.
            if (base.CanDelete())
                return !OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Any(x => !x.Model.Entity.IsDeleted && x.Model.HasLaterMovements);

            return false;
        }

        /// <summary>
        /// Checks if delivery can be removed from trip.
        /// </summary>
        /// <param name="dbContext">Gets the db context.</param>
        /// <returns>Returns true if so.</returns>
        public async Task<bool> CanRemoveDeliveryFromTripRow(ErpDatabaseContainer dbContext)
        {
            // The application setting turns the feature on. When it is off, the answer is false
            // without querying trip rows.
            if (!AppSettings.GetValue<bool>("DepositInformations.OutboundsCanRemoveDeliveryFromTrips"))
                return false;

            return await dbContext.TripRows.AnyAsync(x => x.DeliveryId == Model.Entity.DeliveryId && !x.IsDeleted);
        }

        /// <summary>
        /// Removes delivery from trip.
        /// </summary>
        /// <param name="metroDialogSettings">Gets the metro dialog settings.</param>
        /// <param name="dbContext">Gets the db context.</param>
        public async Task RemoveDeliveryFromTripRow(MetroDialogSettings metroDialogSettings, ErpDatabaseContainer dbContext)
        {
            // FirstAsync throws when no matching trip row exists, so this is meant to follow a
            // true result from CanRemoveDeliveryFromTripRow.
            var tripRow = await dbContext.TripRows.Where(x => x.DeliveryId == Model.Entity.DeliveryId && !x.IsDeleted)
                .Include("Trip").Include("TripRowPallets")
                .Include("Delivery.SalesOrderRow.Order")
                .Include("Delivery.ProductionOrderRow.Order").FirstAsync();

            // The job name is the order document number plus the one-based row number padded to
            // two digits. For example, sales order 1234 at row index 0 gives 1234.01. It uses the
            // production order row when the delivery has no sales order row.
            var jobName = tripRow.Delivery.SalesOrderRowId.HasValue ? string.Format("{0}.{1:00}", tripRow.Delivery.SalesOrderRow.Order.DocumentNumber, (tripRow.Delivery.SalesOrderRow.RowNumber + 1)) : string.Format("{0}.{1:00}", tripRow.Delivery.ProductionOrderRow.Order.DocumentNumber, (tripRow.Delivery.ProductionOrderRow.RowNumber + 1));
            var message = $"{Properties.Resources.Entities_Delivery_Properties_Trip_Label} {tripRow.Trip.DocumentNumber}.{(tripRow.Sequence + 1):00} - {Properties.Resources.Entities_ProductionOrderRow_Properties_JobFullName_Label} {jobName}";

            if (await DialogManager.ShowMessageAsync(Window, Properties.Resources.Default_Messages_DeleteTripRow_Label, message, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings) == MessageDialogResult.Affirmative)
            {
                // On Yes, the trip row and its pallets that are not deleted are marked deleted in
                // the context only. Saving is left to the caller.
                tripRow.IsDeleted = true;
                foreach (var tripRowPallet in tripRow.TripRowPallets.Where(x => !x.IsDeleted))
                {
                    tripRowPallet.IsDeleted = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets if can open the PriceSelection.
        /// </summary>
        /// <returns>Returns true if so.</returns>
        public bool CanSeePriceSelection => Model.OutboundProductTransactionModel.TransactionTypeModel.IsAccountTypeIdCustomer && Model.OutboundProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder && Model.Entity.DeliveryId.IsNullOrZero() && !((int?)Model.Entity.ProductId).IsNullOrZero();

        /// <summary>
        /// Gets if can open the PriceSelection.
        /// </summary>
        /// <returns>Returns true if so.</returns>
        public bool CanOpenPriceSelection()
        {
            // Raising the notification before returning makes the bound visibility refresh each
            // time the command state is queried.
            NotifyPropertyChanged(nameof(CanSeePriceSelection));
            return CanSeePriceSelection;
        }

        /// <summary>
        /// Opens the price selection.
        /// </summary>
        public void OpenPriceSelection()
        {
            // The selection view model works on the row entity, and its chosen Price is copied
            // into ValuePerUnit by the callback passed to OpenWindowDialog.
            var productTransactionRowPriceSelection = new ProductTransactionRowPriceSelectionViewModel(Model.Entity);
            var window = new Child(new ProductTransactionRowPriceSelection() { DataContext = productTransactionRowPriceSelection }) { SizeToContent = SizeToContent.WidthAndHeight };
            WindowsManager.OpenWindowDialog(window, Window, "Orders.PriceSelection.Title.Label", () =>
            {
                Model.ValuePerUnit = productTransactionRowPriceSelection.Price;
            });
        }
        /// <summary>
        /// Always enabled, so the packing list window can be opened in any state.
        /// </summary>
        public bool CanOpenPackingListSelection() => true;
        public void OpenPackingListSelection()
        {
            // The view reuses the existing packing list view model instead of creating a new one.
            var window = new Child(new ProductTransactionRowPackingListsInnerEditableList { DataContext = ProductTransactionRowPackingListInnerEditableListViewModel })
            {
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ShowMaxRestoreButton = false,
                WindowState = WindowState.Normal,
                MinHeight = 400d
            };
            (window.DataContext as BaseViewModel).Window = window;
            // The child is assigned as that view model's Window before opening, and
            // PackingListChanged is passed as the dialog callback.
            WindowsManager.OpenWindowDialog(window, Window, "Boms.TabControls.FinishedGood.Pallets.Label", PackingListChanged);
        }


        /// <summary>
        /// Gets if can open the advance invoice recap.
        /// </summary>
        /// <returns>Returns true if so.</returns>
        public bool CanOpenAdvanceInvoiceRecap() => AdvancedInvoiceUnevadedQuantity != null;

        /// <summary>
        /// Opens the advance invoice recap.
        /// </summary>
        public void OpenAdvanceInvoiceRecap()
        {
            // The recap is built from the saved row id and the shared context, and its title is
            // followed by the row's delivery text.
            var window = new Child(new OutboundProductTransactionAdvancedInvoiceRecap(Model.Entity.Id, DbContext)) { SizeToContent = SizeToContent.WidthAndHeight };
            WindowsManager.OpenWindowDialog(window, Window, App.Resources.GetByKey("Entities.ProductTransactionRows.Properties.Unevaded.Label") + " " + Model.DeliveryString);
        }
    }
}
