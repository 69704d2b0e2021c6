/*
 * Commits edits to an existing Activity. It closes the dialog, saves pending changes on the
 * application's database context, and refreshes the source list and its default collection view.
 * It then reports the outcome in a snackbar. Cancelling reloads the entity from the database, so
 * property changes made while editing are discarded.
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
using System.Windows.Controls;
using System.Windows.Data;
using ERP.Core.Interfaces.ViewModels.Commands;

namespace ERP.Core.ViewModels
{
    public class ActivityEditViewModel : BaseEditViewModel<ActivityModel, Activity>, IEditViewModel<ActivityModel, Activity>
    {
        public ActivityEditViewModel(IEditableListViewModel<ActivityModel, Activity> editableListViewModel, ActivityModel model) : base(editableListViewModel, model)
        {
        }
        public override async Task<bool> SaveAsync()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CloseDialog();
            }));

            int rows = await App.DatabaseContext.SaveChangesAsync();

            SourceEditableListViewModel.Filter();
            // Refresh makes controls bound to ModelsList re-read their items, so edited values on
            // the same model instances appear.
            CollectionViewSource.GetDefaultView(SourceEditableListViewModel.ModelsList).Refresh();

            // Any count other than one, including zero when nothing had changed, is reported as a
            // save error.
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

            // ReloadAsync overwrites the tracked entity's values with the database values and
            // marks it unchanged, undoing unsaved edits on Model.Entity.
            await App.DatabaseContext.Entry(Model.Entity).ReloadAsync();
        }

        public override void Delete()
        {
        }
    }
}
