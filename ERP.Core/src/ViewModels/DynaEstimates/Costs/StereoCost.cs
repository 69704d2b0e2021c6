using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Domain.Utilities.MathExtensions;
using System;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The printing plates (stereos): the BOM's stereo purchase cost, shared over the quantity it is
    /// budgeted for (the whole cost without a budget quantity).
    /// </summary>
    public class StereoCost : BaseCost
    {
        public StereoCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            var purchaseCost = Bom.BomDetail?.StereoPurchaseCost;
            if (purchaseCost.IsNullOrZero()) return 0;

            var budgetQuantity = Bom.BomDetail.StereoBudgetQuantity;
            if (budgetQuantity.IsNullOrZero()) return purchaseCost.Value;

            return purchaseCost.Value / budgetQuantity.Value * quantity;
        }
    }
}
