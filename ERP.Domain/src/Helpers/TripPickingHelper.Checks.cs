using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// The checks a trip's picking goes through before its outbound documents are created, and the
    /// items those documents are grouped from. Each check answers with the text to show (empty
    /// when it passes).
    /// </summary>
    public static partial class TripPickingHelper
    {
        private static string _text(string key) =>
            Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString(key) ?? key;

        private static string _rowLabel(TripRow tripRow) => $"{_text("Entities.TripRow.Label")}#{(tripRow.Sequence + 1):00}";

        /// <summary>
        /// The trip's deliveries already on a live document row: the message lists them and the
        /// rows are returned so the caller can take those deliveries off the trip.
        /// </summary>
        public static async Task<(string, List<ProductTransactionRow>)> CheckProductTransactionsReferringDeliveries(Trip trip, ErpDatabaseContainer dbContext)
        {
            var deliveryIds = trip.TripRows.Where(x => !x.IsDeleted).Select(x => x.DeliveryId).Distinct().ToList();
            var rows = await dbContext.ProductTransactionRows
                .Include(x => x.ProductTransaction)
                .Where(x => !x.IsDeleted && !x.ProductTransaction.IsDeleted && x.DeliveryId.HasValue && deliveryIds.Contains(x.DeliveryId.Value))
                .ToListAsync();
            var message = new StringBuilder();
            foreach (var row in rows)
            {
                var tripRow = trip.TripRows.First(x => !x.IsDeleted && x.DeliveryId == row.DeliveryId);
                message.AppendLine($"{_rowLabel(tripRow)}: {row.ProductTransaction.DocumentNumber}.{row.RowNumber:00}");
            }
            return (message.ToString(), rows);
        }

        /// <summary>
        /// A third-party row (goods shipped on another's behalf) must name a delivery whose product
        /// is of a third-party category, and a row of a third-party category product must be marked
        /// third-party; the rows that break this are listed.
        /// </summary>
        public static async Task<string> CheckThirdPartyDeliveryIds(Trip trip, ErpDatabaseContainer dbContext)
        {
            var message = new StringBuilder();
            foreach (var tripRow in trip.TripRows.Where(x => !x.IsDeleted).OrderBy(x => x.Sequence))
            {
                var isThirdPartyProduct = await dbContext.Deliveries
                    .Where(x => x.Id == tripRow.DeliveryId)
                    .Select(x => x.SalesOrderRow.Product.ProductCategory.IsThirdParty)
                    .FirstOrDefaultAsync();
                if (isThirdPartyProduct != tripRow.IsThirdParty)
                    message.AppendLine(_rowLabel(tripRow));
            }
            return message.ToString();
        }

        /// <summary>
        /// The pallets of a production order row picked on the trip may not hold more than the row
        /// ordered: the rows whose picked pallets exceed it are listed (such stock needs its own
        /// deposit).
        /// </summary>
        public static async Task<string> CheckPallets(Trip trip, ErpDatabaseContainer dbContext)
        {
            var message = new StringBuilder();
            var picked = trip.TripRows.Where(x => !x.IsDeleted)
                .SelectMany(x => x.TripRowPallets.Where(p => !p.IsDeleted && p.Pallet != null && p.Pallet.ProductionOrderRowId.HasValue))
                .GroupBy(x => x.Pallet.ProductionOrderRowId.Value);
            foreach (var group in picked)
            {
                var productionOrderRow = await dbContext.ProductionOrderRows.AsNoTracking().Include(x => x.Order).FirstOrDefaultAsync(x => x.Id == group.Key);
                if (productionOrderRow != null && group.Sum(x => x.Quantity) > productionOrderRow.Quantity)
                    message.AppendLine($"{productionOrderRow.Order?.DocumentNumber}.{productionOrderRow.RowNumber + 1:00}: {group.Sum(x => x.Quantity):N0} > {productionOrderRow.Quantity:N0}");
            }
            return message.ToString();
        }

        /// <summary>
        /// With the setting Trips.BlockShippingIfVehicleTypeIsDifferentFromDestination, one message
        /// per destination asking for a vehicle type other than the carrier's.
        /// </summary>
        public static Task<List<string>> CheckBlockShippingIfVehicleTypeIsDifferentFromDestinationOrCustomer(Trip trip)
        {
            if (!AppSettings.GetValue<bool>("Trips.BlockShippingIfVehicleTypeIsDifferentFromDestination"))
                return Task.FromResult(new List<string>());
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var destinationIds = trip.TripRows.Where(x => !x.IsDeleted && x.DestinationId.HasValue).Select(x => x.DestinationId.Value).ToList();
                var destinations = dbContext.Destinations.AsNoTracking().Include(x => x.City).Where(x => destinationIds.Contains(x.Id)).ToList();
                var rows = destinations.Select(x => new TripRow { Destination = x }).ToList();
                return Task.FromResult(TripsHelper.CarrierVehicleTypeCheckErrors(dbContext, rows, trip.CarrierId));
            }
        }

        /// <summary>
        /// Every live row must carry at least one pallet; the rows without are listed.
        /// </summary>
        public static Task<string> CheckTripRowsPallets(Trip trip) =>
            Task.FromResult(_emptyRows(trip.TripRows));

        /// <summary>
        /// The live rows whose pallets are all removed (or that have none), listed.
        /// </summary>
        public static Task<string> CheckForEmptyRows(ErpDatabaseContainer dbContext, ObservableCollection<TripRow> tripRows) =>
            Task.FromResult(_emptyRows(tripRows));

        private static string _emptyRows(IEnumerable<TripRow> tripRows)
        {
            var message = new StringBuilder();
            foreach (var tripRow in tripRows.Where(x => !x.IsDeleted && !x.TripRowPallets.Any(p => !p.IsDeleted)).OrderBy(x => x.Sequence))
                message.AppendLine(_rowLabel(tripRow));
            return message.ToString();
        }

        /// <summary>
        /// Pallets picked for less than they hold leave a part behind: each is listed with the
        /// picked and the held quantity.
        /// </summary>
        public static Task<string> CheckForWholePallets(ErpDatabaseContainer dbContext, ObservableCollection<TripRow> tripRows)
        {
            var message = new StringBuilder();
            foreach (var tripRow in tripRows.Where(x => !x.IsDeleted).OrderBy(x => x.Sequence))
            {
                foreach (var tripRowPallet in tripRow.TripRowPallets.Where(x => !x.IsDeleted && x.Pallet != null && x.Quantity < x.Pallet.Quantity))
                    message.AppendLine($"{_rowLabel(tripRow)} {tripRowPallet.Pallet.Sscc}: {tripRowPallet.Quantity:N0} / {tripRowPallet.Pallet.Quantity:N0}");
            }
            return Task.FromResult(message.ToString());
        }

        /// <summary>
        /// The picked quantity of each row against what its delivery asks, within the sales order
        /// row's tolerance (under and over percentages): the rows outside it are listed.
        /// </summary>
        public static async Task<string> HandleTolerances(ErpDatabaseContainer dbContext, List<TripRow> tripRows)
        {
            var message = new StringBuilder();
            foreach (var tripRow in tripRows.OrderBy(x => x.Sequence))
            {
                var delivery = await dbContext.Deliveries.AsNoTracking().Include(x => x.SalesOrderRow).FirstOrDefaultAsync(x => x.Id == tripRow.DeliveryId);
                if (delivery == null || delivery.ShippingQuantity <= 0)
                    continue;
                decimal picked = tripRow.TripRowPallets.Where(x => !x.IsDeleted).Sum(x => x.Quantity);
                decimal under = delivery.SalesOrderRow?.UnderTolerancePercent ?? 0;
                decimal over = delivery.SalesOrderRow?.OverTolerancePercent ?? 0;
                if (!IsWithinTolerance(picked, delivery.ShippingQuantity, under, over))
                    message.AppendLine($"{_rowLabel(tripRow)}: {picked:N0} / {delivery.ShippingQuantity:N0} (-{under:N2}% +{over:N2}%)");
            }
            return message.ToString();
        }

        /// <summary>
        /// Whether a quantity lies within the percentages under and over the expected one.
        /// </summary>
        public static bool IsWithinTolerance(decimal quantity, decimal expected, decimal underPercent, decimal overPercent) =>
            quantity >= expected * (1 - underPercent / 100m) && quantity <= expected * (1 + overPercent / 100m);

        /// <summary>
        /// The components of a multi-BOM order go together in the kit's proportions: per order, the
        /// picked quantity of each component divided by its ratio must be the same; the orders
        /// where it is not are listed with their components.
        /// </summary>
        public static async Task<List<string>> ValidateMultiBomComponents(List<TripRow> tripRows, ErpDatabaseContainer dbContext)
        {
            var messages = new List<string>();
            var picked = new List<(Order order, int? productId, decimal quantity)>();
            foreach (var tripRow in tripRows)
            {
                var salesOrderRow = await dbContext.Deliveries.Where(x => x.Id == tripRow.DeliveryId).Select(x => x.SalesOrderRow).Include(x => x.Order).FirstOrDefaultAsync();
                if (salesOrderRow?.Order?.MultiBomId == null)
                    continue;
                picked.Add((salesOrderRow.Order, salesOrderRow.ProductId, tripRow.TripRowPallets.Where(x => !x.IsDeleted).Sum(x => x.Quantity)));
            }
            foreach (var order in picked.GroupBy(x => x.order.Id))
            {
                int multiBomId = order.First().order.MultiBomId.Value;
                var ratios = await dbContext.MultiBomComponents.Where(x => x.MultiBomId == multiBomId && !x.IsDeleted && x.ProductId.HasValue)
                    .ToDictionaryAsync(x => x.ProductId.Value, x => x.Ratio);
                var kits = order.Where(x => x.productId.HasValue && ratios.ContainsKey(x.productId.Value) && ratios[x.productId.Value] != 0)
                    .Select(x => x.quantity / ratios[x.productId.Value])
                    .Distinct()
                    .ToList();
                if (kits.Count > 1)
                    messages.Add($"{order.First().order.DocumentNumber}: {string.Join(" / ", order.Select(x => x.quantity.ToString("N0")))}");
            }
            return messages;
        }

        /// <summary>
        /// One item per live row with pallets: the document it goes on (its delivery's transaction
        /// type, else the customer's default), the deposit it leaves, and who receives it with the
        /// terms of the sale (the customer of the order and its destination, a supplier's plant, or
        /// a holder deposit).
        /// </summary>
        public static async Task<List<TripPickingCreateProductTransactionsItem>> BuildTripPickingCreateProductTransactionsItem(ErpDatabaseContainer dbContext, ObservableCollection<TripRow> tripRows)
        {
            var items = new List<TripPickingCreateProductTransactionsItem>();
            foreach (var tripRow in tripRows.Where(x => !x.IsDeleted && x.TripRowPallets.Any(p => !p.IsDeleted)).OrderBy(x => x.Sequence))
            {
                var delivery = await dbContext.Deliveries.Include(x => x.SalesOrderRow.Order).FirstOrDefaultAsync(x => x.Id == tripRow.DeliveryId);
                var order = delivery?.SalesOrderRow?.Order;
                var item = new TripPickingCreateProductTransactionsItem
                {
                    TripRowId = tripRow.Id,
                    DepositId = tripRow.DepositId,
                    SeriesId = order?.SeriesId,
                    TransactionTypeId = delivery?.TransactionTypeId,
                    TransportTypeId = tripRow.TransportTypeId
                };
                if (!tripRow.HolderDepositId.IsNullOrZero())
                {
                    item.IsHolderIsDeposit = true;
                    item.HolderId = tripRow.HolderDepositId;
                }
                else if (!tripRow.PlantId.IsNullOrZero())
                {
                    item.IsHolderIsSupplier = true;
                    item.HolderId = await dbContext.SuppliersPlants.Where(x => x.PlantId == tripRow.PlantId && !x.IsDeleted).Select(x => x.SupplierId).FirstOrDefaultAsync();
                    item.PlantId = tripRow.PlantId;
                }
                else if (order?.CustomerId != null)
                {
                    var customer = await dbContext.Customers.AsNoTracking().FirstAsync(x => x.Id == order.CustomerId);
                    item.IsHolderIsCustomer = true;
                    item.HolderId = customer.Id;
                    item.DestinationId = tripRow.DestinationId ?? delivery.DestinationId;
                    item.TransactionTypeId = item.TransactionTypeId ?? customer.DefaultTransactionTypeId;
                    item.PaymentMethodId = customer.PaymentMethodId;
                    item.DeadlineId = customer.DeadlineId;
                    item.TransportTypeId = item.TransportTypeId ?? customer.TransportTypeId;
                    item.CarriageTypeId = customer.CarriageTypeId;
                    item.CurrencyId = customer.CurrencyId;
                    item.SalesAgentId = delivery.SalesAgentId ?? customer.SalesAgentId;
                    item.SalesAgent2Id = delivery.SalesAgent2Id ?? customer.SalesAgent2Id;
                    item.Discount1 = customer.Discount1;
                    item.Discount2 = customer.Discount2;
                }
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// The customers the documents go to that are blocked, listed by code and name.
        /// </summary>
        public static async Task<string> TriggeredBlockedCustomersCheck(ErpDatabaseContainer dbContext, List<TripPickingCreateProductTransactionsItem> items)
        {
            var customerIds = items.Where(x => x.IsHolderIsCustomer && x.HolderId.HasValue).Select(x => x.HolderId.Value).Distinct().ToList();
            var blocked = await dbContext.Customers.AsNoTracking()
                .Where(x => customerIds.Contains(x.Id) && x.BlockId != null && x.BlockId != 0)
                .Select(x => new { x.Code, x.Name1 })
                .ToListAsync();
            return string.Join(Environment.NewLine, blocked.Select(x => $"{x.Code} - {x.Name1}"));
        }

        /// <summary>
        /// The items grouped into documents: one document per transaction type, deposit, receiver,
        /// destination or plant, and sale terms.
        /// </summary>
        public static Task<IEnumerable<IGrouping<dynamic, TripPickingCreateProductTransactionsItem>>> GetGroupedItems(List<TripPickingCreateProductTransactionsItem> items)
        {
            IEnumerable<IGrouping<dynamic, TripPickingCreateProductTransactionsItem>> groups = items
                .GroupBy(x => (dynamic)new
                {
                    x.TransactionTypeId,
                    x.DepositId,
                    x.HolderId,
                    x.DestinationId,
                    x.PlantId,
                    x.PaymentMethodId,
                    x.DeadlineId,
                    x.TransportTypeId,
                    x.CarriageTypeId,
                    x.CurrencyId,
                    x.SalesAgentId,
                    x.SalesAgent2Id,
                    x.Discount1,
                    x.Discount2
                })
                .ToList();
            return Task.FromResult(groups);
        }
    }
}
