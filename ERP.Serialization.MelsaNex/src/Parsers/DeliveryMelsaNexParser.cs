/*
 * Converts between the Delivery entity and DeliveryObjectModel, and resolves a received delivery
 * to a stored delivery id. Decode and Encode each map fields in one direction and hand
 * destination, delivery mode and, on request, order rows to the matching parsers. GetId looks for
 * a stored, still-unused delivery of the same sales order row at the given destination. TryGetId
 * calls GetId first; when that finds nothing and a destination is given, it may insert a delivery
 * for that destination through the shared context and save it, so callers get an id or null.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Serialization.MelsaNex.Parsers;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class DeliveryMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// Returns null for a null model. The result has no Id, and its order rows are set only
        /// when populateOrderRow is true; without them, GetId returns 0 and TryGetId returns null
        /// for it.
        /// </summary>
        public static Delivery Decode(DeliveryObjectModel DeliveryObjectModel, Boolean populateOrderRow = false)
        {
            if (DeliveryObjectModel == null)
                return null;
            // Destination is the Destination of whatever the destination parser returns, and stays
            // null when that result is null.
            Delivery delivery = new Delivery
            {
                CustomerReference = DeliveryObjectModel.customerReference,
                CustomerReferenceRow = DeliveryObjectModel.customerReferenceRow,
                CustomerReferenceDate = DeliveryObjectModel.customerReferenceDate,
                Price = DeliveryObjectModel.price,
                ShippingQuantity = DeliveryObjectModel.shippingQuantity,
                ShippingDate = DeliveryObjectModel.shippingDate,
                Destination = DestinationMelsaNexParser.Decode(DeliveryObjectModel.destination)?.Destination,
                DeliveryMode = DeliveryModeMelsaNexParser.Decode(DeliveryObjectModel.deliveryMode),
            };
            if (populateOrderRow)
            {
                delivery.SalesOrderRow = SalesOrderRowMelsaNexParser.Decode(DeliveryObjectModel.salesOrderRow, false);
                delivery.ProductionOrderRow = ProductionOrderRowMelsaNexParser.Decode(DeliveryObjectModel.productionOrderRow);
            }
            return delivery;
        }

        /// <summary>
        /// Returns null for a null entity; _id carries the entity key as text.
        /// </summary>
        public static DeliveryObjectModel Encode(Delivery entity, Boolean populateOrderRow = false)
        {
            if (entity == null)
                return null;
            // orderRowFullName joins document number and row number with a dot, so document 1042,
            // row 3 gives "1042.3". The sales order row wins when present; otherwise the
            // production order row and its Order are read, so one of the two must be loaded.
            DeliveryObjectModel deliveryObjectModel = new DeliveryObjectModel
            {
                _id = entity.Id.ToString(),
                shippingQuantity = entity.ShippingQuantity,
                shippingDate = entity.ShippingDate,
                destination = DestinationMelsaNexParser.Encode(entity.Destination),
                deliveryMode = DeliveryModeMelsaNexParser.Encode(entity.DeliveryMode),
                customerReference = entity.CustomerReference,
                customerReferenceRow = entity.CustomerReferenceRow,
                customerReferenceDate = entity.CustomerReferenceDate,
                price = entity.Price,
                orderRowFullName = entity.SalesOrderRow != null ? $"{entity.SalesOrderRow.Order.DocumentNumber}.{entity.SalesOrderRow.RowNumber}" : $"{entity.ProductionOrderRow.Order.DocumentNumber}.{entity.ProductionOrderRow.RowNumber}",
            };
            // Nested order rows are encoded only on request, while orderRowFullName above is
            // filled either way.
            if (populateOrderRow)
            {
                deliveryObjectModel.salesOrderRow = SalesOrderRowMelsaNexParser.Encode(entity.SalesOrderRow, false);
                deliveryObjectModel.productionOrderRow = ProductionOrderRowMelsaNexParser.Encode(entity.ProductionOrderRow);
            }
            return deliveryObjectModel;
        }

        /// <summary>
        /// Returns the Id of the first matching stored delivery, or 0 when the input is null or
        /// nothing matches; TryGetId treats 0 as not found.
        /// </summary>
        public static int GetId(Delivery receivedDelivery, ErpDatabaseContainer dbContext, Destination destination)
        {
            if (receivedDelivery == null)
                return 0;
            // Only deliveries tied to a sales order row can be matched here, so a production order
            // row always yields 0. A stored delivery counts only if it is at the same destination
            // code (no destination matches a delivery without one) and no non-deleted trip row or
            // product transaction row refers to it.
            var destinationCode = destination?.Code;
            // Matching uses row number plus order document number rather than keys, because a
            // decoded delivery carries no database ids.
            if (receivedDelivery.SalesOrderRow != null)
                return dbContext.Deliveries.FirstOrDefault(x => 
                    !x.IsDeleted &&
                    x.Destination.Code == destinationCode &&
                    x.SalesOrderRow.RowNumber == receivedDelivery.SalesOrderRow.RowNumber &&
                    x.SalesOrderRow.Order.DocumentNumber == receivedDelivery.SalesOrderRow.Order.DocumentNumber &&
                    !dbContext.TripRows.Any(y => y.DeliveryId == x.Id && !y.IsDeleted) &&
                    !dbContext.ProductTransactions.Where(k => !k.IsDeleted)
                    .Any(k => k.ProductTransactionRows
                              .Any(y => y.DeliveryId == (int?)x.Id && !y.IsDeleted))
                    )?.Id ?? 0;
            return 0;
        }

        public static int? TryGetId(Delivery receivedDelivery, ErpDatabaseContainer dbContext, Destination destination = null)
        {
            if (receivedDelivery == null)
                return null;
            // A nonzero result here skips the fallback and is returned as is.
            Int32 receivedDeliveryId = GetId(receivedDelivery, dbContext, destination);
            // The fallback runs only when nothing free matched and a destination is given.
            // Production rows are tried before sales rows, and because GetId never matches
            // production rows, a production delivery with a destination always lands here.
            if (receivedDeliveryId == 0 && destination != null)
            {
                if (receivedDelivery.ProductionOrderRow != null)
                {
                    // Any non-deleted delivery of the same row serves as a template, whatever its
                    // destination or use. AsNoTracking leaves it detached, so the insert below
                    // adds a copy instead of changing the stored delivery.
                    Delivery dbDelivery = dbContext.Deliveries
                        .Where(x =>
                        x.ProductionOrderRow.RowNumber == receivedDelivery.ProductionOrderRow.RowNumber &&
                        x.ProductionOrderRow.Order.DocumentNumber == receivedDelivery.ProductionOrderRow.Order.DocumentNumber &&
                        !x.IsDeleted)
                        .AsNoTracking()
                        .FirstOrDefault();
                    if (dbDelivery == null)
                    {
                        // Yields 0 when no such row exists, since FirstOrDefault on int defaults
                        // to 0.
                        var productionOrderRowId = dbContext.ProductionOrderRows
                            .Where(x => x.RowNumber == receivedDelivery.ProductionOrderRow.RowNumber &&
                                        x.Order.DocumentNumber == receivedDelivery.ProductionOrderRow.Order.DocumentNumber &&
                                        !x.IsDeleted)
                            .Select(x => x.Id)
                            .FirstOrDefault();
                        // Prefers the default delivery mode; DefaultIfEmpty turns "none" into 0.
                        Int32 deliveryMode = dbContext.DeliveryModes
                            .Where(x => x.IsDefault && !x.IsDeleted)
                            .Select(x => x.Id)
                            .DefaultIfEmpty(0)
                            .FirstOrDefault();
                        // With no default mode, any non-deleted mode is used, and 0 remains only
                        // when there is none at all.
                        if (ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero((int?)deliveryMode))
                            deliveryMode = dbContext.DeliveryModes
                                .Where(x => !x.IsDeleted)
                                .Select(x => x.Id)
                                .DefaultIfEmpty(0)
                                .FirstOrDefault();
                        // A new delivery starts at sequence 0, and its OriginalDate equals the
                        // received shipping date.
                        dbDelivery = new Delivery
                        {
                            ProductionOrderRowId = productionOrderRowId,
                            DeliveryModeId = deliveryMode,
                            Sequence = 0,
                            ShippingDate = receivedDelivery.ShippingDate,
                            OriginalDate = receivedDelivery.ShippingDate,
                            ShippingQuantity = receivedDelivery.ShippingQuantity,
                        };
                    }
                    // Resetting the key makes Add and SaveChanges insert this object as a new
                    // delivery even when it is a copy of a stored one. The Id returned below is
                    // the key SaveChanges assigns.
                    dbDelivery.Id = 0;
                    // Only the destination's Code is used. First throws when no destination has
                    // that code, so nothing is saved in that case.
                    dbDelivery.DestinationId = dbContext.Destinations
                        .Where(x => x.Code == destination.Code)
                        .First().Id;
                    dbContext.Deliveries.Add(dbDelivery);
                    dbContext.SaveChanges();
                    return dbDelivery.Id;
                }
                else if (receivedDelivery.SalesOrderRow != null)
                {
                    // Same fallback as the production branch, keyed on the sales order row. It is
                    // reached only when GetId found no free delivery at this destination, so this
                    // lookup ignores both destination and use by trips or transactions.
                    Delivery dbDelivery = dbContext.Deliveries
                        .Where(x =>
                        x.SalesOrderRow.RowNumber == receivedDelivery.SalesOrderRow.RowNumber &&
                        x.SalesOrderRow.Order.DocumentNumber == receivedDelivery.SalesOrderRow.Order.DocumentNumber &&
                        !x.IsDeleted)
                        .AsNoTracking()
                        .FirstOrDefault();
                    if (dbDelivery == null)
                    {
                        // Yields 0 when no matching sales order row exists.
                        var salesOrderRowId = dbContext.SalesOrderRows
                            .Where(x => x.RowNumber == receivedDelivery.SalesOrderRow.RowNumber &&
                                        x.Order.DocumentNumber == receivedDelivery.SalesOrderRow.Order.DocumentNumber &&
                                        !x.IsDeleted)
                            .Select(x => x.Id)
                            .FirstOrDefault();
                        // Mode choice is the same as in the production branch: default first, then
                        // any non-deleted mode, then 0.
                        Int32 deliveryMode = dbContext.DeliveryModes
                            .Where(x => x.IsDefault && !x.IsDeleted)
                            .Select(x => x.Id)
                            .DefaultIfEmpty(0)
                            .FirstOrDefault();
                        if (ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero((int?)deliveryMode))
                            deliveryMode = dbContext.DeliveryModes
                                .Where(x => !x.IsDeleted)
                                .Select(x => x.Id)
                                .DefaultIfEmpty(0)
                                .FirstOrDefault();
                        dbDelivery = new Delivery
                        {
                            SalesOrderRowId = salesOrderRowId,
                            DeliveryModeId = deliveryMode,
                            Sequence = 0,
                            ShippingDate = receivedDelivery.ShippingDate,
                            OriginalDate = receivedDelivery.ShippingDate,
                            ShippingQuantity = receivedDelivery.ShippingQuantity,
                        };
                    }
                    // As above, the copy or new delivery is inserted at the requested destination
                    // and its new key is returned.
                    dbDelivery.Id = 0;
                    dbDelivery.DestinationId = dbContext.Destinations
                        .Where(x => x.Code == destination.Code)
                        .First().Id;
                    dbContext.Deliveries.Add(dbDelivery);
                    dbContext.SaveChanges();
                    return dbDelivery.Id;
                }
            }
            // Reached when GetId found a delivery, when no destination was given, or when the
            // delivery has neither order row. A 0 from GetId becomes null here.
            if (ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero((int?)receivedDeliveryId))
                return null;
            return receivedDeliveryId;
        }
    }
}
