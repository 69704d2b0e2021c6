/*
 * Dialog view model for editing an existing product status, loaded by id into a model bound to
 * this view model's database context. Saving follows the same null-means-failure and snackbar
 * pattern as the add dialogs. Cancelling closes the dialog and then reloads a persisted entity
 * from the database, so edits made through the bindings are dropped from that shared context.
 */
using System;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;

namespace ERP.Core.ViewModels
{ 
    public class ProductStatusEditViewModel : BaseEditViewModel<ProductStatusModel, ProductStatus>
    {
        public ProductStatusEditViewModel(IEditableListViewModel<ProductStatusModel, ProductStatus> editableListViewModel, int productStatusId) 
            : base(editableListViewModel, productStatusId)
        {
            // The model is loaded by id with this instance's DbContext, the same context later
            // used by Save and by the reload on cancel; InitializeViewModel is only called once
            // Model is set.
            Model = new ProductStatusModel(productStatusId, this.DbContext);
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            ProductStatus productStatus = Model.Save(DbContext);
            if (productStatus != null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty)); });
                return false;
            }
        }

        public override async Task CancelAsync()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() => { this.CloseDialog(); });
            // Entities flagged IsNew are skipped, since reloading needs a stored row to read from.
            if (!Model.Entity.IsNew)
            {
                // ReloadAsync overwrites the tracked entity's values with the stored ones,
                // discarding unsaved edits; it runs after the close has been dispatched.
                await this.DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }
    }
}
