/*
 * Drives the edit dialog for one outbound product transaction. It lazily builds the lookup lists
 * and combo dictionaries the form binds to, and it copies supplier and customer defaults into the
 * entity as those fields change. It also saves, numbers, prints and emails the document. Most
 * reads and saves go through the shared App.DatabaseContext, while some lookups and the counter
 * update open a short-lived ErpDatabaseContainer. SaveAsync closes the dialog, orders and links
 * rows and pallets, saves twice around numbering and SSCC generation, then exports and opens the
 * email dialog for printable types; CancelAsync instead reverts every pending change in the shared
 * context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.Pdf;
using FluentValidation;
using MahApps.Metro.Controls.Dialogs;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    #region usings

    #endregion

    /// <summary>
    /// Edit view model over a ProductTransactionModel and its ProductTransaction entity. The source
    /// list given to the constructor must be an OutboundProductTransactionsEditableListViewModel,
    /// because TransactionTypeModel is read from it.
    /// </summary>
    public class OutboundProductTransactionEditViewModel : BaseEditViewModel<ProductTransactionModel, ProductTransaction>
    {
        #region attributes

        #region combobox attributes

        /// <summary>
        /// Backing fields for the lookup search lists. Each is filled on the first read of its
        /// property and can be replaced through the setter, which notifies the binding.
        /// </summary>
        private CarriersSearchListViewModel _carriersSearchListViewModel;
        private TripsSearchListViewModel _tripsSearchListViewModel;
        /// <summary>
        /// The sub-carrier list reuses the carrier list type but is seeded from SubCarrierId
        /// instead of CarrierId.
        /// </summary>
        private CarriersSearchListViewModel _subCarriersSearchListViewModel;
        private CustomersSearchListViewModel _invoiceCustomersSearchListViewModel;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        private ProductTransactionsSearchListViewModel _linkedProductTransactionsSearchListViewModel;

        /// <summary>
        /// Combo dictionaries map an entity Id to its display text; each is built once and reused
        /// until replaced.
        /// </summary>
        private Dictionary<int, string> _userComboItems;
        private Dictionary<int, string> _plantsComboItems;
        private SalesAgentsEditableListViewModel _salesAgentsEditableListViewModel;
        private AppearancesEditableListViewModel _appearancesEditableListViewModel;
        private Dictionary<int, string> _depositsComboItems;
        /// <summary>
        /// Holds the last result of CanSave so the view can bind to it.
        /// </summary>
        private bool _canSaveTransaction;

        #endregion

        private DelegateCommand _updateRowsRecapCommand;

        private DelegateCommand _buildTripCommand;

        private DelegateCommand _openPalletMovementsCommand;

        /// <summary>
        /// Field reference so the polling can be stopped later; it is null-checked where stopped.
        /// </summary>
        private DispatcherTimer _canExecuteTimer;

        #endregion

        #region properties
        #region ComboBox properties

        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                // A null CarrierId becomes 0, which the list receives as its initial selection id,
                // so the form opens with the saved carrier selected.
                if (_carriersSearchListViewModel == null)
                {
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Model.Entity.CarrierId ?? 0, Window);
                }
                return _carriersSearchListViewModel;
            }
            set
            {
                _carriersSearchListViewModel = value;
                NotifyPropertyChanged(nameof(CarriersSearchListViewModel));
            }
        }

        public TripsSearchListViewModel TripsSearchListViewModel
        {
            get
            {
                if (_tripsSearchListViewModel == null)
                {
                    // Seeded from TripId; BuildTrip later changes the selection through
                    // SetSelectedModel rather than replacing this instance.
                    _tripsSearchListViewModel = new TripsSearchListViewModel(Model.Entity.TripId ?? 0, Window);
                }
                return _tripsSearchListViewModel;
            }
            set
            {
                _tripsSearchListViewModel = value;
                NotifyPropertyChanged(nameof(TripsSearchListViewModel));
            }
        }

        public CarriersSearchListViewModel SubCarriersSearchListViewModel
        {
            get
            {
                if (_subCarriersSearchListViewModel == null)
                {
                    _subCarriersSearchListViewModel = new CarriersSearchListViewModel(Model.Entity.SubCarrierId ?? 0, Window);
                }
                return _subCarriersSearchListViewModel;
            }
            set
            {
                _subCarriersSearchListViewModel = value;
                NotifyPropertyChanged(nameof(SubCarriersSearchListViewModel));
            }
        }

        public CustomersSearchListViewModel InvoiceCustomersSearchListViewModel
        {
            get
            {
                if (_invoiceCustomersSearchListViewModel == null)
                {
                    _invoiceCustomersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.InvoiceCustomerId ?? 0, Window);
                }
                return _invoiceCustomersSearchListViewModel;
            }
            set
            {
                _invoiceCustomersSearchListViewModel = value;
                NotifyPropertyChanged(nameof(InvoiceCustomersSearchListViewModel));
            }
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Only the first creation of this list registers the destination filter below;
                    // reading CustomersDestinationsSearchListViewModel there creates that list
                    // first if needed.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId ?? 0, Window);

                    // The lambda reads Model.Entity.CustomerId each time the paginator queries, so
                    // the filter follows later customer changes. With no customer (null or 0)
                    // every destination passes; otherwise only links of that customer pass. For
                    // example, CustomerId 12 keeps only rows whose CustomerId is 12.
                    CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => Model.Entity.CustomerId == 0 || Model.Entity.CustomerId == null || x.CustomerId == Model.Entity.CustomerId);
                }
                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
                NotifyPropertyChanged(nameof(CustomersSearchListViewModel));
            }
        }

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId ?? 0, Window);
                }
                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
                NotifyPropertyChanged(nameof(SuppliersSearchListViewModel));
            }
        }

        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    // With no destination the list opens without a selection.
                    if (Model.Entity.DestinationId.IsNullOrZero())
                    {
                        _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(Window);
                    }
                    else
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // The list is keyed by the customer-destination link row, not by the
                            // destination. The link for the current customer and destination is
                            // therefore looked up in an untracked query; if none exists, the list
                            // gets 0.
                            var selectedModel = dbContext.CustomersDestinations.Where(x => !x.IsDeleted).Where(x => x.DestinationId == Model.Entity.DestinationId && x.CustomerId == Model.Entity.CustomerId).AsNoTracking().FirstOrDefault();
                            _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(selectedModel?.Id ?? 0, Window);
                        }
                    }
                }
                return _customersDestinationsSearchListViewModel;
            }
            set
            {
                _customersDestinationsSearchListViewModel = value;
                NotifyPropertyChanged(nameof(CustomersDestinationsSearchListViewModel));
            }
        }

        public ProductTransactionsSearchListViewModel LinkedProductTransactionsSearchListViewModel
        {
            get
            {
                if (_linkedProductTransactionsSearchListViewModel == null)
                {
                    // Seeded from LinkedProductTransactionId, or 0 when it is null.
                    _linkedProductTransactionsSearchListViewModel = new ProductTransactionsSearchListViewModel(Model.Entity.LinkedProductTransactionId ?? 0, Window);
                }
                return _linkedProductTransactionsSearchListViewModel;
            }
            set
            {
                _linkedProductTransactionsSearchListViewModel = value;
                NotifyPropertyChanged(nameof(LinkedProductTransactionsSearchListViewModel));
            }
        }

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var viewModel = new UserModel())
                    {
                        // Users are loaded with the Role include, and a null username shows as an
                        // empty string. The UserModel is disposed after ToDictionary has
                        // materialized the result.
                        _userComboItems = viewModel.GetEntities(x => x.isDeleted == false, new List<string> { "Role" }).Select(x => new { x.Id, Name = x.Username ?? "" }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _userComboItems;
            }
        }

        public Dictionary<int, string> PlantsComboItems
        {
            get
            {
                if (_plantsComboItems == null)
                {
                    using (var viewModel = new PlantModel())
                    {
                        // With a supplier chosen, only plants linked to it by a non-deleted
                        // SupplierPlants row are offered. The early return keeps the unfiltered
                        // query below from overwriting that result.
                        if (!Model.Entity.SupplierId.IsNullOrZero())
                        {
                            var includes = new List<string> { "SupplierPlants" };
                            _plantsComboItems =
                                viewModel.GetEntities(x => !x.IsDeleted && x.SupplierPlants.Any(x => !x.IsDeleted && x.SupplierId == Model.Entity.SupplierId), includes).Select(x => new { x.Id, Name = $"{x.Code} - {x.Name1}" }).ToDictionary(x => x.Id, x => x.Name);
                            return _plantsComboItems;
                        }
                        // Without a supplier every non-deleted plant is offered, labelled as Code
                        // and Name1; for example, Code P1 and Name1 North give "P1 - North".
                        _plantsComboItems =
                            viewModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Name = $"{x.Code} - {x.Name1}" }).ToDictionary(x => x.Id, x => x.Name);

                    }
                }
                return _plantsComboItems;
            }
            // UpdatePlantsComboItems assigns through this setter so the combo rebinds after a
            // supplier change.
            set
            {
                _plantsComboItems = value;
                NotifyPropertyChanged(nameof(PlantsComboItems));
            }
        }

        public SalesAgentsEditableListViewModel SalesAgentsEditableListViewModel
        {
            get
            {
                // Built once on first read and reused for the lifetime of this view model.
                _salesAgentsEditableListViewModel ??= new SalesAgentsEditableListViewModel(false);
                return _salesAgentsEditableListViewModel;
            }
        }

        public AppearancesEditableListViewModel AppearancesEditableListViewModel
        {
            get
            {
                _appearancesEditableListViewModel ??= new AppearancesEditableListViewModel(false);
                return _appearancesEditableListViewModel;
            }
        }

        private TransactionTypeModel _transactionTypeModel { get; set; }
        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                if (_transactionTypeModel == null)
                {
                    // The as cast gives null when the source list is another type, and the next
                    // line would then throw. The resolved type model is cached in the backing
                    // field.
                    var orderControlViewModel = SourceEditableListViewModel as OutboundProductTransactionsEditableListViewModel;

                    _transactionTypeModel = orderControlViewModel.TransactionTypeModel;
                }
                return _transactionTypeModel;
            }
            set
            {
                _transactionTypeModel = value;
                NotifyPropertyChanged(nameof(TransactionTypeModel));
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (var viewModel = new DepositModel())
                    {
                        // Labels join Code and Description with " - ".
                        _depositsComboItems = viewModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Name = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _depositsComboItems;
            }
        }

        private Dictionary<int, string> _holderDepositsComboItems { get; set; }
        public Dictionary<int, string> HolderDepositsComboItems
        {
            get
            {
                if (_holderDepositsComboItems == null)
                {
                    using (var viewModel = new DepositModel())
                    {
                        // Same query as DepositsComboItems but a separate dictionary instance, so
                        // the holder deposit combo has its own item source.
                        _holderDepositsComboItems = viewModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Name = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _holderDepositsComboItems;
            }
        }

        private DeadlinesEditableListViewModel _deadlinesEditableListViewModel { get; set; }
        public DeadlinesEditableListViewModel DeadlinesEditableListViewModel
        {
            get
            {
                if (_deadlinesEditableListViewModel == null)
                {
                    // Created on first read and replaceable through the setter, like the other
                    // editable lists below.
                    _deadlinesEditableListViewModel = new DeadlinesEditableListViewModel(false);
                }
                return _deadlinesEditableListViewModel;
            }
            set
            {
                _deadlinesEditableListViewModel = value;
                NotifyPropertyChanged(nameof(DeadlinesEditableListViewModel));
            }
        }

        private PaymentMethodsEditableListViewModel _paymentMethodsEditableListViewModel { get; set; }
        public PaymentMethodsEditableListViewModel PaymentMethodsEditableListViewModel
        {
            get
            {
                if (_paymentMethodsEditableListViewModel == null)
                {
                    _paymentMethodsEditableListViewModel = new PaymentMethodsEditableListViewModel(false);
                }
                return _paymentMethodsEditableListViewModel;
            }
            set
            {
                _paymentMethodsEditableListViewModel = value;
                NotifyPropertyChanged(nameof(PaymentMethodsEditableListViewModel));
            }
        }

        private CarriageTypesEditableListViewModel _carriageTypesEditableListViewModel { get; set; }
        public CarriageTypesEditableListViewModel CarriageTypesEditableListViewModel
        {
            get
            {
                if (_carriageTypesEditableListViewModel == null)
                {
                    _carriageTypesEditableListViewModel = new CarriageTypesEditableListViewModel(false);
                }
                return _carriageTypesEditableListViewModel;
            }
            set
            {
                _carriageTypesEditableListViewModel = value;
                NotifyPropertyChanged(nameof(CarriageTypesEditableListViewModel));
            }
        }

        private TransportTypesEditableListViewModel _transportTypesEditableListViewModel { get; set; }
        public TransportTypesEditableListViewModel TransportTypesEditableListViewModel
        {
            get
            {
                if (_transportTypesEditableListViewModel == null)
                {
                    _transportTypesEditableListViewModel = new TransportTypesEditableListViewModel(false);
                }
                return _transportTypesEditableListViewModel;
            }
            set
            {
                _transportTypesEditableListViewModel = value;
                NotifyPropertyChanged(nameof(TransportTypesEditableListViewModel));
            }
        }

        private CurrenciesEditableListViewModel _currenciesEditableListViewModel { get; set; }
        public CurrenciesEditableListViewModel CurrenciesEditableListViewModel
        {
            get
            {
                if (_currenciesEditableListViewModel == null)
                {
                    _currenciesEditableListViewModel = new CurrenciesEditableListViewModel(false);
                }
                return _currenciesEditableListViewModel;
            }
            set
            {
                _currenciesEditableListViewModel = value;
                NotifyPropertyChanged(nameof(CurrenciesEditableListViewModel));
            }
        }

        private CarriersEditableListViewModel _carriersEditableListViewModel { get; set; }
        public CarriersEditableListViewModel CarriersEditableListViewModel
        {
            get
            {
                _carriersEditableListViewModel ??= new CarriersEditableListViewModel(false);
                return _carriersEditableListViewModel;
            }
            set
            {
                _carriersEditableListViewModel = value;
                NotifyPropertyChanged(nameof(CarriersEditableListViewModel));
            }
        }

        private List<TransactionType> _transactionTypesList { get; set; }
        public List<TransactionType> TransactionTypesList
        {
            get
            {
                if (_transactionTypesList == null)
                {
                    // The treatment id for outbound types comes from application settings; only
                    // transaction types with that TreatmentId are listed.
                    var treatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
                    // Assigned through the property setter, so the backing field is filled and
                    // bindings are notified during the first read.
                    TransactionTypesList = App.DatabaseContext.TransactionTypes.Where(x => x.TreatmentId == treatmentId).ToList();
                }
                return _transactionTypesList;
            }
            set
            {
                _transactionTypesList = value;
                NotifyPropertyChanged(nameof(TransactionTypesList));
            }
        }

        private IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _stateComboBoxViewModel { get; set; }
        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> StateComboBoxViewModel
        {
            get
            {
                if (_stateComboBoxViewModel == null)
                {
                    // Items come from the ProductTransactionStates group and display their Name.
                    // OnCurrentCulturePropertyChangedEventHandler refreshes them when the culture
                    // changes.
                    _stateComboBoxViewModel =
                        new ComboBoxItemsListViewModel("ProductTransactionStates", nameof(ComboBoxItem.Name));
                }
                return _stateComboBoxViewModel;
            }
            set
            {
                _stateComboBoxViewModel = value;
                NotifyPropertyChanged(nameof(StateComboBoxViewModel));
            }
        }

        #endregion

        public bool CanSaveTransaction
        {
            get => _canSaveTransaction;
            set
            {
                _canSaveTransaction = value;
                NotifyPropertyChanged(nameof(CanSaveTransaction));
            }
        }

        public DelegateCommand UpdateRowsRecapCommand
        {
            get
            {
                // Commands are created on first read. This one is built without a CanExecute
                // delegate and only raises a RowsRecap change.
                if (_updateRowsRecapCommand is null)
                {
                    _updateRowsRecapCommand = new DelegateCommand(_ => UpdateRowsRecap());
                }
                return _updateRowsRecapCommand;
            }
        }

        public DelegateCommand BuildTripCommand
        {
            get
            {
                if (_buildTripCommand is null)
                {
                    // Executable only while CanBuildTrip holds. The constructor's timer re-raises
                    // CanExecuteChanged because that condition depends on entity fields.
                    _buildTripCommand = new DelegateCommand(_ => BuildTrip(), _ => CanBuildTrip());
                }
                return _buildTripCommand;
            }
        }
        public DelegateCommand OpenPalletMovementsCommand
        {
            get
            {
                if (_openPalletMovementsCommand is null)
                {
                    // Its CanExecute goes through CanSave, so every evaluation also refreshes
                    // CanSaveTransaction.
                    _openPalletMovementsCommand = new DelegateCommand(_ => OpenPalletMovements(), _ => CanOpenPalletMovements());
                }
                return _openPalletMovementsCommand;
            }
        }

        #endregion

        public OutboundProductTransactionEditViewModel(IEditableListViewModel<ProductTransactionModel, ProductTransaction> editableListViewModel, ProductTransactionModel model) : base(editableListViewModel, model)
        {
            // The entity handler is attached only after base initialization and the holder reload,
            // so changes made during that setup do not trigger the supplier and customer cascades.
            InitializeViewModel();
            Model.ReloadHolderNavigationProperty();
            // Reading TransactionTypeModel here resolves it from the source list. Export and send
            // are enabled only for types marked ShouldBePrinted.
            if (TransactionTypeModel.Entity.ShouldBePrinted)
            {
                IsExportEnabled = true;
                IsSendEnabled = true;
            }
            // Supplier, customer and destination changes on the entity are routed to
            // _onEntityPropertyChanged, which fills dependent fields.
            Model.Entity.PropertyChanged += _onEntityPropertyChanged;
            // The conditions behind these two commands depend on entity fields that do not notify
            // the commands. Polling every 2 seconds keeps the buttons' enabled state current. The
            // timer is stopped when save or cancel closes the dialog.
            var timer = new DispatcherTimer();
            _canExecuteTimer = timer;
            timer.Interval = TimeSpan.FromSeconds(2);
            timer.Tick += (sender, e) =>
            {
                OpenPalletMovementsCommand.RaiseCanExecuteChanged();
                BuildTripCommand.RaiseCanExecuteChanged();
            };
            timer.Start();
        }
        private bool CanBuildTrip()
        {
            var date = Model.TransportDateTime;
            // A trip can be built only when a carrier is chosen and no trip is set yet. After
            // BuildTrip sets TripId, this becomes false and the button updates on the next timer
            // tick.
            return Model.Entity.CarrierId.HasValue && !Model.Entity.TripId.HasValue;
        }

        private void BuildTrip()
        {
            // TripModel.Build creates the trip from this transaction. Its Id is stored on the
            // entity, and the trip search list selects it so the combo shows the new trip.
            var trip = TripModel.Build(Model);
            Model.Entity.TripId = trip.Id;
            this.TripsSearchListViewModel.SetSelectedModel(trip.Id);
        }

        private bool CanOpenPalletMovements()
        {
            // Tied to CanSave, so pallet movements open only when the transaction could be saved.
            return CanSave();
        }

        private async void OpenPalletMovements()
        {
            // Persists the pending changes of the shared context and does nothing else.
            await App.DatabaseContext.SaveChangesAsync();
        }

        public override async Task CancelAsync()
        {
            // The dialog is closed on the UI thread, and the timer is stopped so it no longer
            // raises command checks for a closed editor.
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
            _canExecuteTimer?.Stop();

            // Entries are collected with ToList before changing their states, because detaching or
            // resetting entries inside the loop would alter the tracker being enumerated. All
            // tracked entries of the shared context are reverted, not only those of this
            // transaction.
            var modifiedEntities = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != EntityState.Unchanged).ToList();

            foreach (var entry in modifiedEntities)
            {
                switch (entry.State)
                {
                    case EntityState.Modified:
                        // Original values are copied back before the entry is marked Unchanged, so
                        // the in-memory entity shows the loaded data again.
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        entry.State = EntityState.Unchanged;
                        break;
                    case EntityState.Added:
                        // New entities are detached, so the context no longer tracks them.
                        entry.State = EntityState.Detached;
                        break;
                    case EntityState.Deleted:
                        // Marking the entry Unchanged cancels its pending delete.
                        entry.State = EntityState.Unchanged;
                        break;
                    default: break;
                }
            }
        }

        public override bool CanOpenNotes()
        {
            // Notes open only if the base allows it and the transaction could currently be saved.
            return base.CanOpenNotes() && CanSave();
        }

        public override bool CanSave()
        {
            // Each CanSave call stores the base result, so CanSaveTransaction bindings match the
            // last check.
            CanSaveTransaction = base.CanSave();
            return CanSaveTransaction;
        }

        public override async Task<bool> SaveAsync()
        {
            ProgressDialogController loader = null;
            try
            {
                // The wait cursor is reset on every exit path, including the error branch.
                Mouse.OverrideCursor = Cursors.Wait;
                // The dialog closes and the timer stops before any saving starts, so a failure
                // below leaves the editor closed with its edits still in the shared context.
                Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
                _canExecuteTimer?.Stop();
                // Rows shown in the list get 1-based numbers by position before the entity rows
                // are processed.
                _reorderProductTransactionRows();

                // The model keeps the transport date and time separately; copying it onto the
                // entity makes it part of the save.
                Model.Entity.TransportDateTime = Model.TransportDateTime;

                var index = 0;
                // Product rows (neither deleted nor pallet movements) are walked in collection
                // order with a 0-based index.
                var transactionRows = Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted && !x.IsPalletMovement);
                foreach (var transactionRow in transactionRows)
                {
                    // Only rows still numbered 0, which the reorder above did not reach, take
                    // their position. For example, such a row in third place gets 2.
                    if (transactionRow.RowNumber == 0)
                    {
                        transactionRow.RowNumber = index;
                    }


                    foreach (var transactionRowPallet in transactionRow.ProductTransactionRowPallets.Where(x => !x.IsDeleted))
                    {
                        // Each live pallet link is tied back to its row by both id and navigation
                        // property, so the context can also link rows that have no database id
                        // yet.
                        transactionRowPallet.ProductTransactionRowId = transactionRow.Id;
                        transactionRowPallet.ProductTransactionRow = transactionRow;

                        // This applies to transaction types whose account type is not the Deposit
                        // id from settings. Pallets with no outbound row are marked as leaving on
                        // this row, while a pallet already assigned to an outbound row keeps it.
                        if (transactionRow.ProductTransaction.TransactionType.AccountTypeId != AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit"))
                        {
                            if (transactionRowPallet.Pallet.OutboundProductTransactionRowId == null)
                            {
                                transactionRowPallet.Pallet.OutboundProductTransactionRow = transactionRow;
                                transactionRowPallet.Pallet.OutboundProductTransactionRowId = transactionRow.Id;
                            }
                        }
                    }
                    index++;
                }

                // Pallet movement rows get negative numbers -1, -2 and so on in collection order,
                // keeping them apart from the non-negative numbers given to product rows above.
                index = -1;
                var palletMovementRows = Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted && x.IsPalletMovement);
                foreach (var transactionRow in palletMovementRows)
                {
                    transactionRow.RowNumber = index;
                    index--;
                }

                // This first save gives new rows and pallets their database ids, which the SSCC
                // generation below builds from.
                App.DatabaseContext.SaveChanges();

                // The progress dialog opens only on the print path; the same condition guards its
                // later use, so it is set whenever it is closed there.
                if (TransactionTypeModel.Entity.ShouldBePrinted && CanExport())
                {
                    loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
                    loader.SetIndeterminate();
                }

                // A transaction whose document number equals this literal gets the next code from
                // its counter.
                if (Model.Entity.DocumentNumber == "#######")
                {
                    // The counter work uses its own context and its own save, so the counter
                    // advance is stored separately from the shared context.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The counter is chosen for this model's table and the current session
                        // user.
                        var counter = CountersViewModel.GetCounter(Model.Table.Id, SessionHandler.GetUser(), dbContext);

                        var counterModel = Model.GetCounterModel(counter, dbContext);

                        // If no counter model is found, the number is left as it is, but the state
                        // below is still set.
                        if (counterModel != null)
                        {
                            var codeValue = counterModel.GetNextAvailableCodeAndId(out var counterIterationId, null, null);
                            Model.Entity.DocumentNumber = codeValue;
                            Model.Entity.DocumentNumberCounterId = counterIterationId;
                        }

                        await dbContext.SaveChangesAsync();
                    }

                    // The printed state id comes from settings and is stored by the second save.
                    Model.Entity.StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");
                }

                // Genera sscc dei bancali che ne sono sprovvisti
                var toGenerateSsccPallets = App.DatabaseContext.Pallets.Where(x => x.Sscc == "" && x.InboundProductTransactionRow.ProductTransactionId == Model.Entity.Id).ToList();
                // Pallets of this transaction with an empty SSCC get one built from their id,
                // which exists only after the first save. The barcode is set to the same value.
                foreach (Pallet pallet in toGenerateSsccPallets)
                {
                    pallet.Sscc = Utility.BuildSscc(pallet.Id);
                    pallet.Barcode = pallet.Sscc;
                }

                // The split markers on every outbound pallet model are cleared now that the split
                // rows have been saved.
                foreach (var productTransactionRowModel in Model.ProductTransactionRowsEditableListViewModel.ModelsList)
                {
                    foreach (var productTransactionRowPalletModel in productTransactionRowModel.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList)
                    {
                        productTransactionRowPalletModel.HasJustBeenSplitted = false;
                    }
                }
                // The second save stores the document number, state, SSCCs and pallet changes made
                // since the first save.
                await App.DatabaseContext.SaveChangesAsync();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveSuccess.Snackbar"));
                });

                // A sync log entry for the outbound delivery is written only when the model
                // reports changed rows.
                if (Model.ChangedProductTransactionRowModels.Any())
                {
                    SyncDataLog.Write(App.DatabaseContext, DrDataTransferClass.OutboundDelivery, Model.Entity.Id);
                }

                if (TransactionTypeModel.Entity.ShouldBePrinted && CanExport())
                {
                    // The transaction document is exported first, so it is the file later passed
                    // to the email dialog.
                    List<string> generatedFilesPath = new List<string>
                    {
                        await _export()
                    };

                    // A quality document is added only when some rows need one; an empty path
                    // means there is none.
                    string exportQualityPath = await _exportQuality(sendableCopy: true);
                    if (!string.IsNullOrEmpty(exportQualityPath))
                    {
                        generatedFilesPath.Add(exportQualityPath);
                    }

                    // The loader is closed before the files open and the email dialog appears.
                    await loader.CloseAsync();
                    generatedFilesPath.StartAll();
                    Mouse.OverrideCursor = null;
                    // The email dialog receives the first generated file, which is the transaction
                    // document.
                    _sendEmail(generatedFilesPath.First(), "MainWindow_DialogHost");
                }
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveSuccess.Snackbar"));
                });

                // Re-filtering the source list shows the saved data in the list behind the dialog.
                SourceEditableListViewModel.Filter();

                Mouse.OverrideCursor = null;
                return true;
            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = null;
                // The loader is still null when the print path was not reached, so it is closed
                // only if it exists and is open.
                if (loader != null && loader.IsOpen)
                {
                    await loader.CloseAsync();
                }
                Console.WriteLine(ex);
                // The failure is written to the console and to a crash log for the table, then
                // reported by snackbar; the method returns false instead of throwing.
                Utility.SaveCrashLogFile(Model.Table, ex);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                });
                return false;
            }
        }

        public override void OpenNotes(object param)
        {
            // Notes are read and written through the shared context's NoteUsages and Notes sets
            // for this model.
            NotesViewModel<ProductTransaction, ProductTransactionModel> notesViewModel =
            new NotesViewModel<ProductTransaction, ProductTransactionModel>(App.DatabaseContext.NoteUsages, App.DatabaseContext.Notes, Model);

            NotesWindow notesWin = new NotesWindow(notesViewModel);
            // The notes window opens as a dialog owned by this editor's window.
            WindowsManager.OpenWindowDialog(notesWin, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        public override bool CanDelete()
        {
            // Deletion is refused when any row's transformation pallets have already been used.
            // With no rows, All returns true and deletion is allowed.
            return Model.ProductTransactionRowsEditableListViewModel.ModelsList.All(x => !x.TransformationProductTransactionRowPalletsEditableListViewModel.HasPalletsBeenUsed);
        }

        private void UpdateRowsRecap()
        {
            // RowsRecap is computed by the model, so raising its change makes bindings read it
            // again after row edits.
            Model.NotifyPropertyChanged(nameof(Model.RowsRecap));
        }

        public override async Task Export()
        {
            // One indeterminate progress dialog covers the price check and both exports.
            var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
            loader.SetIndeterminate();
            try
            {
                // The address book details of the customer and destination are matched against
                // this address type id from settings.
                int DDTValue = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookCustomerAddressTypes:DespatchAdviceValue");
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The customer and destination are loaded untracked, with their address books
                    // and details, from a short-lived context.
                    var customer = dbContext.Customers.Include(x => x.AddressBooks).Include("AddressBooks.AddressBookDetails").Where(x => x.Id == Model.Entity.CustomerId).AsNoTracking().FirstOrDefault();
                    var destination = dbContext.Destinations.Include(x => x.AddressBooks).Include("AddressBooks.AddressBookDetails").Where(x => x.Id == Model.Entity.DestinationId).AsNoTracking().FirstOrDefault();

                    //Carica prezzi destinatari
                    if ((!Model.Entity.CustomerId.IsNullOrZero() && customer.AddressBooks.Where(x => !x.IsDeleted).SelectMany(x => x.AddressBookDetails).Any(x => x.AddressTypeId == DDTValue)) || (!Model.Entity.DestinationId.IsNullOrZero() && destination.AddressBooks.Where(x => !x.IsDeleted).SelectMany(x => x.AddressBookDetails).Any(x => x.AddressTypeId == DDTValue)))
                    {
                        // The user is asked only when the customer or the destination has a
                        // non-deleted address book with a detail of that type. Yes sends the
                        // priced document by email before the normal export.
                        var upd5 = System.Windows.MessageBox.Show(App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransaction.ConfirmSendPriceEmail.Label"), "", System.Windows.MessageBoxButton.YesNo);
                        switch (upd5)
                        {
                            case System.Windows.MessageBoxResult.Yes:
                                await _sendPriceEmail().ConfigureAwait(true);
                                break;
                            case System.Windows.MessageBoxResult.No:
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Any error in the price step is swallowed by the empty catch, so this export always
            // runs.
            List<string> generatedFilesPath = new List<string>
            {
                await _export()
            };

            // The quality document is added only when one was produced.
            string exportQualityPath = await _exportQuality(sendableCopy: true);
            if (!string.IsNullOrEmpty(exportQualityPath))
            {
                generatedFilesPath.Add(exportQualityPath);
            }

            await loader.CloseAsync();
            // Every generated file is opened once the loader is closed.
            generatedFilesPath.StartAll();
        }

        private async Task<string> _exportQuality(bool sendableCopy = false, Action<string> callback = null)
        {
            try
            {
                // The carrier is loaded into the navigation property so the template can print it.
                if(!Model.Entity.CarrierId.IsNullOrZero())
                {
                    Model.Entity.Carrier = App.DatabaseContext.Carriers.First(x => x.Id == Model.Entity.CarrierId);
                }
                ObservableCollection<ProductTransactionRowModel> modelsOperative = new ObservableCollection<ProductTransactionRowModel>();

                foreach(ProductTransactionRowModel model in Model.ProductTransactionRowsEditableListViewModel.ModelsList)
                {
                    // Only rows whose BOM detail needs a quality document and whose BOM is not of
                    // SHEET type are included.
                    if(model.BomDetail != null && model.BomDetail.IsCqNeeded && model.BomDetail.Bom.Type != (int)BomType.SHEET)
                    {
                        modelsOperative.Add(model);
                    }
                }
                if(modelsOperative.Count == 0)
                {
                    // An empty string tells callers there is nothing to add, while null from the
                    // catch signals a failed export.
                    return string.Empty;
                }
                IEnumerable<ProductTransactionRowModel> copies = new List<ProductTransactionRowModel>(modelsOperative);
                var exporter = new PdfExporter<ProductTransaction>()
                {
                    DataSource = copies
                };

                // The template used is the first one whose type item is named QualityDocument.
                var pdfTemplateModel = new PdfTemplateModel(App.DatabaseContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "QualityDocument"));

                var progress = new Progress<int>();

                // The export is awaited, so callers get the file name only after the file has been
                // written.
                string filename = await Exporter.ExportTask(exporter, pdfTemplateModel, null, null, progress, false, true);

                return filename;
            }
            catch (Exception e)
            {
                // Errors are reported with a snackbar and logged to the console, and null is
                // returned.
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(e.ToString());
                return null;
            }
        }

        #region export stampa

        private async Task<string> _export(bool sendableCopy = false, bool shouldSeePrice = false, Action<string> callback = null)
        {
            try
            {
                // ShouldSeePrice is set on the model before rendering; only _sendPriceEmail passes
                // true.
                Model.ShouldSeePrice = shouldSeePrice;
                // DepositId is not nullable, so it is wrapped in int? to reuse IsNullOrZero. The
                // deposit is loaded with its city and province for the template.
                if (!new int?(Model.Entity.DepositId).IsNullOrZero())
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
                // The supplier city is loaded only when a supplier is set and its CityId is
                // non-zero; the Supplier navigation must already be loaded at this point.
                if (!Model.Entity.SupplierId.IsNullOrZero() && !new int?(Model.Entity.Supplier.CityId).IsNullOrZero())
                {
                    Model.Entity.Supplier.City = App.DatabaseContext.Cities.Include("Province").First(x => x.Id == Model.Entity.Supplier.CityId);
                }
                // The trip navigation is filled so the template can show trip data.
                if (!Model.Entity.TripId.IsNullOrZero())
                {
                    Model.Entity.Trip = App.DatabaseContext.Trips.First(x => x.Id == Model.Entity.TripId);
                }

                IEnumerable<ProductTransactionModel> copies;
                // A sendable copy is always a single document, regardless of transport type.
                if (sendableCopy)
                {
                    copies = new List<ProductTransactionModel>() { Model };

                }
                else if (!Model.Entity.TransportTypeId.IsNullOrZero())
                {
                    // The transport type is loaded only if its navigation property is not set yet.
                    if (Model.Entity.TransportType == null)
                    {
                        Model.Entity.TransportType =
                            App.DatabaseContext.TransportTypes.First(x => x.Id == Model.Entity.TransportTypeId);
                    }

                    // CopiesDescriptions is split on ';' and passed with CopiesNumber to
                    // MakeDdtCopiesFor. For example, "Original;Copy" splits into the two
                    // descriptions Original and Copy.
                    int copiesNumber = Model.Entity.TransportType.CopiesNumber;
                    List<string> descriptions =
                        Model.Entity.TransportType.CopiesDescriptions.Split(';').ToList();
                    copies = Model.MakeDdtCopiesFor(descriptions, copiesNumber);
                }
                else
                {
                    copies = new List<ProductTransactionModel>() { Model };
                }
                var exporter = new PdfExporter<ProductTransaction>()
                {
                    DataSource = copies
                };

                PdfTemplate pdftemplate = null;
                // The transaction type's own template is used when it has one; otherwise the
                // default template of type ProductTransaction is used.
                if (!TransactionTypeModel.Entity.PdfTemplateId.IsNullOrZero())
                {
                    pdftemplate = App.DatabaseContext.PdfTemplates.FirstOrDefault(x => x.Id == TransactionTypeModel.Entity.PdfTemplateId);
                }
                else
                {
                    pdftemplate = App.DatabaseContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransaction");
                }
                var pdfTemplateModel = new PdfTemplateModel(pdftemplate);

                // The attachment type named OutboundProductTransaction supplies the output base
                // path; when it is missing, the path passed is null.
                var attachmentType = App.DatabaseContext.AttachmentTypes.FirstOrDefault(x => x.Name == "OutboundProductTransaction");

                var progress = new Progress<int>();
                string filename = await Exporter.ExportTask(exporter, pdfTemplateModel, attachmentType?.AbsoluteBasePath, null, progress, false, true);

                // Page numbers are stamped using the number of copies, which enumerates the copy
                // sequence again.
                PdfUtils.SetPageNumbers(filename, copies.Count(), App.Resources);
                // Only a non-sendable export is stored as an attachment and triggers
                // ExportNewPallets; sendable copies just return the file.
                if (!sendableCopy)
                {
                    if (attachmentType == null)
                    {
                        // Without that attachment type, the user is told by snackbar and no
                        // attachment is added.
                        await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            MainWindow.Snackbar.MessageQueue.Enqueue("Allegato non aggiunto: Crea un Tipo di Allegato di nome OutboundProductTransaction")));
                    }
                    else
                    {
                        // The file is attached to the transaction and saved immediately.
                        var attachment = AttachmentModel.Build(filename, attachmentType.Id);
                        Model.AddAttachment(App.DatabaseContext, attachment);
                        await App.DatabaseContext.SaveChangesAsync();
                    }
                    NotifyPropertyChanged(nameof(Model));
                    Model.ExportNewPallets();
                }
                return filename;
            }
            catch (Exception e)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(e.ToString());
                return null;
            }

        }

        private void _reorderProductTransactionRows()
        {
            foreach (var productTransactionRowModel in Model.ProductTransactionRowsEditableListViewModel.ModelsList)
            {
                // Each row's number is its 1-based position in the list, so the first row gets 1;
                // IndexOf scans the list once per row.
                productTransactionRowModel.Entity.RowNumber = Model.ProductTransactionRowsEditableListViewModel.ModelsList.IndexOf(productTransactionRowModel) + 1;
            }
        }

        public override async void Send()
        {
            // Send exports a single sendable copy, so no attachment is saved and ExportNewPallets
            // is not called.
            var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
            loader.SetIndeterminate();
            string generatedFilePath = await _export(sendableCopy: true);
            await loader.CloseAsync();
            _sendEmail(generatedFilePath);
        }

        #endregion

        #region Email

        private void _sendEmail(string attachmentPath, string dialogHostIdentifier = null)
        {
            // The email is built from the model with the file as attachment and shown in a dialog,
            // where the user finishes sending it.
            var model = Model.BuildEmail(attachmentPath);

            var window = new MailWindow(model);

            WindowsManager.OpenWindowDialog(window, Window, Properties.Resources.Emails_EmailSend_Title_Label);
        }

        private async Task _sendPriceEmail()
        {
            try
            {
                // Exports a single copy with prices shown and sends it directly, without a dialog;
                // any failure is ignored.
                var path = await _export(sendableCopy: true, shouldSeePrice: true);
                var model = Model.BuildPriceEmail(path);
                App.MailSender.Send(model.Entity);
            }
            catch
            {
                // ignored
            }
        }
        #endregion

        #region UI Events

        private void _onEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The supplier and customer branches exclude each other, while the destination check
            // below runs for every event.
            if (e.PropertyName == nameof(ProductTransaction.SupplierId))
            {
                // Clearing the supplier does nothing, so the defaults already copied stay in
                // place.
                if (Model.Entity.SupplierId != null && Model.Entity.SupplierId != 0)
                {
                    // The supplier is loaded from the shared context, and its commercial defaults
                    // overwrite the transaction's current values.
                    Model.Entity.Supplier = App.DatabaseContext.Suppliers.First(x => x.Id == Model.Entity.SupplierId);
                    Model.Entity.PaymentMethodId = Model.Entity.Supplier.PaymentMethodId;
                    Model.Entity.DeadlineId = Model.Entity.Supplier.DeadlineId;
                    Model.Entity.CarriageTypeId = Model.Entity.Supplier.CarriageTypeId;
                    Model.Entity.TransportTypeId = Model.Entity.Supplier.TransportTypeId;
                    // Discount1 takes the supplier's Discount2, or 0 when that is null, and
                    // Discount2 is reset to 0.
                    Model.Entity.Discount1 = Model.Entity.Supplier.Discount2.GetValueOrDefault();
                    Model.Entity.Discount2 = 0;
                    Model.Entity.CurrencyId = Model.Entity.Supplier.CurrencyId;

                    // For subcontractor-load transaction types, the holder deposit becomes the
                    // supplier's deposit when the supplier has one.
                    if (TransactionTypeModel.Entity.SubcontractorTreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorLoad") && !Model.Entity.Supplier.DepositId.IsNullOrZero())
                    {
                        Model.Entity.HolderDeposit = App.DatabaseContext.Deposits.Where(x => x.Id == Model.Entity.Supplier.DepositId).First();
                    }

                    // With exactly one default link, that plant is picked; otherwise a single link
                    // of any kind is picked; otherwise the plant is cleared. For example, two
                    // plants with one default pick the default, and two with none clear it. These
                    // counts do not filter on IsDeleted.
                    if (Model.Entity.Supplier.SupplierPlants.Where(x => x.IsDefault).Count() == 1)
                    {
                        Model.Entity.PlantId = Model.Entity.Supplier.SupplierPlants.Where(x => x.IsDefault).First().PlantId;
                    }
                    else if (Model.Entity.Supplier.SupplierPlants.Count == 1)
                    {
                        Model.Entity.PlantId = Model.Entity.Supplier.SupplierPlants.First().PlantId;
                    }
                    else
                    {
                        Model.Entity.Plant = null;
                        Model.Entity.PlantId = null;
                    }
                    // The plant list is rebuilt so it offers only the new supplier's plants.
                    UpdatePlantsComboItems();
                }
            }
            else if (e.PropertyName == nameof(ProductTransaction.CustomerId))
            {
                // The same cascade applies to customers, and clearing the customer leaves the
                // fields as they were.
                if (Model.Entity.CustomerId != null && Model.Entity.CustomerId != 0)
                {
                    Model.Entity.Customer = App.DatabaseContext.Customers.First(x => x.Id == Model.Entity.CustomerId);
                    Model.Entity.PaymentMethodId = Model.Entity.Customer.PaymentMethodId;
                    Model.Entity.DeadlineId = Model.Entity.Customer.DeadlineId;
                    Model.Entity.CarriageTypeId = Model.Entity.Customer.CarriageTypeId;
                    Model.Entity.TransportTypeId = Model.Entity.Customer.TransportTypeId;
                    Model.Entity.Discount1 = Model.Entity.Customer.Discount2.GetValueOrDefault();
                    Model.Entity.Discount2 = 0;
                    Model.Entity.CurrencyId = Model.Entity.Customer.CurrencyId;
                    // Among non-deleted links, exactly one default picks that destination,
                    // otherwise a single link picks it, otherwise none is picked. Assigning
                    // DestinationId can feed the destination branch below when the entity raises
                    // that change.
                    if (Model.Entity.Customer.CustomerDestinations.Count(x => x.IsDefault && !x.IsDeleted) == 1)
                    {
                        Model.Entity.DestinationId = Model.Entity.Customer.CustomerDestinations.First(x => x.IsDefault && !x.IsDeleted).DestinationId;
                    }
                    else if (Model.Entity.Customer.CustomerDestinations.Count(x => !x.IsDeleted) == 1)
                    {
                        Model.Entity.DestinationId = Model.Entity.Customer.CustomerDestinations.First(x => !x.IsDeleted).DestinationId;
                    }
                    else
                    {
                        Model.Entity.Destination = null;
                        Model.Entity.DestinationId = null;
                    }
                }
            }

            //DESTINATION CHANGE
            if (e.PropertyName == nameof(ProductTransaction.DestinationId) && !Model.Entity.DestinationId.IsNullOrZero())
            {
                // This is a separate if, so it also runs when the DestinationId event arrives
                // during the customer cascade. The customer-destination link row for the current
                // pair is looked up untracked.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var destinationId = dbContext.CustomersDestinations.Where(x => !x.IsDeleted && x.CustomerId == Model.Entity.CustomerId && x.DestinationId == Model.Entity.DestinationId).AsNoTracking().FirstOrDefault()?.Id;

                    if (!destinationId.IsNullOrZero())
                    {
                        // The search list is set only when it shows a different link, which avoids
                        // reselecting the same row.
                        if (CustomersDestinationsSearchListViewModel.SelectedModel == null || CustomersDestinationsSearchListViewModel.SelectedModel.Entity.Id != destinationId)
                        {
                            CustomersDestinationsSearchListViewModel.SetSelectedModel(destinationId.Value);
                        }
                    }
                }

            }
        }

        public void UpdatePlantsComboItems()
        {
            // Runs the same queries as the PlantsComboItems getter but assigns through the setter,
            // so the combo is notified.
            using (var viewModel = new PlantModel())
            {
                if (!Model.Entity.SupplierId.IsNullOrZero())
                {
                    var includes = new List<string> { "SupplierPlants" };
                    PlantsComboItems =
                        viewModel.GetEntities(x => !x.IsDeleted && x.SupplierPlants.Any(x => !x.IsDeleted && x.SupplierId == Model.Entity.SupplierId), includes).Select(x => new { x.Id, Name = $"{x.Code} - {x.Name1}" }).ToDictionary(x => x.Id, x => x.Name);
                    // The early return keeps the supplier-filtered list from being replaced by the
                    // unfiltered one.
                    return;
                }
                PlantsComboItems =
                    viewModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Name = $"{x.Code} - {x.Name1}" }).ToDictionary(x => x.Id, x => x.Name);

            }
        }
        #endregion

        #region Localization

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            // A culture change makes every state item raise Translated, so its label is read again
            // in the new language.
            foreach (var model in StateComboBoxViewModel.ModelsList)
            {
                model.NotifyPropertyChanged("Translated");
            }
        }

        #endregion
    }
}
