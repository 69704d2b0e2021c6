/*
 * Supplies the outbound product transaction editor with Id-to-text lookup dictionaries for its
 * combo boxes, plus properties that translate between the entity's raw foreign keys and link-table
 * rows. Each dictionary is loaded on first read and cached in its backing field. Setting
 * SupplierId clears the plant cache so the plant list is re-queried for that supplier. Setting
 * HolderDepositId may pick a default destination and push it through CustomerDestinationId, which
 * can copy sales agents from that destination. The two row lists share the entity's
 * ProductTransactionRows collection and split it by the IsPalletMovement flag.
 */
using ERP.Database.Authentication;
using ERP.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.Models;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    public partial class DynaOutboundProductTransactionEditViewModel : BaseEditViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Non-deleted users keyed by Id, with the Role navigation included; a null Username is
        /// shown as an empty string. The cache is filled once and nothing in this class resets it.
        /// </summary>
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var userModel = new UserModel())
                    {
                        _userComboItems = userModel.GetEntities(x => !x.isDeleted, new List<string>() { nameof(User.Role) }).ToDictionary(x => x.Id, x => x.Username ?? "");
                    }
                }
                return _userComboItems;
            }
        }


        /// <summary>
        /// With a supplier on the entity, only plants that have an undeleted SupplierPlants link to
        /// that supplier are listed; otherwise every undeleted plant is. Entries are shown as "Code
        /// - Name1". The SupplierId setter nulls the cache so the next read applies the filter
        /// again.
        /// </summary>
        public Dictionary<int, string> PlantsComboItems
        {
            get
            {
                if (_plantsComboItems == null)
                {
                    using (var model = new PlantModel())
                    {
                        if (!Model.Entity.SupplierId.IsNullOrZero())
                        {
                            _plantsComboItems = model.GetEntities(
                                x => !x.IsDeleted && x.SupplierPlants.Any(x => !x.IsDeleted && x.SupplierId == Model.Entity.SupplierId),
                            new List<string>() { nameof(Plant.SupplierPlants) }).ToDictionary(x => x.Id, x => x.Code + " - " + x.Name1);
                            // Returns straight away so the unfiltered query below does not
                            // overwrite the supplier-filtered result.
                            return _plantsComboItems;
                        }
                        _plantsComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Name1);
                    }
                }
                return _plantsComboItems;
            }
            // Assigning replaces the cache and raises a change notification, so the bound combo
            // re-reads the new items.
            set
            {
                _plantsComboItems = value;
                NotifyPropertyChanged(nameof(PlantsComboItems));
            }
        }

        public Dictionary<int, string> SalesAgentsComboItems
        {
            get
            {
                if (_salesAgentsComboItems == null)
                {
                    using (var model = new SalesAgentModel())
                    {
                        _salesAgentsComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _salesAgentsComboItems;
            }
        }

        public Dictionary<int, string> AppearancesComboItems
        {
            get
            {
                if (_appereancesComboItems == null)
                {
                    using (var model = new AppearanceModel())
                    {
                        _appereancesComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _appereancesComboItems;
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    // Computed once from the DepositId present at first read; a later change of
                    // DepositId does not rebuild this list.
                    _depositsComboItems = ProductTransactionHelpers.GetUserAvailableDeposits(Model.Entity.DepositId, true);
                }
                return _depositsComboItems;
            }
        }
        /// <summary>
        /// Cache for HolderDepositsComboItems; null means it has not been loaded yet.
        /// </summary>
        private Dictionary<int, string> _holderDepositsComboItems { get; set; }
        public Dictionary<int, string> HolderDepositsComboItems
        {
            get
            {
                if (_holderDepositsComboItems == null)
                {
                    using (var model = new DepositModel())
                    {
                        // Lists undeleted deposits except those whose type equals
                        // DepositModel.SubcontractorWorkDepositTypesId.
                        _holderDepositsComboItems = model.GetEntities(
                            x => x.DepositTypeId != DepositModel.SubcontractorWorkDepositTypesId && !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _holderDepositsComboItems;
            }
        }

        public Dictionary<int, string> PaymentMethodsComboItems
        {
            get
            {
                if (_paymentMethodsComboItems == null)
                {
                    using (var model = new PaymentMethodModel())
                    {
                        _paymentMethodsComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _paymentMethodsComboItems;
            }
        }

        public Dictionary<int, string> CarriageTypesComboItems
        {
            get
            {
                if (_carriageTypesComboItems == null)
                {
                    using (var model = new CarriageTypeModel())
                    {
                        _carriageTypesComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _carriageTypesComboItems;
            }
        }

        public Dictionary<int, string> TransportTypesComboItems
        {
            get
            {
                if (_transportTypesComboItems == null)
                {
                    using (var model = new TransportTypeModel())
                    {
                        _transportTypesComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _transportTypesComboItems;
            }
        }


        public Dictionary<int, string> CurrenciesComboItems
        {
            get
            {
                if (_currenciesComboItems == null)
                {
                    using (var model = new CurrencyModel())
                    {
                        _currenciesComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _currenciesComboItems;
            }
        }

        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems == null)
                {
                    using (var model = new SeriesModel())
                    {
                        _seriesComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _seriesComboItems;
            }
        }
        /// <summary>
        /// Re-evaluated on every read, so visibility follows SeriesHelpers.HasSeries without any
        /// cached copy.
        /// </summary>
        public bool IsSeriesComboItemsVisible => SeriesHelpers.HasSeries;
        public int? SupplierId
        {
            get => Model.SupplierId;
            set
            {
                Model.SupplierId = value;
                // The cache is cleared before the notification, so the combo's re-read runs a
                // fresh query filtered by the new supplier.
                _plantsComboItems = null;
                NotifyPropertyChanged(nameof(PlantsComboItems));
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? SupplierPlantId
        {
            get
            {
                // Without a plant there is nothing to map back, so null is returned without
                // opening a database context.
                if (Model.Entity.PlantId.IsNullOrZero()) return null;
                // A new context is opened on every read, so each binding refresh of this property
                // costs one query.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The getter maps the entity's PlantId back to the SuppliersPlants row for the
                    // current SupplierId; null is returned when no undeleted link exists for that
                    // pair.
                    return dbContext.SuppliersPlants.AsNoTracking().Where(x => x.SupplierId == SupplierId && x.PlantId == Model.Entity.PlantId && !x.IsDeleted).FirstOrDefault()?.Id;
                }
            }
            set
            {
                // A non-zero value is a SuppliersPlants row Id, and only that row's PlantId is
                // stored on the entity. First throws if no row has that Id.
                if (!value.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        Model.Entity.PlantId = dbContext.SuppliersPlants.AsNoTracking().Where(x => x.Id == value).First().PlantId;
                    }
                }
                else
                {
                    // Null or zero clears the plant.
                    Model.Entity.PlantId =
                    null;
                }
                NotifyPropertyChanged(nameof(SupplierPlantId));
            }
        }

        public int? CustomerId
        {
            get => Model.CustomerId;
            set
            {
                Model.CustomerId = value;

                // Reading CustomerDestinationId runs a database lookup. When the lookup resolves a
                // link, the destinations search list is moved to that link, unless it already
                // shows it.
                if (!CustomerDestinationId.IsNullOrZero())
                {
                    if (CustomersDestinationsSearchListViewModel.SelectedModel?.Id != CustomerDestinationId)
                    {
                        CustomersDestinationsSearchListViewModel.SetSelectedModel(CustomerDestinationId.GetValueOrDefault());

                    }

                }
                NotifyPropertyChanged(nameof(CustomerId));
                // Runs the same series compatibility check as the SeriesId setter, after the
                // notification.
                _checkSeriesCompatibility();
            }
        }

        public int? HolderDepositId
        {
            get => Model.HolderDepositId;
            set
            {
                Model.HolderDepositId = value;
                // Null or zero leaves the current destination untouched. Only a real deposit
                // triggers the default-destination lookup.
                if (!value.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Collects the undeleted destinations of every undeleted customer whose
                        // DepositId matches the holder deposit.
                        var destinationsQuery = dbContext.Customers.Where(x => x.DepositId == Model.Entity.HolderDepositId && !x.IsDeleted).SelectMany(x => x.CustomerDestinations).Where(x => !x.IsDeleted).ToList();

                        CustomerDestination defaultDestination = null;

                        // A flagged default destination wins. Otherwise a single destination is
                        // used, and two or more with no default select nothing. Example: one
                        // non-default destination gets chosen, while three non-default ones leave
                        // the destination unchanged.
                        if (destinationsQuery.Any(x => x.IsDefault))
                        {
                            defaultDestination = destinationsQuery.First(x => x.IsDefault);
                        }

                        if (defaultDestination == null && destinationsQuery.Count == 1)
                        {
                            defaultDestination = destinationsQuery.First();
                        }

                        if (defaultDestination != null)
                        {
                            // Goes through the CustomerDestinationId setter, so DestinationId is
                            // written and sales agents may be inherited. The next line then syncs
                            // the search list selection.
                            CustomerDestinationId = defaultDestination.Id;
                            CustomersDestinationsSearchListViewModel.SetSelectedModel(CustomerDestinationId.GetValueOrDefault());
                        }
                    }
                }
                NotifyPropertyChanged(nameof(HolderDepositId));
            }
        }

        public int? CustomerDestinationId
        {
            get
            {
                // No destination on the entity means no link to resolve, so null is returned
                // without a query.
                if (Model.Entity.DestinationId.IsNullOrZero()) return null;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!Model.Entity.CustomerId.IsNullOrZero())
                    {
                        // First tries the link that matches both the current customer and the
                        // entity's destination.
                        var currentCustomerDestination = dbContext.CustomersDestinations.AsNoTracking().Where(x => x.CustomerId == CustomerId && x.DestinationId == Model.Entity.DestinationId && !x.IsDeleted).FirstOrDefault();

                        if (currentCustomerDestination != null) return currentCustomerDestination.Id;

                        // If that customer has no such link, it falls back to any undeleted link
                        // for the same destination from any customer. Null is returned only when
                        // none exists.
                        currentCustomerDestination = dbContext.CustomersDestinations.AsNoTracking().Where(x => x.DestinationId == Model.Entity.DestinationId && !x.IsDeleted).FirstOrDefault();

                        if (currentCustomerDestination != null) return currentCustomerDestination.Id;

                        return default(int?);
                    }
                    else if (!Model.Entity.HolderDepositId.IsNullOrZero())
                    {
                        // Without a customer but with a holder deposit, it takes the first
                        // undeleted link for the destination. First throws when no such link
                        // exists.
                        return dbContext.CustomersDestinations.AsNoTracking().Where(x => x.DestinationId == Model.Entity.DestinationId && !x.IsDeleted).First().Id;
                    }
                    else
                    {
                        return default(int?);
                    }
                }
            }
            set
            {
                if (!value.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The value is a CustomersDestinations row Id. Its Destination navigation
                        // is loaded, and First throws if the Id is absent.
                        var destination = dbContext.CustomersDestinations.AsNoTracking().Where(x => x.Id == value).Select(x => x.Destination).First();


                        Model.Entity.DestinationId = destination.Id;

                        // Sales agents are copied only when
                        // DeliveryModel.ShouldInheritSalesAgentsFromDestination is set. Each of
                        // the two agents is checked on its own, so an agent rejected by
                        // IsValidSalesAgent leaves the entity's current value in place.
                        if (DeliveryModel.ShouldInheritSalesAgentsFromDestination)
                        {
                            if (SalesAgentHelper.IsValidSalesAgent(destination.SalesAgentId))
                            {
                                Model.Entity.SalesAgentId = destination.SalesAgentId;
                            }
                            if (SalesAgentHelper.IsValidSalesAgent(destination.SalesAgent2Id))
                            {
                                Model.Entity.SalesAgent2Id = destination.SalesAgent2Id;
                            }
                        }
                    }
                }
                else
                {
                    // Clearing the destination does not touch the sales agents copied earlier.
                    Model.Entity.DestinationId =
                    null;
                }
                NotifyPropertyChanged(nameof(CustomerDestinationId));
            }
        }
        public int? CarrierId
        {
            get => Model.Entity.CarrierId;
            set
            {
                Model.CarrierId = value;
                // Adding drivers is enabled only while a carrier is set. RaiseCanExecuteChanged
                // makes the add command's button re-check that state.
                DriversSearchListViewModel.isAddEnabled = !Model.Entity.CarrierId.IsNullOrZero();
                DriversSearchListViewModel.AddCommand.RaiseCanExecuteChanged();
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A driver already on the document is kept only if an undeleted
                    // CarriersDrivers link ties it to the new carrier; otherwise it is cleared.
                    if (!Model.Entity.DriverId.IsNullOrZero())
                    {
                        if (!dbContext.CarriersDrivers.Any(x => !x.IsDeleted && x.DriverId == Model.Entity.DriverId && x.CarrierId == Model.Entity.CarrierId))
                        {
                            Model.DriverId = null;
                        }
                    }
                }
                NotifyPropertyChanged(nameof(CarrierId));
            }
        }
        public int? TripId
        {
            get => Model.Entity.TripId;
            set
            {
                Model.TripId = value;
                NotifyPropertyChanged(nameof(TripId));
                // The carrier and trip-state properties are notified as well, so their bindings
                // re-read after the trip changes.
                NotifyPropertyChanged(nameof(CarrierId));
                NotifyPropertyChanged(nameof(IsTripClosed));
                NotifyPropertyChanged(nameof(CanAlterTrip));
            }
        }

        public int? SeriesId
        {
            get => Model.Entity.SeriesId;
            set
            {
                // Writes the entity directly, then runs the same compatibility check that the
                // CustomerId setter uses.
                Model.Entity.SeriesId = value;
                NotifyPropertyChanged(nameof(SeriesId));
                _checkSeriesCompatibility();
            }
        }

        private bool _showDetails { get; set; }
        public bool ShowDetails
        {
            get => _showDetails;
            set
            {
                _showDetails = value;
                // The recap is refreshed only when details are switched on, and before the
                // notification, so the view shows current totals.
                if (_showDetails)
                {
                    RefreshProductTransactionRowsRecap();
                }
                NotifyPropertyChanged(nameof(ShowDetails));
            }
        }

        public DynaOutboundProductTransactionRowsInnerEditableListViewModel OutboundProductTransactionRowsInnerEditableListViewModel
        {
            get
            {
                if (_outboundProductTransactionRowsInnerEditableListViewModel == null)
                {
                    // Built once and shares the entity's row collection, DbContext and Model with
                    // the pallet list below. Only this list receives _userProductGroups.
                    _outboundProductTransactionRowsInnerEditableListViewModel = new DynaOutboundProductTransactionRowsInnerEditableListViewModel(Model.Entity.ProductTransactionRows, DbContext, Model, OnRowWindowClose, _userProductGroups);
                    // Shows only non-pallet rows that are not deleted. The pallet list uses the
                    // opposite IsPalletMovement test, so no row appears in both.
                    _outboundProductTransactionRowsInnerEditableListViewModel.Predicate = x => !x.IsPalletMovement && !x.IsDeleted;
                    // A delegate rather than a copied value, so the list always reads the editor's
                    // current edit mode.
                    _outboundProductTransactionRowsInnerEditableListViewModel.GetIsEditMode = () => IsEditMode;

                }
                return _outboundProductTransactionRowsInnerEditableListViewModel;
            }
        }

        public DynaOutboundProductTransactionRowsInnerEditableListViewModel PalletMovementsOutboundProductTransactionRowsInnerEditableListViewModel
        {
            get
            {
                if (_palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel == null)
                {
                    // Uses the same row collection as the main list. Rows it adds or removes
                    // therefore land in the entity's ProductTransactionRows as well.
                    _palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel = new DynaOutboundProductTransactionRowsInnerEditableListViewModel(Model.Entity.ProductTransactionRows, DbContext, Model, OnRowWindowClose);
                    _palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel.Predicate = x => x.IsPalletMovement && !x.IsDeleted;
                    // Marks this instance as the pallet list, in addition to the predicate below
                    // that filters its rows.
                    _palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel.IsPalletMovement = true;
                    _palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel.GetIsEditMode = () => IsEditMode;

                }
                return _palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel;
            }
        }
    }
}
