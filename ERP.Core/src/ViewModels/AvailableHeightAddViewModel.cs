using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using System.Threading.Tasks;
using ERP.Database;

namespace ERP.Core.ViewModels
{

    /// <summary>
    /// View model for the <see cref="AvailableHeightAdd"/>
    /// </summary>
    public class AvailableHeightAddViewModel : BaseAddViewModel<AvailableHeightModel, AvailableHeight>
    {
        #region Constructors
        /// <summary>
        /// Constructor for the <see cref="AvailableHeightAddViewModel"/>
        /// </summary>
        /// <param name="editableListViewModel"></param>
        /// <param name="entityModel"></param>
        public AvailableHeightAddViewModel(IEditableListViewModel<AvailableHeightModel, AvailableHeight> editableListViewModel, AvailableHeightModel entityModel) : base(editableListViewModel, entityModel)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Saves the <see cref="AvailableHeight"/> with the data on the <see cref="Model"/>
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // A null result from Save is the only failure signal here; any non-null entity counts
            // as saved.
            var entity = Model.Save(DbContext);

            if (entity != null)
            {
                // The source list is refiltered so the new height shows up in its sorted place.
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() =>
                {
                    // The snackbar queue is touched through the window dispatcher, because the
                    // save may finish off the UI thread.
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
                // The failure message is enqueued on the UI thread too, and false lets the caller
                // keep the dialog open.
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }

        /// <summary>
        /// Cancels the operation and resets the model
        /// </summary>
        public override async Task CancelAsync()
        {
            // The dialog is closed on the application dispatcher, because it is window UI.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }

        #endregion
    }
}
