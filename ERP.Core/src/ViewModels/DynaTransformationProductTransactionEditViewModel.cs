/*
 * Backs the edit window for a transformation product transaction. It loads the document, with its
 * rows, pallets, product groups and production order links, into the base class's DbContext. It
 * exposes lookup lists and child view models for rows, pallet unloading and supplier search, each
 * built on first read. It keeps the document date inside a range fetched from the database. Saving
 * runs the model save and then price inheritance, tray document sending, export and alarm stock
 * checks. Deleting decides what happens to rows in other documents linked to this document's rows.
 * Static export methods, which need no instance, build label and document PDFs and share one
 * static progress dialog that is closed and reopened around user prompts.
 */
using AlarmStockHelper = ERP.Core.Helpers.AlarmStockHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using DynaConnect;
using DynaConnect.ZEBRA;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductTransactions;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using ZetaLongPaths;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Model wraps the ProductTransaction entity with transformation behaviour. Model and DbContext
    /// come from BaseEditViewModel, and every instance-level load, reload and save goes through
    /// that single context.
    /// </summary>
    public class DynaTransformationProductTransactionEditViewModel : BaseEditViewModel<DynaTransformationProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Static, so all instances and static export paths share one progress dialog. The export
        /// helpers close and reopen it around user prompts.
        /// </summary>
        private static ProgressDialogController _currentLoader;
        /// <summary>
        /// Tracks only this class's own cleanup. The base class keeps its own state, so Dispose can
        /// run the base part on every call while the children are released once.
        /// </summary>
        private bool disposedValue;

        // Commands
        DelegateCommand _openWastesCommand;
        /// <summary>
        /// Built on first use. CanOpenWastes always allows execution, and OnValidationTickElapsed
        /// asks WPF to query it again on every tick.
        /// </summary>
        public DelegateCommand OpenWastesCommand =>
          _openWastesCommand ?? (_openWastesCommand = new DelegateCommand(param => OpenWastes(), param => CanOpenWastes()));

        // Children
        SuppliersSearchListViewModel _suppliersSearchListViewModel;
        /// <summary>
        /// Built on first read from the document's current supplier, so a supplier changed later is
        /// not picked up unless a new list is assigned through the setter, which also raises the
        /// change notification.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // GetValueOrDefault turns a document with no supplier into id 0, so the search
                    // list starts with nothing matching selected.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId.GetValueOrDefault(), Window);
                }
                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
                NotifyPropertyChanged(nameof(SuppliersSearchListViewModel));
            }
        }

        /// <summary>
        /// Shown only for reception tray assembly types when the app is not running in tray
        /// assembly mode.
        /// </summary>
        public bool ShouldSeeAuthorSupplier 
            => Model.TransactionTypeModel.Entity.TrayAssemblyActionType.HasValue &&
              !TrayAssemblyHelper.IsTrayAssembly &&
               Model.TransactionTypeModel.Entity.TrayAssemblyActionType == (int)TrayAssemblyActionType.Reception;


        SuppliersSearchListViewModel _authorSuppliersSearchListViewModel;
        /// <summary>
        /// Unlike the supplier list there is no setter, so this list is fixed to the
        /// AuthorSupplierId held at first read; a null id becomes 0.
        /// </summary>
        public SuppliersSearchListViewModel AuthorSuppliersSearchListViewModel
        {
            get
            {
                if (_authorSuppliersSearchListViewModel == null)
                {
                    _authorSuppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.AuthorSupplierId.GetValueOrDefault(), Window);
                }
                return _authorSuppliersSearchListViewModel;
            }
        }

        // ComboBox Items
        Dictionary<int, string> _userComboItems;
        /// <summary>
        /// Filled once per view model from a UserModel that is disposed right after the query.
        /// Users added or renamed later appear only in a newly built view model. Soft-deleted users
        /// are left out, and the dictionary is keyed by user id for the combo's selected value.
        /// </summary>
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (UserModel m = new UserModel())
                    {
                        var users = m.GetEntities(x => !x.isDeleted, new List<string>() { nameof(User.Role) });
                        // A null username becomes an empty string so the combo shows a blank
                        // entry.
                        _userComboItems = users.Select(x => new { x.Id, Value = x.Username ?? "" }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _userComboItems;
            }
        }

        Dictionary<int, string> _machinesComboItems;
        /// <summary>
        /// Each machine is shown as code and description joined by " - ". For example, code M1 with
        /// description Press shows as "M1 - Press". Soft-deleted machines are excluded and the list
        /// is built once.
        /// </summary>
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (MachineModel m = new MachineModel())
                    {
                        _machinesComboItems = m.GetEntities(x => !x.IsDeleted)
                                               .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                                               .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _machinesComboItems;
            }
        }

        Dictionary<int, string> _depositsComboItems;
        /// <summary>
        /// Built once from the DepositId the document holds at first read. Changing the deposit
        /// afterwards does not refresh the list, because the cached dictionary is returned from
        /// then on.
        /// </summary>
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    _depositsComboItems = ProductTransactionHelpers.GetUserAvailableDeposits(Model.Entity.DepositId, true);
                }
                return _depositsComboItems;
            }
        }

        // Associated Collections
        DynaTransformationProductTransactionRowsInnerEditableListViewModel _transformationProductTransactionRowsInnerEditableListViewModel;
        /// <summary>
        /// The row list shares this view model's DbContext and Model, so row edits and document
        /// edits are tracked and saved together. It is created by the first read of this property,
        /// which can also be triggered by IsView or IsForcedView.
        /// </summary>
        public DynaTransformationProductTransactionRowsInnerEditableListViewModel TransformationProductTransactionRowsInnerEditableListViewModel
        {
            get
            {
                if (_transformationProductTransactionRowsInnerEditableListViewModel == null)
                {
                    // OnRowWindowClose is handed in as the callback that refreshes the document
                    // when a row window closes. The user's product groups go along so the rows can
                    // apply the same group restriction as IsView. The predicate hides soft-deleted
                    // rows from the grid without removing them from the entity collection.
                    _transformationProductTransactionRowsInnerEditableListViewModel = new DynaTransformationProductTransactionRowsInnerEditableListViewModel(Model.Entity.ProductTransactionRows, DbContext, Model, OnRowWindowClose, _userProductGroups)
                    {
                        Predicate = x => !x.IsDeleted
                    };
                }
                return _transformationProductTransactionRowsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Runs when a row edit window closes. In order, it reloads the document entity, refreshes
        /// the pallet counter binding, then waits for the new date range. Reading
        /// TransformationProductTransactionPalletUnloadViewModel here creates that child if nothing
        /// has built it yet.
        /// </summary>
        public void OnRowWindowClose()
        {
            // Discards in-memory values of the document so the totals written by the row window
            // are seen.
            DbContext.Entry(Model.Entity).Reload(); // Cannot call with await

            // Invoke runs the notification on the application's UI dispatcher and waits for it, so
            // the counter binding updates the same way whichever thread raised the callback.
            System.Windows.Application.Current.Dispatcher.Invoke(() => {
                TransformationProductTransactionPalletUnloadViewModel.NotifyPropertyChanged(nameof(TransformationProductTransactionPalletUnloadViewModel.CounterRowPallet));
            });
            // Blocks the calling thread until the date range is reloaded, because this callback is
            // synchronous.
            AsyncHelpers.RunSync(async () => await LoadPickerDates());
        }

        /// <summary>
        /// Set only by LoadPickerDates. It stays false until the first range query returns, so the
        /// date picker starts out locked.
        /// </summary>
        private bool _canChangeDate;
        public bool CanChangeDate
        {
            get
            {
                return _canChangeDate;
            }
        }

        /// <summary>
        /// Lower bound for DocumentDate. It holds DateTime.MinValue until a query returns a lower
        /// bound, and a later query without one keeps the earlier value.
        /// </summary>
        private DateTime _minDate;
        public DateTime MinDate
        {
            get
            {
                return _minDate;
            }
        }

        /// <summary>
        /// Upper bound for DocumentDate. Once date editing is allowed, it is always set, either
        /// from the query or to today's date.
        /// </summary>
        private DateTime _maxDate;
        public DateTime MaxDate
        {
            get
            {
                return _maxDate;
            }
        }


        /// <summary>
        /// Checked in order: forced view, opened in view mode, product group restriction, then the
        /// blocked check. The first rule that matches decides. For example, with user groups [3, 5]
        /// and a row whose product is in group 7, the document is read-only. Reading this property
        /// builds the row list if it does not exist yet.
        /// </summary>
        public bool IsView
        {
            get
            {
                if (IsForcedView)
                {
                    return true;
                }

                // Read-only if any row holds a product outside the user's product groups. An empty
                // or null group list means no restriction.
                if (IsOpenedInView ||
                    (_userProductGroups != null &&
                    _userProductGroups.Any() &&
                    TransformationProductTransactionRowsInnerEditableListViewModel
                        .ModelsList.Any(x => !_userProductGroups.Contains(x.Product.ProductGroupId))))
                {
                    // Opened in view mode and the group restriction share one branch, so either
                    // one makes the document read-only before the blocked check is reached.
                    return true;
                }

                // A blocked document always opens read-only, even when the user owns all rows.
                return DynaTransformationProductTransactionModel.IsBlocked(Model.Entity.Id);
            }
        }

        private bool _isForcedView;
        /// <summary>
        /// The value is pushed into the row list so its editing follows the document, and IsView is
        /// announced because it depends on this flag.
        /// </summary>
        public bool IsForcedView
        {
            get
            {
                return _isForcedView;
            }
            set
            {
                _isForcedView = value;
                TransformationProductTransactionRowsInnerEditableListViewModel.IsForcedView = value;
                NotifyPropertyChanged("IsView");
            }
        }

        /// <summary>
        /// Product group ids the user may edit; null or empty means no restriction. Set once in the
        /// constructor and shared with the row list when that list is created.
        /// </summary>
        List<int> _userProductGroups;
        private TransformationProductTransactionPalletUnloadViewModel _transformationProductTransactionPalletUnloadViewModel;
        /// <summary>
        /// Built on first read with the Model, the row reload method and a save callback, so a
        /// pallet unload can refresh the rows and dates and then persist the document.
        /// </summary>
        public TransformationProductTransactionPalletUnloadViewModel TransformationProductTransactionPalletUnloadViewModel
        {
            get
            {
                if (_transformationProductTransactionPalletUnloadViewModel == null)
                {
                    // Runs after a pallet unload. It saves only when validation passes. The
                    // "#######" placeholder document number is replaced only when the setting is
                    // on.
                    _transformationProductTransactionPalletUnloadViewModel = new TransformationProductTransactionPalletUnloadViewModel(Model, loadPickerDates, () =>
                    { 
                        // CanSave runs base validation and also updates CanSaveTransaction, so the
                        // save button state follows what this callback sees.
                        if(CanSave())
                        {
                            // The document number is set only while it still holds the "#######"
                            // placeholder, so an already numbered document keeps its number on
                            // later unloads.
                            if (Model.Entity.DocumentNumber == "#######")
                            {
                                var shouldSetTransformationDocumentNumberAfterFirstRowIsAdded = AppSettings.GetValue<bool>("DepositInformations.SetTransformationDocumentNumberAfterFirstRowIsAdded");
                                if (shouldSetTransformationDocumentNumberAfterFirstRowIsAdded)
                                {
                                    Model.SetDocumentNumber();
                                }
                            }
                            // Saves straight through DbContext, not through SaveAsync. Price
                            // inheritance, tray sending, export and alarm stock checks do not run
                            // after an unload save.
                            DbContext.SaveChanges();
                        }
                    });
                }
                return _transformationProductTransactionPalletUnloadViewModel;
            }
        }

        /// <summary>
        /// Reloads in this order: the document, then its row collection, then the changed row. The
        /// row must already be in the collection, or First() throws.
        /// </summary>
        private System.Threading.Tasks.Task loadPickerDates(int productTransactionRowId)
        {
            DbContext.Entry(Model.Entity).Reload();
            DbContext.Entry(Model.Entity).Collection(x => x.ProductTransactionRows).Load();
            DbContext.Entry(Model.Entity.ProductTransactionRows.Where(x => x.Id == productTransactionRowId).First()).Reload();

            // Nulling ModelsList makes the row list rebuild from the reloaded entities instead of
            // keeping stale row models.
            TransformationProductTransactionRowsInnerEditableListViewModel.ModelsList = null;
            TransformationProductTransactionRowsInnerEditableListViewModel.NotifyPropertyChanged(nameof(TransformationProductTransactionRowsInnerEditableListViewModel.ModelsList));
            // HasRows is announced because a reload can turn an empty document into one with rows,
            // and bindings on the model would otherwise keep the old answer.
            Model.NotifyPropertyChanged(nameof(DynaTransformationProductTransactionModel.HasRows));
            // Returns the range task so the pallet unload child can await the new bounds before it
            // continues.
            return LoadPickerDates();
        }

        public DateTime DocumentDate
        {
            get
            {
                // Reads straight from the entity, so a reload of Model.Entity is reflected the
                // next time the binding reads this property.
                return Model.Entity.DocumentDate;
            }
            set
            {
                // An out-of-range date is dropped without a message, but the change notification
                // still fires so the bound picker snaps back to the stored date.
                if (MinDate <= value && MaxDate >= value) { 
                    // Both ends are inclusive: with a range of 1 Mar to 10 Mar, 10 Mar is stored
                    // and 11 Mar is dropped. The comparison includes the time part, so against a
                    // MaxDate of today at midnight, a value later on the same day falls outside.
                    Model.Entity.DocumentDate = value;
                }
                NotifyPropertyChanged(nameof(DocumentDate));
            }
        }

        /// <summary>
        /// The base constructor runs first and supplies the DbContext that the model load below
        /// uses. userProductGroups is optional, and null means the user is not limited by product
        /// group.
        /// </summary>
        public DynaTransformationProductTransactionEditViewModel(IEditableListViewModel<DynaTransformationProductTransactionModel, ProductTransaction> editableListViewModel, int transformationProductTransactionId, List<int> userProductGroups = null)
            : base(editableListViewModel, transformationProductTransactionId)
        {
            // The include paths eager-load everything the view reads from rows: production order
            // rows with their order, each row's parent document with its rows, row pallets with
            // their pallet and parent row, and each product with its product group. IsView and the
            // row list then work without extra queries per row. "HolderDeposit" is given as a
            // literal path.
            Model = new DynaTransformationProductTransactionModel(transformationProductTransactionId, DbContext, new List<string>() { nameof(ProductTransaction.TransactionType), nameof(ProductTransaction.Customer), nameof(ProductTransaction.Deposit), nameof(ProductTransaction.Supplier), nameof(ProductTransaction.Machine), "HolderDeposit", $"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.ProductionOrderRow)}.{nameof(ProductionOrderRow.Order)}", $"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.ProductTransactionRows)}", $"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.ProductTransactionRowPallets)}.{nameof(ProductTransactionRowPallet.Pallet)}", $"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.ProductTransactionRowPallets)}.{nameof(ProductTransactionRowPallet.ProductTransactionRow)}", $"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.Product)}.{nameof(Product.ProductGroup)}" });
            // Assigned before InitializeViewModel, so anything that builds the row list from then
            // on passes the user's groups along.
            _userProductGroups = userProductGroups;
            InitializeViewModel();
            // Not awaited. The picker bounds arrive through property notifications after the
            // constructor returns.
            LoadPickerDates();
        }

        /// <summary>
        /// Asks the database for the dates this document may take within the transformation
        /// treatment, then stores the bounds and raises their change notifications. The
        /// constructor, row window close and pallet unload all call it.
        /// </summary>
        public async System.Threading.Tasks.Task LoadPickerDates()
        {
            // Uses its own short-lived context, so the range query does not see unsaved changes in
            // DbContext.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The query is keyed by the document id and the transformation treatment id, so
                // the range depends on the saved state of this document.
                var res = await dbContext.GetProductTransactionAvailableDateRangeAsync(Model.Entity.Id, DynaTransactionTypeModel.TransformationTreatmentId);

                // Date editing is allowed when either bound exists. With no bounds, MinDate and
                // MaxDate keep whatever they held before (DateTime.MinValue on first load).
                this._canChangeDate = res.MinDate.HasValue || res.MaxDate.HasValue;

                if (this._canChangeDate)
                {
                    if (res.MinDate.HasValue)
                    {
                        _minDate = res.MinDate.Value;
                    }

                    // A missing upper bound means today. For example, MinDate = 1 Mar and no
                    // MaxDate gives an allowed range of 1 Mar to today. A missing lower bound
                    // leaves _minDate unchanged.
                    if (res.MaxDate.HasValue)
                    {
                        _maxDate = res.MaxDate.Value;
                    }
                    else
                    {
                        _maxDate = System.DateTime.Today;
                    }
                }

                // All three notifications are raised even when nothing changed, so the picker
                // re-reads its bounds and its locked state after every reload.
                NotifyPropertyChanged(nameof(CanChangeDate));
                NotifyPropertyChanged(nameof(MinDate));
                NotifyPropertyChanged(nameof(MaxDate));
            }
        }

        /// <summary>
        /// Called once the window exists. Both children were created earlier, before Window could
        /// be handed to them, so it is passed in here.
        /// </summary>
        public override void OnAfterWindowLoaded()
        {
            // Assumes both child view models were created by bindings before the window loaded;
            // otherwise this throws.
            _transformationProductTransactionPalletUnloadViewModel.Window = Window;
            _transformationProductTransactionRowsInnerEditableListViewModel.Window = Window;
            // The base step runs after the children have the window, so any base logic that
            // reaches the children finds them ready.
            base.OnAfterWindowLoaded();
        }

        /// <summary>
        /// Runs on each validation tick. Raising CanExecuteChanged makes WPF query CanOpenWastes
        /// again, then base validation continues.
        /// </summary>
        public override System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            OpenWastesCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        private bool _canSaveTransaction;
        /// <summary>
        /// Declared with new, so it hides the base class member of the same name. Code holding a
        /// BaseEditViewModel reference reaches the base member, not this one.
        /// </summary>
        public new bool CanSaveTransaction
        {
            get
            {
                // In view mode this reports true regardless of validation.
                if (this.IsView) return true;
                return this._canSaveTransaction;
            }
            set
            {
                this._canSaveTransaction = value;
                NotifyPropertyChanged(nameof(CanSaveTransaction));
            }
        }
        /// <summary>
        /// Base validation decides the result. This override only mirrors it into
        /// CanSaveTransaction. The comparison reads the property getter, which reports true in view
        /// mode, not the stored field.
        /// </summary>
        public override bool CanSave()
        {
            var canSave = base.CanSave();
            // Writes the property only on change, so CanSave polling does not raise a notification
            // every time.
            if (canSave != this.CanSaveTransaction)
            {
                this.CanSaveTransaction = canSave;
            }
            return canSave;
        }
        /// <summary>
        /// Steps after a successful Model.Save are, in order: price inheritance, tray document
        /// sending, export, then alarm stock checks. A null result from Save skips them all and
        /// returns false.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> SaveAsync()
        {
            // Model.Save writes through DbContext and returns null when the save does not go
            // through, which is the only failure this method reports.
            var res = Model.Save(DbContext);
            if (res != null)
            {
                // Runs only after a successful save, and is awaited before sending so any prices
                // it copies are in the data that is sent and exported.
                await TransformationProductTransactionHelpers.TryInheritTransferPrices(Model.Entity, Window, DbContext);

                // Sending is skipped only for tray assembly when its send-on-save setting is off.
                if (!TrayAssemblyHelper.IsTrayAssembly || (TrayAssemblyHelper.IsTrayAssembly && AppSettings.GetValue<bool>("TrayAssembly.ShouldSendTrayAssemblyDocumentsOnSave")))
                    // Cannot be moved, because TrayAssemblyDocumentSender uses UI with await MetroWindow.ShowMessageAsync, and if Save occurs in Saveasnc, it results
                    // in deadlock.
                    await Core.Helpers.TrayAssemblyHelper.SendAndNotifyError(Model.Entity.Id);

                // Export goes through TryExport, which catches and reports every failure, so a
                // failed export still leaves this method returning true.
                await Export();

                // Only non-deleted rows count toward alarm stock requirements.
                if (AlarmStockHelper.ShouldReorderWhenUnderAlarmStockAfterTripOrTransactionSave)
                    await AlarmStockHelper.CheckAndCreateProductionRequirement(Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted).ToList(), DbContext, Model.Entity.DepositId);

                // The notification check gets the document id, its transaction type and its
                // deposit, and runs after the requirement check when both settings are on.
                if (AlarmStockHelper.ShouldSendAlarmStockNotification)
                    await AlarmStockHelper.CheckAndSendAlarmStockNotification(Model.Entity.Id, Model.TransactionTypeModel.Entity, DbContext, Model.Entity.DepositId);

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A document whose rows were already followed by later movements cannot be deleted, even
        /// when base permissions allow it.
        /// </summary>
        public override bool CanDelete()
        {
            return base.CanDelete() && !ProductTransactionHelpers.HasLaterMovements(Model.Entity.Id);
        }
        /// <summary>
        /// The delete runs in this order: strong links abort it; BeforeDelete and the alarm
        /// requirement check can cancel it; linked rows are handled; then the document is deleted.
        /// AfterDelete runs even when the user declines the prompt.
        /// </summary>
        public override async void DeleteCommandAction()
        {
            // Each check can stop the delete before the user is asked anything. An early return
            // here, at BeforeDelete or at the requirement check skips AfterDelete.
            if (ProductTransactionHelpers.StrongLinksCheck(Model.Entity.Id)) return;
            if (!BeforeDelete()) { return; } // Usually the application closes automatically if delete fails

            // The prompt gets this window as owner. A negative answer skips all row handling and
            // the delete, and goes straight to AfterDelete.
            var deleteConfirm = await DialogsManager.PromptDeletionDialog(Window);

            if (deleteConfirm)
            {
                // Requirement cleanup comes before any linked row changes, so a refusal here
                // leaves everything untouched.
                var result = await AlarmStockHelper.CheckAndDeleteMultipleRequirements(DbContext, Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted).ToList(), this.Window);
                if (!result)
                {
                    return;
                }

                // Check for linked product transaction rows
                var productTransactionRowsIds = DbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == Model.Entity.Id && !x.IsDeleted).ToList().Select(x => x.Id).ToList();

                // Finds live rows in other documents whose link points at one of this document's
                // live rows. The includes bring each found row's document with its rows and type,
                // which DeleteLinkedRows needs, and the source row's document for the message
                // text.
                var linkedProductTransactionRows = DbContext.ProductTransactionRows
                    .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransactionRow.ProductTransaction.ProductTransactionRows)}")
                    .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransactionRow.ProductTransaction.TransactionType)}")
                    .Include($"{nameof(ProductTransactionRow.LinkedProductTransactionRow)}.{nameof(ProductTransactionRow.LinkedProductTransactionRow.ProductTransaction)}")
                    .Where(x => x.LinkedProductTransactionRowId != null && !x.IsDeleted && productTransactionRowsIds.Contains(x.LinkedProductTransactionRowId.Value))
                    .ToList();


                // The ids above come from a query, not from the in-memory collection, so only rows
                // already saved as live take part in the linked row search.
                var rowsWithLaterMovements = new List<ProductTransactionRow>();

                // Iterates over a copy because matching rows are removed from the source list
                // inside the loop.
                foreach (var linkedProductTransactionRow in linkedProductTransactionRows.ToList())
                {
                    // A linked row that has moved on cannot be deleted with this document, so it
                    // moves to the unlink-only list and is left out of the prompt.
                    var hasLaterMovements = ProductTransactionRowHelpers.HasLaterMovements(linkedProductTransactionRow.Id);
                    if (hasLaterMovements)
                    {
                        rowsWithLaterMovements.Add(linkedProductTransactionRow);
                        linkedProductTransactionRows.Remove(linkedProductTransactionRow);
                    }
                }

                // Linked rows that already have later movements are never deleted. They are only
                // unlinked, without asking the user.
                if (rowsWithLaterMovements.Any())
                {
                    // Unlinking here goes through the helper with DbContext and happens before the
                    // user is asked about the remaining rows.
                    ProductTransactionHelpers.RemoveLinkedRowsReference(rowsWithLaterMovements, DbContext);
                    rowsWithLaterMovements = null;
                }


                // If any, ask whether to Delete or Desync associated rows
                if (linkedProductTransactionRows.Any())
                {
                    // The resource text is the message header. Each linked row then adds one line
                    // below it.
                    var resultMessage = App.Resources.GetByKey("Entities.ProductTransaction.Properties.LinkedRowsFoundBody.Label");

                    foreach (var linkedRow in linkedProductTransactionRows.OrderBy(x => x.LinkedProductTransactionRow.RowNumber))
                    {
                        // Each line reads "source.row --> linked.row", with row numbers padded to
                        // two digits, e.g. "A12.03 --> B40.07".
                        resultMessage += $"\r\n{linkedRow.LinkedProductTransactionRow.ProductTransaction.DocumentNumber}.{linkedRow.LinkedProductTransactionRow.RowNumber.ToString("00")} --> {linkedRow.ProductTransaction.DocumentNumber}.{linkedRow.RowNumber.ToString("00")}";
                    }

                    // Closing the dialog counts as No, so cancelling unlinks the rows rather than
                    // deleting them.
                    var settings = new MetroDialogSettings { AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"), NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"), DialogResultOnCancel = MessageDialogResult.Negative };

                    // The dialog is owned by this window and awaited, so the delete continues only
                    // after the user chooses.
                    var dialogResult = await DialogManager.ShowMessageAsync(
                        Window,
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.LinkedRowsFound.Label"),
                        resultMessage,
                        style: MessageDialogStyle.AffirmativeAndNegative, settings);

                    // Yes deletes the linked rows, or their whole documents when nothing else is
                    // left. No or cancel keeps them and only clears their link.
                    if (dialogResult == MessageDialogResult.Affirmative)
                    {
                        DeleteLinkedRows(linkedProductTransactionRows);
                    }
                    else
                    {
                        RemoveLinkedRowsReference(linkedProductTransactionRows);
                    }
                }


                // Runs after the linked rows have been handled, whichever path was taken, and the
                // window is closed right after.
                Delete();



                Window.Close();
            }

            AfterDelete();
        }

        /// <summary>
        /// Relies on the includes loaded in DeleteCommandAction: each row's document with its rows
        /// and its transaction type. For example, a linked document with live rows 1 and 2, where
        /// row 2 is linked, loses only row 2. If row 2 were its only live row, the whole document
        /// would be deleted through its model.
        /// </summary>
        public void DeleteLinkedRows(List<ProductTransactionRow> linkedProductTransactionRows)
        {
            foreach (var linkedProductransactionRow in linkedProductTransactionRows)
            {
                // If the linked document has other live rows, only the linked row is deleted. If
                // it was the last row, the whole document is deleted. Treatments other than
                // inbound, outbound and transformation are left as they are.
                if (linkedProductransactionRow.ProductTransaction.ProductTransactionRows.Any(x => x.Id != linkedProductransactionRow.Id && !x.IsDeleted)) // Then only this linked PTRow is deleted
                {

                    // Each treatment has its own row model type, so the delete is carried out by
                    // the model matching the kind of document the row belongs to.
                    if (linkedProductransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                    {
                        var row = new DynaInboundProductTransactionRowModel(linkedProductransactionRow);
                        row.Delete(DbContext);
                    }
                    else if (linkedProductransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
                    {
                        var row = new DynaOutboundProductTransactionRowModel(linkedProductransactionRow);
                        row.Delete(DbContext);
                    }
                    else if (linkedProductransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId)
                    {
                        var row = new DynaTransformationProductTransactionRowModel(linkedProductransactionRow);
                        row.Delete(DbContext);
                    }
                }
                else
                {
                    // Deleting through the document model, rather than the row model, removes the
                    // document together with its last row.
                    if (linkedProductransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                    {
                        var model = new DynaInboundProductTransactionModel(linkedProductransactionRow.ProductTransaction);
                        model.Delete(DbContext);
                    }
                    else if (linkedProductransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
                    {
                        var model = new DynaOutboundProductTransactionModel(linkedProductransactionRow.ProductTransaction);
                        model.Delete(DbContext);
                    }
                    else if (linkedProductransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId)
                    {
                        var model = new DynaTransformationProductTransactionModel(linkedProductransactionRow.ProductTransaction);
                        model.Delete(DbContext);
                    }
                }
            }
        }

        /// <summary>
        /// Only clears the foreign key on tracked entities. Nothing is written until DbContext is
        /// saved.
        /// </summary>
        public void RemoveLinkedRowsReference(List<ProductTransactionRow> linkedProductTransactionRows)
        {
            foreach (var linkedRow in linkedProductTransactionRows)
            {
                // Only the link is cleared. The row, its quantities and its document stay as they
                // are.
                linkedRow.LinkedProductTransactionRowId = null;
            }
        }

        /// <summary>
        /// Export is always offered for this document type.
        /// </summary>
        public override bool CanExport()
        {
            return true;
        }
        /// <summary>
        /// Goes through the retry path with a starting count of 0, so failures are reported and
        /// never reach the caller.
        /// </summary>
        public override async System.Threading.Tasks.Task Export()
        {
            await TryExport(Model, DbContext, Window);
        }

        /// <summary>
        /// Entry point with no attempt count, used by Export and by callers outside this class.
        /// </summary>
        public static async System.Threading.Tasks.Task TryExport(DynaTransformationProductTransactionModel model, ErpDatabaseContainer sourceDbContext, MetroWindow window)
        {
            await TryExport(model, sourceDbContext, window, 0);

        }

        /// <summary>
        /// Retries recursively while attempts &lt; 3, so with a starting value of 0 there are up to
        /// 4 tries. Every failure, including the last, shows an error notification and nothing is
        /// rethrown.
        /// </summary>
        public static async System.Threading.Tasks.Task TryExport(DynaTransformationProductTransactionModel model, ErpDatabaseContainer sourceDbContext, MetroWindow window, int attempts)
        {
            try
            {
                // Each try runs the full export again, opening a new progress dialog and
                // regenerating every file. Files from a failed try are not opened, because opening
                // happens only when a whole export succeeds.
                await Export(model, sourceDbContext, window);
            }
            catch (Exception)
            {
                NotificationAlert.NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Default.Properties.Error.Label"), App.Resources.GetByKey("Default.Messages.ExportCancelled.Snackbar"), NotificationType.Error);

                // For example, failures at attempts 0, 1, 2 and 3 give four notifications. The
                // last one does not retry because 3 is not less than 3.
                if (attempts < 3)
                {
                    await TryExport(model, sourceDbContext, window, attempts + 1);
                }
            }

        }

        /// <summary>
        /// The generated files are collected in this order: new pallet labels, the transaction type
        /// template, split pallet labels, the customised label, then the transformation document.
        /// All are opened at the end.
        /// </summary>
        public static async System.Threading.Tasks.Task Export(DynaTransformationProductTransactionModel model, ErpDatabaseContainer sourceDbContext, MetroWindow window)
        {
            // Title and message are empty, so the dialog only shows an indeterminate bar. The
            // controller is kept in the static field because _export closes and reopens it during
            // its prompts.
            var progressTask = DialogManager.ShowProgressAsync(window, string.Empty, string.Empty);
            _currentLoader = await progressTask;
            _currentLoader.SetIndeterminate();
            try
            {
                List<string> generatedFilesPath = new List<string>();

                // New pallet labels come first. This step may close the progress dialog for a
                // prompt and open a new one, which replaces _currentLoader.
                generatedFilesPath.AddRange(await _export(model, window));
                // The type template is exported only when PdfTemplateId is set and not zero.
                if (!model.TransactionTypeModel.Entity.PdfTemplateId.IsNullOrZero())
                    generatedFilesPath.AddRange(await _exportTransactionTypeTemplate(model, sourceDbContext));
                // Split pallet labels come from the model's in-memory rows, with pallet state read
                // from a new context.
                var palletFiles = await _exportSplittedPallets(model, window);
                if (palletFiles.Any())
                {
                    generatedFilesPath.AddRange(palletFiles);
                }
            
                // The extra label is produced only for one customised client, and inside that only
                // for one transaction type code.
                if (CustomizedCode.IsVeltatec())
                {
                    var traspasoLabelFiles = await _exportTraspasoLabel(model, sourceDbContext);
                    if (traspasoLabelFiles.Any())
                    {
                        generatedFilesPath.AddRange(traspasoLabelFiles);
                    }
                }

                // The transformation document itself is produced last, from a fresh load of the
                // saved document.
                var transformationProductTransactionFile = await _exportTransformationProductTransaction(model.Entity.Id);
                if (transformationProductTransactionFile.Any())
                {
                    generatedFilesPath.AddRange(transformationProductTransactionFile);
                }

                generatedFilesPath.StartAll();
                // Closes whichever controller _currentLoader holds at this point, which may be the
                // one reopened inside _export.
                await _currentLoader.CloseAsync();
            }
            catch (Exception)
            {
                // The dialog may already be closed, for example while a prompt inside _export was
                // showing, so it is closed only when still open. The exception is rethrown so
                // TryExport can report it and retry.
                if (_currentLoader != null && _currentLoader.IsOpen)
                {
                    await _currentLoader.CloseAsync();
                }
                throw;
            }
        }

        /// <summary>
        /// Exports only the new pallet labels of a saved document, from its own context and model,
        /// with no retry and no exception handling. The static loader is cleared at the end.
        /// </summary>
        public static async System.Threading.Tasks.Task ExportNewLabels(int productTransactionId, MetroWindow window)
        {
            var progressTask = DialogManager.ShowProgressAsync(window, string.Empty, string.Empty);
            _currentLoader = await progressTask;
            _currentLoader.SetIndeterminate();

            List<string> generatedFilesPath = new List<string>();

            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                using (DynaTransformationProductTransactionModel model = new DynaTransformationProductTransactionModel(productTransactionId, dbContext))
                {
                    generatedFilesPath.AddRange(await _export(model, window));
                }
            }

            // Files are opened only when something was produced, so a document with no label rows
            // ends with just the progress dialog closing.
            if (generatedFilesPath.Any())
            {
                generatedFilesPath.StartAll();
            }

            await _currentLoader.CloseAsync();
            _currentLoader = null;
        }

        /// <summary>
        /// Returns PDF paths for new pallet labels. Rows for external printing are diverted into a
        /// confirm-and-log flow, and all other labelled rows are handed to _exportNewPallets.
        /// </summary>
        private static async System.Threading.Tasks.Task<List<string>> _export(DynaTransformationProductTransactionModel model, MetroWindow window)
        {
            List<string> files = new List<string>();
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Labels are produced only for deposits handled by UDC, and only from load-mode
                // rows whose product group needs UDC labels.
                if (model.Deposit.IsUdcHandled)
                {
                    // Collects the rows that get PDF labels or print requests in
                    // _exportNewPallets.
                    var productTransactionRowModelsList = new List<DynaInboundProductTransactionRowModel>();
                    // Pallets sent to external printing. Their printed flags and log entries are
                    // written in this method, not in _exportNewPallets.
                    var externalPrintingLabels = new List<ProductTransactionRowPallet>();


                    // Each load-mode row is reloaded as an inbound row model in the local context
                    // by id, so labels reflect the saved rows and not unsaved edits in the
                    // caller's context.
                    foreach (var productTransactionRowModel in model.DynaTransformationProductTransactionRowModels.Where(x => x.IsModeLoad.Value).Select(x => new DynaInboundProductTransactionRowModel(x.Entity.Id, dbContext))
                        .ToList())
                    {
                      
                        // Rows whose product group is not UDC handled or needs no label are
                        // skipped entirely.
                        if (productTransactionRowModel.ProductGroup.IsUdcHandled && productTransactionRowModel.ProductGroup.IsLabelRequired)
                        {
                            if (productTransactionRowModel.ProductGroup.IsExternalLabelPrinting)
                            {
                                // External-printing rows tied to a production order send their
                                // pallets to the external flow and skip the PDF list.
                                if (productTransactionRowModel.Entity.ProductionOrderRowId != null)
                                {
                                    // The pallets are loaded with their Pallet through this
                                    // context, so the printed flags set later are tracked and
                                    // saved by it.
                                    var currentPallets = dbContext.ProductTransactionRowPallets.Include(x => x.Pallet).Where(x => x.ProductTransactionRowId == productTransactionRowModel.Entity.Id).ToList();
                                    foreach (var pallet in currentPallets)
                                    {
                                        externalPrintingLabels.Add(pallet);
                                    }

                                    continue;
                                }
                            }

                            // External-printing rows without a production order fall through to
                            // here and are printed like ordinary rows.
                            productTransactionRowModelsList.Add(productTransactionRowModel);
                        }
                    }

                    if (externalPrintingLabels.Any())
                    {
                        // The progress dialog is closed first so the confirm prompt can take
                        // input. It is reopened only if the user declines, because the next branch
                        // then does not run.
                        await _currentLoader.CloseAsync();

                        var printExternalLabels = await DialogsManager.PromptConfirmPrintLabels(window);
                        if (!printExternalLabels)
                        {
                            externalPrintingLabels.Clear();
                            var progressTask = DialogManager.ShowProgressAsync(window, string.Empty, string.Empty);
                            _currentLoader = await progressTask;
                            _currentLoader.SetIndeterminate();
                        }

                    }

                    // Empty when there were none or when the user declined, so the format prompt
                    // and log writes run only after a confirmed print.
                    if (externalPrintingLabels.Any())
                    {
                        // The affirmative button reads "Pdf" and the negative button the print
                        // text.
                        MetroDialogSettings pdfSettings = new MetroDialogSettings
                        {
                            AffirmativeButtonText = "Pdf",
                            NegativeButtonText = Core.Properties.Resources.Default_Tooltips_Print_Text
                        };

                        // Query whether Pdf or Print needed
                        var typeTask = DialogManager.ShowMessageAsync(window,
                            Core.Properties.Resources.Entities_BomDetail_Properties_LabelType_Label,
                            string.Empty,
                            MessageDialogStyle.AffirmativeAndNegative,
                            pdfSettings);

                        var result = await typeTask;

                        // Pdf is the affirmative button. Any other answer selects the print path.
                        var dataTransferClass = DrDataTransferClass.ExternalLabelPrintNegative;
                        // Only the two outcomes exist here. Anything other than the affirmative
                        // answer, including closing the dialog, selects the print path.
                        if (result == MessageDialogResult.Affirmative)
                        {
                            dataTransferClass = DrDataTransferClass.ExternalLabelPrintAffirmative;
                        }

                        foreach (var pallet in externalPrintingLabels)
                        {
                            pallet.Pallet.HasBeenPrinted = true;
                            // Log entries are only queued here. The single SaveChanges below
                            // commits them together with the printed flags.
                            SyncDataLog.WriteNoSave(dbContext, dataTransferClass, pallet.PalletId, model.Entity.Id);
                        }


                        // Persists the printed flags and the queued log entries in one call,
                        // before the progress dialog comes back.
                        dbContext.SaveChanges();

                        // Reopens the progress dialog that was closed for the confirm prompt, so
                        // the rest of the export shows progress again.
                        var progressTask = DialogManager.ShowProgressAsync(window, string.Empty, string.Empty);
                        _currentLoader = await progressTask;
                        _currentLoader.SetIndeterminate();
                    }
                    // Called even when no row qualified. It then creates no files and saves
                    // nothing new.
                    files.AddRange(await _exportNewPallets(productTransactionRowModelsList));
                }
            }
            return files;
        }

        /// <summary>
        /// Each row either becomes a print request or a PDF of its pallet labels. All changes are
        /// saved once at the end.
        /// </summary>
        private static async System.Threading.Tasks.Task<List<string>> _exportNewPallets(List<DynaInboundProductTransactionRowModel> productTransactionRowModels)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading is turned on because row models reach navigation properties that
                // this context did not include.
                dbContext.Configuration.LazyLoadingEnabled = true;
                List<string> files = new List<string>();

                foreach (var dynaInboundProductTransactionRowModel in productTransactionRowModels)
                {
                    // When connected and the group can print, a print request replaces the PDF.
                    // Those pallets are not marked printed here.
                    if (BaseHelper.IsConnected && BaseHelper.CanPrintLabel(dynaInboundProductTransactionRowModel.ProductGroup.Code))
                    {
                        // The request is tied to the current user, the row id and the code of the
                        // deposit of the row's document.
                        DynaConnectivityHelper.Request(dbContext, ERP.Core.Helpers.AuthenticationHelper.CurrentUser.Id, "ZEBRA#PrintLabelRow", dynaInboundProductTransactionRowModel.Entity.Id, dynaInboundProductTransactionRowModel.DynaInboundProductTransactionModel.Deposit.Code);
                        NotificationAlert.NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Pallet.Properties.PrintRequested.Label"), string.Empty, NotificationType.Success);
                    }
                    else
                    {
                        PdfExporter<ProductTransactionRowPallet> exporter = new PdfExporter<ProductTransactionRowPallet>();
                        // The PDF data is the row's pallet models, so one file covers all pallets
                        // of the row.
                        exporter.DataSource = dynaInboundProductTransactionRowModel.DynaInboundProductTransactionRowPalletModels;

                        // The template type name depends on the row's production order row and
                        // product. The template is then looked up by that name.
                        string templateName = Core.Components.CustomizedCode.GetProductTransactionRowPalletCustomizedPdfType(dynaInboundProductTransactionRowModel.Entity.ProductionOrderRowId, dynaInboundProductTransactionRowModel.Entity.ProductId);
                        var template = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == templateName);
                        using (var childPdfTemplateModel = new PdfTemplateModel(template))
                        {
                            var file = await Exporter.ExportTask<ProductTransactionRowPallet>(exporter, childPdfTemplateModel, null, null, new Progress<int>());
                            files.Add(file);

                            foreach (var dynaInboundProductTransactionRowPalletModel in dynaInboundProductTransactionRowModel.DynaInboundProductTransactionRowPalletModels)
                            {
                                // Set after the file is written, so a failed export of this row
                                // leaves its pallets unmarked.
                                dynaInboundProductTransactionRowPalletModel.Entity.Pallet.HasBeenPrinted = true;
                            }
                        }

                    }
                }

                await dbContext.SaveChangesAsync();
                return files;
            }
        }

        /// <summary>
        /// Uses the model's in-memory rows, so rows added but not yet loaded into Model.Entity are
        /// not covered.
        /// </summary>
        private async static System.Threading.Tasks.Task<List<string>> _exportSplittedPallets(DynaTransformationProductTransactionModel model, MetroWindow window)
        {
            return await _exportSplittedPallets(model.Entity.ProductTransactionRows.ToList());
        }

        /// <summary>
        /// shouldPrintAll also takes pallets already printed. Pallets that were downloaded or
        /// deleted are always excluded.
        /// </summary>
        private async static System.Threading.Tasks.Task<List<string>> _exportSplittedPallets(List<ProductTransactionRow> productTransactionRows, bool shouldPrintAll = false)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;
                List<string> files = new List<string>();
               
                // Each row is handled on its own: pallets for connected printers become print
                // requests, and the rest go into one PDF per row.
                foreach (var productTransactionRow in productTransactionRows)
                {
                    List<Database.Pallet> newPallets = new List<Database.Pallet>();
                    if(!shouldPrintAll){
                        // Loaded with no tracking, so flags set on these objects would not
                        // persist. The printed flags are set on a fresh tracked query further
                        // down.
                        newPallets = dbContext.Pallets.Where(x => x.InboundProductTransactionRowId == productTransactionRow.Id && !x.HasBeenDownloaded && !x.HasBeenPrinted && !x.IsDeleted).AsNoTracking().ToList();
                    } else{
                        newPallets = dbContext.Pallets.Where(x => x.InboundProductTransactionRowId == productTransactionRow.Id && !x.HasBeenDownloaded && !x.IsDeleted).AsNoTracking().ToList();
                    }


                    if (newPallets.Any())
                    {
                        if (BaseHelper.IsConnected)
                        {
                            // Send print request to DynaTrack
                            foreach (var pallet in newPallets.ToList())
                            {
                                // A pallet whose product group can use a connected printer becomes
                                // a print request and is removed from the list so it is not also
                                // put in the PDF. The loop runs over a copy because the list
                                // shrinks inside it.
                                if (BaseHelper.CanPrintLabel(pallet.Product.ProductGroup.Code))
                                {
                                    DynaConnectivityHelper.Request(dbContext, ERP.Core.Helpers.AuthenticationHelper.CurrentUser.Id, "ZEBRA#PrintLabelSingle", pallet.Id, null);
                                    NotificationAlert.NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Pallet.Properties.PrintRequested.Label"), string.Empty, NotificationType.Success);
                                    newPallets.Remove(pallet);
                                }
                            }
                        }

                        // Checked again because the print requests may have taken every pallet, in
                        // which case no PDF is made for this row.
                        if (newPallets.Any())
                        {
                            // Export labels only for no DynaTrack Connected Printers
                            PdfExporter<ProductTransactionRowPallet> splittedPalletExporter = new PdfExporter<ProductTransactionRowPallet>();

                            List<DynaInboundProductTransactionRowPalletModel> productTransactionRowPalletModels = new List<DynaInboundProductTransactionRowPalletModel>();

                            foreach (var pallet in newPallets)
                            {
                                // Builds a row-pallet wrapper for each pallet in memory only. It
                                // is never added to the context, and only feeds the exporter with
                                // the row id, the pallet and its quantity.
                                var newDynaInboundProductTransactionRowPalletModel = new DynaInboundProductTransactionRowPalletModel(new ProductTransactionRowPallet()
                                {
                                    ProductTransactionRowId = productTransactionRow.Id,
                                    PalletId = pallet.Id,
                                    Pallet = pallet,
                                    Quantity = pallet.Quantity
                                });

                                productTransactionRowPalletModels.Add(newDynaInboundProductTransactionRowPalletModel);
                            }

                            splittedPalletExporter.DataSource = productTransactionRowPalletModels;

                            // The template is chosen per row from its production order row and
                            // product, the same way as for new pallet labels.
                            string templateName = Core.Components.CustomizedCode.GetProductTransactionRowPalletCustomizedPdfType(productTransactionRow.ProductionOrderRowId, productTransactionRow.ProductId);
                            var template = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == templateName);
                            using (var childPdfTemplateModel = new PdfTemplateModel(template))
                            {
                                var file = await Exporter.ExportTask<ProductTransactionRowPallet>(splittedPalletExporter, childPdfTemplateModel, null, null, new Progress<int>());
                                files.Add(file);


                                // Marks every unprinted live pallet of the row, including any sent
                                // as print requests above.
                                foreach (var pallet in dbContext.Pallets.Where(x => x.InboundProductTransactionRowId == productTransactionRow.Id && !x.HasBeenDownloaded && !x.HasBeenPrinted && !x.IsDeleted))
                                {
                                    pallet.HasBeenPrinted = true;
                                }
                            }
                        }
                    }

                }

                await dbContext.SaveChangesAsync();
                return files;
            }
        }

        /// <summary>
        /// Failures are caught here and turned into a snackbar message and an empty list, so this
        /// label never stops the rest of the export.
        /// </summary>
        private static async System.Threading.Tasks.Task<List<string>> _exportTraspasoLabel(DynaTransformationProductTransactionModel model, ErpDatabaseContainer sourceDbContext)
        {
            try
            {
                // Only transaction type code "0C" gets this label. A missing "TraspasoLabel"
                // template yields no file.
                if (model.TransactionTypeModel.Entity.Code == "0C")
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {

                        List<string> files = new List<string>();

                        PdfExporter<ProductTransaction> exporter = new PdfExporter<ProductTransaction>();

                        // The document is read through sourceDbContext with the default includes,
                        // so this label uses the caller's tracked data.
                        exporter.DataSource = new DynaTransformationProductTransactionModel(model.Entity.Id, sourceDbContext, DynaTransformationProductTransactionModel.DefaultIncludes);

                        // The template is found by its name in the caller's context, not by type.
                        var template = sourceDbContext.PdfTemplates.FirstOrDefault(x => x.Name == "TraspasoLabel");
                        if (template == null)
                        {
                            return new List<string>();
                        }
                        var pdftemplate = new PdfTemplateModel(template);
                        var progress = new Progress<int>();

                        // The file is produced with the shared exporter and a progress reporter
                        // that nothing listens to.
                        var file = await Exporter.ExportTask<ProductTransaction>(exporter, pdftemplate, null, null, progress);
                        files.Add(file);

                        return files;
                    }
                }
                else
                {
                    return new List<string>();
                }
            }
            catch (Exception e)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(e.ToString());
                return new List<string>();
            }

        }

        /// <summary>
        /// Exports the PDF template chosen on the transaction type. Failures give a snackbar
        /// message and an empty list instead of an exception.
        /// </summary>
        private static async System.Threading.Tasks.Task<List<string>> _exportTransactionTypeTemplate(DynaTransformationProductTransactionModel model, ErpDatabaseContainer sourceDbContext)
        {
            try
            {
                using (new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {

                    List<string> files = new List<string>();

                    PdfExporter<ProductTransaction> exporter = new PdfExporter<ProductTransaction>();

                    exporter.DataSource = new DynaTransformationProductTransactionModel(model.Entity.Id, sourceDbContext, DynaTransformationProductTransactionModel.DefaultIncludes);

                    // Looked up by the PdfTemplateId on the transaction type. Export only calls
                    // this method when that id is set and not zero.
                    var template = sourceDbContext.PdfTemplates.FirstOrDefault(x => x.Id == model.TransactionTypeModel.Entity.PdfTemplateId);
                    using (var pdftemplate = new PdfTemplateModel(template))
                    {
                        var file = await Exporter.ExportTask<ProductTransaction>(exporter, pdftemplate);
                        files.Add(file);

                        return files;
                    }

                }
            }
            catch (Exception e)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(e.ToString());
                return new List<string>();
            }
        }

        /// <summary>
        /// Builds the transformation document PDF from its own context, so it reflects only saved
        /// data. Unlike the other helpers it catches nothing, so a failure goes back to Export.
        /// </summary>
        public static async System.Threading.Tasks.Task<List<string>> _exportTransformationProductTransaction(int productTransactionId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {

                List<string> files = new List<string>();

                PdfExporter<ProductTransaction> exporter = new PdfExporter<ProductTransaction>();

                // The model is loaded fresh by id with the default includes, independent of the
                // edit view's context.
                exporter.DataSource = new DynaTransformationProductTransactionModel(productTransactionId, dbContext, DynaTransformationProductTransactionModel.DefaultIncludes);

                // The template is chosen by its type name and must not be soft-deleted. The first
                // match is used.
                var template = dbContext.PdfTemplates.Include(nameof(PdfTemplate.TypeIdComboBoxItem)).Where(x => x.TypeIdComboBoxItem.Name == "TransformationProductTransaction" && x.IsDeleted == false).FirstOrDefault();
                // Both the template record and its Body.xml on disk must exist, otherwise no file
                // is produced.
                if (template == null || !ZlpIOHelper.FileExists($"{DynaAssetsManager.GetClientPdfTemplatesPath()}\\TransformationProductTransaction\\Model\\Body.xml"))
                {
                    return new List<string>();
                }

                using (var pdftemplate = new PdfTemplateModel(template))
                {
                    // Returns a one-item list, so Export adds at most one file here.
                    var file = await Exporter.ExportTask<ProductTransaction>(exporter, pdftemplate);
                    files.Add(file);

                    return files;
                }
            }
        }


        /// <summary>
        /// Opening the wastes window is always allowed.
        /// </summary>
        public bool CanOpenWastes()
        {
            return true;
        }

        /// <summary>
        /// Opens a fixed 400 by 200 dialog, centred on screen, with no maximise button. It works on
        /// the same row list and DbContext, so waste edits join this document's pending changes.
        /// </summary>
        public void OpenWastes()
        {
            var wastesWindow = new Child(new DynaTransformationProductTransactionWastes(
              TransformationProductTransactionRowsInnerEditableListViewModel, DbContext))
            { Width = 400, Height = 200 };
            wastesWindow.ShowMaxRestoreButton = false;
            wastesWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            wastesWindow.WindowState = WindowState.Normal;
            ((wastesWindow.DataContext as BaseViewModel)).Window = wastesWindow;
            // Opened as a dialog owned by this window, with its title taken from the resource key.
            WindowsManager.OpenWindowDialog(wastesWindow, Window, "Entities.ProductTransactions.ProductTransactionWastes.Label");
        }

        /// <summary>
        /// Sync is offered only when the transaction type names an interface.
        /// </summary>
        public override bool CanSyncDynaConnect()
        {
            if (!string.IsNullOrEmpty(Model.TransactionTypeModel.Entity.DynaConnectInterface))
                return true;
            return false;
        }
        /// <summary>
        /// Sends one request per call, tied to this document's id and the interface named on its
        /// transaction type, then shows a success notice.
        /// </summary>
        public override async System.Threading.Tasks.Task SyncDynaConnect()
        {
            if (!string.IsNullOrEmpty(Model.TransactionTypeModel.Entity.DynaConnectInterface))
            {
                // Without a session, the request is made with user id 0.
                DynaConnectivityHelper.Request(DbContext, SessionHandler.CurrentSession?.UserId ?? 0, Model.TransactionTypeModel.Entity.DynaConnectInterface, Model.Entity.Id);
                // The success notice shows as soon as the request call returns.
                NotificationAlert.NotificationAlertManager.Send(Core.Properties.Resources.Settings_Items_Advanced_ComboBoxItemsIds_RequirementsStatus_RequestMade, string.Empty, NotificationType.Success);
            }
        }

        #region IDisposable Support
        /// <summary>
        /// Releases the row list and the pallet unload child. Their fields are nulled, so a later
        /// read of either property would build a fresh child instead of returning the disposed one.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The base class is disposed first. The children are disposed only once, guarded by
            // disposedValue.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_transformationProductTransactionRowsInnerEditableListViewModel != null)
                    {
                        _transformationProductTransactionRowsInnerEditableListViewModel.Dispose();
                        _transformationProductTransactionRowsInnerEditableListViewModel = null;
                    }
                    if (_transformationProductTransactionPalletUnloadViewModel != null)
                    {
                        _transformationProductTransactionPalletUnloadViewModel.Dispose();
                        _transformationProductTransactionPalletUnloadViewModel = null;
                    }
                }

                disposedValue = true;
            }
        }
        #endregion
    }
}
