/*
 * Deletes a TransactionTypeChildrenRule through the base delete view model, then refreshes the
 * source list.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class TransactionTypeChildrenRuleDeleteViewModel : BaseDeleteViewModel<TransactionTypeChildrenRuleModel, TransactionTypeChildrenRule>
    {
        public TransactionTypeChildrenRuleDeleteViewModel(IEditableListViewModel<TransactionTypeChildrenRuleModel, TransactionTypeChildrenRule> editableListViewModel, TransactionTypeChildrenRuleModel model) : base(editableListViewModel, model) { }

        public override void Delete()
        {
            base.Delete();
            // Filter runs after base.Delete, so the refreshed list is computed after the deletion.
            SourceEditableListViewModel.Filter();
        }
    }
}
