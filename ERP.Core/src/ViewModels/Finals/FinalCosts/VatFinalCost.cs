/*
 * Adds VAT as a percentage of the running total, using a rate read from application settings.
 */
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using ERP.Core.Models;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class VatFinalCost : BaseFinalCost
    {
        /// <summary>
        /// Read from settings on every access, so a changed setting applies to the next
        /// calculation.
        /// </summary>
        public decimal VatPercentage => AppSettings.GetValue<decimal>("Estimates.VatPercentage");

        public VatFinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel,
            productionOrderRowId)
        {
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = 0)
        {
            // Example: a running total of 1000 with a setting of 22 gives 220, and a zero total
            // gives zero.
            return currentTotalCost * (VatPercentage / 100);
        }
    }
}
