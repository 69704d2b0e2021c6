/*
 * Builds MelsaNex object models for order rows. Decode maps back only the document number and
 * date. Encode opens its own database context and gathers related data: the sales order row's
 * non-deleted deliveries, the trips containing them, the top-level routing statuses of the
 * production order row, the deliveries' product transaction rows and a currency. It then combines
 * these with fields copied from the OrderRowItem. Each Encode call opens and disposes a separate
 * context, so EncodeMany repeats every query once per row and skips rows whose encoding throws.
 */
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class OrderRowMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// Only FormattedDocumentNumber and DocumentDate are restored; every other OrderRowItem
        /// property keeps its default.
        /// </summary>
        public static OrderRowItem Decode(OrderRowObjectModel orderRowObjectModel)
        {
            if(orderRowObjectModel == null)
            {
                return null;
            }

            return new OrderRowItem
            {
                FormattedDocumentNumber = orderRowObjectModel.documentNumber,
                DocumentDate = orderRowObjectModel.documentDate
            };
        }

        public static OrderRowObjectModel Encode(OrderRowItem entity)
        {
            if(entity == null)
            {
                return null;
            }

            List<Delivery> associatedDeliveries;
            SalesOrderRow salesOrderRow;
            List<TripObjectModel> trips;
            List<ProductionOrderRowRoutingStatusObjectModel> prodRoutingStatus;
            List<PlainProductTransactionRowObjectModel> productTransactionRows;
            Currency orderRowCurrency;
            // The context is built from the selected connection string, not passed in by the
            // caller, so every call opens its own connection.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // With lazy loading on, navigation properties read after the queries, such as
                // salesOrderRow.Currency and those the nested Encode calls touch, can load on
                // access, but only while this using block keeps the context alive.
                dbContext.Configuration.LazyLoadingEnabled = true;

                // The null check in the predicate means a row with no sales order row gets no
                // deliveries, instead of matching deliveries whose SalesOrderRowId is also null.
                associatedDeliveries = dbContext.Deliveries
                    .Where(x => entity.SalesOrderRowId != null
                        && x.SalesOrderRowId == entity.SalesOrderRowId
                        && !x.IsDeleted)
                    .ToList();

                // When nothing matches, salesOrderRow stays null, and the currency step below then
                // falls back to the default currency.
                salesOrderRow = dbContext.SalesOrderRows
                    .Where(x => !x.IsDeleted && x.Id == entity.SalesOrderRowId)
                    .FirstOrDefault();

                // The delivery ids are taken into a list so the trip query can test membership
                // against them; an empty list yields no trips.
                var deliveriesIds = associatedDeliveries.Select(d => d.Id).ToList();

                // A trip is included when it is not deleted and has at least one non-deleted trip
                // row pointing at one of these deliveries. ToList runs before Select so that
                // TripMelsaNexParser.Encode runs in memory.
                trips = dbContext.Trips
                    .Where(x => x.TripRows.Any(y => deliveriesIds.Contains(y.DeliveryId) && !y.IsDeleted)
                        && !x.IsDeleted)
                    .ToList()
                    .Select(x => TripMelsaNexParser.Encode(x))
                    .ToList();

                // Only root statuses, those with no father status, are kept for the row's
                // ProductionOrderRowId.
                prodRoutingStatus = dbContext.ProductionOrderRowRoutingStatus
                    .Where(x => x.ProductionOrderRowId == entity.ProductionOrderRowId
                        && !x.IsDeleted
                        && x.FatherProductionOrderRowRoutingStatusId == null)
                    .ToList()
                    .Select(x => ProductionOrderRowRoutingStatusMelsaNexParser.Encode(x))
                    .ToList();

                // Initialised to an empty list so the output carries an empty list, not null, when
                // there is no sales order row.
                productTransactionRows = new List<PlainProductTransactionRowObjectModel>();
                if (entity.SalesOrderRowId != null)
                {
                    // Rows are selected through their Delivery navigation, i.e. transaction rows
                    // whose delivery belongs to this sales order row.
                    productTransactionRows = dbContext.ProductTransactionRows
                        .Where(x => x.Delivery.SalesOrderRowId == entity.SalesOrderRowId
                            && !x.IsDeleted)
                        .ToList()
                        .Select(x => PlainProductTransactionRowMelsaNexParser.Encode(x))
                        .ToList();
                }

                // Falls back to the first non-deleted currency flagged IsDefault. If there is
                // none, orderRowCurrency is null and CurrencyMelsaNexParser.Encode receives null.
                if (salesOrderRow == null || salesOrderRow.Currency == null)
                {
                    orderRowCurrency = dbContext.Currencies
                        .Where(x => !x.IsDeleted && x.IsDefault)
                        .FirstOrDefault();
                }
                else
                {
                    orderRowCurrency = salesOrderRow.Currency;
                }
            
                // The result is built inside the using block because the bom, customer and
                // firstProductionLoad lookups still query the context. Null Price and CurrentStock
                // become 0 through GetValueOrDefault. firstProductionLoad is whichever non-deleted
                // transaction row of the production order row the query returns first. If
                // ProductionOrderRowId is null, the predicate matches nothing.
                return new OrderRowObjectModel
                {
                    bom = BomMelsaNexParser.Encode(dbContext.Boms.Where(x => x.Id == entity.BomId && !x.IsDeleted).FirstOrDefault()),
                    customer = CustomerMelsaNexParser.Encode(dbContext.Customers.Where(x => x.Id == entity.CustomerId && !x.IsDeleted).FirstOrDefault()),
                    documentNumber = entity.FormattedDocumentNumber,
                    productionOrderRowRoutingStatuses = prodRoutingStatus,
                    documentDate = entity.DocumentDate,
                    currency = CurrencyMelsaNexParser.Encode(orderRowCurrency),
                    customerReference = entity.CustomerReference,
                    customerReferenceRow = entity.CustomerReferenceRow,
                    customerReferenceDate = entity.CustomerReferenceDate,
                    confirmationNumber = entity.ConfirmationNumber,
                    confirmationDate = entity.ConfirmationPrintDateTime,
                    orderedQuantity = entity.OrderedQuantity,
                    producedQuantity = entity.ProducedQuantity,
                    price = entity.Price.GetValueOrDefault(),
                    productionOrderRowIsClosed = entity.ProductionOrderRowIsClosed,
                    salesOrderRowIsClosed = entity.SalesOrderRowIsClosed,
                    hasStatus = entity.HasStatus,
                    shippingDate = entity.ShippingDate,
                    shippedQuantity = entity.ShippedQuantity,
                    measureUnitCode = entity.InvoiceMeasureUnitCode,
                    deliveries = associatedDeliveries.Select(x => DeliveryMelsaNexParser.Encode(x)).ToList(),
                    productionDate = entity.ProductionDate,
                    stockQuantity = entity.CurrentStock.GetValueOrDefault(),
                    firstProductionLoad = PlainProductTransactionRowMelsaNexParser.Encode(
                        dbContext.ProductTransactionRows
                            .Where(x => entity.ProductionOrderRowId != null
                                && x.ProductionOrderRowId == entity.ProductionOrderRowId
                                && !x.IsDeleted)
                            .FirstOrDefault()),
                    udcNumber = entity.PalletsCount,
                    trips = trips,
                    productTransactionRows = productTransactionRows
                };
            }
        }

        /// <summary>
        /// A null or empty input returns null. A row whose Encode throws is dropped without trace,
        /// so the result can be shorter than the input, with nothing to show which rows failed.
        /// </summary>
        public static List<OrderRowObjectModel> EncodeMany(List<OrderRowItem> entities)
        {
            if (entities == null || (entities != null && !entities.Any()) )
            {
                return null;
            }

            List<OrderRowObjectModel> orderRowObjectModels = new List<OrderRowObjectModel>();
            entities.ToList().ForEach(entity =>
            {
                try
                {
                    orderRowObjectModels.Add(Encode(entity));
                }
                catch (Exception)
                {
                    
                }
            });

            return orderRowObjectModels;
        }
    }
}
