/*
 * Drives the dialog for adding a project row. On save it closes the dialog, appends the model to
 * the source list, commits the database context and reports the outcome in the main window's
 * snackbar; cancel only closes the dialog. Window work goes through the application dispatcher so
 * these async methods can reach the UI.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ProjectRowAddViewModel : BaseAddViewModel<ProjectRowModel, ProjectRow>
    {


        ItersSearchListViewModel _itersSearchListViewModel;
        public ItersSearchListViewModel ItersSearchListViewModel
        {
            get
            {
                // Created on first access with the dialog's Window; a value set through the setter
                // replaces it.
                if (_itersSearchListViewModel == null)
                {
                    _itersSearchListViewModel =
                        new ItersSearchListViewModel(Window);
                }

                return _itersSearchListViewModel;
            }
            set
            {
                _itersSearchListViewModel = value;
            }
        }
        public ProjectRowAddViewModel(
            IEditableListViewModel<ProjectRowModel, ProjectRow> editableListViewModel,
            ProjectRowModel entityModel)
            : base(editableListViewModel, entityModel)
        {

        }


        public async override Task CancelAsync()
        {
            // Dispatcher.Invoke runs the close synchronously on the UI thread; nothing in this
            // method is awaited.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }

        public async override Task<bool> SaveAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });

            // The model is appended and the list notified before the database save runs, so the
            // row is shown whatever the save returns.
            SourceEditableListViewModel.ModelsList.Add(Model);
            (SourceEditableListViewModel as BaseEditableListViewModel<ProjectRowModel, ProjectRow>).NotifyPropertyChanged("ModelsList");

            // Any completed save that wrote entries counts as success, including one that also
            // writes related rows.
            var i = await App.DatabaseContext.SaveChangesAsync();

            // Filter runs on the source list after the save, whatever its result.
            SourceEditableListViewModel.Filter();

            // A count of 0 shows the save-error message and returns false.
            if (i > 0)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });

                return false;
            }

        }
    }
}
