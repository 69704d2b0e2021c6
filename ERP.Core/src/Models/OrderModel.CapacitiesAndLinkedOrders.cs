/*
 * Derives follow-up production orders for a locked order and reports on its linked production
 * data. GetNewOrdersFromCapacities walks each non-deleted production row, finds its sales row, and
 * then either builds one order per quote row linked to that sales row's quote row, copying the
 * quote's prices and terms, or, when there is no quote row, one order per linked production of the
 * row's product, scaled by its ratio. ManageLinkedProductionOrders returns that list as is, while
 * CheckLinkedProductionOrders turns its production rows into product-code lines. The last two
 * methods open their own database context: one lists BOM codes whose routings use deleted
 * materials, and one copies an order's sales rows into a new order for another customer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class OrderModel : BaseModel<Order, IGenericTable<ITableField>>
    {
        public async static Task<List<OrderModel>> GetNewOrdersFromCapacities(OrderModel order, ErpDatabaseContainer dbContext)
        {
            List<OrderModel> newOrders = new List<OrderModel>();
            // An unlocked order yields an empty list, so only locked orders produce follow-up
            // orders.
            if (order.Entity.IsLocked == false) 
                return newOrders;

            //Create new OrderModel from linked Quotes
            foreach (ProductionOrderRow productionOrderRow in order.Entity.ProductionOrderRows.Where(x => x.IsDeleted == false))
            {
                // The lookup has no IsDeleted filter, and First throws if the production row's
                // sales row is not among the loaded SalesOrderRows.
                SalesOrderRow salesOrderRow = order.Entity.SalesOrderRows.Where(x => x.Id == productionOrderRow.SalesOrderRowId).First();

                //Direct quote -> order
                if (salesOrderRow.QuoteRowId.IsNullOrZero() == false)
                {
                    // Finds the quote rows whose LinkedQuoteRowId points at this sales row's quote
                    // row; BomId is the first non-deleted BOM for each quote row's product, or the
                    // default value when the product has none.
                    var linkedQuoteRows = await
                        (
                            from x in dbContext.QuoteRows
                            where x.LinkedQuoteRowId == salesOrderRow.QuoteRowId && x.IsDeleted == false
                            select new
                            {
                                QuoteRow = x,
                                x.Quote,
                                BomId =
                                (
                                    from y in dbContext.Boms
                                    where
                                        y.ProductId == x.ProductId
                                        && y.IsDeleted == false
                                    select y.Id
                                )
                                .FirstOrDefault(),
                                x.Quantity
                            }
                        )
                        .ToListAsync();

                    if (linkedQuoteRows.Any())
                    {
                        foreach (var linkedQuoteRow in linkedQuoteRows)
                        {
                            // A linked row whose BOM fails CanCreateOrder is skipped without
                            // notice, so the result can hold fewer orders than there are linked
                            // rows.
                            if (BomModel.CanCreateOrder(linkedQuoteRow.BomId, dbContext) == false) 
                                continue;
                            // The constructor runs on the thread pool and takes the quote, the BOM
                            // and the linked quote row's quantity.
                            OrderModel newOrderModel = await Task.Run(() => new OrderModel(linkedQuoteRow.Quote, linkedQuoteRow.BomId, linkedQuoteRow.Quantity));
                            // Only the first sales row of the new order gets the quote's terms; if
                            // the constructor made none, the order is still added with no prices
                            // copied.
                            SalesOrderRow newSalesOrderRow = newOrderModel.Entity.SalesOrderRows.FirstOrDefault();
                            if (newSalesOrderRow != null)
                            {
                                newSalesOrderRow.Price = linkedQuoteRow.QuoteRow.Price;
                                // PaymentMethodId and CurrencyId are set through the row model's
                                // properties, while the other terms go on its Entity or straight
                                // on the row.
                                using (SalesOrderRowModel newSalesOrderRowModel = new SalesOrderRowModel(newSalesOrderRow))
                                {
                                    newSalesOrderRowModel.PaymentMethodId = linkedQuoteRow.Quote.PaymentMethodId;
                                    newSalesOrderRowModel.Entity.CarriageTypeId = linkedQuoteRow.Quote.CarriageTypeId;
                                    newSalesOrderRowModel.Entity.TransportTypeId = linkedQuoteRow.Quote.TransportTypeId;
                                    newSalesOrderRowModel.Entity.DeadlineId = linkedQuoteRow.Quote.DeadlineId;
                                    newSalesOrderRowModel.CurrencyId = linkedQuoteRow.Quote.CurrencyId;
                                    newSalesOrderRowModel.Entity.CustomerReference = linkedQuoteRow.Quote.CustomerReference;
                                    newSalesOrderRowModel.Entity.CustomerReferenceRow = linkedQuoteRow.Quote.CustomerReferenceRow;
                                    newSalesOrderRowModel.Entity.CustomerReferenceDate = linkedQuoteRow.Quote.CustomerReferenceDate;
                                    // QuoteRowId ties the new row back to its source quote row;
                                    // the quote's header discounts fill Discount1/2, while the
                                    // quote row's own discounts fill RowDiscount1/2.
                                    newSalesOrderRow.QuoteRowId = linkedQuoteRow.QuoteRow.Id;
                                    newSalesOrderRow.Price = linkedQuoteRow.QuoteRow.Price;
                                    newSalesOrderRow.Discount1 = linkedQuoteRow.Quote.Discount1;
                                    newSalesOrderRow.Discount2 = linkedQuoteRow.Quote.Discount2;
                                    newSalesOrderRow.RowDiscount1 = linkedQuoteRow.QuoteRow.Discount1;
                                    newSalesOrderRow.RowDiscount2 = linkedQuoteRow.QuoteRow.Discount2;
                                    newSalesOrderRow.PriceDiscount = linkedQuoteRow.QuoteRow.PriceDiscount;
                                }
                            }
                            newOrders.Add(newOrderModel);
                        }
                    }
                }
                //Linked BOM -> order
                else
                {
                    // Matches linked productions through the product of their BOM, not through the
                    // production row's own BOM.
                    var linkedProductionslist = await
                        (
                            from x in dbContext.LinkedProductions
                            where
                                x.Bom.ProductId == productionOrderRow.ProductId
                                && x.IsDeleted == false
                            select new
                            {
                                // Ratio scales the production row's quantity for the new order, rounded up.
                                BomId = x.LinkedBomId,
                                x.Ratio
                            }
                        )
                        .ToListAsync();

                    if (linkedProductionslist.Any())
                    {
                        foreach (var linkedProduction in linkedProductionslist)
                        {
                            if (BomModel.CanCreateOrder(linkedProduction.BomId, dbContext) == false)
                                continue;
                            // No quote is passed, so no prices are copied; for example, a quantity
                            // of 7 with a ratio of 0.5 gives 3.5, which becomes an order for 4.
                            OrderModel newOrderModel = await Task.Run(() => new OrderModel(null, linkedProduction.BomId, Math.Ceiling(productionOrderRow.Quantity * linkedProduction.Ratio)));
                            newOrders.Add(newOrderModel);
                        }
                    }
                }

            }
            // A single production row can add several orders, one per usable linked quote row or
            // linked production.
            return newOrders;
        }

        /// <summary>
        /// The orders the order's linked productions call for (linked quote rows, else the BOMs
        /// linked to its products), built unsaved.
        /// </summary>
        public Task<List<OrderModel>> ManageLinkedProductionOrders(ErpDatabaseContainer dbContext) => GetNewOrdersFromCapacities(this, dbContext);

        /// <summary>
        /// The linked productions the order calls for, one line each (product code and quantity),
        /// to ask whether to make their orders; empty when there is none.
        /// </summary>
        public async Task<string> CheckLinkedProductionOrders(ErpDatabaseContainer dbContext)
        {
            // Builds the same orders ManageLinkedProductionOrders would, but only reads their
            // production rows and discards the rest.
            var newOrders = await GetNewOrdersFromCapacities(this, dbContext);
            var rows = newOrders.SelectMany(x => x.Entity.ProductionOrderRows.Where(y => !y.IsDeleted)).ToList();
            if (!rows.Any())
            {
                return string.Empty;
            }

            // The codes of all products come from one query, and a product missing from it prints
            // an empty code before " x ".
            var productIds = rows.Select(x => x.ProductId).Distinct().ToList();
            var codes = await dbContext.Products.Where(x => productIds.Contains(x.Id)).ToDictionaryAsync(x => x.Id, x => x.Code);
            // For example, code A1 with quantity 2.5 gives "A1 x 2.5", and quantity 3 gives "A1 x
            // 3", since the format drops trailing zeros and keeps at most two decimals.
            return string.Join(Environment.NewLine, rows.Select(x => $"{(codes.TryGetValue(x.ProductId, out var code) ? code : string.Empty)} x {x.Quantity:0.##}"));
        }

        /// <summary>
        /// The codes of the order's BOMs whose routing steps still use a deleted material, one a
        /// line; empty when none does.
        /// </summary>
        public async Task<string> ShowInvalidMaterialsWarningAsync()
        {
            // With no live production rows the method returns at once and opens no database
            // context.
            var productIds = Entity.ProductionOrderRows.Where(x => !x.IsDeleted).Select(x => x.ProductId).Distinct().ToList();
            if (!productIds.Any())
            {
                return string.Empty;
            }

            // Uses a context of its own on the selected connection string, disposed when the codes
            // are returned.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Keeps the components of non-deleted BOMs for these products that have a routing
                // whose live material rows point to a deleted product; Distinct works on codes, so
                // a code shared by several BOMs appears once.
                var codes = await dbContext.BomComponents
                    .Where(x => !x.IsDeleted && !x.Bom.IsDeleted && productIds.Contains(x.Bom.ProductId) && x.BomRoutingId != null)
                    .Where(x => x.BomRouting.BomRoutingMaterials.Any(y => !y.IsDeleted && y.Product.IsDeleted))
                    .Select(x => x.Bom.Code)
                    .Distinct()
                    .ToListAsync();
                return string.Join(Environment.NewLine, codes);
            }
        }

        /// <summary>
        /// A new unlocked order for another customer with the sales rows of the given order
        /// (product, quantity and shipping date), priced and set up with that customer's defaults.
        /// </summary>
        public static Order CreateSalesOrder(int orderId, int customerId)
        {
            // Opens its own context, so the returned order belongs to no context once this method
            // returns.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The source is read untracked along with its sales rows; First throws when no
                // order has this id.
                var source = dbContext.Orders.Include(nameof(Order.SalesOrderRows)).AsNoTracking().First(x => x.Id == orderId);
                // UserId falls back to 0 when no session is open, and only series and type are
                // copied from the source header.
                var order = new Order
                {
                    CustomerId = customerId,
                    Date = DateTime.Today,
                    UserId = SessionHandler.CurrentSession?.UserId ?? 0,
                    IsLocked = false,
                    SeriesId = source.SeriesId,
                    TypeId = source.TypeId,
                };

                // Deleted rows are dropped but the others keep their original RowNumber, so gaps
                // in numbering carry over to the new order.
                foreach (var salesOrderRow in source.SalesOrderRows.Where(x => !x.IsDeleted).OrderBy(x => x.RowNumber))
                {
                    order.SalesOrderRows.Add(BomModel.BuildSalesOrderRow(order, salesOrderRow.RowNumber, salesOrderRow.ProductId, salesOrderRow.Quantity, salesOrderRow.ShippingDate, null));
                }

                // The new order is returned without being added to the context, so the caller has
                // to attach and save it.
                return order;
            }
        }
    }
}
