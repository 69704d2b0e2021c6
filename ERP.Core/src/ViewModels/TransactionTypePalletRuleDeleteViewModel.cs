/*
 * Confirms and deletes one pallet rule, then asks the list it came from to filter again so the
 * removed row goes away.
 */
using ERP.Core.Models;
using ERP.Database;

using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.ViewModels
{
    public class TransactionTypePalletRuleDeleteViewModel : BaseDeleteViewModel<TransactionTypePalletRuleModel, TransactionTypePalletRule>
    {

        #region CONSTRUCTOR

        public TransactionTypePalletRuleDeleteViewModel(IEditableListViewModel<TransactionTypePalletRuleModel, TransactionTypePalletRule> editableListViewModel, TransactionTypePalletRuleModel model) : base(editableListViewModel, model)
        {

        }

        #endregion

        #region METHODS
        public override void Delete()
        {
            base.Delete();
            // Filtering runs only after the base deletion has finished, so the list reads the data
            // without the rule.
            SourceEditableListViewModel.Filter();
        }

        #endregion

    }
}
