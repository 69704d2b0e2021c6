/*
 * Calculator the factory returns for the PLT cost code. Calculate returns zero for every input and
 * adds nothing to DynamicPrices.
 */
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class PalletFinalCost : BaseFinalCost
    {
        public PalletFinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel,
            productionOrderRowId)
        {
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = 0)
        {
            return default(decimal);
        }
    }
}
