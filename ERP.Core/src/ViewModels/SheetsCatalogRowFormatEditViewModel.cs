/*
 * Edits a sheets catalog row format that lives in an inner editable list's parent collection.
 * Saving only refreshes that list, while deleting removes the entity from the collection and, when
 * the context tracks it, from the context as well.
 */
using System.Data.Entity;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Dialogs;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class SheetsCatalogRowFormatEditViewModel : BaseEditViewModel<SheetsCatalogRowFormatModel, SheetsCatalogRowFormat>
    {
        public SheetsCatalogRowFormatEditViewModel(IEditableListViewModel<SheetsCatalogRowFormatModel, SheetsCatalogRowFormat> editableListViewModel, SheetsCatalogRowFormatModel model) : base(editableListViewModel, model) { }
        /// <summary>
        /// Only this inner-list constructor calls InitializeViewModel.
        /// </summary>
        public SheetsCatalogRowFormatEditViewModel(BaseInnerEditableListViewModel<SheetsCatalogRowFormatModel, SheetsCatalogRowFormat> innerEditableListViewModel, SheetsCatalogRowFormatModel model) : base(innerEditableListViewModel, model) { InitializeViewModel(); }

        public override async Task<bool> SaveAsync()
        {
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }

        public override async Task CancelAsync()
        {
        }

        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

            // Entity Framework will not remove an entity the context does not track. A format that
            // was only added to the collection is therefore just dropped from it, while a tracked
            // one is marked for deletion on the context's next save.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.Set<SheetsCatalogRowFormat>().Remove(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }
    }
}
