/*
 * Loads one page of order rows from the editable order-rows view and fills the view model's item
 * list with detached copies of them. GetQueryList filters the view with the caller's predicate and
 * orders it, either by the configured default order strings or by a fixed Id/RowNumber order. It
 * then awaits ManageQuery, applies optional Skip/Take, reads the page in one database round trip
 * and appends a new OrderRowItem for each row to ItemsCollection. The ordered, paged query is also
 * returned, so callers get both the filled collection and a query they can run again.
 */
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.OrderRowsViews
{
    public partial class OrderRowsViewListViewModel : BaseViewListViewModel<OrderRowItem>
    {
        /// <summary>
        /// Items are appended to ItemsCollection, which this method never clears, so anything
        /// already in it stays ahead of the new rows. The returned IQueryable is not the loaded
        /// list: enumerating it runs the database query again, and it carries neither AsNoTracking
        /// nor the projection below, because those calls build new queries that are never assigned
        /// back to query.
        /// </summary>
        public async Task<IQueryable<OrderRowItem>> GetQueryList(Expression<Func<OrderRowItem, bool>> whereExpression, int skip = 0, int take = 0, CancellationToken currentCancellationToken = default(CancellationToken))
        {
            // The predicate is applied first, so ordering, paging and the column projection all
            // run against the filtered rows only.
            var query = ViewsDbContext.OrderRowsEditableList.Where(whereExpression);

            // Ordering is always set before Skip/Take, because Entity Framework 6 refuses Skip on
            // unsorted input and an unsorted page would not be repeatable between calls.
            if (DefaultOrderExpressions.Any())
            {
                // The dynamic strings are joined into one clause for System.Linq.Dynamic.Core, so
                // entries "DocumentDate desc" and "RowNumber" would become "DocumentDate desc,
                // RowNumber"; each string must name a property of OrderRowItem or parsing fails
                // when OrderBy runs.
                var orderExpressionStr = string.Join(", ", DefaultOrderExpressions.Select(x => x.DynamicString));
                query = query.OrderBy(orderExpressionStr);
            }
            else
            {
                // Fallback order: highest Id first, then ascending RowNumber for rows that share
                // the same Id.
                query = query.OrderByDescending(x => x.Id).ThenBy(x => x.RowNumber);
            }

            // ManageQuery is awaited with the filtered, ordered query before paging is added, and
            // its result is not assigned, so the Skip/Take and projection below still work on the
            // same query variable.
            await ManageQuery(query).ConfigureAwait(true);

            // Skip is only added when IsNullOrZero returns false for skip, so the default of 0
            // leaves the start of the ordered result untouched; with skip 50 and take 25 the page
            // holds rows 51 to 75 of the ordering.
            if (skip.IsNullOrZero() == false)
            {
                query = query.Skip(skip);
            }

            // Take follows the same rule as Skip, so leaving take at 0 means every row after the
            // skipped ones is loaded.
            if (take.IsNullOrZero() == false)
            {
                query = query.Take(take);
            }

            // Projecting into an anonymous type lets Entity Framework 6 select just these columns,
            // since it will not construct a mapped entity type inside a LINQ to Entities
            // projection; AsNoTracking keeps the context from tracking the rows. A column added to
            // OrderRowItem must be listed here and again in the copy loop below, or it will keep
            // its default value.
            var queryList = await query.AsNoTracking()
                .Select(x => new
                {
                    TypeId = x.TypeId,
                    SalesOrderRowId = x.SalesOrderRowId,
                    ProductionOrderRowId = x.ProductionOrderRowId,
                    Id = x.Id,
                    Id2 = x.Id2,
                    Id3 = x.Id3,
                    CustomerCode = x.CustomerCode,
                    CustomerName1 = x.CustomerName1,
                    CustomerName2 = x.CustomerName2,
                    CustomerName3 = x.CustomerName3,
                    DocumentNumber = x.DocumentNumber,
                    DocumentDate = x.DocumentDate,
                    RowNumber = x.RowNumber,
                    FormattedDocumentNumber = x.FormattedDocumentNumber,
                    CustomerReference = x.CustomerReference,
                    CustomerReferenceDate = x.CustomerReferenceDate,
                    CustomerReferenceRow = x.CustomerReferenceRow,
                    CustomerReferenceFullName = x.CustomerReferenceFullName,
                    DeliveryCustomerReference = x.DeliveryCustomerReference,
                    ConfirmationNumber = x.ConfirmationNumber,
                    ConfirmationPrintDateTime = x.ConfirmationPrintDateTime,
                    OrderedQuantity = x.OrderedQuantity,
                    ProductionOrderRowIsClosed = x.ProductionOrderRowIsClosed,
                    IsProductionBlocked = x.IsProductionBlocked,
                    IsSalesBlocked = x.IsSalesBlocked,
                    SalesOrderRowIsClosed = x.SalesOrderRowIsClosed,
                    Price = x.Price,
                    ProductionDate = x.ProductionDate,
                    ProductCode = x.ProductCode,
                    MultiBomCode = x.MultiBomCode,
                    ProductCustomerReference = x.ProductCustomerReference,
                    ProductDescription1 = x.ProductDescription1,
                    ProductDescription2 = x.ProductDescription2,
                    ProductDescription3 = x.ProductDescription3,
                    SheetWidth = x.SheetWidth,
                    SheetLength = x.SheetLength,
                    SalesRollSize = x.SalesRollSize,
                    BoxWidth = x.BoxWidth,
                    BoxLength = x.BoxLength,
                    BoxHeight = x.BoxHeight,
                    BoxInternalWidth = x.BoxInternalWidth,
                    BoxInternalLength = x.BoxInternalLength,
                    BoxInternalHeight = x.BoxInternalHeight,
                    PieceLength = x.PieceLength,
                    BoxDimensions = x.BoxDimensions,
                    BoxInternalDimensions = x.BoxInternalDimensions,
                    SheetDimensions = x.SheetDimensions,
                    RoutingCycle = x.RoutingCycle,
                    M2Sheet = x.M2Sheet,
                    OrderedCarton = x.OrderedCarton,
                    OrderedSubcontractorWorkCarton = x.OrderedSubcontractorWorkCarton,
                    ProductionQualityCode = x.ProductionQualityCode,
                    ProductionQualityDescription = x.ProductionQualityDescription,
                    RequestQualityCode = x.RequestQualityCode,
                    RequestQualityDescription = x.RequestQualityDescription,
                    IsMultiBomOrder = x.IsMultiBomOrder,
                    OrderCloseStatusId = x.OrderCloseStatusId,
                    QuantityPerPallet = x.QuantityPerPallet,
                    PalletTypeId = x.PalletTypeId,
                    PalletTypeCode = x.PalletTypeCode,
                    PalletTypeDescription = x.PalletTypeDescription,
                    BomType = x.BomType,
                    M2Unit = x.M2Unit,
                    Consumed = x.Consumed,
                    Purchased = x.Purchased,
                    ReturnedFromCustomer = x.ReturnedFromCustomer,
                    ShippedToDeposit = x.ShippedToDeposit,
                    ShippedToCustomerDeposit = x.ShippedToCustomerDeposit,
                    ShippedToSubcontractor = x.ShippedToSubcontractor,
                    ArrivedFromSubcontractor = x.ArrivedFromSubcontractor,
                    InternallyProducedQuantity = x.InternallyProducedQuantity,
                    FormattedHeaderCustomerReference = x.FormattedHeaderCustomerReference,
                    ShippingDate = x.ShippingDate,
                    DestinationCode = x.DestinationCode,
                    DestinationName1 = x.DestinationName1,
                    TransportArea = x.TransportArea,
                    ProducedQuantity = x.ProducedQuantity,
                    ShippedQuantity = x.ShippedQuantity,
                    CurrentStock = x.CurrentStock,
                    BomIsGeneric = x.BomIsGeneric,
                    PriceDecimalsNumber = x.PriceDecimalsNumber,
                    DecimalsNumber = x.DecimalsNumber,
                    InvoiceMeasureUnitCode = x.InvoiceMeasureUnitCode,
                    ConfirmationPrice = x.ConfirmationPrice,
                    M2Price = x.M2Price,
                    CommercialDescription = x.CommercialDescription,
                    IsRequirementNotManaged = x.IsRequirementNotManaged,
                    RawMaterialStock = x.RawMaterialStock,
                    SemiFinishedSheetsStock = x.SemiFinishedSheetsStock,
                    SemiFinishedPiecesStock = x.SemiFinishedPiecesStock,
                    PriceToDivide = x.PriceToDivide,
                }).ToListAsync(currentCancellationToken).ConfigureAwait(true);

            // Each anonymous row is turned into a new OrderRowItem and appended in query order, so
            // ItemsCollection grows in the same order that ordering and paging produced.
            foreach (var item in queryList)
            {
                // The 25 ms pause runs once per row, so a page of 200 rows takes at least five
                // extra seconds. Because it observes the cancellation token, cancelling throws
                // here and stops the loop; rows already added stay in ItemsCollection. With no
                // ConfigureAwait, the rest of the loop resumes on the captured context.
                await Task.Delay(25, currentCancellationToken);

                // Each row gets a fresh object built from the projected values, so the list items
                // share no instance with the query and are not tracked by the context.
                var newItem = new OrderRowItem();
                newItem.TypeId = item.TypeId;
                newItem.SalesOrderRowId = item.SalesOrderRowId;
                newItem.ProductionOrderRowId = item.ProductionOrderRowId;
                newItem.Id = item.Id;
                newItem.Id2 = item.Id2;
                newItem.Id3 = item.Id3;
                newItem.CustomerCode = item.CustomerCode;
                newItem.CustomerName1 = item.CustomerName1;
                newItem.CustomerName2 = item.CustomerName2;
                newItem.CustomerName3 = item.CustomerName3;
                newItem.DocumentNumber = item.DocumentNumber;
                newItem.DocumentDate = item.DocumentDate;
                newItem.RowNumber = item.RowNumber;
                newItem.FormattedDocumentNumber = item.FormattedDocumentNumber;
                newItem.CustomerReference = item.CustomerReference;
                newItem.CustomerReferenceDate = item.CustomerReferenceDate;
                newItem.CustomerReferenceRow = item.CustomerReferenceRow;
                newItem.DeliveryCustomerReference = item.DeliveryCustomerReference;
                newItem.CustomerReferenceFullName = item.CustomerReferenceFullName;
                newItem.ConfirmationNumber = item.ConfirmationNumber;
                newItem.ConfirmationPrintDateTime = item.ConfirmationPrintDateTime;
                newItem.OrderedQuantity = item.OrderedQuantity;
                newItem.ProductionOrderRowIsClosed = item.ProductionOrderRowIsClosed;
                newItem.SalesOrderRowIsClosed = item.SalesOrderRowIsClosed;
                newItem.IsSalesBlocked = item.IsSalesBlocked;
                newItem.IsProductionBlocked = item.IsProductionBlocked;
                newItem.Price = item.Price;
                newItem.ProductionDate = item.ProductionDate;
                newItem.ProductCode = item.ProductCode;
                newItem.MultiBomCode = item.MultiBomCode;
                newItem.ProductCustomerReference = item.ProductCustomerReference;
                newItem.ProductDescription1 = item.ProductDescription1;
                newItem.ProductDescription2 = item.ProductDescription2;
                newItem.ProductDescription3 = item.ProductDescription3;
                newItem.SheetWidth = item.SheetWidth;
                newItem.SheetLength = item.SheetLength;
                newItem.SalesRollSize = item.SalesRollSize;
                newItem.BoxWidth = item.BoxWidth;
                newItem.BoxLength = item.BoxLength;
                newItem.BoxHeight = item.BoxHeight;
                newItem.BoxInternalWidth = item.BoxInternalWidth;
                newItem.BoxInternalLength = item.BoxInternalLength;
                newItem.BoxInternalHeight = item.BoxInternalHeight;
                newItem.PieceLength = item.PieceLength;
                newItem.BoxDimensions = item.BoxDimensions;
                newItem.BoxInternalDimensions = item.BoxInternalDimensions;
                newItem.SheetDimensions = item.SheetDimensions;
                newItem.RoutingCycle = item.RoutingCycle;
                newItem.M2Sheet = item.M2Sheet;
                newItem.OrderedCarton = item.OrderedCarton;
                newItem.OrderedSubcontractorWorkCarton = item.OrderedSubcontractorWorkCarton;
                newItem.ProductionQualityCode = item.ProductionQualityCode;
                newItem.ProductionQualityDescription = item.ProductionQualityDescription;
                newItem.RequestQualityCode = item.RequestQualityCode;
                newItem.RequestQualityDescription = item.RequestQualityDescription;
                newItem.IsMultiBomOrder = item.IsMultiBomOrder;
                newItem.OrderCloseStatusId = item.OrderCloseStatusId;
                newItem.QuantityPerPallet = item.QuantityPerPallet;
                newItem.PalletTypeId = item.PalletTypeId;
                newItem.PalletTypeCode = item.PalletTypeCode;
                newItem.PalletTypeDescription = item.PalletTypeDescription;
                newItem.BomType = item.BomType;
                newItem.M2Unit = item.M2Unit;
                newItem.Consumed = item.Consumed;
                newItem.Purchased = item.Purchased;
                newItem.ReturnedFromCustomer = item.ReturnedFromCustomer;
                newItem.ShippedToDeposit = item.ShippedToDeposit;
                newItem.ShippedToCustomerDeposit = item.ShippedToCustomerDeposit;
                newItem.ShippedToSubcontractor = item.ShippedToSubcontractor;
                newItem.ArrivedFromSubcontractor = item.ArrivedFromSubcontractor;
                newItem.InternallyProducedQuantity = item.InternallyProducedQuantity;
                newItem.FormattedHeaderCustomerReference = item.FormattedHeaderCustomerReference;
                newItem.ShippingDate = item.ShippingDate;
                newItem.DestinationCode = item.DestinationCode;
                newItem.DestinationName1 = item.DestinationName1;
                newItem.TransportArea = item.TransportArea;
                newItem.ProducedQuantity = item.ProducedQuantity;
                newItem.ShippedQuantity = item.ShippedQuantity;
                newItem.CurrentStock = item.CurrentStock;
                newItem.BomIsGeneric = item.BomIsGeneric;
                newItem.PriceDecimalsNumber = item.PriceDecimalsNumber;
                newItem.DecimalsNumber = item.DecimalsNumber;
                newItem.InvoiceMeasureUnitCode = item.InvoiceMeasureUnitCode;
                newItem.ConfirmationPrice = item.ConfirmationPrice;
                newItem.M2Price = item.M2Price;
                newItem.CommercialDescription = item.CommercialDescription;
                newItem.IsRequirementNotManaged = item.IsRequirementNotManaged;
                newItem.RawMaterialStock = item.RawMaterialStock;
                newItem.SemiFinishedSheetsStock = item.SemiFinishedSheetsStock;
                newItem.SemiFinishedPiecesStock = item.SemiFinishedPiecesStock;
                newItem.PriceToDivide = item.PriceToDivide;

                // Add runs after awaits that resume on the captured context, both here and through
                // ConfigureAwait(true) above, so when the caller starts on the UI thread the
                // collection is changed on that thread.
                ItemsCollection.Add(newItem);
            }

            // Callers get back the filtered, ordered and paged query, while the loaded rows
            // themselves are reachable only through ItemsCollection.
            return query;
        }
    }
}
