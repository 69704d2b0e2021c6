/*
 * Builds the production cost report: it loads customer orders in a date range, finds the
 * production order rows linked to them, and for each order and product adds up produced quantity,
 * sheet input cost and quantity, external production cost and quantity, and a sales amount.
 * FillData does this in three steps: orders with customers, linked rows with their in-house
 * produced quantity and sales price, and then per-row sheet and external queries that run while
 * grouping. The grouped results are sorted by customer code and order date and appended to
 * ViewModels. FillFooter then sums Quantity over whatever ViewModels holds.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public partial class ProductionOrderRowCostsReportViewModel :
        BaseReportViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        protected override async System.Threading.Tasks.Task FillData()
        {
            // The end bound is used exclusively one day later, so the whole last day counts; e.g.
            // ToDate 31 January includes an order dated 31 January 18:00 but not 1 February 00:00.
            var from = Convert.ToDateTime(Filter.FromDate);
            var to = Convert.ToDateTime(Filter.ToDate);

            using (var ctx = new SymerexContext())
            {
                var orders = ctx.Set<Order>()
                    .Where(x =>
                        x.Date >= from
                        && x.Date < DbFunctions.AddDays(to, 1))
                    .Select(x =>
                        new
                        {
                            Order = x,
                            Customer = x.Customer
                        }
                    )
                    .ToList();

                // Ids are taken in memory so the next query can filter with Contains.
                var orderIds = orders.Select(x => x.Order.Id).ToList();

                // Only rows whose production order is linked to one of the orders loaded above are
                // taken. Rows with no linked order are dropped.
                var productionOrderRows = ctx.Set<ProductionOrderRow>()
                    .Where(x =>
                        x.ProductionOrder.RelatedIncomingProductOrderId.HasValue && orderIds.Contains(x.ProductionOrder.RelatedIncomingProductOrderId.Value))
                    .Select(x =>
                        new
                        {
                            OrderId = x.ProductionOrder.RelatedIncomingProductOrderId.Value,
                            Product = x.Product,
                            ProductionOrderRow = x,
                            BomDetail = x.BomDetail,
                            ProducedQuantity = ctx.Set<ProductTransactionRow>()
                                .Where(a =>
                                    a.OtherProduceProductionOrderId.HasValue &&
                                    a.OtherProduceProductionOrderId.Value == x.ProductionOrderId &&
                                    a.OtherProducedProductId == x.ProductId &&
                                    a.ExternalProduced == false)
                                .Select(a => new
                                {
                                    a.MainQuantity,
                                })
                                .Sum(a => (decimal?)a.MainQuantity) ?? 0,
                            SalesPrice = (decimal?)x.Product.SalesPrice ?? 0
                        }
                    )
                    .ToList();

                // Sheets and ExternalProducedQuantity stay unexecuted queries. Each ToList below
                // runs them against ctx once per row and column, so this must finish inside the
                // using block.
                var rowCosts = productionOrderRows
                    .Select(x =>
                    {
                        // A match always exists, because every OrderId was filtered from orderIds.
                        var order = orders.First(o => o.Order.Id == x.OrderId);
                        // Copied into a local so the per-row queries below capture a plain int.
                        var productionOrderRowId = x.ProductionOrderRow.ProductionOrderRowId;

                        // The casts to decimal? in these projections let sums and amounts over no
                        // rows come back as null and fall back to 0.
                        return new
                        {
                            Order = order.Order,
                            Product = x.Product,
                            ProductionOrderRow = x.ProductionOrderRow,
                            Customer = order.Customer,
                            BomDetail = x.BomDetail,
                            ProducedQuantity = x.ProducedQuantity,
                            SalesPrice = x.SalesPrice,
                            Sheets = ctx.Set<ProductTransactionRow>()
                                .Where(a =>
                                    a.IsSheetInput &&
                                    a.ProductionOrderRows.Any(b => b.ProductionOrderRowId == productionOrderRowId)
                                )
                                .Select(a => new
                                {
                                    ProductTransactionRow = a,
                                    NetAmount = (decimal?)a.NetAmount,
                                    MainQuantity = (decimal?)a.MainQuantity
                                }),
                            ExternalProducedQuantity = ctx.Set<ProductTransactionRow>()
                                .Where(a =>
                                    (a.ExternalProduced == true) &&
                                    a.ProductionOrderRows.Any(b => b.ProductionOrderRowId == productionOrderRowId))
                                .Select(a => new
                                {
                                    ProductTransactionRow = a,
                                    NetAmount = (decimal?)a.NetAmount,
                                    MainQuantity = (decimal?)a.MainQuantity
                                })
                        };
                    })
                    .GroupBy(x => new { OrderId = x.Order.Id, ProductId = x.Product.Id })
                    .Select(x =>
                        new ProductionOrderRowCostModel(
                            x.First().Order,
                            x.First().ProductionOrderRow,
                            x.First().Product,
                            x.First().Customer,
                            x.First().BomDetail,
                            x.Sum(y => y.ProducedQuantity),
                            x.Sum(y => y.Sheets.ToList()
                                .Select(a => a.NetAmount.GetValueOrDefault())
                                .DefaultIfEmpty(0m)
                                .Sum()),
                            x.Sum(y => y.Sheets.ToList()
                                .Select(a => a.ProductTransactionRow.MainQuantity)
                                .DefaultIfEmpty(0m)
                                .Sum()),
                            x.Sum(y => (y.ProducedQuantity + y.ExternalProducedQuantity.ToList()
                                .Select(a => a.ProductTransactionRow.MainQuantity)
                                .DefaultIfEmpty(0m)
                                .Sum()) * y.SalesPrice),
                            x.Sum(y => y.ExternalProducedQuantity.ToList()
                                .Select(a => a.NetAmount.GetValueOrDefault())
                                .DefaultIfEmpty(0m)
                                .Sum()),
                            x.Sum(y => y.ExternalProducedQuantity.ToList()
                                .Select(a => a.ProductTransactionRow.MainQuantity)
                                .DefaultIfEmpty(0m)
                                .Sum())
                        )
                    )
                    .OrderBy(x => x.Customer.Code)
                    .ThenBy(x => x.Order.Date)
                    .ToList();

                foreach (var rowCost in rowCosts)
                {
                    // Rows are appended one by one, so ViewModels keeps anything added to it
                    // before this call.
                    ViewModels.Add(rowCost);
                }
            }
        }

        protected override async System.Threading.Tasks.Task FillFooter()
        {
            // The footer totals only Quantity. The cost and sales columns get no total here.
            Footer = new ProductionOrderRowModel
            {
                Quantity = ViewModels.Sum(x => x.Quantity),
            };
        }
    }
}
