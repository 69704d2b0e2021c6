using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;

namespace ERP.Core.ViewModels.DynaEstimates.CostsInfos.Base
{
    /// <summary>
    /// Base for the panels that show how one cost of an estimate is made up: subclasses read the
    /// cost's builder, bill of materials and parameters, and the screen's context.
    /// </summary>
    public abstract class BaseCostInfosViewModel<CostType> : BaseViewModel where CostType : BaseCost
    {
        public virtual CostType Cost { get; set; }

        public BaseCostInfosViewModel(CostType cost) : base(false)
        {
            Cost = cost;
        }
    }
}
