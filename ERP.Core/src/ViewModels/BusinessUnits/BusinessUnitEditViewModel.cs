/*
 * Edits an existing business unit that is loaded by id, and reports the save result. The
 * constructor builds the model from the id with the view model's DbContext and assigns it before
 * calling InitializeViewModel. SaveAsync follows the add flow: a non-null entity from Save means
 * success; otherwise an error message is queued and false is returned.
 */
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BusinessUnits;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.ViewModels.BusinessUnits
{
    public class BusinessUnitEditViewModel : BaseEditViewModel<BusinessUnitModel, Database.BusinessUnit>
    {

        public BusinessUnitEditViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<BusinessUnitModel, BusinessUnit> editableListViewModel, int businessUnitId) : base(editableListViewModel, businessUnitId)
        {
            this.Model = new BusinessUnitModel(businessUnitId, this.DbContext);
            this.InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            var entity = this.Model.Save(this.DbContext);
            if (entity != null)
            {
                this.Window.Dispatcher.Invoke(() => { this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(() => { this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
                return false;
            }
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => { this.CloseDialog(); });

            // Cancelling reloads the tracked entity from the database, which overwrites any
            // unsaved edits with the stored values. A new entity has no stored row to reload from,
            // so it is skipped.
            if (!this.Model.Entity.IsNew)
                await this.DbContext.Entry(this.Model.Entity).ReloadAsync();
        }
    }
}
