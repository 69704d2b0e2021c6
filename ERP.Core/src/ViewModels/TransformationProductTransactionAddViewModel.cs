/*
 * Drives the add form for a transformation-phase product transaction. It creates a new transaction
 * in the shared App.DatabaseContext. The user scans pallet SSCCs, and each pallet is unloaded into
 * a row of the transaction. On the first save it numbers the document, stamps SSCCs on inbound
 * pallets and prints pallet labels through chained PDF exports. Scans are debounced by a timer
 * that the property-changed handler restarts, and the timer tick runs OnScannedSsccToAdd to
 * classify, validate and link the pallet. CancelAsync rolls back every pending change in the
 * shared context, and the combo lookups are loaded once and cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Core.Components.ProductsValues;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls;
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
using Infralution.Localization.Wpf;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using Mouse = System.Windows.Input.Mouse;


namespace ERP.Core.ViewModels
{
    public class TransformationProductTransactionAddViewModel : BaseAddViewModel<ProductTransactionModel, ProductTransaction>
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        /// <summary>
        /// Created on first access and bound to this form's Window, then reused for the life of the
        /// view model.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel =>
            _suppliersSearchListViewModel ??
            (_suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window));

        #region UserComboBox

        private Dictionary<int, string> _userComboItems;

        /// <summary>
        /// Lookup of non-deleted users by Id for the user combo. It is queried once, and later
        /// reads return the cached dictionary even if users change.
        /// </summary>
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems != null)
                {
                    return _userComboItems;
                }

                using (var user = new UserModel())
                {
                    var users = user.GetEntities(x =>
                        !x.isDeleted, new List<string> {"Role"});
                    // A null username is turned into an empty string, so the combo never shows a
                    // null entry.
                    _userComboItems = users.Select(x => new
                    {
                        x.Id,
                        Username = x.Username ?? ""
                    }).ToDictionary(x => x.Id, x => x.Username);
                }

                return _userComboItems;
            }
        }

        #endregion

        #region MachineComboBox

        private Dictionary<int, string> _machinesComboItems;

        /// <summary>
        /// Lookup of non-deleted machines by Id, displayed as "Code - Description" (for example Id
        /// 4 becomes "M01 - Press"). It is built on first read and cached.
        /// </summary>
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems != null)
                {
                    return _machinesComboItems;
                }

                using var machines = new MachineModel();
                _machinesComboItems = machines.GetEntities(x => x.IsDeleted == false).Select(x => new
                    {
                        x.Id,
                        Value = x.Code + " - " + x.Description
                    })
                    .ToDictionary(x => x.Id, x => x.Value);

                return _machinesComboItems;
            }
        }

        #endregion

        #region DepositComboBox

        private Dictionary<int, string> _depositsComboItems;

        /// <summary>
        /// Lookup of non-deleted deposits by Id, in the same "Code - Description" form as the
        /// machines. It is cached after the first read.
        /// </summary>
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems != null)
                {
                    return _depositsComboItems;
                }

                using var deposits = new DepositModel();
                _depositsComboItems = deposits.GetEntities(x => x.IsDeleted == false).Select(x => new
                    {
                        x.Id,
                        Value = x.Code + " - " + x.Description
                    })
                    .ToDictionary(x => x.Id, x => x.Value);

                return _depositsComboItems;
            }
        }

        #endregion

        #region TransactionTypeCobobox

        private TransactionTypeModel _transactionTypeModel { get; set; }
        /// <summary>
        /// The transaction type comes from the source list when that list is a
        /// TransformationProductTransactionsEditableListViewModel. The constructor already fills
        /// the backing field, so the getter's fallback only runs after the value has been set to
        /// null.
        /// </summary>
        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                if (_transactionTypeModel == null)
                {
                    _transactionTypeModel =
                        (SourceEditableListViewModel as TransformationProductTransactionsEditableListViewModel)?
                        .TransactionTypeModel;
                    // Keeps the entity's TransactionTypeId in step with the model that was just
                    // resolved.
                    Model.Entity.TransactionTypeId = _transactionTypeModel.Entity.Id;
                }

                return _transactionTypeModel;
            }
            set
            {
                _transactionTypeModel = value;
                NotifyPropertyChanged("TransactionTypeModel");
            }
        }

        private List<TransactionType> _transactionTypesList { get; set; }
        /// <summary>
        /// Only transaction types whose TreatmentId equals the configured transformation treatment
        /// are offered. The list is loaded once, through the setter, so bindings get a change
        /// notification.
        /// </summary>
        public List<TransactionType> TransactionTypesList
        {
            get
            {
                if (_transactionTypesList == null)
                {
                    //Filter TransactionTypes for Production Treatment --> ONLY this Treatment is used for Transformation Phase records
                    var treatmentId = AppSettings.GetValue<int>(
                        "Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");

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
        #endregion

        #region StatesComboBox

        private IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _stateComboBoxViewModel { get; set; }

        /// <summary>
        /// Combo source for transaction states, read from the "ProductTransactionStates" items and
        /// displayed by "Name". It is created lazily on first read.
        /// </summary>
        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> StateComboBoxViewModel
        {
            get
            {
                if (_stateComboBoxViewModel == null)
                {
                    _stateComboBoxViewModel = new ComboBoxItemsListViewModel("ProductTransactionStates", "Name");
                }

                return _stateComboBoxViewModel;
            }
            set
            {
                _stateComboBoxViewModel = value;
                NotifyPropertyChanged("StateComboBoxViewModel");
            }
        }

        #endregion

        /// <summary>
        /// Seeds the new transaction before the form shows: the current session user (0 when there
        /// is no session), the configured "Editing" state, today's date without time, and a
        /// placeholder document number that SaveAsync later replaces with a counter value.
        /// </summary>
        public TransformationProductTransactionAddViewModel(IEditableListViewModel<ProductTransactionModel, ProductTransaction> editableListViewModel,
            ProductTransactionModel entityModel) : base(editableListViewModel, entityModel)
        {
            Model.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
            Model.Entity.StateId = AppSettings.GetValue<int>(
                "Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing");
            Model.Entity.DocumentDate = DateTime.Now.Date;
            Model.Entity.DocumentNumber = "#######";

            // The entity goes into the shared context as Added right away, which is why
            // CancelAsync detaches Added entries.
            App.DatabaseContext.ProductTransactions.Add(Model.Entity);
            // One handler serves two sources: this view model's own changes (ScannedSsccToAdd) and
            // the entity's changes (SupplierId).
            PropertyChanged += _onTransformationProductTransactionAddViewModelPropertyChanged;
            Model.Entity.PropertyChanged += _onTransformationProductTransactionAddViewModelPropertyChanged;

            _transactionTypeModel = (SourceEditableListViewModel as TransformationProductTransactionsEditableListViewModel)?.TransactionTypeModel;
            Model.Entity.TransactionTypeId = _transactionTypeModel.Entity.Id;
        }

        public bool CanOpenWastes() =>
            false;

        public void OpenWastes()
        {
        }

        /// <summary>
        /// Rolls back every non-unchanged entry in the shared App.DatabaseContext, not only this
        /// transaction. Modified entries get their original values back, deleted ones become
        /// Unchanged, and added ones, including the entity from the constructor, are detached.
        /// </summary>
        public override async Task CancelAsync()
        {
            var entries = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != EntityState.Unchanged).ToList();
            foreach (DbEntityEntry entry in entries)
            {
                switch (entry.State)
                {
                    case EntityState.Modified:
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        entry.State = EntityState.Unchanged;
                        break;
                    case EntityState.Deleted:
                        entry.State = EntityState.Unchanged;
                        break;
                    case EntityState.Detached:
                        break;
                    case EntityState.Added:
                        // From "Inserted" to "Detached" without reloading or acting on the data context
                        entry.State = EntityState.Detached;
                        break;
                }
            }
        }

        /// <summary>
        /// Notes can be opened only when the base allows it and the transaction is currently valid.
        /// </summary>
        public override bool CanOpenNotes() =>
            base.CanOpenNotes() && CanSave();

        /// <summary>
        /// Runs model validation and stores the result in CanSaveTransaction, so bindings see the
        /// same answer that the command check uses.
        /// </summary>
        public override bool CanSave()
        {
            CanSaveTransaction = Model.Validate();

            return CanSaveTransaction;
        }

        /// <summary>
        /// Set on the first SaveAsync. Later saves skip numbering, SSCC stamping and export, and
        /// only flush pending changes.
        /// </summary>
        public bool HasSaved { get; set; }

        /// <summary>
        /// The full flow runs once: close the dialog, number the rows, take a document number from
        /// the counter, save, move to the "Printed" state, stamp SSCCs on inbound pallets, clear
        /// split flags, save again, refresh the source list and export labels. Any exception is
        /// logged to a crash file, and the method then shows the error snackbar and returns false.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            try
            {
                if (!HasSaved)
                {
                    HasSaved = true;

                    Mouse.OverrideCursor = Cursors.Wait;

                    Application.Current.Dispatcher.Invoke(CloseDialog);

                    var row = 0;

                    // Rows still at RowNumber 0 get their index among the non-deleted rows, and
                    // numbered rows keep their number. Rows [0, 5, 0] become [0, 5, 2].
                    foreach (var productTransactionRow in from x in Model.Entity.ProductTransactionRows
                        where !x.IsDeleted
                        select x)
                    {
                        if (productTransactionRow.RowNumber == 0)
                        {
                            productTransactionRow.RowNumber = row;
                        }

                        row++;
                    }

                    #region SettingCounter

                    try
                    {
                        // The placeholder from the constructor means no counter number has been
                        // taken yet, so reopening an already numbered transaction does not consume
                        // a new one.
                        if (Model.Entity.DocumentNumber == "#######")
                        {
                            // The counter is keyed on this table's "TransactionTypeId" field plus
                            // the transaction type id as a string, so each transaction type gets
                            // its own numbering.
                            var counterTableField = (
                                from x in App.DatabaseContext.TableFields
                                where x.TableId == Model.Table.Id && x.Name == "TransactionTypeId"
                                select x.Id).First();

                            var counter = CountersViewModel.GetCounter(Model.Table.Id, counterTableField,
                                Model.Entity.TransactionTypeId.ToString(), App.DatabaseContext);
                            var mainCounter = Model.GetCounterModel(counter);

                            // When no counter model is found, the placeholder number stays in
                            // place.
                            if (mainCounter != null)
                            {
                                Model.Entity.Counter = mainCounter.Entity;
                                var codeValue = mainCounter.GetNextAvailableCodeAndId(out var counterValueId);
                                Model.Entity.DocumentNumber = codeValue;
                                Model.Entity.DocumentNumberCounterId = counterValueId;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A numbering failure is only written to the console, and the save goes on
                        // with whatever number the entity has.
                        Console.WriteLine(e.Message);
                    }

                    #endregion
                    #region Setting msscc for Pallets

                    // This first save writes the transaction and its rows. The pallet query below
                    // runs against the database and matches pallets through their inbound row's
                    // ProductTransactionId.
                    App.DatabaseContext.SaveChanges();
                    Model.Entity.StateId =
                        AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");

                    // Only pallets with an empty Sscc get one, built from the pallet Id. The
                    // barcode is set to the same value.
                    foreach (var item in App.DatabaseContext.Pallets.Where(x => x.Sscc == "" && x.InboundProductTransactionRow.ProductTransactionId == Model.Entity.Id).ToList())
                    {
                        item.Sscc = Utility.BuildSscc(item.Id);
                        item.Barcode = item.Sscc;
                    }

                    #endregion

                    foreach (var productTransactionRow in Model.ProductTransactionRowsEditableListViewModel.ModelsList.Where(x => !x.Entity.IsDeleted))
                    {
                        foreach (var productTransactionRowPallet in productTransactionRow.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList
                                     .Where(x => !x.Entity.IsDeleted))
                        {
                            // The split marker on outbound row pallets is cleared now that the
                            // split is being saved.
                            productTransactionRowPallet.HasJustBeenSplitted = false;
                        }
                    }


                    // The second save persists the Printed state, the new SSCCs and the cleared
                    // split flags.
                    App.DatabaseContext.SaveChanges();


                    Application.Current.Dispatcher.Invoke(() =>
                        MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveSuccess.Snackbar")));

                    // Re-runs the filter on the source list so that it shows the saved
                    // transaction.
                    SourceEditableListViewModel.Filter();

                    Mouse.OverrideCursor = null;

                    OpenProductTransactionChildren();

                    Export();

                    return true;
                }


                App.DatabaseContext.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                Utility.SaveCrashLogFile(Model.Table, ex);

                Application.Current.Dispatcher.Invoke(() =>
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar")));

                return false;
            }
        }

        /// <summary>
        /// Opens the notes dialog for this transaction, owned by this form's Window. It works on
        /// the shared context's NoteUsages and Notes sets.
        /// </summary>
        public override void OpenNotes()
        {
            var notesUsageViewModel =
                new NotesViewModel<ProductTransaction, ProductTransactionModel>(App.DatabaseContext.NoteUsages,
                    App.DatabaseContext.Notes, Model, false);
            var notesWindow = new NotesWindow(notesUsageViewModel);

            WindowsManager.OpenWindowDialog(notesWindow, Window,
                App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        private string _addTooltipForeground = "#FFC4413A";

        /// <summary>
        /// Raises "RowsRecap" on the model so that bound summaries recompute.
        /// </summary>
        private void UpdateRowsRecap()
        {
            Model.NotifyPropertyChanged("RowsRecap");
        }

        public void OpenProductTransactionChildren()
        {
        }

        /// <summary>
        /// Labels are printed only when the transaction's deposit is UDC-handled, and the deposit
        /// is read with a separate no-tracking context. Rows with MainQuantity above zero whose
        /// product group needs UDC handling and a label are collected. Rows filled by scanning
        /// carry a negative MainQuantity, so they never qualify.
        /// </summary>
        public override async Task Export()
        {
            using var context = new ErpDatabaseContainer(DatabaseContextManager
                .ConnectionStringsManager.SelectedConnectionString);
            var deposit = context.Deposits.AsNoTracking().First(x => x.Id == Model.Entity.DepositId);

            if (deposit.IsUdcHandled)
            {
                var productTransactionRowsToExport = new List<ProductTransactionRowModel>();
                foreach (var productTransactionRow in Model.ProductTransactionRowsEditableListViewModel.ModelsList
                             .Where(x => x.Entity.MainQuantity > 0))
                {
                    var product = context.Products.Include(x => x.ProductGroup).AsNoTracking()
                        .First(x => x.Id == productTransactionRow.Entity.ProductId);

                    if (product.ProductGroup.IsUdcHandled &&
                        product.ProductGroup.IsLabelRequired)
                    {
                        // With external label printing and a production order row, no PDF is made.
                        // The row's pallets are marked printed in the separate context, each one
                        // is logged with SyncDataLog, and the changes are saved.
                        if (product.ProductGroup.IsExternalLabelPrinting &&
                            productTransactionRow.Entity.ProductionOrderRowId != null)
                        {
                            foreach (var productTransactionRowPallet in
                                     context.ProductTransactionRowPallets.Include(x => x.Pallet).Where(x =>
                                         x.ProductTransactionRowId == productTransactionRow.Entity.Id))
                            {
                                productTransactionRowPallet.Pallet.HasBeenPrinted = true;
                                SyncDataLog.Write(context, DrDataTransferClass.PalletLabel,
                                    productTransactionRowPallet.PalletId);
                            }

                            context.SaveChanges();
                            continue;
                        }

                        productTransactionRowsToExport.Add(productTransactionRow);
                    }
                }

                // Collected rows are printed one after another, starting at index 0. If no row was
                // collected, the pallets still waiting for a label on this transaction are printed
                // instead.
                if (productTransactionRowsToExport.Any())
                {
                    _exportLoadedPallets(productTransactionRowsToExport, 0);
                }
                else
                {
                    _exportSplittedLoadedPalletsWithSetup();
                }
            }
        }

        /// <summary>
        /// Prints one row's pallet labels per call. The next row starts only inside the export
        /// callback, so the files open in row order. Recursion ends when index reaches the number
        /// of rows.
        /// </summary>
        private void _exportLoadedPallets(List<ProductTransactionRowModel> productTransactionRowModels, int index)
        {
            if (index < productTransactionRowModels.Count)
            {
                var exporter =
                    new PdfExporter<ProductTransactionRowPallet>();
                // The PDF data comes from the row's transformation pallet list, each entry wrapped
                // in a DynaInboundProductTransactionRowPalletModel.
                var productTransactionRowPalletModels = productTransactionRowModels[index]
                    .TransformationProductTransactionRowPalletsEditableListViewModel
                    .ModelsList
                    .Select(x => new DynaInboundProductTransactionRowPalletModel(x.Entity)).ToList();

                exporter.DataSource = productTransactionRowPalletModels;

                Domain.Components.Exporter.Exporter
                    .Export(
                        exporter,
                        Components.CustomizedCode.GetProductTransactionRowPalletCustomizedPdfType(
                            productTransactionRowModels[index].Entity.ProductionOrderRowId,
                            productTransactionRowModels[index].Entity.ProductId),
                        callback: filename =>
                        {
                            Process.Start(filename);
                            // After the file opens, every pallet in the row's inbound pallet list
                            // is marked printed. Its Pallet is loaded from the shared context when
                            // the navigation is not set.
                            foreach (var productTransactionRowPellet in productTransactionRowModels[index]
                                         .InboundProductTransactionRowPalletsEditableListViewModel
                                         .ModelsList)
                            {
                                if (productTransactionRowPellet.Entity.Pallet == null)
                                {
                                    productTransactionRowPellet.Entity.Pallet = App.DatabaseContext.Pallets
                                        .First(x => x.Id == productTransactionRowPellet.Entity.PalletId);
                                }

                                productTransactionRowPellet.Entity.Pallet.HasBeenPrinted = true;
                            }

                            App.DatabaseContext.SaveChanges();

                            _exportLoadedPallets(productTransactionRowModels, index + 1);
                        });
            }
        }

        /// <summary>
        /// Collects pallets whose inbound row belongs to this transaction, whose product group
        /// needs a label, and that are neither printed nor downloaded. The Any check skips the
        /// export entirely when there are none.
        /// </summary>
        private void _exportSplittedLoadedPalletsWithSetup()
        {
            if (App.DatabaseContext.Pallets.Any(x =>
                    x.InboundProductTransactionRow.ProductTransactionId == Model.Entity.Id &&
                    x.Product.ProductGroup.IsLabelRequired == true && x.HasBeenPrinted == false &&
                    x.HasBeenDownloaded == false))
            {
                var productTransactionRowPellets =
                    new List<DynaInboundProductTransactionRowPalletModel>();

                foreach (var pellet in App.DatabaseContext.Pallets.Where(x =>
                             x.InboundProductTransactionRow.ProductTransactionId == Model.Entity.Id &&
                             x.Product.ProductGroup.IsLabelRequired == true && x.HasBeenPrinted == false &&
                             x.HasBeenDownloaded == false))
                {
                    // Each pallet is wrapped in a new row-pallet object only so that it fits the
                    // exporter's data source type.
                    var rowPallet = new ProductTransactionRowPallet();
                    rowPallet.Pallet = pellet;
                    rowPallet.PalletId = pellet.Id;
                    productTransactionRowPellets.Add(new DynaInboundProductTransactionRowPalletModel(rowPallet));
                }

                _exportSplittedLoadedPallets(productTransactionRowPellets);
            }
        }

        /// <summary>
        /// Prints all given pallets into one PDF, using the ProductTransactionRowPallet type name
        /// as the layout key. It then opens the file and marks every pallet printed in the shared
        /// context.
        /// </summary>
        public void _exportSplittedLoadedPallets(
            List<DynaInboundProductTransactionRowPalletModel> productTransactionRowPalletModels)
        {
            var exporter =
                new PdfExporter<ProductTransactionRowPallet>();

            exporter.DataSource = productTransactionRowPalletModels;

            Domain.Components.Exporter.Exporter
                .Export(
                    exporter,
                    typeof(ProductTransactionRowPallet).Name,
                    callback: filename =>
                    {
                        Process.Start(filename);
                        foreach (var rowpallet in productTransactionRowPalletModels)
                        {
                            if (rowpallet.Entity.Pallet == null)
                            {
                                rowpallet.Entity.Pallet = App.DatabaseContext.Pallets
                                    .First(x => x.Id == rowpallet.Entity.PalletId);
                            }

                            rowpallet.Entity.Pallet.HasBeenPrinted = true;
                        }

                        App.DatabaseContext.SaveChanges();
                    });
        }

        /// <summary>
        /// A change to ScannedSsccToAdd restarts the timer, so the scan is handled 700 ms after the
        /// last change. A change to SupplierId may copy the supplier's deposit.
        /// </summary>
        private void _onTransformationProductTransactionAddViewModelPropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ScannedSsccToAdd")
            {
                Timer.Stop();
                Timer.Start();
            }

            else if (e.PropertyName == "SupplierId")
            {
                if (!Model.Entity.SupplierId.IsNullOrZero())
                {
                    var supplier = App.DatabaseContext.Suppliers.First(x => x.Id == Model.Entity.SupplierId);

                    // The deposit is copied only for transaction types with the
                    // subcontractor-production treatment and when the supplier has a deposit.
                    // Otherwise the current deposit is kept.
                    if (TransactionTypeModel.Entity.SubcontractorTreatmentId ==
                        AppSettings.GetValue<int>(
                            "Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction") &&
                        !supplier.DepositId.IsNullOrZero())
                    {
                        Model.Entity.DepositId = supplier.DepositId.GetValueOrDefault();
                    }
                }
                else Model.Entity.DepositId = 0;
            }
        }

        #region SSCC

        private System.Windows.Forms.Timer _timer;

        /// <summary>
        /// Created on first read with a 700 ms interval and wired to OnTimerEvent.
        /// </summary>
        public System.Windows.Forms.Timer Timer
        {
            get
            {
                if (_timer == null)
                {
                    Timer = new System.Windows.Forms.Timer {Interval = 700};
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
        /// Runs the scan only when some text is present, then stops the timer. The call completes
        /// without awaiting, and the stop also halts the restart caused by the property changes
        /// that the scan makes.
        /// </summary>
        public void OnTimerEvent(Object source, EventArgs e)
        {
            if (!string.IsNullOrEmpty(ScannedSsccToAdd))
            {
                OnScannedSsccToAdd();
            }

            Timer.Stop();
        }


        /// <summary>
        /// Normalizes the scanned code and classifies it. Only an exact single match (type 2) saves
        /// pending changes, validates the pallet, links it to a row and clears the input. For types
        /// 0, 1 and 3 the text stays in place while the tooltip explains the result.
        /// </summary>
        public async Task OnScannedSsccToAdd()
        {
            ScannedSsccToAdd = RawMaterialUsagesViewModel.FormatSSCC(ScannedSsccToAdd);

            MatchingPalletsType = SetMatchingType();
            IsPalletAddAccepted = false;

            if (MatchingPalletsType == 2)
            {
                App.DatabaseContext.SaveChanges();
                if (IsSSCCValid(ScannedSsccToAdd))
                {
                    // This resolves or creates the row. AddProductTransactionRowPallet resolves it
                    // again and finds the same row, because the row is in the list by then with no
                    // production order row.
                    var productTransactionRowModel = GetProductTransactionRowModel(ScannedSsccToAdd);

                    await AddProductTransactionRowPallet(ScannedSsccToAdd);
                    productTransactionRowModel.NotifyPropertyChanged("ModelUdcNumber");
                }

                ScannedSsccToAdd = string.Empty;
            }
        }

        #endregion

        #region Properties

        // Backing field for specific ssccToAdd value
        private string _scannedSsccToAdd;
        /// <summary>
        /// Every set raises a change notification, and the handler uses that notification to
        /// restart the debounce timer.
        /// </summary>
        public string ScannedSsccToAdd
        {
            get => _scannedSsccToAdd;
            set
            {
                _scannedSsccToAdd = value;
                NotifyPropertyChanged("ScannedSsccToAdd");
            }
        }

        private int _matchingPalletsType { get; set; }

        /// <summary>
        /// Holds the result of SetMatchingType: 0 for empty input, 1 for no pallet, 2 for exactly
        /// one and 3 for several. Setting it also refreshes the tooltip text and background.
        /// </summary>
        public int MatchingPalletsType
        {
            get => _matchingPalletsType;
            set
            {
                _matchingPalletsType = value;
                NotifyPropertyChanged("MatchingPalletsType");
                NotifyPropertyChanged("MatchingPalletsTypeTooltip");
                NotifyPropertyChanged("MatchingPalletsTypeTooltipBackground");
            }
        }

        /// <summary>
        /// Maps the match type to a localized label. Type 0 and any other value give an empty
        /// string.
        /// </summary>
        public string MatchingPalletsTypeTooltip
        {
            get
            {
                if (MatchingPalletsType == 1)
                {
                    return App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.SsccNotFound.Label");
                }

                if (MatchingPalletsType == 2)
                {
                    return App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.SsccFound.Label");
                }

                if (MatchingPalletsType == 3)
                {
                    return App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.MutlipleSsccFound.Label");
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Only a single match (type 2) gets its own background. Every other type shares the value
        /// that IsSSCCValid uses as its failure foreground.
        /// </summary>
        public string MatchingPalletsTypeTooltipBackground
        {
            get
            {
                if (MatchingPalletsType == 2)
                {
                    return "#FF567E00";
                }
                else
                {
                    return "#FFC4413A";
                }
            }
        }

        private bool _isPalletAddAccepted;

        public bool IsPalletAddAccepted
        {
            get => _isPalletAddAccepted;
            set
            {
                _isPalletAddAccepted = value;
                NotifyPropertyChanged("IsPalletAddAccepted");
            }
        }

        private string _addMessageTooltip;

        public string AddMessageTooltip
        {
            get => _addMessageTooltip;

            set
            {
                _addMessageTooltip = value;
                NotifyPropertyChanged("AddMessageTooltip");
            }
        }
        
        /// <summary>
        /// Starts at the failure value. IsSSCCValid sets it on rejection, and
        /// AddProductTransactionRowPallet sets it on success.
        /// </summary>
        public string AddTooltipForeground
        {
            get => _addTooltipForeground;
            
            set
            {
                _addTooltipForeground = value;
                NotifyPropertyChanged("AddTooltipForeground");
            }
        }

        private PalletModel _palletModel;

        public PalletModel PalletModel
        {
            get { return _palletModel; }
            set
            {
                _palletModel = value;
                NotifyPropertyChanged("PalletModel");
            }
        }

        private bool _canSaveTransaction;

        public bool CanSaveTransaction
        {
            get => _canSaveTransaction;
            set
            {
                _canSaveTransaction = value;
                NotifyPropertyChanged("CanSaveTransaction");
            }
        }

        #endregion

        #region Commands

        private DelegateCommand _openWastesCommand;

        public DelegateCommand OpenWastesCommand
        {
            get
            {
                return _openWastesCommand ?? (_openWastesCommand = new DelegateCommand(
                    param => OpenWastes(),
                    param => CanOpenWastes()));
            }
        }

        private DelegateCommand _updateRowsRecapCommand;

        public DelegateCommand UpdateRowsRecapCommand
        {
            get
            {
                return _updateRowsRecapCommand ?? (_updateRowsRecapCommand = new DelegateCommand(
                    param => UpdateRowsRecap()));
            }
        }
        #endregion

        #region CounterRowPallet

        /// <summary>
        /// Total of ModelUdcNumber over all rows in the list, deleted rows included. Null values
        /// are skipped, and an empty list gives 0.
        /// </summary>
        public int? CounterRowPallet
        {
            get => Model.ProductTransactionRowsEditableListViewModel.ModelsList.Select(x => x.ModelUdcNumber).Sum();
        }

        #endregion

        /// <summary>
        /// Earliest date the form accepts: the day after ProductsValues.LastDate.
        /// </summary>
        public DateTime MinDate => ProductsValues.LastDate.AddDays(1);

        /// <summary>
        /// After a culture change, each state item raises "Translated" so that the combo shows the
        /// new language.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target,
            PropertyChangedEventArgs args)
        {
            foreach (var item in StateComboBoxViewModel.ModelsList)
            {
                item.NotifyPropertyChanged("Translated");
            }
        }

        /// <summary>
        /// Counts pallets in a fresh no-tracking context whose Sscc equals the input exactly: 0
        /// matches give 1, several give 3 and one gives 2. Empty input returns 0 without querying.
        /// </summary>
        public int SetMatchingType()
        {
            using (var entities = new ErpDatabaseContainer(DatabaseContextManager
                       .ConnectionStringsManager.SelectedConnectionString))
            {
                if (!string.IsNullOrEmpty(ScannedSsccToAdd))
                {
                    var res = entities.Pallets.AsNoTracking()
                        .Where(x => x.Sscc == ScannedSsccToAdd)
                        .Count();
                    if (res == 0)
                    {
                        return 1;
                    }
                    else if (res > 1)
                    {
                        return 3;
                    }
                    else
                    {
                        return 2;
                    }
                }

                else { return 0; }
            }

        }

        /// <summary>
        /// Looks up the pallet by ExternalReference or Sscc. It is called from OnScannedSsccToAdd
        /// only after exactly one pallet has that Sscc, so First finds a match there. The checks
        /// run in order (deleted, already downloaded, different deposit), and the first failing one
        /// sets the message.
        /// </summary>
        public bool IsSSCCValid(string palletSSCC)
        {
            var check = true;
            var message = "";
            using (var entities = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                       .SelectedConnectionString))
            {
                var foundPallet = entities.Pallets.Where(x => x.ExternalReference == palletSSCC || x.Sscc == palletSSCC)
                    .Include(x => x.DepositLocation).AsNoTracking().First();
                if (foundPallet == null)
                {
                    message = App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.InvalidSscc.Label");
                    check = false;
                }
                else if (foundPallet.IsDeleted)
                {
                    message = App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.PalletDeleted.Label");
                    check = false;
                }
                else if (foundPallet.HasBeenDownloaded == true)
                {
                    message = App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.PalletUnloaded.Label");
                    check = false;
                }
                else if (foundPallet.DepositLocation.DepositId != Model.Entity.DepositId)
                {
                    message = App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.DifferentDeposit.Label");
                    check = false;
                }
            }
                // On rejection the tooltip shows the reason and takes the failure foreground. An
                // accepted pallet leaves both unchanged here.
                if (!check)
                {
                    AddTooltipForeground = "#FFC4413A";
                    AddMessageTooltip = message;
                }

            return check;
        }
        /// <summary>
        /// Reuses the first non-deleted row for the pallet's product that has no production order
        /// row. Otherwise it builds a new row from the product's descriptions, dimensions,
        /// certification, grammage and measure units, with zero quantities and zero UDCs, and adds
        /// it to the rows list.
        /// </summary>
        public ProductTransactionRowModel GetProductTransactionRowModel(string palletSSCC)
        {
            using (var entities = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                .SelectedConnectionString))
            {
                var pallet = entities.Pallets.Where(x => x.ExternalReference == palletSSCC || x.Sscc == palletSSCC)
                    .Include(x => x.Product).AsNoTracking().First();
                var existingRow = Model.ProductTransactionRowsEditableListViewModel.ModelsList
                    .Any(x =>
                        !x.Entity.IsDeleted && x.Entity.ProductionOrderRowId == null &&
                        x.Entity.ProductId == pallet.ProductId);
                if (existingRow)
                {
                    return Model.ProductTransactionRowsEditableListViewModel.ModelsList
                        .First(x =>
                            !x.Entity.IsDeleted && x.Entity.ProductionOrderRowId == null &&
                            x.Entity.ProductId == pallet.ProductId);
                }
                else
                {
                    // The category is read with a separate query, while the other product fields
                    // come from the product included with the pallet.
                    var product = entities.Products.Where(x => x.Id == pallet.ProductId).AsNoTracking().First();
                    var productTransactionRow = new ProductTransactionRow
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
                    var productTransactionRowModel = new ProductTransactionRowModel(productTransactionRow);
                    Model.ProductTransactionRowsEditableListViewModel.ModelsList.Add(productTransactionRowModel);

                    App.DatabaseContext.SaveChanges();
                    return productTransactionRowModel;
                }
            }
        }
        /// <summary>
        /// Links the scanned pallet to its row with the pallet's full quantity, saves, and marks
        /// the pallet as downloaded into that row. It then recomputes the row's totals from the
        /// database.
        /// </summary>
        private async Task AddProductTransactionRowPallet(string scannedSsccToAdd)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            var currentProductTransactionRowModel = GetProductTransactionRowModel(scannedSsccToAdd);

            // The pallet is read from the shared context so that the changes below are tracked and
            // saved by the later SaveChanges.
            var pallet = App.DatabaseContext.Pallets.First(x => x.ExternalReference == scannedSsccToAdd || x.Sscc == scannedSsccToAdd);


            var productTransactionRowPallet = new ProductTransactionRowPallet();

            productTransactionRowPallet.ProductTransactionRowId = currentProductTransactionRowModel.Entity.Id;
            productTransactionRowPallet.PalletId = pallet.Id;
            productTransactionRowPallet.Quantity = pallet.Quantity;


            App.DatabaseContext.ProductTransactionRowPallets.Add(productTransactionRowPallet);

            var entries = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != EntityState.Unchanged)
                .ToList();
            App.DatabaseContext.SaveChanges();


            using var context = new ErpDatabaseContainer(DatabaseContextManager
                .ConnectionStringsManager.SelectedConnectionString);
            // Read only for the product group's DecimalsNumber, which sets the rounding of the
            // alternative quantity.
            var product = context.Products.Include(nameof(Product.ProductGroup)).AsNoTracking()
                .FirstOrDefault(x => x.Id == currentProductTransactionRowModel.Entity.ProductId);

            pallet.OutboundProductTransactionRow = currentProductTransactionRowModel.Entity;
            pallet.OutboundProductTransactionRowId = currentProductTransactionRowModel.Entity.Id;
            pallet.HasBeenDownloaded = true;

            // The row's main quantity is the negated sum of its non-deleted pallet links, read
            // after the save so the new link counts. Pallets of 120 and 80 give -200.
            currentProductTransactionRowModel.Entity.MainQuantity = -1 * context.ProductTransactionRowPallets
                .Where(x => x.ProductTransactionRowId == currentProductTransactionRowModel.Entity.Id && !x.IsDeleted)
                .AsNoTracking()
                .Sum(x => x.Quantity);

            // The alternative quantity is converted from the main quantity with the row's
            // dimensions and grammage, then rounded to the group's decimals.
            currentProductTransactionRowModel.Entity.AlternativeQuantity = Math.Round(
                MeasureUnitModel.ConvertTo(
                    currentProductTransactionRowModel.Entity.ProductId,
                    currentProductTransactionRowModel.Entity.MainMeasureUnitId,
                    currentProductTransactionRowModel.Entity.AlternativeMeasureUnitId,
                    currentProductTransactionRowModel.Entity.Dimension1,
                    currentProductTransactionRowModel.Entity.Dimension2,
                    currentProductTransactionRowModel.Entity.Grammage.GetValueOrDefault(),
                    currentProductTransactionRowModel.Entity.MainQuantity,
                    0), product.ProductGroup.DecimalsNumber);

            // UdcNumber is the number of non-deleted pallet links on the row: 2 in the example
            // above.
            currentProductTransactionRowModel.Entity.UdcNumber = context.ProductTransactionRowPallets
                .Count(x => x.ProductTransactionRowId == currentProductTransactionRowModel.Entity.Id && !x.IsDeleted);
            currentProductTransactionRowModel.NotifyPropertyChanged("ModelUdcNumber");
            currentProductTransactionRowModel.NotifyPropertyChanged("ModelUdcNumber");

            IsPalletAddAccepted = true;
            App.DatabaseContext.SaveChanges();
            NotifyPropertyChanged("CounterRowPallet");
            PalletModel = new PalletModel(pallet);
            // On success the tooltip shows the pallet's Sscc and takes the success foreground. The
            // input is cleared for the next scan.
            AddMessageTooltip = pallet.Sscc;
            ScannedSsccToAdd = "";
            AddTooltipForeground = "#FF567E00";
            Mouse.OverrideCursor = null;
        }
    }
}
