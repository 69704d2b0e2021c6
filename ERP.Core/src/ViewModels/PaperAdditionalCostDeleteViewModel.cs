/*
 * Delete dialog for a paper additional cost that runs the base deletion and then refreshes the
 * list that opened it.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class PaperAdditionalCostDeleteViewModel : BaseDeleteViewModel<PaperAdditionalCostModel, PaperAdditionalCost>
    {
        #region Constructors
        public PaperAdditionalCostDeleteViewModel(IEditableListViewModel<PaperAdditionalCostModel, PaperAdditionalCost> editableListViewModel, PaperAdditionalCostModel model) : base(editableListViewModel, model)
        { }
        #endregion

        #region Methods
        public override void Delete()
        {
            base.Delete();
            // Filter runs after base.Delete so the refreshed list no longer shows the deleted row.
            SourceEditableListViewModel.Filter();
        }

        #endregion
    }
}
