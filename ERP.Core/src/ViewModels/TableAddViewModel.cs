/*
 * Saves a new table record from an add dialog. It closes the dialog on the UI thread, adds the
 * model to the source list and raises a change notification. It then writes pending changes
 * through the shared database context and shows the result in the main window snackbar. Cancel
 * only closes the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels;
using ERP.Database;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class TableAddViewModel : BaseAddViewModel<TableModel, Table>
    {
        public TableAddViewModel(IEditableListViewModel<TableModel, Table> editableListViewModel, TableModel entityModel) :
            base(editableListViewModel, entityModel)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            Application.Current.Dispatcher.Invoke(CloseDialog);
            // The model enters the visible list before SaveChangesAsync runs, and the list is not
            // touched again when the save count is not one.
            SourceEditableListViewModel.ModelsList.Add(Model);
            (SourceEditableListViewModel as BaseEditableListViewModel<TableModel,Table>).NotifyPropertyChanged("ModelsList");

            int result;

            int count = await App.DatabaseContext.SaveChangesAsync();
            result = count;

            SourceEditableListViewModel.Filter();
            // Success means exactly one row was written, so a save that writes zero or several
            // rows takes the error branch.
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
        }

        public override bool CanSave()
        {
            if (!base.CanSave()) return false;
            return true;
        }
    }
}
