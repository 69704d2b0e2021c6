/*
 * Backs the window that creates a tray assembly distance transport cost. It supplies the lookups
 * the form needs on first read: a tool family combo source, a supplier search list and a customer
 * destination search list, each seeded from the current Model.Entity. SaveAsync writes the model
 * through DbContext, refreshes the source editable list and queues a snackbar message on the
 * window's dispatcher. Dispose releases the two search lists and drops the cached combo items.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.TrayAssemblyDistanceTransportCosts
{
    public class TrayAssemblyDistanceTransportCostAddViewModel : BaseAddViewModel<TrayAssemblyDistanceTransportCostModel, TrayAssemblyDistanceTransportCost>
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
                // Loaded once per view model from the non-deleted tool families, with each Id
                // mapped to "Code - Description". For example, Code TF1 with Description Trays
                // gives "TF1 - Trays". The ToolFamilyModel is disposed as soon as the dictionary
                // is built.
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
                    // Seeded with the entity's SupplierId at first read; a later change to
                    // SupplierId does not recreate it.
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
                    // With no DestinationId (null or 0) the search list gets 0; otherwise the
                    // matching CustomerDestination row is looked up.
                    if (!Model.Entity.DestinationId.IsNullOrZero())
                    {
                        // A short-lived context on the selected connection string is opened only
                        // for this lookup and closed before the search list is built.
                        using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // First takes the first CustomerDestination whose DestinationId
                            // matches. It needs at least one such row and throws if there is none.
                            customerDestination = context.CustomersDestinations
                                .Where(x => x.DestinationId == Model.Entity.DestinationId.Value)
                                .First();
                        }
                    }
                    // The search list receives the CustomerDestination's own Id, not the
                    // DestinationId. For DestinationId 42 held by a row with Id 7, it gets 7.
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(customerDestination != null ? customerDestination.Id : 0, Window);
                }
                return _customersDestinationsSearchListViewModel;
            }
        }
        #endregion
        #region Constructors
        public TrayAssemblyDistanceTransportCostAddViewModel(IEditableListViewModel<TrayAssemblyDistanceTransportCostModel, TrayAssemblyDistanceTransportCost> editableListViewModel, TrayAssemblyDistanceTransportCostModel entityModel) : base(editableListViewModel, entityModel) { }
        #endregion
        #region Public methods
        public override async Task CancelAsync() { }
        public override async Task<bool> SaveAsync()
        {
            #region Validations

            #endregion
            #region Save
            // A null result from Model.Save selects the error branch.
            var savedModel = Model.Save(DbContext);
            if (savedModel != null)
            {
                // Refreshes the source list so it shows the newly saved row.
                SourceEditableListViewModel.Filter();
                // Dispatcher.Invoke runs Enqueue synchronously on the window's thread, so the
                // message is queued there whichever thread SaveAsync runs on.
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
                // Returning false tells the caller the save did not happen.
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
                    // Only a disposing call disposes both search lists and clears their fields;
                    // the combo dictionary is simply released.
                    SuppliersSearchListViewModel.Dispose();
                    _suppliersSearchListViewModel = null;

                    CustomersDestinationsSearchListViewModel.Dispose();
                    _customersDestinationsSearchListViewModel = null;

                    _toolFamiliesComboItems = null;
                }
                // Set even when disposing is false, so this class's cleanup runs at most once.
                disposedValue = true;
            }
        }
        #endregion
    }
}
