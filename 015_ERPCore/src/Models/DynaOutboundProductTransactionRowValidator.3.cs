using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// Validates a new row of an outbound stock transaction against the customer's settings and the
    /// terms of the linked purchase order or delivery. Every check adds a failure and carries on,
    /// so all problems are reported together.
    /// </summary>
    public class DynaOutboundProductTransactionRowValidator : AbstractValidator<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>>
    {
        public DynaOutboundProductTransactionRowValidator()
        {
            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                // Rows already saved are not checked again, so changing a saved transaction's
                // terms does not raise these failures.
                if (!productTransactionRowModel.Entity.IsNew)
                {
                    return;
                }

                // Only checked when the transaction already holds a non-deleted row for a
                // different product; a transaction that has only this product never queries the
                // customer.
                if (!productTransactionRowModel.Entity.ProductTransaction.CustomerId.IsNullOrZero() && !productTransactionRowModel.Entity.ProductId.IsNullOrZero() &&
                    productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows.ToList().Any(x => x.ProductId != productTransactionRowModel.Entity.ProductId && !x.IsDeleted))
                {
                    // A separate short-lived context is used for lookups so nothing is attached to
                    // or tracked by the context that owns the row being validated.
                    using (var context2 = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // DefaultIfEmpty makes a missing customer count as not requiring a single
                        // product, rather than throwing.
                        var mustShipSameProduct = context2.Customers.Where(x => x.Id == productTransactionRowModel.Entity.ProductTransaction.CustomerId).Select(x => x.MustShipSameProduct).DefaultIfEmpty(false).First();
                        if (mustShipSameProduct)
                        {
                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.MustShipSameProductAlert.Label"));
                        }
                    }
                }

                // A new row linked to a purchase order row must carry the same terms on its
                // transaction as that purchase order. Each mismatch adds its own failure, so one
                // row can report several at once.
                if (!productTransactionRowModel.Entity.PurchaseOrderRowId.IsNullOrZero())
                {
                    if (productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows.ToList().Any(x => x.PurchaseOrderRowId.HasValue && !x.IsDeleted))
                    {
                        using (var context2 = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // The supplier is included because the sales agent is compared with
                            // the supplier's agent, not the order's. First throws if the purchase
                            // order row no longer exists.
                            var purchaseOrderRow = context2.PurchaseOrderRows.Include("PurchaseOrder.Supplier").AsNoTracking().Where(x => x.Id == productTransactionRowModel.Entity.PurchaseOrderRowId).First();
                            if (productTransactionRowModel.Entity.ProductTransaction.CarriageTypeId != purchaseOrderRow.PurchaseOrder.CarriageTypeId)
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionCarriageTypeAlert.Label"));
                            }

                            if (productTransactionRowModel.Entity.ProductTransaction.TransportTypeId != purchaseOrderRow.PurchaseOrder.TransportTypeId)
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionTransportTypeAlert.Label"));
                            }

                            if (productTransactionRowModel.Entity.ProductTransaction.PaymentMethodId != purchaseOrderRow.PurchaseOrder.PaymentMethodId)
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionPaymentMethodAlert.Label"));
                            }

                            if (productTransactionRowModel.Entity.ProductTransaction.DeadlineId != purchaseOrderRow.PurchaseOrder.DeadlineId)
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDeadlineAlert.Label"));
                            }

                            if (productTransactionRowModel.Entity.ProductTransaction.CurrencyId != purchaseOrderRow.PurchaseOrder.CurrencyId)
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionCurrencyAlert.Label"));
                            }

                            if (productTransactionRowModel.Entity.ProductTransaction.SalesAgentId != purchaseOrderRow.PurchaseOrder.Supplier.SalesAgentId)
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionSalesAgentAlert.Label"));
                            }

                            if (productTransactionRowModel.Entity.ProductTransaction.ExchangeRateValue != purchaseOrderRow.PurchaseOrder.ExchangeRateValue)
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionExchangeRateValueAlert.Label"));
                            }

                            // Both discounts share one message, so a mismatch in either gives the
                            // same failure.
                            if (productTransactionRowModel.Entity.ProductTransaction.Discount1 != purchaseOrderRow.PurchaseOrder.Discount1 || productTransactionRowModel.Entity.ProductTransaction.Discount2 != purchaseOrderRow.PurchaseOrder.Discount2)
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDiscountAlert.Label"));
                            }
                        }
                    }
                }

                if (!productTransactionRowModel.Entity.DeliveryId.IsNullOrZero())
                {
                    // The comparison runs only when the transaction's collection holds at least
                    // one non-deleted row with a delivery; that collection may include this new
                    // row itself.
                    if (productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows.ToList().Any(x => x.DeliveryId.HasValue && !x.IsDeleted))
                    {
                        using (var context2 = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // First throws if the delivery or the transaction type cannot be
                            // found.
                            var delivery = context2.Deliveries.Include("SalesOrderRow.Order").AsNoTracking().Where(x => x.Id == productTransactionRowModel.Entity.DeliveryId).First();
                            var transactionType = context2.TransactionTypes.Where(x => x.Id == productTransactionRowModel.Entity.ProductTransaction.TransactionTypeId).AsNoTracking().First();
                            // A delivery without its own transaction type never fails this check.
                            // When the types differ, the row still passes if its transaction type
                            // allows linked rows and this row has a linked row set.
                            if (delivery.TransactionTypeId != null && productTransactionRowModel.Entity.ProductTransaction.TransactionTypeId != delivery.TransactionTypeId)
                            {
                                if (!transactionType.IsLinkedProductTransactionRowAvailable || (transactionType.IsLinkedProductTransactionRowAvailable && productTransactionRowModel.Entity.LinkedProductTransactionRowId == null))
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionTransactionTypeAlert.Label"));
                                }
                            }

                            // Every term check below needs the delivery to come from a sales order
                            // row, since the terms are read from that row and its order.
                            if (!delivery.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.SeriesId != delivery.SalesOrderRow.Order.SeriesId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionSeriesAlert.Label"));
                                }
                            }

                            if (!delivery.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.CarriageTypeId != delivery.SalesOrderRow.CarriageTypeId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionCarriageTypeAlert.Label"));
                                }
                            }

                            if (!delivery.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.TransportTypeId != delivery.SalesOrderRow.TransportTypeId)
                                {
                                    // The transport type mismatch fails only when this setting is
                                    // true; Convert.ToBoolean throws on any text other than true
                                    // or false, and returns false when the value is null.
                                    var outboundIsDeliveryTransportTypeBlocking = AppSettings.GetValue<string>("DepositInformations.OutboundIsDeliveryTransportTypeBlocking"); ;
                                    var isDeliveryTransportTypeBlocking = Convert.ToBoolean(outboundIsDeliveryTransportTypeBlocking);
                                    if (isDeliveryTransportTypeBlocking)
                                    {
                                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionTransportTypeAlert.Label"));
                                    }
                                }
                            }

                            if (!delivery.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.PaymentMethodId != delivery.SalesOrderRow.PaymentMethodId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionPaymentMethodAlert.Label"));
                                }
                            }

                            if (!delivery.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.DeadlineId != delivery.SalesOrderRow.DeadlineId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDeadlineAlert.Label"));
                                }
                            }

                            if (!delivery.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.CurrencyId != delivery.SalesOrderRow.CurrencyId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionCurrencyAlert.Label"));
                                }
                            }

                            if (!delivery.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.SalesAgentId != delivery.SalesOrderRow.SalesAgentId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionSalesAgentAlert.Label"));
                                }
                            }

                            if (!delivery.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.SalesAgent2Id != delivery.SalesOrderRow.SalesAgent2Id)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionSalesAgentAlert.Label"));
                                }
                            }

                            if (!delivery.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.Discount1 != delivery.SalesOrderRow.Discount1 || productTransactionRowModel.Entity.ProductTransaction.Discount2 != delivery.SalesOrderRow.Discount2)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDiscountAlert.Label"));
                                }
                            }
                        }
                    }
                }
            });

            // Unlike the other two rules, this one does not return early for existing rows, so
            // edits to a saved row are checked against the customer's limit as well.
            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {

                if (!productTransactionRowModel.Entity.ProductTransaction.CustomerId.IsNullOrZero())
                {
                    using (var context2 = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var maxOutboundAmount = context2.Customers.Where(x => x.Id == productTransactionRowModel.Entity.ProductTransaction.CustomerId).Select(x => x.MaxOutboundAmount ?? 0).DefaultIfEmpty(0).First();
                        // A missing customer or an empty MaxOutboundAmount both yield 0, and 0
                        // means no limit.
                        if (maxOutboundAmount != 0)
                        {
                            // Rows are read from the database rather than from the in-memory
                            // collection, so rows not yet saved are not counted. The includes load
                            // the transaction type and payment method that GetRowAmount may read.
                            var rows = context2.ProductTransactionRows.Where(x => x.ProductTransactionId == productTransactionRowModel.Entity.ProductTransaction.Id && x.Id != productTransactionRowModel.Entity.Id && !x.IsDeleted).Include(x => x.ProductTransaction.TransactionType).Include(x => x.ProductTransaction.PaymentMethod).ToList();
                            var x1 = rows.Select(x => ProductTransactionHelpers.GetRowAmount(x)).ToList();
                            // The limit covers every stored non-deleted row of the transaction
                            // except this one, plus this row's amount from the model; for example,
                            // with a limit of 1000, other rows worth 600 and 300 and this row at
                            // 150, the total of 1050 fails. The cast assumes the model is always a
                            // DynaOutboundProductTransactionRowModel.
                            if ((x1.DefaultIfEmpty(0).Sum() + ((DynaOutboundProductTransactionRowModel)productTransactionRowModel).Amount) > maxOutboundAmount)
                            {
                                context.AddFailure(string.Format(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.MaxOutboundAmountAlert.Label"), Math.Round(maxOutboundAmount,2), ((DynaOutboundProductTransactionRowModel)productTransactionRowModel).Amount, x1.DefaultIfEmpty(0).Sum() + ((DynaOutboundProductTransactionRowModel)productTransactionRowModel).Amount));
                            }
                        }
                    }
                }
            });

            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                if (!productTransactionRowModel.Entity.IsNew)
                {
                    return;
                }

                using (var context2 = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows.ToList().Any(x => !x.IsDeleted) && !productTransactionRowModel.Entity.ProductId.IsNullOrZero())
                    {
                        var firstProduct = productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows.ToList().First(x => !x.IsDeleted);
                        var product = context2.Products.Include("Boms").Where(x => x.Id == firstProduct.ProductId).AsNoTracking().First();
                        var firstBom = product.Boms.FirstOrDefault(x => !x.IsDeleted);
                        var secondBom = context2.Products.Include("Boms").Where(x => x.Id == productTransactionRowModel.Entity.ProductId).AsNoTracking().First().Boms.FirstOrDefault(x => !x.IsDeleted);
                        if (secondBom != null)
                        {
                            // A transaction that began with a type 1 row rejects a new row of any
                            // other type, and one that began with another type rejects a type 1
                            // row; the two failures use different messages so the user knows which
                            // kind the transaction is locked to.
                            if (firstBom != null && (firstBom.Type == 1 && secondBom.Type != 1))
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionOnlySheetOrdersAlert.Label"));
                            }

                            if (firstBom != null && (firstBom.Type != 1 && secondBom.Type == 1))
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionOnlyCasesOrdersAlert.Label"));
                            }
                        }
                    }
                }
            });
        }


    }
}
