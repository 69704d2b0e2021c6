/*
 * Backs the form for editing an existing customer status identified by its id. The constructor
 * loads the model from the database context before the view model is initialised. SaveAsync writes
 * the model back, refreshes the source list when one exists, and shows a success or error message
 * on the window's UI thread.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Interfaces;
    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Database;
    using System.Threading.Tasks;

    public class CustomerStatusEditViewModel : BaseEditViewModel<CustomerStatusModel, CustomerStatus>
    {
        public CustomerStatusEditViewModel(IEditableListViewModel<CustomerStatusModel, CustomerStatus> editableListViewModel, int CustomerStatusId) : base(editableListViewModel, CustomerStatusId)
        {
            // The model is built from the id and the base's DbContext, so it is loaded through the
            // same context that SaveAsync later saves with.
            this.Model = new CustomerStatusModel(CustomerStatusId, this.DbContext);
            // Called last, after Model is assigned, so initialisation works on the loaded model.
            this.InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result means the save failed; the method has no await and completes
            // synchronously.
            CustomerStatus result = this.Model.Save(this.DbContext);
            if (result != null)
            {
                if (this.SourceEditableListViewModel != null)
                {
                    // The source list is optional; when present it is re-filtered so it shows the
                    // edited values.
                    this.SourceEditableListViewModel.Filter();
                }

                // The message is enqueued through the window's dispatcher so the call runs on the
                // UI thread.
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
