/*
 * Edits an existing actual-duration record in a dialog, clearing its start, end and duration so
 * they are entered again. Save commits the shared context and refreshes the list's default
 * collection view. Cancel reloads the entity from the database, which also restores the cleared
 * values.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

namespace ERP.Core.ViewModels
{
    public class ProjectRowActualDurationEditViewModel :
        BaseEditViewModel<ProjectRowActualDurationModel, ProjectRowActualDuration>
    {
        private ComboBoxItemsListViewModel _projectRowActualDurationsEditingReasonsComboBoxViewModel;

        public ComboBoxItemsListViewModel ProjectRowActualDurationsEditingReasonsComboBoxViewModel => _projectRowActualDurationsEditingReasonsComboBoxViewModel ?? (_projectRowActualDurationsEditingReasonsComboBoxViewModel
                                                                                                    = new ComboBoxItemsListViewModel("ProjectRowActualDurationsEditingReasons", "Name"));

        public ProjectRowActualDurationEditViewModel(IEditableListViewModel<ProjectRowActualDurationModel, ProjectRowActualDuration> editableListViewModel, ProjectRowActualDurationModel model)
            : base(editableListViewModel, model)
        {
            // Blanking these three values makes the dialog start empty; the Duration notification
            // then updates anything bound to the model's duration.
            Model.Entity.StartTime = null;
            Model.Entity.EndTime = null;
            Model.Entity.Duration = null;
            Model.Entity.IsEdited = true;
            Model.NotifyPropertyChanged("Duration");
            // Subscribed after the reset, so the three assignments above do not reach
            // Model.OnEntityPropertyChanged.
            Model.Entity.PropertyChanged += Model.OnEntityPropertyChanged;
        }

        public override async Task<bool> SaveAsync()
        {
            try
            {
                // Commits every pending change of the shared context, not only this entity.
                App.DatabaseContext.SaveChanges();
                // Refreshing the default view reapplies its sorting and filtering to the edited
                // item.
                CollectionViewSource.GetDefaultView(SourceEditableListViewModel.ModelsList).Refresh();
                Model.NotifyPropertyChanged("Duration");
                CloseDialog();
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);  
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                });
                return false;
            }
            
        }

        public override void Cancel()
        {
            App.DatabaseContext.Entry(Model.Entity).Reload();
            // After the reload, the view is refreshed so the list shows the restored values.
            CollectionViewSource.GetDefaultView(SourceEditableListViewModel.ModelsList).Refresh();
            CloseDialog();
        }

        public override void Delete()
        {
        }
    }
}
