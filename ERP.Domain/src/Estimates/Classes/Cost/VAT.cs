/*
 * Computes a VAT amount for an estimate result, either on a supplied total or from the item's
 * total costs.
 */
using System;

namespace ERP.Domain.Estimates.Classes.Cost
{
    public static class VAT
    {
        /// <summary>
        /// وات
        /// </summary>
        public static decimal? GetAmount(EstimateResultItem estimateResultItem, EstimateStructureItem estimateStructureItem, decimal? customTotal = null)
        {
            if (customTotal != null)
                return customTotal * (estimateResultItem.Params.CustomerVatPercentage / 100);

            var totalCost = estimateResultItem.GetTotalCosts();

            // Example: costs of 120 at 20 percent give 120*100/80 - 120 = 30.
            return Math.Abs(totalCost * 100 / (100 - estimateResultItem.Params.CustomerVatPercentage) - totalCost);
        }
    }
}
