/*
 * Calculator for the VARAVV cost code. It delegates to BaseStartupFinalCost with the variable cost
 * type. The helper's dynamic prices are copied into this instance before the using block disposes
 * it. The running total is not passed on.
 */
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class VariableStartupFinalCost : BaseFinalCost
    {
        public VariableStartupFinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel,
            productionOrderRowId)
        {
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = 0)
        {
            using (var finalCost = new BaseStartupFinalCost(EstimateModel, ProductionOrderRowId,
                MachineCatalogModel.CostTypes.Variable))
            {
                var result = finalCost.Calculate(quantity, customerId);
                DynamicPrices.AddRange(finalCost.DynamicPrices);
                return result;
            }
        }
    }
}
