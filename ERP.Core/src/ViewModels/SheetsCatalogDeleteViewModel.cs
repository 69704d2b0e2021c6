using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Delete sheets catalog view model.
    /// </summary>
    public class SheetsCatalogDeleteViewModel : BaseDeleteViewModel<SheetsCatalogModel, ERP.Database.SheetsCatalog>
    {
        /// <summary>
        /// Constructs a new instance of <see cref="SheetsCatalogDeleteViewModel"/>.
        /// </summary>
        /// <param name="editableListViewModel">List view model used for extensibility, to check if inside it, it has any uncommitted changes.</param>
        /// <param name="model">Model instance to be changed.</param>
        public SheetsCatalogDeleteViewModel(IEditableListViewModel<SheetsCatalogModel, ERP.Database.SheetsCatalog> editableListViewModel, SheetsCatalogModel model)
            : base(editableListViewModel, model)
        {
        }

        /// <summary>
        /// Deletes the sheet catalog.
        /// </summary>
        public override void Delete()
        {
            // The base delete runs first so that the refreshed list no longer shows the removed
            // catalog.
            base.Delete();
            // The source list is refreshed so that it reflects the deletion.
            this.SourceEditableListViewModel.Filter();
        }
    }
}
