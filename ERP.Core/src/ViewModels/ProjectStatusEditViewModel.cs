/*
 * Edits one ProjectStatus loaded by id. The constructor builds the model from projectStatusId and
 * DbContext. Saving goes through Model.Save, with a null result treated as failure. Cancelling
 * closes the dialog and reloads the entity, and Delete opens a confirmation dialog for the same
 * status.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels;
using ERP.Database;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database.Helpers;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.Interfaces.ViewModels.Commands;

namespace ERP.Core.ViewModels
{
    public class ProjectStatusEditViewModel : BaseEditViewModel<ProjectStatusModel, ProjectStatus>, IEditViewModel<ProjectStatusModel, ProjectStatus>
    {
        public ProjectStatusEditViewModel(IEditableListViewModel<ProjectStatusModel, ProjectStatus> editableListViewModel, int projectStatusId) : base(editableListViewModel, projectStatusId)
        {
            // Model is assigned before InitializeViewModel, so initialization runs against the
            // loaded status.
            Model = new ProjectStatusModel(projectStatusId, DbContext);

            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // Success refreshes the source list; in either case a message is queued on the window.
            if(Model.Save(DbContext) != null)
            {
                SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(new Action(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                }));

                return true;
            }

            Window.Dispatcher.Invoke(new Action(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
            }));

            return false;
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CloseDialog();
            }));

            // Reloading through DbContext discards unsaved changes on Model.Entity by replacing
            // its values with those in the database.
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }

        public override void Delete()
        {
            // The delete view model gets the source list rather than this view model, so after
            // deletion it refreshes that list.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new ProjectStatusDeleteViewModel(SourceEditableListViewModel, Model) }), string.Empty);
        }
    }
}
