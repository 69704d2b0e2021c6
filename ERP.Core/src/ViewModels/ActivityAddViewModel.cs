/*
 * Saves a new Activity entered in a dialog. It closes the dialog, inserts the entity through the
 * application's database context, refreshes the source list, and shows a snackbar saying whether
 * exactly one row was written. Cancelling only closes the dialog.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels;
using ERP.Database;
using System;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Commands;

namespace ERP.Core.ViewModels
{
    public class ActivityAddViewModel : BaseAddViewModel<ActivityModel, Activity>, IAddViewModel<ActivityModel, Activity>
    {
        public ActivityAddViewModel(IEditableListViewModel<ActivityModel, Activity> editableListViewModel, ActivityModel entityModel) : base(editableListViewModel, entityModel)
        {
        }
        public override async Task<bool> SaveAsync()
        {
            // Dialog and snackbar calls go through the application dispatcher so they run on the
            // UI thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CloseDialog();
            }));

            App.DatabaseContext.Activities.Add(Model.Entity);

            int rows;
            try
            {
                rows = await App.DatabaseContext.SaveChangesAsync();
            }
            catch
            {
                // Removing the entity after a failed save detaches it from the context, so a later
                // SaveChangesAsync on the same context does not try to insert it again; throw;
                // then rethrows with the original stack.
                App.DatabaseContext.Activities.Remove(Model.Entity);
                throw;
            }

            SourceEditableListViewModel.Filter();

            // Only a count of exactly one counts as success; zero or any other count takes the
            // error branch and returns false.
            if (rows == 1)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                }));

                return true;
            }

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
            }));

            return false;
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CloseDialog();
            }));
        }
    }
}
