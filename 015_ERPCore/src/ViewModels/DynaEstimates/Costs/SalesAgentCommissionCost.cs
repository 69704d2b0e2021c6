using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using System;
using System.Linq;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The sales agent's commission: the commission percentage of the customer's sales agent on
    /// the costs above it (none without an agent).
    /// </summary>
    public class SalesAgentCommissionCost : BaseCost
    {
        public SalesAgentCommissionCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            var commission = DbContext.Customers.Where(x => x.Id == customerId && x.SalesAgentId != null).Select(x => (decimal?)x.SalesAgent.Commission).FirstOrDefault();
            return currentTotalCost * (commission.GetValueOrDefault() / 100);
        }
    }
}
