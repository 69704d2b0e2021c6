/*
 * Adds a sheets catalog row format to the parent collection held by an inner editable list, then
 * notifies that list's ModelsList; nothing is written to the database here.
 */
using ERP.Core.ViewModels.Dialogs;
using ERP.Database;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.ViewModels
{
    public class SheetsCatalogRowFormatAddViewModel : BaseAddViewModel<SheetsCatalogRowFormatModel, SheetsCatalogRowFormat>
    {
        public SheetsCatalogRowFormatAddViewModel(IEditableListViewModel<SheetsCatalogRowFormatModel, SheetsCatalogRowFormat> editableListViewModel, SheetsCatalogRowFormatModel entityModel) : base(editableListViewModel, entityModel) { }
        public SheetsCatalogRowFormatAddViewModel(BaseInnerEditableListViewModel<SheetsCatalogRowFormatModel, SheetsCatalogRowFormat> innerEditableListViewModel, SheetsCatalogRowFormatModel entityModel) : base(innerEditableListViewModel, entityModel) { }

        public override async Task CancelAsync()
        {

        }

        public override async Task<bool> SaveAsync()
        {
            // Adds the entity only if it is not already in the parent collection, so saving twice
            // does not duplicate it. Cancel has nothing to undo, because the entity joins the
            // collection only on save.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }
    }
}
