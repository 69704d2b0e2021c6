using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// A quantity against the one it should be and the tolerance allowed around it: how far off
    /// it is and the tolerance on that side, both in percent.
    /// </summary>
    public class ToleranceHelperItem
    {
        public decimal CurrentPercentage { get; set; }
        public decimal TolerancePercentage { get; set; }
    }

    /// <summary>
    /// The quantities of a sales order row (produced, scheduled in deliveries, loaded on trips,
    /// shipped) against its quantity or a delivery's, within the row's tolerance: the percentages
    /// under and over it that the customer accepts. A row with no tolerance is not checked.
    /// </summary>
    public static class ToleranceHelper
    {
        public static bool CanCheckSalesOrderRowDeliveries(SalesOrderRow salesOrderRow) =>
            salesOrderRow != null && (salesOrderRow.UnderTolerancePercent.HasValue || salesOrderRow.OverTolerancePercent.HasValue);

        public static async Task<bool> CanCheckDelivery(int? deliveryId, ErpDatabaseContainer dbContext) =>
            deliveryId.HasValue && CanCheckSalesOrderRowDeliveries(await dbContext.Deliveries.Where(x => x.Id == deliveryId).Select(x => x.SalesOrderRow).FirstOrDefaultAsync());

        public static bool CanCheckDeliverySync(int deliveryId, ErpDatabaseContainer dbContext) =>
            CanCheckSalesOrderRowDeliveries(dbContext.Deliveries.Where(x => x.Id == deliveryId).Select(x => x.SalesOrderRow).FirstOrDefault());

        /// <summary>
        /// What the row's live production order rows have produced; null when it has none.
        /// </summary>
        public static async Task<decimal?> GetProductionOrderRowProduced(SalesOrderRow salesOrderRow, ErpDatabaseContainer dbContext)
        {
            int id = salesOrderRow.Id;
            var produced = await dbContext.ProductionOrderRows.Where(x => x.SalesOrderRowId == id && !x.IsDeleted).Select(x => x.ProducedQuantity).ToListAsync();
            return produced.Count == 0 ? (decimal?)null : produced.Sum();
        }

        /// <summary>
        /// What was produced for the row is outside its tolerance around the given quantity.
        /// </summary>
        public static async Task<bool> HasProductionOrderRowToleranceWarning(SalesOrderRow salesOrderRow, decimal quantity, ErpDatabaseContainer dbContext)
        {
            decimal? produced = await GetProductionOrderRowProduced(salesOrderRow, dbContext);
            return produced.HasValue && !IsWithin(salesOrderRow, produced.Value, quantity, true);
        }

        /// <summary>
        /// What the row's live deliveries are to ship.
        /// </summary>
        public static async Task<decimal> GetSalesOrderRowScheduledToSend(SalesOrderRow salesOrderRow, ErpDatabaseContainer dbContext)
        {
            int id = salesOrderRow.Id;
            return await dbContext.Deliveries.Where(x => x.SalesOrderRowId == id && !x.IsDeleted).Select(x => (decimal?)x.ShippingQuantity).SumAsync() ?? 0;
        }

        public static bool HasSalesOrderRowToleranceWarning(SalesOrderRow salesOrderRow, decimal quantity, ErpDatabaseContainer dbContext) =>
            !IsWithin(salesOrderRow, quantity, salesOrderRow.Quantity, true);

        public static ToleranceHelperItem GetSalesOrderRowToleranceWarning(SalesOrderRow salesOrderRow, decimal quantity, ErpDatabaseContainer dbContext) =>
            Warning(salesOrderRow, quantity, salesOrderRow.Quantity);

        /// <summary>
        /// What the delivery of a transaction row ships: this row and the delivery's other live
        /// transaction rows.
        /// </summary>
        public static async Task<decimal> GetProductTransactionRowSent(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext)
        {
            int? deliveryId = productTransactionRow.DeliveryId;
            int id = productTransactionRow.Id;
            decimal others = await dbContext.ProductTransactionRows.Where(x => x.DeliveryId == deliveryId && x.Id != id && !x.IsDeleted).Select(x => (decimal?)x.MainQuantity).SumAsync() ?? 0;
            return others + productTransactionRow.MainQuantity;
        }

        /// <summary>
        /// What the delivery's trips load: the given quantity for this trip row and the pallets of
        /// the delivery's other live trip rows.
        /// </summary>
        public static async Task<decimal> GetTripRowScheduledToSend(int tripRowId, int deliveryId, decimal quantity, ErpDatabaseContainer dbContext) =>
            quantity + (await dbContext.TripRowPallets.Where(x => x.TripRow.DeliveryId == deliveryId && x.TripRowId != tripRowId && !x.IsDeleted && !x.TripRow.IsDeleted)
                .Select(x => (decimal?)x.Quantity).SumAsync() ?? 0);

        public static decimal GetTripRowScheduledToSendSync(int tripRowId, int deliveryId, decimal quantity, ErpDatabaseContainer dbContext) =>
            quantity + (dbContext.TripRowPallets.Where(x => x.TripRow.DeliveryId == deliveryId && x.TripRowId != tripRowId && !x.IsDeleted && !x.TripRow.IsDeleted)
                .Select(x => (decimal?)x.Quantity).Sum() ?? 0);

        /// <summary>
        /// The quantity sent on a delivery is outside the row's tolerance around what the
        /// delivery ships; short of it only counts when the sending settles the delivery.
        /// </summary>
        public static async Task<bool> HasDeliveryToleranceWarning(int deliveryId, decimal sent, ErpDatabaseContainer dbContext, bool saldare)
        {
            var delivery = await dbContext.Deliveries.Include(x => x.SalesOrderRow).FirstOrDefaultAsync(x => x.Id == deliveryId);
            return delivery != null && !IsWithin(delivery.SalesOrderRow, sent, delivery.ShippingQuantity, saldare);
        }

        public static async Task<ToleranceHelperItem> GetDeliveryToleranceWarning(int deliveryId, decimal sent, ErpDatabaseContainer dbContext)
        {
            var delivery = await dbContext.Deliveries.Include(x => x.SalesOrderRow).FirstAsync(x => x.Id == deliveryId);
            return Warning(delivery.SalesOrderRow, sent, delivery.ShippingQuantity);
        }

        public static bool HasTripRowToleranceWarningSync(int deliveryId, decimal scheduled, ErpDatabaseContainer dbContext)
        {
            var delivery = dbContext.Deliveries.Include(x => x.SalesOrderRow).FirstOrDefault(x => x.Id == deliveryId);
            return delivery != null && !IsWithin(delivery.SalesOrderRow, scheduled, delivery.ShippingQuantity, true);
        }

        public static ToleranceHelperItem GetTripRowToleranceWarningSync(int deliveryId, decimal scheduled, ErpDatabaseContainer dbContext)
        {
            var delivery = dbContext.Deliveries.Include(x => x.SalesOrderRow).First(x => x.Id == deliveryId);
            return Warning(delivery.SalesOrderRow, scheduled, delivery.ShippingQuantity);
        }

        /// <summary>
        /// Whether the quantity lies within the row's tolerance around the expected one (short
        /// of it always does when under quantities are not checked).
        /// </summary>
        private static bool IsWithin(SalesOrderRow salesOrderRow, decimal quantity, decimal expected, bool checkUnder) =>
            !CanCheckSalesOrderRowDeliveries(salesOrderRow)
            || (quantity < expected && !checkUnder)
            || TripPickingHelper.IsWithinTolerance(quantity, expected, salesOrderRow.UnderTolerancePercent ?? 0, salesOrderRow.OverTolerancePercent ?? 0);

        private static ToleranceHelperItem Warning(SalesOrderRow salesOrderRow, decimal quantity, decimal expected) => new ToleranceHelperItem
        {
            CurrentPercentage = expected == 0 ? 0 : Math.Round((quantity - expected) / expected * 100m, 2),
            TolerancePercentage = (quantity < expected ? salesOrderRow?.UnderTolerancePercent : salesOrderRow?.OverTolerancePercent) ?? 0
        };
    }
}
