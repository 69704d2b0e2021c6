/*
 * Deletes a sheets catalog row through the base deletion, then removes its model from the owning
 * editable list so the view stops showing it.
 */
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class SheetsCatalogRowDeleteViewModel : BaseDeleteViewModel<SheetsCatalogRowModel, SheetsCatalogRow>
    {
        public SheetsCatalogRowDeleteViewModel(IEditableListViewModel<SheetsCatalogRowModel, SheetsCatalogRow> editableListViewModel,
            SheetsCatalogRowModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.ModelsList.Remove(Model);
        }
    }
}
