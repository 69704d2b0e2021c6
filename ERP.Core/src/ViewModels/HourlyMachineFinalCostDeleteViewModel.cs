/*
 * Deletes an hourly machine final cost through the base delete, then reruns the source list's
 * Filter so the list reloads under the current filter.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Database;

    public class HourlyMachineFinalCostDeleteViewModel : BaseDeleteViewModel<HourlyMachineFinalCostModel, HourlyMachineFinalCost>
    {
        public HourlyMachineFinalCostDeleteViewModel(IEditableListViewModel<HourlyMachineFinalCostModel, HourlyMachineFinalCost> editableListViewModel, HourlyMachineFinalCostModel model)
            : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();

            this.SourceEditableListViewModel.Filter();
        }
    }
}
