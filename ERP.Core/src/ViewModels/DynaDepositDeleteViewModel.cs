/*
 * Deletes a deposit through the base delete logic, then refilters the source list so the record
 * disappears from it.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;
using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    public class DynaDepositDeleteViewModel : BaseDeleteViewModel<DepositModel, Database.Deposit>
    {
        #region Constructor
        public DynaDepositDeleteViewModel(IEditableListViewModel<DepositModel, Database.Deposit> editableListViewModel, DepositModel model) : base(editableListViewModel, model)
        {
        }
        #endregion
        #region Methods
        public override void Delete()
        {
            base.Delete();

            // Runs after base.Delete so the refreshed list reflects the deletion.
            SourceEditableListViewModel.Filter();
        }
        #endregion
    }
}
