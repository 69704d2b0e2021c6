/*
 * Deletes a stereo definition machine through the base delete logic and then calls Filter on the
 * source editable list. Filter runs after the delete so the refreshed list no longer shows the
 * removed item.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class StereoDefinitionMachineDeleteViewModel : BaseDeleteViewModel<StereoDefinitionMachineModel, StereoDefinitionMachine>
    {
        #region Constructors

        public StereoDefinitionMachineDeleteViewModel(IEditableListViewModel<StereoDefinitionMachineModel, StereoDefinitionMachine> editableListViewModel,
                                         StereoDefinitionMachineModel model)
            : base(editableListViewModel, model) { }

        #endregion Constructors

        #region Methods

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }

        #endregion Methods
    }
}
