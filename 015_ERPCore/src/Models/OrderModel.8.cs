using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class OrderModel : BaseModel<Order, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Builds unsaved follow-up orders from a production order; returns an empty list when the
        /// order is not locked, and never adds the orders to the context itself.
        /// </summary>
        public async static Task<List<OrderModel>> GetNewOrdersFromCapacities(OrderModel order, ErpDatabaseContainer dbContext)
        {
            List<OrderModel> newOrders = new List<OrderModel>();
            if (order.Entity.IsLocked == false) 
                return newOrders;

            //Create new OrderModel from linked Quotes
            foreach (ProductionOrderRow productionOrderRow in order.Entity.ProductionOrderRows.Where(x => x.IsDeleted == false))
            {
                // First() throws when a non-deleted production row points to a sales row missing
                // from SalesOrderRows, so that collection must be loaded.
                SalesOrderRow salesOrderRow = order.Entity.SalesOrderRows.Where(x => x.Id == productionOrderRow.SalesOrderRowId).First();

                //Direct quote -> order
                if (salesOrderRow.QuoteRowId.IsNullOrZero() == false)
                {
                    // Selects quote rows whose LinkedQuoteRowId equals the source quote row, not
                    // that quote row itself.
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
                            // Bills that do not allow order creation are skipped, so the result
                            // can hold fewer orders than linked rows.
                            if (BomModel.CanCreateOrder(linkedQuoteRow.BomId, dbContext) == false) 
                                continue;
                            OrderModel newOrderModel = await Task.Run(() => new OrderModel(linkedQuoteRow.Quote, linkedQuoteRow.BomId, linkedQuoteRow.Quantity));
                            // Only the first sales row of the new order gets the quote's terms;
                            // any further rows keep what the constructor gave them.
                            SalesOrderRow newSalesOrderRow = newOrderModel.Entity.SalesOrderRows.FirstOrDefault();
                            if (newSalesOrderRow != null)
                            {
                                newSalesOrderRow.Price = linkedQuoteRow.QuoteRow.Price;
                                using (SalesOrderRowModel newSalesOrderRowModel = new SalesOrderRowModel(newSalesOrderRow))
                                {
                                    // These values come from the quote header, while price and row
                                    // discounts below come from the quote row.
                                    newSalesOrderRowModel.PaymentMethodId = linkedQuoteRow.Quote.PaymentMethodId;
                                    newSalesOrderRowModel.Entity.CarriageTypeId = linkedQuoteRow.Quote.CarriageTypeId;
                                    newSalesOrderRowModel.Entity.TransportTypeId = linkedQuoteRow.Quote.TransportTypeId;
                                    newSalesOrderRowModel.Entity.DeadlineId = linkedQuoteRow.Quote.DeadlineId;
                                    // The Model properties are set here rather than the entity
                                    // fields, so whatever logic those setters carry also runs.
                                    newSalesOrderRowModel.CurrencyId = linkedQuoteRow.Quote.CurrencyId;
                                    newSalesOrderRowModel.Entity.CustomerReference = linkedQuoteRow.Quote.CustomerReference;
                                    newSalesOrderRowModel.Entity.CustomerReferenceRow = linkedQuoteRow.Quote.CustomerReferenceRow;
                                    newSalesOrderRowModel.Entity.CustomerReferenceDate = linkedQuoteRow.Quote.CustomerReferenceDate;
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
                    var linkedProductionslist = await
                        (
                            from x in dbContext.LinkedProductions
                            where
                                x.Bom.ProductId == productionOrderRow.ProductId
                                && x.IsDeleted == false
                            select new
                            {
                                // Ratio is read but not used: the new order takes the production
                                // row's full quantity.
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
                            // No quote is passed, so these orders get no quote terms and no
                            // QuoteRowId.
                            OrderModel newOrderModel = await Task.Run(() => new OrderModel(null, linkedProduction.BomId, productionOrderRow.Quantity));
                            newOrders.Add(newOrderModel);
                        }
                    }
                }

            }
            return newOrders;
        }
    }
}
