/*
 * Saves a new ProjectStatus from an add window. Model.Save writes it through DbContext, and a
 * non-null result counts as success: the source list is refreshed and a success message is queued
 * on the window. A null result queues the error message and returns false.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels;
using ERP.Database;
using System;
using System.Threading.Tasks;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ProjectStatus;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Core.Interfaces.ViewModels.Commands;

namespace ERP.Core.ViewModels
{
    public class ProjectStatusAddViewModel : BaseAddViewModel<ProjectStatusModel, ProjectStatus>, IAddViewModel<ProjectStatusModel, ProjectStatus>
    {
        public ProjectStatusAddViewModel(IEditableListViewModel<ProjectStatusModel, ProjectStatus> editableListViewModel, ProjectStatusModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            if (Model.Save(DbContext) != null)
            {
                // The source list is refreshed only when the save succeeds.
                SourceEditableListViewModel.Filter();

                // Messages are queued through the window's own dispatcher so they run on its UI
                // thread.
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
        }
    }
}
