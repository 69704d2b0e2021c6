/*
 * Prices the cutter for an estimate from the BOM detail. The purchase cost is spread over the
 * budget quantity and charged per unit, or charged whole when no budget quantity is set.
 */
using System;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    public class CutterCost : BaseCost
    {
        public CutterCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        /// <summary>
        /// With both values passing the non-zero checks, the result is unit cost times quantity,
        /// e.g. 600 / 1200 * 300 = 150. With a purchase cost but no budget quantity, the full
        /// purchase cost is charged whatever the quantity. Without a purchase cost the result is
        /// zero.
        /// </summary>
        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId, decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            if (!Bom.BomDetail.CutterPurchaseCost.IsNullOrZero() && !Bom.BomDetail.CutterBudgetQuantity.IsNullOrZero())
            {
                return Bom.BomDetail.CutterPurchaseCost.Value / Bom.BomDetail.CutterBudgetQuantity.Value * quantity;
            }
            if (!Bom.BomDetail.CutterPurchaseCost.IsNullOrZero() && Bom.BomDetail.CutterBudgetQuantity.IsNullOrZero())
            {
                return Bom.BomDetail.CutterPurchaseCost.Value;
            }
            return decimal.Zero;
        }
    }
}
