using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{

    /// <summary>
    /// View model for the <see cref="AvailableHeightEdit"/>
    /// </summary>
    public class AvailableHeightEditViewModel : BaseEditViewModel<AvailableHeightModel, AvailableHeight>
    {
        #region Constructors
        /// <summary>
        /// Constructor for the <see cref="AvailableHeightEditViewModel"/>
        /// </summary>
        /// <param name="editableListViewModel"></param>
        /// <param name="availableHeightId"></param>
        public AvailableHeightEditViewModel(IEditableListViewModel<AvailableHeightModel, AvailableHeight> editableListViewModel, int availableHeightId) 
        : base(editableListViewModel, availableHeightId)
        {
            // The model is reloaded by id through this view model's own DbContext rather than
            // reusing the list row, so Save later writes through that same context.
            Model = new AvailableHeightModel(availableHeightId, DbContext);
            // Initialization runs after Model is assigned, because it works on the loaded model.
            InitializeViewModel();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Saves the <see cref="AvailableHeight"/> with the data on the <see cref="Model"/>
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // A null entity means the update failed; any non-null result counts as success.
            var entity = Model.Save(DbContext);

            if (entity != null)
            {
                // The list is refiltered so edited values and sort position show up at once.
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() =>
                {
                    // The snackbar is updated on the window dispatcher thread.
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
                // The save error is reported on the UI thread, and the method returns false.
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }

        /// <summary>
        /// Cancels the operation and resets the model
        /// </summary>
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }

        #endregion
    }
}
