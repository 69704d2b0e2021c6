/*
 * Backs the edit window for an inbound product transaction: search lists, combo sources and lookup
 * lists for the header, plus save, cancel, notes, expense and label printing. The view model works
 * directly on the shared App.DatabaseContext, so edits, cancel and save all act on one change
 * tracker. Setting a customer or supplier on the entity fills payment, deadline, carriage,
 * transport, discount and currency defaults from that party. SaveAsync numbers the rows, saves
 * once so new pallets get ids, fills empty SSCC codes, moves the state from Editing to Printed and
 * saves again. It then exports the recap PDF, the pallet label PDFs and, for some customized
 * builds, an order status PDF, and starts the collected files.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductTransactions;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    public class InboundProductTransactionEditViewModel : BaseEditViewModel<ProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Backing fields for the lazily built search lists. Each one is created on first read,
        /// preselected from the entity's current foreign key.
        /// </summary>
        private CarriersSearchListViewModel _carriersSearchListViewModel;
        private CarriersSearchListViewModel _subCarriersSearchListViewModel;
        private CustomersSearchListViewModel _invoiceCustomersSearchListViewModel;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        private ProductTransactionsSearchListViewModel _linkedProductTransactionsSearchListViewModel;

        /// <summary>
        /// Combo sources, built once on first read and never refreshed while this view model lives.
        /// </summary>
        private Dictionary<int, string> _userComboItems;
        private Dictionary<int, string> _depositsComboItems;
        /// <summary>
        /// Private auto-properties used only as backing storage for the public properties below.
        /// </summary>
        private TransactionTypeModel _transactionTypeModel { get; set; }
        private DynaDepositsEditableListViewModel _holderDepositsEditableListViewModel { get; set; }
        private DeadlinesEditableListViewModel _deadlinesEditableListViewModel { get; set; }
        private PaymentMethodsEditableListViewModel _paymentMethodsEditableListViewModel { get; set; }
        private CarriageTypesEditableListViewModel _carriageTypesEditableListViewModel { get; set; }
        private TransportTypesEditableListViewModel _transportTypesEditableListViewModel { get; set; }
        private CurrenciesEditableListViewModel _currenciesEditableListViewModel { get; set; }
        private CarriersEditableListViewModel _carriersEditableListViewModel { get; set; }

        private List<ERP.Database.TransactionType> _transactionTypesList { get; set; }
        private IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _stateComboBoxViewModel { get; set; }

        /// <summary>
        /// Commands are created on first read of their property and reused afterwards.
        /// </summary>
        private DelegateCommand _updateRowsRecapCommand;
        private DelegateCommand _openPalletMovementsCommand;
        private DelegateCommand _openExpenseCommand;

        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                // A null CarrierId becomes 0, which opens the list with nothing preselected. The
                // list is built once, so a later change to CarrierId is not reflected unless the
                // setter replaces it.
                if (_carriersSearchListViewModel == null)
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Model.Entity.CarrierId ?? 0, Window);

                return _carriersSearchListViewModel;
            }
            set
            {
                _carriersSearchListViewModel = value;
                NotifyPropertyChanged("CarriersSearchListViewModel");
            }
        }

        public CarriersSearchListViewModel SubCarriersSearchListViewModel
        {
            get
            {
                // Same lazy pattern as the carrier list, but keyed on SubCarrierId, so carrier and
                // sub-carrier keep separate selections.
                if (_subCarriersSearchListViewModel == null)
                    _subCarriersSearchListViewModel = new CarriersSearchListViewModel(Model.Entity.SubCarrierId ?? 0, Window);

                return _subCarriersSearchListViewModel;
            }
            set
            {
                _subCarriersSearchListViewModel = value;
                NotifyPropertyChanged("SubCarriersSearchListViewModel");
            }
        }

        public CustomersSearchListViewModel InvoiceCustomersSearchListViewModel
        {
            get
            {
                // The invoice customer is chosen separately from the main customer, so it gets its
                // own list keyed on InvoiceCustomerId.
                if (_invoiceCustomersSearchListViewModel == null)
                    _invoiceCustomersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.InvoiceCustomerId ?? 0, Window);

                return _invoiceCustomersSearchListViewModel;
            }
            set
            {
                _invoiceCustomersSearchListViewModel = value;
                NotifyPropertyChanged("InvoiceCustomersSearchListViewModel");
            }
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId ?? 0, Window);

                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
                NotifyPropertyChanged("CustomersSearchListViewModel");
            }
        }

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // Reads SupplierId once at first access; a null id becomes 0.
                if (_suppliersSearchListViewModel == null)
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId ?? 0, Window);

                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
                NotifyPropertyChanged("SuppliersSearchListViewModel");
            }
        }

        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    // With no destination set there is nothing to preselect, so the database
                    // lookup is skipped.
                    if (Model.Entity.DestinationId.IsNullOrZero())
                    {
                        _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(Window);
                        return _customersDestinationsSearchListViewModel;
                    }
                    // The list preselects by the id of the customer-destination link row, not by
                    // DestinationId. That row is found by destination and customer together,
                    // skipping deleted rows, and a missing match gives 0. A short-lived context
                    // with AsNoTracking keeps this read out of the shared context.
                    using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        CustomerDestination customerDestination = db.CustomersDestinations
                            .Where(x => !x.IsDeleted && x.DestinationId == Model.Entity.DestinationId && x.CustomerId == Model.Entity.CustomerId)
                            .AsNoTracking()
                            .FirstOrDefault();
                        _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(customerDestination?.Id ?? 0, Window);
                    }
                }

                return _customersDestinationsSearchListViewModel;
            }
            set
            {
                _customersDestinationsSearchListViewModel = value;
                NotifyPropertyChanged("CustomersDestinationsSearchListViewModel");
            }
        }

        public ProductTransactionsSearchListViewModel LinkedProductTransactionsSearchListViewModel
        {
            get
            {
                // Preselects the linked transaction by LinkedProductTransactionId, or 0 when it is
                // null.
                if (_linkedProductTransactionsSearchListViewModel == null)
                    _linkedProductTransactionsSearchListViewModel = new ProductTransactionsSearchListViewModel(Model.Entity.LinkedProductTransactionId ?? 0, Window);

                return _linkedProductTransactionsSearchListViewModel;
            }
            set
            {
                _linkedProductTransactionsSearchListViewModel = value;
                NotifyPropertyChanged("LinkedProductTransactionsSearchListViewModel");
            }
        }

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                // Maps every non-deleted user's id to their username, with a null username shown
                // as an empty string. The "Role" include is passed along with the query, and the
                // model is disposed once the dictionary is built.
                if (_userComboItems == null)
                {
                    using (UserModel userModel = new UserModel())
                    {
                        _userComboItems = userModel.GetEntities(x => !x.isDeleted, new List<string>() { "Role" })
                            .Select(x => new KeyValuePair<int, string>(x.Id, x.Username ?? ""))
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _userComboItems;
            }
        }

        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                // Borrows the transaction type from the parent list, which must be an
                // InboundProductTransactionsEditableListViewModel. If there is no parent list yet,
                // this stays null and the lookup is tried again on the next read.
                if (_transactionTypeModel == null && SourceEditableListViewModel != null)
                    _transactionTypeModel = (SourceEditableListViewModel as InboundProductTransactionsEditableListViewModel).TransactionTypeModel;
                return _transactionTypeModel;
            }
            set
            {
                _transactionTypeModel = value;
                NotifyPropertyChanged("TransactionTypeModel");
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                // Labels each non-deleted deposit as "Code - Description", keyed by deposit id.
                if (_depositsComboItems == null)
                {
                    using (DepositModel depositModel = new DepositModel())
                    {
                        _depositsComboItems = depositModel
                            .GetEntities(x => !x.IsDeleted, null)
                            .Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description))
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _depositsComboItems;
            }
        }

        public DynaDepositsEditableListViewModel HolderDepositsEditableListViewModel
        {
            get
            {
                // The lookup lists below are each created on first read, all with the same false
                // constructor argument.
                if (_holderDepositsEditableListViewModel == null)
                    _holderDepositsEditableListViewModel = new DynaDepositsEditableListViewModel(false);

                return _holderDepositsEditableListViewModel;
            }
            set
            {
                _holderDepositsEditableListViewModel = value;
                NotifyPropertyChanged("HolderDepositsEditableListViewModel");
            }
        }

        public DeadlinesEditableListViewModel DeadlinesEditableListViewModel
        {
            get
            {
                if (_deadlinesEditableListViewModel == null)
                    _deadlinesEditableListViewModel = new DeadlinesEditableListViewModel(false);

                return _deadlinesEditableListViewModel;
            }
            set
            {
                _deadlinesEditableListViewModel = value;
                NotifyPropertyChanged("DeadlinesEditableListViewModel");
            }
        }

        public PaymentMethodsEditableListViewModel PaymentMethodsEditableListViewModel
        {
            get
            {
                if (_paymentMethodsEditableListViewModel == null)
                    _paymentMethodsEditableListViewModel = new PaymentMethodsEditableListViewModel(false);

                return _paymentMethodsEditableListViewModel;
            }
            set
            {
                _paymentMethodsEditableListViewModel = value;
                NotifyPropertyChanged("PaymentMethodsEditableListViewModel");
            }
        }

        public CarriageTypesEditableListViewModel CarriageTypesEditableListViewModel
        {
            get
            {
                if (_carriageTypesEditableListViewModel == null)
                    _carriageTypesEditableListViewModel = new CarriageTypesEditableListViewModel(false);

                return _carriageTypesEditableListViewModel;
            }
            set
            {
                _carriageTypesEditableListViewModel = value;
                NotifyPropertyChanged("CarriageTypesEditableListViewModel");
            }
        }

        public TransportTypesEditableListViewModel TransportTypesEditableListViewModel
        {
            get
            {
                if (_transportTypesEditableListViewModel == null)
                    _transportTypesEditableListViewModel = new TransportTypesEditableListViewModel(false);

                return _transportTypesEditableListViewModel;
            }
            set
            {
                _transportTypesEditableListViewModel = value;
                NotifyPropertyChanged("TransportTypesEditableListViewModel");
            }
        }

        public CurrenciesEditableListViewModel CurrenciesEditableListViewModel
        {
            get
            {
                if (_currenciesEditableListViewModel == null)
                    _currenciesEditableListViewModel = new CurrenciesEditableListViewModel(false);

                return _currenciesEditableListViewModel;
            }
            set
            {
                _currenciesEditableListViewModel = value;
                NotifyPropertyChanged("CurrenciesEditableListViewModel");
            }
        }

        public CarriersEditableListViewModel CarriersEditableListViewModel
        {
            get
            {
                if (_carriersEditableListViewModel == null)
                    _carriersEditableListViewModel = new CarriersEditableListViewModel(false);

                return _carriersEditableListViewModel;
            }
            set
            {
                _carriersEditableListViewModel = value;
                NotifyPropertyChanged("CarriersEditableListViewModel");
            }
        }

        public List<ERP.Database.TransactionType> TransactionTypesList
        {
            get
            {
                if (_transactionTypesList == null)
                {
                    // Only transaction types whose TreatmentId equals the inbound treatment id
                    // from the settings are offered. The value is assigned through the property,
                    // so bindings are notified on first load.
                    int treatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");
                    TransactionTypesList = App.DatabaseContext.TransactionTypes
                        .Where(x => x.TreatmentId == treatmentId)
                        .ToList();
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
                // States come from the "ProductTransactionStates" combo items, shown by their
                // "Name" field.
                if (_stateComboBoxViewModel == null)
                    _stateComboBoxViewModel = new ComboBoxItemsListViewModel("ProductTransactionStates", "Name");

                return _stateComboBoxViewModel;
            }
            set
            {
                _stateComboBoxViewModel = value;
                NotifyPropertyChanged("StateComboBoxViewModel");
            }
        }

        public DelegateCommand UpdateRowsRecapCommand
        {
            get
            {
                if (_updateRowsRecapCommand == null)
                {
                    // The recap command has no can-execute check, so it is always enabled.
                    _updateRowsRecapCommand = new DelegateCommand(
                        param => UpdateRowsRecap()
                    );
                }

                return _updateRowsRecapCommand;
            }
        }

        public DelegateCommand OpenPalletMovementsCommand
        {
            get
            {
                if (_openPalletMovementsCommand == null)
                {
                    // Pallet movements are enabled only when the transaction could be saved.
                    // OnValidationTickElapsed re-evaluates this periodically.
                    _openPalletMovementsCommand = new DelegateCommand(
                        param => OpenPalletMovements(),
                        param => CanOpenPalletMovements()
                    );
                }

                return _openPalletMovementsCommand;
            }
        }
        public DelegateCommand OpenExpenseCommand
        {
            get
            {
                if (_openExpenseCommand == null)
                {
                    // Like the pallet command, the expense command depends on CanSave.
                    _openExpenseCommand = new DelegateCommand(
                        param => OpenExpense(),
                        param => CanOpenExpense()
                    );
                }

                return _openExpenseCommand;
            }
        }

        private bool _canSaveTransaction;

        /// <summary>
        /// Mirrors the last result of CanSave so the view can bind to it. It is updated as a side
        /// effect of each CanSave call.
        /// </summary>
        public bool CanSaveTransaction
        {
            get
            {
                return _canSaveTransaction;
            }
            set
            {
                _canSaveTransaction = value;
                NotifyPropertyChanged(nameof(CanSaveTransaction));
            }
        }

        /// <summary>
        /// Uses the shared application context, so changes made here are visible to, and saved or
        /// reverted with, everything else tracked in it. The entity subscription must come after
        /// InitializeViewModel so the default-filling handler sees a ready Model.
        /// </summary>
        public InboundProductTransactionEditViewModel(IEditableListViewModel<ProductTransactionModel, ProductTransaction> editableListViewModel, ProductTransactionModel model) : base(editableListViewModel, model, null)
        {
            DbContext = App.DatabaseContext;
            InitializeViewModel();

            Model.ReloadHolderNavigationProperty();

            Model.Entity.PropertyChanged += OnEntityPropertyChanged;
        }

        public override Task OnValidationTickElapsed()
        {
            // The pallet movements command depends on CanSave, which changes with validation, so
            // its enabled state is refreshed on every validation tick before the base validation
            // runs.
            OpenPalletMovementsCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Only CustomerId and SupplierId are handled. A null or zero id leaves every other field
        /// untouched. Because First is used, an id with no matching row throws.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CustomerId")
            {
                if ((Model.Entity.CustomerId ?? 0) != 0)
                {
                    // Loads the customer from the shared context and overwrites payment method,
                    // deadline, carriage type, transport type and currency with its defaults.
                    // Discount1 takes the customer's Discount2, 0 when that is null, and Discount2
                    // is reset to 0. For example, a customer with Discount2 = 5 gives Discount1 =
                    // 5 and Discount2 = 0.
                    Model.Entity.Customer = App.DatabaseContext.Customers.First(x => x.Id == Model.Entity.CustomerId);
                    Model.Entity.PaymentMethodId = Model.Entity.Customer.PaymentMethodId;
                    Model.Entity.DeadlineId = Model.Entity.Customer.DeadlineId;
                    Model.Entity.CarriageTypeId = Model.Entity.Customer.CarriageTypeId;
                    Model.Entity.TransportTypeId = Model.Entity.Customer.TransportTypeId;
                    Model.Entity.Discount1 = (Model.Entity.Customer.Discount2 ?? 0);
                    Model.Entity.Discount2 = 0;
                    Model.Entity.CurrencyId = Model.Entity.Customer.CurrencyId;
                }
            }
            if (e.PropertyName == "SupplierId")
            {
                if ((Model.Entity.SupplierId ?? 0) != 0)
                {
                    // Same defaulting as for a customer, but from the supplier, so whichever of
                    // the two was set last wins.
                    Model.Entity.Supplier = App.DatabaseContext.Suppliers.First(x => x.Id == Model.Entity.SupplierId);
                    Model.Entity.PaymentMethodId = Model.Entity.Supplier.PaymentMethodId;
                    Model.Entity.DeadlineId = Model.Entity.Supplier.DeadlineId;
                    Model.Entity.CarriageTypeId = Model.Entity.Supplier.CarriageTypeId;
                    Model.Entity.TransportTypeId = Model.Entity.Supplier.TransportTypeId;
                    Model.Entity.Discount1 = (Model.Entity.Supplier.Discount2 ?? 0);
                    Model.Entity.Discount2 = 0;
                    Model.Entity.CurrencyId = Model.Entity.Supplier.CurrencyId;

                    // Set up deposit from supplier
                    if (TransactionTypeModel.Entity.SubcontractorTreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorUnLoad") && !Model.Entity.Supplier.DepositId.IsNullOrZero())
                        Model.Entity.HolderDeposit = App.DatabaseContext.Deposits.Where(x => x.Id == Model.Entity.Supplier.DepositId).First();
                }
            }
        }

        /// <summary>
        /// Enabling this command depends only on whether the transaction can currently be saved.
        /// </summary>
        private bool CanOpenPalletMovements() => CanSave();
        private async void OpenPalletMovements()
        {
            // Flushes all pending changes of the shared context. It is async void, so the caller
            // neither awaits it nor sees its exceptions.
            await App.DatabaseContext.SaveChangesAsync();
        }

        private bool CanOpenExpense() => CanSave();
        public void OpenExpense()
        {
            // Hosts the expense control in a fixed 400x200 child window, centered and without a
            // maximize button, bound to this transaction's model.
            Child window = new Child(new ERP.Core.UserControls.ProductTransactions.InboundProductTransactionExpense(Model))
            {
                Width = 400,
                Height = 200,
                ShowMaxRestoreButton = false,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Normal
            };

            (window.DataContext as BaseViewModel).Window = window;
            // Before opening, the control's view model gets a reference to its own window; this
            // requires the control's DataContext to be a BaseViewModel. The window opens as a
            // dialog owned by this edit window.
            WindowsManager.OpenWindowDialog(window, Window, "Entities.ProductTransactions.ProductTransactionExpense.Label");
        }

        public override async Task CancelAsync()
        {
            // Closes the dialog on the UI thread, then reverts every pending change in the shared
            // context, not only those of this transaction.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { CloseDialog(); }));
            var entries = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != EntityState.Unchanged).ToList();
            foreach (var entry in entries)
            {
                switch (entry.State)
                {
                    // Added entities are detached so they are dropped, deleted ones are restored
                    // to Unchanged, and modified ones get their original values copied back before
                    // being marked Unchanged.
                    case EntityState.Added:
                        entry.State = EntityState.Detached;
                        break;
                    case EntityState.Deleted:
                        entry.State = EntityState.Unchanged;
                        break;
                    case EntityState.Modified:
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        entry.State = EntityState.Unchanged;
                        break;
                }
            }
        }

        public override bool CanOpenNotes()
        {
            // Notes can only be opened while the transaction is in a savable state, on top of the
            // base rule.
            return base.CanOpenNotes() && CanSave();
        }

        public override bool CanSave()
        {
            // Caches the result in CanSaveTransaction, which raises a change notification each
            // time CanSave is evaluated.
            CanSaveTransaction = base.CanSave();
            return CanSaveTransaction;
        }

        public override async Task<bool> SaveAsync()
        {
            // The wait cursor set here is cleared on both the success and error paths below.
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { CloseDialog(); }));
            // Counter for regular rows. A row whose RowNumber is already set keeps it, but the
            // counter still advances. For example, rows with RowNumber 0, 5, 0 end as 0, 5, 2.
            int rowNumber = 0;
            // Save first rows
            foreach (ProductTransactionRow row in Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted && !x.IsPalletMovement))
            {
                if (row.RowNumber == 0)
                    row.RowNumber = rowNumber;

                if (Model.ProductTransactionRowsEditableListViewModel.ModelsList.Any())
                {
                    // additional pallets in this row
                    List<ProductTransactionRowPallet> removeList = App.DatabaseContext.ProductTransactionRowPallets.Include(x => x.Pallet).Where(x => x.ProductTransactionRowId == row.Id).ToList()
                        .Except(Model.ProductTransactionRowsEditableListViewModel.ModelsList[rowNumber].InboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Select(x => x.Entity)).ToList();
                }

                // Attaches each non-deleted pallet to its row. A pallet is only linked to this row
                // as its inbound row when it has no inbound row yet, so pallets that came in
                // through another transaction keep their origin.
                foreach (ProductTransactionRowPallet rowPallet in row.ProductTransactionRowPallets.Where(x => !x.IsDeleted))
                {
                    rowPallet.ProductTransactionRowId = row.Id;
                    rowPallet.ProductTransactionRow = row;

                    if (rowPallet.Pallet.InboundProductTransactionRowId == null)
                    {
                        rowPallet.Pallet.InboundProductTransactionRow = row;
                        rowPallet.Pallet.InboundProductTransactionRowId = row.Id;
                    }
                }

                rowNumber++;
            }

            // Save pallets movements last
            rowNumber = -1;
            foreach (ProductTransactionRow row in Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted && x.IsPalletMovement))
            {
                row.RowNumber = rowNumber;
                rowNumber--;
            }

            // This first save lets newly added pallets get their database ids before the SSCC is
            // built from PalletId below.
            App.DatabaseContext.SaveChanges();

            foreach (ProductTransactionRow row in Model.Entity.ProductTransactionRows)
            {
                foreach (ProductTransactionRowPallet rowPallet in row.ProductTransactionRowPallets)
                {
                    // Only pallets with an empty SSCC get one built from their id, and the barcode
                    // is set to the same value. Already coded pallets are left as they are.
                    if (rowPallet.Pallet.Sscc == "")
                    {
                        rowPallet.Pallet.Sscc = Utility.BuildSscc(rowPallet.PalletId);
                        rowPallet.Pallet.Barcode = rowPallet.Pallet.Sscc;
                    }
                }
            }

            int returnStatus;

            // prima di salvarlo e farlo diventare DEFINITIVO, lo stato viene cambiato come se fosse stato stampato il documento (quindi l'operazione successiva che si dovrebbe eseguire è la STAMPA del documento)
            if (Model.Entity.StateId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing"))
                Model.Entity.StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");

            // The second save writes the SSCC codes and the state change. The parent list is then
            // refiltered so it shows the saved values.
            returnStatus = await App.DatabaseContext.SaveChangesAsync();
            SourceEditableListViewModel.Filter();

            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
            }));

            // Printing runs once SaveChangesAsync has completed, whatever number of written
            // entries it reports, including zero on a re-save.
            if (returnStatus >= 0)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveSuccess.Snackbar"));
                }));
                // An indeterminate progress dialog stays open while all PDFs are produced. Each
                // export adds its file paths to labels, in the order recap, pallet labels, then
                // order status.
                var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty, false);
                loader.SetIndeterminate();

                var labels = new List<string>();

                //Export recap
                labels.AddRange(await ExportRecap());

                //Export product transaction
                labels.AddRange(await Export());

                //Export orders
                if (CustomizedCode.IsDallavik() || CustomizedCode.IsVellalor())
                    labels.AddRange(await _exportProductionOrderRows());

                await loader.CloseAsync();

                // Starts the collected files only after the progress dialog has closed.
                labels.StartAll();

                System.Windows.Input.Mouse.OverrideCursor = null;
                return true;
            }

            System.Windows.Input.Mouse.OverrideCursor = null;

            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
            }));

            return false;
        }

        public override void OpenNotes(object param)
        {
            // Notes are stored through the shared context's NoteUsages and Notes sets and bound to
            // this transaction's model.
            NotesViewModel<ProductTransaction, ProductTransactionModel> notesViewModel = new NotesViewModel<ProductTransaction, ProductTransactionModel>(App.DatabaseContext.NoteUsages, App.DatabaseContext.Notes, Model);
            NotesWindow noteWindow = new NotesWindow(notesViewModel);
            WindowsManager.OpenWindowDialog(noteWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        public override bool CanDelete()
        {
            // Deletion is blocked as soon as any row reports that one of its pallets has already
            // been used. A transaction with no rows can be deleted.
            return !Model.ProductTransactionRowsEditableListViewModel.ModelsList.Any(x => x.InboundProductTransactionRowPalletsEditableListViewModel.HasPalletsBeenUsed);
        }

        private void UpdateRowsRecap()
        {
            // Raising RowsRecap on the model makes bound views recompute the recap.
            Model.NotifyPropertyChanged("RowsRecap");
        }

        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed on every call; the flag below only guards the
            // unsubscription work in this class.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (var row in Model.ProductTransactionRowsEditableListViewModel.ModelsList)
                    {
                        // Pallets with later movements are skipped here. For the rest, the row
                        // handlers are removed from the pallet and from the row-pallet entity. The
                        // Pallet check covers row pallets with no pallet loaded.
                        foreach (var rowPallet in row.InboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(x => !x.HasLaterMovements))
                        {
                            if (rowPallet.Entity.Pallet != null)
                                rowPallet.Entity.Pallet.PropertyChanged -= row.OnPalletPropertyChanged;
                            rowPallet.Entity.PropertyChanged -= row.OnProductTransactionRowPalletPropertyChanged;
                        }
                        // After the pallet handlers, each row's collection handler and its own
                        // property handlers are removed too.
                        row.InboundProductTransactionRowPalletsEditableListViewModel.ModelsList.CollectionChanged -= row.OnInboundCollectionChanged;
                        row.UnsetPropertyChangedEvents();
                    }
                }

                disposedValue = true;
            }
        }

        #region export

        /// <summary>
        /// Labels are produced only when the transaction's deposit handles UDC. A DepositId with no
        /// matching deposit makes First throw.
        /// </summary>
        public async Task<List<string>> Export()
        {
            var files = new List<string>();
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                Deposit deposit = dbContext.Deposits.Where(x => x.Id == Model.Entity.DepositId).AsNoTracking().First(); // Deposito di disposizione merce
                if (deposit.IsUdcHandled)
                {
                    var productTransactionRowModels = new List<ProductTransactionRowModel>();
                    Product product;
                    foreach (ProductTransactionRowModel productTransactionRowModel in Model.ProductTransactionRowsEditableListViewModel.ModelsList)
                    {
                        // A row is considered only if its product group is UDC handled and
                        // requires labels. A missing product throws through First.
                        product = dbContext.Products.Include(x => x.ProductGroup).Where(x => x.Id == productTransactionRowModel.Entity.ProductId).AsNoTracking().First();
                        if (product.ProductGroup.IsUdcHandled && product.ProductGroup.IsLabelRequired)
                        {
                            if (product.ProductGroup.IsExternalLabelPrinting)
                            {
                                // Rows printed on an external printer that come from a production
                                // order get no PDF here. Their pallets are marked as printed,
                                // logged for data sync, saved at once, and the row is skipped.
                                if (productTransactionRowModel.Entity.ProductionOrderRowId != null)
                                {
                                    // stampa in stampante esterna
                                    foreach (ProductTransactionRowPallet rowPallet in dbContext.ProductTransactionRowPallets.Include(x => x.Pallet)
                                        .Where(x => x.ProductTransactionRowId == productTransactionRowModel.Entity.Id))
                                    {
                                        rowPallet.Pallet.HasBeenPrinted = true;
                                        SyncDataLog.Write(dbContext, DrDataTransferClass.Pallets, rowPallet.PalletId);
                                    }
                                    dbContext.SaveChanges();
                                    continue;
                                }
                            }
                            productTransactionRowModels.Add(productTransactionRowModel);
                        }
                    }
                    // Exports the collected rows starting from the first one.
                    files.AddRange(await _export(productTransactionRowModels, 0));
                }
            }
            return files;
        }
        /// <summary>
        /// Produces one PDF per row from index onward, each with that row's pallets as data and the
        /// "ProductTransactionRowPallet" template. It uses a separate context with lazy loading on.
        /// </summary>
        private async Task<List<string>> _export(List<ProductTransactionRowModel> productTransactionRowModels, int index)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;

                var files = new List<string>();
                while (index < productTransactionRowModels.Count())
                {
                    var pdfExporter = new PdfExporter<ProductTransactionRowPallet>();
                    pdfExporter.DataSource = productTransactionRowModels[index].InboundProductTransactionRowPalletsEditableListViewModel.ModelsList.ToList();

                    var pdfTemplate = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransactionRowPallet");
                    var pdfTemplateModel = new PdfTemplateModel(pdfTemplate);

                    var progress = new Progress<int>();
                    var exporting = Exporter.ExportTask(pdfExporter, pdfTemplateModel, basePath: null, fileName: null, progress: progress);
                    string file = await exporting;
                    files.Add(file);

                    ProductTransactionRowModel productTransactionRowModel = productTransactionRowModels[index];

                    // stampa palletts
                    foreach (ProductTransactionRowPallet rowPallet in dbContext.ProductTransactionRowPallets.Include(x => x.Pallet)
                        .Where(x => x.ProductTransactionRowId == productTransactionRowModel.Entity.Id))
                    {
                        rowPallet.Pallet.HasBeenPrinted = true;
                    }
                    index++;
                }

                await dbContext.SaveChangesAsync();

                return files;
            }
        }

        public async Task<List<string>> ExportRecap(bool sendableCopy = false)
        {
            // The sendableCopy flag is passed through unchanged.
            var result = await _exportRecap(sendableCopy);

            return result;
        }

        /// <summary>
        /// Any failure is turned into a snackbar message and an empty list, so SaveAsync goes on
        /// with the other exports.
        /// </summary>
        private async Task<List<string>> _exportRecap(bool sendableCopy = false)
        {
            try
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var files = new List<string>();

                    dbContext.Configuration.LazyLoadingEnabled = true;

                    // Loads deposit, holder deposit with city and province, carrier and trip onto
                    // the entity through the shared context, so the template can reach them. Null
                    // or zero ids are skipped, but a nonzero id with no row throws into the catch
                    // below.
                    if (!(Model.Entity.DepositId).IsNullOrZero())
                    {
                        Model.Entity.Deposit = App.DatabaseContext.Deposits.Include("City.Province").First(x => x.Id == Model.Entity.DepositId);
                    }

                    if (!Model.Entity.HolderDepositId.IsNullOrZero())
                    {
                        Model.Entity.HolderDeposit = App.DatabaseContext.Deposits.Include("City.Province").First(x => x.Id == Model.Entity.HolderDepositId);
                    }

                    if (!Model.Entity.CarrierId.IsNullOrZero())
                    {
                        Model.Entity.Carrier = App.DatabaseContext.Carriers.First(x => x.Id == Model.Entity.CarrierId);
                    }

                    if (!Model.Entity.TripId.IsNullOrZero())
                    {
                        Model.Entity.Trip = App.DatabaseContext.Trips.First(x => x.Id == Model.Entity.TripId);
                    }

                    // The recap is a single PDF built from the whole transaction model with the
                    // "InboundProductTransaction" template.
                    var pdfExporter = new PdfExporter<ProductTransaction> { DataSource = Model };

                    var pdfTemplate = App.DatabaseContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "InboundProductTransaction");
                    var pdfTemplateModel = new PdfTemplateModel(pdfTemplate);
                    string file = await Exporter.ExportTask(pdfExporter, pdfTemplateModel, basePath: null, fileName: null, progress: null);

                    files.Add(file);
                    return files;
                }
            }
            catch (Exception ex)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(ex.ToString());
                return new List<string>();
            }
        }

        private async Task<List<string>> _exportProductionOrderRows()
        {
            List<string> toBePrinted = new List<string>();

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                List<ProductionOrderRowModel> productionOrderRowModels = new List<ProductionOrderRowModel>();
                // Walks rows with a nonzero purchase order row and follows each one to its
                // production order row. Rows whose purchase row has no production row, or whose
                // production row is not found, add nothing.
                foreach (int? purchaseOrderRowId in Model.Entity.ProductTransactionRows.Where(x => x.PurchaseOrderRowId != null && x.PurchaseOrderRowId != 0).Select(x => x.PurchaseOrderRowId).ToList())
                {
                    int? productionOrderRowId = dbContext.PurchaseOrderRows.Where(x => x.Id == purchaseOrderRowId).Select(x => x.ProductionOrderRowId).FirstOrDefault();

                    if (productionOrderRowId != null)
                    {
                        // Eager-loads the order, quality, product with group and material, the
                        // sales order rows with their products, deliveries and the customer with
                        // city and province for the order status template.
                        ProductionOrderRow productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId)
                            .Include("Order")
                            .Include("Quality")
                            .Include("Product")
                            .Include("Product.ProductGroup")
                            .Include("Product.ProductGroup.Material")
                            .Include("Product.ProductGroup.Material")
                            .Include("Order.SalesOrderRows")
                            .Include("Order.SalesOrderRows.Product")
                            .Include("Order.SalesOrderRows.Product.ProductGroup")
                            .Include("Order.SalesOrderRows.Product.ProductGroup.Material")
                            .Include("Order.Customer")
                            .Include("Order.Customer.City")
                            .Include("Order.Customer.City.Province")
                            .Include("Order.SalesOrderRows.Deliveries")
                            .FirstOrDefault();
                        if (productionOrderRow != null)
                            productionOrderRowModels.Add(new ProductionOrderRowModel(productionOrderRow));
                    }
                }

                // With no production order rows, no PDF is made and an empty list is returned.
                // Otherwise all rows go into one "OrderStatus" document, and an empty path is not
                // added.
                if (productionOrderRowModels.Any())
                {
                    var pdfExporter = new PdfExporter<ProductionOrderRow>();
                    pdfExporter.DataSource = productionOrderRowModels;
                    var pdfTemplate = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "OrderStatus");
                    var pdfTemplateModel = new PdfTemplateModel(pdfTemplate);

                    var progress = new Progress<int>();
                    string file = await Exporter.ExportTask(pdfExporter, pdfTemplateModel, basePath: null, fileName: null, progress: progress);
                    if (!string.IsNullOrEmpty(file))
                        toBePrinted.Add(file);
                }
            }
            return toBePrinted;
        }

        #endregion export

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            // On a culture change, raises "Translated" on each state item so the combo re-reads
            // its translated labels.
            foreach (ComboBoxItemModel item in StateComboBoxViewModel.ModelsList)
            {
                item.NotifyPropertyChanged("Translated"); //refresh
            }
        }
    }
}
