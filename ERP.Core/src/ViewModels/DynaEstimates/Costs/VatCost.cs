/*
 * Adds VAT to the estimate at a percentage read from the Estimates.VatPercentage setting.
 */
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Domain.Components;
using System;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The VAT on the costs above it, at the estimates' VAT percentage (setting).
    /// </summary>
    public class VatCost : BaseCost
    {
        private VatCostParams _params;

        /// <summary>
        /// The setting is read once, on first access, and then kept for this cost, so a later
        /// change to the setting does not affect it.
        /// </summary>
        public VatCostParams Params => _params ??= new VatCostParams { VatPercentage = AppSettings.GetValue<decimal>("Estimates.VatPercentage") };

        public VatCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            // For example, 22 percent on 100 gives 100 * 0.22 = 22.
            return currentTotalCost * (Params.VatPercentage / 100);
        }
    }
}
