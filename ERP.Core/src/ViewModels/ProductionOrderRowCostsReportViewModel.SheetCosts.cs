/*
 * Computes one cost row per sheet for the production order row cost report. GetOrderRowCosts
 * takes, for each sheet item id, a list of amounts. It queries the packaging progress records that
 * pass the report's search text and document filters, and follows them through production order
 * rows and document connections to orders and products. It then adds the BOM sheet quantity, the
 * latest applicable sales price and external production totals. One database context serves the
 * whole enumeration, and a cost model is yielded for each sheet that has packaging records.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;

namespace ERP.Core.ViewModels
{
    public partial class ProductionOrderRowCostsReportViewModel : BaseReportViewModel<Models.ProductionOrderRowModel, ProductionOrderRow>
    {
        /// <summary>
        /// Ignores the entity and returns an empty row model; the cost figures come from
        /// GetOrderRowCosts instead.
        /// </summary>
        public override Models.ProductionOrderRowModel ModelBuilder(ProductionOrderRow entity = null)
        {
            return new Models.ProductionOrderRowModel();
        }

        /// <summary>
        /// An iterator: nothing runs until the result is enumerated, and each step runs the
        /// database queries for one dictionary entry. FilterStates and ReportParamStates are read
        /// at that time and not when the method is called, so changing them between the call and
        /// the enumeration changes the result.
        /// </summary>
        public IEnumerable<ProductionOrderRowCostModel> GetOrderRowCosts(IDictionary<int, List<decimal>> docSheets)
        {
            try
            {
                // Declared outside the loop, but set at the start of each iteration and read by
                // the in-memory projection in that same iteration, because ToList and
                // FirstOrDefault run the query before the loop moves on.
                decimal sum;
                // The context stays open across yields and is disposed when enumeration ends or
                // the enumerator is disposed; the yielded models receive entities loaded through
                // it.
                using (var dbContext = new ErpDatabaseContainer())
                {
                    // An empty dictionary yields nothing and sends no query.
                    foreach (var item in docSheets)
                    {


                        // Used as a sheet item id: it is matched against BomDetails.ItemId and
                        // becomes the constant grouping key.
                        var corrugatedSheet = item.Key;
                        var sumList = item.Value;
                        // Example: an entry 17 → [10.5, 4.5] gives sum 15, which is reported as
                        // the net amount; an empty list gives 0.
                        sum = sumList.Sum();

                        // Takes the packaging progress rows of production order documents,
                        // narrowed by the search text filter and the document replace parameters.
                        // It joins them through the production order row, the document connections
                        // of its head, the order and the product. The product join adds no column
                        // and only drops orders without a matching product. corrFeeder is the same
                        // captured sheet id on every row, so the later GroupBy forms at most one
                        // group. A head with several connections repeats its produced quantity
                        // once per connected order.
                        var producedQty = dbContext.ProductionFlowProgresses
                            .Where(x => x.DocumentTypeId == (int)SystemEnums.DocumentType.ProductionOrder
                                && x.OperationType == (int)BL.ProductionOperationType.Packaging)

                                // kereső szűrő
                                .InPredicateFilter(FilterStates.Where(x => x.FilterItemKey == Enums.FilterFields.SearchText.ToString()))

                                // replacektől adódó szűrők
                                .PredicateFilter(ReportParamStates.Where(x => x.ParamName == Resources.Entities_Default_Properties_Document_Label))

                            .Join(dbContext.ProductionOrderRows, l => l.DocumentRowId, r => r.Id, (l, r) => new
                            {
                                corrFeeder = corrugatedSheet,
                                productionOrderHeadId = r.ProductionOrderHeadId,
                                packageProdOrderRowId = r.Id,
                                producedQuantity = l.ProducedQuantity
                            }

                            )
                            .Join(dbContext.DocumentConnections, l => l.productionOrderHeadId, r => r.ProductionOrderHeadId, (l, r) => new { corrFeeder = l.corrFeeder, packageProdOrderRowId = l.packageProdOrderRowId, orderId = r.OrderId, pProducedQuantity = l.producedQuantity })
                            .Join(dbContext.Orders, l => l.orderId, r => r.Id, (l, r) => new { corrFeeder = l.corrFeeder, packageProdOrderRowId = l.packageProdOrderRowId, orderId = l.orderId, customerId = r.CustomerId, productId = r.ProductId, pProducedQuantity = l.pProducedQuantity })
                            .Join(dbContext.Products, l => l.productId, r => r.Id, (l, r) => new { corrFeeder = l.corrFeeder, packageProdOrderRowId = l.packageProdOrderRowId, orderId = l.orderId, customerId = l.customerId, productId = l.productId, pProducedQuantity = l.pProducedQuantity })
                            .Select(x => new
                        {
                            corrFeeder = x.corrFeeder,
                            packageProdOrderRowId = x.packageProdOrderRowId,
                            orderId = x.orderId,
                            customerId = x.customerId,
                            productId = x.productId,
                            pProducedQuantity = x.pProducedQuantity
                        });

                        // The GroupBy runs in the database and the rest runs in memory after
                        // ToList. Customer, product and order come from the first row only, so
                        // when several orders match, only the first one's identity is reported,
                        // while producedQty sums across all of them. FirstOrDefault returns null
                        // when nothing was packaged, and that sheet is then skipped.
                        var query = producedQty
                            .Select(x => new
                        {
                            corrFeeder = x.corrFeeder,
                            customerId = x.customerId,
                            productId = x.productId,
                            orderId = x.orderId,
                            producedQuantity = x.pProducedQuantity
                        })
                            .GroupBy(x => x.corrFeeder)
                            .ToList()
                            .Select(x => new
                        {
                            corrFeeder = x.First().corrFeeder,
                            customerId = x.First().customerId,
                            productId = x.First().productId,
                            orderId = x.First().orderId,
                            producedQty = x.Sum(y => y.producedQuantity),
                            bomSheetQty = dbContext.BomDetails
                                .Where(a => a.BomHeadId == dbContext.Products.Where(b => b.Id == x.First().productId).FirstOrDefault().BomHeadId)
                                .Where(b => b.ItemId == x.First().corrFeeder).FirstOrDefault()?.Quantity ?? decimal.Zero,
                            netAmount = sum,
                            salesPrice = dbContext.Sales.Where(c => c.OrderId == x.First().orderId
                                && c.ProductId == x.First().productId
                                && (c.Date == null
                                    || c.Date <= DateTime.Now))
                                .OrderByDescending(c => c.Id).FirstOrDefault()?.SalesPrice,
                            externalProdAmount = dbContext.ProductionFlowProgresses
                                .Where(w => w.DocumentTypeId == (int)SystemEnums.DocumentType.ProductionOrder
                                    && w.OperationType == (int)BL.ProductionOperationType.CorrugatedPackagingExternalProduction)

                                    // kereső szűrő
                                    .InPredicateFilter(FilterStates.Where(w => w.FilterItemKey == Enums.FilterFields.SearchText.ToString()))

                                    // replacektől adódó szűrők
                                    .PredicateFilter(ReportParamStates.Where(w => w.ParamName == Resources.Entities_Default_Properties_Document_Label))

                                .Join(dbContext.ProductionOrderRows, l => l.DocumentRowId, r => r.Id, (l, r) => new { extRowId = r.Id, extRowQty = l.ProducedQuantity })
                                .Join(dbContext.StockLedgers, l => l.extRowId, r => r.DerivedFromId, (l, r) =>
                                    new
                                    {
                                        extRowId = l.extRowId,
                                        extRowQty = l.extRowQty,
                                        transValueId = r.InTransactionValueId
                                    })
                                .Join(dbContext.TransactionValues, l => l.transValueId, r => r.Id, (l, r) => new
                                {
                                    extRowId = l.extRowId,
                                    extRowQty = l.extRowQty,
                                    transValueItemId = l.transValueId,
                                    trValValue = dbContext.ExchangeRates
                                        .Where(a => a.ValidDate <= r.TransactionDate
                                            && a.CurrenyID == r.CurrencyId)
                                        .OrderBy(b => b.ValidDate)
                                        .FirstOrDefault().Value
                                })
                                .Join(dbContext.TransactionValueItems, l => l.transValueItemId, r => r.Id, (l, r) => new
                                {
                                    extRowId = l.extRowId,
                                    extRowQty = l.extRowQty,
                                    extRowAmount = (r.FXAmount / l.trValValue)
                                })
                                .DefaultIfEmpty(new { extRowId = 0, extRowQty = decimal.Zero, extRowAmount = decimal.Zero })
                                .Select(x => new
                                {
                                    extRowId = x.extRowId,
                                    extRQty = x.extRowQty,
                                    extRAmount = x.extRowAmount,
                                    countResult = 1
                                })
                                .GroupBy(x => x.countResult)
                                .Select(x => new
                                {
                                    eRProd = x.Sum(y => y.extRQty),
                                    eRAmount = x.Sum(y => y.extRAmount)
                                })
                                .Select(x => new
                                {
                                    extProdAmount = x.eRAmount,
                                    extProdQty = x.eRProd
                                })
                                .FirstOrDefault()
                        }).FirstOrDefault();

                        // The external production part never refers to the current group, so every
                        // sheet gets the same totals. It takes the external production progress
                        // rows that pass the same filters and links them through stock ledgers
                        // derived from the row to transaction values. Each FX amount is divided by
                        // the first exchange rate by ascending ValidDate that is not later than
                        // the transaction date, e.g. 200 / 4 = 50. DefaultIfEmpty supplies a zero
                        // row, and grouping by the constant 1 folds everything into one sum. query
                        // is null only when no packaging row matched.
                        if (query == null) continue;

                        // The second constructor argument is always null. The BOM detail passed in
                        // is the first one with this item id in any BOM, while bomSheetQty came
                        // from the product's own BOM and falls back to zero. The sales price comes
                        // from the sale with the highest Id for this order and product that is
                        // undated or dated no later than now; when there is none it becomes zero.
                        var model = new ProductionOrderRowCostModel(
                            dbContext.Orders.Where(x => x.Id == query.orderId).FirstOrDefault(),
                            null,
                            dbContext.Products.Where(x => x.Id == query.productId).FirstOrDefault(),
                            dbContext.Customers.Where(x => x.Id == query.customerId).FirstOrDefault(),
                            dbContext.BomDetails.Where(x => x.ItemId == query.corrFeeder).FirstOrDefault(),
                            query.producedQty,
                            query.netAmount,
                            query.bomSheetQty,
                            query.salesPrice.GetValueOrDefault(decimal.Zero),
                            query.externalProdAmount.extProdAmount,
                            query.externalProdAmount.extProdQty
                        );

                        // Each packaged sheet yields exactly one model, in dictionary enumeration order.
                        yield return model;
                    }
                }
            }
            finally
            {

            }

        }
    }

}
