/*
 * Deletes a certification rule with the base delete logic, then refreshes the source list.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class CertificationRuleDeleteViewModel : BaseDeleteViewModel<CertificationRuleModel, CertificationRule>
    {
        public CertificationRuleDeleteViewModel(IEditableListViewModel<CertificationRuleModel, CertificationRule> editableListViewModel, CertificationRuleModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            // Runs only after base.Delete; with no null check, a source list must be supplied.
            SourceEditableListViewModel.Filter();
        }
    }
}
