/*
 * Deletes an estimate structure through the base delete flow, then asks the owning list to re-run
 * its filter so its rows are rebuilt.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class EstimateStructureDeleteViewModel : BaseDeleteViewModel<EstimateStructureModel, EstimateStructure>
    {
        public EstimateStructureDeleteViewModel(IEditableListViewModel<EstimateStructureModel, EstimateStructure> editableListViewModel, EstimateStructureModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            // This call must come after base.Delete, so the list is rebuilt only once the delete
            // step has run.
            SourceEditableListViewModel.Filter();
        }
    }
}
