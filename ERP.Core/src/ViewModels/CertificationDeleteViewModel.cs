/*
 * Deletes one certification through the base delete logic, then runs the source list's filter
 * again so the removed row disappears from it.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class CertificationDeleteViewModel : BaseDeleteViewModel<CertificationModel, Certification>
    {
        public CertificationDeleteViewModel(IEditableListViewModel<CertificationModel, Certification> editableListViewModel, CertificationModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
    }
}
