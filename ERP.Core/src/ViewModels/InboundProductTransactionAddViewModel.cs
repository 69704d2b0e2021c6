/*
 * Drives the form for adding an inbound product transaction, working on one entity that stays
 * tracked by the shared App.DatabaseContext. The constructor fills in defaults and adds the entity
 * to the context. Lazily built properties supply the search lists, combo data and editable lists
 * the form binds to. A PropertyChanged handler on the entity loads the chosen deposit, customer or
 * supplier and copies its defaults onto the transaction. SaveAsync numbers the rows, marks the
 * transaction printed, builds pallet movements when there are none, and saves; on success it
 * writes order sheets and exports PDFs (recap, pallet labels and, for some installations,
 * production order sheets) and starts them. CancelAsync reverts pending entries in the shared
 * change tracker, and Dispose unhooks the handlers wired on row and pallet models.
 */
using ERP.Core.Components;
using ERP.Core.Factories;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using IComboBoxViewModel = ERP.Core.Interfaces.ViewModels.IComboBoxViewModel<ERP.Core.Models.ComboBoxItemModel, ERP.Database.ComboBoxItem>;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Depends on SourceEditableListViewModel being an
    /// InboundProductTransactionsEditableListViewModel, because TransactionTypeModel casts to it to
    /// get the inbound transaction type.
    /// </summary>
    public class InboundProductTransactionAddViewModel : BaseAddViewModel<ProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Created on first read and seeded with the entity's CarrierId at that moment, or 0 when
        /// it is null. Setting CarrierId later does not change an already created list.
        /// </summary>
        private CarriersSearchListViewModel _carriersSearchListViewModel;
        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                if (_carriersSearchListViewModel is null)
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

        /// <summary>
        /// Same lazy pattern as the carrier list, but seeded from SubCarrierId, or 0 when there is
        /// none.
        /// </summary>
        private CarriersSearchListViewModel _subCarriersSearchListViewModel;
        public CarriersSearchListViewModel SubCarriersSearchListViewModel
        {
            get
            {
                if (_subCarriersSearchListViewModel is null)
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

        /// <summary>
        /// Lazy customer search seeded with InvoiceCustomerId, or 0. It is kept apart from
        /// CustomersSearchListViewModel, so the two selections are independent.
        /// </summary>
        private CustomersSearchListViewModel _invoiceCustomersSearchListViewModel;
        public CustomersSearchListViewModel InvoiceCustomersSearchListViewModel
        {
            get
            {
                if (_invoiceCustomersSearchListViewModel is null)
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

        /// <summary>
        /// Lazy customer search seeded with CustomerId, or 0. Changing CustomerId through it
        /// triggers onEntityPropertyChanged, which copies the customer's defaults.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel is null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId ?? 0, Window);
                }
                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
                NotifyPropertyChanged(nameof(CustomersSearchListViewModel));
            }
        }

        /// <summary>
        /// Lazy supplier search seeded with SupplierId, or 0. A chosen supplier goes through
        /// onEntityPropertyChanged like a customer.
        /// </summary>
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel is null)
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



        /// <summary>
        /// The initial selection comes from the destination's first customer destination. The
        /// Destination navigation is loaded without tracking when only DestinationId is set, so the
        /// lookup adds nothing to the shared change tracker.
        /// </summary>
        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel is null)
                {
                    if (Model.Entity.Destination is null)
                    { Model.Entity.Destination = App.DatabaseContext.Destinations.Where(x => x.Id == Model.Entity.DestinationId).AsNoTracking().FirstOrDefault(); }
                    // A loaded destination with no customer destination also falls back to 0.
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(Model.Entity.Destination?.CustomerDestinations.FirstOrDefault()?.Id ?? 0, Window);
                    // The expression captures the model instead of a copied id. The customer it
                    // compares against is whichever CustomerId is current when the expression is
                    // evaluated, not the one at creation.
                    _customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == Model.Entity.CustomerId);
                }
                return _customersDestinationsSearchListViewModel;
            }
            set
            {
                _customersDestinationsSearchListViewModel = value;
                NotifyPropertyChanged(nameof(CustomersDestinationsSearchListViewModel));
            }
        }

        /// <summary>
        /// Unlike the other search lists, this one is built with no initial selection id.
        /// </summary>
        private ProductTransactionsSearchListViewModel _linkedProductTransactionsSearchListViewModel;
        public ProductTransactionsSearchListViewModel LinkedProductTransactionsSearchListViewModel
        {
            get
            {
                if (_linkedProductTransactionsSearchListViewModel is null)
                {
                    _linkedProductTransactionsSearchListViewModel = new ProductTransactionsSearchListViewModel(Window);
                }
                return _linkedProductTransactionsSearchListViewModel;
            }
            set
            {
                _linkedProductTransactionsSearchListViewModel = value;
                NotifyPropertyChanged(nameof(LinkedProductTransactionsSearchListViewModel));
            }
        }

        /// <summary>
        /// Built once from users that are not deleted, keyed by id, with null usernames shown as
        /// empty strings. The result is cached for the lifetime of this view model and is never
        /// reloaded.
        /// </summary>
        private Dictionary<int, string> _userComboItems;
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems is null)
                {
                    using (UserModel userModel = new UserModel())
                    {
                        _userComboItems = userModel.GetEntities(x => !x.isDeleted, new List<string> { nameof(User.Role) }).Select(x => new { x.Id, Username = x.Username ?? "" }).ToDictionary(x => x.Id, x => x.Username);
                    }
                }
                return _userComboItems;
            }
        }
        /// <summary>
        /// The first read copies the inbound type from the source list and writes its id into
        /// Model.Entity.TransactionTypeId. This getter therefore has a side effect that the
        /// supplier handler also relies on. Assigning through the setter does not update
        /// TransactionTypeId.
        /// </summary>
        private TransactionTypeModel _transactionTypeModel { get; set; }
        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                if (_transactionTypeModel is null)
                {
                    _transactionTypeModel = (SourceEditableListViewModel as InboundProductTransactionsEditableListViewModel).TransactionTypeModel;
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
        /// Loaded once from deposits that are not deleted, with the label built as "Code -
        /// Description" for each id.
        /// </summary>
        private Dictionary<int, string> _depositsComboItems;
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (DepositModel depositModel = new DepositModel())
                    {
                        _depositsComboItems = depositModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _depositsComboItems;
            }
        }

        /// <summary>
        /// Each lookup editable list below (deadlines, payment methods, carriage types, transport
        /// types, currencies, carriers) is created once on first read with the same false
        /// constructor argument. A setter replaces the list and raises a change notification.
        /// </summary>
        private DeadlinesEditableListViewModel _deadlinesEditableListViewModel { get; set; }
        public DeadlinesEditableListViewModel DeadlinesEditableListViewModel
        {
            get
            {
                if (_deadlinesEditableListViewModel is null)
                {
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
                if (_paymentMethodsEditableListViewModel is null)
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
                if (_carriageTypesEditableListViewModel is null)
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
                if (_transportTypesEditableListViewModel is null)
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
                if (_currenciesEditableListViewModel is null)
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
                if (_carriersEditableListViewModel is null)
                {
                    _carriersEditableListViewModel = new CarriersEditableListViewModel(false);
                }
                return _carriersEditableListViewModel;
            }
            set
            {
                _carriersEditableListViewModel = value;
                NotifyPropertyChanged(nameof(CarriersEditableListViewModel));
            }
        }
        private List<TransactionType> _transactionTypesList { get; set; }

        /// <summary>
        /// Holds the transaction types whose TreatmentId matches the inbound treatment id read from
        /// AppSettings. The first read assigns through the setter, so it raises a notification as
        /// well.
        /// </summary>
        public List<TransactionType> TransactionTypesList
        {
            get
            {
                if (_transactionTypesList is null)
                {
                    int treatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");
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

        private IComboBoxViewModel _stateComboBoxViewModel { get; set; }

        /// <summary>
        /// States come from the "ProductTransactionStates" combo items, using the "Name" column.
        /// OnCurrentCulturePropertyChangedEventHandler also reads this list, so a culture change
        /// creates it if it does not exist yet.
        /// </summary>
        public IComboBoxViewModel StateComboBoxViewModel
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
                NotifyPropertyChanged(nameof(StateComboBoxViewModel));
            }
        }

        /// <summary>
        /// Caches the result of the last CanSave call. It lets the pallet movements command answer
        /// without running validation again.
        /// </summary>
        private bool _canSaveTransaction;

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

        private DelegateCommand _updateRowsRecapCommand;

        /// <summary>
        /// Exposed as a command so the view can ask for the "RowsRecap" notification on the model
        /// whenever rows change.
        /// </summary>
        public DelegateCommand UpdateRowsRecapCommand
        {
            get
            {
                if (_updateRowsRecapCommand == null)
                {
                    _updateRowsRecapCommand = new DelegateCommand(
                        param => UpdateRowsRecap());
                }
                return _updateRowsRecapCommand;
            }
        }

        private DelegateCommand _openPalletMovementsCommand;

        /// <summary>
        /// Enabled only while the last CanSave returned true. OnValidationTickElapsed asks the view
        /// to query this state again on every tick.
        /// </summary>
        public DelegateCommand OpenPalletMovementsCommand
        {
            get
            {
                if (_openPalletMovementsCommand == null)
                {
                    _openPalletMovementsCommand = new DelegateCommand(
                        param => OpenPalletMovements(), (param) => CanOpenPalletMovements());
                }
                return _openPalletMovementsCommand;
            }
        }

        /// <summary>
        /// Defaults are set before the handler is subscribed, so setting the deposit here does not
        /// run onEntityPropertyChanged. The entity is added to the context last, which means
        /// CancelAsync later finds it in the Added state and detaches it.
        /// </summary>
        public InboundProductTransactionAddViewModel(IEditableListViewModel<ProductTransactionModel, ProductTransaction> editableListViewModel, ProductTransactionModel entityModel) : base(editableListViewModel, entityModel)
        {
            DbContext = App.DatabaseContext;
            // Falls back to user id 0 when there is no current session.
            Model.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
            // New transactions start in the Editing state taken from settings. SaveAsync moves
            // them to Printed.
            Model.Entity.StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing");
            Model.Entity.DocumentDate = DateTime.Now.Date;
            Model.Entity.IssueDate = DateTime.Now.Date;
            // IssueDateTime takes today's date at midnight, with no time of day.
            Model.Entity.IssueDateTime = DateTime.Now.Date;

            AuthenticationEntity authenticationEntity = SessionHandler.GetAuthenticationEntity();
            string currentDb = DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;
            // The default deposit is the first EmployeeDeposit whose database builds the currently
            // selected connection string, or 0 when none match. The `as` cast means the
            // authenticated person must be an Employee; otherwise the member access that follows
            // throws.
            int defaultDepositId = (new AuthenticationEntityModel(authenticationEntity)
                .PersonalInformationsEntity as Employee)
                .EmployeeDeposits.Where(x => DatabaseContextManager.BuildConnectionString(x.Database) == currentDb)
                .Select(y => y.TableRecordId)
                .FirstOrDefault();

            // An id of 0 means the employee has no deposit for this database. For a non-zero id,
            // First throws if that deposit does not exist in the context.
            if (defaultDepositId != 0)
            {
                Model.Entity.Deposit = App.DatabaseContext.Deposits.Where(x => x.Id == defaultDepositId).First();
            }

            Model.Entity.PropertyChanged += onEntityPropertyChanged;
            // Adding the entity here keeps it tracked from the start, so row and pallet edits are
            // picked up by the shared context's SaveChangesAsync.
            App.DatabaseContext.ProductTransactions.Add(Model.Entity);
        }

        /// <summary>
        /// Each validation tick refreshes whether the pallet movements command is enabled, since
        /// CanSaveTransaction may have changed.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            OpenPalletMovementsCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// The three property checks are independent, and each one reacts only to a non-zero id.
        /// Clearing a customer or supplier leaves the earlier navigation and copied defaults
        /// unchanged. Whichever of customer or supplier was chosen last wins: choosing a supplier
        /// after a customer overwrites the payment method, deadline, carriage, transport, discounts
        /// and currency.
        /// </summary>
        private void onEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A DepositId of 0 is ignored. Otherwise the matching tracked deposit is loaded, and
            // First throws if it is missing.
            if (e.PropertyName == nameof(Model.Entity.DepositId) && Model.Entity.DepositId != 0)
            {
                Model.Entity.Deposit = App.DatabaseContext.Deposits.First(x => x.Id == Model.Entity.DepositId);
            }
            if (e.PropertyName == nameof(Model.Entity.CustomerId))
            {
                if (Model.Entity.CustomerId != null && Model.Entity.CustomerId != 0)
                {
                    Model.Entity.Customer = App.DatabaseContext.Customers.First(x => x.Id == Model.Entity.CustomerId);
                    Model.Entity.PaymentMethodId = Model.Entity.Customer.PaymentMethodId;
                    Model.Entity.DeadlineId = Model.Entity.Customer.DeadlineId;
                    Model.Entity.CarriageTypeId = Model.Entity.Customer.CarriageTypeId;
                    Model.Entity.TransportTypeId = Model.Entity.Customer.TransportTypeId;
                    // Discount1 takes the customer's Discount2, or 0 when that is null, and
                    // Discount2 is then reset to 0.
                    Model.Entity.Discount1 = Model.Entity.Customer.Discount2 ?? 0;
                    Model.Entity.Discount2 = 0;
                    Model.Entity.CurrencyId = Model.Entity.Customer.CurrencyId;
                }
            }
            if (e.PropertyName == nameof(Model.Entity.SupplierId))
            {
                if (Model.Entity.SupplierId != null && Model.Entity.SupplierId != 0)
                {
                    Model.Entity.Supplier = App.DatabaseContext.Suppliers.First(x => x.Id == Model.Entity.SupplierId);
                    Model.Entity.PaymentMethodId = Model.Entity.Supplier.PaymentMethodId;
                    Model.Entity.DeadlineId = Model.Entity.Supplier.DeadlineId;
                    Model.Entity.CarriageTypeId = Model.Entity.Supplier.CarriageTypeId;
                    Model.Entity.TransportTypeId = Model.Entity.Supplier.TransportTypeId;
                    Model.Entity.Discount1 = Model.Entity.Supplier.Discount2 ?? 0;
                    Model.Entity.Discount2 = 0;
                    Model.Entity.CurrencyId = Model.Entity.Supplier.CurrencyId;
                    // Reading TransactionTypeModel here may initialize it, and with it the
                    // entity's TransactionTypeId. The holder deposit is set only for the
                    // subcontractor unload treatment and only when the supplier has a non-zero
                    // deposit.
                    if (TransactionTypeModel.Entity.SubcontractorTreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorUnLoad")
                        && !Model.Entity.Supplier.DepositId.IsNullOrZero())
                    {
                        Model.Entity.HolderDeposit = App.DatabaseContext.Deposits.Where(x => x.Id == Model.Entity.Supplier.DepositId).First();
                    }
                }
            }
        }

        /// <summary>
        /// Reuses the cached validation result rather than calling CanSave again.
        /// </summary>
        private bool CanOpenPalletMovements()
        {
            return CanSaveTransaction;
        }

        /// <summary>
        /// The command runs this as async void and does not await it. It adds the entity when it
        /// has no id, then saves every pending change in the shared context.
        /// </summary>
        private async void OpenPalletMovements()
        {
            if (Model.Entity.Id.IsNullOrZero())
            {
                App.DatabaseContext.ProductTransactions.Add(Model.Entity);
            }
            await App.DatabaseContext.SaveChangesAsync();
        }

        public void OpenProductTransactionChildren()
        {

        }

        /// <summary>
        /// Every non-Unchanged entry in the shared context is reverted, not only this
        /// transaction's. Added entries, including the one added in the constructor, are detached.
        /// Deleted entries go back to Unchanged. Modified entries get their original values back
        /// before being marked Unchanged. The list is copied first because changing entry states
        /// alters the tracker during the loop. Nothing is awaited, so the task completes
        /// synchronously.
        /// </summary>
        public override async Task CancelAsync()
        {
            var notSaved = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != System.Data.Entity.EntityState.Unchanged).ToList();
            foreach (var e in notSaved)
            {
                switch (e.State)
                {
                    case System.Data.Entity.EntityState.Added:
                        e.State = System.Data.Entity.EntityState.Detached;
                        break;
                    case System.Data.Entity.EntityState.Deleted:
                        e.State = System.Data.Entity.EntityState.Unchanged;
                        break;
                    case System.Data.Entity.EntityState.Modified:
                        e.CurrentValues.SetValues(e.OriginalValues);
                        e.State = System.Data.Entity.EntityState.Unchanged;
                        break;
                }
            }
        }

        /// <summary>
        /// Calling CanSave here also refreshes CanSaveTransaction as a side effect.
        /// </summary>
        public override bool CanOpenNotes()
        {
            return base.CanOpenNotes() && CanSave();
        }

        /// <summary>
        /// Stores the base validation result so the pallet movements command can use it.
        /// </summary>
        public override bool CanSave()
        {
            CanSaveTransaction = base.CanSave();
            return CanSaveTransaction;
        }

        /// <summary>
        /// Guards the full save flow so it runs once. Later calls only flush the context and report
        /// true.
        /// </summary>
        public bool HasSaved { get; set; }
        public override async Task<bool> SaveAsync()
        {
            if (!HasSaved)
            {
                HasSaved = true;

                // The wait cursor is cleared on both the success and the error branch of the
                // switch that follows.
                Mouse.OverrideCursor = Cursors.Wait;

                // The dialog is closed on the UI thread before the long work starts.
                Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });

                // Rows that are neither deleted nor pallet movements are numbered by position, but
                // only when their RowNumber is 0. The counter still advances for rows that are
                // already numbered. Example: rows numbered 0, 5, 0 end up as 0, 5, 2.
                int rowNumber = 0;
                foreach (ProductTransactionRow item in Model.Entity.ProductTransactionRows.Where(x => x.IsDeleted == false && x.IsPalletMovement == false))
                {
                    if (item.RowNumber == 0)
                    {
                        item.RowNumber = rowNumber;
                    }
                    foreach (ProductTransactionRowPallet rowPallet in item.ProductTransactionRowPallets.Where(x => !x.IsDeleted))
                    {
                        // Pallets without an inbound row are pointed at this row. The navigation
                        // is set as well as the id, because a new row's Id is not assigned until
                        // it is saved.
                        if (!rowPallet.Pallet.InboundProductTransactionRowId.HasValue)
                        {
                            rowPallet.Pallet.InboundProductTransactionRow = item;
                            rowPallet.Pallet.InboundProductTransactionRowId = item.Id;
                        }
                    }
                    rowNumber++;
                }
                // Pallet movement rows are always renumbered -1, -2, ... in enumeration order,
                // which keeps them apart from the non-negative numbers of normal rows.
                rowNumber = -1;
                foreach (ProductTransactionRow item in Model.Entity.ProductTransactionRows.Where(x => x.IsDeleted == false && x.IsPalletMovement == true))
                {
                    item.RowNumber = rowNumber;
                    rowNumber--;
                }
                Model.Entity.StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");
                // Pallet movements are built only when both pallet movement lists on the model are
                // empty.
                if (!Model.PalletMovementsEditableListViewModel.ModelsList.Any()
                    && !Model.PalletMovementProductTransactionRowsEditableListViewModel.ModelsList.Any())
                {
                    PalletMovementHelper.Build(Model.Entity.Id, App.DatabaseContext);
                }

                if (Model.Entity.Id.IsNullOrZero())
                {
                    App.DatabaseContext.ProductTransactions.Add(Model.Entity);
                }

                // Any positive number of changed entries counts as success. A count of 0 goes to
                // the error branch. HasSaved stays true there, so a retry only calls
                // SaveChangesAsync again.
                int numberOfChanges = await App.DatabaseContext.SaveChangesAsync();
                switch (numberOfChanges)
                {
                    // Order sheets are written after the save so each row already has its stored
                    // id.
                    case int n when n > 0:
                        foreach (ProductTransactionRow item in Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted && !x.IsPalletMovement))
                        {
                            ProductTransactionRowModel.WriteOrderSheets(item, App.DatabaseContext);
                        }

                        Application.Current.Dispatcher.Invoke(() => { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveSuccess.Snackbar")); });
                        // An indeterminate progress dialog stays open while the PDFs are produced.
                        ProgressDialogController loader
                            = await DialogManager.ShowProgressAsync(Window, String.Empty, string.Empty, false, null);
                        loader.SetIndeterminate();

                        // Files are gathered in this order: recap first, then pallet labels, then
                        // production order sheets. Each export returns a list of paths.
                        List<string> labels = new List<string>();
                        labels.AddRange(await ExportRecap());
                        labels.AddRange(await Export());
                        // Production order sheets are added only when either CustomizedCode check
                        // holds.
                        if (CustomizedCode.IsDallavik() || CustomizedCode.IsVellalor())
                        {
                            labels.AddRange(await _exportProductionOrderRows());
                        }

                        await loader.CloseAsync();

                        // StartAll is called on the gathered paths once the progress dialog has
                        // closed.
                        labels.StartAll();

                        // This runs only after every export has finished reading the model and the
                        // shared context.
                        DatabaseContextManager.ClearAndBreakEverything(500);

                        // The source list is filtered again so the saved transaction appears in
                        // it.
                        SourceEditableListViewModel.Filter();

                        Mouse.OverrideCursor = null;
                        return true;
                    default:
                        // No file is exported on this branch. The method reports failure after
                        // refreshing the source list.
                        Application.Current.Dispatcher.Invoke(() => { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar")); });
                        SourceEditableListViewModel.Filter();
                        Mouse.OverrideCursor = null;
                        return false;
                }
            }
            else
            {
                // A repeat call skips numbering, exports and state changes, and returns true
                // whatever SaveChangesAsync reports.
                await App.DatabaseContext.SaveChangesAsync();
                return true;
            }
        }

        /// <summary>
        /// The notes view model works on the shared context's NoteUsages and Notes sets for this
        /// model. It opens as a dialog owned by this window.
        /// </summary>
        public override void OpenNotes()
        {
            NotesViewModel<ProductTransaction, ProductTransactionModel> notesViewModel
                = new NotesViewModel<ProductTransaction, ProductTransactionModel>(
                    App.DatabaseContext.NoteUsages,
                    App.DatabaseContext.Notes,
                    Model);
            NotesWindow notesWindow = new NotesWindow(notesViewModel);
            WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        /// <summary>
        /// Only raises the notification; the recap value itself is computed by the model.
        /// </summary>
        private void UpdateRowsRecap()
        {
            Model.NotifyPropertyChanged("RowsRecap");
        }




        #region IDisposable Support
        /// <summary>
        /// Keeps the unsubscription below from running more than once, even if Dispose is called
        /// again.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// For each row model, pallets without later movements have their pallet and row-pallet
        /// handlers removed. Pallets with later movements are left as they are. The collection
        /// handler and the row's own events are then unset.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (ProductTransactionRowModel productTransactionRowModel in Model.ProductTransactionRowsEditableListViewModel.ModelsList)
                    {
                        foreach (ProductTransactionRowPalletModel p in productTransactionRowModel.InboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(x => !x.HasLaterMovements))
                        {
                            if (p.Entity.Pallet != null)
                            {
                                p.Entity.Pallet.PropertyChanged -= productTransactionRowModel.OnPalletPropertyChanged;
                            }
                            p.Entity.PropertyChanged -= productTransactionRowModel.OnProductTransactionRowPalletPropertyChanged;
                        }
                        productTransactionRowModel.InboundProductTransactionRowPalletsEditableListViewModel.ModelsList.CollectionChanged -= productTransactionRowModel.OnInboundCollectionChanged;

                        productTransactionRowModel.UnsetPropertyChangedEvents();
                    }
                }

                disposedValue = true;
            }
        }
        #endregion

        /// <summary>
        /// Uses its own short-lived context. An empty list is returned when the transaction's
        /// deposit is not UDC handled, and First throws if DepositId matches no deposit. Rows count
        /// only when their product group is both UDC handled and label required.
        /// </summary>
        public async Task<List<string>> Export()
        {
            List<string> files = new List<string>();
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                Deposit deposit = dbContext.Deposits.Where(x => x.Id == Model.Entity.DepositId).AsNoTracking().First();
                if (deposit.IsUdcHandled)
                {
                    List<ProductTransactionRowModel> productTransactionRowModels = new List<ProductTransactionRowModel>();
                    foreach (ProductTransactionRowModel productTransactionRowModel in Model.ProductTransactionRowsEditableListViewModel.ModelsList)
                    {
                        Product product = App.DatabaseContext.Products.Include(x => x.ProductGroup).Where(x => x.Id == productTransactionRowModel.Entity.ProductId).AsNoTracking().First();
                        if (product.ProductGroup.IsUdcHandled && product.ProductGroup.IsLabelRequired)
                        {
                            // External printing for a row linked to a production order does not
                            // produce a PDF. Its pallets are flagged as printed in the separate
                            // context, a SyncDataLog entry is written for each, and the context is
                            // saved for each such row.
                            if (product.ProductGroup.IsExternalLabelPrinting
                                && productTransactionRowModel.Entity.ProductionOrderRowId != null)
                            {
                                foreach (ProductTransactionRowPallet rowPallet in dbContext.ProductTransactionRowPallets.Include(x => x.Pallet).Where(x => x.ProductTransactionRowId == productTransactionRowModel.Entity.Id))
                                {
                                    rowPallet.Pallet.HasBeenPrinted = true;
                                    SyncDataLog.Write(dbContext, Domain.Utilities.DrDataTransferClass.PrinterDrupaloader_Template6, rowPallet.PalletId);
                                }
                                dbContext.SaveChanges();
                            }
                            else
                            {
                                productTransactionRowModels.Add(productTransactionRowModel);
                            }
                        }
                    }
                    // All queued rows are passed from index 0, so every one gets its own label
                    // PDF.
                    files.AddRange(await _export(productTransactionRowModels, 0));
                }
            }
            return files;
        }

        /// <summary>
        /// Produces one PDF per row model, starting at index, using the
        /// "ProductTransactionRowPallet" template. Only this method's context is saved, once, after
        /// all rows are done.
        /// </summary>
        private async Task<List<string>> _export(List<ProductTransactionRowModel> productTransactionRowModels, int index)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;
                List<string> files = new List<string>();
                while (index < productTransactionRowModels.Count())
                {
                    Domain.Components.Exporter.FormatExporter.PdfExporter<ProductTransactionRowPallet> exporter
                        = new Domain.Components.Exporter.FormatExporter.PdfExporter<ProductTransactionRowPallet>();
                    exporter.DataSource = productTransactionRowModels[index].InboundProductTransactionRowPalletsEditableListViewModel.ModelsList.ToList();
                    PdfTemplate pdfTemplate = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransactionRowPallet");
                    PdfTemplateModel pdfTemplateModel = new Core.Models.PdfTemplateModel(pdfTemplate);
                    IProgress<int> progress = new Progress<int>();
                    files.Add(await Domain.Components.Exporter.Exporter.ExportTask(exporter, pdfTemplateModel, progress: progress));
                    foreach (ProductTransactionRowPalletModel rowpallet in productTransactionRowModels[index].InboundProductTransactionRowPalletsEditableListViewModel.ModelsList)
                    {
                        // A pallet missing in memory is loaded from this context. In that case
                        // both HasBeenPrinted assignments below reach the same object, because the
                        // context returns one instance per key.
                        if (rowpallet.Entity.Pallet is null)
                        {
                            rowpallet.Entity.Pallet = dbContext.Pallets.Where(x => x.Id == rowpallet.Entity.PalletId).First();
                        }

                        rowpallet.Entity.Pallet.HasBeenPrinted = true;
                        // This is the copy that the final SaveChangesAsync stores. The line above
                        // only updates the in-memory entity.
                        dbContext.Pallets.Where(x => x.Id == rowpallet.Entity.PalletId).First().HasBeenPrinted = true;
                    }
                    index++;
                }
                await dbContext.SaveChangesAsync();
                return files;
            }
        }

        public async Task<List<string>> ExportRecap(bool sendableCopy = false)
        {
            return await _exportRecap(sendableCopy);
        }

        /// <summary>
        /// Exports the model (not the bare entity) with the "InboundProductTransaction" template.
        /// Any exception becomes a snackbar message and an empty list, so SaveAsync continues with
        /// the other exports.
        /// </summary>
        private async Task<List<string>> _exportRecap(bool sendableCopy = false)
        {
            try
            {
                List<string> files = new List<string>();

                Domain.Components.Exporter.FormatExporter.PdfExporter<ProductTransaction> productTransactionExporter
                    = new Domain.Components.Exporter.FormatExporter.PdfExporter<ProductTransaction>();
                productTransactionExporter.DataSource = Model;

                var pdfTemplate = App.DatabaseContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "InboundProductTransaction");
                PdfTemplateModel pdfTemplateModel = new Core.Models.PdfTemplateModel(pdfTemplate);
                files.Add(await Domain.Components.Exporter.Exporter.ExportTask(productTransactionExporter, pdfTemplateModel));
                return files;
            }
            catch (Exception x)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(x.ToString());
                return new List<string>();
            }
        }

        /// <summary>
        /// Follows each row's purchase order row to its production order row, skipping rows with no
        /// purchase order row and purchase order rows with no production link. All the rows found
        /// go into a single "OrderStatus" PDF, and an empty path is not returned.
        /// </summary>
        private async Task<List<string>> _exportProductionOrderRows()
        {
            List<string> toBePrinted = new List<string>();
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                List<ProductionOrderRowModel> productionOrderRowModels = new List<ProductionOrderRowModel>();
                // Rows whose PurchaseOrderRowId is null or 0 are excluded before any lookup.
                foreach (int? purchaseOrderId in Model.Entity.ProductTransactionRows.Where(x => x.PurchaseOrderRowId != null && x.PurchaseOrderRowId != 0).Select(x => x.PurchaseOrderRowId).ToList())
                {
                    var productionOrderRowId = dbContext.PurchaseOrderRows
                        .Where(x => x.Id == purchaseOrderId)
                        .Select(x => x.ProductionOrderRowId)
                        .FirstOrDefault();
                    if (productionOrderRowId != null)
                    {
                        // Eager loading brings in order, customer, city, sales rows and product
                        // data while this context is still open, before the export reads them.
                        ProductionOrderRow productionOrderRow = dbContext.ProductionOrderRows
                            .Where(x => x.Id == productionOrderRowId)
                            .Include(x => x.Order)
                            .Include(x => x.Quality)
                            .Include(x => x.Product)
                            .Include(x => x.Product.ProductGroup)
                            .Include(x => x.Product.ProductGroup.Material)
                            .Include(x => x.Product.ProductGroup.Material)
                            .Include(x => x.Order.SalesOrderRows)
                            .Include(x => x.Order.SalesOrderRows.Select(y => y.Product))
                            .Include(x => x.Order.SalesOrderRows.Select(y => y.Product).Select(z => z.ProductGroup))
                            .Include(x => x.Order.SalesOrderRows.Select(y => y.Product).Select(z => z.ProductGroup).Select(r => r.Material))
                            .Include(x => x.Order.Customer)
                            .Include(x => x.Order.Customer.City)
                            .Include(x => x.Order.Customer.City.Province)
                            .Include(x => x.Order.SalesOrderRows.Select(y => y.Deliveries))
                            .FirstOrDefault();
                        if (productionOrderRow != null)
                        {
                            productionOrderRowModels.Add(new ProductionOrderRowModel(productionOrderRow));
                        }
                    }
                }
                if (productionOrderRowModels.Any())
                {
                    Domain.Components.Exporter.FormatExporter.PdfExporter<ProductionOrderRow> exporter
                        = new Domain.Components.Exporter.FormatExporter.PdfExporter<ProductionOrderRow>();
                    exporter.DataSource = productionOrderRowModels;
                    PdfTemplate pdfTemplate = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "OrderStatus");
                    PdfTemplateModel pdfTemplateModel = new Core.Models.PdfTemplateModel(pdfTemplate);
                    string file = await Domain.Components.Exporter.Exporter.ExportTask(exporter, pdfTemplateModel, progress: new Progress<int>());
                    if (!string.IsNullOrEmpty(file))
                    {
                        toBePrinted.Add(file);
                    }
                }
            }
            return toBePrinted;
        }

        /// <summary>
        /// When the culture changes, each state item raises Translated so the combo shows the new
        /// language.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            foreach (var item in StateComboBoxViewModel.ModelsList)
            {
                item.NotifyPropertyChanged(nameof(item.Translated));
            }
        }

    }
}
