/*
 * Edit view model for a production order row in material picking, working on the entity in the
 * app-wide App.DatabaseContext. Saving closes the dialog, writes every pending change in that
 * context, re-filters the source list and shows a snackbar message. Cancelling closes the dialog
 * and reloads the entity from the database, discarding unsaved edits. Delete has an empty body.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class MaterialPickingEditViewModel : BaseEditViewModel<ProductionOrderRowModel, ProductionOrderRow>  
    {
        public MaterialPickingEditViewModel(IEditableListViewModel<ProductionOrderRowModel, ProductionOrderRow> editableListViewModel, ProductionOrderRowModel model) : base(editableListViewModel, model)
        {
            SourceEditableListViewModel = editableListViewModel;
            Model = model;
        }

        public override async Task<bool> SaveAsync()
        {
            // The dialog is closed on the UI thread before saving, so it is gone whatever the
            // outcome.
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });

            // SaveChangesAsync on the shared context writes all tracked changes there, not only
            // this row's.
            int result = await App.DatabaseContext.SaveChangesAsync();

            SourceEditableListViewModel.Filter();
            // Success is counted whenever the save completes, whether it wrote none, one or several
            // entities.
            if (result >= 0)
            {
                Application.Current.Dispatcher.Invoke(() => { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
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
            Application.Current.Dispatcher.Invoke(() => { this.CloseDialog(); });

            // ReloadAsync overwrites the entity's in-memory values with the stored ones, so the
            // list shows the stored row again after a cancel.
            await App.DatabaseContext.Entry(Model.Entity).ReloadAsync();

        }

        public override void Delete()
        {
        }
    }
}
