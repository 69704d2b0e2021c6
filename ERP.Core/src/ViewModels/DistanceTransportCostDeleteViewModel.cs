/*
 * Confirms deletion of a distance transport cost and then re-runs the owning list's filter, so the
 * removed record drops out of view.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class DistanceTransportCostDeleteViewModel : BaseDeleteViewModel<DistanceTransportCostModel, DistanceTransportCost>
    {
        public DistanceTransportCostDeleteViewModel(IEditableListViewModel<DistanceTransportCostModel, DistanceTransportCost> editableListViewModel, DistanceTransportCostModel model) : base(editableListViewModel, model)
        {

        }

        /// <summary>
        /// The base performs the deletion first. The list is only re-queried after that, so the
        /// removed row is not shown again.
        /// </summary>
        public override void Delete()
        {
            base.Delete();

            this.SourceEditableListViewModel.Filter();
        }
    }
}
