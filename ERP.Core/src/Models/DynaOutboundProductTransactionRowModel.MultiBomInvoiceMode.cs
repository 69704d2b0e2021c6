/*
 * Adds one assembled-kit invoice row to an outbound product transaction when the transaction's
 * delivery belongs to a sales order whose MultiBom invoice mode is ReplaceWithAssembledKit. The
 * method reads the order, its component rows with their ratios and the kit row, then checks the
 * transaction's rows against them. It returns 1 when there is nothing to do or the new row saved,
 * and -1 when that save returns null.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        #region Method: _manageMultiBomInvoiceModeOnProductTransactions(ErpDatabaseContainer)
        private int _manageMultiBomInvoiceModeOnProductTransactions(ErpDatabaseContainer dbContext)
        {
            // A missing context is treated as nothing to do, not as a failure.
            if (dbContext == null)
                return 1;
            else
            {
                // Components are the live order rows whose product has no live MultiBom, each
                // paired with its ratio from the order's MultiBom; a product without a matching
                // component row gets ratio zero. MultiBom is the first live order row whose
                // product owns the order's MultiBom, meaning the kit itself.
                var orderResult = dbContext.Deliveries
                    .Where(x => x.Id == Entity.DeliveryId)
                    .Where(x => x.SalesOrderRowId != null)
                    .Where(x => (x.SalesOrderRow.Order.MultiBomId != null)
                        && (x.SalesOrderRow.Order.MultiBomInvoiceType != default(Nullable<MultiBomInvoiceMode>)))
                    .Where(x => (x.SalesOrderRow.Order.MultiBomInvoiceType == MultiBomInvoiceMode.ReplaceWithAssembledKit))
                    .Select(x => new
                    {
                        Order = x.SalesOrderRow.Order,
                        Components = x.SalesOrderRow.Order.SalesOrderRows
                            .Where(y => !y.IsDeleted)
                            .Where(y => !y.Product.MultiBoms.Any(z => !z.IsDeleted))
                            .Select(y => new { ProductId = y.ProductId, Ratio = dbContext.MultiBomComponents
                                .Where(z => z.MultiBomId == y.Order.MultiBomId)
                                .Where(z => z.Bom.ProductId == y.ProductId)
                                .Select(z => z.Ratio)
                                .FirstOrDefault() }),
                        MultiBom = x.SalesOrderRow.Order.SalesOrderRows
                            .Where(y => !y.IsDeleted)
                            .Where(y => y.Product.MultiBoms
                                .Where(z => !z.IsDeleted)
                                .Any(z => z.Id == x.SalesOrderRow.Order.MultiBomId))
                            .Select(y => new { SalesOrderRow = y, Product = y.Product })
                            .FirstOrDefault()
                    })
                    .FirstOrDefault();
                // No qualifying order, or no kit row on it, ends the method with 1.
                if ((orderResult == null) || (orderResult.MultiBom == null))
                    return 1;
                else
                {
                    // A row already linked to the kit product means the kit was added to this
                    // transaction before, so the method stops to avoid adding it twice.
                    var result1 = dbContext.ProductTransactionRows
                        .Where(x => x.ProductTransactionId == Entity.ProductTransactionId)
                        .Where(x => !x.IsDeleted)
                        .Where(x => x.DeliveryId != null)
                        .Where(x => x.Delivery.SalesOrderRowId != null)
                        .Where(x => x.Delivery.SalesOrderRow.SalesOrderId == orderResult.Order.Id)
                        .Where(x => (x.LinkedProductId != null) && (x.LinkedProductId == orderResult.MultiBom.SalesOrderRow.ProductId))
                        .Any();
                    if (result1)
                        return 1;
                    else
                    {
                        // Only this transaction's live rows that come from deliveries of the same
                        // sales order take part in the kit count.
                        var productTransactionRows = dbContext.ProductTransactionRows
                            .Where(x => x.ProductTransactionId == Entity.ProductTransactionId)
                            .Where(x => !x.IsDeleted)
                            .Where(x => x.DeliveryId != null)
                            .Where(x => x.Delivery.SalesOrderRowId != null)
                            .Where(x => x.Delivery.SalesOrderRow.SalesOrderId == orderResult.Order.Id)
                            .ToList();
                        // A kit is built only when these rows cover every component product id, as
                        // checked by ContainsAllItems.
                        if (productTransactionRows.Select(x => x.ProductId).ContainsAllItems(orderResult.Components.Select(x => x.ProductId)))
                        {
                            decimal quantity = default(decimal);
                            bool quantitySet = false;
                            foreach (var item in productTransactionRows)
                            {
                                if (!orderResult.Components.Any(x => x.ProductId == item.ProductId))
                                    continue;
                                // Component rows are set to a zero unit value even when the later
                                // count turns out zero and no kit row is added.
                                item.InvoiceValuePerUnit = default(decimal);
                                // First() cannot fail here, because rows whose product is not a
                                // component were skipped above.
                                var ratio = orderResult.Components.Where(x => x.ProductId == item.ProductId).Select(x => x.Ratio).First();
                                // Each row yields whole kits: quantity 5 at ratio 2 gives
                                // floor(2.5) = 2, and a zero ratio gives zero instead of dividing
                                // by zero.
                                var tempQuantity = ratio == decimal.Zero ? decimal.Zero : Math.Floor(item.MainQuantity / ratio);
                                // The first component row sets the count; every later row keeps
                                // the minimum, including a zero.
                                if (!quantitySet || (tempQuantity < quantity))
                                {
                                    quantity = tempQuantity;
                                    quantitySet = true;
                                }
                            }
                            // With ratios 2 and 3 and quantities 5 and 9, the rows give 2 and 3,
                            // so quantity is 2; a zero count adds no kit row.
                            if (!MathExtensions.IsNullOrZero(quantity))
                            {
                                // Picks the earliest-shipping live delivery of the kit's sales
                                // order row that has no live transaction rows; FirstOrDefault
                                // gives 0 when there is none.
                                var deliveryId = dbContext.Deliveries
                                    .Where(x => x.SalesOrderRowId == orderResult.MultiBom.SalesOrderRow.Id)
                                    .Where(x => !x.IsDeleted)
                                    .Where(x => !x.ProductTransactionRows.Any(y => !y.IsDeleted))
                                    .OrderBy(x => x.ShippingDate)
                                    .Select(x => x.Id)
                                    .FirstOrDefault();
                                // Without a free delivery for the kit, no row is created and the
                                // method still returns 1.
                                if (!MathExtensions.IsNullOrZero(deliveryId))
                                {
                                    // The new row joins the same product transaction, uses the
                                    // product id from the MultiBoms.AssembledInvoiceProductId
                                    // setting, and links to the kit product, which the check above
                                    // looks for on later calls.
                                    using (var productTransactionRowModel = new DynaOutboundProductTransactionRowModel(new ProductTransactionRow()))
                                    {
                                        productTransactionRowModel.Entity.ProductTransaction = Entity.ProductTransaction;
                                        productTransactionRowModel.DeliveryId = deliveryId;
                                        productTransactionRowModel.MainQuantity = quantity;
                                        productTransactionRowModel.Entity.ProductId = AppSettings.GetValue<int>("MultiBoms.AssembledInvoiceProductId");
                                        productTransactionRowModel.Entity.LinkedProductId = orderResult.MultiBom.Product.Id;
                                        // GetNextRowNumber is called here so the new row is
                                        // numbered after the rows already in the context.
                                        productTransactionRowModel.Entity.RowNumber = GetNextRowNumber(dbContext);
                                        return productTransactionRowModel.Save(dbContext) != null ? 1 : -1;
                                    }
                                }
                            }
                        }
                        // Every path that reaches here did not add a row.
                        return 1;
                    }
                }
            }
        }
        #endregion
    }
}
