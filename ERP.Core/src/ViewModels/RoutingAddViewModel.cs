/*
 * Drives the window that creates a routing together with its child routing details. SaveAsync
 * saves the model through the view model's DbContext. On success it refreshes the source list and
 * queues a message on the window; on failure it queues an error message. The inner details list is
 * built over the same Model and DbContext that the save uses.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.Routings;

namespace ERP.Core.ViewModels
{
    public class RoutingAddViewModel : BaseAddViewModel<RoutingModel, Routing>
    {
        #region Properties

        private RoutingDetailsInnerEditableListViewModel _routingDetailsInnerEditableListViewModel;
        public RoutingDetailsInnerEditableListViewModel RoutingDetailsInnerEditableListViewModel
        {
            get
            {
                // Built on first access and then reused, so every binding sees one inner list over
                // this Model and DbContext.
                if (_routingDetailsInnerEditableListViewModel == null)
                {
                    _routingDetailsInnerEditableListViewModel = new RoutingDetailsInnerEditableListViewModel(Model, DbContext);
                }
                return _routingDetailsInnerEditableListViewModel;
            }
        }

        #endregion Properties

        public RoutingAddViewModel(IEditableListViewModel<RoutingModel, Routing> editableListViewModel, RoutingModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public override async Task CancelAsync()
        {
            // Marshals the close onto the application's UI dispatcher.
            Application.Current.Dispatcher.Invoke(new Action(() => CloseDialog()));
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result counts as a failed save; any other value counts as success.
            var result = Model.Save(DbContext);

            if (result != null)
            {
                // The list that opened this window is reloaded before the confirmation message is
                // queued.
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
    }
}
