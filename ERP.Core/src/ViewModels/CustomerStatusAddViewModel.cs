/*
 * Backs the form for creating a customer status. The base add view model supplies the model, the
 * database context, the window and the source list. SaveAsync persists the model, refreshes the
 * source list when one was given, and reports the outcome through the window.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Interfaces;
    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Database;
    using System.Threading.Tasks;

    public class CustomerStatusAddViewModel : BaseAddViewModel<CustomerStatusModel, CustomerStatus>
    {
        public CustomerStatusAddViewModel(IEditableListViewModel<CustomerStatusModel,CustomerStatus> editableListViewModel, CustomerStatusModel entityModel) : base(editableListViewModel, entityModel)
        {
           
        }

        public override async Task<bool> SaveAsync()
        {
            // Save returns the stored entity or null, and null is the only failure signal checked.
            // There is no await, so the whole method runs synchronously on the calling thread.
            CustomerStatus result = this.Model.Save(this.DbContext);
            if (result != null)
            {
                if (this.SourceEditableListViewModel != null)
                {
                    // Re-filters the originating list so the new status shows up without reopening
                    // it; the list is optional, hence the null check.
                    this.SourceEditableListViewModel.Filter();
                }

                // Dispatcher.Invoke runs the Enqueue call on the window's UI thread and blocks
                // until it finishes.
                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else
            {
                // The failure path returns false so the caller can tell a failed save from a
                // successful one.
                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }
    }
}
