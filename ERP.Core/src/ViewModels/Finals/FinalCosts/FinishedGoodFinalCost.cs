/*
 * Cost line that always returns zero from Calculate, regardless of quantity, customer or running
 * total, and adds no dynamic prices.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using System.Data.Entity;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class FinishedGoodFinalCost : BaseFinalCost
    {
        public FinishedGoodFinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel, productionOrderRowId)
        {
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = default(decimal))
        {
            return 0;
        }
    }
}
