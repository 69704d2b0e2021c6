/*
 * View model for adding a garbage collection record. It builds, on first use, search lists for
 * customers, suppliers, carriers, customer destinations and supplier plants, lookup dictionaries
 * for the combo boxes, and an editable list of the record's rows, all working over
 * this.Model.Entity. Picking a customer narrows the destination search to that customer. Setting
 * the customer, supplier or carrier id copies a transport type or vehicle type from that party,
 * read through a separate short-lived context. SaveAsync passes the entity and the shared
 * DbContext to the model's Save and reports the result on the main window's snackbar, and Dispose
 * releases every child view model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.CustomersDestinations;
using ERP.Core.ViewModels.GarbageCollectionRows;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.GarbageCollections
{
    /// <summary>
    /// Model, DbContext and Window are used here but declared in the base add view model, which the
    /// generic arguments bind to GarbageCollectionModel and the Database.GarbageCollection entity.
    /// </summary>
    public class GarbageCollectionAddViewModel : BaseAddViewModel<GarbageCollectionModel, Database.GarbageCollection>
    {
        #region FIELDS

        // ViewModels
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private CarriersSearchListViewModel _carriersSearchListViewModel;
        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        private SuppliersPlantsSearchListViewModel _suppliersPlantsSearchListViewModel;

        // ComboBox Items
        private Dictionary<int, string> _transportTypesComboItems;
        private Dictionary<int, string> _vehicleTypesComboItems;
        private Dictionary<int, string> _depositsComboItems;
        private Dictionary<int, string> _garbageCollectionStatusComboItems;

        // InnerListViewModels
        private GarbageCollectionRowsInnerEditableListViewModel _garbageCollectionRowsInnerEditableListViewModel;

        /// <summary>
        /// Guards this class's own cleanup so that a second Dispose call skips it; base.Dispose
        /// still runs on each call.
        /// </summary>
        private bool disposedValue;

        #endregion FIELDS

        #region PROPERTIES

        /// <summary>
        /// Built on first read and kept until Dispose, so the selection handler is attached once,
        /// when the list is created.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (this._customersSearchListViewModel == null)
                {
                    this._customersSearchListViewModel = new CustomersSearchListViewModel(this.Window);
                    this._customersSearchListViewModel.OnSelectedModelChanged = async (customerModel) =>
                    {
                        // A null selection leaves the destination filters unchanged, so the
                        // previous customer's restriction stays in place.
                        if (customerModel != null)
                        {
                            // Rimuovo le whereExpressions (di default viene impostata solo quella per deleted items)
                            this.CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();

                            // Definisco le whereExpressions
                            this.CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsDeleted == false);
                            // Reading the destinations property above may build that list first,
                            // which adds its own customer filter. The Clear removes it before
                            // these two filters are added. Example: picking customer 42 leaves
                            // IsDeleted == false and CustomerId == 42.
                            this.CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == customerModel.Entity.Id);
                        }
                    };
                }

                return this._customersSearchListViewModel;
            }
        }

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (this._suppliersSearchListViewModel == null)
                {
                    this._suppliersSearchListViewModel = new SuppliersSearchListViewModel(this.Window);
                }

                return this._suppliersSearchListViewModel;
            }
        }

        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                if (this._carriersSearchListViewModel == null)
                {
                    this._carriersSearchListViewModel = new CarriersSearchListViewModel(this.Window);
                }

                return this._carriersSearchListViewModel;
            }
        }

        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (this._customersDestinationsSearchListViewModel == null)
                {
                    // Entity may be null here; then 0 is used and no lookup runs.
                    int destinationId = this.Model.Entity?.DestinationId ?? 0;
                    int customerDestinationId = 0;
                    if (!((int?)destinationId).IsNullOrZero())
                    {
                        // Takes the first non-deleted customer-destination link for the record's
                        // destination, or 0 when none matches. Example: DestinationId 7 linked as
                        // row 15 passes 15 to the constructor.
                        customerDestinationId = this.DbContext.CustomersDestinations.Where(x => x.DestinationId == destinationId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                    }
                    this._customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(customerDestinationId, this.Window);
                    // Starts the list limited to the record's current customer; a later customer
                    // selection replaces this filter through the handler above.
                    this._customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == this.Model.Entity.CustomerId);
                }

                return this._customersDestinationsSearchListViewModel;
            }
        }

        public SuppliersPlantsSearchListViewModel SuppliersPlantsSearchListViewModel
        {
            get
            {
                if (this._suppliersPlantsSearchListViewModel == null)
                {
                    // Mirrors the destinations list: the plant id becomes a supplier-plant link
                    // id, or 0 when there is no plant or no live link.
                    int plantId = this.Model.Entity?.PlantId ?? 0;
                    int supplierPlantId = 0;
                    if (!((int?)plantId).IsNullOrZero())
                    {
                        supplierPlantId = this.DbContext.SuppliersPlants.Where(x => x.PlantId == plantId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                    }
                    this._suppliersPlantsSearchListViewModel = new SuppliersPlantsSearchListViewModel(supplierPlantId, this.Window);
                    // No handler in this class replaces this supplier filter when the supplier
                    // changes.
                    this._suppliersPlantsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.SupplierId == this.Model.Entity.SupplierId);
                }

                return this._suppliersPlantsSearchListViewModel;
            }
        }

        public Dictionary<int, string> TransportTypesComboItems
        {
            get
            {
                if (this._transportTypesComboItems == null)
                {
                    // Maps each non-deleted Id to "Code - Description". The model is disposed
                    // right after, and the dictionary is built once and never refreshed.
                    using (TransportTypeModel transportTypeModel = new TransportTypeModel())
                        this._transportTypesComboItems = transportTypeModel
                                                                .GetEntities(x => x.IsDeleted == false)
                                                                .Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description))
                                                                .ToDictionary(x => x.Key, x => x.Value);
                }

                return this._transportTypesComboItems;
            }
        }

        public Dictionary<int, string> VehicleTypesComboItems
        {
            get
            {
                if (this._vehicleTypesComboItems == null)
                {
                    // Same shape as the transport types list, read from vehicle types.
                    using (VehicleTypeModel vehicleTypeModel = new VehicleTypeModel())
                        this._vehicleTypesComboItems = vehicleTypeModel
                                                                .GetEntities(x => x.IsDeleted == false)
                                                                .Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description))
                                                                .ToDictionary(x => x.Key, x => x.Value);
                }

                return this._vehicleTypesComboItems;
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (this._depositsComboItems == null)
                {
                    // Same shape again, read from deposits.
                    using (DepositModel depositModel = new DepositModel())
                        this._depositsComboItems = depositModel
                                                        .GetEntities(x => x.IsDeleted == false)
                                                        .Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description))
                                                        .ToDictionary(x => x.Key, x => x.Value);
                }

                return this._depositsComboItems;
            }
        }

        public Dictionary<int, string> GarbageCollectionStatusComboItems
        {
            get
            {
                if (this._garbageCollectionStatusComboItems == null)
                {
                    this._garbageCollectionStatusComboItems = new Dictionary<int, string>();
                    // The keys are the GarbageCollectionStatus values cast to int, so the combo's
                    // selected key can be stored directly as a status. The list is built once and
                    // never reloaded.
                    this._garbageCollectionStatusComboItems.Add((int)GarbageCollectionStatus.Planned, Core.Properties.Resources.ComboBoxes_States_Items_Planned);
                    this._garbageCollectionStatusComboItems.Add((int)GarbageCollectionStatus.OnRoute, Core.Properties.Resources.ComboBoxes_ActivityStatusTypes_Items_Underway);
                    this._garbageCollectionStatusComboItems.Add((int)GarbageCollectionStatus.Completed, Core.Properties.Resources.ComboBoxes_ActivityStatusTypes_Items_Closed);
                }

                return this._garbageCollectionStatusComboItems;
            }
        }

        public GarbageCollectionRowsInnerEditableListViewModel GarbageCollectionRowsInnerEditableListViewModel
        {
            get
            {
                // Wraps the entity's own row collection with the shared DbContext and entity, so
                // it works on the same objects that SaveAsync later saves.
                if (this._garbageCollectionRowsInnerEditableListViewModel == null)
                    this._garbageCollectionRowsInnerEditableListViewModel = new GarbageCollectionRowsInnerEditableListViewModel(
                                                                                    this.Model.Entity.GarbageCollectionRows,
                                                                                    this.DbContext, this.Model.Entity);

                return this._garbageCollectionRowsInnerEditableListViewModel;
            }
        }

        public int? CustomerId
        {
            get { return this.Model.Entity.CustomerId; }
            set
            {
                // The entity is written first because _populate reads the id back from the entity,
                // not from this value.
                this.Model.Entity.CustomerId = value;
                // Not awaited, but _populate contains no await, so it runs to completion before
                // the setter returns.
                _populate();
            }
        }

        public int? SupplierId
        {
            get { return this.Model.Entity.SupplierId; }
            set
            {
                // Same flow as CustomerId; a supplier's transport type overwrites one taken from a
                // customer.
                this.Model.Entity.SupplierId = value;
                _populate();
            }
        }
        public int? CarrierId
        {
            get { return this.Model.Entity.CarrierId; }
            set
            {
                // Same flow as CustomerId, filling the vehicle type instead.
                this.Model.Entity.CarrierId = value;
                _populate();
            }
        }

        #endregion PROPERTIES

        #region Constructor

        public GarbageCollectionAddViewModel(GarbageCollectionModel garbageCollectionModel) : base(garbageCollectionModel)
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Contains no await, so the save runs synchronously on the caller's thread and returns a
        /// completed task. A null result from Model.Save counts as failure.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            Database.GarbageCollection garbageCollection = this.Model.Save(this.DbContext);
            if (garbageCollection != null)
            {
                // Dispatcher.Invoke runs the snackbar enqueue on the UI thread and waits for it to
                // finish.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                });
                return false;
            }
        }

        /// <summary>
        /// Fills dependent fields from whichever of customer, supplier and carrier are set; an id
        /// that is null or 0 leaves its field and notification untouched.
        /// </summary>
        private async Task _populate()
        {
            // A new context on the selected connection string is used only for these reads, apart
            // from this.DbContext.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                if (!this.Model.Entity.CustomerId.IsNullOrZero())
                {
                    this.Model.Entity.TransportTypeId = dbContext.Customers.Where(x => x.Id == this.Model.Entity.CustomerId).Select(x => x.TransportTypeId).FirstOrDefault();
                    // The notification names CustomerId, not TransportTypeId.
                    NotifyPropertyChanged(nameof(this.CustomerId));
                }

                // Runs after the customer step and writes the same TransportTypeId, so when both
                // are set the supplier wins. Example: customer type 2 and supplier type 4 leave
                // TransportTypeId at 4.
                if (!this.Model.Entity.SupplierId.IsNullOrZero())
                {
                    this.Model.Entity.TransportTypeId = dbContext.Suppliers.Where(x => x.Id == this.Model.Entity.SupplierId).Select(x => x.TransportTypeId).FirstOrDefault();
                    NotifyPropertyChanged(nameof(this.SupplierId));
                }

                if (!this.Model.Entity.CarrierId.IsNullOrZero())
                {
                    // If no carrier has that Id, FirstOrDefault writes the default value into
                    // VehicleTypeId.
                    this.Model.Entity.VehicleTypeId = dbContext.Carriers.Where(x => x.Id == this.Model.Entity.CarrierId).Select(x => x.VehicleTypeId).FirstOrDefault();
                    NotifyPropertyChanged(nameof(this.CarrierId));
                }
            }
        }

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            // Called before the guard, so the base cleanup runs on each call.
            base.Dispose(disposing);

            if (!this.disposedValue)
            {
                if (disposing) // Gestisco la dispose dei managed object
                {
                    // Each list is reached through its property, which builds it first if it was
                    // never requested; the field is then set to null.
                    this.CustomersSearchListViewModel.Dispose();
                    this._customersSearchListViewModel = null;
                    this.SuppliersSearchListViewModel.Dispose();
                    this._suppliersSearchListViewModel = null;
                    this.CarriersSearchListViewModel.Dispose();
                    this._carriersSearchListViewModel = null;
                    this.CustomersDestinationsSearchListViewModel.Dispose();
                    this._customersDestinationsSearchListViewModel = null;
                    this.SuppliersPlantsSearchListViewModel.Dispose();
                    this._suppliersPlantsSearchListViewModel = null;

                    // Dispose InnerListViewModels
                    this.GarbageCollectionRowsInnerEditableListViewModel.Dispose();
                    // After this, reading the property would build a fresh inner list.
                    this._garbageCollectionRowsInnerEditableListViewModel = null;
                }

                // Set even when disposing is false, so a later managed dispose is skipped.
                this.disposedValue = true;
            }
        }

        #endregion IDisposable

        #endregion Methods
    }
}
