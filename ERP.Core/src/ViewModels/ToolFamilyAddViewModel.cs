using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for adding tool families.
    /// Extends BaseAddViewModel class.
    /// </summary>
    public class ToolFamilyAddViewModel : BaseAddViewModel<ToolFamilyModel, ToolFamily>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="editableListViewModel">The source editable list view model</param>
        /// <param name="entityModel">The model to use.</param>
        public ToolFamilyAddViewModel(IEditableListViewModel<ToolFamilyModel, ToolFamily> editableListViewModel, ToolFamilyModel entityModel) : base(editableListViewModel, entityModel)
        {
            // Kept so a successful save can refresh the list the add dialog was opened from.
            this.SourceEditableListViewModel = editableListViewModel;
        }

        /// <summary>
        /// Saves the model's entity.
        /// </summary>
        /// <returns>true if it's saved, false otherwise.</returns>
        public override async Task<bool> SaveAsync()
        {
            // Saving entity.
            ToolFamily savedToolFamily = this.Model.Save(this.DbContext);

            // A null result from Save is treated as a failed save; the list is not refreshed and
            // an error message is shown.
            if (savedToolFamily != null)
            {
                // The list is filtered again so the new tool family appears before the success
                // message.
                SourceEditableListViewModel.Filter();
                // The snackbar belongs to the window, so the message is queued on its dispatcher
                // thread.
                this.Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                
                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
                return false;
            }
        }
    }
}
