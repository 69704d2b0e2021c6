/*
 * Handles deleting a pallet schema. It runs the base deletion, then filters the source list again
 * so the removed schema no longer shows. Cancelling just closes the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.PalletSchemas;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels {
    public class PalletSchemaDeleteViewModel : BaseDeleteViewModel<PalletSchemaModel, PalletSchema> {
        public PalletSchemaDeleteViewModel(IEditableListViewModel<PalletSchemaModel, PalletSchema> editableListViewModel, PalletSchemaModel model) : base(editableListViewModel, model) {

        }
        public override void Delete() {
            base.Delete();
            // Runs after the base delete so the list query reflects the removal.
            SourceEditableListViewModel.Filter();
        }

        public override void Cancel() => 
            CloseDialog();
    }
}
