/*
 * View model for adding or editing an outbound product transaction; this part holds its commands,
 * lookup lists and state fields. Each command and search list is created on first read and cached,
 * so bindings always get the same instance. Several search lists add filter expressions that read
 * `Model.Entity` each time they run, so they follow the current values. Changing the carrier
 * therefore narrows the driver and trip lists without rebuilding them. Adding a carrier also reads
 * `DriversSearchListViewModel`, which creates that list if it does not exist yet.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersDestinations;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Core.ViewModels.Deadlines;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.Interfaces;
using Notification.Wpf;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class DynaOutboundProductTransactionAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionModel,
        ProductTransaction>
    {
        /// <summary>
        /// Backing field for the lazily built trip-building command; null until the command is
        /// first read.
        /// </summary>
        private DelegateCommand _buildTripCommand;
        public DelegateCommand BuildTripCommand
        {
            get
            {
                if (_buildTripCommand == null)
                {
                    // The second lambda decides whether the command is enabled; the first runs the
                    // action.
                    _buildTripCommand = new DelegateCommand(param => BuildTrip(), param => CanBuildTrip());
                }

                return _buildTripCommand;
            }
        }

        private DelegateCommand _printTripDocumentCommand;
        public DelegateCommand PrintTripDocumentCommand
        {
            get
            {
                if (_printTripDocumentCommand == null)
                {
                    // Printing is enabled according to `CanPrintTripDocument`, checked separately
                    // from trip building.
                    _printTripDocumentCommand = new DelegateCommand(param => PrintTripDocument(), param => CanPrintTripDocument());
                }

                return _printTripDocumentCommand;
            }
        }

        private DelegateCommand _openPalletMovementsCommand;
        public DelegateCommand OpenPalletMovementsCommand
        {
            get
            {
                if (_openPalletMovementsCommand == null)
                {
                    // Opens the pallet movement rows, gated by `CanOpenPalletMovements`.
                    _openPalletMovementsCommand = new DelegateCommand(param => OpenPalletMovements(), param => CanOpenPalletMovements());
                }

                return _openPalletMovementsCommand;
            }
        }

        private DelegateCommand _updateRowsRecapCommand;
        public DelegateCommand UpdateRowsRecapCommand
        {
            get
            {
                if (_updateRowsRecapCommand == null)
                {
                    // Built without an enablement predicate, unlike the other commands here.
                    _updateRowsRecapCommand = new DelegateCommand(param => RefreshProductTransactionRowsRecap());
                }

                return _updateRowsRecapCommand;
            }
        }

        private DelegateCommand _closeTripCommand;
        public DelegateCommand CloseTripCommand
        {
            get
            {
                if (_closeTripCommand == null)
                {
                    // Closing is gated by `CanCloseTrip`, which sits alongside `IsTripClosed`
                    // below.
                    _closeTripCommand = new DelegateCommand(param => CloseTrip(), param => CanCloseTrip());
                }

                return _closeTripCommand;
            }
        }

        /// <summary>
        /// Backing member is a private auto-property rather than a plain field; it works the same
        /// way.
        /// </summary>
        private bool _showDetails { get; set; }
        public bool ShowDetails
        {
            get => _showDetails;
            set
            {
                _showDetails = value;

                // The recap is rebuilt only when details are switched on; switching them off
                // leaves the last recap in place.
                if (_showDetails)
                {
                    RefreshProductTransactionRowsRecap();
                }

                NotifyPropertyChanged(nameof(ShowDetails));
            }
        }

        /// <summary>
        /// True also when no trip is linked, so "no trip" and "closed trip" read the same; for
        /// example, Trip null gives true.
        /// </summary>
        public bool IsTripClosed => Model.Trip is null || Model.Trip.StatusId == TripModel.ClosedStatusId;

        private CarriersSearchListViewModel _carriersSearchListViewModel;
        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                if (_carriersSearchListViewModel == null)
                {
                    // `AfterAdd` receives the id of a carrier just created from this list.
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Window)
                    {
                        isAddEnabled = true,
                        AfterAdd = insertedId =>
                        {
                            // A null or zero id means nothing was inserted, so nothing else runs.
                            if (!MathExtensions.IsNullOrZero(insertedId))
                            {
                                // Reloads the carrier together with its driver link rows, skipping
                                // deleted carriers.
                                var carrier = DbContext.Carriers.Include(x => x.CarrierDrivers).Where(x => x.Id == insertedId && !x.IsDeleted).FirstOrDefault();

                                // Takes the last driver link in the loaded collection as the new
                                // driver, so adding a carrier with drivers prefills the driver
                                // field.
                                if (carrier.CarrierDrivers.LastOrDefault() != null)
                                {
                                    Model.Entity.DriverId = carrier.CarrierDrivers.Last().DriverId;
                                    // `ToList` runs the query before `new DriverModel(x)`, because
                                    // LINQ to Entities cannot translate a constructor with
                                    // parameters.
                                    DriversSearchListViewModel.SelectedModel = DbContext.Drivers.Where(x => x.Id == Model.Entity.DriverId.Value && !x.IsDeleted).ToList().Select(x => new DriverModel(x)).FirstOrDefault();

                                    // Raised so the view rebinds the driver list and shows the new
                                    // selection.
                                    NotifyPropertyChanged(nameof(DriversSearchListViewModel));
                                }
                            }
                        }
                    };
                }

                return _carriersSearchListViewModel;
            }
        }

        private DriversSearchListViewModel _driversSearchListViewModel;
        public DriversSearchListViewModel DriversSearchListViewModel
        {
            get
            {
                if (_driversSearchListViewModel == null)
                {
                    // Starts with the current driver selected, or 0 when none is set.
                    _driversSearchListViewModel = new DriversSearchListViewModel(Model.Entity.DriverId ?? 0, Window)
                    {
                        isAddEnabled = false
                    };

                    // With no carrier (null or 0) every driver is listed; otherwise only drivers
                    // with a non-deleted CarriersDrivers row for that carrier. For example,
                    // CarrierId 5 lists drivers linked to carrier 5. The check is evaluated on
                    // each query.
                    _driversSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => (Model.Entity.CarrierId == null || Model.Entity.CarrierId == default(int)) || DbContext.CarriersDrivers.Any(y => y.CarrierId == Model.Entity.CarrierId && !y.IsDeleted && x.Id == y.DriverId));

                    _driversSearchListViewModel.AfterAdd = insertedId =>
                    {
                        if (!MathExtensions.IsNullOrZero(insertedId))
                        {
                            // Links the newly added driver to the current carrier so it passes the
                            // filter above; `CarrierId.Value` requires a carrier to be set.
                            var carrierDriver = new CarrierDriver()
                            {
                                CarrierId = Model.Entity.CarrierId.Value,
                                DriverId = insertedId
                            };

                            // The link is saved through the search list's own `DbContext`, not
                            // this view model's.
                            _driversSearchListViewModel.DbContext.CarriersDrivers.Add(carrierDriver);
                            _driversSearchListViewModel.DbContext.SaveChanges();
                        }
                    };
                }

                return _driversSearchListViewModel;
            }
        }

        private TripsSearchListViewModel _tripsSearchListViewModel;
        public TripsSearchListViewModel TripsSearchListViewModel
        {
            get
            {
                if (_tripsSearchListViewModel == null)
                {
                    // The closed-status id is read from settings once, when the list is created,
                    // and is captured by the filter below.
                    var _tripStatusClosed = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TripStatus:Closed");

                    _tripsSearchListViewModel = new TripsSearchListViewModel(Model.Entity.TripId ?? 0, Window);
                    // Same carrier rule as for drivers: all trips with no carrier, otherwise only
                    // that carrier's trips.
                    _tripsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => (Model.Entity.CarrierId == null || Model.Entity.CarrierId == default(int)) || x.CarrierId == Model.Entity.CarrierId);
                    // Closed trips are never offered, so only open trips can be chosen.
                    _tripsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.StatusId != _tripStatusClosed);
                }

                return _tripsSearchListViewModel;
            }
        }

        private CustomersSearchListViewModel _invoiceCustomersSearchListViewModel;
        public CustomersSearchListViewModel InvoiceCustomersSearchListViewModel
        {
            get
            {
                if (_invoiceCustomersSearchListViewModel == null)
                {
                    _invoiceCustomersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.InvoiceCustomerId.GetValueOrDefault(), Window);
                }

                return _invoiceCustomersSearchListViewModel;
            }
        }

        /// <summary>
        /// `async void` because it is assigned as a selection callback; nothing awaits it, so every
        /// exception must be caught here.
        /// </summary>
        private async void TrayAssemblySyncCustomer(CustomerModel customerModel)
        {
            try { await ERP.Core.Helpers.TrayAssemblyHelper.SyncCustomer(customerModel); }
            catch (Exception e)
            {
                NotificationAlertManager.Send("ERROR:", e.Message, NotificationType.Error);
                // The inner exception is reported as a second alert, since the outer message alone
                // may not show the cause.
                if (e.InnerException != null)
                {
                    NotificationAlertManager.Send("ERROR:", e.InnerException.Message, NotificationType.Error);
                }
            }
        }

        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Initial selection comes from the `CustomerId` property, with 0 when it has
                    // no value.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(CustomerId.GetValueOrDefault(), Window);
                    _customersSearchListViewModel.BuildOutboundProductTransactionsCustomPopup();

                    // In tray-assembly mode, selecting a customer also starts the customer sync
                    // above.
                    if (ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly) { _customersSearchListViewModel.OnSelectedModelChanged = TrayAssemblySyncCustomer; }
                }

                // Checked on every read, not only at creation, so a cached instance gets the
                // window once one is available.
                if (_customersSearchListViewModel.Window is null) { _customersSearchListViewModel.Window = Window; }

                return _customersSearchListViewModel;
            }
        }

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId.GetValueOrDefault(), Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

        public bool ShouldSeeAuthorSupplier
        {
            get
            {
                // True only when the transaction type has a tray-assembly action, the app is not
                // in tray-assembly mode, and that action is RawOutbound or RawStockIn.
                if (Model.TransactionTypeModel.Entity.TrayAssemblyActionType != null && !ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly)
                {
                    if (Model.TransactionTypeModel.Entity.TrayAssemblyActionType == (int)TrayAssemblyActionType.RawOutbound ||
                        Model.TransactionTypeModel.Entity.TrayAssemblyActionType == (int)TrayAssemblyActionType.RawStockIn) 
                    { 
                        return true;
                    }
                }
                return false;
            }
        }
        private SuppliersSearchListViewModel _authorSuppliersSearchListViewModel;
        public SuppliersSearchListViewModel AuthorSuppliersSearchListViewModel
        {
            get
            {
                if (_authorSuppliersSearchListViewModel == null)
                {
                    // Separate instance from `SuppliersSearchListViewModel`, preselected with the
                    // author supplier (0 when none).
                    _authorSuppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.AuthorSupplierId.GetValueOrDefault(), Window);
                }

                return _authorSuppliersSearchListViewModel;
            }
        }

        private CustomersDestinationsDynaSearchListViewModel _customersDestinationsSearchListViewModel;
        public CustomersDestinationsDynaSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(CustomerDestinationId.GetValueOrDefault(), Window);

                    // For customer-type transactions, destinations are filtered by the current
                    // `CustomerId`; all destinations are listed while it is 0 or null.
                    if (Model.TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        _customersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(x => this.CustomerId == 0 || this.CustomerId == null || x.CustomerId == this.CustomerId);
                    }

                    if (Model.TransactionTypeModel.IsAccountTypeIdDeposit)
                    {
                        // For deposit-type transactions, only destinations of the holder deposit
                        // match; with no holder deposit, only rows whose `CustomerDepositId` is 0
                        // match.
                        _customersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerDepositId  == (Model.Entity.HolderDepositId ?? 0));
                    }
                }

                return _customersDestinationsSearchListViewModel;
            }
        }

        private ProductTransactionsSearchListViewModel _linkedProductTransactionsSearchListViewModel;
        private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;
        /// <summary>
        /// Each combo dictionary maps an id to the text shown in the matching combo box.
        /// </summary>
        private Dictionary<int, string> _userComboItems;
        private Dictionary<int, string> _plantsComboItems;
        private Dictionary<int, string> _salesAgentsComboItems;
        private Dictionary<int, string> _appereancesComboItems;
        private Dictionary<int, string> _depositsComboItems;
        private Dictionary<int, string> _paymentMethodsComboItems;
        private Dictionary<int, string> _carriageTypesComboItems;
        private Dictionary<int, string> _transportTypesComboItems;
        private Dictionary<int, string> _currenciesComboItems;
        private Dictionary<int, string> _seriesComboItems;

        /// <summary>
        /// Recap of the transaction rows, filled by `RefreshProductTransactionRowsRecap` (for
        /// example when details are shown).
        /// </summary>
        private ObservableCollection<DynaOutboundProductTransactionRowModel> _dynaOutboundProductTransactionRowsRecap;
        private DynaOutboundProductTransactionRowsInnerEditableListViewModel _outboundProductTransactionRowsInnerEditableListViewModel;
        /// <summary>
        /// A second rows list of the same type, kept apart from the main rows list for pallet
        /// movements.
        /// </summary>
        private DynaOutboundProductTransactionRowsInnerEditableListViewModel _palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel;
        private PalletMovementsInnerEditableListViewModel _palletMovementsInnerEditableListViewModel;

        /// <summary>
        /// Permission flags deciding whether core data, payment method and discounts may be edited.
        /// </summary>
        private bool _canAlterCoreInformations;
        private bool _canAlterPaymentMethodAndDiscounts;
        /// <summary>
        /// Public field, false until the transaction has been saved.
        /// </summary>
        public bool IsSaved = false;

        /// <summary>
        /// Guard for the dispose pattern, so cleanup runs only once.
        /// </summary>
        private bool disposedValue;
    }
}
