/*
 * View model for deleting a BomAlternativeSheetModel that wraps a BomAlternativeSheet entity; its
 * Delete override only calls the base deletion.
 */
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.BomAlternativeSheets
{
    public class BomAlternativeSheetsDeleteViewModel : BaseDeleteViewModel<BomAlternativeSheetModel, BomAlternativeSheet>
    {
        public BomAlternativeSheetsDeleteViewModel(BomAlternativeSheetModel model) : base(model)
        {
        }

        public override void Delete()
        {
            base.Delete();
        }
    }
}
