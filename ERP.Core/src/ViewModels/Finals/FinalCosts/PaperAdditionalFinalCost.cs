/*
 * Calculator for the AGGCARTA cost code. It delegates to a BasePaperAndAdditionalFinalCost built
 * with false and disposes it afterwards. It passes on only the quantity and customer id, so the
 * running total is not used. The flag is its only difference from the CARTA calculator.
 */
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class PaperAdditionalFinalCost : BaseFinalCost
    {
        public PaperAdditionalFinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel,
            productionOrderRowId)
        {
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = 0)
        {
            using (var finalCost = new BasePaperAndAdditionalFinalCost(EstimateModel, ProductionOrderRowId, false))
            {
                return finalCost.Calculate(quantity, customerId);
            }
        }
    }
}
