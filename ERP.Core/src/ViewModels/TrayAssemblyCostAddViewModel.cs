/*
 * Saves a new tray assembly cost through its model and reports the outcome as a message on the
 * window's queue. On success the list the screen was opened from is filtered again and true is
 * returned, so the caller knows the save went through. Cancelling only closes the dialog on the UI
 * thread.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Add screen of a tray assembly cost: saves the new cost and refreshes the list it came from.
    /// </summary>
    public class TrayAssemblyCostAddViewModel : BaseAddViewModel<TrayAssemblyCostModel, TrayAssemblyCost>
    {
        public TrayAssemblyCostAddViewModel(IEditableListViewModel<TrayAssemblyCostModel, TrayAssemblyCost> editableListViewModel,
            TrayAssemblyCostModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result from Save counts as a failed save; any other value counts as saved.
            if (Model.Save(DbContext) != null)
            {
                // The source list may be absent, hence the null-conditional call; when it is
                // present, filtering it again lets it show the new cost.
                SourceEditableListViewModel?.Filter();
                // Enqueue goes through the window's dispatcher, so the message is queued on the UI
                // thread whichever thread runs the save.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }

            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
            return false;
        }

        public override async Task CancelAsync()
        {
            // Only closes the dialog: the cost is new, so unlike the edit screen there is nothing
            // to reload.
            System.Windows.Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }
    }
}
