using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;
using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Deletes a transport cost, then filters the source list again.
    /// </summary>
    public class TransportCostDeleteViewModel : BaseDeleteViewModel<TransportCostModel, TransportCost>
    {
        public TransportCostDeleteViewModel(IEditableListViewModel<TransportCostModel, TransportCost> editableListViewModel, TransportCostModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            // The base deletion must run first so the filtered list no longer holds the removed
            // row.
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
    }
}
