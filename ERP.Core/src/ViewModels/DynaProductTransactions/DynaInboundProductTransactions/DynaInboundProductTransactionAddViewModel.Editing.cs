/*
 * Adds an inbound product transaction and handles its editing. The code works out each row's net
 * amount through cascading row and document discounts, and keeps command availability and
 * date-picker properties refreshed. SaveAsync goes through Model.Save on the shared DbContext.
 * After that it locks the model if the entity was detached, opens the children window on the first
 * save, sends colour rows to InkMaker, exports labels behind a progress dialog and notifies
 * purchase-request applicants. Pallet movements and suspension reuse that DbContext and gate on
 * CanSave. Dispose releases the lock.
 */
using DynaConnect;
using DynaConnect.InkMaker;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PalletMovements;
using ERP.Core.UserControls.ProductTransactionChildren;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.PalletMovements;
using ERP.Core.ViewModels.Suppliers;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Components.Notification;
using ERP.Domain.ComboBoxItems;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions
{
    public partial class DynaInboundProductTransactionAddViewModel : BaseAddViewModel<DynaInboundProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Returns the row's net amount rounded to two decimals, or zero when quantity or unit
        /// value is null or zero. Each discount is a percentage applied to the running total, so
        /// discounts compound rather than add. Example: 10 × 5 = 50; row Discount1 10 gives 45; row
        /// Discount2 20 gives 36; document Discount1 10 gives 32.4; a null document Discount2 is
        /// skipped, so the result is 32.4.
        /// </summary>
        public decimal RowAmount(ProductTransactionRow productTransactionRow)
        {
            // Discounts are stored as percentages, so dividing by 100 gives the value of one
            // percent of the current amount.
            int DISCOUNT_MATHEMATICAL_FACTOR = 100;
            if (productTransactionRow.InvoiceQuantity.IsNullOrZero() || productTransactionRow.InvoiceValuePerUnit.IsNullOrZero())
            {
                return decimal.Zero;
            }

            decimal? baseRowAmount = productTransactionRow.InvoiceQuantity * productTransactionRow.InvoiceValuePerUnit;
            decimal? totalRowAmount = baseRowAmount;

            if (!productTransactionRow.Discount1.IsNullOrZero())
            {
                var discountPercentageValue = baseRowAmount / DISCOUNT_MATHEMATICAL_FACTOR;
                var discountValue = discountPercentageValue * productTransactionRow.Discount1;
                totalRowAmount = baseRowAmount - discountValue;
            }

            if (!productTransactionRow.Discount2.IsNullOrZero())
            {
                // Works on totalRowAmount, which already has Discount1 taken off, not on the base
                // amount.
                var discountPercentageValue = totalRowAmount / DISCOUNT_MATHEMATICAL_FACTOR;
                var discountValue = discountPercentageValue * productTransactionRow.Discount2;
                totalRowAmount = totalRowAmount - discountValue;
            }

            // Document-wide discounts start from the amount left after both row discounts, so they
            // stack on top of them.
            decimal? totalRowAmountWithdocumentWideTransactionDiscounts = totalRowAmount;
            if (!productTransactionRow.ProductTransaction.Discount1.IsNullOrZero())
            {
                var discountPercentageValue = totalRowAmount / DISCOUNT_MATHEMATICAL_FACTOR;
                var discountValue = discountPercentageValue * productTransactionRow.ProductTransaction.Discount1;
                totalRowAmountWithdocumentWideTransactionDiscounts = totalRowAmount - discountValue;
            }

            if (!productTransactionRow.ProductTransaction.Discount2.IsNullOrZero())
            {
                var discountPercentageValue = totalRowAmountWithdocumentWideTransactionDiscounts / DISCOUNT_MATHEMATICAL_FACTOR;
                var discountValue = discountPercentageValue * productTransactionRow.ProductTransaction.Discount2;
                totalRowAmountWithdocumentWideTransactionDiscounts = totalRowAmountWithdocumentWideTransactionDiscounts - discountValue;
            }

            // decimal Math.Round with no mode uses banker's rounding, so 18.225 becomes 18.22.
            totalRowAmountWithdocumentWideTransactionDiscounts = Math.Round(totalRowAmountWithdocumentWideTransactionDiscounts.Value, 2);
            return totalRowAmountWithdocumentWideTransactionDiscounts.Value;

        }
        public DynaInboundProductTransactionAddViewModel(IEditableListViewModel<DynaInboundProductTransactionModel, ProductTransaction> editableListViewModel, DynaInboundProductTransactionModel entityModel) : base(editableListViewModel, entityModel)
        {
            // Loads the date-picker limits for the model and passes Notify as the callback, so the
            // bound date properties and the suspend command refresh.
            DynaInboundProductTransactionEditViewModel.LoadPickerDates(Model, DbContext, new Action<DynaInboundProductTransactionModel>(Notify));
        }

        /// <summary>
        /// Raises change notifications for the issue-date limits and re-evaluates SuspendCommand,
        /// because CanSuspend depends on CanChangeIssueDate.
        /// </summary>
        public void Notify(DynaInboundProductTransactionModel dynaInboundProductTransactionModel)
        {
            dynaInboundProductTransactionModel.NotifyPropertyChanged("CanChangeIssueDate");
            dynaInboundProductTransactionModel.NotifyPropertyChanged("DocumentMaxDate");
            dynaInboundProductTransactionModel.NotifyPropertyChanged("IssueMinDate");
            dynaInboundProductTransactionModel.NotifyPropertyChanged("IssueMaxDate");
            SuspendCommand.RaiseCanExecuteChanged();
        }
        /// <summary>
        /// Runs on each validation tick. It re-evaluates the four commands whose availability
        /// follows from model validity before the base tick logic runs.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            OpenPalletMovementsCommand.RaiseCanExecuteChanged();
            OpenContainersCommand.RaiseCanExecuteChanged();
            BuildTripCommand.RaiseCanExecuteChanged();
            SuspendCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
        public override void OnAfterWindowLoaded()
        {
            // The rows list is read through its backing field and is only given the window when it
            // already exists.
            if (_inboundProductTransactionRowsInnerEditableListViewModel != null)
            {
                _inboundProductTransactionRowsInnerEditableListViewModel.Window = Window;
            }
            PalletMovementsInnerEditableListViewModel.Window = Window;
            base.OnAfterWindowLoaded();
        }
        /// <summary>
        /// Called when a row window closes. It resynchronises this view with data the row window
        /// may have written through the database.
        /// </summary>
        public void OnRowWindowClose()
        {
            SuspendCommand.RaiseCanExecuteChanged();
            // Reloading overwrites the entity's in-memory scalar values with the stored ones, so
            // currency and exchange rate are re-notified afterwards.
            DbContext.Entry(Model.Entity).Reload();
            NotifyPropertyChanged(nameof(CurrencyId));
            NotifyPropertyChanged(nameof(ExchangeRateValue));
            if (!CustomerDestinationId.IsNullOrZero())
            {
                CustomersDestinationsSearchListViewModel.SetSelectedModel(CustomerDestinationId.GetValueOrDefault());
            }
            if (!Model.Entity.LinkedProductTransactionId.IsNullOrZero() && _linkedProductTransactionsSearchListViewModel != null)
            {
                // The linked transaction is re-selected only when nothing is selected or the
                // selection differs from the reloaded id, which avoids resetting an already
                // matching selection.
                if (LinkedProductTransactionsSearchListViewModel.SelectedModel == null || (LinkedProductTransactionsSearchListViewModel.SelectedModel != null && LinkedProductTransactionsSearchListViewModel.SelectedModel.Entity.Id != Model.Entity.LinkedProductTransactionId.Value))
                {
                    LinkedProductTransactionsSearchListViewModel.SetSelectedModel(Model.Entity.LinkedProductTransactionId.Value);
                }
            }

            // Reloads picker dates synchronously and passes no callback here.
            AsyncHelpers.RunSync(async () => await DynaInboundProductTransactionEditViewModel.LoadPickerDates(Model, DbContext, null));
        }

        /// <summary>
        /// Validates the model and writes CanSaveTransaction only when the result differs from the
        /// stored value.
        /// </summary>
        public override bool CanSave()
        {
            var canSaveTransaction = Model.Validate();
            if (canSaveTransaction != CanSaveTransaction)
            {
                CanSaveTransaction = canSaveTransaction;
            }

            return canSaveTransaction;
        }
        public override async Task<bool> SaveAsync()
        {
            // The state is read before Model.Save, so it reflects whether the entity was untracked
            // before this save.
            bool isEntityInEditState = DbContext.Entry(Model.Entity).State == EntityState.Detached;
            ProductTransaction result = Model.Save(DbContext);
            // A null result from Model.Save means nothing was saved, and the method returns false
            // without any export or notification.
            if (result != null)
            {
                if (isEntityInEditState)
                {
                    Model.Lock();
                }
                // The children-rules window opens only on the first successful save of this view,
                // because IsSaved is set to true further down.
                if (!IsSaved)
                {
                    OpenProductTransactionChildren();
                }

                if (InkMakerManager.IsActive())
                {
                    // Takes the ids of active, non-suspended rows from memory. The database query
                    // below then keeps only those whose product material is of the Color type.
                    var productTransactionRowIds = Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted && !x.IsSuspended).Select(x => x.Id).ToList();
                    var id_ar_notice = DbContext.ProductTransactionRows.Where(x => !x.IsDeleted && productTransactionRowIds.Contains(x.Id) && x.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.Color).Select(x => x.Id).ToList();
                    if (id_ar_notice.Any())
                    {
                        try
                        {
                            // InkMaker write errors are shown as an error notification and not
                            // rethrown, so the save still completes.
                            await InkMakerManager.Write_IN_Table(RecordTypes.Products_To_Make, id_ar_notice);
                        }
                        catch (Exception exc)
                        {
                            NotificationAlertManager.Send("ERROR IN InkMakerManager(001)", exc.Message, NotificationType.Error);
                        }
                    }
                }

                // An indeterminate progress dialog without cancel stays open while the exports and
                // the tray-assembly send run.
                ProgressDialogController loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty, false);
                loader.SetIndeterminate();

                // Collects the output strings of every export. The first one is later attached to
                // applicant notifications.
                var labels = new List<string>();

                labels.AddRange(await ExportRecap(false));
                labels.AddRange(await Export());
                // The transaction-type template is exported only when that type has a PDF template
                // set.
                if (!Model.TransactionTypeModel.Entity.PdfTemplateId.IsNullOrZero())
                {
                    labels.AddRange(await ExportTransactionTypeTemplate());
                }

                if (AppSettings.GetValue<bool>("ManufacturingInformations.ShouldPrintOrderStatusWithInbound"))
                {
                    labels.AddRange(await _exportProductionOrderRows());
                }

                await TrayAssemblyHelper.SendAndNotifyError(Model.Entity.Id);

                await loader.CloseAsync();
                // StartAll runs after the progress dialog has closed.
                labels.StartAll();

                IsSaved = true;

                if (result.ProductTransactionRows.Any(x => !x.IsDeleted && x.PurchaseOrderRowId.HasValue))
                {
                    // A separate context reads purchase order rows and requests. It is disposed
                    // once all notifications have been sent.
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // One notification per active row linked to a purchase order row whose
                        // purchase request has a non-zero applicant user.
                        foreach (var productTransactionRow in result.ProductTransactionRows.Where(x => !x.IsDeleted && x.PurchaseOrderRowId.HasValue))
                        {
                            var purchaseOrderRow = context.PurchaseOrderRows.Where(x => !x.IsDeleted && x.Id == productTransactionRow.PurchaseOrderRowId).FirstOrDefault();
                            if (!purchaseOrderRow.PurchaseRequestId.IsNullOrZero())
                            {
                                var applicantUserId = context.PurchaseRequests.Where(x => x.Id == purchaseOrderRow.PurchaseRequestId).FirstOrDefault().ApplicantUserId;
                                if (!((int?)applicantUserId).IsNullOrZero())
                                {
                                    // The first exported label is attached when any export
                                    // produced output. Otherwise the same message is sent without
                                    // an attachment.
                                    if (labels.Any())
                                    {
                                        Domain.Components.Notification.NotificationManager.SendNotification(SessionHandler.CurrentSession.UserId, applicantUserId, $"{productTransactionRow.Product.Code} - {productTransactionRow.Product.Description1}\nRDA: {purchaseOrderRow.PurchaseReference}", $"{App.Resources.GetByKey("Components.StatusProgress.ProductionOrderRows.StatusProgressRapresentations.InsertedInboundProductTransaction.Ended.StringFormat")}!", attachmentPath: labels.First());
                                    }
                                    else
                                    {
                                        Domain.Components.Notification.NotificationManager.SendNotification(SessionHandler.CurrentSession.UserId, applicantUserId, $"{productTransactionRow.Product.Code} - {productTransactionRow.Product.Description1}\nRDA: {purchaseOrderRow.PurchaseReference}", $"{App.Resources.GetByKey("Components.StatusProgress.ProductionOrderRows.StatusProgressRapresentations.InsertedInboundProductTransaction.Ended.StringFormat")}!", attachmentPath: null);
                                    }
                                }
                            }
                        }
                    }
                }

                return true;
            }

            return false;
        }

        #region Dispose	

        /// <summary>
        /// Base disposal runs first. disposedValue makes the unlock and the search-list disposal
        /// happen only once, and only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Releases the lock that SaveAsync or OpenPalletMovements took on the model.
                    Model.Unlock();

                    if (_authorSuppliersSearchListViewModel != null)
                    {
                        _authorSuppliersSearchListViewModel.Dispose();
                        _authorSuppliersSearchListViewModel = null;
                    }
                }

                disposedValue = true;
            }
        }

        #endregion

        /// <summary>
        /// Opens the children window only when the transaction type defines parent-to-child rules,
        /// passing the allowed child ids.
        /// </summary>
        public void OpenProductTransactionChildren()
        {
            // The context handed to ProductTransactionChildren is disposed when this using block
            // ends, after OpenWindowDialog returns.
            using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                if (ProductTransactionHelpers.HasTransactionTypeChildrenRules(Model.Entity.Id, context, out var rulesParentToAllowedChildIds))
                {
                    Child window = new Child(new ProductTransactionChildren(Model.Entity.Id, rulesParentToAllowedChildIds, context))
                    {
                        ShowMaxRestoreButton = false,
                        WindowStartupLocation = WindowStartupLocation.CenterScreen,
                        WindowState = WindowState.Normal,
                        SizeToContent = SizeToContent.Manual
                    };
                    (window.DataContext as BaseViewModel).Window = window;
                    WindowsManager.OpenWindowDialog(window, this.Window, "Entities.ProductTransactions.ProductTransactionChildren.Label");
                }
            }
        }

        /// <summary>
        /// Pallet movements can be opened only while the model validates.
        /// </summary>
        private bool CanOpenPalletMovements()
        {
            return CanSave();
        }

        private void OpenPalletMovements()
        {
            // The transaction is persisted before the pallet window opens, so movements are
            // attached to a stored entity. A detached entity is added first, and the model is
            // locked after the save.
            bool isEntityInEditState = DbContext.Entry(Model.Entity).State == EntityState.Detached;
            if (isEntityInEditState)
            {
                DbContext.ProductTransactions.Add(Model.Entity);
            }
            DbContext.SaveChanges();
            if (isEntityInEditState)
            {
                Model.Lock();
            }
            PalletMovementsWindowHelper.OpenWindow(Window, Model.Entity, DbContext);
        }

        /// <summary>
        /// Suspension needs the issue date to be changeable, a valid model and at least one row in
        /// the rows list.
        /// </summary>
        private bool CanSuspend()
        {
            if (!Model.CanChangeIssueDate)
            {
                return false;
            }
            return CanSave() && InboundProductTransactionRowsInnerEditableListViewModel.ModelsList.Any();
        }

        /// <summary>
        /// Delegates to the shared static Suspend routine of the edit view model, using this view's
        /// context and window.
        /// </summary>
        public async void Suspend()
        {
            await DynaInboundProductTransactionEditViewModel.Suspend(Model, DbContext, Window);
        }

        /// <summary>
        /// Exposes the document Discount1 as zero when null. Setting it refreshes the rows recap,
        /// because RowAmount applies document discounts to every row.
        /// </summary>
        public decimal Discount1
        {
            get => Model.Entity.Discount1.GetValueOrDefault();
            set
            {
                Model.Entity.Discount1 = value;
                NotifyPropertyChanged("Discount1");
                RefreshProductTransactionRowsRecap();
            }
        }

        /// <summary>
        /// Same as Discount1; Discount2 applies after Discount1 in RowAmount.
        /// </summary>
        public decimal Discount2
        {
            get => Model.Entity.Discount2.GetValueOrDefault();
            set
            {
                Model.Entity.Discount2 = value;
                NotifyPropertyChanged("Discount2");
                RefreshProductTransactionRowsRecap();
            }
        }

        /// <summary>
        /// Raises the RowsRecap notification so bindings re-read the recap.
        /// </summary>
        private void UpdateRowsRecap()
        {
            NotifyPropertyChanged("RowsRecap");
        }

        /// <summary>
        /// Export is always disabled in this view. SaveAsync calls the export methods directly
        /// instead.
        /// </summary>
        public override bool CanExport()
        {
            return false;
        }
    }
}
