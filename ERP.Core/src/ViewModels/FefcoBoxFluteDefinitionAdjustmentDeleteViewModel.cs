/*
 * Deletes a flute definition adjustment through the shared delete logic, then drops its model from
 * the source list.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class FefcoBoxFluteDefinitionAdjustmentDeleteViewModel : BaseDeleteViewModel<FefcoBoxFluteDefinitionAdjustmentModel, FefcoBoxFluteDefinitionAdjustment>
    {
        public FefcoBoxFluteDefinitionAdjustmentDeleteViewModel(IEditableListViewModel<FefcoBoxFluteDefinitionAdjustmentModel, FefcoBoxFluteDefinitionAdjustment> editableListViewModel, FefcoBoxFluteDefinitionAdjustmentModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            // Runs after base.Delete so the displayed list loses the row without a reload.
            SourceEditableListViewModel.ModelsList.Remove(Model);
        }
    }
}
