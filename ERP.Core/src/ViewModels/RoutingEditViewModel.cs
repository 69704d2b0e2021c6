/*
 * Drives the window that edits an existing routing. The constructor reloads the routing by Id
 * through the view model's DbContext, with its details and their machines and materials, and then
 * initializes the view model. SaveAsync saves through that same DbContext, refreshes the source
 * list, and queues a success or error message. The inner details list is created when first read,
 * over the same Model and DbContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Routings;
using ERP.Domain.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.ViewModels
{
    public class RoutingEditViewModel : BaseEditViewModel<RoutingModel, Database.Routing>
    {
        #region Properties

        private RoutingDetailsInnerEditableListViewModel _routingDetailsInnerEditableListViewModel;
        public RoutingDetailsInnerEditableListViewModel RoutingDetailsInnerEditableListViewModel
        {
            get
            {
                // Built on first read and reused afterwards, so all bindings share one inner list.
                if (_routingDetailsInnerEditableListViewModel == null)
                {
                    _routingDetailsInnerEditableListViewModel = new RoutingDetailsInnerEditableListViewModel(Model, DbContext);
                }
                return _routingDetailsInnerEditableListViewModel;
            }
        }

        #endregion Properties

        public RoutingEditViewModel(IEditableListViewModel<RoutingModel, Database.Routing> editableListViewModel, int routingId) : base(editableListViewModel, routingId)
        {
            // Include paths that bring in the details, each detail's Machine, and its
            // RoutingDetailMaterials with the loaded routing.
            List<string> includedProperties = new List<string>
            {
                "RoutingDetails",
                "RoutingDetails.Machine",
                "RoutingDetails.RoutingDetailMaterials",
            };

            // Replaces the model set by the base constructor with one loaded through this view
            // model's DbContext.
            Model = new RoutingModel(routingId, DbContext, includedProperties);

            // Called only after Model is replaced, so initialization works on the loaded routing.
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result counts as a failed save; any other value counts as success.
            var result = Model.Save(DbContext);

            if (result != null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }
    }
}
