using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.Requirements
{
    /// <summary>
    /// The edit screen of a requirement just made (from the stock sheets' proposal or the
    /// requirements view): the requirement edit screen over the saved requirement.
    /// </summary>
    public class NewRequirementEditViewModel : RequirementEditViewModel
    {
        public NewRequirementEditViewModel(IEditableListViewModel<RequirementModel, Requirement> editableListViewModel, int requirementId)
            : base(editableListViewModel, requirementId)
        {
        }
    }
}
