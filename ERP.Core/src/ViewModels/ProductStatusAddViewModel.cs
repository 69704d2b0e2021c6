/*
 * Dialog view model for creating a product status. Saving goes through the model and the shared
 * database context, and a null result counts as failure. On success the originating list is
 * re-filtered. Either outcome is announced as a snackbar message on the window's dispatcher.
 */
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels
{
    public class ProductStatusAddViewModel : BaseAddViewModel<ProductStatusModel, ProductStatus>
    {
        public ProductStatusAddViewModel(IEditableListViewModel<ProductStatusModel, ProductStatus> editableListViewModel, ProductStatusModel entityModel) 
            : base(editableListViewModel, entityModel)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            ProductStatus productStatusCreated = Model.Save(DbContext);
            if (productStatusCreated != null)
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

        /// <summary>
        /// Cancelling does nothing here: it neither closes the dialog nor touches the context,
        /// unlike the material add view model.
        /// </summary>
        public override async Task CancelAsync() { }
    }
}
