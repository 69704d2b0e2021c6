/*
 * Saves a new department through its model and reports the outcome in the add window's snackbar.
 * On success it also reloads the list that opened the form.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class DepartmentAddViewModel : BaseAddViewModel<DepartmentModel, Department>
    {
        public DepartmentAddViewModel(IEditableListViewModel<DepartmentModel, Department> editableListViewModel, DepartmentModel entityModel) : base(editableListViewModel, entityModel) { }

        /// <summary>
        /// Cancelling does nothing here.
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // Save returns the stored entity, or null on failure.
            var entity = Model.Save(DbContext);

            if (!(entity is null))
            {
                SourceEditableListViewModel.Filter();
                // Dispatcher.Invoke runs the snackbar message on the window's UI thread.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                // true tells the caller the save succeeded.
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
                return false;
            }
        }
    }
}
