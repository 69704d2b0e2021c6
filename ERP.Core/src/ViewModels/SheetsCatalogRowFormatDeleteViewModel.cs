/*
 * Runs the base delete logic, then removes the model from the owning list's ModelsList so the view
 * no longer shows it.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Dialogs;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class SheetsCatalogRowFormatDeleteViewModel : BaseDeleteViewModel<SheetsCatalogRowFormatModel, SheetsCatalogRowFormat>
    {
        public SheetsCatalogRowFormatDeleteViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<SheetsCatalogRowFormatModel, SheetsCatalogRowFormat> editableListViewModel, SheetsCatalogRowFormatModel model) : base(editableListViewModel, model) { }

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.ModelsList.Remove(Model);
        }
    }
}
