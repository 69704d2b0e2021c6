/*
 * A view-model backing state for adding a product transaction. Each command, search list and combo
 * dictionary is created on first read, cached in its field and reused afterwards. Search lists are
 * seeded with the id already stored on Model.Entity, and several of them filter or react to
 * additions using Model.Entity's carrier, customer and supplier ids. The carrier and driver lists
 * work as a pair: adding a carrier preselects one of its drivers, and adding a driver links it to
 * the current carrier. Most lookups go to the database through DbContext or a short-lived model
 * instance disposed right after the query.
 */
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Domain.Components;
using ERP.Core.Models;
using ERP.Domain.Helpers;
using ZetaLongPaths;
using TomsToolbox.Essentials;
using Infralution.Localization.Wpf;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions
{
    public partial class DynaInboundProductTransactionAddViewModel : BaseAddViewModel<DynaInboundProductTransactionModel, ProductTransaction>
    {

        #region DelegateCommands

        /// <summary>
        /// Created on first read and then reused, so every binding shares one command instance.
        /// Execution forwards to BuildTrip and the can-execute check to CanBuildTrip. The other
        /// commands below follow the same pattern.
        /// </summary>
        private DelegateCommand _buildTripCommand = null;
        public DelegateCommand BuildTripCommand
        {
            get
            {
                if (_buildTripCommand == null)
                {
                    _buildTripCommand = new DelegateCommand((param) =>
                    {
                        BuildTrip();
                    }, (param) =>
                    {
                        return CanBuildTrip();
                    });
                }
                return _buildTripCommand;
            }
        }

        private DelegateCommand _openPalletMovementsCommand = null;
        public DelegateCommand OpenPalletMovementsCommand
        {
            get
            {
                if (_openPalletMovementsCommand == null)
                {
                    _openPalletMovementsCommand = new DelegateCommand((param) =>
                    {
                        OpenPalletMovements();
                    },(param)=> 
                    {
                        return CanOpenPalletMovements();
                    });
                }
                return _openPalletMovementsCommand;
            }
        }

        private DelegateCommand _openContainersCommand = null;
        public DelegateCommand OpenContainersCommand
        {
            get
            {
                if (_openContainersCommand == null)
                {
                    _openContainersCommand = new DelegateCommand((param) =>
                    {
                        OpenContainers();
                    }, (param) =>
                    {
                        return CanOpenContainers();
                    });
                }
                return _openContainersCommand;
            }
        }

        private DelegateCommand _suspendCommand = null;
        public DelegateCommand SuspendCommand
        {
            get
            {
                if (_suspendCommand == null)
                {
                    _suspendCommand = new DelegateCommand((param) =>
                    {
                        Suspend();
                    }, (param) =>
                    {
                        return CanSuspend();
                    });
                }
                return _suspendCommand;
            }
        }

        /// <summary>
        /// Unlike the other commands in this region, this one is built with only an execute
        /// delegate and no can-execute delegate.
        /// </summary>
        private DelegateCommand _updateRowsRecapCommand = null;
        public DelegateCommand UpdateRowsRecapCommand
        {
            get
            {
                if (_updateRowsRecapCommand == null)
                {
                    _updateRowsRecapCommand = new DelegateCommand((param) =>
                    {
                        UpdateRowsRecap();
                    });
                }
                return _updateRowsRecapCommand;
            }
        }

        #endregion

        /// <summary>
        /// A plain public field, so assigning it raises no property-change notification.
        /// </summary>
        public bool IsSaved;
        private bool disposedValue;

        private bool _canSaveTransaction;
        /// <summary>
        /// The setter raises the notification on every assignment, even when the value does not
        /// change.
        /// </summary>
        public bool CanSaveTransaction
        {
            get => _canSaveTransaction;
            set
            {
                _canSaveTransaction = value;

                NotifyPropertyChanged(nameof(CanSaveTransaction));
            }
        }

        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // The search list is seeded with the customer id at creation time, or 0 when
                    // it is null. Later changes to CustomerId do not reseed it unless a new
                    // instance is assigned through the setter.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId.GetValueOrDefault(), Window);

                }
                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;

                NotifyPropertyChanged("CustomersSearchListViewModel");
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
            set
            {
                _suppliersSearchListViewModel = value;

                NotifyPropertyChanged("SuppliersSearchListViewModel");
            }
        }

        public bool ShouldSeeAuthorSupplier
        {
            get
            {
                // True only when the transaction type has an action type, that type equals 1, and
                // IsTrayAssembly is false. For example, action type 1 with IsTrayAssembly true
                // gives false, and a null action type gives false whatever IsTrayAssembly holds.
                if(Model.TransactionTypeModel.Entity.TrayAssemblyActionType.HasValue && !TrayAssemblyHelper.IsTrayAssembly)
                {
                    return Model.TransactionTypeModel.Entity.TrayAssemblyActionType == 1;
                }
                else
                {
                    return false;
                }
            }
        }    

        private SuppliersSearchListViewModel _authorSuppliersSearchListViewModel;
        public SuppliersSearchListViewModel AuthorSuppliersSearchListViewModel
        {
            get
            {
                if (_authorSuppliersSearchListViewModel == null)
                {
                    // Seeded with AuthorSupplierId, or 0 when it is null. There is no setter, so
                    // this instance stays for the life of the view-model.
                    _authorSuppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.AuthorSupplierId.GetValueOrDefault(), Window);


                }
                return _authorSuppliersSearchListViewModel;
            }
        }

        private ProductTransactionsSearchListViewModel _linkedProductTransactionsSearchListViewModel;
        public ProductTransactionsSearchListViewModel LinkedProductTransactionsSearchListViewModel
        {
            get
            {
                if (_linkedProductTransactionsSearchListViewModel == null)
                {
                    _linkedProductTransactionsSearchListViewModel = new ProductTransactionsSearchListViewModel(Window);
                }
                return _linkedProductTransactionsSearchListViewModel;
            }
            set
            {
                _linkedProductTransactionsSearchListViewModel = value;

                NotifyPropertyChanged("LinkedProductTransactionsSearchListViewModel");
            }
        }

        private ERP.Core.ViewModels.CustomersDestinations.CustomersDestinationsDynaSearchListViewModel _customersDestinationsSearchListViewModel;
        public ERP.Core.ViewModels.CustomersDestinations.CustomersDestinationsDynaSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    // The initial selection comes from this view-model's own
                    // CustomerDestinationId, not from Model.Entity.
                    _customersDestinationsSearchListViewModel = new ERP.Core.ViewModels.CustomersDestinations.CustomersDestinationsDynaSearchListViewModel(this.CustomerDestinationId.GetValueOrDefault(), this.Window);

                    // The filter expression captures Model instead of a copied id, so each query
                    // built from it reads whatever customer id the entity holds at that moment.
                    _customersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == Model.Entity.CustomerId);
                }
                return _customersDestinationsSearchListViewModel;
            }
        }

        private CarriersSearchListViewModel _carriersSearchListViewModel;
        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                if (_carriersSearchListViewModel == null)
                {
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Window);
                    // Lets the user create a carrier from the list. The callback below then reacts
                    // to the newly inserted id.
                    _carriersSearchListViewModel.isAddEnabled = true;
                    _carriersSearchListViewModel.AfterAdd = (int insertedId) =>
                    {
                        // Runs only when a real id comes back. A zero id is ignored, so nothing is
                        // looked up after a cancelled or failed add.
                        if (!((int?)insertedId).IsNullOrZero())
                        {
                            var carrier = DbContext.Carriers.Include(x => x.CarrierDrivers).Where(x => x.Id == insertedId && !x.IsDeleted).FirstOrDefault();
                            // Uses the last entry of the loaded CarrierDrivers collection. With no
                            // such entries, the driver and its selection stay as they were.
                            if (carrier.CarrierDrivers.LastOrDefault() != null)
                            {
                                Model.Entity.DriverId = carrier.CarrierDrivers.Last().DriverId;
                                // ToList runs the query before DriverModel is built, because
                                // Entity Framework cannot translate a constructor with arguments
                                // into SQL. The selection is pushed into the driver search list so
                                // the view shows the driver just assigned.
                                DriversSearchListViewModel.SelectedModel = DbContext.Drivers.Where(x => x.Id == Model.Entity.DriverId.Value && !x.IsDeleted).ToList().Select(x => new ERP.Core.Models.DriverModel(x)).FirstOrDefault();
                                // Raised so the bound driver control picks up the new selection.
                                NotifyPropertyChanged(nameof(DriversSearchListViewModel));

                            }
                        }
                    };
                }
                return _carriersSearchListViewModel;
            }
        }

        private Dictionary<int, string> _plantsComboItems = null;
        public Dictionary<int, string> PlantsComboItems
        {
            get
            {
                // Built once and cached. To reflect a different supplier later, a new dictionary
                // has to be assigned through the setter, which also notifies the view.
                if(_plantsComboItems == null)
                {
                    using (var plant = new PlantModel())
                    {
                        // With SupplierId null or 0, an empty dictionary is cached and no query
                        // runs.
                        if (!Model.Entity.SupplierId.IsNullOrZero())
                        {
                            // Keeps only plants that have a non-deleted supplier-plant link to the
                            // current supplier. Each entry maps the plant id to text such as "Code
                            // - Name1".
                            _plantsComboItems = plant.GetEntities(x => x.SupplierPlants.Any(y => !y.IsDeleted && y.SupplierId == Model.Entity.SupplierId)).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Name1 }).ToDictionary(x => x.Key, x => x.Value);
                        }
                        else
                        {
                            _plantsComboItems = new Dictionary<int, string>();
                        }
                    }
                }
                return _plantsComboItems;
            }
            set
            {
                _plantsComboItems = value;
                NotifyPropertyChanged(nameof(PlantsComboItems));

            }
        }

        private TripsSearchListViewModel _tripsSearchListViewModel;
        public TripsSearchListViewModel TripsSearchListViewModel
        {
            get
            {
                if (_tripsSearchListViewModel == null)
                {
                    // The closed-status id is read from application settings once, when the list
                    // is first created.
                    int _tripStatusClosed = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TripStatus:Closed");
                    _tripsSearchListViewModel = new TripsSearchListViewModel(Model.Entity.TripId.GetValueOrDefault(), Window);
                    // Lists trips that belong to the current carrier or to no carrier. The lambda
                    // reads Model.Entity.CarrierId when the query is built, not when the filter is
                    // added.
                    _tripsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => (x.CarrierId == Model.Entity.CarrierId) || (x.CarrierId == null) );
                    // Hides every trip whose status equals the configured closed status.
                    _tripsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.StatusId != _tripStatusClosed);
                }
                return _tripsSearchListViewModel;
            }
        }

        private DriversSearchListViewModel _driversSearchListViewModel;
        public DriversSearchListViewModel DriversSearchListViewModel
        {
            get
            {
                if (_driversSearchListViewModel == null)
                {
                    _driversSearchListViewModel = new DriversSearchListViewModel(Model.Entity.DriverId.GetValueOrDefault(), Window);
                    // Lets the user create a driver from the list. The callback below ties the new
                    // driver to the current carrier.
                    _driversSearchListViewModel.isAddEnabled = true;
                    // Loads each driver's carrier links along with it, which the filter below
                    // relies on.
                    _driversSearchListViewModel.Paginator.QueryBuilder.DefaultIncludes.Add(nameof(Driver.CarrierDrivers));
                    // A driver is listed if they have no carrier link at all, or a live link to
                    // the current carrier. With no carrier set, only drivers without any carrier
                    // link are listed.
                    _driversSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.CarrierDrivers.Any() || x.CarrierDrivers.Any(y => y.CarrierId == Model.Entity.CarrierId && y.DriverId == x.Id && !y.IsDeleted));
                    _driversSearchListViewModel.AfterAdd = (int insertedId) =>
                    {
                        // A link is only created when a carrier is already chosen. A driver added
                        // with no carrier stays unlinked, and the filter above still lists drivers
                        // without links.
                        if (!((int?)insertedId).IsNullOrZero() && Model.Entity.CarrierId.HasValue)
                        {
                            var carrierDriver = new CarrierDriver
                            {
                                CarrierId = Model.Entity.CarrierId.Value,
                                DriverId = insertedId
                            };
                            // Saved through the driver list's own DbContext rather than this
                            // view-model's DbContext, so the link is written immediately,
                            // separately from this transaction.
                            _driversSearchListViewModel.DbContext.CarriersDrivers.Add(carrierDriver);
                            _driversSearchListViewModel.DbContext.SaveChanges();
                        }
                    };
                }
                return _driversSearchListViewModel;
            }
        }

        private ERP.Core.ViewModels.Containers.ContainersDynaSearchListViewModel _containersSearchListViewModel;
        public ERP.Core.ViewModels.Containers.ContainersDynaSearchListViewModel ContainersSearchListViewModel
        {
            get
            {
                if (_containersSearchListViewModel == null)
                {
                    // Seeded from Model.ContainerId, not from Model.Entity as the other lists are.
                    _containersSearchListViewModel = new ERP.Core.ViewModels.Containers.ContainersDynaSearchListViewModel(Model.ContainerId.GetValueOrDefault(), Window);
                    _containersSearchListViewModel.AfterAdd = (int insertedId) =>
                    {
                        if (!((int?)insertedId).IsNullOrZero())
                        {
                            // Selects the container that was just added, so the user does not have
                            // to search for it.
                            _containersSearchListViewModel.SetSelectedModel(insertedId);
                        }
                    };
                }
                return _containersSearchListViewModel;
            }
        }

        private ERP.Core.ViewModels.Deadlines.DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;
        public ERP.Core.ViewModels.Deadlines.DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
        {
            get
            {
                if (_deadlinesDynaSearchListViewModel == null)
                {
                    // Seeded with DeadlineId, or 0 when it is null. There is no setter, so this
                    // instance is kept once created.
                    _deadlinesDynaSearchListViewModel = new ERP.Core.ViewModels.Deadlines.DeadlinesDynaSearchListViewModel(this.Model.Entity.DeadlineId.GetValueOrDefault(), Window);

                }
                return _deadlinesDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// An auto-property serving as the cache behind HolderDepositsComboItems. It stays null
        /// until the first read fills it.
        /// </summary>
        private Dictionary<int, string> _holderDepositsComboItems { get; set; }
        public Dictionary<int, string> HolderDepositsComboItems
        {
            get
            {
                if (_holderDepositsComboItems == null)
                {
                    using (var deposit = new DepositModel())
                    {
                        // Excludes deleted deposits and those of the subcontractor-work deposit
                        // type. Entries map the deposit id to "Code - Description". With no
                        // setter, the list is never rebuilt after the first read.
                        _holderDepositsComboItems = deposit.GetEntities(x => x.DepositTypeId != DepositModel.SubcontractorWorkDepositTypesId && !x.IsDeleted)
                        .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _holderDepositsComboItems;
            }
        }

        private Dictionary<int, string> _userComboItems = null;
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var user = new UserModel())
                    {
                        // Lists non-deleted users by id. A null username becomes an empty string,
                        // so the combo never shows a null entry.
                        _userComboItems = user.GetEntities(x => !x.isDeleted, new List<string>() { "Role" }).Select(x => new { Key = x.Id, Value = x.Username ?? ""}).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _userComboItems;
            }
        }

        private Dictionary<int, string> _depositsComboItems;

        private Dictionary<int, string> _paymentMethodsComboItems;

        private Dictionary<int, string> _carriageTypesComboItems;

        private Dictionary<int, string> _transportTypesComboItems;

        private Dictionary<int, string> _currenciesComboItems;

        private Dictionary<int, string> _seriesComboItems;

        private PalletMovementsInnerEditableListViewModel _palletMovementsInnerEditableListViewModel;
        /// <summary>
        /// Two separate instances of the same row-list type are kept, one in this field and one in
        /// the next.
        /// </summary>
        private DynaInboundProductTransactionRowsInnerEditableListViewModel _inboundProductTransactionRowsInnerEditableListViewModel;
        private DynaInboundProductTransactionRowsInnerEditableListViewModel _palletMovementsInboundProductTransactionRowsInnerEditableListViewModel;

        private ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions.DynaInboundProductTransactionUniversalRollInboundViewModel _dynaInboundProductTransactionUniversalRollInboundViewModel;

        /// <summary>
        /// A collection of row models held apart from the editable row lists above.
        /// </summary>
        private ObservableCollection<DynaInboundProductTransactionRowModel> _dynaInboundProductTransactionRowsRecap;
    }
}
