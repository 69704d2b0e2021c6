/*
 * Edits one garbage collection record for a WPF window. The constructor loads the record and its
 * rows into Model over the base class's DbContext, and the bound properties all read Model.Entity,
 * so the constructor must run before any of them. Search lists and combo dictionaries are built
 * lazily on first binding. Setting the customer, supplier or carrier id fills in default transport
 * and vehicle types from master data. Saving, PDF export, and creating an inbound document with
 * its trip each run as separate actions, and Dispose releases the search lists.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Core.UserControls.GarbageCollections;
using ERP.Core.ViewModels.GarbageCollectionRows;
using ERP.Core.ViewModels.ProductTransactionRows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.GarbageCollections
{
    /// <summary>
    /// Binds GarbageCollectionModel to the GarbageCollection entity through the shared edit base,
    /// which supplies DbContext, Window and the Dispose pattern used below.
    /// </summary>
    public class GarbageCollectionEditViewModel : BaseEditViewModel<GarbageCollectionModel, GarbageCollection>
    {
        /// <summary>
        /// Created on first read and reused after that, so the window always binds to the same
        /// command instance.
        /// </summary>
        private Interfaces.DelegateCommand _createInboundAndTripCommand = null;
        /// <summary>
        /// Execute starts CreateInboundAndTrip without awaiting the task it returns; CanExecute
        /// defers to CanCreateInboundAndTripDoc.
        /// </summary>
        public Interfaces.DelegateCommand CreateInboundAndTripCommand
        {
            get
            {
                if (_createInboundAndTripCommand == null)
                    _createInboundAndTripCommand = new Interfaces.DelegateCommand(param => CreateInboundAndTrip(), param => CanCreateInboundAndTrip());

                return _createInboundAndTripCommand;
            }
        }

        private CustomersSearchListViewModel _customersSearchListViewModel = null;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                    // Picking a customer narrows the destinations list to that customer; a null
                    // selection leaves the existing filter in place.
                    _customersSearchListViewModel.OnSelectedModelChanged = async (customerModel) =>
                    {
                        if (customerModel != null)
                        {
                            // Clearing first stops the CustomerId filter from an earlier pick, or
                            // the one added when the list was created, from piling up beside the
                            // new one.
                            CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                            CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                            CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == customerModel.Entity.Id);
                        }
                    };
                }

                return _customersSearchListViewModel;
            }
        }

        private SuppliersSearchListViewModel _suppliersSearchListViewModel = null;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);

                return _suppliersSearchListViewModel;
            }
        }

        private CarriersSearchListViewModel _carriersSearchListViewModel = null;
        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                if (_carriersSearchListViewModel == null)
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Window);

                return _carriersSearchListViewModel;
            }
        }

        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel = null;
        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    // The entity stores a DestinationId, but the list preselects by
                    // customer-destination link id, so the link is looked up here.
                    int selectedDestinationId = Model.Entity?.DestinationId ?? 0;
                    // The query is skipped when the id is null or zero. For example, DestinationId
                    // 0 gives 0, and DestinationId 7 with no non-deleted link also gives 0 through
                    // FirstOrDefault. If several links exist, the first one the database returns
                    // is used.
                    int customerDestinationId = ((int?)selectedDestinationId).IsNullOrZero() ? 0 : DbContext.CustomersDestinations.Where(x => x.DestinationId == selectedDestinationId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(customerDestinationId, Window);
                    // The lambda reads Model.Entity.CustomerId through its closure, so the value
                    // is taken when the query runs, not when the filter is added.
                    _customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == Model.Entity.CustomerId);
                }

                return _customersDestinationsSearchListViewModel;
            }
        }

        private SuppliersPlantsSearchListViewModel _suppliersPlantsSearchListViewModel = null;
        public SuppliersPlantsSearchListViewModel SuppliersPlantsSearchListViewModel
        {
            get
            {
                if (_suppliersPlantsSearchListViewModel == null)
                {
                    // Same mapping as the destinations list, but from the entity's PlantId to the
                    // supplier-plant link id, with 0 meaning no preselection.
                    int selectedPlantId = Model.Entity?.PlantId ?? 0;
                    int supplierPlantId = ((int?)selectedPlantId).IsNullOrZero() ? 0 : DbContext.SuppliersPlants.Where(x => x.PlantId == selectedPlantId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                    _suppliersPlantsSearchListViewModel = new SuppliersPlantsSearchListViewModel(supplierPlantId, Window);
                    // Limits the plants to those linked to the entity's supplier. The supplier id
                    // is read through the closure at query time.
                    _suppliersPlantsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.SupplierId == Model.Entity.SupplierId);
                }

                return _suppliersPlantsSearchListViewModel;
            }
        }

        private System.Collections.Generic.Dictionary<int, string> _transportTypesComboItems = null;
        public System.Collections.Generic.Dictionary<int, string> TransportTypesComboItems
        {
            get
            {
                if (_transportTypesComboItems == null)
                {
                    // ToDictionary runs the query inside the using block, so the data is loaded
                    // before the model is disposed. The same pattern holds for the vehicle types
                    // and deposits below.
                    using (var transportTypesModel = new TransportTypeModel())
                    {
                        // Keys are entity ids and labels join code and description; for example,
                        // Code "T1" and Description "Truck" give "T1 - Truck".
                        _transportTypesComboItems = transportTypesModel.GetEntities(x => !x.IsDeleted)
                                                                        .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                                                                        .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _transportTypesComboItems;
            }
        }

        private System.Collections.Generic.Dictionary<int, string> _vehicleTypesComboItems = null;
        public System.Collections.Generic.Dictionary<int, string> VehicleTypesComboItems
        {
            get
            {
                if (_vehicleTypesComboItems == null)
                {
                    using (var vehicleTypesModel = new VehicleTypeModel())
                    {
                        _vehicleTypesComboItems = vehicleTypesModel.GetEntities(x => !x.IsDeleted)
                                                                        .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                                                                        .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _vehicleTypesComboItems;
            }
        }

        private System.Collections.Generic.Dictionary<int, string> _depositsComboItems = null;
        public System.Collections.Generic.Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (var depositsModel = new DepositModel())
                    {
                        _depositsComboItems = depositsModel.GetEntities(x => !x.IsDeleted)
                                                                        .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                                                                        .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _depositsComboItems;
            }
        }

        private System.Collections.Generic.Dictionary<int, string> _garbageCollectionStatusComboItems = null;
        public System.Collections.Generic.Dictionary<int, string> GarbageCollectionStatusComboItems
        {
            get
            {
                if (_garbageCollectionStatusComboItems == null)
                {
                    // The keys 0, 1 and 2 are the integer values bound to Model.Entity.Status;
                    // CanCreateInboundAndTripDoc compares that field with
                    // GarbageCollectionStatus.Completed.
                    _garbageCollectionStatusComboItems = new System.Collections.Generic.Dictionary<int, string>();
                    _garbageCollectionStatusComboItems.Add(0, ERP.Core.Properties.Resources.ComboBoxes_States_Items_Planned);
                    _garbageCollectionStatusComboItems.Add(1, ERP.Core.Properties.Resources.ComboBoxes_ActivityStatusTypes_Items_Underway);
                    _garbageCollectionStatusComboItems.Add(2, ERP.Core.Properties.Resources.ComboBoxes_ActivityStatusTypes_Items_Closed);
                }

                return _garbageCollectionStatusComboItems;
            }
        }

        private GarbageCollectionRowsInnerEditableListViewModel _garbageCollectionRowsInnerEditableListViewModel = null;
        public GarbageCollectionRowsInnerEditableListViewModel GarbageCollectionRowsInnerEditableListViewModel
        {
            get
            {
                // The rows list gets the entity's row collection and the same DbContext that
                // SaveAsync passes to Model.Save, so row edits are part of the same save.
                if (_garbageCollectionRowsInnerEditableListViewModel == null)
                    _garbageCollectionRowsInnerEditableListViewModel = new GarbageCollectionRowsInnerEditableListViewModel(Model.Entity.GarbageCollectionRows, DbContext, Model.Entity);

                return _garbageCollectionRowsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Each setter writes the entity and then calls _populate without awaiting it. _populate
        /// contains no await, so it finishes before the setter returns.
        /// </summary>
        public int? CustomerId { get => Model.Entity.CustomerId; set { Model.Entity.CustomerId = value; _populate(); } }

        public int? SupplierId { get => Model.Entity.SupplierId; set { Model.Entity.SupplierId = value; _populate(); } }

        public int? CarrierId { get => Model.Entity.CarrierId; set { Model.Entity.CarrierId = value; _populate(); } }

        /// <summary>
        /// False only when the status is Completed and an inbound document already exists. For
        /// example, Completed with no inbound document still gives true.
        /// </summary>
        public bool CanCreateInboundAndTripDoc
        {
            get
            {
                return Model.Entity.Status != (int)GarbageCollectionStatus.Completed || !Model.HasInboundDocumentBeenCreated;
            }
        }

        /// <summary>
        /// Loading with the "GarbageCollectionRows" include fills the collection that the rows
        /// editor reads.
        /// </summary>
        public GarbageCollectionEditViewModel(int garbageCollectionId) : base(garbageCollectionId, null)
        {
            Model = new GarbageCollectionModel(garbageCollectionId, DbContext, new System.Collections.Generic.List<string>() { "GarbageCollectionRows" });

            // The window's action bar binds straight to this view model, which gives it access to
            // the commands.
            WindowActions = new GarbageCollectionWindowActions() { DataContext = this };
        }

        /// <summary>
        /// No await is used, so the save runs synchronously. A null result from Model.Save counts
        /// as failure.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            var result = Model.Save(DbContext);

            if (result != null)
            {
                // Dispatcher.Invoke posts the snackbar message on the UI thread, whichever thread
                // called SaveAsync.
                Application.Current.Dispatcher.Invoke(() => MainWindow.Snackbar.MessageQueue.Enqueue((object)App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }

            Application.Current.Dispatcher.Invoke(() => MainWindow.Snackbar.MessageQueue.Enqueue((object)App.Resources.GetByKey("Default.Messages.SaveError.Snackbar")));
            return false;
        }

        public override bool CanExport()
        {
            return true;
        }

        public async override Task Export()
        {
            // Shows an indeterminate progress dialog with no title or message; the false argument
            // makes it non-cancellable.
            var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty, false);
            loader.SetIndeterminate();

            var generatedFilesPath = new System.Collections.Generic.List<string>();
            generatedFilesPath.Add(await _export(Model.Entity));

            await loader.CloseAsync();

            // Opens the generated file with its default shell handler. A null or empty path, which
            // _export returns on failure, skips this step.
            if (!string.IsNullOrEmpty(generatedFilesPath.First()))
                System.Diagnostics.Process.Start(generatedFilesPath.First());
        }


        /// <summary>
        /// Builds the export on its own context with lazy loading on, so the exporter can reach
        /// related data beyond DefaultIncludes. The context is disposed once the export task
        /// completes.
        /// </summary>
        private async Task<string> _export(GarbageCollection entity)
        {
            try
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = true;

                    var pdfExporter = new PdfExporter<GarbageCollection>() { DataSource = new GarbageCollectionModel(entity.Id, dbContext, GarbageCollectionModel.DefaultIncludes) };
                    // Picks the first PDF template whose type item name matches the entity type
                    // name, "GarbageCollection".
                    var archivedReference = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == nameof(GarbageCollection));
                    var model = new PdfTemplateModel(archivedReference);

                    var result = await Domain.Components.Exporter.Exporter.ExportTask(pdfExporter, model);
                    return result;
                }
            }
            catch (Exception e)
            {
                Window.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(e.ToString());
                return null;
            }
        }


        /// <summary>
        /// Runs on every id setter and checks all three ids each time, so setting CustomerId also
        /// re-applies the supplier's transport type. When both a customer and a supplier are set,
        /// the supplier's value wins because it is assigned second.
        /// </summary>
        private async Task _populate()
        {
            // A fresh context is used here, so these lookups do not go through the edit context's
            // tracking.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (!Model.Entity.CustomerId.IsNullOrZero())
                {
                    // Overwrites any transport type already on the entity. If no matching customer
                    // is found, FirstOrDefault gives the default value.
                    Model.Entity.TransportTypeId = dbContext.Customers.Where(x => x.Id == Model.Entity.CustomerId).Select(x => x.TransportTypeId).FirstOrDefault();
                    // nameof yields "CustomerId", which matches this view model's property, so
                    // bindings to it refresh.
                    NotifyPropertyChanged(nameof(Model.Entity.CustomerId));
                }

                if (!Model.Entity.SupplierId.IsNullOrZero())
                {
                    Model.Entity.TransportTypeId = dbContext.Suppliers.Where(x => x.Id == Model.Entity.SupplierId).Select(x => x.TransportTypeId).FirstOrDefault();
                    NotifyPropertyChanged(nameof(Model.Entity.SupplierId));
                }

                if (!Model.Entity.CarrierId.IsNullOrZero())
                {
                    // Derives the vehicle type from the carrier's master data and overwrites the
                    // current value.
                    Model.Entity.VehicleTypeId = dbContext.Carriers.Where(x => x.Id == Model.Entity.CarrierId).Select(x => x.VehicleTypeId).FirstOrDefault();
                    NotifyPropertyChanged(nameof(Model.Entity.CarrierId));
                }
            }
        }

        /// <summary>
        /// Adapts the property to the predicate signature that DelegateCommand expects.
        /// </summary>
        private bool CanCreateInboundAndTrip()
        {
            return CanCreateInboundAndTripDoc;
        }

        private async Task CreateInboundAndTrip()
        {
            // Keeps a non-cancellable progress dialog open while the synchronous creation call
            // runs.
            var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty, false);
            loader.SetIndeterminate();

            // A returned id of zero or null means nothing was created, and no window opens.
            int id = GarbageCollectionWindowActionsViewModel.CreateInboundAndTrip(Model, Window);
            await loader.CloseAsync();

            if (!((int?)id).IsNullOrZero())
            {
                // Opens the editor for the new inbound transaction by id, sized to fill the
                // screen.
                var window = new EditWindow(new DynaInboundProductTransactionEdit(null, id, null), false);
                window.WindowState = WindowState.Maximized;
                window.SizeToContent = SizeToContent.Manual;
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                // Passes a callback to the window manager that closes this garbage collection edit
                // window.
                WindowsManager.OpenWindow(window, "GarbageCollection.GarbageCollectionEdit.Title.Label", () =>
                {
                    Window.Close();
                });
            }
        }


        /// <summary>
        /// Guards against running the teardown a second time when Dispose is called more than once.
        /// </summary>
        private bool disposedValue = false;
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed before the check below, on every call.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Each search list is disposed through its property and its field is then set
                    // to null.
                    CustomersSearchListViewModel.Dispose();
                    _customersSearchListViewModel = null;

                    SuppliersSearchListViewModel.Dispose();
                    _suppliersSearchListViewModel = null;

                    CarriersSearchListViewModel.Dispose();
                    _carriersSearchListViewModel = null;

                    CustomersDestinationsSearchListViewModel.Dispose();
                    _customersDestinationsSearchListViewModel = null;

                    SuppliersPlantsSearchListViewModel.Dispose();
                    _suppliersPlantsSearchListViewModel = null;
                }

                disposedValue = true;
            }
        }
    }
}
