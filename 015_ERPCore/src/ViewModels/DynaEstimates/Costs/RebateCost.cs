using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using System;
using System.Linq;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The customer's rebate: its highest rebate percentage on the costs above it, as the sheets
    /// catalogue rows work it out.
    /// </summary>
    public class RebateCost : BaseCost
    {
        public RebateCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            var rebatePercentage = DbContext.RebateRows
                .Where(x => !x.IsDeleted && x.Rebate.CustomerId == customerId)
                .Select(x => (decimal?)x.Percentage)
                .Max();
            return currentTotalCost * rebatePercentage.GetValueOrDefault() / 100;
        }
    }
}
