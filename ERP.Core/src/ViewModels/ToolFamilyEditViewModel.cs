using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for editing tool families.
    /// Extends BaseEditViewModel class.
    /// </summary>
    public class ToolFamilyEditViewModel : BaseEditViewModel<ToolFamilyModel, ToolFamily>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="editableListViewModel">The source editable list view model</param>
        /// <param name="toolFamilyid">The id of the tool family to edit.</param>
        public ToolFamilyEditViewModel(IEditableListViewModel<ToolFamilyModel, ToolFamily> editableListViewModel, int toolFamilyid) : base(editableListViewModel, toolFamilyid)
        {
            // The model is loaded by id through this view model's own context, so the later save
            // uses the same context that tracks it.
            this.Model = new ToolFamilyModel(toolFamilyid, this.DbContext);
            // Initialization runs after the model is set, as it may read from it.
            this.InitializeViewModel();
        }

        /// <summary>
        /// Saves the model's entity.
        /// </summary>
        /// <returns>true if it's saved, false otherwise.</returns>
        public override async Task<bool> SaveAsync()
        {
            // Saving entity.
            ToolFamily savedToolFamily = this.Model.Save(this.DbContext);

            if (savedToolFamily != null)
            {
                // Refreshing the list makes the edited values show in it.
                SourceEditableListViewModel.Filter();
                this.Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                // Queued on the window's dispatcher because the snackbar is a UI element.
                this.Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
                return false;
            }
        }
    }
}
