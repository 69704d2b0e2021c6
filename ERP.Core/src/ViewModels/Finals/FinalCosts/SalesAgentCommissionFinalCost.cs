/*
 * Computes a sales agent commission as a share of the running total. It looks up the production
 * order row, the product category on the product's Bom, the customer and the order's series. It
 * then asks SalesAgentCommissionAdjustmentModel for the percentage to apply.
 */
using System.Linq;
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using ERP.Core.Models;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class SalesAgentCommissionFinalCost : BaseFinalCost
    {
        public SalesAgentCommissionFinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel,
            productionOrderRowId)
        {
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = 0)
        {
            // Returns before any query, so a zero total needs no database rows.
            if (currentTotalCost == decimal.Zero) return decimal.Zero;

            // First throws when no row matches. The same holds for the Bom and customer lookups
            // below.
            var productionOrderRow = DbContext.ProductionOrderRows
                .Where(x => x.Id == ProductionOrderRowId).First();

            // A Bom detail with no category yields category id 0.
            var productCategoryId = DbContext.Boms
                .Where(x => x.ProductId == productionOrderRow.ProductId).Select(x => x.BomDetail.ProductCategoryId ?? 0)
                .First();

            var customer = DbContext.Customers
                .Where(x => x.Id == customerId).First();

            // A customer whose sales agent id is null or zero gets no commission.
            if (customer.SalesAgentId.IsNullOrZero()) return decimal.Zero;

            // The series id comes from the row's order, or is the type's default when that order
            // is not found.
            var commissionPercent =
                SalesAgentCommissionAdjustmentModel.GetSalesAgentCommissionAdjustment(customer.SalesAgentId.Value,
                    productCategoryId, customer.Id, productionOrderRow.ProductId,
                    DbContext.Orders.Where(x => x.Id == productionOrderRow.OrderId).Select(x => x.SeriesId).FirstOrDefault());

            // Example: a total of 1000 and a percent of 5 give a base of 950 and a result of 50.
            // In general the result equals the total times the percent, divided by 100.
            var calculationBase =
                (currentTotalCost * (100 - commissionPercent)) /
                100;

            var result = currentTotalCost - calculationBase;
            return result;
        }
    }
}
