/*
 * Persists edits that are bound directly to a table entity. Save closes the dialog, writes every
 * pending change in the shared context and reports the outcome by snackbar. Cancel closes the
 * dialog and reloads the entity so the edits are discarded. Delete opens a confirmation dialog
 * backed by TableDeleteViewModel over the same list and model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class TableEditViewModel : BaseEditViewModel<TableModel, Table>
    {
        public TableEditViewModel(IEditableListViewModel<TableModel, Table> editableListViewModel, TableModel model) :
            base(editableListViewModel, model)
        {
        }

        public override bool CanSave()
        {
            if (!base.CanSave()) return false;
            return true;
        }

        public override async Task<bool> SaveAsync()
        {
            Application.Current.Dispatcher.Invoke(CloseDialog);

            int result;

            // SaveChangesAsync writes every tracked change in App.DatabaseContext, not only this
            // entity, so other pending edits add to the count.
            int count = await App.DatabaseContext.SaveChangesAsync();
            result = count;

            SourceEditableListViewModel.Filter();
            // An edit that changed nothing writes zero rows and so reports a save error.
            if (result == 1)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(CloseDialog);

            // ReloadAsync overwrites the tracked entity with the stored row, undoing bound edits.
            // The dialog is already closed before this await completes.
            await App.DatabaseContext.Entry(Model.Entity).ReloadAsync();
        }

        public override void Delete()
        {
            // The confirmation dialog gets its own delete view model, which does the actual
            // removal.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new TableDeleteViewModel(SourceEditableListViewModel, Model) }), string.Empty);
        }
    }
}
