/*
 * Returns the estimate's Discount2 percentage of the running total passed in. Without a running
 * total, or with no discount set, the result is zero.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class Discount2FinalCost : BaseFinalCost
    {
        public Discount2FinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel, productionOrderRowId)
        {
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = default(decimal))
        {
            return currentTotalCost * (EstimateModel.Entity.Discount2.GetValueOrDefault() / 100);
        }
    }
}
