/*
 * Two cost lines that charge fixed machine costs. One delegates to the running-time calculator and
 * the other to the setup-time calculator, and both pass the Fix cost type. Each Calculate builds
 * its helper, takes the helper's total, copies the helper's per-machine prices into its own
 * DynamicPrices and disposes the helper. The running total argument is not used.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class FixProductionFinalCost : BaseFinalCost
    {
        public FixProductionFinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel, productionOrderRowId)
        {
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = 0)
        {
            using (var baseProduction = new BaseProductionFinalCost(EstimateModel, ProductionOrderRowId, MachineCatalogModel.CostTypes.Fix))
            {
                var price = baseProduction.Calculate(quantity, customerId);

                // Copying the list keeps the per-machine breakdown available on this cost line.
                DynamicPrices.AddRange(baseProduction.DynamicPrices);

                return price;
            }
        }
    }

    public class FixStartupFinalCost : BaseFinalCost
    {
        public FixStartupFinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel, productionOrderRowId)
        {
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = 0)
        {
            using (var baseStartup = new BaseStartupFinalCost(EstimateModel, ProductionOrderRowId, MachineCatalogModel.CostTypes.Fix))
            {
                var price = baseStartup.Calculate(quantity, customerId);

                DynamicPrices.AddRange(baseStartup.DynamicPrices);

                return price;
            }
        }
    }
}
