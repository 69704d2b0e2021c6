/*
 * Saves a new business unit from the add dialog and reports the outcome to the user. SaveAsync
 * hands the model to its own Save with the view model's DbContext and treats a non-null entity as
 * success. It queues a success or error message on the window and returns a boolean telling the
 * caller whether the save went through. CancelAsync only closes the dialog.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BusinessUnits;
using ERP.Database;
using MaterialDesignThemes.Wpf;
using MongoDB.Driver;
using System.Windows;

namespace ERP.Core.ViewModels.BusinessUnits
{
    public class BusinessUnitAddViewModel : BaseAddViewModel<BusinessUnitModel, Database.BusinessUnit>
    {
        public BusinessUnitAddViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<BusinessUnitModel, BusinessUnit> editableListViewModel, BusinessUnitModel model) : base(editableListViewModel, model) { }

        public override async System.Threading.Tasks.Task<bool> SaveAsync()
        {
            var entity = this.Model.Save(this.DbContext);
            if (entity != null)
            {
                // The message is queued through the window's own dispatcher, so the snackbar queue
                // is touched on that window's UI thread.
                this.Window.Dispatcher.Invoke(() => { this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(() => { this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
                return false;
            }
        }

        public override async System.Threading.Tasks.Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => { this.CloseDialog(); });
        }
    }
}
