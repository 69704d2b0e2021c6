/*
 * Backs the window that edits an existing tray assembly distance transport cost. The constructor
 * loads the entity by id into a new model with its default includes, then initializes the view
 * model. The lookup properties and SaveAsync all read that Model.Entity. The tool family combo
 * source, supplier search list and customer destination search list are created on first read and
 * cached. SaveAsync persists through DbContext and refreshes the source list, and Dispose frees
 * the search lists.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;


namespace ERP.Core.ViewModels.TrayAssemblyDistanceTransportCosts
{
    public class TrayAssemblyDistanceTransportCostEditViewModel : BaseEditViewModel<TrayAssemblyDistanceTransportCostModel, TrayAssemblyDistanceTransportCost>
    {
        #region Private attributes
        private bool disposedValue;
        private Dictionary<int, string> _toolFamiliesComboItems;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        #endregion
        #region Public properties
        public Dictionary<int, string> ToolFamiliesComboItems
        {
            get
            {
                // Filled once from the non-deleted tool families, with each Id mapped to "Code -
                // Description". The model used for the query is disposed right after.
                if (_toolFamiliesComboItems == null)
                {                    
                    using (var toolFamilyModel = new ToolFamilyModel())
                    {
                        _toolFamiliesComboItems = toolFamilyModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _toolFamiliesComboItems;
            }
        }
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // Starts from the SupplierId the loaded entity had when this property was
                    // first read.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId, Window);
                }
                return _suppliersSearchListViewModel;
            }
        }
        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    CustomerDestination customerDestination = null;
                    // A null or zero DestinationId skips the database lookup and leaves the search
                    // list at 0.
                    if (!Model.Entity.DestinationId.IsNullOrZero())
                    {
                        // Uses its own context on the selected connection string, not DbContext,
                        // and disposes it once the row is read.
                        using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // First throws if no CustomerDestination carries this DestinationId;
                            // when several do, the first one returned is used.
                            customerDestination = context.CustomersDestinations
                                .Where(x => x.DestinationId == Model.Entity.DestinationId.Value)
                                .First();
                        }
                    }
                    // Passes the CustomerDestination's Id, not the DestinationId. For example,
                    // DestinationId 42 on a row with Id 7 gives 7.
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(customerDestination != null ? customerDestination.Id : 0, Window);
                }
                return _customersDestinationsSearchListViewModel;
            }
        }
        #endregion
        #region Constructors
        public TrayAssemblyDistanceTransportCostEditViewModel(IEditableListViewModel<TrayAssemblyDistanceTransportCostModel, TrayAssemblyDistanceTransportCost> editableListViewModel,
                                                              int TrayAssemblyDistanceTransportCostId) : base(editableListViewModel, TrayAssemblyDistanceTransportCostId)
        {
            // Model must be set before InitializeViewModel and before any lookup property is read,
            // since they all go through Model.Entity. Loading with DbContext ties the entity to
            // the same context that SaveAsync later saves through.
            Model = new TrayAssemblyDistanceTransportCostModel(TrayAssemblyDistanceTransportCostId, DbContext, TrayAssemblyDistanceTransportCostModel.DefaultIncludes);
            InitializeViewModel();
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Save TrayAssemblyDistance
        /// </summary>
        /// <returns>True if it's saved correctly</returns>
        public override async Task<bool> SaveAsync()
        {
            #region Validations

            #endregion
            #region Save
            // A null result from Save leads to the error message and a false return.
            var savedModel = Model.Save(DbContext);
            if (savedModel != null)
            {
                // Filter re-queries the source list so the edited values appear there.
                SourceEditableListViewModel.Filter();
                // Invoke runs the Enqueue synchronously on the window's dispatcher thread.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
                return false;
            }
            #endregion
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only a disposing call disposes the search lists and clears their fields; the
                    // combo dictionary is simply released.
                    SuppliersSearchListViewModel.Dispose();
                    _suppliersSearchListViewModel = null;

                    CustomersDestinationsSearchListViewModel.Dispose();
                    _customersDestinationsSearchListViewModel = null;

                    _toolFamiliesComboItems = null;
                }
                // Marks this class's cleanup as done, so a later call skips it.
                disposedValue = true;
            }
        }
        #endregion
    }
}
