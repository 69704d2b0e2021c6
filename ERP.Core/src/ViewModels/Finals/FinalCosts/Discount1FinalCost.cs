/*
 * Returns the estimate's Discount1 percentage of the running total passed in. A call without a
 * running total returns zero, and so does an unset discount.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class Discount1FinalCost : BaseFinalCost
    {
        public Discount1FinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel, productionOrderRowId)
        {
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = default(decimal))
        {
            return currentTotalCost * (EstimateModel.Entity.Discount1.GetValueOrDefault() / 100);
        }
    }
}
