/*
 * Supplies the option lists and linked lookups that the outbound transaction form binds to, and
 * reacts when the supplier, customer or holder deposit changes. Most lists are built on first read
 * from undeleted rows, labelled "Code - Description" or similar, and then cached in backing
 * fields, so later reads reuse them. Only the plant list is reset, when the supplier changes, so
 * that it reloads filtered for the new supplier. The SupplierId, CustomerId and HolderDepositId
 * setters first write through to Model and then start follow-up work: note alerts, a series check,
 * picking a customer destination, or asking to create a subcontractor holder deposit.
 */
using ERP.Core.ViewModels.Deadlines;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Models;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using static ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class DynaOutboundProductTransactionAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Created once, seeded with the entity's linked transaction id, or 0 when that id is null.
        /// Because it is cached, a later change to the id does not reach this list view model.
        /// </summary>
        public ProductTransactionsSearchListViewModel LinkedProductTransactionsSearchListViewModel
        {
            get
            {
                if (_linkedProductTransactionsSearchListViewModel == null)
                {
                    _linkedProductTransactionsSearchListViewModel = new ProductTransactionsSearchListViewModel(Model.Entity.LinkedProductTransactionId ?? default(int), Window);
                }
                return _linkedProductTransactionsSearchListViewModel;
            }
        }

        /// <summary>
        /// Same lazy pattern as the linked transactions list, seeded with the deadline id or 0.
        /// </summary>
        public Deadlines.DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
        {
            get
            {
                if (_deadlinesDynaSearchListViewModel == null)
                {
                    _deadlinesDynaSearchListViewModel = new DeadlinesDynaSearchListViewModel(Model.Entity.DeadlineId ?? default(int), Window);
                }
                return _deadlinesDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Keyed by user id over users that are not deleted, with "Role" included in the query. A
        /// null username becomes an empty label.
        /// </summary>
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var userModel = new UserModel())
                    {
                        _userComboItems = userModel.GetEntities(x => !x.isDeleted, defaultIncludes: new List<string> { "Role" }).Select(x => new KeyValuePair<int, string>(x.Id, x.Username ?? "")).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _userComboItems;
            }
        }

        /// <summary>
        /// Depends on the current supplier, so the SupplierId setter clears the cache and raises a
        /// change notice to force a reload.
        /// </summary>
        public Dictionary<int, string> PlantsComboItems
        {
            get
            {
                if (_plantsComboItems == null)
                {
                    using (var plantModel = new PlantModel())
                    {
                        // With a supplier set, only plants that have an undeleted link to that
                        // supplier are offered. With no supplier, or a supplier id of 0, every
                        // undeleted plant is offered.
                        if (!Model.Entity.SupplierId.IsNullOrZero())
                        {
                            var inclusions = new List<string> { "SupplierPlants" };
                            _plantsComboItems = plantModel.GetEntities(x => !x.IsDeleted && x.SupplierPlants.Any(supplierPlant => !supplierPlant.IsDeleted && supplierPlant.SupplierId == Model.Entity.SupplierId), defaultIncludes: inclusions)
                                .Select(x => new KeyValuePair<int, string>(x.Id, $"{x.Code} - {x.Name1}")).ToDictionary(x => x.Key, x => x.Value);
                        }
                        else
                            _plantsComboItems = plantModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, $"{x.Code} - {x.Name1}")).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _plantsComboItems;
            }
            // Lets callers replace or clear the cached list. Bindings are notified, so a null
            // value makes the next read rebuild the list.
            set
            {
                _plantsComboItems = value;
                NotifyPropertyChanged();
            }
        }

        public Dictionary<int, string> SalesAgentsComboItems
        {
            get
            {
                if (_salesAgentsComboItems == null)
                {
                    using (var salesAgentModel = new SalesAgentModel())
                    {
                        _salesAgentsComboItems = salesAgentModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, $"{x.Code} - {x.Description}")).ToDictionary(x => x.Key, x => x.Value);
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
                    using (var appearanceModel = new AppearanceModel())
                    {
                        _appereancesComboItems = appearanceModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, $"{x.Code} - {x.Description}")).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _appereancesComboItems;
            }
        }

        /// <summary>
        /// Filled once from ProductTransactionHelpers.GetUserAvailableDeposits, not queried here.
        /// </summary>
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    _depositsComboItems = ProductTransactionHelpers.GetUserAvailableDeposits(0, true);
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
                    using (var depositModel = new DepositModel())
                    {
                        // Leaves out deposits of the subcontractor-work type, the same type that
                        // _createSubcontractorHolderDeposit creates.
                        _holderDepositsComboItems = depositModel.GetEntities(x => x.DepositTypeId != DepositModel.SubcontractorWorkDepositTypesId && !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, $"{x.Code} - {x.Description}")).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return this._holderDepositsComboItems;
            }
        }

        public Dictionary<int, string> PaymentMethodsComboItems
        {
            get
            {
                if (_paymentMethodsComboItems == null)
                {
                    using (var paymentMethodModel = new PaymentMethodModel())
                    {
                        _paymentMethodsComboItems = paymentMethodModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, $"{x.Code} - {x.Description}")).ToDictionary(x => x.Key, x => x.Value);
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
                    using (var carriageTypeModel = new CarriageTypeModel())
                    {
                        _carriageTypesComboItems = carriageTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, $"{x.Code} - {x.Description}")).ToDictionary(x => x.Key, x => x.Value);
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
                    using (var transportTypeModel = new TransportTypeModel())
                    {
                        _transportTypesComboItems = transportTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, $"{x.Code} - {x.Description}")).ToDictionary(x => x.Key, x => x.Value);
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
                    using (var currencyModel = new CurrencyModel())
                    {
                        _currenciesComboItems = currencyModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, $"{x.Code} - {x.Description}")).ToDictionary(x => x.Key, x => x.Value);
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
                    using (var seriesModel = new SeriesModel())
                    {
                        _seriesComboItems = seriesModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, $"{x.Code} - {x.Description}")).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _seriesComboItems;
            }
        }

        /// <summary>
        /// Read from SeriesHelpers on each access rather than cached.
        /// </summary>
        public bool IsSeriesComboItemsVisible
        {
            get
            {
                return SeriesHelpers.HasSeries;
            }
        }

        /// <summary>
        /// The sales agent stays editable only while the entity has no undeleted rows other than
        /// pallet movements. For example, if the only undeleted rows are pallet movements, the
        /// agent can still be changed.
        /// </summary>
        public bool CanEditSalesAgent
        {
            get
            {
                return !Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted && !x.IsPalletMovement).Any();
            }
        }

        public int? SupplierId
        {
            get
            {
                return Model.SupplierId;
            }
            // Order matters here. The plant cache is dropped and announced before the deposit
            // check, so the plant combo reloads for the new supplier. The deposit check is async
            // void, so the setter goes on to send alerts and notify without waiting for any dialog
            // it opens.
            set
            {
                Model.SupplierId = value;
                this._plantsComboItems = null;
                this.NotifyPropertyChanged(nameof(PlantsComboItems));
                this._setSubcontractorHolderDeposit(Model.Entity.SupplierId);
                NotificationAlertManager.SendMany(Model.GetInheritedNotes(false).Select(x => x.Id).ToList(), Model.EntityName, "Supplier", "WindowArea");
                NotifyPropertyChanged("SupplierId");
            }
        }

        /// <summary>
        /// Runs fire-and-forget from the SupplierId setter. It returns at once when no supplier is
        /// chosen or when the transaction type has no subcontractor treatment, and after the query
        /// when the supplier already has a deposit. FirstAsync throws if no supplier has this id.
        /// </summary>
        private async void _setSubcontractorHolderDeposit(int? supplierId)
        {
            if (supplierId.IsNullOrZero() || !Model.TransactionTypeModel.Entity.SubcontractorTreatmentId.HasValue)
                return;

            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var supplier = await dbContext.Suppliers.FirstAsync(x => x.Id == supplierId);
                if (!supplier.DepositId.IsNullOrZero())
                    return;

                var dialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = Default_Actions_Yes_Button_Text,
                    NegativeButtonText = Default_Actions_No_Button_Text,
                };
                // Asks the user whether to create the missing holder deposit, using localized Yes
                // and No buttons.
                var result = await DialogManager.ShowMessageAsync((MetroWindow)Window, Default_Messages_Warning_Label, $"{Entities_ProductTransaction_Properties_MissingSubcontractorHolderDeposit_Label}. {Entities_ProductTransaction_Properties_CreateDeposit_Label}", MessageDialogStyle.AffirmativeAndNegative, dialogSettings);
                if (result == MessageDialogResult.Affirmative)
                {
                    // The created deposit's id is copied straight onto the entity, bypassing the
                    // HolderDepositId setter. As a result the customer destination lookup does not
                    // run and no change notice is raised for it.
                    await _createSubcontractorHolderDeposit(supplier, dbContext);
                    Model.Entity.HolderDepositId = supplier.DepositId;
                }
                else
                {
                    // Declining clears the supplier on the entity directly, not through the
                    // SupplierId setter, so the plant cache is not reset. Only the SupplierId
                    // binding is notified.
                    Model.Entity.SupplierId = default(int?);
                    NotifyPropertyChanged(nameof(SupplierId));
                }
            }

        }

        /// <summary>
        /// Builds a subcontractor-work deposit from the supplier's code, name, address and
        /// distance, gives it one location of the "other" type, and attaches it to the supplier. A
        /// single SaveChangesAsync stores all three changes through the caller's context. Entity
        /// Framework then fills supplier.DepositId with the generated key, and the caller reads
        /// that value next.
        /// </summary>
        private async Task _createSubcontractorHolderDeposit(Supplier supplier, ErpDatabaseContainer dbContext)
        {
            var newHolderDeposit = new Deposit();
            newHolderDeposit.Code = supplier.Code;
            newHolderDeposit.ExternalCode = supplier.ExternalCode;
            newHolderDeposit.Description = supplier.Name1;
            newHolderDeposit.Address = supplier.Address;
            newHolderDeposit.CityId = supplier.CityId;
            newHolderDeposit.Cap = supplier.Cap;
            newHolderDeposit.Distance = supplier.Distance;
            newHolderDeposit.IsUdcHandled = false;
            newHolderDeposit.DepositTypeId = DepositModel.SubcontractorWorkDepositTypesId;
            dbContext.Deposits.Add(newHolderDeposit);

            var newHolderDepositLocation = new DepositLocation();
            // Linking by navigation property rather than by id lets Entity Framework insert the
            // deposit first and set the location's foreign key.
            newHolderDepositLocation.Deposit = newHolderDeposit;
            newHolderDepositLocation.Code = newHolderDeposit.Code;
            newHolderDepositLocation.Description = newHolderDeposit.Description;
            newHolderDepositLocation.LocationTypeId = DepositLocationModel.OtherDepositLocationTypeId;
            dbContext.DepositLocations.Add(newHolderDepositLocation);
            // Setting the navigation property, not DepositId, is what lets the new key flow back
            // to the supplier on save.
            supplier.Deposit = newHolderDeposit;

            await dbContext.SaveChangesAsync();
        }

        public int? SupplierPlantId
        {
            get
            {
                // With no plant chosen, the getter answers null without touching the database.
                if (Model.Entity.PlantId.IsNullOrZero())
                    return null;

                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Null is returned when the current supplier has no undeleted link to the
                    // chosen plant. Opens a new context each time the getter is read.
                    return dbContext.SuppliersPlants.Where(x => x.SupplierId == SupplierId && x.PlantId == Model.Entity.PlantId && !x.IsDeleted).AsNoTracking().FirstOrDefault()?.Id;
                }
            }
            set
            {
                // A non-empty value is read as the id of a supplier-plant link, and its plant is
                // stored on the entity. First throws if no link has that id. A null or 0 value
                // clears the plant.
                if (!value.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        Model.Entity.PlantId = dbContext.SuppliersPlants.Where(x => x.Id == value).AsNoTracking().First().PlantId;
                    }
                }
                else
                {
                    Model.Entity.PlantId = null;
                }

                // Only SupplierPlantId is notified. The plant itself is written to the entity
                // without a change notice of its own.
                NotifyPropertyChanged("SupplierPlantId");
            }
        }

        public int? CustomerId
        {
            get
            {
                return Model.CustomerId;
            }
            set
            {
                // After the customer changes, a destination id that is already set is pushed into
                // the destination search list if that list shows a different selection, keeping
                // the two in step.
                Model.CustomerId = value;
                if (!CustomerDestinationId.IsNullOrZero()
                    && this.CustomersDestinationsSearchListViewModel.SelectedModel?.Id != CustomerDestinationId)
                {
                    this.CustomersDestinationsSearchListViewModel.SetSelectedModel(CustomerDestinationId ?? default(int));
                }

                NotificationAlertManager.SendMany(Model.GetInheritedNotes(false).Select(x => x.Id).ToList(), Model.EntityName, "Customer", "WindowArea");
                NotifyPropertyChanged();
                // The series check runs last, after the new customer has been stored and
                // announced.
                _checkSeriesCompatibility();
            }
        }

        public int? HolderDepositId
        {
            get
            {
                return Model.HolderDepositId;
            }
            set
            {
                // A non-empty deposit triggers a destination lookup. A null or 0 value only stores
                // the deposit and notifies, leaving the current destination as it is.
                Model.HolderDepositId = value;
                if (!value.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Collects the undeleted destinations of every undeleted customer whose
                        // deposit is the chosen holder deposit.
                        var customerDestinations = dbContext.Customers.Where(x => x.DepositId == Model.Entity.HolderDepositId && !x.IsDeleted)
                                                                    .SelectMany(x => x.CustomerDestinations).Where(x => !x.IsDeleted).ToList();
                        CustomerDestination customerDest = null;
                        // The first default destination wins. Without a default, a destination is
                        // picked only if exactly one exists. For example, with two non-default
                        // destinations nothing is chosen, while a single non-default destination
                        // is chosen.
                        if (customerDestinations.Any(x => x.IsDefault))
                        {
                            customerDest = customerDestinations.First(x => x.IsDefault);
                        }
                        if (customerDest == null && customerDestinations.Count == 1)
                        {
                            customerDest = customerDestinations.First();
                        }
                        if (customerDest != null)
                        {
                            this.CustomerDestinationId = customerDest.Id;

                            // After setting the id, the search list is moved to the same
                            // destination so that the list and the bound id agree.
                            this.CustomersDestinationsSearchListViewModel.SetSelectedModel(this.CustomerDestinationId ?? default(int));
                        }
                    }
                }

                NotifyPropertyChanged();
            }
        }
    }
}
