/*
 * Deletes a machine row through the base delete logic, then removes its model from the source
 * list's ModelsList so the row leaves the shown list without a reload.
 */
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class SubcontractorWorkMachineDeleteViewModel : BaseDeleteViewModel<SubcontractorWorkMachineModel, SubcontractorWorkMachine>
    {
        #region Constructors
        public SubcontractorWorkMachineDeleteViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<SubcontractorWorkMachineModel, SubcontractorWorkMachine> editableListViewModel, SubcontractorWorkMachineModel model) : base(editableListViewModel, model)
        {
        }
        #endregion

        #region Methods
        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.ModelsList.Remove(Model);
        }
        #endregion
    }
}
