/*
 * Confirms deletion of a flute transport cost. After the base class performs the delete, the
 * source list re-runs its filter, so the displayed page no longer shows the removed item.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class FluteTransportCostDeleteViewModel : BaseDeleteViewModel<FluteTransportCostModel, FluteTransportCost>
    {

        #region Constructor

        public FluteTransportCostDeleteViewModel(IEditableListViewModel<FluteTransportCostModel, FluteTransportCost> editableListViewModel, FluteTransportCostModel model) : base(editableListViewModel, model)
        {
        }

        #endregion

        #region Command Methods
        public override void Delete()
        {
            base.Delete();
            // Runs after base.Delete, so the refreshed list is queried once the removal has
            // happened.
            this.SourceEditableListViewModel.Filter();
        }

        #endregion
    }
}
