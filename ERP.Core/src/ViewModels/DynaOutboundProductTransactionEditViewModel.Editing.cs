/*
 * Handles editing for an outbound product transaction view model: it decides which parts of the
 * document the user may change, saves it through a chain of confirmations, and runs follow-up work
 * after a save or a delete. The permission flags and the document-date range are computed in
 * InitializeViewModel and recomputed in OnRowWindowClose, and most of that work is asynchronous,
 * so the values arrive after the call returns. SaveAsync runs warnings and configuration-driven
 * checks, then Model.SaveMany, an optional trip-cost update, and a loop of exports and external
 * sends for each saved transaction. DeleteCommandAction checks for later movements and links
 * before asking the user and deleting. Most work shares the view model's DbContext; the
 * payment-method check and the trip-cost update open their own context, which is disposed when the
 * method ends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using DynaConnect;
using DynaConnect.Delma;
using DynaConnect.DPY;
using DynaConnect.DPY.Requests;
using DynaConnect.Girelli;
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.PalletMovements;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Services;
using ERP.Domain.Utilities.MathExtensions;
using LinqKit;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using Newtonsoft.Json;
using System.Windows.Controls;
using MindFusion.Diagramming;
using Infralution.Localization;

namespace ERP.Core.ViewModels
{
    public partial class DynaOutboundProductTransactionEditViewModel : BaseEditViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
    {
        #region Fields

        private bool _canAlterPaymentMethodAndDiscounts = true;
        #endregion

        #region Properties

        public bool CanAlterCoreInformations
        {
            get => _canAlterCoreInformations;
            set
            {
                _canAlterCoreInformations = value;
                NotifyPropertyChanged("CanAlterCoreInformations");
            }
        }

        /// <summary>
        /// Declared async void, so the caller does not wait: CanAlterCoreInformations keeps its
        /// previous value until the helper's check on the entity id and document date completes,
        /// and the setter then raises the change notification.
        /// </summary>
        public async void RefreshCanAlterCoreInformations()
        {
            CanAlterCoreInformations = await ProductTransactionHelpers.CanAlterCoreInformations(Model.Entity.Id, Model.Entity.DocumentDate);
        }

        public bool CanAlterTrip
        {
            // Restricts trip editing only when CustomizedCode.IsZaldaren() holds and the document
            // already has a non-zero TripId; in every other case the trip stays editable.
            get
            {
                // Caso edição trip, verificar se possui permissão para editar trip.
                if (CustomizedCode.IsZaldaren() && !Model.Entity.TripId.IsNullOrZero())
                {
                    var userId = SessionHandler.CurrentSession?.UserId ?? 0;
                    // DefaultIfEmpty(true) treats a user with no matching secure-field record as
                    // read-only. With no session the user id is 0, which normally matches no
                    // record, so the trip is locked. The query runs synchronously each time the
                    // getter is read.
                    var canAlterTripInOutboundProductTransactions = DbContext.UserSecureFields
                        .Where(x => x.SecureField.Name.Equals("CanAlterTripInOutboundProductTransactions") && x.UserId == userId && !x.IsDeleted)
                        .Select(x => x.IsReadOnly)
                        .DefaultIfEmpty(true)
                        .First();
                    return !canAlterTripInOutboundProductTransactions;
                }
                return true;
            }
        }

        public bool CanAlterPaymentMethodAndDiscounts
        {
            get => _canAlterPaymentMethodAndDiscounts;
            set
            {
                _canAlterPaymentMethodAndDiscounts = value;
                NotifyPropertyChanged("CanAlterPaymentMethodAndDiscounts");
            }
        }

        /// <summary>
        /// Editing is allowed early when the setting is off, when the document type is an advance
        /// invoice, or when there are no live rows. Otherwise it is blocked if any live row takes
        /// part in a CopyFiscalBill, Invoice or Inbound link, on either side of the link.
        /// </summary>
        public async void RefreshCanAlterPaymentMethodAndDiscounts()
        {
            bool changePaymentMethodAndDiscountsInvoiceAdvancementPayment = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit");
            if (!changePaymentMethodAndDiscountsInvoiceAdvancementPayment)
            {
                CanAlterPaymentMethodAndDiscounts = true;
                return;
            }
            if (Model.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument)
            {
                CanAlterPaymentMethodAndDiscounts = true;
                return;
            }
            if (!Model.Entity.ProductTransactionRows.Any(x => !x.IsDeleted))
            {
                CanAlterPaymentMethodAndDiscounts = true;
                return;
            }
            // Rows marked IsDeleted are excluded here and in the earlier Any check, so a document
            // whose rows are all deleted counts as empty and stays editable.
            var rowIds = Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted).Select(x => x.Id).ToList();
            var linkTypes = new List<LinkType>
            {
                LinkType.CopyFiscalBill,
                LinkType.Invoice,
                LinkType.Inbound
            };

            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            // Matching on both ProductTransactionRowId and LinkedProductTransactionRowId catches
            // links where this document is the source and links where it is the target. Example:
            // one live row linked to an invoice row makes canLink true, so
            // CanAlterPaymentMethodAndDiscounts becomes false.
            var canLink = await dbContext.ProductTransactionRowLinks.AnyAsync(x => !x.IsDeleted && linkTypes.Contains(x.LinkType) && 
            (rowIds.Contains(x.ProductTransactionRowId) || rowIds.Contains(x.LinkedProductTransactionRowId)));
            CanAlterPaymentMethodAndDiscounts = !canLink;
        }
        #endregion

        #region Constructor

        public DynaOutboundProductTransactionEditViewModel(IEditableListViewModel<DynaOutboundProductTransactionModel, ProductTransaction> editableListViewModel, int outboundProductTransactionId, List<int> userProductGroups = null)
            : base(editableListViewModel, outboundProductTransactionId)
        {
            // The model loads the entity with the edit includes on the view model's DbContext, so
            // later reloads and saves in this class act on the same tracked entity.
            Model = new(outboundProductTransactionId, DbContext, DynaOutboundProductTransactionModel.GetEditIncludes(outboundProductTransactionId, DbContext));
            _userProductGroups = userProductGroups;

            //Necessary to call base method, to call overriden method
            InitializeViewModel();
            
            // Started without awaiting, so CanChangeDocumentDate and the allowed date range are
            // filled in some time after the constructor returns.
            _ = LoadPickerDates(this.Model, this.DbContext);
        }

        public override void InitializeViewModel()
        {
            // The base initialization runs first; the two refreshes are async void, so their flags
            // settle later rather than before this method returns.
            base.InitializeViewModel();
            RefreshCanAlterCoreInformations();
            RefreshCanAlterPaymentMethodAndDiscounts();
        }

        /// <summary>
        /// Wraps an already-built model and passes only its id to the base constructor; unlike the
        /// other constructor, no list view model or user product groups are supplied.
        /// </summary>
        public DynaOutboundProductTransactionEditViewModel(DynaOutboundProductTransactionModel model) : base(model.Entity.Id)
        {
            Model = model;

            //Necessary to call base method, to call overriden method
            InitializeViewModel();
            _ = LoadPickerDates(this.Model, this.DbContext);
        }
        public static async Task LoadPickerDates(DynaOutboundProductTransactionModel model, ErpDatabaseContainer dbContext)
        {
            
            int userId = SessionHandler.CurrentSession?.UserId ?? 0;

            // As with the trip check, a missing secure-field record counts as restricted because
            // of DefaultIfEmpty(true).
            bool restrictOutboundProductTransactionEditingDocumentDate = await dbContext.UserSecureFields
                .Where(x => x.SecureField.Name.Equals("OutboundProductTransactionsEditDocumentDate") && x.UserId == userId && !x.IsDeleted)
                .Select(x => x.IsReadOnly)
                .DefaultIfEmpty(true)
                .FirstAsync();

            // A restricted user loses the date picker only when the document already has live rows
            // or live pallet movements; a restricted user on an empty document falls through and
            // gets the normal range.
            if (restrictOutboundProductTransactionEditingDocumentDate)
            {
                bool hasRows = await dbContext.ProductTransactionRows.AnyAsync(x => x.ProductTransactionId == model.Entity.Id && !x.IsDeleted);
                bool hasPalletMovements = await dbContext.PalletMovements.AnyAsync(x => x.ProductTransactionId == model.Entity.Id && !x.IsDeleted);

                if (hasRows || hasPalletMovements)
                {
                    model.CanChangeDocumentDate = false;
                    return;
                }
            }

            model.CanChangeDocumentDate = true;

            // Setting CanChangeDocumentDate to true just above is overwritten here: it ends true
            // only if the range has at least one bound. Example: MinDate null and MaxDate set
            // gives the range from default(DateTime) to MaxDate; both null leaves the date locked
            // and no range set.
            var dateRange = await dbContext.GetProductTransactionAvailableDateRangeAsync(model.Entity.Id, DynaTransactionTypeModel.InboundTreatmentId);
            model.CanChangeDocumentDate = dateRange.MinDate.HasValue || dateRange.MaxDate.HasValue;
            if (model.CanChangeDocumentDate)
            {
                var minDate = dateRange.MinDate ?? default(DateTime);
                var maxDate = dateRange.MaxDate ?? DateTime.Today;
                model.SetDocumentDateRange(minDate, maxDate);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// On each validation tick, the four trip and pallet commands re-evaluate whether they can
        /// run, so their buttons follow changes in the model before the base validation runs.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            PrintTripDocumentCommand.RaiseCanExecuteChanged();
            OpenPalletMovementsCommand.RaiseCanExecuteChanged();
            BuildTripCommand.RaiseCanExecuteChanged();
            CloseTripCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Runs after a row window closes. The reload overwrites the entity's in-memory header
        /// values with the stored ones, so header edits not yet saved in this context are replaced.
        /// </summary>
        public void OnRowWindowClose()
        {
            DbContext.Entry(Model.Entity).Reload();

            if (!CustomerDestinationId.IsNullOrZero())
            {
                // The destination list is reselected by id because the reload may have replaced
                // the values the list was bound to.
                CustomersDestinationsSearchListViewModel.SetSelectedModel(CustomerDestinationId.GetValueOrDefault());
            }

            NotifyPropertyChanged("CanEditSalesAgent");
            NotifyPropertyChanged("SeriesId");
            RefreshCanAlterCoreInformations();
            NotifyPropertyChanged(nameof(PalletMovementsProductTransactionRowsCount));

            RefreshCanAlterPaymentMethodAndDiscounts();

            // Unlike the constructors, this waits synchronously for the date range, so the date
            // picker limits are current before the method returns.
            AsyncHelpers.RunSync(() => LoadPickerDates(this.Model, this.DbContext));
        }

        /// <summary>
        /// Only reports an error notification when both a series and a customer are set and the
        /// helper says they do not match; it does not block saving.
        /// </summary>
        private void _checkSeriesCompatibility()
        {
            if (SeriesId.HasValue)
            {
                if (CustomerId.HasValue)
                {
                    if (!SeriesHelpers.IsSeriesCompatible(DbContext, SeriesId.Value, CustomerId.Value))
                    {
                        NotificationAlertManager.Send("", Resources.Validator_ValidationRules_Custom_Orders_SeriesIsNotValidForThisDocument_Text, NotificationType.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only when later movements with the same number counter exist and the user
        /// answers No; with no such movements it returns true without showing a dialog.
        /// </summary>
        private async Task<bool> _laterMovementsWithSameNumberCounterWarning()
        {
            if ((await Model.FoundLaterMovementsWithSameNumberCounterWarning()))
            {
                var settings = new MetroDialogSettings
                {
                    AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                    NegativeButtonText = Resources.Default_Actions_No_Button_Text
                };

                var confirmation = await DialogManager.ShowMessageAsync(Window, Resources.Default_Messages_Warning_Label,
                    $"{Resources.Entities_ProductTransactionRow_Properties_FoundLaterMovementsWithSameNumerCounterWarning_Label}, {Resources.Entities_ProductTransactionRows_Continue_Label}",
                    MessageDialogStyle.AffirmativeAndNegative, settings);
                if (confirmation == MessageDialogResult.Negative)
                {
                    return false;
                }
            }

            return true;
        }

        public async override Task<bool> SaveAsync()
        {
            // Each validation message gets its own dialog in turn; choosing Back on any of them
            // stops the save before anything is written.
            if (AppSettings.GetValue<bool>("Trips.ShouldValidateMultiBomQuantitiesWhenShipping"))
            {
                var validations = await Model.ValidateMultiBomComponents(DbContext);
                foreach (var validation in validations)
                {
                    var settings = new MetroDialogSettings
                    {
                        AffirmativeButtonText = Resources.Default_Tooltips_Ok_Text,
                        NegativeButtonText = Resources.Default_Actions_Back_Button_Text
                    };
                    var response = await DialogManager.ShowMessageAsync(Window, Resources.Default_Messages_Warning_Label,
                        validation, MessageDialogStyle.AffirmativeAndNegative, settings);
                    if (response == MessageDialogResult.Negative)
                    {
                        return false;
                    }
                }
            }
                
            if (!await _laterMovementsWithSameNumberCounterWarning())
            {
                return false;
            }

            // For Vellalor, transaction type 75 cannot be saved without a destination.
            if (CustomizedCode.IsVellalor() && Model.TransactionTypeModel.Entity.Id == 75 && Model.Entity.DestinationId.IsNullOrZero())
            {
                // The save is rejected with a notification rather than a dialog, and nothing has
                // been written at this point.
                NotificationAlertManager.Send(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Destination.Label"), 
                    App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransaction.InsertDestination.Label"), NotificationType.Error);
                return false;
            }
            

            // For FENLELIO, documents edited more than three hours after creation need
            // confirmation. Declining discards the header changes, closes the window and reports
            // success so the caller does not treat it as a failed save.
            if (CustomizedCode.IsFENLELIO() && Model.IsEdited(DbContext) && Model.Entity.CreatedAt  <= DateTime.Now.AddHours(-3))
            {
                if (!await DialogsManager.FENLELIOModifiedDocumentDialog(Window))
                {
                    // Marking the entry Unchanged means SaveChanges will not write this entity's
                    // pending values; the window is then closed.
                    DbContext.Entry(Model.Entity).State = EntityState.Unchanged;
                    Window.Close();
                    return true;
                }
            }

            if (AppSettings.GetValue<bool>("PalletMovements.ShouldRecalculatePalletMovement"))
            {
                // Runs before SaveMany so that any rebuilt pallet movements are in the context
                // when it is saved.
                await _recalcPalletMovements();
            }

            // Captured before SaveMany so the transfer sends in the loop below use the editing
            // state from before the save.
            var isStateIdEditing = Model.IsStateIdEditing;

            var results = await Model.SaveMany(DbContext, false);

            // The trip-cost prompt appears whenever the document has a trip and the setting is on,
            // even if SaveMany returned no results. Escape counts as No because of
            // DialogResultOnCancel.
            if (!Model.Entity.TripId.IsNullOrZero() && (AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUpdateTripCostsFromTransaction")))
            {
                var window = Window ?? Application.Current.MainWindow as MetroWindow;
                var settings = new MetroDialogSettings
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                    DialogResultOnCancel = MessageDialogResult.Negative
                };


                var dialogResult = await DialogManager.ShowMessageAsync(window,
                    Resources.Views_MainWindow_Menu_Items_TripsReport_Text,
                    App.Resources.GetByKey("Default.Actions.Save.ModifyTripCosts.Text"),
                    MessageDialogStyle.AffirmativeAndNegative, settings);
                if (dialogResult == MessageDialogResult.Affirmative)
                {
                    await UpdateTripCostSave();
                }
            }

            // Success means a non-empty result list with no null entries; an empty list, or any
            // null entry, makes SaveAsync return false and skips all the follow-up work.
            if (results.All(x => x is { }) && results.Count != 0)
            {

                if (!Model.Entity.TripId.IsNullOrZero())
                {
                    // Trip data is updated from the first saved transaction only, even when
                    // SaveMany returns several.
                    TripsHelper.UpdateTripData(DbContext, Model.Entity.TripId.Value, results.FirstOrDefault());
                }
                var interfacesLoader = await DialogManager.ShowProgressAsync(this.Window, string.Empty, string.Empty, false);
                interfacesLoader.SetIndeterminate();
                foreach (var productTransaction in results)
                {
                    // Each saved transaction is reloaded into its own model with the default
                    // includes, and the model is disposed at the end of the iteration.
                    using var model = new DynaOutboundProductTransactionModel(productTransaction.Id, DbContext, DynaOutboundProductTransactionModel.DefaultIncludes);

                    // A quality document is exported only when BaseHelper.IsActive, the helper
                    // allows export, and the document has a customer; the send request is queued
                    // only when the export returns a non-blank path.
                    if (BaseHelper.IsActive && ERP.Core.Helpers.ExportHelper.CanExportQualityDocument(model))
                    {
                        if (model.Entity.CustomerId.HasValue)
                        {
                            var path = await ExportQualityDocument(model, DbContext);
                            if (!string.IsNullOrWhiteSpace(path))
                            {
                                DynaConnectivityHelper.Request(DbContext, AuthenticationHelper.CurrentUser.Id, "DPY#SendQualityDocument", productTransaction.Id, path);
                            }
                        }
                    }
                    

                    // The condition reduces to: send unless tray assembly is active and the
                    // setting to send on save is off.
                    if (!ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly || (ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly && AppSettings.GetValue<bool>("TrayAssembly.ShouldSendTrayAssemblyDocumentsOnSave")))
                    {
                        await ERP.Core.Helpers.TrayAssemblyHelper.SendAndNotifyError(productTransaction.Id, false);
                    }

                    // Transfers go to DelmaManager and GirelliManager only for documents with no
                    // supplier, a holder deposit, and editing state captured before the save; each
                    // is tried only if its connection check passes.
                    if ((productTransaction.SupplierId.IsNullOrZero() && !productTransaction.HolderDepositId.IsNullOrZero()) && isStateIdEditing)
                    {
                        if (DelmaManager.CanConnectToDelma())
                        {
                            await DelmaManager.TrySendTransferToDelma(productTransaction.Id);
                        }
                        if (GirelliManager.CanConnectToGirelli())
                        {
                            await GirelliManager.TrySendTransferToGirelli(productTransaction.Id);
                        }
                    }

                    await ArxivarSync(model, this.DbContext);

                    // Any exception from DecaLawSync is caught and ignored, so the alarm-stock
                    // steps and the remaining transactions still run.
                    try
                    {
                        await DecaLawSync(model, this.DbContext);
                    }
                    catch (Exception) { }



                    if (AlarmStockHelper.ShouldReorderWhenUnderAlarmStockAfterTripOrTransactionSave)
                    {
                        // Only the live rows of the reloaded transaction are checked against alarm
                        // stock, using that transaction's deposit.
                        await AlarmStockHelper.CheckAndCreateProductionRequirement(model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted).ToList(), DbContext, model.Entity.DepositId);
                    }
                    if (AlarmStockHelper.ShouldSendAlarmStockNotification)
                    {
                        await AlarmStockHelper.CheckAndSendAlarmStockNotification(model.Entity.Id, model.TransactionTypeModel.Entity, DbContext, model.Entity.DepositId);
                    }
                }
                await interfacesLoader.CloseAsync();
                return true;


            }
            return false;
        }

        /// <summary>
        /// The caller must ensure TripId has a value, because .Value is read directly. The trip is
        /// loaded and saved through a separate context, and First throws if the trip no longer
        /// exists.
        /// </summary>
        public async Task UpdateTripCostSave()
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            var costs = await TripCostsHelper.GetCosts(Model.Entity.TripId.Value, dbContext);

            var trip = await dbContext.Trips.Where(x => x.Id == Model.Entity.TripId.Value).FirstAsync();
            trip.TransportCost = costs.Transport;
            trip.ExtraCost = costs.Extras;
            await dbContext.SaveChangesAsync();

            // The model's cost fields are cleared after the trip is updated.
            Model.TransportCost = null;
            Model.TransportExtraCost = null;
        }

        private async Task _recalcPalletMovements()
        {
            // AsNoTracking loads the stored copy without attaching it, so the comparison below
            // sets the in-memory edits against the database state rather than against the same
            // tracked objects.
            var dbProductTransaction = DbContext.ProductTransactions.Include(nameof(ProductTransaction.ProductTransactionRows))
                                                                    .Where(x => x.Id == Model.Entity.Id)
                                                                    .AsNoTracking()
                                                                    .First();

            // Asks for a rebuild only when the total UdcNumber of the live rows or the destination
            // differs. Example: in-memory rows 3 and 2 give 5 against a stored total of 4, so the
            // user is prompted; Yes rebuilds through PalletMovementHelper.Build, and No or cancel
            // leaves the movements unchanged.
            if ((Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted).Sum(x => x.UdcNumber) != dbProductTransaction.ProductTransactionRows.Where(x => !x.IsDeleted).Sum(x => x.UdcNumber)) ||
                 (Model.Entity.DestinationId != dbProductTransaction.DestinationId))
            {
                var settings = new MetroDialogSettings
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                    DialogResultOnCancel = MessageDialogResult.Negative
                };
                var dialogResult = await DialogManager.ShowMessageAsync(Window, "",
                    App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransaction.ShouldRecalculatePalletMovement.Label"),
                    MessageDialogStyle.AffirmativeAndNegative, settings);
                if (dialogResult == MessageDialogResult.Affirmative)
                {
                    PalletMovementHelper.Build(Model.Entity.Id, DbContext);
                }
            }
        }

        public override bool CanDelete()
        {
            return base.CanDelete();
        }

        /// <summary>
        /// Checks run in this order: BeforeDelete, later movements (with an error notice), then
        /// strong links (returning without a message here). Any early return skips AfterDelete, and
        /// AfterDelete still runs when the user declines the deletion prompt.
        /// </summary>
        public async override void DeleteCommandAction()
        {
            if (!BeforeDelete())
            {
                return;
            }
            if (ProductTransactionHelpers.HasLaterMovements(Model.Entity.Id))
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text"), NotificationType.Error);
                return;
            }
            if (ProductTransactionHelpers.StrongLinksCheck(Model.Entity.Id))
            {
                return;
            }

            var promptDeletionDialog = await DialogsManager.PromptDeletionDialog(Window);

            if (promptDeletionDialog)
            {

                // A false result from the requirement cleanup stops the deletion after the user
                // has already confirmed it, and AfterDelete is skipped.
                var check = await AlarmStockHelper.CheckAndDeleteMultipleRequirements(DbContext,
                    Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted).ToList(), Window);
                if (!check)
                {
                    return;
                }

                var settings = new MetroDialogSettings
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };
                // Delivery links are removed from trip rows before Delete, and only when the
                // setting is on and matching trip rows exist.
                var canRemoveDeliveryFromTripRow = await CanRemoveDeliveryFromTripRow(DbContext);
                if (canRemoveDeliveryFromTripRow)
                {
                    await RemoveDeliveryFromTripRow(settings, DbContext);
                }
                
                Delete();
                Window.Close();
            }

            AfterDelete();
        }

        /// <summary>
        /// Returns false whenever the setting is off, without querying.
        /// </summary>
        public async Task<bool> CanRemoveDeliveryFromTripRow(ErpDatabaseContainer dbContext)
        {
            if (!AppSettings.GetValue<bool>("DepositInformations.OutboundsCanRemoveDeliveryFromTrips"))
            {
                return false;
            }

            // Rows without a delivery contribute 0, so they match only a live trip row whose
            // DeliveryId is 0.
            var deliveryIds = Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted).Select(x => x.DeliveryId.GetValueOrDefault(0)).ToList();
            var hasTripRows = await dbContext.TripRows.AnyAsync(x => deliveryIds.Contains(x.DeliveryId) && !x.IsDeleted);
            return hasTripRows;
        }
        #endregion
    }
}
