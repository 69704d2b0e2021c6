/*
 * Edits a transformation product transaction: lookups for combos are loaded lazily, and pallets
 * are added by scanning SSCC codes, which are debounced, matched, validated and attached as
 * outbound pallets to a transaction row. All writes go through the shared tracked
 * App.DatabaseContext, while most lookups use short-lived no-tracking ErpDatabaseContainer
 * instances that read only what has already been saved. That is why several steps save the shared
 * context before querying. A scan runs in this order: ScannedSsccToAdd change, timer restart,
 * OnTimerEvent, OnScannedSsccToAdd, SetMatchingType, IsSSCCValid, GetProductTransactionRowModel,
 * AddProductTransactionRowPallet. SaveAsync renumbers and relinks rows, assigns a document number,
 * state and SSCCs, and then starts label printing through Export, while CancelAsync reverts every
 * pending change in the shared change tracker.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using Timer = System.Windows.Forms.Timer;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Inherited members used here (Model, Window, SourceEditableListViewModel, DeleteCommand,
    /// CloseDialog, the validation tick) come from BaseEditViewModel, whose constructor receives
    /// the source list and the model.
    /// </summary>
    public class TransformationProductTransactionEditViewModel : BaseEditViewModel<ProductTransactionModel, ProductTransaction>
    {
        #region Props

        #region Private

        /// <summary>
        /// Built on first read of SuppliersSearchListViewModel and kept afterwards, so it reflects
        /// the SupplierId at that moment only.
        /// </summary>
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        /// <summary>
        /// Id-to-label maps for the combos; each is filled once, on first read, and never refreshed
        /// while this view model lives.
        /// </summary>
        private Dictionary<int, string> _userComboItems;
        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _depositsComboItems;
        /// <summary>
        /// Holds the last result of Model.Validate, written as a side effect of every CanSave call.
        /// </summary>
        private bool _canSaveTransaction;
        /// <summary>
        /// Raw scanner text; every change restarts the 700 ms timer through the property-changed
        /// handler.
        /// </summary>
        private string _scannedSsccToAdd;
        /// <summary>
        /// Reset to false at the start of each scan handling and set to true only once
        /// AddProductTransactionRowPallet has linked and saved a pallet.
        /// </summary>
        private bool _isPalletAddAccepted;
        /// <summary>
        /// Shows either the validation message from IsSSCCValid or, after a successful add, the
        /// SSCC of the pallet just added.
        /// </summary>
        private string _addMessageTooltip;
        /// <summary>
        /// Wraps the pallet added by the most recent successful scan.
        /// </summary>
        private PalletModel _palletModel;
        private DelegateCommand _openWastesCommand;
        private DelegateCommand _updateRowsRecapCommand;
        /// <summary>
        /// Starts with the same color string that IsSSCCValid sets on failure;
        /// AddProductTransactionRowPallet switches it to the string
        /// MatchingPalletsTypeTooltipBackground returns for type 2.
        /// </summary>
        private string _addTooltipForeground = "#FFC4413A";

        #endregion

        #region Observables

        /// <summary>
        /// Filled from the source list view model on first read unless the setter has already
        /// assigned it.
        /// </summary>
        private TransactionTypeModel _transactionTypeModel { get; set; }

        private List<TransactionType> _transactionTypesList { get; set; }

        private IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _stateComboBoxViewModel { get; set; }

        /// <summary>
        /// 0 while nothing has been classified, otherwise the 1 to 3 result of SetMatchingType.
        /// </summary>
        private int _matchingPalletsType { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// Its can-execute state is re-queried on every validation tick through
        /// OnValidationTickElapsed.
        /// </summary>
        public DelegateCommand OpenWastesCommand
        {
            get
            {
                if (_openWastesCommand == null)
                    _openWastesCommand = new DelegateCommand(
                        param => { OpenWastes(); },
                        delegate { return CanOpenWastes(); });
                return _openWastesCommand;
            }
        }

        /// <summary>
        /// Only re-raises RowsRecap on the model, so bindings to that summary recompute it.
        /// </summary>
        public DelegateCommand UpdateRowsRecapCommand
        {
            get
            {
                if (_updateRowsRecapCommand == null)
                    _updateRowsRecapCommand = new DelegateCommand(
                        param => { UpdateRowsRecap(); });
                return _updateRowsRecapCommand;
            }
        }

        #endregion

        #region Getters and Setters

        /// <summary>
        /// Uses the current SupplierId, or 0 when it is null, together with the owning window.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId.GetValueOrDefault(), Window);

                return _suppliersSearchListViewModel;
            }
        }

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                    using (var userModel = new UserModel())
                    {
                        // Only users not flagged as deleted are listed; a null Username becomes an
                        // empty label so every key maps to a string.
                        var users = userModel.GetEntities(x => !x.isDeleted, new List<string> { "Role" });
                        _userComboItems = users.Select(x => new { x.Id, x.Username })
                            .ToDictionary(x => x.Id, x => x.Username ?? "");
                    }

                return _userComboItems;
            }
        }

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                    using (var machineModel = new MachineModel())
                    {
                        var users = machineModel.GetEntities(x => !x.IsDeleted);
                        // Labels read "Code - Description"; for example, code "M1" and description
                        // "Press" give "M1 - Press". Deleted machines are excluded.
                        _machinesComboItems = users.Select(x => new { x.Id, Translated = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Translated);
                    }

                return _machinesComboItems;
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                    using (var depositModel = new DepositModel())
                    {
                        // Deposit labels follow the same "Code - Description" format, and deleted
                        // deposits are left out.
                        var deposits = depositModel.GetEntities(x => !x.IsDeleted);
                        _depositsComboItems = deposits.Select(x => new { x.Id, Translated = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Translated);
                    }

                return _depositsComboItems;
            }
        }

        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                // Expects the source list to be a
                // TransformationProductTransactionsEditableListViewModel and reuses its
                // TransactionTypeModel; the handler for SupplierId reads this value.
                if (_transactionTypeModel == null) _transactionTypeModel = (SourceEditableListViewModel as TransformationProductTransactionsEditableListViewModel).TransactionTypeModel;

                return _transactionTypeModel;
            }

            set
            {
                _transactionTypeModel = value;
                NotifyPropertyChanged("TransactionTypeModel");
            }
        }

        public List<TransactionType> TransactionTypesList
        {
            get
            {
                if (_transactionTypesList == null)
                {
                    // The treatment id comes from application settings, and only transaction types
                    // with that TreatmentId are offered. The list is assigned through the setter
                    // so bound views get a change notification.
                    var treatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");

                    TransactionTypesList =
                        App.DatabaseContext.TransactionTypes.Where(x => x.TreatmentId == treatmentId).ToList();
                }

                return _transactionTypesList;
            }
            set
            {
                _transactionTypesList = value;
                NotifyPropertyChanged("TransactionTypesList");
            }
        }

        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> StateComboBoxViewModel
        {
            get
            {
                // Items come from the "ProductTransactionStates" group and are displayed by their
                // Name.
                if (_stateComboBoxViewModel == null) _stateComboBoxViewModel = new ComboBoxItemsListViewModel("ProductTransactionStates", "Name");

                return _stateComboBoxViewModel;
            }

            set
            {
                _stateComboBoxViewModel = value;
                NotifyPropertyChanged("StateComboBoxViewModel");
            }
        }

        /// <summary>
        /// Written by CanSave, so a binding to it follows the latest validation result.
        /// </summary>
        public bool CanSaveTransaction
        {
            get { return _canSaveTransaction; }
            set
            {
                _canSaveTransaction = value;
                NotifyPropertyChanged("CanSaveTransaction");
            }
        }

        public string ScannedSsccToAdd
        {
            get { return _scannedSsccToAdd; }
            set
            {
                _scannedSsccToAdd = value;
                NotifyPropertyChanged("ScannedSsccToAdd");
            }
        }

        /// <summary>
        ///     MatchingPalletsType  1: NotFound = Rosso, 2: Found = Verde (succcesso), 3: vari = Viola
        /// </summary>
        public int MatchingPalletsType
        {
            // Besides its own change, the setter raises both derived tooltip properties, because
            // their getters read this value.
            get { return _matchingPalletsType; }
            set
            {
                _matchingPalletsType = value;
                NotifyPropertyChanged("MatchingPalletsType");
                NotifyPropertyChanged("MatchingPalletsTypeTooltip");
                NotifyPropertyChanged("MatchingPalletsTypeTooltipBackground");
            }
        }

        public string MatchingPalletsTypeTooltip
        {
            get
            {
                // Values 1, 2 and 3 map to resource texts; 0 (empty scan) and any other value give
                // an empty tooltip.
                if (MatchingPalletsType == 1)
                    return App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.SsccNotFound.Label");
                if (MatchingPalletsType == 2)
                    return App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.SsccFound.Label");
                if (MatchingPalletsType == 3)
                    return App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.MutlipleSsccFound.Label");

                return string.Empty;
            }
        }

        public string MatchingPalletsTypeTooltipBackground
        {
            get
            {
                // Only type 2 gets the success color; 0, 1 and 3 share the string also used as the
                // error foreground.
                if (MatchingPalletsType == 2)
                    return "#FF567E00";

                return "#FFC4413A";
            }
        }

        public bool IsPalletAddAccepted
        {
            get { return _isPalletAddAccepted; }
            set
            {
                _isPalletAddAccepted = value;
                NotifyPropertyChanged("IsPalletAddAccepted");
            }
        }

        public string AddMessageTooltip
        {
            get { return _addMessageTooltip; }
            set
            {
                _addMessageTooltip = value;
                NotifyPropertyChanged("AddMessageTooltip");
            }
        }

        public string AddTooltipForeground
        {
            get { return _addTooltipForeground; }
            set
            {
                _addTooltipForeground = value;
                NotifyPropertyChanged("AddTooltipForeground");
            }
        }

        public PalletModel PalletModel
        {
            get { return _palletModel; }
            set
            {
                _palletModel = value;
                NotifyPropertyChanged("PalletModel");
            }
        }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// The handlers are attached after InitializeViewModel and ReloadHolderNavigationProperty.
        /// The same handler listens to this view model (for ScannedSsccToAdd) and to the entity
        /// (for SupplierId).
        /// </summary>
        public TransformationProductTransactionEditViewModel(IEditableListViewModel<ProductTransactionModel, ProductTransaction> editableListViewModel,
            ProductTransactionModel model)
            : base(editableListViewModel, model, null)
        {
            InitializeViewModel();

            Model.ReloadHolderNavigationProperty();

            Model.ProductTransactionRowsEditableListViewModel.ModelsList.CollectionChanged +=
                _onProductTransactionRowsEditableListViewModelModelsListCollectionChanged;

            PropertyChanged += _onTransformationProductTransactionAddViewModelPropertyChanged;
            Model.Entity.PropertyChanged += _onTransformationProductTransactionAddViewModelPropertyChanged;
        }

        /// <summary>
        /// Refreshes the OpenWastes availability on each tick before the base tick work runs.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            OpenWastesCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        private void _onProductTransactionRowsEditableListViewModelModelsListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove change the rows that CanDelete inspects, so Replace, Move and
            // Reset do not re-query the delete command.
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove) DeleteCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #region Command Methods

        public bool CanOpenWastes()
        {
            return true;
        }

        public void OpenWastes()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Closes the dialog, then reverts every pending entry in the shared context, including
        /// entries that do not belong to this transaction.
        /// </summary>
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });

            // The list is materialized first because changing entry states while enumerating the
            // tracker would alter the set being read.
            var entries = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != EntityState.Unchanged).ToList();

            foreach (var dbEntityEntry in entries)
                switch (dbEntityEntry.State)
                {
                    case EntityState.Deleted:
                        // A pending delete is undone by marking the entry Unchanged again.
                        dbEntityEntry.State = EntityState.Unchanged;
                        break;
                    case EntityState.Added:
                        // A new entity is dropped by detaching it, so it is never inserted.
                        dbEntityEntry.State = EntityState.Detached;
                        break;
                    case EntityState.Modified:
                        // Original values are copied back before the entry is marked Unchanged;
                        // otherwise the edited values would stay visible in memory.
                        dbEntityEntry.CurrentValues.SetValues(dbEntityEntry.OriginalValues);
                        dbEntityEntry.State = EntityState.Unchanged;
                        break;
                }
        }

        public override bool CanOpenNotes()
        {
            // Notes open only when the base allows it and the model validates; calling CanSave
            // also updates CanSaveTransaction.
            return base.CanOpenNotes() && CanSave();
        }

        public override bool CanSave()
        {
            // Each call runs the full model validation again, so the command state always reflects
            // the current data.
            CanSaveTransaction = Model.Validate();

            return CanSaveTransaction;
        }

        /// <summary>
        /// Closes the dialog, fixes up rows and pallet links, saves, assigns the document number,
        /// state and SSCCs, saves again, refreshes the list and then starts label printing.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CloseDialog();
                });

                #region Refresh Transaction Rows

                // i counts non-deleted rows in enumeration order. A row still at RowNumber 0 takes
                // the current count; for example, the third such row receives 2. Rows that already
                // have a number keep it, but they still advance i.
                var i = 0;
                foreach (var transactionRow in Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted))
                {
                    var pallets = new List<Pallet>();

                    if (transactionRow.RowNumber == 0)
                        transactionRow.RowNumber = i;

                    // Each non-deleted row pallet is pointed at this row, and its pallet becomes
                    // inbound to this row when it has no inbound row yet.
                    foreach (var palletRow in transactionRow.ProductTransactionRowPallets.Where(x => !x.IsDeleted))
                    {
                        pallets.Add(palletRow.Pallet);
                        palletRow.ProductTransactionRowId = transactionRow.Id;

                        if (!palletRow.Pallet.InboundProductTransactionRowId.HasValue)
                            palletRow.Pallet.InboundProductTransactionRowId =
                                transactionRow.Id;
                    }

                    i++;

                    if (transactionRow.InboundPallets.Any())
                        transactionRow.InboundPallets.Except(transactionRow.InboundPallets.Except(pallets));

                    // Outbound pallets that are not among the row's non-deleted pallet links are
                    // removed. ToList materializes them first so the collection is not changed
                    // while it is being enumerated.
                    if (transactionRow.OutboundPallets.Any())
                    {
                        var palletsToRemove = transactionRow.OutboundPallets.Except(pallets).ToList();

                        foreach (var pallet in palletsToRemove)
                            transactionRow.OutboundPallets.Remove(transactionRow.OutboundPallets
                                .Where(x => x.Id == pallet.Id).First());
                    }
                }

                // The first save writes the relinks and gives new entities their ids; the SSCC
                // query below runs against the database and uses those ids.
                await App.DatabaseContext.SaveChangesAsync();

                // A number is drawn only while DocumentNumber still equals the literal "#######".
                // The counter is found by this table's "TransactionTypeId" field and the
                // transaction type id as text. When GetCounterModel returns null, the number stays
                // unchanged.
                if (Model.Entity.DocumentNumber == "#######")
                {
                    var counterId = App.DatabaseContext.TableFields.Where(x => x.TableId == Model.Table.Id && x.Name == "TransactionTypeId").Select(x => x.Id).First();

                    var counter = CountersViewModel.GetCounter(Model.Table.Id, counterId, Model.Entity.TransactionTypeId.ToString(), App.DatabaseContext);

                    var counterModel = Model.GetCounterModel(counter);
                    if (counterModel != null)
                    {
                        Model.Entity.Counter = counterModel.Entity;
                        // GetNextAvailableCodeAndId returns the code and, through the out
                        // parameter, the id of the counter value it used, which is stored on the
                        // entity.
                        Model.Entity.DocumentNumber = counterModel.GetNextAvailableCodeAndId(out var counterLinkedValueId);
                        Model.Entity.DocumentNumberCounterId = counterLinkedValueId;
                    }
                }

                // Only a transaction in the configured Editing state moves to Printed; any other
                // state is kept.
                if (Model.Entity.StateId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing"))
                {
                    Model.Entity.StateId =
                        AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");
                }


                // Selects non-deleted pallets with an empty SSCC that are inbound to this
                // transaction. Each one gets an SSCC built from its saved Id, and its barcode is
                // set to the same value.
                var sscs = App.DatabaseContext.Pallets
                    .Where(x => !x.IsDeleted && x.Sscc == ""
                                && x.InboundProductTransactionRow.ProductTransactionId == Model.Entity.Id).ToList();
                foreach (var pallet in sscs)
                {
                    pallet.Sscc = Utility.BuildSscc(pallet.Id);
                    pallet.Barcode = pallet.Sscc;
                }


                // Once the data is saved, the HasJustBeenSplitted flag is cleared on outbound row
                // pallets of non-deleted rows.
                foreach (var productTransactionRow in Model.ProductTransactionRowsEditableListViewModel.ModelsList.Where(x => !x.Entity.IsDeleted))
                foreach (var rowPallet in productTransactionRow.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList
                             .Where(x => x.HasJustBeenSplitted))
                    rowPallet.HasJustBeenSplitted = false;

                // The second save persists the document number, state, SSCCs and cleared flags.
                await App.DatabaseContext.SaveChangesAsync();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(
                        App.Resources.GetByKey("Default.Messages.SaveSuccess.Snackbar"));
                });


                // Re-filters the source list so the saved transaction appears with its new values.
                SourceEditableListViewModel.Filter();

                Mouse.OverrideCursor = null;
                // Export is started without being awaited, so SaveAsync returns true once label
                // printing has begun.
                Export();
                #endregion

                return true;
            }
            catch (Exception e)
            {
                // Any exception is logged to the console and shows the error snackbar, and the
                // method returns false; by then the dialog has already been closed.
                Console.WriteLine(e);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(
                        App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                });

                return false;
            }
        }

        public override void OpenNotes(object param)
        {
            // The notes view model works on the shared context's NoteUsages and Notes sets for
            // this model.
            var notesViewModel = new NotesViewModel<ProductTransaction, ProductTransactionModel>(App.DatabaseContext.NoteUsages,
                App.DatabaseContext.Notes, Model, false);

            var notesWindow = new NotesWindow(notesViewModel);
            // Opens the notes window as a dialog owned by this view model's window.
            WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        public override bool CanDelete()
        {
            // Deletion is refused as soon as any row's pallet list reports that its pallets have
            // been used.
            return !Model.ProductTransactionRowsEditableListViewModel.ModelsList.Any(x => x.TransformationProductTransactionRowPalletsEditableListViewModel.HasPalletsBeenUsed);
        }

        private void UpdateRowsRecap()
        {
            Model.NotifyPropertyChanged("RowsRecap");
        }

        /// <summary>
        /// Prints pallet labels only when the transaction's deposit is UDC-handled. Rows with
        /// positive MainQuantity whose product group needs UDC labels are either marked printed
        /// directly (external printing with a production order row) or queued for a PDF.
        /// </summary>
        public override async Task Export()
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // First throws when no deposit matches DepositId.
                var deposit = context.Deposits.AsNoTracking().First(x => x.Id == Model.Entity.DepositId);

                if (deposit.IsUdcHandled)
                {
                    var productTransactionRowModels = new List<ProductTransactionRowModel>();

                    // Rows filled by scanning carry a negative MainQuantity (see
                    // AddProductTransactionRowPallet), so only rows with positive quantities are
                    // considered here.
                    foreach (var productTransactionRowModel in Model.ProductTransactionRowsEditableListViewModel.ModelsList.Where(x => x.Entity.MainQuantity > 0))
                    {
                        var product = context.Products
                            .Include(x => x.ProductGroup)
                            .AsNoTracking().Where(x => x.Id == productTransactionRowModel.Entity.ProductId).First();

                        if (product.ProductGroup.IsUdcHandled && product.ProductGroup.IsLabelRequired)
                        {
                            if (product.ProductGroup.IsExternalLabelPrinting && productTransactionRowModel.Entity.ProductionOrderRowId != null)
                            {
                                var rowPallets = context.ProductTransactionRowPallets.Include(x => x.Pallet)
                                    .Where(x => x.ProductTransactionRowId == productTransactionRowModel.Entity.Id);
                                // These pallets are labelled externally, so they are only flagged
                                // as printed and written to the sync log, one entry per pallet, in
                                // the separate context.
                                foreach (var rowPallet in rowPallets)
                                {
                                    rowPallet.Pallet.HasBeenPrinted = true;
                                    SyncDataLog.Write(context, DrDataTransferClass.Pallet, rowPallet.PalletId);
                                }

                                context.SaveChanges();

                                continue;
                            }
                            productTransactionRowModels.Add(productTransactionRowModel);
                        }
                    }

                    if (productTransactionRowModels.Any())
                    {
                        // Prints the queued rows one after another, starting at index 0.
                        _exportLoadedPallets(productTransactionRowModels, 0);
                    }
                    else
                    {
                        // Runs only when no row was queued; it prints any still-unprinted
                        // label-required pallets of this transaction.
                        _exportSplittedLoadedPalletsWithSetup();
                    }
                }
            }
        }

        /// <summary>
        /// Each export's callback opens the file, marks that row's pallets printed and then
        /// recurses with index + 1, so rows print strictly one at a time. With 3 rows the indexes
        /// run 0, 1, 2, and index 3 stops the chain.
        /// </summary>
        private void _exportLoadedPallets(List<ProductTransactionRowModel> productTransactionRowModels, int index)
        {
            if (index < productTransactionRowModels.Count)
            {
                var pdfExporter = new PdfExporter<ProductTransactionRowPallet>();

                // The PDF data source is the row's pallet links, each wrapped in a
                // DynaInboundProductTransactionRowPalletModel.
                var rowpalletModels = productTransactionRowModels[index].TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList
                    .Select(x => new DynaInboundProductTransactionRowPalletModel(x.Entity)).ToList();

                pdfExporter.DataSource = rowpalletModels;

                // The report layout is chosen per row from its ProductionOrderRowId and ProductId.
                Exporter.Export(pdfExporter, Components.CustomizedCode.GetProductTransactionRowPalletCustomizedPdfType(productTransactionRowModels[index].Entity.ProductionOrderRowId,
                    productTransactionRowModels[index].Entity.ProductId), null, null, (filename) =>
                {
                    // Opens the generated file with the handler the system associates with it.
                    System.Diagnostics.Process.Start(filename);
                    var productTransactionRowModel = productTransactionRowModels[index];
                    // Marks every pallet linked to this row as printed in the shared context
                    // before the next row starts.
                    var rowPallets = App.DatabaseContext.ProductTransactionRowPallets.Include(x => x.Pallet).Where(x =>
                        x.ProductTransactionRowId == productTransactionRowModel.Entity.Id);
                    foreach (var rowPallet in rowPallets)
                    {
                        rowPallet.Pallet.HasBeenPrinted = true;
                    }

                    App.DatabaseContext.SaveChanges();


                    _exportLoadedPallets(productTransactionRowModels, index + 1);
                });
            }
        }

        private void _exportSplittedLoadedPalletsWithSetup()
        {
            // Matches pallets inbound to this transaction whose product group requires a label and
            // that are neither printed nor downloaded; the same filter is used below to load them.
            if (App.DatabaseContext.Pallets.Any(x =>
                    x.InboundProductTransactionRow.ProductTransactionId == Model.Entity.Id && x.Product.ProductGroup.IsLabelRequired
                && !x.HasBeenPrinted && !x.HasBeenDownloaded))
            {
                var productTransactionRowPalletModels = new List<DynaInboundProductTransactionRowPalletModel>();
                foreach (var pallet in App.DatabaseContext.Pallets.Where(x =>
                             x.InboundProductTransactionRow.ProductTransactionId == Model.Entity.Id && x.Product.ProductGroup.IsLabelRequired
                             && !x.HasBeenPrinted && !x.HasBeenDownloaded))
                {
                    // Each pallet gets a new ProductTransactionRowPallet wrapper only so it can be
                    // handed to the exporter as a data source item.
                    var productTransactionRowPallet = new ProductTransactionRowPallet();

                    productTransactionRowPallet.Pallet = pallet;
                    productTransactionRowPallet.PalletId = pallet.Id;

                    productTransactionRowPalletModels.Add(
                        new DynaInboundProductTransactionRowPalletModel(productTransactionRowPallet));
                }

                _exportSplittedLoadedPallets(productTransactionRowPalletModels);
            }
        }

        /// <summary>
        /// Exports all given pallets into one PDF of type ProductTransactionRowPallet. The callback
        /// opens the file and flags each pallet as printed.
        /// </summary>
        public void _exportSplittedLoadedPallets(List<DynaInboundProductTransactionRowPalletModel> productTransactionRowPalletModels)
        {
            var pdfExporter = new PdfExporter<ProductTransactionRowPallet>();

            pdfExporter.DataSource = productTransactionRowPalletModels;

            Exporter.Export(pdfExporter, nameof(ProductTransactionRowPallet), null, null, (filename) =>
            {
                System.Diagnostics.Process.Start(filename);

                foreach (var rowpallet in productTransactionRowPalletModels)
                {
                    // A wrapper without a loaded Pallet gets it from the shared context by
                    // PalletId, so the printed flag is set on a tracked entity.
                    if (rowpallet.Entity.Pallet == null) 
                        rowpallet.Entity.Pallet = App.DatabaseContext.Pallets.Where(x => x.Id == rowpallet.Entity.PalletId).First();
                    rowpallet.Entity.Pallet.HasBeenPrinted = true;
                }

                App.DatabaseContext.SaveChanges();
            });
        }

        /// <summary>
        /// Handles changes from both this view model and the entity, telling them apart only by
        /// property name.
        /// </summary>
        private void _onTransformationProductTransactionAddViewModelPropertyChanged(object sender,
                    PropertyChangedEventArgs e)
        {
            // Nel caso fosse cambiato lo 'Scanned SSCC' avvio un timer di 700 ms dall'arrivo del nuovo carattere. Se c'è un secondo carattere in 700 ms questo viene anticipato.
            if (e.PropertyName == "ScannedSsccToAdd")
            {
                // Changes made by the scan handling itself (formatting, clearing) also restart the
                // timer; OnTimerEvent ignores empty text.
                Timer.Stop();
                Timer.Start();
            }

            // A selected supplier's deposit is copied only when the transaction type's
            // subcontractor treatment matches the configured SubContractorProduction value and the
            // supplier has a deposit. First throws when the supplier is not found.
            if (e.PropertyName == "SupplierId")
            {
                if (!Model.Entity.SupplierId.IsNullOrZero())
                {
                    var supplier = App.DatabaseContext.Suppliers.First(x => x.Id == Model.Entity.SupplierId);
                    if (TransactionTypeModel.Entity.SubcontractorTreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction") && !supplier.DepositId.IsNullOrZero())
                        Model.Entity.DepositId = supplier.DepositId.GetValueOrDefault();
                }
                else
                {
                    // Clearing the supplier also clears the deposit, which IsSSCCValid compares
                    // against.
                    Model.Entity.DepositId = 0;
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Created on first read of Timer, with Tick subscribed once at that moment.
        /// </summary>
        private Timer _timer;

        public Timer Timer
        {
            get
            {
                if (_timer == null)
                {
                    // Assigned through the setter; the 700 ms interval is the quiet period after
                    // the last change of ScannedSsccToAdd.
                    Timer = new Timer
                    {
                        Interval = 700
                    };
                    _timer.Tick += OnTimerEvent;
                }

                return _timer;
            }
            set
            {
                _timer = value;
                NotifyPropertyChanged("Pallet");
            }
        }

        /// <summary>
        ///     Dopo ples(700 ms) a partire dall'ultimo carattere inserito nella ScannedSsccToAdd, chiama OnScannedSsccToAdd()
        /// </summary>
        public void OnTimerEvent(object source, EventArgs e)
        {
            // OnScannedSsccToAdd is not awaited, so Stop runs as soon as that call returns or
            // reaches its first await.
            if (!string.IsNullOrEmpty(ScannedSsccToAdd)) OnScannedSsccToAdd();

            Timer.Stop();
        }

        /// <summary>
        ///     Setta il MatchingPalletType, aggiorna lo stato delle Row successive in base alla quantità modificata, imposta
        ///     PalletModel <-- al Pallet aggiunto, formatta la stringa del SSCC.
        /// </summary>
        public async Task OnScannedSsccToAdd()
        {
            // Assigning the formatted text raises the change handler and restarts the timer;
            // OnTimerEvent stops it once this call returns or yields.
            ScannedSsccToAdd = RawMaterialUsagesViewModel.FormatSSCC(ScannedSsccToAdd);

            // The match type comes only from how many pallets carry exactly this SSCC.
            MatchingPalletsType = SetMatchingType();
            IsPalletAddAccepted = false;

            // Only a single match goes on to be added. For types 1 and 3 the scanned text stays in
            // the field and the tooltip explains the result.
            if (MatchingPalletsType == 2)
            {
                // Pending shared-context changes are saved first, so the separate contexts used by
                // the next steps read current data.
                App.DatabaseContext.SaveChanges();

                if (IsSSCCValid(ScannedSsccToAdd))
                {
                    // This call may create and save a new row. The second call inside
                    // AddProductTransactionRowPallet then finds that same row, because the row has
                    // no production order row and shares the product.
                    var currentProductTransactionRowModel = GetProductTransactionRowModel(ScannedSsccToAdd);

                    await AddProductTransactionRowPallet(ScannedSsccToAdd);
                    currentProductTransactionRowModel.NotifyPropertyChanged("ModelUdcNumber");
                }

                // The field is cleared after any single match, whether or not validation passed.
                ScannedSsccToAdd = string.Empty;
            }
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            // On a culture change, Translated is re-raised for each state item so labels update.
            foreach (var comboboxItem in StateComboBoxViewModel.ModelsList) comboboxItem.NotifyPropertyChanged("Translated");
        }


        /// <summary>
        ///     Setta il tipo di matching
        /// </summary>
        /// <returns>
        ///     1: NotFound = Rosso, 2: Found = Verde (succcesso), 3: Multpli = Viola
        /// </returns>
        public int SetMatchingType()
        {
            // Returns 0 for empty text without querying. Otherwise it counts pallets with an exact
            // SSCC match: 0 gives 1, 1 gives 2, and 2 or more give 3.
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (!string.IsNullOrEmpty(ScannedSsccToAdd))
                {
                    var matchingPallets =
                        context.Pallets.Where(x => x.Sscc == ScannedSsccToAdd).AsNoTracking().Count();

                    if (matchingPallets == 0)
                        return 1;
                    else if (matchingPallets > 1)
                        return 3;
                    else
                        return 2;
                }
            }

            return 0;
        }


        /// <summary>
        ///     Controllo se il pallet è valido e appartiene allo stesso magazzino della UdC, restituendo true, altrimenti false.
        /// </summary>
        /// <returns>Valido o non Valido</returns>
        public bool IsSSCCValid(string palletSSCC)
        {
            // Checks run in order (missing, deleted, already downloaded, different deposit), and
            // the first that fails sets the message. On success the tooltip is left as it was.
            var valid = true;
            var message = "";

            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Matches on ExternalReference as well as Sscc, while SetMatchingType counts Sscc
                // matches only, and takes the first pallet found.
                var pallet = context.Pallets.Where(x => x.ExternalReference == palletSSCC || x.Sscc == palletSSCC)
                    .Include(x => x.DepositLocation).AsNoTracking().First();

                if (pallet == null)
                {
                    message = App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.InvalidSscc.Label");
                    valid = false;
                }
                else if (pallet.IsDeleted)
                {
                    message = App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.PalletDeleted.Label");
                    valid = false;
                }
                else if (pallet.HasBeenDownloaded)
                {
                    message = App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.PalletUnloaded.Label");
                    valid = false;
                }
                else if (pallet.DepositLocation.DepositId != Model.Entity.DepositId)
                {
                    message = App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.DifferentDeposit.Label");
                    valid = false;
                }
            }

            if (!valid)
            {
                AddTooltipForeground = "#FFC4413A";
                AddMessageTooltip = message;
            }

            return valid;
        }

        /// <summary>
        /// Reuses the first non-deleted row for the pallet's product that has no production order
        /// row. Otherwise it creates one with zero quantities, adds it to the rows list and saves
        /// the shared context. Rows tied to a production order row are never reused.
        /// </summary>
        public ProductTransactionRowModel GetProductTransactionRowModel(string palletSSCC)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var pallet = context.Pallets.Include(x => x.Product).Where(x => x.ExternalReference == palletSSCC || x.Sscc == palletSSCC).AsNoTracking().First();

                if (Model.ProductTransactionRowsEditableListViewModel.ModelsList.Any(x => !x.Entity.IsDeleted && !x.Entity.ProductionOrderRowId.HasValue && x.Entity.ProductId == pallet.ProductId))
                    return Model.ProductTransactionRowsEditableListViewModel.ModelsList.First(x => !x.Entity.IsDeleted && !x.Entity.ProductionOrderRowId.HasValue && x.Entity.ProductId == pallet.ProductId);

                // The product is loaded only for ProductCategoryId; the other copied fields come
                // from the pallet's included Product.
                var product = context.Products.Where(x => x.Id == pallet.ProductId).AsNoTracking().First();
                var pallettizationLayerMeasure = new ProductTransactionRow
                {
                    ProductTransaction = Model.Entity,
                    RowNumber = 0,
                    ProductId = pallet.ProductId,
                    ProductCategoryId = product.ProductCategoryId,
                    Description1 = pallet.Product.Description1,
                    Description2 = pallet.Product.Description2,
                    Description3 = pallet.Product.Description3,
                    Dimension1 = pallet.Product.Dimension1.GetValueOrDefault(),
                    Dimension2 = pallet.Product.Dimension2.GetValueOrDefault(),
                    Dimension3 = pallet.Product.Dimension3.GetValueOrDefault(),
                    CertificationId = pallet.Product.CertificationId,
                    Grammage = pallet.Product.Grammage.GetValueOrDefault(),
                    MainQuantity = 0,
                    MainMeasureUnitId = pallet.Product.MainMeasureUnitId,
                    AlternativeQuantity = 0,
                    AlternativeMeasureUnitId = pallet.Product.AlternativeMeasureUnitId,
                    UdcNumber = 0
                };

                var productTransactionRowModel = new ProductTransactionRowModel(pallettizationLayerMeasure);

                Model.ProductTransactionRowsEditableListViewModel.ModelsList.Add(productTransactionRowModel);

                App.DatabaseContext.SaveChanges();

                return productTransactionRowModel;
            }
        }

        /// <summary>
        /// Links the scanned pallet to its row with the pallet's full quantity, marks the pallet
        /// outbound and downloaded, and recomputes the row totals. Each link adds its pallet's
        /// quantity as a negative amount; for example, pallets of 120 and 80 give MainQuantity -200
        /// and UdcNumber 2.
        /// </summary>
        private async Task AddProductTransactionRowPallet(string scannedSsccToAdd)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            var currentProductTransactionRowModel = GetProductTransactionRowModel(scannedSsccToAdd);
            // The pallet is loaded from the shared context so that the flags set below are tracked
            // and saved.
            var pallet = App.DatabaseContext.Pallets.Include(x => x.Product).First(x => x.ExternalReference == scannedSsccToAdd || x.Sscc == scannedSsccToAdd);
            
            var rowPallet = new ProductTransactionRowPallet();

            rowPallet.ProductTransactionRowId = currentProductTransactionRowModel.Entity.Id;
            rowPallet.PalletId = pallet.Id;

            rowPallet.Quantity = pallet.Quantity;

            App.DatabaseContext.ProductTransactionRowPallets.Add(rowPallet);
            // The link must be saved before the totals are computed, because the sum and count run
            // in a separate context against the database.
            await App.DatabaseContext.SaveChangesAsync();

            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The product group supplies DecimalsNumber for rounding the alternative quantity.
                var product = context.Products.Include("ProductGroup").AsNoTracking().FirstOrDefault(x =>
                    x.Id == currentProductTransactionRowModel.Entity.ProductId);

                pallet.OutboundProductTransactionRow = currentProductTransactionRowModel.Entity;
                pallet.OutboundProductTransactionRowId = currentProductTransactionRowModel.Entity.Id;
                // Once downloaded, the same pallet fails IsSSCCValid on any later scan.
                pallet.HasBeenDownloaded = true;


                // The outbound quantity is the negated sum of all non-deleted link quantities of
                // the row, not only the pallet just added.
                currentProductTransactionRowModel.Entity.MainQuantity =
                    -1 * context.ProductTransactionRowPallets.AsNoTracking().Where(x =>
                        x.ProductTransactionRowId == currentProductTransactionRowModel.Entity.Id && !x.IsDeleted).Sum(x => x.Quantity);

                // Converts MainQuantity from the main to the alternative unit using the row's
                // dimensions and grammage, then rounds to the product group's decimals.
                currentProductTransactionRowModel.Entity.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(
                    currentProductTransactionRowModel.Entity.ProductId,
                    currentProductTransactionRowModel.Entity.MainMeasureUnitId,
                currentProductTransactionRowModel.Entity.AlternativeMeasureUnitId,
                currentProductTransactionRowModel.Entity.Dimension1,
                currentProductTransactionRowModel.Entity.Dimension2,
                currentProductTransactionRowModel.Entity.Grammage.GetValueOrDefault(),
                currentProductTransactionRowModel.Entity.MainQuantity), product.ProductGroup.DecimalsNumber);

                // The UDC count is the number of non-deleted pallet links of the row.
                currentProductTransactionRowModel.Entity.UdcNumber = context.ProductTransactionRowPallets.Count(x =>
                    x.ProductTransactionRowId == currentProductTransactionRowModel.Entity.Id && !x.IsDeleted);

                currentProductTransactionRowModel.NotifyPropertyChanged("ModelUdcNumber");
                currentProductTransactionRowModel.NotifyPropertyChanged("ModelUdcNumber");
            }

            IsPalletAddAccepted = true;

            // Persists the pallet flags and the row quantities set above.
            await App.DatabaseContext.SaveChangesAsync();


            // Raised because CounterRowPallet sums the rows' ModelUdcNumber, which has just
            // changed.
            NotifyPropertyChanged("CounterRowPallet");

            PalletModel = new PalletModel(pallet);


            // On success the tooltip shows the pallet's SSCC, and the foreground switches to the
            // success color string.
            AddMessageTooltip = pallet.Sscc;
            ScannedSsccToAdd = "";
            AddTooltipForeground = "#FF567E00";
            Mouse.OverrideCursor = null;
        }

        public int? CounterRowPallet
        {
            get
            {
                // Sums ModelUdcNumber over every row model in the list, deleted rows included.
                return Model.ProductTransactionRowsEditableListViewModel.ModelsList.Select(x => x.ModelUdcNumber)
                    .Sum();
            }
        }

        #endregion

        private void CloseEditDialog()
        {
            CloseDialog();
        }

    }
}
