/*
 * Adds a new project result from a dialog. Save closes the dialog, adds the entity to the
 * application-wide database context and saves it; if the save throws, the entity is removed again
 * and the error is rethrown. After a completed save it refreshes the source list, then queues a
 * success or error snackbar message based on the number of rows written. Cancel only closes the
 * dialog.
 */
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Database;
using ERP.Domain;
using System.Data.Entity;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ProjectResultAddViewModel : BaseAddViewModel<ProjectResultModel, ProjectResult>
    {
        private ComboBoxItemsListViewModel _projectResultStatusComboBoxViewModel;

        public ComboBoxItemsListViewModel ProjectResultStatusComboBoxViewModel
        {
            get
            {
                if (_projectResultStatusComboBoxViewModel == null)
                {
                    // Built on first read and cached after that.
                    _projectResultStatusComboBoxViewModel = new ComboBoxItemsListViewModel("ProjectResultStatus", "Name");

                }
                return _projectResultStatusComboBoxViewModel;
            }
        }

        public ProjectResultAddViewModel(Core.Interfaces.ViewModels.Lists.IEditableListViewModel<ProjectResultModel, ProjectResult> editableListViewModel, ProjectResultModel entityModel) : base(editableListViewModel, entityModel)
        {

        }
        public override async Task CancelAsync()
        {
            // The close runs on the UI thread; the method contains no await, so it completes
            // synchronously.
            Application.Current.Dispatcher.Invoke(new System.Action(() => CloseDialog()));
          
        }

        public override async Task<bool> SaveAsync()
        {
            // The dialog closes before the save starts, so it is gone whether the save succeeds,
            // writes nothing or throws.
            Application.Current.Dispatcher.Invoke(new System.Action(() => CloseDialog()));

            App.DatabaseContext.ProjectResults.Add(Model.Entity);
            int result;
            try
            {
                result = await App.DatabaseContext.SaveChangesAsync();
            }
            catch
            {
                // Taking the entity back out stops the shared context from sending it again on a
                // later save; because the error is rethrown, the list refresh and the snackbar are
                // skipped.
                App.DatabaseContext.ProjectResults.Remove(Model.Entity);
                throw;
            }

            // Runs after every completed save, including one that wrote no rows.
            SourceEditableListViewModel.Filter();

            // Any completed save that wrote rows counts as success, including one that also
            // writes related rows or other pending changes of the shared context.
            if (result > 0)
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() => MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"))));
                return true;
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() => MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""))));
                return false;
            }
        }
    }
}
