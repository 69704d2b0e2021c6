using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Delete confirmation view model for prototype validations; it reloads the source list after
    /// removing the record.
    /// </summary>
    public class PrototypeValidationDeleteViewModel : BaseDeleteViewModel<PrototypeValidationModel, PrototypeValidation>
    {
        public PrototypeValidationDeleteViewModel(IEditableListViewModel<PrototypeValidationModel, PrototypeValidation> editableListViewModel, PrototypeValidationModel model)
            : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
    }
}
