/*
 * Sets up deletion of a stereo definition model for the editable list that requested it, passing
 * everything through to the base delete view model.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.ViewModels
{
    public class StereoDefinitionDeleteViewModel : BaseDeleteViewModel<StereoDefinitionModel, StereoDefinition>
    {
        public StereoDefinitionDeleteViewModel(IEditableListViewModel<StereoDefinitionModel, StereoDefinition> editableListViewModel, StereoDefinitionModel model) : base(editableListViewModel, model)
        {
        }
    }
}
