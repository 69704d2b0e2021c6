/*
 * Calculator for the CARTA cost code. It delegates to a BasePaperAndAdditionalFinalCost built with
 * true and disposes it afterwards. It passes on only the quantity and customer id, so the running
 * total is not used.
 */
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class PaperFinalCost : BaseFinalCost
    {
        public PaperFinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel,
            productionOrderRowId)
        {
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = 0)
        {
            using (var finalCost = new BasePaperAndAdditionalFinalCost(EstimateModel, ProductionOrderRowId, true))
            {
                return finalCost.Calculate(quantity, customerId);
            }
        }
    }
}
