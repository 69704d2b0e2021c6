/*
 * Edit screen model for one department. The constructor builds the model from the given id and the
 * base class's DbContext, then initializes the view model. SaveAsync saves through that same
 * context. On a non-null result it calls the source list's Filter and queues a success message; on
 * null it queues an error message and returns false.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class DepartmentEditViewModel : BaseEditViewModel<DepartmentModel, Department>
    {
        public DepartmentEditViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<DepartmentModel, Department> editableListViewModel, int departmentId) : base(editableListViewModel, departmentId)
        {
            // The model is assigned before InitializeViewModel is called, so that call runs with
            // Model already set.
            Model = new DepartmentModel(departmentId, DbContext);

            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            Department savedEntity = Model.Save(DbContext);

            if (savedEntity != null)
            {
                SourceEditableListViewModel.Filter();

                // Enqueue is passed through the window's Dispatcher so that it runs on the thread
                // that owns the window.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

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

        public override async Task CancelAsync()
        {
        }
    }
}
