/*
 * Edits an existing activity status loaded by id. Saving goes through the model, cancelling
 * reloads the entity, and deleting opens a confirmation dialog. A save re-filters the source list
 * and queues a success or error message through the window's dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class ActivityStatusEditViewModel : BaseEditViewModel<ActivityStatusModel, ActivityStatus>
    {

        #region Constructors

        public ActivityStatusEditViewModel(IEditableListViewModel<ActivityStatusModel, ActivityStatus> editableListViewModel, int activityStatusId) : base(editableListViewModel, activityStatusId)
        {
            // Loads the entity by id through this view model's DbContext, so edits are tracked by
            // the same context that SaveAsync writes and CancelAsync reloads.
            Model = new ActivityStatusModel(activityStatusId, DbContext);
            InitializeViewModel();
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

            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;


        }

        public override async Task CancelAsync()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
            // Reloading from the database overwrites unsaved edits held on the tracked entity, so
            // the stored values come back.
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }

        public override void Delete()
        {
            // Only shows the confirmation dialog. The delete view model built here shares this
            // list and model, and the removal and re-filter happen in its Delete, not here.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new ActivityStatusDeleteViewModel(SourceEditableListViewModel, Model) }), string.Empty);
        }
        #endregion

    }
}
