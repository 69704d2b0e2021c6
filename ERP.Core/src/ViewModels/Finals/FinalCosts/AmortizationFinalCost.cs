/*
 * Two cost lines that charge machine amortization. One delegates to the running-time calculator
 * and the other to the setup-time calculator, and both pass the amortization cost type. Each
 * Calculate creates its helper, takes the helper's total, copies the helper's per-machine prices
 * into its own DynamicPrices and disposes the helper when the using block ends. Quantity and
 * customer are passed through, and the running total argument is ignored.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class AmortizationProductionFinalCost : BaseFinalCost
    {
        public AmortizationProductionFinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel, productionOrderRowId)
        {
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = default(decimal))
        {
            using (var baseProduction = new BaseProductionFinalCost(EstimateModel, ProductionOrderRowId, MachineCatalogModel.CostTypes.Amortization))
            {
                var price = baseProduction.Calculate(quantity, customerId);

                // Copying the list here lets callers of this cost line read the same per-machine
                // breakdown that the helper built.
                DynamicPrices.AddRange(baseProduction.DynamicPrices);

                return price;
            }
        }
    }

    public class AmortizationStartupFinalCost : BaseFinalCost
    {
        public AmortizationStartupFinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel, productionOrderRowId)
        {
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = 0)
        {
            using (var baseStartup = new BaseStartupFinalCost(EstimateModel, ProductionOrderRowId, MachineCatalogModel.CostTypes.Amortization))
            {
                var price = baseStartup.Calculate(quantity, customerId);

                DynamicPrices.AddRange(baseStartup.DynamicPrices);

                return price;
            }
        }
    }
}
