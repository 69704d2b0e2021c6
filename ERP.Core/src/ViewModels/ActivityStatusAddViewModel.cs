/*
 * Saves a new activity status through its model and reports the result as a message on the window.
 * A non-null result from Model.Save counts as success: the source list is re-filtered so the new
 * row shows, and the save message is queued through the window's dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class ActivityStatusAddViewModel : BaseAddViewModel<ActivityStatusModel, ActivityStatus>
    {
        #region Constructors

        public ActivityStatusAddViewModel(IEditableListViewModel<ActivityStatusModel, ActivityStatus> editableListViewModel, ActivityStatusModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        #endregion

        #region Methods

        public override async Task<bool> SaveAsync()
        {
            var result = Model.Save(DbContext);
            if (result != null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                return true;
            }

            // A null result means the save failed, so the error text is queued instead and false
            // is returned.
            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;


        }

        public override async Task CancelAsync()
        {
        }

        #endregion
    }
}
