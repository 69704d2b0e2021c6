/*
 * Backs the form for adding a customer status history entry. SaveAsync persists the model through
 * the shared database context and reports success or failure on the window's UI thread.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Database;
    using System.Threading.Tasks;

    public class CustomerStatusHistoryAddViewModel : BaseAddViewModel<CustomerStatusHistoryModel, CustomerStatusHistory>
    {
        /// <summary>
        /// The source list is a concrete BaseEditableListViewModel rather than the interface taken
        /// by the other add view models, and it is only handed to the base.
        /// </summary>
        public CustomerStatusHistoryAddViewModel(BaseEditableListViewModel<CustomerStatusHistoryModel, CustomerStatusHistory> editableListViewModel, CustomerStatusHistoryModel entityModel) : base(editableListViewModel, entityModel)
        {
           
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result is the failure signal. This save does not call Filter on any list, so
            // only a message follows.
            CustomerStatusHistory result = this.Model.Save(this.DbContext);
            if (result != null)
            {
                // Dispatcher.Invoke marshals the Enqueue call onto the window's UI thread and
                // waits for it.
                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }
    }
}
