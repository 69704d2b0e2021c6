/*
 * Deletes a closing code through the base delete logic, then reruns the source list's Filter so
 * the removed row no longer appears.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class ClosingCodeDeleteViewModel : BaseDeleteViewModel<ClosingCodeModel, ERP.Database.ClosingCode>
    {
        public ClosingCodeDeleteViewModel(IEditableListViewModel<ClosingCodeModel, ERP.Database.ClosingCode> editableListViewModel, ClosingCodeModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
    }
}
