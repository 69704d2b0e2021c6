/*
 * Edits one existing material. The constructor loads the material by id through this view model's
 * own DbContext and then initializes the view model. SaveAsync writes through that same context
 * and refreshes the source list only on success, and a snackbar message is queued on the window's
 * dispatcher in both outcomes. The product group combo box view model is created lazily and then
 * shared by every later read.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{ 
    public class MaterialEditViewModel : BaseEditViewModel<MaterialModel, Material>
    {
        private ComboBoxItemsListViewModel _productGroupProductTypesComboBoxViewModel = null;

        public ComboBoxItemsListViewModel ProductGroupProductTypesComboBoxViewModel 
        {
            get
            {
                if (_productGroupProductTypesComboBoxViewModel == null)
                {
                    // Created on first access only, so every later read returns the same instance
                    // and its items.
                    _productGroupProductTypesComboBoxViewModel = new ComboBoxItemsListViewModel("ProductGroupProductTypes", nameof(ComboBoxItem.Name));
                }

                return _productGroupProductTypesComboBoxViewModel;
            }
        }

        public MaterialEditViewModel(IEditableListViewModel<MaterialModel, Material> editableListViewModel, int materialId) 
            : base(editableListViewModel, materialId)
        {
            // ProductGroups is loaded along with the material so the edit form can show and change
            // it.
            Model = new MaterialModel(materialId, this.DbContext, new List<string>() { nameof(Material.ProductGroups) });
            // Called after Model is assigned, so initialization works on the material that was
            // just loaded.
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // Save gets the same context that loaded and tracks the entity, and a null result
            // means the save failed.
            Material entity = Model.Save(DbContext);
            if (entity != null)
            {
                // Re-runs the source list's query so the saved values show in the list.
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                return true;
            }
            else
            {
                // On failure the list is not refreshed, and false is returned once the error
                // message is queued.
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty)); });
                return false;
            }
        }

        /// <summary>
        /// This cancel does not close the dialog. It only reloads an existing entity so its unsaved
        /// edits are discarded from the context.
        /// </summary>
        public override async Task CancelAsync()
        {
            // A new entity has no stored values to reload, so it is skipped.
            if (!Model.Entity.IsNew)
            {
                await this.DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }
    }
}
