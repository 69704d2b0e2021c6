/*
 * Values one product's stock month by month at a single price per month. For each month it picks a
 * price, then walks the deposits in ascending id order. Each deposit's carried quantity is
 * advanced by that month's movements, and the stock is valued and written back into ctx.States.
 * The next month starts from that state, so months must be processed in order. Movement details
 * and one monthly value per deposit are recorded on the context as it goes.
 */
using System;
using System.Linq;

namespace ERP.Domain.Helpers.WarehouseValuationHelpers
{
    internal static class PriceBasedValuator
    {
        public static void Run(ProductValuationContext ctx, WarehouseValuationMode mode)
        {
            for (var monthStart = ctx.FirstMonth; monthStart <= ctx.LastMonth; monthStart = monthStart.AddMonths(1))
            {
                // Assumes monthStart is the first of a month, so this gives the last day of that
                // same month; any other day would give the day before the same day next month.
                var monthEnd = monthStart.AddMonths(1).AddDays(-1);
                var monthMovements = ctx.GetMovements(monthStart, monthEnd);
                var monthPrice = ResolvePeriodPrice(ctx, mode, monthStart, monthEnd);

                // Sorting the keys makes the order of errors, details and monthly values
                // repeatable; ToList snapshots the keys before the loop body runs.
                foreach (var depositId in ctx.States.Keys.OrderBy(d => d).ToList())
                {
                    var state = ctx.States[depositId];
                    var movements = monthMovements.Where(m => m.DepositId == depositId).ToList();

                    var stock = state.Quantity + movements.Sum(m => m.Quantity);
                    // Negative stock is reported once per deposit and month, then valued as zero,
                    // so the next month also starts from zero rather than a deficit.
                    if (stock < 0)
                    {
                        ctx.AddError(depositId, monthEnd,
                            $"Negative stock quantity ({ctx.FormatQuantity(stock)}) in deposit {ctx.DepositLabel(depositId)} at the end of {monthStart:yyyy-MM}.");
                        stock = 0m;
                    }

                    // A month with no usable price keeps the previous unit cost, so a deposit is
                    // valued at its last known cost until a new price appears.
                    var unitCost = monthPrice ?? state.LastUnitCost;
                    var value = stock == 0
                        ? 0m
                        : ctx.Settings.RoundValue(stock * unitCost);
                    // Guards against a negative unit cost producing a negative stock value.
                    if (value < 0)
                    {
                        value = 0m;
                    }

                    state.Quantity = stock;
                    state.Value = value;
                    state.LastUnitCost = unitCost;

                    // Movements with zero quantity are dropped unless they are value-only
                    // adjustments.
                    foreach (var movement in movements.Where(m => m.Quantity != 0m || m.IsValueOnly))
                    {
                        ctx.AddMovementDetail(movement.ToDetail(monthStart, monthEnd, unitCost));
                    }

                    ctx.AddMonthlyValue(depositId, monthStart, stock, value);
                }
            }
        }

        /// <summary>
        /// LastPurchase mode returns the latest nonzero purchase up to the period end, ignoring
        /// periodStart, with ties broken by the higher MovementId. Any other mode returns a
        /// weighted average of the period's purchases: quantities 10 and 30 with amounts 50 and 150
        /// give 200 / 40 = 5. Null means no price for the period.
        /// </summary>
        private static decimal? ResolvePeriodPrice(ProductValuationContext ctx, WarehouseValuationMode mode, DateTime periodStart, DateTime periodEnd)
        {
            if (mode == WarehouseValuationMode.LastPurchase)
            {
                var lastPurchase = ctx.Movements
                    .Where(m => m.IsPurchase && m.Quantity != 0m && m.Date.Date <= periodEnd.Date)
                    .OrderByDescending(m => m.Date)
                    .ThenByDescending(m => m.MovementId)
                    .FirstOrDefault();
                return lastPurchase == null ? (decimal?)null : ctx.Settings.RoundCost(lastPurchase.UnitValue);
            }

            var periodPurchases = ctx.Movements
                .Where(m => m.IsPurchase && m.Date.Date >= periodStart.Date && m.Date.Date <= periodEnd.Date)
                .ToList();
            if (periodPurchases.Count == 0)
            {
                return null;
            }
            var totalQuantity = periodPurchases.Sum(m => m.Quantity);
            // Purchases whose quantities cancel out, such as +5 and −5, sum to zero and would
            // otherwise divide by zero.
            if (totalQuantity == 0m)
            {
                return null;
            }
            return ctx.Settings.RoundCost(periodPurchases.Sum(m => m.Amount) / totalQuantity);
        }
    }
}
