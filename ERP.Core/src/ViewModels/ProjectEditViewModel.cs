/*
 * Backs the dialog for editing a project. Its customer and iter search lists are created on first
 * use and receive the project's current CustomerId and IterId. CanSave feeds CanSaveProject, whose
 * setter writes a still-new project to App.DatabaseContext. SaveAsync closes the dialog, saves the
 * iter fields and commits to the shared context. CancelAsync closes the dialog and reloads the
 * project and every listed row from the database, so their unsaved edits are dropped.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Customers;
using ERP.Core.UserControls.ProjectRows;
using ERP.Database;
using System.Linq;
using System.Windows;
using System.Data.Entity;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class ProjectEditViewModel : BaseEditViewModel<ProjectModel, Project>
    {
        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // The project's current CustomerId is read only on first access, so a later
                    // change to it is not passed to this list.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(this.Model.Entity.CustomerId, this.Window);
                }
                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        #region IterSearchView
        private ItersSearchListViewModel _itersSearchListViewModel;
        public ItersSearchListViewModel ItersSearchListViewModel
        {
            get
            {
                if (_itersSearchListViewModel == null)
                {
                    // Likewise, IterId is read once, when the list is first created.
                    _itersSearchListViewModel = new ItersSearchListViewModel(this.Model.Entity.IterId, this.Window);
                }
                return _itersSearchListViewModel;
            }
            set
            {
                _itersSearchListViewModel = value;
            }
        }
        #endregion

        private bool _canSaveProject;
        public bool CanSaveProject
        {
            get
            {
                return _canSaveProject;
            }
            set
            {
                _canSaveProject = value;
                // IsNew guards the add, so an existing project is not inserted again. The IterId
                // notification lets dependent bindings refresh after the write.
                if (value && this.Model.Entity.IsNew)
                {
                    App.DatabaseContext.Projects.Add(Model.Entity);
                    App.DatabaseContext.SaveChanges();

                    Model.Entity.NotifyPropertyChanged(nameof(Project.IterId));
                }
                NotifyPropertyChanged(nameof(this.CanSaveProject));
            }
        }
        public ProjectEditViewModel(IEditableListViewModel<ProjectModel, Project> editableListViewModel, ProjectModel model) : base(editableListViewModel, model)
        {
        }

        public override bool CanSave()
        {
            bool flag = base.CanSave();
            // Assigned only on a change, so the setter's write and notification do not repeat on
            // every check.
            if (this.CanSaveProject != flag)
            {
                this.CanSaveProject = flag;
            }
            return flag;
        }

        public override async Task<bool> SaveAsync()
        {
            // The dialog is closed before saving begins.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });

			this.Model.SaveIterFields();

			App.DatabaseContext.SaveChanges();

            // Only this second commit's count decides the result: exactly one written entry
            // returns true with the success message.
            int updatedRows = await App.DatabaseContext.SaveChangesAsync();

            this.SourceEditableListViewModel.Filter();

            if (updatedRows == 1)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null));
                });
                return true;
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
            });
            return false;
		}

		public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });

            // Rows are reloaded one at a time, each awaited, from a ToList snapshot of ModelsList,
            // and then the project is reloaded.
            foreach (ProjectRowModel projectRowModel in Model.ProjectRowsEditableListViewModel.ModelsList.ToList())
			{
                await App.DatabaseContext.Entry(projectRowModel.Entity).ReloadAsync();
			}

			// Reloading replaces the tracked project's values with the stored ones, discarding
			// edits made in the dialog.
			await App.DatabaseContext.Entry(Model.Entity).ReloadAsync();
        }

		public override void Delete()
        {
            
		}
	}
}
