/*
 * Dialog view model for creating a material. It saves the bound model through the shared database
 * context and treats a null result as failure. On success it re-filters the list it was opened
 * from. Either outcome is shown as a snackbar message marshalled onto the window's dispatcher. A
 * product group product types combo box list is built on first access and reused afterwards.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class MaterialAddViewModel : BaseAddViewModel<MaterialModel, Material>
    {
        /// <summary>
        /// Null until the property below is first read, then cached so every later read returns the
        /// same instance built from the "ProductGroupProductTypes" source.
        /// </summary>
        private ComboBoxItemsListViewModel _productGroupProductTypesComboBoxViewModel = null;

        public ComboBoxItemsListViewModel ProductGroupProductTypesComboBoxViewModel 
        {
            get
            {
                if (_productGroupProductTypesComboBoxViewModel == null)
                {
                    _productGroupProductTypesComboBoxViewModel = new ComboBoxItemsListViewModel("ProductGroupProductTypes", nameof(ComboBoxItem.Name));
                }

                return _productGroupProductTypesComboBoxViewModel;
            }
        }

        public MaterialAddViewModel(IEditableListViewModel<MaterialModel, Material> editableListViewModel, MaterialModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // A null return counts as a failed save; nothing is caught here, so an exception from
            // Save surfaces through the returned task instead.
            Material entityCreated = Model.Save(DbContext);
            if (entityCreated != null)
            {
                // The source list is re-filtered before the success message so it can reflect the
                // saved material.
                SourceEditableListViewModel.Filter();
                // Enqueue is invoked through the window's dispatcher, so it runs on the UI thread
                // whichever thread SaveAsync is on.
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
            // Cancelling only closes the dialog, through the application-wide dispatcher; unlike
            // the product status edit view model, nothing is reloaded from the database.
            System.Windows.Application.Current.Dispatcher.Invoke(() => { this.CloseDialog(); });
        }
    }
}
