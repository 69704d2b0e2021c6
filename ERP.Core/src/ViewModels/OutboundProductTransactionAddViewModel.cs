/*
 * A view model for the add window of an outbound product transaction. It creates a new
 * ProductTransaction in the shared App.DatabaseContext, fills in defaults and keeps related fields
 * in step as the user picks a supplier, customer or destination. It also feeds the lookup lists
 * and combo boxes that the window binds to. SaveAsync numbers the rows, gets a document number and
 * saves everything. When the transaction type asks for printing, it also builds the PDF copies,
 * the quality document and the emails. CancelAsync rolls back every pending change in the shared
 * context instead.
 */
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
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.Pdf;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ERP.Core.Properties;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace ERP.Core.ViewModels
{
    public class OutboundProductTransactionAddViewModel : BaseAddViewModel<ProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Each lazy search list below is built on first read with the owning Window, and the same
        /// instance is reused afterwards. A setter, where there is one, replaces the instance and
        /// notifies the view.
        /// </summary>
        private CarriersSearchListViewModel _carriersSearchListViewModel;
        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                if (_carriersSearchListViewModel == null)
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Window);
                return _carriersSearchListViewModel;
            }
        }

        private TripsSearchListViewModel _tripsSearchListViewModel;
        public TripsSearchListViewModel TripsSearchListViewModel
        {
            get
            {
                if (_tripsSearchListViewModel == null)
                    _tripsSearchListViewModel = new TripsSearchListViewModel(Window);
                return _tripsSearchListViewModel;
            }
            set
            {
                _tripsSearchListViewModel = value;
                NotifyPropertyChanged(nameof(TripsSearchListViewModel));
            }
        }

        private CarriersSearchListViewModel _subCarriersSearchListViewModel;
        public CarriersSearchListViewModel SubCarriersSearchListViewModel
        {
            get
            {
                if (_subCarriersSearchListViewModel == null)
                    _subCarriersSearchListViewModel = new CarriersSearchListViewModel(Window);
                return _subCarriersSearchListViewModel;
            }
            set
            {
                _subCarriersSearchListViewModel = value;
                NotifyPropertyChanged(nameof(SubCarriersSearchListViewModel));
            }
        }

        private CustomersSearchListViewModel _invoiceCustomersSearchListViewModel;
        public CustomersSearchListViewModel InvoiceCustomersSearchListViewModel
        {
            get
            {
                if (_invoiceCustomersSearchListViewModel == null)
                    _invoiceCustomersSearchListViewModel = new CustomersSearchListViewModel(Window);
                return _invoiceCustomersSearchListViewModel;
            }
            set
            {
                _invoiceCustomersSearchListViewModel = value;
                NotifyPropertyChanged(nameof(InvoiceCustomersSearchListViewModel));
            }
        }

        /// <summary>
        /// Reading this property for the first time also narrows the destinations search list.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                    // The filter is added only when the customers list is first built, but it
                    // reads Model.Entity.CustomerId each time the query runs. With no customer
                    // (null or 0) every destination matches; after a customer is picked, only that
                    // customer's destinations match.
                    CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x =>
                        Model.Entity.CustomerId == 0 || Model.Entity.CustomerId == null ||
                        x.CustomerId == Model.Entity.CustomerId);
                }
                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
                NotifyPropertyChanged(nameof(CustomersSearchListViewModel));
            }
        }
        
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
                NotifyPropertyChanged(nameof(SuppliersSearchListViewModel));
            }
        }

        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(Window);
                return _customersDestinationsSearchListViewModel;
            }
            set
            {
                _customersDestinationsSearchListViewModel = value;
                NotifyPropertyChanged(nameof(CustomersDestinationsSearchListViewModel));
            }
        }

        private ProductTransactionsSearchListViewModel _linkedProductTransactionsSearchListViewModel;
        public ProductTransactionsSearchListViewModel LinkedProductTransactionsSearchListViewModel
        {
            get
            {
                if (_linkedProductTransactionsSearchListViewModel == null)
                    _linkedProductTransactionsSearchListViewModel = new ProductTransactionsSearchListViewModel(Window);
                return _linkedProductTransactionsSearchListViewModel;
            }
            set
            {
                _linkedProductTransactionsSearchListViewModel = value;
                NotifyPropertyChanged(nameof(LinkedProductTransactionsSearchListViewModel));
            }
        }

        /// <summary>
        /// Maps each non-deleted user's Id to its username, with an empty string for a null
        /// username, loaded once on first read.
        /// </summary>
        private Dictionary<int, string> _userComboItems;
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using var model = new UserModel();
                    
                    // The model is disposed at the end of the getter, so the query is turned into
                    // a dictionary here before that happens.
                    _userComboItems = model.GetEntities(
                            x => !x.isDeleted,
                            new List<string> { "Role" }
                        )
                        .Select(x => new { Key = x.Id, Value = x.Username ?? "" })
                        .ToDictionary(x => x.Key, x => x.Value);
                }

                return _userComboItems;
            }
        }

        /// <summary>
        /// These editable lookup lists are built lazily with false passed to their constructors,
        /// and each instance is kept for the life of this view model.
        /// </summary>
        private SalesAgentsEditableListViewModel _salesAgentsEditableListViewModel;

        public SalesAgentsEditableListViewModel SalesAgentsEditableListViewModel
        {
            get
            {
                if (_salesAgentsEditableListViewModel == null)
                    _salesAgentsEditableListViewModel = new SalesAgentsEditableListViewModel(false);
                return _salesAgentsEditableListViewModel;
            }
        }
        
        private AppearancesEditableListViewModel _appearancesEditableListViewModel;

        public AppearancesEditableListViewModel AppearancesEditableListViewModel
        {
            get
            {
                if (_appearancesEditableListViewModel == null)
                    _appearancesEditableListViewModel = new AppearancesEditableListViewModel(false);
                return _appearancesEditableListViewModel;
            }
        }

        /// <summary>
        /// Taken from the source list on first read, which therefore must be an
        /// OutboundProductTransactionsEditableListViewModel.
        /// </summary>
        private TransactionTypeModel _transactionTypeModel { get; set; }

        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                if (_transactionTypeModel == null)
                {
                    // The as-cast gives null for any other list type, and the next member access
                    // would then throw.
                    _transactionTypeModel = (SourceEditableListViewModel as OutboundProductTransactionsEditableListViewModel).TransactionTypeModel;
                    // The first read of this property also stamps the transaction type on the
                    // entity. Assigning the setter later does not change TransactionTypeId.
                    Model.Entity.TransactionTypeId = _transactionTypeModel.Entity.Id;

                }
                return _transactionTypeModel;
            }
            set
            {
                _transactionTypeModel = value;
                NotifyPropertyChanged(nameof(TransactionTypeModel));
            }
        }
        
        /// <summary>
        /// Maps each non-deleted deposit's Id to "Code - Description". It is loaded once and has no
        /// setter, so it does not refresh.
        /// </summary>
        private Dictionary<int, string> _depositsComboItems;
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using var model = new DepositModel();
                    _depositsComboItems = model.GetEntities(x => !x.IsDeleted).Select(x =>
                        new {Key = x.Id, Value = x.Code + " - " + x.Description}).ToDictionary(x => x.Key, x => x.Value);
                }

                return _depositsComboItems;
            }
        }

        /// <summary>
        /// Holds the same deposit list as DepositsComboItems in a separate dictionary, used for the
        /// holder deposit selection.
        /// </summary>
        private Dictionary<int, string> _holderDepositsComboItems { get; set; }

        public Dictionary<int, string> HolderDepositsComboItems
        {
            get
            {
                if (_holderDepositsComboItems == null)
                {
                    using var model = new DepositModel();
                    _holderDepositsComboItems = model.GetEntities(x => !x.IsDeleted).Select(x =>
                        new {Key = x.Id, Value = x.Code + " - " + x.Description}).ToDictionary(x => x.Key, x => x.Value);
                }

                return _holderDepositsComboItems;
            }
        }
        
        /// <summary>
        /// Starts as all non-deleted plants shown as "Code - Name1". UpdatePlantsComboItems later
        /// swaps it through the setter, so the view gets a change notification.
        /// </summary>
        private Dictionary<int, string> _plantsComboItems;
        public Dictionary<int, string> PlantsComboItems
        {
            get
            {
                if (_plantsComboItems == null)
                {
                    using var model = new PlantModel();
                        _plantsComboItems = model.GetEntities(x => !x.IsDeleted).Select(x =>
                            new {Key = x.Id, Value = x.Code + " - " + x.Name1}).ToDictionary(x => x.Key, x => x.Value);
                }

                return _plantsComboItems;
            }
            set
            {
                _plantsComboItems = value;
                NotifyPropertyChanged(nameof(PlantsComboItems));
            }
        }
        
        private DeadlinesEditableListViewModel _deadlinesEditableListViewModel { get; set; }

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
                NotifyPropertyChanged(nameof(DeadlinesEditableListViewModel));
            }
        }
        
        private PaymentMethodsEditableListViewModel _paymentMethodsEditableListViewModel { get; set; }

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
                NotifyPropertyChanged(nameof(PaymentMethodsEditableListViewModel));
            }
        }
        
        private CarriageTypesEditableListViewModel _carriageTypesEditableListViewModel { get; set; }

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
                NotifyPropertyChanged(nameof(CarriageTypesEditableListViewModel));
            }
        }
        
        private TransportTypesEditableListViewModel _transportTypesEditableListViewModel { get; set; }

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
                NotifyPropertyChanged(nameof(TransportTypesEditableListViewModel));
            }
        }
        
        private CurrenciesEditableListViewModel _currenciesEditableListViewModel { get; set; }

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
                NotifyPropertyChanged(nameof(CurrenciesEditableListViewModel));
            }
        }

        /// <summary>
        /// Holds the transaction types whose treatment matches the outbound treatment id kept in
        /// the application settings.
        /// </summary>
        private List<TransactionType> _transactionTypesList { get; set; }

        public List<TransactionType> TransactionTypesList
        {
            get
            {
                if (_transactionTypesList == null)
                {
                    var treatmentId =
                        AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");

                    // Assigned through the public setter, so loading the list also raises a change
                    // notification.
                    TransactionTypesList = App.DatabaseContext.TransactionTypes
                        .Where(x => x.TreatmentId == treatmentId).ToList();
                }

                return _transactionTypesList;
            }
            set
            {
                _transactionTypesList = value;
                NotifyPropertyChanged(nameof(TransactionTypesList));
            }
        }
        
        /// <summary>
        /// Holds the transaction states, read from the "ProductTransactionStates" items with "Name"
        /// passed to the list view model.
        /// </summary>
        private IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _stateComboBoxViewModel { get; set; }

        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> StateComboBoxViewModel
        {
            get
            {
                if (_stateComboBoxViewModel == null)
                    _stateComboBoxViewModel = new ComboBoxItemsListViewModel("ProductTransactionStates", "Name");
                return _stateComboBoxViewModel;
            }
            set
            {
                _stateComboBoxViewModel = value;
                NotifyPropertyChanged(nameof(StateComboBoxViewModel));
            }
        }

        /// <summary>
        /// The base constructor has already set Model. The steps below fill the new entity, attach
        /// it to the shared context and start the timer that refreshes the command states.
        /// </summary>
        public OutboundProductTransactionAddViewModel(
            IEditableListViewModel<ProductTransactionModel, ProductTransaction> editableListViewModel,
            ProductTransactionModel entityModel) : base(editableListViewModel, entityModel)
        {
            // Falls back to 0 when there is no current session.
            Model.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0; 
            // A new transaction starts in the state configured as Editing. SaveAsync moves it to
            // Printed once a real document number is assigned.
            Model.Entity.StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing");
            Model.Entity.DocumentDate = DateTime.Now.Date;
            Model.Entity.PaymentDate = DateTime.Now.Date;
            // This marker means the document has no number yet. SaveAsync compares against the
            // same literal before asking a counter for the next code, so both places must stay in
            // step.
            Model.Entity.DocumentNumber = "#######";

            // Looks first for a non-deleted appearance flagged as default, then for any
            // non-deleted one. FirstOrDefault gives 0 when nothing is found.
            var defaultAppearanceId = App.DatabaseContext.Appearances.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
            if(defaultAppearanceId == 0)
                defaultAppearanceId = App.DatabaseContext.Appearances.Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
            
            // When both lookups give 0, AppearanceId keeps the value the entity already had.
            if(defaultAppearanceId != 0)
                Model.Entity.AppearanceId = defaultAppearanceId;

            //Deposito predefinito
            var authenticationEntity = SessionHandler.GetAuthenticationEntity();
            // The logged-in identity must resolve to an Employee here, because the next lines read
            // its EmployeeDeposits.
            var employee = new AuthenticationEntityModel(authenticationEntity).PersonalInformationsEntity as Employee;
            var currentDb = ConnectionStringsManager.SelectedConnectionString;
            // An employee deposit counts only when the connection string built from its Database
            // equals the selected one. This picks the default deposit for the database currently
            // open. TableRecordId is the deposit Id, and 0 means no match.
            var defaultDepositId = employee.EmployeeDeposits.Where(x => DatabaseContextManager.BuildConnectionString(x.Database) == currentDb).Select(y => y.TableRecordId).FirstOrDefault();
            
            if (defaultDepositId != 0)
            {
                Model.Entity.Deposit = App.DatabaseContext.Deposits.First(x => x.Id == defaultDepositId);
            }
            
            // Subscribes to the entity's changes so that picking a supplier, customer or
            // destination fills in the dependent fields in _onEntityPropertyChanged.
            Model.Entity.PropertyChanged += _onEntityPropertyChanged;

            // From here on the entity is tracked as Added in App.DatabaseContext. Any SaveChanges
            // on that context will insert it, and CancelAsync detaches it.
            App.DatabaseContext.ProductTransactions.Add(Model.Entity);
            
            // The can-execute state of these two commands depends on entity fields that do not
            // raise the commands' own events. Every 2 seconds the timer asks WPF to query them
            // again. SaveAsync and CancelAsync stop it.
            var t = _canExecuteTimer = new DispatcherTimer();
            t.Interval = TimeSpan.FromSeconds(2);
            t.Tick += (sender, e) =>
            {
                OpenPalletMovementsCommand.RaiseCanExecuteChanged();
                BuildTripCommand.RaiseCanExecuteChanged();
            };
            t.Start();    
        }

        private DispatcherTimer _canExecuteTimer;

        /// <summary>
        /// Mirrors the last result of CanSave so the view can bind to it.
        /// </summary>
        private bool _canSaveTransaction;
        public bool CanSaveTransaction
        {
            get => _canSaveTransaction;
            set
            {
                _canSaveTransaction = value;
                NotifyPropertyChanged(nameof(CanSaveTransaction));
            }
        }

        private DelegateCommand _updateRowsRecapCommand;
        /// <summary>
        /// Re-raises RowsRecap on the model so the view recomputes the rows summary.
        /// </summary>
        public DelegateCommand UpdateRowsRecapCommand => _updateRowsRecapCommand ?? (_updateRowsRecapCommand = new DelegateCommand(param => UpdateRowsRecap()));

        private DelegateCommand _buildTripCommand;
        /// <summary>
        /// Enabled only while CanBuildTrip holds. It is re-evaluated by the timer started in the
        /// constructor.
        /// </summary>
        public DelegateCommand BuildTripCommand => _buildTripCommand ?? (_buildTripCommand = new DelegateCommand(param => BuildTrip(), param => CanBuildTrip()));

        private DelegateCommand _openPalletMovementsCommand;
        public DelegateCommand OpenPalletMovementsCommand => _openPalletMovementsCommand ?? (_openPalletMovementsCommand = new DelegateCommand(param => OpenPalletMovements(), param => CanOpenPalletMovements()));

        /// <summary>
        /// Pallet movements are allowed under the same conditions as saving.
        /// </summary>
        private bool CanOpenPalletMovements()
        {
            return CanSave();
        }

        /// <summary>
        /// The entity needs a database Id before existing pallet movements can be opened. This
        /// method only makes sure it is added to the context and saves the shared context.
        /// </summary>
        private async void OpenPalletMovements()
        {
            //Se è un nuovo record lo salvo, serve un ID per aprire correttamente i Movimenti di magazzino già esistenti
            if (MathExtensions.IsNullOrZero(Model.Entity.Id))
            {
                // Adds the entity again when its Id is still null or 0. It was already added in
                // the constructor, so this covers the case where it has since been detached.
                App.DatabaseContext.ProductTransactions.Add(Model.Entity);
            }
            // Saves every pending change in App.DatabaseContext, not only this transaction.
            await App.DatabaseContext.SaveChangesAsync();
        }

        /// <summary>
        /// Works on all entries of the shared context, so changes made by other view models on the
        /// same context are rolled back too.
        /// </summary>
        public override async Task CancelAsync()
        {
            _canExecuteTimer?.Stop();
            // The query is materialized first because changing entry states while enumerating the
            // tracker would change the sequence being read.
            var modifiedEntries = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != EntityState.Unchanged).ToList();
        
            foreach (var entry in modifiedEntries)
            {
                switch (entry.State)
                {
                    case EntityState.Modified:
                        // Copies the loaded values back over the edited ones before marking the
                        // entry Unchanged. Otherwise the edited values would stay in memory and be
                        // saved later.
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        entry.State = EntityState.Unchanged;
                        break;
                    case EntityState.Added:
                        // Added entries, including the new transaction from the constructor, are
                        // simply dropped from tracking.
                        entry.State = EntityState.Detached;
                        break;
                    case EntityState.Deleted:
                        // Marking a deleted entry Unchanged cancels the pending delete.
                        entry.State = EntityState.Unchanged;
                        break;
                }
            }
        }

        /// <summary>
        /// Notes are allowed only if the base allows them and the transaction could be saved.
        /// </summary>
        public override bool CanOpenNotes()
        {
            return base.CanOpenNotes() && CanSave();
        }

        /// <summary>
        /// Stores the base result in CanSaveTransaction so the bound property is refreshed each
        /// time the command system asks.
        /// </summary>
        public override bool CanSave()
        {
            CanSaveTransaction = base.CanSave();
            return CanSaveTransaction;
        }

        /// <summary>
        /// Set on the first call to SaveAsync and never reset here.
        /// </summary>
        public bool HasSaved { get; set; }
        /// <summary>
        /// The first call does the full save, print and email flow and then clears the context. Any
        /// later call takes the short path at the end and only saves the context. HasSaved stays
        /// true even when the first call fails. Any exception is caught, logged and reported
        /// through the snackbar, and false is returned.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            ProgressDialogController? loader = null;
            try
            {
                // HasSaved is set before any work is done, so a second call made while the first
                // is still running does not repeat the flow.
                if (!HasSaved)
                {
                    HasSaved = true;
                    
                    Mouse.OverrideCursor = Cursors.Wait;
                    // The dialog is closed on the UI thread before the long work starts, and the
                    // wait cursor shows progress meanwhile.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CloseDialog();
                    });

                    loader = null;

                    //Imposto data e ora trasporto
                    Model.Entity.TransportDateTime = Model.TransportDateTime;

                    //Imposto il numero di riga
                    var i = 0;
                    // Numbers the product rows that are not deleted and not pallet movements by
                    // their position in this filtered sequence.
                    foreach (var row in Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted && !x.IsPalletMovement))
                    {                        
                        // Only rows still at 0 get a number. For example, three rows with
                        // RowNumber 0, 5 and 0 end up as 0, 5 and 2, because i counts every row
                        // visited.
                        if (row.RowNumber == 0)
                            row.RowNumber = i;

                        // For a transfer, the pallets on the rows are left untouched.
                        if (!Model.IsTransfer)
                        {
                            //Downloado i pallet
                            foreach (var palletRow in row.ProductTransactionRowPallets.Where(x =>
                                         !x.IsDeleted))
                            {
                                // Each non-deleted pallet on the row is flagged as downloaded.
                                palletRow.Pallet.HasBeenDownloaded = true;
                                // Only pallets not yet tied to an outbound row are linked to this
                                // row. Both the navigation and the Id are set because the row may
                                // not have a database Id yet.
                                if(palletRow.Pallet.OutboundProductTransactionRowId == null)
                                {
                                    palletRow.Pallet.OutboundProductTransactionRow = row;
                                    palletRow.Pallet.OutboundProductTransactionRowId = row.Id;
                                }
                            }
                        }

                        i++;
                    }
                    
                    //Imposto il numero di riga per il movimento di magazzino
                    i = -1; // Le righe del movimento di magazzino hanno indice < 0 perchè non possono coincidere con quelle legate con le righe della transazione
                    // Pallet movement rows get negative numbers, so they never clash with the
                    // product rows numbered above.
                    foreach (var row in Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted && x.IsPalletMovement))
                    {
                        // For example, three pallet movement rows are always renumbered -1, -2 and
                        // -3, whatever value they had before.
                        row.RowNumber = i;
                        i--;
                    }

                    //Ottengo numero documento
                    if (Model.Entity.DocumentNumber == "#######")
                    {
                        // The counter is read and advanced through a separate context. Its own
                        // SaveChangesAsync commits the new counter value apart from the
                        // transaction saved later.
                        using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Picks the counter for this table and the current user. The model
                            // turns it into a counter model, and that step can give null.
                            var counter = CountersViewModel.GetCounter(Model.Table.Id, SessionHandler.GetUser(), dbContext);
                            var counterModel = Model.GetCounterModel(counter, dbContext);
                            
                            if (counterModel != null)
                            {
                                // Assigns the next code and records which counter issued it. With
                                // no counter model, the number stays the unassigned marker.
                                Model.Entity.DocumentNumber = counterModel.GetNextAvailableCodeAndId(out var counterId);
                                Model.Entity.DocumentNumberCounterId = counterId;
                            }
                            await dbContext.SaveChangesAsync();
                        }
                        // The state becomes Printed even when no counter model was found.
                        Model.Entity.StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");
                    }

                    try
                    {
                        // This first synchronous save gives database Ids to the transaction, its
                        // rows and new pallets. The SSCC step and the exports below rely on those
                        // Ids.
                        App.DatabaseContext.SaveChanges(); //Salvo il tutto perchè dovrò recuperare le righe pallet modificate per l'exportQuality e il nome del file dipende dalla transazione salvata
                    }

                    catch (DbEntityValidationException ex)
                    {
                        foreach (var result in ex.EntityValidationErrors)
                        {
                            Console.WriteLine("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                                result.Entry.Entity.GetType().Name, result.Entry.State);
                            foreach (var error in result.ValidationErrors)
                            {
                                Console.WriteLine("- Property: \"{0}\", Error: \"{1}\"",
                                    error.PropertyName, error.ErrorMessage);
                            }
                        }
                        // The validation details are only written to the console before the
                        // exception is rethrown. The outer catch then logs it and returns false.
                        throw;
                    }
                    
                    // The progress dialog opens only for transaction types that are printed. The
                    // same condition guards its CloseAsync below.
                    if (TransactionTypeModel.Entity.ShouldBePrinted)
                    {
                        loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
                        loader.SetIndeterminate();
                    }

                    // Finds pallets with an empty SSCC whose inbound row belongs to this
                    // transaction. It is listed before the loop because the loop changes the
                    // entities.
                    foreach (var pallet in App.DatabaseContext.Pallets
                                 .Where(x => x.Sscc == "" && x.InboundProductTransactionRow
                                                 .ProductTransactionId == Model.Entity.Id).ToList())
                    {
                        // The SSCC is built from the pallet Id, which exists only after the save
                        // above. The barcode is set to the same value.
                        pallet.Sscc = Utility.BuildSscc(pallet.Id);
                        pallet.Barcode = pallet.Sscc;
                    }
                    
                    //Resetto i segna pallet nelle righe
                    foreach (var row in Model.ProductTransactionRowsEditableListViewModel.ModelsList)
                    {
                        // Clears the just-split flag on every outbound pallet row in the row view
                        // models once the split has been saved.
                        foreach (var palletRow in row.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList)
                        {
                            palletRow.HasJustBeenSplitted = false;
                        }
                    }

                    // Saves the SSCC codes and the cleared flags.
                    await App.DatabaseContext.SaveChangesAsync();

                    // Pallet movements are generated only when neither pallet movement list holds
                    // any item, so an existing movement is not duplicated.
                    if (!Model.PalletMovementsEditableListViewModel.ModelsList.Any() &&
                        !Model.PalletMovementProductTransactionRowsEditableListViewModel.ModelsList.Any())
                    {
                        PalletMovementHelper.Build(Model.Entity.Id, App.DatabaseContext);
                    }

                    // Writes a sync log entry for this transaction's rows only when the model
                    // reports changed row models.
                    if (Model.ChangedProductTransactionRowModels.Any())
                    {
                        SyncDataLog.Write(App.DatabaseContext, Domain.Utilities.DrDataTransferClass.ProductTransactionRow, Model.Entity.Id);
                    }

                    // The rest of the print flow: an optional price email, the warehouse and email
                    // PDF copies, the quality document, opening the files, and the email dialog.
                    if (TransactionTypeModel.Entity.ShouldBePrinted)
                    {
                        try
                        {
                            //Email
                            var DDTValue = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookCustomerAddressTypes:DespatchAdviceValue");
                            
                            // Customer and destination are read untracked through a separate
                            // context, with their address books and details, only to decide
                            // whether to offer the price email.
                            using var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                            var customer = dbContext.Customers
                                .Include(x => x.AddressBooks)
                                .Include("AddressBooks.AddressBookDetails")
                                .Where(x => x.Id == Model.Entity.CustomerId).AsNoTracking().FirstOrDefault();
                            
                            var destination = dbContext.Destinations
                                .Include(x => x.AddressBooks)
                                .Include("AddressBooks.AddressBookDetails")
                                .Where(x => x.Id == Model.Entity.DestinationId).AsNoTracking().FirstOrDefault();
                                
                            // Because && binds tighter than ||, the prompt appears when the
                            // customer has a non-deleted address book with a detail of the
                            // configured despatch-advice type, or the destination does. The checks
                            // on an Id of null or 0 skip a lookup that would give null.
                            if (!Model.Entity.CustomerId.IsNullOrZero() &&
                                customer.AddressBooks.Where(x => !x.IsDeleted).SelectMany(x => x.AddressBookDetails).Any(x => x.AddressTypeId == DDTValue) ||
                                !Model.Entity.DestinationId.IsNullOrZero() && 
                                destination.AddressBooks.Where(x => !x.IsDeleted).SelectMany(x => x.AddressBookDetails).Any(x => x.AddressTypeId == DDTValue)) {
                                var shouldSendPriceEmail = MessageBox.Show(
                                    App.Resources.GetByKey(
                                        "OutboundProductTransactions.OutboundProductTransaction.ConfirmSendPriceEmail.Label"),
                                    "", MessageBoxButton.YesNo);

                                if (shouldSendPriceEmail == MessageBoxResult.Yes)
                                {
                                    // _sendPriceEmail exports with prices shown, and each later
                                    // _export call sets ShouldSeePrice again. So the price email
                                    // runs before the other exports.
                                    await _sendPriceEmail().ConfigureAwait(true);
                                }
                            }
                        }
                        catch (Exception) {}

                        // Any exception in the email check above is discarded, so printing goes
                        // on. The files collected here are opened together at the end.
                        var generatedFilesPath = new List<string>();
                          
                        //Documento per magazzino
                        generatedFilesPath.Add(await _export(false));
                        
                        //Documento per email
                        var mailGeneratedFilePath = await _export(true);

                        //Documento qualità
                        var qualityGeneratedFilePath = await _exportQuality(sendableCopy: true);
                        
                        // _exportQuality gives an empty string when no row needs a quality
                        // document and null on failure. Neither is added to the list.
                        if(!string.IsNullOrEmpty(qualityGeneratedFilePath))
                            generatedFilesPath.Add(qualityGeneratedFilePath);
                        
                        
                        // loader was created earlier under the same ShouldBePrinted condition, so
                        // it is not null here.
                        await loader.CloseAsync();
                        ProcessExtensions.StartAll(generatedFilesPath);
                        Mouse.OverrideCursor = null;
                        
                        // Opens the mail window with the copy exported for email as the
                        // attachment.
                        _sendEmail(mailGeneratedFilePath, "MainWindow_DialogHost");
                    }

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MainWindow.Snackbar.MessageQueue.Enqueue(
                            App.Resources.GetByKey("Default.Messages.SaveSuccess.Snackbar", ""));
                    });

                    // After a successful first save, the timer stops and the shared context is
                    // cleared with the value 500. The source list is filtered again so the new
                    // transaction appears.
                    _canExecuteTimer?.Stop();
                    DatabaseContextManager.ClearAndBreakEverything(500);
                    SourceEditableListViewModel.Filter();
                    Mouse.OverrideCursor = null;
                    return true;
                }

                // The short path for any call after the first. It only saves the shared context
                // and stops the timer.
                await App.DatabaseContext.SaveChangesAsync();
                _canExecuteTimer?.Stop();
                return true;
            }
            catch (Exception ex)
            {
                // The pattern match closes the progress dialog only if it exists and is still
                // open, because the failure may come before or after it was shown.
                if (loader is { IsOpen: true })
                    await loader.CloseAsync();
                Mouse.OverrideCursor = null;
                Console.WriteLine(ex);
                Utility.SaveCrashLogFile(Model.Table, ex);
                
                Application.Current.Dispatcher.Invoke((() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(
                        App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                }));
                // Returns false, so the window can stay open. The changes that were already
                // committed are not rolled back here.
                return false;
            }
            
        }

        /// <summary>
        /// Exports one copy with prices visible and sends the built email straight away through the
        /// mail sender, without showing a dialog.
        /// </summary>
        private async Task _sendPriceEmail()
        {
            var attachmentPath = await _export(true, true);
            var email = Model.BuildPriceEmail(attachmentPath);
            App.MailSender.Send(email.Entity);
        }

        /// <summary>
        /// Opens the notes window as a dialog over this window. Notes are editable because viewMode
        /// is false, and they use the note sets of the shared context.
        /// </summary>
        public override void OpenNotes()
        {
            var noteUsages = App.DatabaseContext.NoteUsages;
            var notes = App.DatabaseContext.Notes;
            var viewModel = new NotesViewModel<ProductTransaction,ProductTransactionModel> (noteUsages, notes, Model, viewMode: false);

            var notesWindow = new NotesWindow(viewModel);
            WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        private void UpdateRowsRecap()
        {
            Model.NotifyPropertyChanged(nameof(Model.RowsRecap));
        }

        /// <summary>
        /// A trip can be built only once a transport date and time and a carrier are set and no
        /// trip is linked yet. After BuildTrip sets TripId, this gives false.
        /// </summary>
        private bool CanBuildTrip()
        {
            if(Model.TransportDateTime != null && Model.Entity.CarrierId != null && Model.Entity.TripId == null)
                return true;
            return false;
        }

        /// <summary>
        /// Creates a trip from the current model, links it to the entity and selects it in the
        /// trips search list so the view shows it.
        /// </summary>
        private void BuildTrip()
        {
            var trip = TripModel.Build(Model);

            Model.Entity.TripId = trip.Id;
            TripsSearchListViewModel.SetSelectedModel(trip.Id);
        }

        /// <summary>
        /// Exports the default copies behind an indeterminate progress dialog and opens the file it
        /// produces.
        /// </summary>
        public override async Task Export()
        {
            var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();

            var generatedFilePath = await _export();

            await loader.CloseAsync();
            ProcessExtensions.StartAll(new List<string> { generatedFilePath });
        }

        /**
         * Assicurarsi di aver salvato le righe modificate e le righe aggiunte per la transazione perchè altrimenti non vedo il file di qualità aggiornato
         */
        private async Task<string?> _exportQuality(bool sendableCopy = false, Action<string> callback = null)
        {
            // The carrier navigation is loaded from its Id so the template can read it.
            try
            {
                if (!Model.Entity.CarrierId.IsNullOrZero())
                {
                    Model.Entity.Carrier =
                        App.DatabaseContext.Carriers.First(x => x.Id == Model.Entity.CarrierId);
                }

                var rows = new ObservableCollection<ProductTransactionRowModel>();

                foreach (var row in Model.ProductTransactionRowsEditableListViewModel.ModelsList)
                {
                    // A row goes into the quality document only when its BOM detail needs a
                    // quality certificate and its BOM type is not SHEET. Rows with no BOM detail
                    // are skipped.
                    if (row.BomDetail is { IsCqNeeded: true } && row.BomDetail.Bom.Type != (int)BomType.SHEET)
                    {
                        rows.Add(row);
                    }
                }
                
                // An empty string means no row needs a quality document. Null is kept for the
                // failure case below.
                if (rows.Count == 0)
                    return string.Empty;
                
                var source = new List<ProductTransactionRowModel>(rows);

                var pdfExporter = new PdfExporter<ProductTransaction>()
                {
                    DataSource = source
                };

                // Uses the PDF template whose type item is named "QualityDocument". FirstOrDefault
                // gives null when there is none.
                var pdfTemplateModel = new PdfTemplateModel(App.DatabaseContext.PdfTemplates
                    .FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "QualityDocument"));

                var progressHandler = new Progress<int>();

                var generatedFilePath = await Exporter.ExportTask(pdfExporter, pdfTemplateModel,
                    default, default, progressHandler);

                return generatedFilePath;
            }
            catch (Exception ex)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Builds the transaction PDF and returns its path. A sendable copy is one copy for email.
        /// Otherwise it is the warehouse set of copies, which is also attached to the transaction.
        /// On any exception it shows a snackbar and returns an empty string.
        /// </summary>
        private async Task<string> _export(bool sendableCopy = false, bool shouldSeePrice = false, Action<string> callback = null)
        {
            try
            {
                // Set on every call, so a call with the default argument turns off prices left on
                // by the price email export.
                Model.ShouldSeePrice = shouldSeePrice;
                //Carico la var
                if (!MathExtensions.IsNullOrZero(Model.Entity.DepositId))
                {
                    // The deposit, holder deposit, carrier and trip navigations are loaded
                    // explicitly, with city and province for the deposits, so the template can
                    // read them.
                    Model.Entity.Deposit = App.DatabaseContext.Deposits
                        .Include("City.Province")
                        .First(x => x.Id == Model.Entity.DepositId);
                }

                if (!Model.Entity.HolderDepositId.IsNullOrZero())
                {
                    Model.Entity.HolderDeposit = App.DatabaseContext.Deposits
                        .Include("City.Province")
                        .First(x => x.Id == Model.Entity.HolderDepositId);
                }

                if (!Model.Entity.CarrierId.IsNullOrZero())
                {
                    Model.Entity.Carrier =
                        App.DatabaseContext.Carriers.First(x => x.Id == Model.Entity.CarrierId);
                }

                if (!Model.Entity.TripId.IsNullOrZero())
                {
                    Model.Entity.Trip = App.DatabaseContext.Trips.First(x => x.Id == Model.Entity.TripId);
                }

                IEnumerable<ProductTransactionModel> copies;
                // A sendable copy is always a single copy of the model.
                if (sendableCopy)
                {
                    copies = new List<ProductTransactionModel> { Model };
                }
                else if (!Model.Entity.TransportTypeId.IsNullOrZero())
                {

                    if (Model.Entity.TransportType == null)
                    {
                        Model.Entity.TransportType = App.DatabaseContext.TransportTypes.First(x =>
                            x.Id == Model.Entity.TransportTypeId);
                    }

                    // With a transport type, the copies count and the descriptions come from it.
                    // For example, a CopiesNumber of 2 and the descriptions "A;B" give the list
                    // ["A","B"] to MakeDdtCopiesFor.
                    var copiesCount = Model.Entity.TransportType.CopiesNumber;
                    var copiesDescriptions = Model.Entity.TransportType.CopiesDescriptions.Split(';').ToList();

                    // Without a transport type, the else branch falls back to a single copy.
                    copies = Model.MakeDdtCopiesFor(copiesDescriptions, copiesCount);
                }
                else
                {
                    copies = new List<ProductTransactionModel>() { Model };
                }
                
                var pdfExporter = new PdfExporter<ProductTransaction>()
                {
                    DataSource = copies
                };

                PdfTemplate pdfTemplate = null;
                // A template set on the transaction type takes priority. Otherwise the template
                // whose type item is named "ProductTransaction" is used.
                if (!TransactionTypeModel.Entity.PdfTemplateId.IsNullOrZero())
                {
                    pdfTemplate = App.DatabaseContext.PdfTemplates.FirstOrDefault(x =>
                        x.Id == TransactionTypeModel.Entity.PdfTemplateId);
                }
                else
                {
                    pdfTemplate = App.DatabaseContext.PdfTemplates.FirstOrDefault(x =>
                        x.TypeIdComboBoxItem.Name == "ProductTransaction");
                }

                var pdfTemplateModel = new PdfTemplateModel(pdfTemplate);

                var attachmentType = App.DatabaseContext.AttachmentTypes.FirstOrDefault(x => x.Name == "OutboundProductTransaction");
                // The file is written under the base path of the attachment type named
                // "OutboundProductTransaction". A null path is passed when that type is missing.
                var generatedFilePath = await Exporter.ExportTask(pdfExporter, pdfTemplateModel, attachmentType?.AbsoluteBasePath);
                // Page numbering uses the number of copies, so each copy is numbered on its own.
                PdfUtils.SetPageNumbers(generatedFilePath, copies.Count(), App.Resources);

                // Only the warehouse export is stored as an attachment and triggers the export of
                // the new pallets.
                if (!sendableCopy)
                {
                    if (attachmentType == null)
                    {
                        await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainWindow.Snackbar.MessageQueue.Enqueue("Allegato non aggiunto: Crea un Tipo di Allegato di nome OutboundProductTransaction");
                        }));
                    }
                    else
                    {
                        var attachment = AttachmentModel.Build(generatedFilePath, attachmentType.Id);
                        Model.AddAttachment(App.DatabaseContext, attachment);
                        await App.DatabaseContext.SaveChangesAsync();
                    }
                    NotifyPropertyChanged(nameof(Model));
                    
                    // Runs after the attachment save, and only for the non-sendable export.
                    await Model.ExportNewPalletsTask();
                }

                return generatedFilePath;
            }
            catch (Exception ex)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(ex.ToString());
                // An empty string tells the caller that the export failed, after the snackbar has
                // shown the message.
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the standard email with the given file attached and opens it in a mail window
        /// dialog for the user to review.
        /// </summary>
        private void _sendEmail(string attachmentPath, string dialogHostIdentifier = null)
        {
            var email = Model.BuildEmail(attachmentPath);

            WindowsManager.OpenWindowDialog(new MailWindow(email), Window, Properties.Resources.Emails_EmailSend_Title_Label);
        }

        /// <summary>
        /// Fills the dependent entity fields when a supplier, customer or destination is picked.
        /// Each branch runs only for its own property and only when the new Id is not null or 0, so
        /// clearing a selection leaves the other fields as they are.
        /// </summary>
        private void _onEntityPropertyChanged(object sender, PropertyChangedEventArgs e) 
        {
            // The supplier's plants are loaded with it because the plant choice below depends on
            // them.
            if (e.PropertyName == nameof(Model.Entity.SupplierId) && !Model.Entity.SupplierId.IsNullOrZero())
            {
                Model.Entity.Supplier = App.DatabaseContext.Suppliers
                    .Include(x => x.SupplierPlants)
                    .First(x => x.Id == Model.Entity.SupplierId);
                        
                Model.Entity.PaymentMethodId = Model.Entity.Supplier.PaymentMethodId;
                Model.Entity.DeadlineId = Model.Entity.Supplier.DeadlineId;
                Model.Entity.CarriageTypeId = Model.Entity.Supplier.CarriageTypeId;
                Model.Entity.TransportTypeId = Model.Entity.Supplier.TransportTypeId;
                // Discount1 takes the supplier's Discount2, or 0 when that is null, and Discount2
                // is reset.
                Model.Entity.Discount1 = Model.Entity.Supplier.Discount2 ?? 0;
                Model.Entity.Discount2 = 0;
                Model.Entity.CurrencyId = Model.Entity.Supplier.CurrencyId;

                // Reading TransactionTypeModel here may also load it and set TransactionTypeId on
                // its first access.
                var transactionTypeTreatmentId = TransactionTypeModel.Entity.SubcontractorTreatmentId;

                if (transactionTypeTreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorLoad"))
                {
                    //Se la transazione è di tipo carico di lavoro di conto terzista, imposto il deposito del fornitore in automatico.
                
                    if (!Model.Entity.Supplier.DepositId.IsNullOrZero())
                    {
                        Model.Entity.HolderDeposit = App.DatabaseContext.Deposits
                            .Where(x => x.Id == Model.Entity.Supplier.DepositId)
                            .First();
                    }
                }
                
                // Picks the plant. A single non-deleted default wins; else a single non-deleted
                // plant; else the plant is cleared. For example, two plants with neither set as
                // default clears it, and two defaults also falls through to the count of
                // non-deleted plants.
                if (Model.Entity.Supplier.SupplierPlants.Count(x => x.IsDefault && !x.IsDeleted) == 1)
                {
                    Model.Entity.PlantId = Model.Entity.Supplier.SupplierPlants
                        .First(x => x.IsDefault && !x.IsDeleted).PlantId;
                }
                else if (Model.Entity.Supplier.SupplierPlants.Count(x => !x.IsDeleted) == 1)
                {
                    Model.Entity.PlantId = Model.Entity.Supplier.SupplierPlants
                        .First(x => !x.IsDeleted).PlantId;
                }
                else
                {
                    // Both the navigation and the Id are cleared so neither one brings the old
                    // plant back.
                    Model.Entity.Plant = null;
                    Model.Entity.PlantId = null;
                }
                
                // Limits the plants combo to the selected supplier's plants.
                UpdatePlantsComboItems();
            }
            
            // The customer branch copies the same commercial defaults as the supplier branch, then
            // picks the destination with the same one-default, then one-only, then clear rule.
            if (e.PropertyName == nameof(Model.Entity.CustomerId) && !Model.Entity.CustomerId.IsNullOrZero())
            {
                Model.Entity.Customer = App.DatabaseContext.Customers
                    .Include(x => x.CustomerDestinations)
                    .First(x => x.Id == Model.Entity.CustomerId);
                        
                Model.Entity.PaymentMethodId = Model.Entity.Customer.PaymentMethodId;
                Model.Entity.DeadlineId = Model.Entity.Customer.DeadlineId;
                Model.Entity.CarriageTypeId = Model.Entity.Customer.CarriageTypeId;
                Model.Entity.TransportTypeId = Model.Entity.Customer.TransportTypeId;
                Model.Entity.Discount1 = Model.Entity.Customer.Discount2 ?? 0;
                Model.Entity.Discount2 = 0;
                Model.Entity.CurrencyId = Model.Entity.Customer.CurrencyId;
                        
                // A customer with one non-deleted default destination gets it even if it has other
                // destinations.
                if (Model.Entity.Customer.CustomerDestinations.Count(x => x.IsDefault && !x.IsDeleted) == 1)
                {
                    Model.Entity.DestinationId = Model.Entity.Customer.CustomerDestinations
                        .First(x => x.IsDefault && !x.IsDeleted).DestinationId;
                }
                else if (Model.Entity.Customer.CustomerDestinations.Count(x => !x.IsDeleted) == 1)
                {
                    Model.Entity.DestinationId = Model.Entity.Customer.CustomerDestinations
                        .First(x => !x.IsDeleted).DestinationId;
                }
                else
                {
                    Model.Entity.Destination = null;
                    Model.Entity.DestinationId = null;
                }
            }
            
            // Keeps the customer-destination search list in step with the chosen destination.
            if (e.PropertyName == nameof(Model.Entity.DestinationId) && !Model.Entity.DestinationId.IsNullOrZero())
            {
                using var dbcontext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                // Looks up the non-deleted link between the current customer and destination
                // through a separate, untracked context. The result is null when there is no such
                // link.
                var customerDestinationId = dbcontext.CustomersDestinations
                    .Where(x => !x.IsDeleted && x.CustomerId == Model.Entity.CustomerId && x.DestinationId == Model.Entity.DestinationId)
                    .AsNoTracking().FirstOrDefault()?.Id;

                if (!customerDestinationId.IsNullOrZero())
                {
                    // Selects the link only when it differs from the current selection, which
                    // avoids selecting the same item again.
                    if(CustomersDestinationsSearchListViewModel.SelectedModel == null || CustomersDestinationsSearchListViewModel.SelectedModel.Entity.Id != customerDestinationId)
                        CustomersDestinationsSearchListViewModel.SetSelectedModel(customerDestinationId.Value);
                }
            }
        }

        /// <summary>
        /// Rebuilds the plants combo and assigns it through the setter so the view is notified.
        /// With no supplier, it lists all non-deleted plants.
        /// </summary>
        public void UpdatePlantsComboItems()
        {
            using var model = new PlantModel();
            // Controllo che al fornitore sia abbinato uno o più stabilimenti
            if (!Model.Entity.SupplierId.IsNullOrZero())
            {
                // Ottengo gli stabilimenti associati al fornitore selezionato
                var includes = new List<string> { "SupplierPlants" };

                // Keeps the non-deleted plants that have a non-deleted link to the selected
                // supplier.
                PlantsComboItems = model.GetEntities(
                        x => !x.IsDeleted && x.SupplierPlants.Any(x => !x.IsDeleted && x.SupplierId == Model.Entity.SupplierId),
                        includes
                    )
                    .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Name1 })
                    .ToDictionary(x => x.Key, x => x.Value);
            }
            else
            {
                PlantsComboItems = model.GetEntities(x => !x.IsDeleted)
                    .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Name1 })
                    .ToDictionary(x => x.Key, x => x.Value);
            }
        }
        
        /// <summary>
        /// When the culture changes, every state item raises Translated so the combo shows names in
        /// the new language.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(
            object target,
            PropertyChangedEventArgs args)
        {
            foreach (var comboBox in StateComboBoxViewModel.ModelsList)
            {
                comboBox.NotifyPropertyChanged(nameof(comboBox.Translated));
            }
        }
    }
}
