/*
 * Cost line whose Calculate always returns zero, whatever the quantity, customer or running total,
 * and which adds no dynamic prices.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Finals.FinalCosts.Base;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class CorrugatedSheetFinalCost : BaseFinalCost
    {
        public CorrugatedSheetFinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel, productionOrderRowId)
        {
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = default(decimal))
        {
            return 0;
        }
    }
}
