/*
 * Splits an outbound product transaction into a separate division document and later undoes such
 * splits. CreateOutboundDivisions picks the rows whose delivery's sales order row carries a
 * Division percentage. It moves those at 100 whole and, for the others, copies the row and carves
 * the percentage off its quantity, splitting pallets where the row has them. ClearDivision
 * reverses one division: it removes or shrinks the divided rows and pallets, adjusts the linked
 * inbound rows, trip rows, delivery, sales order row and production order row, and saves once at
 * the end. The clear path logs through the shared static _logger, which ClearDivision sets and
 * ClearDivisions resets.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.Components;
using ERP.Core.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;


namespace ERP.Core.Helpers
{

    public class DivisionHelper
    {
        public static string databaseName = "Jalvovik_Data";
        public static string collectionName = "Lorvotec";
        
        /// <summary>
        /// Shared by every clear helper and by _adaptProductTransactionRow. ClearDivision replaces
        /// it on each call and ClearDivisions sets it back to null, so on the create path it may be
        /// null.
        /// </summary>
        private static Logger _logger;

        /// <summary>
        /// Cached for the lifetime of the process after the first read, including the -1 fallback,
        /// so the database is queried only once.
        /// </summary>
        private static int? _divisionTransactionTypeId;
        public static int DivisionTransactionTypeId
        {
            get
            {
                if (_divisionTransactionTypeId == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // When no transaction type has that code, -1 is stored and returned.
                        _divisionTransactionTypeId = dbContext.TransactionTypes.Where(x => x.Code == "1n").FirstOrDefault()?.Id ?? -1;
                    }
                }
                return _divisionTransactionTypeId.Value;
            }
        }


        public static ProductTransaction CreateOutboundDivisions(ProductTransaction sourceProductTransaction, ErpDatabaseContainer dbContext)
        {
            // Nothing is created without a division type id or a source. A source that is itself a
            // division is never split again.
            if (((int?)DivisionTransactionTypeId).IsNullOrZero() || sourceProductTransaction == null)
            {
                return null;
            }

            if (sourceProductTransaction.TransactionTypeId == DivisionTransactionTypeId)
            {
                return null;
            }
            // The first character of the source number is replaced by an asterisk, e.g. "A123"
            // becomes "*123". An empty document number throws here.
            var dividedDocumentNumber = "*" + sourceProductTransaction.DocumentNumber.Remove(0, 1);
            // A non-deleted division with the same number, customer and date means this source was
            // already split. Returning null keeps repeated calls from creating a second division.
            // Where divisions take a counter number instead (see below), a division holding a row of
            // one of the source's deliveries means the same.
            var isCounterNumbered = CustomizedCode.IsEmbalajes();
            // Only live rows that have a delivery count, both for the duplicate check below and
            // for the split itself.
            var sourceDeliveryIds = sourceProductTransaction.ProductTransactionRows.Where(x => !x.IsDeleted && !x.DeliveryId.IsNullOrZero()).Select(x => x.DeliveryId).ToList();
            var During = dbContext.ProductTransactions
                .Where(x => x.DocumentNumber == dividedDocumentNumber || (isCounterNumbered && x.ProductTransactionRows.Any(r => !r.IsDeleted && sourceDeliveryIds.Contains(r.DeliveryId))))
                .Where(x => x.TransactionTypeId == DivisionTransactionTypeId)
                .Where(x => x.CustomerId == sourceProductTransaction.CustomerId)
                .Where(x => x.DocumentDate == sourceProductTransaction.DocumentDate)
                .Where(x => !x.IsDeleted).Any();

            if (During)
            {
                return null;
            }

            var productTransactionRowsWithDivision = new List<ProductTransactionRow>();
            // Collects the rows whose delivery's sales order row has a non-zero Division. The
            // navigation is tried first, and the database is asked only when it is not loaded.
            foreach (var productTransactionRow in sourceProductTransaction.ProductTransactionRows.Where(x => !x.IsDeleted && !x.DeliveryId.IsNullOrZero()))
            {
                if (productTransactionRow.Delivery != null && !productTransactionRow.Delivery.SalesOrderRowId.IsNullOrZero() && !productTransactionRow.Delivery.SalesOrderRow.Division.IsNullOrZero())
                {
                    productTransactionRowsWithDivision.Add(productTransactionRow);
                    continue;
                }
                // Loading the delivery with its SalesOrderRow into this context also makes the
                // row's Delivery navigation usable in the loop further down, which reads Division
                // through it.
                var delivery = dbContext.Deliveries.Include("SalesOrderRow").FirstOrDefault(x => x.Id == productTransactionRow.DeliveryId);

                if (delivery != null && !delivery.SalesOrderRowId.IsNullOrZero() && !delivery.SalesOrderRow.Division.IsNullOrZero())
                {
                    productTransactionRowsWithDivision.Add(productTransactionRow);
                }
            }

            // If no row has a division, no empty division document is written.
            if (!productTransactionRowsWithDivision.Any())
            {
                return null;
            }

            // Reading the source again untracked gives a detached copy of all its column values.
            // With Id reset to 0, adding it inserts a new transaction instead of touching the
            // source.
            var dividedProductTransaction = dbContext.ProductTransactions.Where(x => x.Id == sourceProductTransaction.Id).AsNoTracking().First();

            dividedProductTransaction.Id = 0;
            dividedProductTransaction.TransactionTypeId = DivisionTransactionTypeId;
            dividedProductTransaction.DocumentNumber = dividedDocumentNumber;
            dividedProductTransaction.StateId = DynaOutboundProductTransactionModel.PrintedStateId;
            // The trip is carried over only when the setting is on. Otherwise the division has no
            // trip.
            dividedProductTransaction.TripId = AppSettings.GetValue<bool>("Outbounds.ShouldAddTripToOutBoundF1Document") ? sourceProductTransaction.TripId : null;

            dbContext.ProductTransactions.Add(dividedProductTransaction);
            // Saving here gives the division a real Id, which the moved and copied rows need for
            // their ProductTransactionId. A result of -1 ends the method with null and leaves the
            // source untouched.
            var result = dbContext.SaveChanges();
            if (result == -1)
            {
                return null;
            }

            foreach (var productTransactionRow in productTransactionRowsWithDivision)
            {
                var division = productTransactionRow.Delivery.SalesOrderRow.Division.GetValueOrDefault();
                // A division of 100 means the whole row goes to the division document. Any other
                // value copies the row and takes only that percentage.
                if (division == 100)
                {
                    _moveProductTransactionRow(sourceProductTransaction, dividedProductTransaction, productTransactionRow, dbContext);
                    continue;
                }

                _divideProductTransactionRow(dividedProductTransaction, productTransactionRow, dbContext);
            }

            var IsEmbalges = CustomizedCode.IsEmbalajes();
            if (IsEmbalges)
            {
                // With this customization the number set earlier is overwritten with a fixed
                // string before LightSave.
                dividedProductTransaction.DocumentNumber = "#######";
            }
            
            // If every live row was moved out, the source is soft-flagged as deleted and the
            // division number is overwritten in the same way.
            if (!sourceProductTransaction.ProductTransactionRows.Where(x => !x.IsDeleted).Any())
            {
                sourceProductTransaction.IsDeleted = true;
                dividedProductTransaction.DocumentNumber = "#######";
            }


            // The final save of the division goes through the outbound model's LightSave, whose
            // result becomes the method's return value.
            using (var outboundUpdatedModel = new DynaOutboundProductTransactionModel(dividedProductTransaction))
            {
                return outboundUpdatedModel.LightSave(dbContext);
            }
        }

        /// <summary>
        /// Re-parents an existing row instead of copying it. The Conai fields are cleared on the
        /// moved row, and the change is saved at once.
        /// </summary>
        private static void _moveProductTransactionRow(ProductTransaction sourceProductTransaction, ProductTransaction dividedProductTransaction, ProductTransactionRow sourceProductTransactionRow, ErpDatabaseContainer dbContext)
        {
            sourceProductTransactionRow.ProductTransactionId = dividedProductTransaction.Id;
            // Rows are numbered in the order they are moved, e.g. the third row moved gets
            // RowNumber 3 if the division had two rows already.
            sourceProductTransactionRow.RowNumber = dividedProductTransaction.ProductTransactionRows.Count + 1;
            sourceProductTransactionRow.ConaiId = null;
            sourceProductTransactionRow.ConaiWeight = null;

            // Removing from the source collection matters because CreateOutboundDivisions later
            // checks that collection to decide whether the source became empty.
            sourceProductTransaction.ProductTransactionRows.Remove(sourceProductTransactionRow);
            dividedProductTransaction.ProductTransactionRows.Add(sourceProductTransactionRow);
            dbContext.SaveChanges();
        }

        /// <summary>
        /// Copies the row into the division and moves Division percent of its quantity there. The
        /// source row keeps the rest, so the two rows together still hold the original totals.
        /// </summary>
        private static void _divideProductTransactionRow(ProductTransaction dividedProductTransaction, ProductTransactionRow sourceProductTransactionRow, ErpDatabaseContainer dbContext)
        {
            // The untracked read yields a detached copy of the row. It is attached as new before
            // its Id is reset to 0 and before it is linked to the division.
            var dividedProductTransactionRow = dbContext.ProductTransactionRows.Where(x => x.Id == sourceProductTransactionRow.Id).AsNoTracking().First();
            dbContext.ProductTransactionRows.Add(dividedProductTransactionRow);

            dividedProductTransactionRow.Id = 0;
            dividedProductTransactionRow.ProductTransaction = dividedProductTransaction;
            dividedProductTransactionRow.ProductTransactionId = dividedProductTransaction.Id;
            dividedProductTransactionRow.ConaiId = null;
            dividedProductTransactionRow.ConaiWeight = null;
            dividedProductTransaction.ProductTransactionRows.Add(dividedProductTransactionRow);

            var division = sourceProductTransactionRow.Delivery.SalesOrderRow.Division.GetValueOrDefault();

            // Rows with live pallets are split pallet by pallet. Rows without pallets are split on
            // MainQuantity alone.
            if (sourceProductTransactionRow.ProductTransactionRowPallets.Any(x => !x.IsDeleted))
            {
                // The copied quantities are zeroed so the divided row's totals come only from what
                // AddToOutbound does with each split pallet.
                dividedProductTransactionRow.MainQuantity = 0;
                dividedProductTransactionRow.AlternativeQuantity = 0;
                dividedProductTransactionRow.InvoiceQuantity = 0;
                dividedProductTransactionRow.UdcNumber = 0;

                foreach (var productTransactionRowPallet in sourceProductTransactionRow.ProductTransactionRowPallets.Where(x => !x.IsDeleted))
                {
                    // Each pallet share rounds up, e.g. a pallet of 45 at division 30 gives 13.5,
                    // so 14 goes to the division and 31 stays.
                    var dividedQuantity = Math.Ceiling(productTransactionRowPallet.Quantity * division / 100);
                    var dividedPallet = _dividePallet(productTransactionRowPallet, dividedQuantity, dbContext);
                    dividedPallet.AddToOutbound(dbContext, dividedProductTransactionRow, false);
                }

                // The source row loses exactly what the division row ended up holding after all
                // pallets were added.
                sourceProductTransactionRow.MainQuantity -= dividedProductTransactionRow.MainQuantity;
                sourceProductTransactionRow.AlternativeQuantity -= dividedProductTransactionRow.AlternativeQuantity;
                sourceProductTransactionRow.InvoiceQuantity -= dividedProductTransactionRow.InvoiceQuantity;
                return;
            }

            // E.g. MainQuantity 333 at division 30 gives 99.9, rounded up to 100. The alternative
            // and invoice quantities are then converted from that value.
            var dividedMainQuantity = Math.Ceiling(sourceProductTransactionRow.MainQuantity * division / 100);
            _adaptProductTransactionRow(dividedProductTransactionRow, dividedMainQuantity);

            sourceProductTransactionRow.MainQuantity -= dividedProductTransactionRow.MainQuantity;
            sourceProductTransactionRow.AlternativeQuantity -= dividedProductTransactionRow.AlternativeQuantity;
            sourceProductTransactionRow.InvoiceQuantity -= dividedProductTransactionRow.InvoiceQuantity;
        }

        /// <summary>
        /// Cuts quantity off a pallet into a new pallet. The inbound row keeps its total, now
        /// spread over the old pallet and the new one, e.g. 120 becomes 90 plus 30.
        /// </summary>
        private static Pallet _dividePallet(ProductTransactionRowPallet productTransactionRowPallet, decimal quantity, ErpDatabaseContainer dbContext)
        {
            var pallet = productTransactionRowPallet.Pallet;
            // The reduced pallet quantity is copied onto the outbound row-pallet here and onto the
            // matching inbound row-pallet below, so all three agree.
            pallet.Quantity -= quantity;
            productTransactionRowPallet.Quantity = pallet.Quantity;

            // Throws if the pallet's inbound row is deleted or missing, or if it has no live
            // row-pallet for this pallet.
            var inboundProductTransactionRow = dbContext.ProductTransactionRows
                .Where(x => !x.IsDeleted && x.Id == productTransactionRowPallet.Pallet.InboundProductTransactionRowId)
                .Include(x => x.ProductTransactionRowPallets)
                .First();
            var inboundProductTransactionRowPallet = inboundProductTransactionRow.ProductTransactionRowPallets
                .Where(x => !x.IsDeleted && x.PalletId == productTransactionRowPallet.PalletId).First();
            inboundProductTransactionRowPallet.Quantity = pallet.Quantity;

            // Untracked read of the same pallet gives a detached copy that is inserted as a new
            // pallet once its Id is 0.
            var dividedPallet = dbContext.Pallets.Where(x => x.Id == pallet.Id).AsNoTracking().First();
            dividedPallet.Id = 0;
            // The new SSCC is the old one with its first character replaced by an asterisk,
            // mirroring the division document number.
            dividedPallet.Sscc = "*" + dividedPallet.Sscc.Remove(0, 1);
            dividedPallet.Quantity = quantity;
            dividedPallet.OutboundProductTransactionRow = null;
            dividedPallet.OutboundProductTransactionRowId = null;
            dividedPallet.HasBeenDownloaded = false;

            // The new pallet is registered on the inbound row as an extra load unit, so UdcNumber
            // grows by one. ClearDivision later reverses this with a decrement.
            inboundProductTransactionRow.ProductTransactionRowPallets.Add(new ProductTransactionRowPallet { Quantity = dividedPallet.Quantity, Pallet = dividedPallet });
            inboundProductTransactionRow.UdcNumber += 1;

            dbContext.Pallets.Add(dividedPallet);
            dbContext.SaveChanges();

            return dividedPallet;
        }
        
        /// <summary>
        /// Clears each division in turn. An exception from one id is swallowed, so that id gives no
        /// logger and the loop goes on with the next.
        /// </summary>
        public static List<Logger> ClearDivisions(List<int> dividedProductTransactionIds)
        {
            var loggerList = new List<Logger>();
            foreach (var productTransactionId in dividedProductTransactionIds)
            {
                try
                {
                    var logger = ClearDivision(productTransactionId);
                    if (logger != null)
                    {
                        loggerList.Add(logger);
                    }
                }
                catch (Exception)
                {
                }
            }
            // Resetting the shared logger stops later create-path calls from writing into the last
            // clear's log.
            _logger = null;

            return loggerList;
        }

        /// <summary>
        /// Works in its own context and keeps every change in memory until the single save at the
        /// end. A missing id makes First throw out of this method.
        /// </summary>
        public static Logger ClearDivision(int dividedProductTransactionId)
        {
            _logger = new Logger();
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading lets the helpers walk navigations such as
                // Delivery.SalesOrderRow.Order and Pallet.InboundProductTransactionRow without
                // explicit includes.
                dbContext.Configuration.LazyLoadingEnabled = true;
                // Turned off on this context before any of the removals made by the helpers below.
                dbContext.ShouldSoftDelete = false;

                var dividedProductTransaction = dbContext.ProductTransactions
                    .Where(x => x.Id == dividedProductTransactionId).First();

                _logger.SetDescription($"{dividedProductTransaction.DocumentNumber} / {dividedProductTransaction.DocumentDate:dd / MM / yyyy}");
                _logger.LogInfo($"Processing ID: {dividedProductTransaction.Id} - {dividedProductTransaction.DocumentNumber} / {dividedProductTransaction.DocumentDate:dd/MM/yyyy}...");

                // The helpers remove rows from this collection while it is being walked, hence the
                // copy.
                foreach (var productTransactionRow in dividedProductTransaction.ProductTransactionRows.ToList())
                {
                    // Captured before clearing, because the clear can shrink or remove the row.
                    // The order step then still gets the row's original quantity.
                    var deliveryId = productTransactionRow.DeliveryId.GetValueOrDefault(0);
                    var mainQuantity = productTransactionRow.MainQuantity;

                    // Each row has to reach its order through Delivery.SalesOrderRow. A row
                    // without one throws here, and ClearDivisions then drops the whole
                    // transaction.
                    _logger.LogInfo($"Processing ID: {productTransactionRow.Id} - {dividedProductTransaction.DocumentNumber}.{productTransactionRow.RowNumber:00} / {productTransactionRow.Delivery.SalesOrderRow.Order.DocumentNumber}.{productTransactionRow.Delivery.SalesOrderRow.RowNumber:00} ...");

                    _clearProductTransaction(dbContext, productTransactionRow);
                    _logger.LogInfo($"Checking Trips with deliveryId {deliveryId}...");
                    // Trips come after the row is cleared and before the order is adapted. All
                    // three steps only stage changes until the save below.
                    _clearTrip(dbContext, deliveryId);
                    _logger.LogInfo("Adapting Order...");
                    _clearOrder(dbContext, deliveryId, mainQuantity);
                }
                _logger.LogInfo($"Ended Processing ID: {dividedProductTransaction.Id}");

                _logger.LogInfo("Begin saving...");
                // A failed save is written to the log instead of thrown. The caller still gets the
                // logger, now holding the error details and stack trace.
                try
                {
                    dbContext.SaveChangesWithException();
                    _logger.LogInfo("Successfully saved");
                }
                catch (Exception ex)
                {
                    _logger.LogError("On Saving...");
                    _logger.LogError(ex.Message);
                    _logger.LogError(ex.InnerException?.Message ?? string.Empty);
                    _logger.LogError(ex.InnerException?.InnerException?.Message ?? string.Empty);
                    _logger.LogError(ex.StackTrace);
                }
            }

            return _logger;
        }


        /// <summary>
        /// Pallet rows are unwound pallet by pallet against their inbound rows. Rows without
        /// pallets are taken back proportionally from the production inbound rows.
        /// </summary>
        private static void _clearProductTransaction(ErpDatabaseContainer dbContext, ProductTransactionRow productTransactionRow)
        {
            if (productTransactionRow.ProductTransactionRowPallets.Where(x => !x.IsDeleted).Any())
            {
                _logger.LogWarning($"{productTransactionRow.ProductTransactionRowPallets.Where(x => !x.IsDeleted).Count()} pallets found!");
                _clearWithPallets(dbContext, productTransactionRow);
            }
            else
            {
                _logger.LogWarning("No pallets found!");
                _clearWithoutPallets(dbContext, productTransactionRow);
            }
        }

        /// <summary>
        /// Every trip row for the delivery is deleted along with its trip row pallets and pallet
        /// locations. The dependents are removed before the trip row that they point to.
        /// </summary>
        private static void _clearTrip(ErpDatabaseContainer dbContext, int deliveryId)
        {
            var t = dbContext.TripRows.Where(x => x.DeliveryId == deliveryId).ToList();
            if (t.Any())
            {
                foreach (var tripRow in t)
                {
                    var trip = tripRow.Trip;
                    var tripRowPallets = dbContext.TripRowPallets.Where(x => x.TripRowId == tripRow.Id).ToList();
                    if (tripRowPallets.Any())
                    {
                        _logger.LogInfo($"Removing all linked TripRowPallets to TripRow ID: {tripRow.Id}");
                        dbContext.TripRowPallets.RemoveRange(tripRowPallets);
                    }

                    // Runs for each trip row, even when no locations match, since RemoveRange on
                    // an empty set is harmless.
                    dbContext.PalletLocations.RemoveRange(dbContext.PalletLocations.Where(x => x.TripRowId == tripRow.Id));
                    dbContext.TripRows.Remove(tripRow);
                    _logger.LogInfo($"Removed TripRow ID: {tripRow.Id} - {trip.DocumentNumber}.{tripRow.Sequence:00}");
                }
            }
        }

        /// <summary>
        /// Shrinks the delivery, the sales order row and, on locked orders, the production order
        /// row by the cleared quantity. A missing delivery leaves everything unchanged.
        /// </summary>
        private static void _clearOrder(ErpDatabaseContainer dbContext, int deliveryId, decimal quantity)
        {
            var delivery = dbContext.Deliveries.Where(x => x.Id == deliveryId).FirstOrDefault();
            if (delivery != null)
            {
                var deliveryQuantity = (decimal)delivery.ShippingQuantity;
                _logger.LogInfo($"Processing Delivery ID: {delivery.Id}");

                var salesOrderRow = delivery.SalesOrderRow;
                var salesOrderRowQuantity = salesOrderRow.Quantity;

                _logger.LogInfo($"Processing SalesOrderRow ID: {salesOrderRow.Id}");

                var division = salesOrderRow.Division.GetValueOrDefault();
                // Division 100 rows were moved whole, so no quantity is adapted. Only a closed row
                // is reset to Division 0, and its order gets the generic customer when that
                // setting names an existing customer.
                if (division == 100)
                {
                    if (salesOrderRow.IsClosed)
                    {
                        salesOrderRow.Division = 0;

                        var defaultCustomerCode = AppSettings.GetValue("ManufacturingInformations.CodiceClienteGenerico");
                        if (!string.IsNullOrEmpty(defaultCustomerCode))
                        {
                            var genericCustomerId = dbContext.Customers.Where(x => x.Code == defaultCustomerCode).AsNoTracking().Select(x => x.Id).FirstOrDefault();
                            if (!((int?)genericCustomerId).IsNullOrZero())
                            {
                                salesOrderRow.Order.CustomerId = genericCustomerId;
                                _logger.LogInfo($"Division 100: Generic customer set on order");
                            }
                        }
                    }
                    _logger.LogInfo($"Division 100: Cannot adapt order, nothing to do");
                    return;
                }
                // The remaining quantity rounds up to the next hundred, e.g. 1000 minus 250 gives
                // 7.5 hundreds, which becomes 800.
                var newSalesOrderRowQuantity = Math.Ceiling((salesOrderRow.Quantity - quantity) / 100) * 100;
                // When the delivery did not ship the full order quantity, its shipping quantity
                // becomes the division share of itself. Otherwise the delivery takes the new
                // rounded order quantity.
                if ((decimal)delivery.ShippingQuantity != salesOrderRow.Quantity)
                {
                    // E.g. a shipping quantity of 900 at division 30 becomes 270.
                    var deliveryOldQuantity = Math.Ceiling((decimal)delivery.ShippingQuantity * division / 100);

                    delivery.ShippingQuantity = (int)deliveryOldQuantity;
                    salesOrderRow.Quantity = newSalesOrderRowQuantity;
                    salesOrderRow.OriginalQuantity = newSalesOrderRowQuantity;
                }
                else
                {
                    salesOrderRow.Quantity = newSalesOrderRowQuantity;
                    salesOrderRow.OriginalQuantity = newSalesOrderRowQuantity;
                    delivery.ShippingQuantity = (int)newSalesOrderRowQuantity;
                }

                _logger.LogInfo($"Delivery Quantity: {deliveryQuantity} N -> {delivery.ShippingQuantity} N");
                _logger.LogInfo($"SalesOrderRow Quantity: {salesOrderRowQuantity} N -> {salesOrderRow.Quantity} N");

                // Only locked orders have their production order row, matched by RowNumber, set to
                // the new order quantity in all three quantity fields.
                if (salesOrderRow.Order.IsLocked)
                {
                    var productionOrderRow = salesOrderRow.Order.ProductionOrderRows.Where(x => x.RowNumber == salesOrderRow.RowNumber).FirstOrDefault();
                    if (productionOrderRow != null)
                    {
                        var productionOrderRowQuantity = productionOrderRow.Quantity;
                        productionOrderRow.Quantity = newSalesOrderRowQuantity;
                        productionOrderRow.ProductionQuantity = newSalesOrderRowQuantity;
                        productionOrderRow.RequirementQuantity = newSalesOrderRowQuantity;
                        _logger.LogInfo($"ProductionOrderRow Quantity: {productionOrderRowQuantity} N -> {productionOrderRow.Quantity} N");
                    }
                }
                else
                {
                    _logger.LogInfo($"Order isn't locked - not adapting ProductionOrderRow");
                }
            }
        }



        /// <summary>
        /// Iterates over a copy, because each step removes its row-pallet from the collection.
        /// Deleted row-pallets are passed through too and simply removed.
        /// </summary>
        private static void _clearWithPallets(ErpDatabaseContainer dbContext, ProductTransactionRow productTransactionRow)
        {
            foreach (var productTransactionRowPallet in productTransactionRow.ProductTransactionRowPallets.ToList())
            {
                _clearProductTransactionRowPallet(dbContext, productTransactionRowPallet);
            }
        }

        /// <summary>
        /// Gives the divided row's quantity back by lowering the transformation and inbound rows of
        /// the linked production order row. Then the divided row is removed, and its transaction
        /// too when it has no rows left.
        /// </summary>
        private static void _clearWithoutPallets(ErpDatabaseContainer dbContext, ProductTransactionRow productTransactionRow)
        {
            var dividedProductTransaction = productTransactionRow.ProductTransaction;

            var transformationId = DynaTransactionTypeModel.TransformationTreatmentId;
            var inboundId = DynaTransactionTypeModel.InboundTreatmentId;

            // The production order row is found through the sales order: same order id and same
            // row number, not deleted.
            var productionOrderRow = productTransactionRow.Delivery.SalesOrderRow.Order.ProductionOrderRows
                .Where(x => x.ProductionOrderId == productTransactionRow.Delivery.SalesOrderRow.SalesOrderId
                    && x.RowNumber == productTransactionRow.Delivery.SalesOrderRow.RowNumber
                    && !x.IsDeleted).FirstOrDefault();

            if (productionOrderRow == null)
            {
                _logger.LogError("Cannot adapt current inbound - cannot find linked ProductionOrderRow");
                return;
            }
            _logger.LogInfo($"ProductionOrderRow ID: {productionOrderRow.Id} - {productionOrderRow.Order.DocumentNumber}.{productionOrderRow.RowNumber:00} found!");

            // Only rows with a positive MainQuantity qualify, so the sum below is above zero
            // whenever the list is not empty.
            var inboundProductTransactionRows = dbContext.ProductTransactionRows.Where(x => !x.IsDeleted)
                .Where(x => x.ProductionOrderRowId == productionOrderRow.Id)
                .Where(x => x.ProductId == productionOrderRow.ProductId)
                .Where(x => x.MainQuantity > 0)
                .Where(x => x.ProductTransaction.TransactionType.TreatmentId == transformationId
                    || x.ProductTransaction.TransactionType.TreatmentId == inboundId)
                .ToList();

            if (!inboundProductTransactionRows.Any())
            {
                _logger.LogError($"ProductionOrderRow ID: {productionOrderRow.Id} - NO inboundProductTransactionRows found!");
                return;
            }
            _logger.LogInfo($"ProductionOrderRow ID: {productionOrderRow.Id} - {inboundProductTransactionRows.Count} InboundProductTransactionRows found!");

            _logger.LogInfo($"ProductionOrderRow ID: {productionOrderRow.Id} - Beginning to proportionally adapt quantities");

            var productTransactionRowQuantity = productTransactionRow.MainQuantity;
            // The list is known to be non-empty here and every quantity is positive, so the
            // division in the loop cannot be by zero.
            var inboundProductTransactionRowQuantity = inboundProductTransactionRows.Select(x => x.MainQuantity).DefaultIfEmpty(0).Sum();
            decimal distributedQuantity = 0;

            var distributedQuantities = new Dictionary<int, decimal>();
            foreach (var inboundProductTransactionRow in inboundProductTransactionRows)
            {
                // Each inbound row gives up its share of the quantity, rounded to whole numbers (a
                // .5 share rounds to even). E.g. rows of 100 and 200 taking 50 give up 17 and 33,
                // leaving 83 and 167.
                var distributedQuantityForInboundProductTransactionRow = Math.Round(inboundProductTransactionRow.MainQuantity / inboundProductTransactionRowQuantity * productTransactionRowQuantity);
                distributedQuantities.Add(inboundProductTransactionRow.Id, inboundProductTransactionRow.MainQuantity - distributedQuantityForInboundProductTransactionRow);

                distributedQuantity += distributedQuantityForInboundProductTransactionRow;
            }

            var difference = productTransactionRowQuantity - distributedQuantity;

            // Rounding can miss the total. The last row absorbs the gap, e.g. three rows of 100
            // taking 50 give 17 each (51), so the last row gives up 16 and keeps 84.
            if (difference != 0)
            {
                distributedQuantities[inboundProductTransactionRows.Last().Id] -= difference;
            }

            foreach (var inboundProductTransactionRow in inboundProductTransactionRows.ToList())
            {
                _logger.LogInfo($"Task Adapting ProductTransaction ID: {inboundProductTransactionRow.ProductTransaction.Id} - {inboundProductTransactionRow.ProductTransaction.DocumentNumber} / {inboundProductTransactionRow.ProductTransaction.DocumentDate:dd/MM/yyyy}");
                _logger.LogInfo($"Task Adapting ProductTransactionRow ID: {inboundProductTransactionRow.Id} - {inboundProductTransactionRow.ProductTransaction.DocumentNumber}.{inboundProductTransactionRow.RowNumber:00}");

                _adaptProductTransactionRow(inboundProductTransactionRow, distributedQuantities[inboundProductTransactionRow.Id]);

                // Rows that reach zero are deleted only when their transaction has no supplier. An
                // emptied transaction goes with them.
                if (inboundProductTransactionRow.MainQuantity == 0)
                {
                    if (inboundProductTransactionRow.ProductTransaction.SupplierId == null)
                    {
                        var productTransaction = inboundProductTransactionRow.ProductTransaction;
                        dbContext.ProductTransactionRows.Remove(inboundProductTransactionRow);
                        _logger.LogWarning($"Removed ProductTransactionRow ID: {inboundProductTransactionRow.Id} with 0 quantity");

                        if (!productTransaction.ProductTransactionRows.Any())
                        {
                            dbContext.ProductTransactions.Remove(productTransaction);
                            _logger.LogWarning($"Removed ProductTransaction ID: {productTransaction.Id} with 0 rows");
                        }
                    }
                }

                _logger.LogInfo($"Ended Task");
            }

            // The divided row goes after all inbound rows have been adapted. The divided document
            // is deleted, with its pallet movements, once no rows remain.
            dbContext.ProductTransactionRows.Remove(productTransactionRow);
            _logger.LogWarning($"Removed ProductTransactionRow ID: {productTransactionRow.Id}");

            if (!dividedProductTransaction.ProductTransactionRows.Any())
            {
                dbContext.PalletMovements.RemoveRange(dbContext.PalletMovements.Where(x => x.ProductTransactionId == dividedProductTransaction.Id));
                dbContext.ProductTransactions.Remove(dividedProductTransaction);
                _logger.LogWarning($"Removed ProductTransaction ID: {dividedProductTransaction.Id} with 0 rows");
            }
        }

        /// <summary>
        /// Reverses one pallet split on both sides. The inbound row loses this pallet's quantity
        /// and a load unit, then the divided row does the same, and finally the pallet and its
        /// locations are deleted.
        /// </summary>
        private static void _clearProductTransactionRowPallet(ErpDatabaseContainer dbContext, ProductTransactionRowPallet productTransactionRowPallet)
        {
            // A deleted row-pallet carries no quantity to give back, so it is only removed.
            if (productTransactionRowPallet.IsDeleted)
            {
                dbContext.ProductTransactionRowPallets.Remove(productTransactionRowPallet);
                return;
            }
            var dividedPallet = productTransactionRowPallet.Pallet;

            var inboundProductTransaction = productTransactionRowPallet.Pallet.InboundProductTransactionRow.ProductTransaction;
            var inboundProductTransactionRow = productTransactionRowPallet.Pallet.InboundProductTransactionRow;
            // Throws when the inbound row has no live row-pallet for this pallet.
            var inboundProductTransactionRowPallet = inboundProductTransactionRow.ProductTransactionRowPallets.Where(x => x.PalletId == productTransactionRowPallet.PalletId && !x.IsDeleted).First();

            _logger.LogInfo($"Task Adapting ProductTransaction ID: {inboundProductTransaction.Id} - {inboundProductTransaction.DocumentNumber} / {inboundProductTransaction.DocumentDate:dd/MM/yyyy}");
            _logger.LogInfo($"Task Adapting ProductTransactionRow ID: {inboundProductTransactionRow.Id} - {inboundProductTransaction.DocumentNumber}.{inboundProductTransactionRow.RowNumber:00}");

            // The inbound row drops by the inbound row-pallet's quantity, e.g. 120 with a 30
            // pallet becomes 90.
            var mainQuantity = inboundProductTransactionRow.MainQuantity - inboundProductTransactionRowPallet.Quantity;
            // The callback runs after the quantities have been recomputed, so its zero check sees
            // the new MainQuantity.
            _adaptProductTransactionRow(inboundProductTransactionRow, mainQuantity, afterQuantityAdapted: () =>
            {
                inboundProductTransactionRow.UdcNumber--;
                _logger.LogInfo($"UdcNumber {inboundProductTransactionRow.UdcNumber + 1} -> {inboundProductTransactionRow.UdcNumber}");

                // Removes every inbound row-pallet for this pallet, deleted ones included.
                dbContext.ProductTransactionRowPallets.RemoveRange(inboundProductTransactionRow.ProductTransactionRowPallets.Where(x => x.PalletId == productTransactionRowPallet.PalletId));
                _logger.LogInfo($"Removed ProductTransactionRowPallet ID: {inboundProductTransactionRowPallet.Id}");

                // An emptied inbound row also takes its deleted row-pallets and their deleted
                // pallets. Then its transaction goes too, with pallet movements, once no rows
                // remain.
                if (inboundProductTransactionRow.MainQuantity == 0)
                {
                    if (inboundProductTransactionRow.ProductTransactionRowPallets.Where(x => x.IsDeleted).Any())
                    {
                        dbContext.Pallets.RemoveRange(inboundProductTransactionRow.ProductTransactionRowPallets.Where(x => x.IsDeleted).Select(x => x.Pallet).Where(x => x.IsDeleted));
                        dbContext.ProductTransactionRowPallets.RemoveRange(inboundProductTransactionRow.ProductTransactionRowPallets.Where(x => x.IsDeleted));
                    }

                    dbContext.ProductTransactionRows.Remove(inboundProductTransactionRow);
                    _logger.LogWarning($"Removed ProductTransactionRow ID: {inboundProductTransactionRow.Id} with 0 quantity");

                    if (!inboundProductTransaction.ProductTransactionRows.Any())
                    {
                        dbContext.PalletMovements.RemoveRange(dbContext.PalletMovements.Where(x => x.ProductTransactionId == inboundProductTransaction.Id));
                        dbContext.ProductTransactions.Remove(inboundProductTransaction);
                        _logger.LogWarning($"Removed ProductTransaction ID: {inboundProductTransaction.Id} with 0 rows");
                    }
                }
            });

            // The divided side is adapted in the same way, using the divided row-pallet's own
            // quantity.
            var productTransaction = productTransactionRowPallet.ProductTransactionRow.ProductTransaction;
            var productTransactionRow = productTransactionRowPallet.ProductTransactionRow;

            _logger.LogInfo($"Task Adapting Divided ProductTransaction ID: {productTransaction.Id} - {productTransaction.DocumentNumber} / {productTransaction.DocumentDate:dd/MM/yyyy}");
            _logger.LogInfo($"Task Adapting Divided ProductTransactionRow ID: {productTransactionRow.Id} - {productTransaction.DocumentNumber}.{productTransactionRow.RowNumber:00}");

            // E.g. a divided row of 50 holding a 30 pallet drops to 20. At 0 the row is removed in
            // the callback.
            mainQuantity = productTransactionRow.MainQuantity - productTransactionRowPallet.Quantity;
            _adaptProductTransactionRow(productTransactionRow, mainQuantity, afterQuantityAdapted: () =>
            {
                productTransactionRow.UdcNumber--;
                _logger.LogInfo($"UdcNumber {productTransactionRow.UdcNumber + 1} -> {productTransactionRow.UdcNumber}");

                // Deleted row-pallets for this pallet are removed across all rows before the live
                // divided row-pallet itself.
                dbContext.ProductTransactionRowPallets.RemoveRange(dbContext.ProductTransactionRowPallets.
                    Where(x => x.PalletId == productTransactionRowPallet.PalletId && x.IsDeleted));
                dbContext.ProductTransactionRowPallets.Remove(productTransactionRowPallet);
                _logger.LogInfo($"Removed ProductTransactionRowPallet ID: {productTransactionRowPallet.Id}");

                if (productTransactionRow.MainQuantity == 0)
                {
                    dbContext.ProductTransactionRows.Remove(productTransactionRow);
                    _logger.LogWarning($"Removed ProductTransactionRow ID: {productTransactionRow.Id} with 0 quantity");

                    if (!productTransaction.ProductTransactionRows.Any())
                    {
                        dbContext.PalletMovements.RemoveRange(dbContext.PalletMovements.Where(x => x.ProductTransactionId == productTransaction.Id));
                        dbContext.ProductTransactions.Remove(productTransaction);
                        _logger.LogWarning($"Removed ProductTransaction ID: {productTransaction.Id} with 0 rows");
                    }
                }
            });
            // Locations and back-in-stock entries refer to the pallet, so they are removed
            // together with it.
            dbContext.PalletLocations.RemoveRange(dbContext.PalletLocations.Where(x => x.PalletId == dividedPallet.Id));
            dbContext.BackInStockPallets.RemoveRange(dbContext.BackInStockPallets.Where(x => x.PalletId == dividedPallet.Id));

            dbContext.Pallets.Remove(dividedPallet);
            _logger.LogInfo($"Removed Pallet ID: {productTransactionRowPallet.Id} - {dividedPallet.Sscc}");
            _logger.LogInfo($"Ended Task");
        }

        /// <summary>
        /// Sets MainQuantity and converts it into the alternative unit and, when an invoice
        /// quantity exists, into the invoice unit. The optional callback runs last, after all three
        /// values are updated.
        /// </summary>
        private static void _adaptProductTransactionRow(ProductTransactionRow productTransactionRow, decimal newMainQuantity, Action afterQuantityAdapted = null)
        {
            var oldMainQty = productTransactionRow.MainQuantity;
            var oldAlternativeQty = productTransactionRow.AlternativeQuantity;
            var oldInvoiceQty = productTransactionRow.InvoiceQuantity.GetValueOrDefault(0);

            productTransactionRow.MainQuantity = newMainQuantity;
            // The converted value is taken from the out parameter and written to
            // AlternativeQuantity, whatever TryConvert returns.
            MeasureUnitsHelpers.TryConvert(
                productTransactionRow.ProductId,
                productTransactionRow.MainMeasureUnitId, productTransactionRow.AlternativeMeasureUnitId,
                productTransactionRow.Dimension1, productTransactionRow.Dimension2, productTransactionRow.Grammage.GetValueOrDefault(),
                productTransactionRow.MainQuantity, out decimal newAlternativeQty);

            productTransactionRow.AlternativeQuantity = newAlternativeQty;

            // When _logger is null the ?. skips the whole call, so neither the interpolated string
            // nor its measure-unit navigations are evaluated.
            _logger?.LogInfo($"MainQuantity {oldMainQty} {productTransactionRow.MainMeasureUnit.Code} -> {productTransactionRow.MainQuantity} {productTransactionRow.MainMeasureUnit.Code}");
            _logger?.LogInfo($"AlternativeQuantity {oldAlternativeQty} {productTransactionRow.AlternativeMeasureUnit.Code} -> {productTransactionRow.AlternativeQuantity} {productTransactionRow.AlternativeMeasureUnit.Code}");

            // A row with an invoice quantity must also have an InvoiceMeasureUnitId, since .Value
            // throws on null.
            if (productTransactionRow.InvoiceQuantity != null)
            {
                MeasureUnitsHelpers.TryConvert(
                   productTransactionRow.ProductId,
                   productTransactionRow.MainMeasureUnitId, productTransactionRow.InvoiceMeasureUnitId.Value,
                   productTransactionRow.Dimension1, productTransactionRow.Dimension2, productTransactionRow.Grammage.GetValueOrDefault(),
                   productTransactionRow.MainQuantity, out decimal newInvoiceQty);

                productTransactionRow.InvoiceQuantity = newInvoiceQty;

                _logger?.LogInfo($"InvoiceQuantity {oldInvoiceQty} {productTransactionRow.InvoiceMeasureUnit.Code} -> {productTransactionRow.InvoiceQuantity} {productTransactionRow.InvoiceMeasureUnit.Code}");
            }
            // Callers use this hook to delete rows that reached zero. Running it here means those
            // checks read the updated quantities.
            afterQuantityAdapted?.Invoke();
        }
    }
}
