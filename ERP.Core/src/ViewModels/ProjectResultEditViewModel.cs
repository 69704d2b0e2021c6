/*
 * Edits an existing project result in a dialog, working directly on an entity tracked by the
 * shared database context. Save closes the dialog, commits through the context, refilters the
 * source list and reports the outcome in the main window snackbar. Cancel closes the dialog and
 * reloads the entity so the edits are dropped. Delete hands off to a confirmation dialog backed by
 * ProjectResultDeleteViewModel.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ProjectResultEditViewModel :
        BaseEditViewModel<ProjectResultModel, ProjectResult>
    {
        private ComboBoxItemsListViewModel _projectResultStatusComboBoxViewModel;
        /// <summary>
        /// Created on first access and then reused; the two strings are passed as they stand to the
        /// combo box list view model.
        /// </summary>
        public ComboBoxItemsListViewModel ProjectResultStatusComboBoxViewModel => _projectResultStatusComboBoxViewModel ?? (_projectResultStatusComboBoxViewModel
                                                                                    = new ComboBoxItemsListViewModel("ProjectResultStatus", "Name"));

        public ProjectResultEditViewModel(IEditableListViewModel<ProjectResultModel, ProjectResult> editableListViewModel, ProjectResultModel model)
            : base(editableListViewModel, model)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // The dialog is closed before the save, so it is already gone if SaveChangesAsync
            // throws.
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
            var result = await App.DatabaseContext.SaveChangesAsync();

            SourceEditableListViewModel.Filter();

            // SaveChangesAsync throws when the save fails, so any returned row count, including
            // zero or several rows, means the changes were committed.
            if (result >= 0)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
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
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
            // Reload overwrites the entity's current values with the stored ones, undoing edits
            // the dialog made on the tracked entity.
            await App.DatabaseContext.Entry(Model.Entity).ReloadAsync();
        }

        public override void Delete()
        {
            // The delete view model gets the same source list, so its Delete can refilter it
            // afterwards.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new ProjectResultDeleteViewModel(SourceEditableListViewModel, Model) }), string.Empty);
        }
    }
}
