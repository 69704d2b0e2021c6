/*
 * Prices a sheets catalog row from its quality's costs and the customer's rebate. CalculateCosts
 * fills the paper, other-paper, transformation and transport costs, but only when the quality has
 * a flute. It sums them into Price, subtracts Discount to get NetPrice, and calls
 * CalculateRebateCost to apply the customer's highest rebate percentage to NetPrice. Every stored
 * amount is rounded to 7 decimals, away from zero.
 */
using System;
using System.Linq;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Helpers
{
    public static class SheetsCatalogRowHelper
    {
        public static decimal CalculateRebateCost(decimal netPrice, int customerId, ErpDatabaseContainer dbContext)
        {
            // A zero net price returns at once without querying rebates.
            if (netPrice == decimal.Zero)
                return decimal.Zero;

            // Takes the highest percentage among the non-deleted rebate rows of all this
            // customer's rebates, or 0 when there are none.
            decimal rebatePercentage = dbContext.RebateRows
                .Where(x => !x.IsDeleted && x.Rebate.CustomerId == customerId)
                .Select(x => x.Percentage)
                .DefaultIfEmpty(decimal.Zero)
                .Max();

            // For example, a net price of 12.50 with a top percentage of 3 gives 12.50 × 3 / 100 =
            // 0.375.
            decimal rebateCost = netPrice * rebatePercentage / new decimal(100);
            return Math.Round(rebateCost, 7, MidpointRounding.AwayFromZero);
        }

        public static void CalculateCosts(ErpDatabaseContainer dbContext, Quality quality, SheetsCatalogRow sheetsCatalogRow, int customerId, int costId)
        {
            // Steps to calculate Price:
            // 1. Paper cost: Filtrada por qualityId + dateCost + costId.
            // 2. Other paper cost
            // 3. Flute machine transformation cost
            // 4. Flute transport cost

            decimal otherPaperCost;

            // Without a flute, PaperCost, TransportCost and TransformationCost keep the values the
            // row already holds. Only OtherPaperCost is set to 0, and the sum below still includes
            // the other three.
            if (!quality.FluteId.IsNullOrZero())
            {
                // The paper cost uses the fixed arguments 1, 1000 and 1000, and passes the row's
                // effective date as both date bounds.
                decimal paperCost = PaperTypeCatalogModel.CalulateCost(
                    quality.Id,
                    1,
                    1000,
                    1000,
                    costId,
                    dbContext,
                    sheetsCatalogRow.EffectiveDate,
                    sheetsCatalogRow.EffectiveDate);

                // The other-paper cost is derived from the unrounded paper cost.
                otherPaperCost = PaperTypeCatalogModel.CalculateOtherCosts(paperCost, decimal.One, quality.FluteId.Value, decimal.One, dbContext);
                decimal transportCost = FluteTransportCostModel.CalculateFluteTransportCost(customerId, quality.FluteId.Value, 1, dbContext, out bool fluteTransportCostOk);
                decimal transformationCost = FluteMachineCatalogModel.GetCatalogCost(sheetsCatalogRow.QualityId, costId);

                // Set values
                sheetsCatalogRow.PaperCost = Math.Round(paperCost, 7, MidpointRounding.AwayFromZero);
                sheetsCatalogRow.TransportCost = Math.Round(transportCost, 7, MidpointRounding.AwayFromZero);
                sheetsCatalogRow.TransformationCost = Math.Round(transformationCost, 7, MidpointRounding.AwayFromZero);
            }
            else
                otherPaperCost = 0;

            sheetsCatalogRow.OtherPaperCost = Math.Round(otherPaperCost, 7, MidpointRounding.AwayFromZero);

            decimal sheetPrice =
                sheetsCatalogRow.PaperCost + sheetsCatalogRow.OtherPaperCost +
                sheetsCatalogRow.TransformationCost + sheetsCatalogRow.TransportCost;

            
            sheetsCatalogRow.Price = Math.Round(sheetPrice, 7, MidpointRounding.AwayFromZero);
            // No lower bound is applied, so a Discount above Price gives a negative NetPrice. For
            // example, a Price of 10.1234567 and a Discount of 0.5 give 9.6234567.
            sheetsCatalogRow.NetPrice = Math.Round(sheetsCatalogRow.Price - sheetsCatalogRow.Discount, 7, MidpointRounding.AwayFromZero);
            // The rebate is computed from the already rounded NetPrice, so it must run after that
            // assignment.
            sheetsCatalogRow.RebateCost = CalculateRebateCost(sheetsCatalogRow.NetPrice, customerId, dbContext);
        }
    }
}
