/*
 * Edits an existing brand in a dialog. The brand is loaded by id through the view model's database
 * context. SaveAsync writes it back, refreshes the source list and reports the outcome through the
 * window's dispatcher. CancelAsync closes the dialog and reloads the entity to drop unsaved edits.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class BrandEditViewModel : BaseEditViewModel<BrandModel, Brand>
    {
        public BrandEditViewModel(IEditableListViewModel<BrandModel, Brand> editableListViewModel, int brandId) : base(editableListViewModel, brandId, null)
        {
            // The base constructor gets no model, so Model must be assigned here before
            // InitializeViewModel runs.
            Model = new BrandModel(brandId, DbContext);

            InitializeViewModel();
        }

        #region DB Persistence

        public override async Task<bool> SaveAsync()
        {
            Brand brand = Model.Save(DbContext);
            if (brand != null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }

        public override async Task CancelAsync()
        {
            // The dialog is closed on the UI thread before the reload is awaited.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
            // A new brand has no stored row to reload, so only existing brands have their tracked
            // values reset from the database.
            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }
        #endregion
    }
}
