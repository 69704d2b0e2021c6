/*
 * Creates a new actual-duration record for a project row in a dialog and appends it to the source
 * list. From construction on, the entity is marked edited and its property changes are forwarded
 * to the model. CanSave fills in the employee id from the logged-in session. SaveAsync stages the
 * entity in the shared context and adds the model to the list.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ProjectRowActualDurationAddViewModel :
        BaseAddViewModel<ProjectRowActualDurationModel, ProjectRowActualDuration>
    {
        private ComboBoxItemsListViewModel _projectRowActualDurationsEditingReasonsComboBoxViewModel;

        public ComboBoxItemsListViewModel ProjectRowActualDurationsEditingReasonsComboBoxViewModel => _projectRowActualDurationsEditingReasonsComboBoxViewModel ?? (_projectRowActualDurationsEditingReasonsComboBoxViewModel
                                                                                                    = new ComboBoxItemsListViewModel("ProjectRowActualDurationsEditingReasons", "Name"));

        public ProjectRowActualDurationAddViewModel(IEditableListViewModel<ProjectRowActualDurationModel, ProjectRowActualDuration> editableListViewModel, ProjectRowActualDurationModel entityModel)
            : base(editableListViewModel, entityModel)
        {
            Model.Entity.IsEdited = true;
            Model.Entity.PropertyChanged += Model.OnEntityPropertyChanged;
        }
        public override void Cancel()
        {
            CloseDialog();
        }
        public override bool CanSave()
        {
            // The entry can be saved only when the session's personal information is an Employee;
            // the check also writes that employee's id onto the entity.
            var employee = new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity()).PersonalInformationsEntity;
            if (employee != null && BaseEntity.Is<Employee>(employee))
            {
                Model.Entity.EmployeeId = employee.Id;
                return true;
            }
            else
                return false;
        }
        public override async Task<bool> SaveAsync()
        {
            try
            {
                // Add only marks the entity for insertion in the shared context; nothing here
                // calls SaveChanges, so the row is written by a later save of that context.
                App.DatabaseContext.ProjectRowActualDurations.Add(Model.Entity);
                
                Model.NotifyPropertyChanged("Duration");
                SourceEditableListViewModel.ModelsList.Add(Model);
                
                (SourceEditableListViewModel as BaseEditableListViewModel<ProjectRowActualDurationModel, ProjectRowActualDuration>).NotifyPropertyChanged("ModelsList");

                CloseDialog();
                return true;
            }
            catch (Exception ex)
            {
                // On failure the exception is only logged to the console and a snackbar message is
                // queued on the UI thread; CloseDialog is skipped, so the dialog stays open.
                Console.WriteLine(ex);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                });
                return false;
            }
        }
    }
}
