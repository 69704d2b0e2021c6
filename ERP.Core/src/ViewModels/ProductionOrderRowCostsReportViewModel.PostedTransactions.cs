/*
 * Builds a cost summary for each production order row that has posted production transactions. It
 * filters the rows, optionally by agency orders and by the selected products, then joins them to
 * products, orders and customers from the report services. One database query brings the results
 * back, and they are grouped in memory by production order row. Each group's produced quantities,
 * net amounts and sales value are summed, and the results are sorted by customer code.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public partial class ProductionOrderRowCostsReportViewModel : BaseReportViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        private async Task<IReadOnlyList<ProductionOrderRowCostModel>> PrepareCostsDataAsync()
        {
            var onlyProducedOrders = ProductionOrderRowEntity;

            // Keeps a row only if one of its non-deleted orders has a transaction row that is not
            // deleted, whose product row is not deleted, and that carries a production order id.
            onlyProducedOrders = onlyProducedOrders
                .Where(c => c.Orders
                    .Where(d => !d.Deleted)
                    .Any(o => o.ProductTransaction.ProductTransactionRows
                        .Any(p => !p.Deleted && !p.ProductRow.Deleted && p.ProductionOrderId.HasValue)
                    )
                );

            // This filter is chained after the previous one, so a row must pass both the order
            // test and the same test on its agency orders.
            if (ContainsAgencyStore)
            {
                onlyProducedOrders = onlyProducedOrders
                    .Where(c => c.AgencyOrders
                        .Where(d => !d.Deleted)
                        .Any(af => af.ProductTransaction.ProductTransactionRows
                            .Any(p => !p.Deleted && !p.ProductRow.Deleted && p.ProductionOrderId.HasValue)
                        )
                    );
            }

            if (ContainsProducts)
            {
                var productIds = Products
                    .Select(p => p.Id);

                // Drops rows whose product is not among the selected products.
                onlyProducedOrders = onlyProducedOrders
                    .Where(c => productIds.Contains(c.ProductId));
            }

            // Each join can multiply rows. The bill-of-material detail is looked up as at most one
            // per product, so it neither repeats nor drops rows. The grouped sums
            // below add over these repeats.
            var billOfMaterialDetails = await BillOfMaterialDetailsReportService.GetAsync();
            // Sheets holds the order's own posted rows, and ExternalProducedQuantity holds the
            // rows from non-deleted agency orders, using the same posted-row test. The nullable
            // casts let empty or null values fall to zero in the sums below.
            var query = onlyProducedOrders
                .Join(await ProductsReportService.GetAsync(), a => a.ProductId, b => b.Id, (a, b) => new { ProductionOrderRow = a, Product = b })
                .Select(a => new { a.ProductionOrderRow, a.Product, BillOfMaterialDetail = billOfMaterialDetails.FirstOrDefault(b => b.ProductId == a.ProductionOrderRow.ProductId) })
                .Join(await OrdersReportService.GetAsync(), a => a.ProductionOrderRow.Id, b => b.ProductionOrderId, (a, b) => new { a.ProductionOrderRow, a.Product, a.BillOfMaterialDetail, Order = b })
                .Join(await CustomersReportService.GetAsync(), a => a.Order.CustomerId, b => b.Id, (a, b) => new { a.ProductionOrderRow, a.Product, a.BillOfMaterialDetail, a.Order, Customer = b })
                .Select(a => new
                {
                    a.Order,
                    a.Product,
                    a.ProductionOrderRow,
                    a.Customer,
                    a.BillOfMaterialDetail,
                    a.Order.ProducedQuantity,
                    a.Order.SalesPrice,
                    Sheets = a.Order.ProductTransaction.ProductTransactionRows.AsQueryable()
                        .Where(p => !p.Deleted && !p.ProductRow.Deleted && p.ProductionOrderId.HasValue)
                        .Select(p => new { ProductTransactionRow = p, NetAmount = (decimal?)p.NetAmount, MainQuantity = (decimal?)p.MainQuantity }),
                    ExternalProducedQuantity = a.ProductionOrderRow.AgencyOrders.AsQueryable()
                        .Where(d => !d.Deleted)
                        .SelectMany(af => af.ProductTransaction.ProductTransactionRows)
                        .Where(p => !p.Deleted && !p.ProductRow.Deleted && p.ProductionOrderId.HasValue)
                        .Select(p => new { ProductTransactionRow = p, NetAmount = (decimal?)p.NetAmount, MainQuantity = (decimal?)p.MainQuantity })
                });

            // The database is queried once here, and the grouping and sums below run in memory.
            var data = await query.ToArrayAsync();

            // The customer comes from a group's first element, and the null arguments are left
            // unset. DefaultIfEmpty(0) turns a row with no sheets into 0. The sales value adds
            // external main quantities to produced quantity before multiplying by price. For
            // example, produced 10 with external 2 and produced 5 with none, both at price 3, give
            // (10+2)*3 + 5*3 = 51.
            return data
                .GroupBy(x => x.ProductionOrderRow.Id)
                .Select(x => new ProductionOrderRowCostModel(
                    null,
                    null,
                    null,
                    x.ToList().First().Customer,
                    null,
                    x.Sum(y => y.ProducedQuantity),
                    x.Sum(y => y.Sheets.ToList().Select(a => a.NetAmount ?? 0).DefaultIfEmpty(0).Sum()),
                    x.Sum(y => y.Sheets.ToList().Select(c => c.ProductTransactionRow.MainQuantity).DefaultIfEmpty(0).Sum()),
                    x.Sum(y => (y.ProducedQuantity + y.ExternalProducedQuantity.ToList().Select(d => d.ProductTransactionRow.MainQuantity).DefaultIfEmpty(0).Sum()) * y.SalesPrice),
                    x.Sum(y => y.ExternalProducedQuantity.ToList().Select(e => e.NetAmount ?? 0).DefaultIfEmpty(0).Sum()),
                    x.Sum(y => y.ExternalProducedQuantity.ToList().Select(f => f.ProductTransactionRow.MainQuantity).DefaultIfEmpty(0).Sum())))
                .OrderBy(c => c.Customer.Code).ToList();
        }
    }
}
