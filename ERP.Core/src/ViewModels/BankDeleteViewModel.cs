/*
 * Deletes a bank through the generic delete view model, then calls Filter on the list that opened
 * the confirmation, so the list is queried again without the removed bank.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class BankDeleteViewModel :
        BaseDeleteViewModel<BankModel, Bank>
    {
        #region Constructors

        public BankDeleteViewModel(IEditableListViewModel<BankModel, Bank> editableListViewModel, BankModel model) : base(editableListViewModel, model)
        {
        }

        #endregion

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
    }
}
