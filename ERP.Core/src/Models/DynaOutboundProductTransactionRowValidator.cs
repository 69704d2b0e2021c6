/*
 * Runs FluentValidation checks on an outbound product transaction row model. The constructor
 * registers a long list of rules. Most are Custom callbacks over the whole model; the rest are
 * property rules on the entity, with a localized display name. Many custom rules apply only to new
 * rows and compare the row's header (ProductTransaction) with the purchase order, delivery, sales
 * order, customer, product or deposit records it refers to. Each such rule opens and disposes its
 * own ErpDatabaseContainer on the selected connection string. Several rules read AppSettings
 * switches at validation time, and rules that need outbound data cast the model to
 * DynaOutboundProductTransactionRowModel and use its members directly.
 */
using ERP.Core.Components;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionRowValidator : AbstractValidator<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Only registers rules. Nothing is queried here; every database read and setting lookup
        /// happens later, each time the validator runs on a model.
        /// </summary>
        public DynaOutboundProductTransactionRowValidator()
        {
            // Keeps a new row consistent with the rest of its document in three separate checks.
            // The first requires the same product when the customer demands it. The second
            // requires the header terms to match a referenced purchase order. The third requires
            // the header terms to match a referenced delivery and its sales order row.
            base.RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    // Rows that already exist are not compared again, so the checks below only
                    // guard the moment a row is added to a document.
                    if (!productTransactionRowModel.Entity.IsNew)
                    {
                        //Nothing to do
                        return;
                    }

                    // All three parts must hold: the header has a customer, the row has a product,
                    // and some non-deleted row of the header has a different product. For example,
                    // existing rows with product 5 and a new row with product 7 reach the customer
                    // lookup, while a new row with product 5 does not.
                    if (!productTransactionRowModel.Entity.ProductTransaction.CustomerId.IsNullOrZero()
                        && !((int?)productTransactionRowModel.Entity.ProductId).IsNullOrZero()
                        && productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows.ToList().Any(x => x.ProductId != productTransactionRowModel.Entity.ProductId && !x.IsDeleted))
                    {
                        // Each block below creates its own container inside a using, so the
                        // connection is released as soon as that block ends.
                        using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // DefaultIfEmpty().First() turns an unknown customer id into false
                            // instead of an exception. Only a customer whose MustShipSameProduct
                            // flag is true produces the failure.
                            if (erpDatabaseContainer.Customers
                                    .Where(x => x.Id == productTransactionRowModel.Entity.ProductTransaction.CustomerId)
                                    .Select(x => x.MustShipSameProduct)
                                    .DefaultIfEmpty()
                                    .First())
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.MustShipSameProductAlert.Label"));
                            }
                        }
                    }

                    // Runs only when this row references a purchase order row and at least one
                    // non-deleted row in the header's collection also carries a
                    // PurchaseOrderRowId.
                    if (!productTransactionRowModel.Entity.PurchaseOrderRowId.IsNullOrZero()
                        && productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows.ToList().Any(x => x.PurchaseOrderRowId != null && !x.IsDeleted))
                    {
                        using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // The Include loads PurchaseOrder and its Supplier with the row, so
                            // the comparisons below read both without further queries. First
                            // throws if the id is not found, and AsNoTracking keeps the read-only
                            // entity out of the context's change tracking.
                            var purchaseOrderRow = (from x in erpDatabaseContainer.PurchaseOrderRows.Include("PurchaseOrder.Supplier") where x.Id == productTransactionRowModel.Entity.PurchaseOrderRowId select x)
                                                    .AsNoTracking()
                                                    .First();

                            // Every comparison below is independent and adds its own failure, so a
                            // header that differs from the purchase order in three terms gets
                            // three messages.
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
                            // The header's sales agent is compared with the supplier's sales
                            // agent, not with a field of the purchase order.
                            if (productTransactionRowModel.Entity.ProductTransaction.SalesAgentId != purchaseOrderRow.PurchaseOrder.Supplier.SalesAgentId)
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionSalesAgentAlert.Label"));
                            }
                            // Exact equality is required. An exchange rate that differs in any
                            // digit, however small, fails.
                            if (productTransactionRowModel.Entity.ProductTransaction.ExchangeRateValue != purchaseOrderRow.PurchaseOrder.ExchangeRateValue)
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionExchangeRateValueAlert.Label"));
                            }
                            // A single message covers both discounts, and it is added when either
                            // of the two differs.
                            if (productTransactionRowModel.Entity.ProductTransaction.Discount1 != purchaseOrderRow.PurchaseOrder.Discount1
                                || productTransactionRowModel.Entity.ProductTransaction.Discount2 != purchaseOrderRow.PurchaseOrder.Discount2)
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDiscountAlert.Label"));
                            }
                        }
                    }

                    // Runs only when this row references a delivery and at least one non-deleted
                    // row in the header's collection has a DeliveryId.
                    if (!productTransactionRowModel.Entity.DeliveryId.IsNullOrZero()
                        && productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows.ToList().Any(x => x.DeliveryId != null && !x.IsDeleted))
                    {
                        using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Despite its name, firstProductTransactionRow holds the Delivery
                            // referenced by this row. It is loaded with its SalesOrderRow and that
                            // row's Order so that the series check can reach the order. First
                            // throws if the delivery is missing.
                            var firstProductTransactionRow = (from x in erpDatabaseContainer.Deliveries.Include("SalesOrderRow.Order")
                                                              where x.Id == productTransactionRowModel.Entity.DeliveryId
                                                              select x)
                                                             .AsNoTracking()
                                                             .First();

                            // Loads the header's transaction type so that its
                            // IsLinkedProductTransactionRowAvailable flag can decide whether a
                            // differing type is tolerated.
                            var transactionType = (from x in erpDatabaseContainer.TransactionTypes
                                                   where x.Id == productTransactionRowModel.Entity.ProductTransaction.TransactionTypeId
                                                   select x)
                                                  .AsNoTracking()
                                                  .First();

                            // The type check applies only when the delivery carries its own
                            // transaction type and that type differs from the header's; a delivery
                            // with no type never fails here.
                            if (firstProductTransactionRow.TransactionTypeId != null
                                && productTransactionRowModel.Entity.ProductTransaction.TransactionTypeId != firstProductTransactionRow.TransactionTypeId)
                            {
                                // If the header's type allows linked rows, a type mismatch is
                                // accepted only when this row has a LinkedProductTransactionRowId.
                                // Otherwise the mismatch always fails. Example: the delivery has
                                // type 3 and the header type 5, linked rows are allowed, and
                                // LinkedProductTransactionRowId is null, so the failure is added.
                                if (transactionType.IsLinkedProductTransactionRowAvailable)
                                {
                                    if (!transactionType.IsLinkedProductTransactionRowAvailable || productTransactionRowModel.Entity.LinkedProductTransactionRowId != null)
                                    {
                                        // Ok
                                    }
                                    else
                                    {
                                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionTransactionTypeAlert.Label"));
                                    }
                                }
                                else
                                {
                                    // The header's type does not allow linked rows, so any
                                    // mismatch with the delivery's type is reported.
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionTransactionTypeAlert.Label"));
                                }
                            }
                            // Each of the following checks needs the delivery to come from a sales
                            // order row. The series is taken from that row's Order, while the
                            // later terms are taken from the sales order row itself.
                            if (!firstProductTransactionRow.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.SeriesId != firstProductTransactionRow.SalesOrderRow.Order.SeriesId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionSeriesAlert.Label"));
                                }
                            }
                            // The carriage type is compared with the sales order row, not with the
                            // order header.
                            if (!firstProductTransactionRow.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.CarriageTypeId != firstProductTransactionRow.SalesOrderRow.CarriageTypeId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionCarriageTypeAlert.Label"));
                                }
                            }
                            // A transport type mismatch is reported only when the blocking setting
                            // below is on; otherwise it passes silently.
                            if (!firstProductTransactionRow.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.TransportTypeId != firstProductTransactionRow.SalesOrderRow.TransportTypeId)
                                {
                                    // The setting is read as a string and converted with
                                    // Convert.ToBoolean. That accepts "True" or "False" in any
                                    // letter case and returns false for a null string, so a
                                    // missing value means not blocking. Any other text throws a
                                    // FormatException.
                                    var isDeliveryTransportTypeBlocking = Convert.ToBoolean(AppSettings.GetValue<string>("DepositInformations.OutboundIsDeliveryTransportTypeBlocking"));
                                    if (isDeliveryTransportTypeBlocking)
                                    {
                                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionTransportTypeAlert.Label"));
                                    }
                                }
                            }
                            if (!firstProductTransactionRow.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.PaymentMethodId != firstProductTransactionRow.SalesOrderRow.PaymentMethodId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionPaymentMethodAlert.Label"));
                                }
                            }
                            if (!firstProductTransactionRow.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.DeadlineId != firstProductTransactionRow.SalesOrderRow.DeadlineId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDeadlineAlert.Label"));
                                }
                            }
                            if (!firstProductTransactionRow.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.CurrencyId != firstProductTransactionRow.SalesOrderRow.CurrencyId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionCurrencyAlert.Label"));
                                }
                            }
                            // The two sales agent checks share one message key, so a row that
                            // differs in both SalesAgentId and SalesAgent2Id shows the same text
                            // twice.
                            if (!firstProductTransactionRow.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.SalesAgentId != firstProductTransactionRow.SalesOrderRow.SalesAgentId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionSalesAgentAlert.Label"));
                                }
                            }
                            if (!firstProductTransactionRow.SalesOrderRowId.IsNullOrZero())
                            {
                                if (productTransactionRowModel.Entity.ProductTransaction.SalesAgent2Id != firstProductTransactionRow.SalesOrderRow.SalesAgent2Id)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionSalesAgentAlert.Label"));
                                }
                            }
                            if (!firstProductTransactionRow.SalesOrderRowId.IsNullOrZero())
                            {
                                // As with the purchase order, one message is added when either
                                // discount differs from the sales order row's value.
                                if (productTransactionRowModel.Entity.ProductTransaction.Discount1 != firstProductTransactionRow.SalesOrderRow.Discount1
                                    || productTransactionRowModel.Entity.ProductTransaction.Discount2 != firstProductTransactionRow.SalesOrderRow.Discount2)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDiscountAlert.Label"));
                                }
                            }
                        }
                    }
                });

            // Keeps a document from mixing products whose first active BOM is of the Cases type
            // with products whose BOM is not. The comparison uses the first non-deleted row of the
            // document as the reference.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    // Existing rows skip this check, so only a row being added can be rejected for
                    // a BOM type mismatch.
                    if (!productTransactionRowModel.Entity.IsNew)
                    {
                        //Nothing to do
                        return;
                    }

                    using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Needs at least one non-deleted row in the header's collection, as a
                        // reference, and a product on this row.
                        if (productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows.ToList().Any(x => !x.IsDeleted)
                            && !((int?)productTransactionRowModel.Entity.ProductId).IsNullOrZero())
                        {
                            // The reference is the first non-deleted row in the collection's
                            // enumeration order. If that row is this row itself, both sides are
                            // the same product and no failure can follow.
                            var firstProductId = productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows
                                .ToList()
                                .Where(x => !x.IsDeleted)
                                .First()
                                .ProductId;

                            // The Include loads the product's BOMs in the same query. First throws
                            // if the reference product id does not exist.
                            var firstProduct = (from x in erpDatabaseContainer.Products.Include("Boms")
                                                where x.Id == firstProductId
                                                select x)
                                               .AsNoTracking()
                                               .First();
                            // Only the first non-deleted BOM of each product decides its type; any
                            // further BOMs are ignored.
                            var firstProductBom = firstProduct.Boms
                                .FirstOrDefault(x => !x.IsDeleted);

                            // Loads the row's own product with its BOMs, in the same way as the
                            // reference product.
                            var currentProduct = (from x in erpDatabaseContainer.Products.Include("Boms")
                                                  where x.Id == productTransactionRowModel.Entity.ProductId
                                                  select x)
                                                 .AsNoTracking()
                                                 .First();
                            var currentProductBom = currentProduct.Boms
                                .FirstOrDefault(x => !x.IsDeleted);

                            // A product without an active BOM never fails, and neither does a
                            // reference product without one, because both branches below require
                            // firstProductBom to be non-null.
                            if (currentProductBom != null)
                            {
                                // Example: the reference product's BOM is Cases and the new
                                // product's BOM is of another type, so the first message is added.
                                // The opposite case is handled by the next condition, so at most
                                // one of the two messages can appear.
                                if (firstProductBom != null && firstProductBom.Type == BomTypes.Cases && currentProductBom.Type != BomTypes.Cases)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionOnlySheetOrdersAlert.Label"));
                                }
                                if (firstProductBom != null && firstProductBom.Type != BomTypes.Cases && currentProductBom.Type == BomTypes.Cases)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionOnlyCasesOrdersAlert.Label"));
                                }
                            }
                        }
                    }
                });

            // Applies the customer's order admission policy to rows added from a delivery. Under
            // one setting, a document may only collect deliveries of one sales order. Under the
            // other, the deliveries must share customer reference, reference row and reference
            // date. The policy applies only when the transaction type's account type is customer.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    // Only new rows are checked; changing an existing row does not re-apply the
                    // admission policy.
                    if (!productTransactionRowModel.Entity.IsNew)
                    {
                        //Nothing to do
                        return;
                    }

                    // Without both a delivery on the row and a customer on the header, there is
                    // nothing to compare.
                    if (productTransactionRowModel.Entity.DeliveryId.IsNullOrZero() || productTransactionRowModel.Entity.ProductTransaction.CustomerId.IsNullOrZero())
                    {
                        return;
                    }

                    // CustomerModel is built from the header's customer id and shares this
                    // container. The int cast relies on the check above having excluded an empty
                    // customer id. Both models below are disposed when their using blocks end.
                    using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    using (var customerModel = new CustomerModel(
                        (int)productTransactionRowModel.Entity.ProductTransaction.CustomerId,
                        erpDatabaseContainer))
                    {
                        // The transaction type is read without tracking and wrapped in
                        // DynaTransactionTypeModel, which exposes the account type flag used next.
                        using (var dynaTransactionTypeModel = new DynaTransactionTypeModel(
                            (from x in erpDatabaseContainer.TransactionTypes where x.Id == productTransactionRowModel.Entity.ProductTransaction.TransactionTypeId select x)
                            .AsNoTracking()
                            .First()))
                        {
                            // Customers whose admission setting is IsOrderAdmissionIdNoRules, and
                            // transaction types whose account type is not customer, skip every
                            // check below.
                            if (dynaTransactionTypeModel.IsAccountTypeIdCustomer && !customerModel.IsOrderAdmissionIdNoRules)
                            {
                                // The first non-deleted row of the document is the reference that
                                // the new row must agree with.
                                var firstProductTransactionRow = productTransactionRowModel.Entity.ProductTransaction
                                    .ProductTransactionRows
                                    .ToList()
                                    .FirstOrDefault(x => !x.IsDeleted);

                                // No reference row means this is the first line of the document,
                                // which is always admitted.
                                if (firstProductTransactionRow == null)
                                {
                                    return;
                                }
                                else if (firstProductTransactionRow != null && firstProductTransactionRow.DeliveryId == null)
                                {
                                    // The reference row has no delivery, but the new row does
                                    // (guaranteed by the early return above). Under either active
                                    // policy that cannot match, so each active policy adds its
                                    // message and the rule stops. Example: a customer set to same
                                    // order, whose first row was typed by hand, gets the
                                    // same-order failure when a delivery row is added.
                                    if (customerModel.IsOrderAdmissionIdSameOrder)
                                    {
                                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionOrderAdmissionSameOrderAlert.Label"));
                                    }
                                    if (customerModel.IsOrderAdmissionIdSameCustomerReference)
                                    {
                                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionOrderAdmissionSameCustomerReferenceAlert.Label"));
                                    }
                                    return;
                                }

                                // Both deliveries are loaded with SalesOrderRow and its Order,
                                // because the reference fallbacks below read fields from all three
                                // levels. First throws if either delivery id is missing.
                                var currentOutboundDelivery = (from x in erpDatabaseContainer.Deliveries.Include("SalesOrderRow").Include("SalesOrderRow.Order")
                                                               where x.Id == productTransactionRowModel.Entity.DeliveryId
                                                               select x)
                                                               .AsNoTracking()
                                                               .First();

                                var firstOutboundDelivery = (from x in erpDatabaseContainer.Deliveries.Include("SalesOrderRow").Include("SalesOrderRow.Order")
                                                             where x.Id == firstProductTransactionRow.DeliveryId
                                                             select x)
                                                            .AsNoTracking()
                                                            .First();

                                // The null-conditional makes a delivery without a sales order row
                                // compare as null. Two such deliveries therefore pass, while one
                                // with an order and one without fail. After this failure the rule
                                // returns, so the reference checks are skipped.
                                if (customerModel.IsOrderAdmissionIdSameOrder
                                    && firstOutboundDelivery.SalesOrderRow?.SalesOrderId != currentOutboundDelivery.SalesOrderRow?.SalesOrderId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionOrderAdmissionSameOrderAlert.Label"));
                                    return;

                                }
                                // The same-customer-reference policy compares three values per
                                // delivery: the reference text, the reference row and the
                                // reference date. Each is resolved from delivery, then sales order
                                // row, then order.
                                if (customerModel.IsOrderAdmissionIdSameCustomerReference)
                                {
                                    // The reference falls back from delivery to sales order row to
                                    // order when a level is null or empty.
                                    var firstCustomerReference = !string.IsNullOrEmpty(firstOutboundDelivery.CustomerReference)
                                        ? firstOutboundDelivery.CustomerReference
                                        : !string.IsNullOrEmpty(firstOutboundDelivery.SalesOrderRow.CustomerReference)
                                            ? firstOutboundDelivery.SalesOrderRow.CustomerReference
                                            : !string.IsNullOrEmpty(firstOutboundDelivery.SalesOrderRow.Order.CustomerReference)
                                                ? firstOutboundDelivery.SalesOrderRow.Order.CustomerReference
                                                : "";

                                    // The current delivery's reference text is resolved with the
                                    // same fallback as the reference row's; both fall back to an
                                    // empty string when no level has one.
                                    var currentCustomerReference = !string.IsNullOrEmpty(currentOutboundDelivery.CustomerReference)
                                        ? currentOutboundDelivery.CustomerReference
                                        : !string.IsNullOrEmpty(currentOutboundDelivery.SalesOrderRow.CustomerReference)
                                            ? currentOutboundDelivery.SalesOrderRow.CustomerReference
                                            : !string.IsNullOrEmpty(currentOutboundDelivery.SalesOrderRow.Order.CustomerReference)
                                                ? currentOutboundDelivery.SalesOrderRow.Order.CustomerReference
                                                : "";

                                    // The reference row uses ?? rather than a string check, so
                                    // only a null value moves on to the next level.
                                    var firstCustomerReferenceRow = firstOutboundDelivery.CustomerReferenceRow
                                        ?? firstOutboundDelivery.SalesOrderRow.CustomerReferenceRow
                                            ?? firstOutboundDelivery.SalesOrderRow.Order.CustomerReferenceRow
                                                ?? null;

                                    var currentCustomerReferenceRow = currentOutboundDelivery.CustomerReferenceRow
                                        ?? currentOutboundDelivery.SalesOrderRow.CustomerReferenceRow
                                            ?? currentOutboundDelivery.SalesOrderRow.Order.CustomerReferenceRow
                                                ?? null;

                                    // The reference date falls back the same way. Two deliveries
                                    // with no date at any level compare as equal nulls.
                                    DateTime? firstCustomerReferenceDate = firstOutboundDelivery.CustomerReferenceDate
                                        ?? firstOutboundDelivery.SalesOrderRow.CustomerReferenceDate
                                            ?? firstOutboundDelivery.SalesOrderRow.Order.CustomerReferenceDate
                                                ?? null;

                                    DateTime? currentCustomerReferenceDate = currentOutboundDelivery.CustomerReferenceDate
                                        ?? currentOutboundDelivery.SalesOrderRow.CustomerReferenceDate
                                            ?? currentOutboundDelivery.SalesOrderRow.Order.CustomerReferenceDate
                                                ?? null;

                                    // When this CustomizedCode switch is on, only the reference
                                    // date and the reference text are compared and the reference
                                    // row is ignored. The rule returns either way, so the general
                                    // comparison below is not reached.
                                    if (CustomizedCode.IsRalvoro())
                                    {
                                        // Any difference in either value adds the failure, under
                                        // the same-order message key.
                                        if (currentCustomerReferenceDate != firstCustomerReferenceDate
                                            || firstCustomerReference != currentCustomerReference)
                                        {
                                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionOrderAdmissionSameOrderAlert.Label"));
                                        }
                                        return;
                                    }

                                    // Otherwise all three values must agree. Example: both
                                    // deliveries have reference text "A" and the same date, but
                                    // reference rows 1 and 2, so the failure is added.
                                    if (firstCustomerReferenceDate != currentCustomerReferenceDate
                                        || firstCustomerReferenceRow != currentCustomerReferenceRow
                                        || firstCustomerReference != currentCustomerReference)
                                    {
                                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionOrderAdmissionSameOrderAlert.Label"));
                                        return;
                                    }
                                }
                            }
                            // Ends the callback for every path that reached the transaction type
                            // model.
                            return;
                        }
                    }
                });

            // Forbids third-party product categories on transaction types flagged as fiscal load
            // or unload. Unlike the rules above, this one also runs for existing rows.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    if (!productTransactionRowModel.Entity.ProductCategoryId.IsNullOrZero())
                    {
                        // The transaction type and the category are each read with First, which
                        // throws if the header's type or the row's category id does not exist.
                        using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        using (var dynaTransactionTypeModel = new DynaTransactionTypeModel(
                            (from x in erpDatabaseContainer.TransactionTypes where x.Id == productTransactionRowModel.Entity.ProductTransaction.TransactionTypeId select x)
                            .AsNoTracking()
                            .First()))
                        {
                            var productCategory = (from x in erpDatabaseContainer.ProductCategories
                                                   where x.Id == productTransactionRowModel.Entity.ProductCategoryId
                                                   select x)
                                                  .AsNoTracking()
                                                  .First();

                            // Categories that are not third party pass without looking at the
                            // transaction type flags.
                            if (productCategory.IsThirdParty)
                            {
                                if (dynaTransactionTypeModel.IsIsFiscalIdLoad || dynaTransactionTypeModel.IsIsFiscalIdUnload)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionProductCategoryAlert.Label"));
                                }
                            }
                        }
                    }
                });

            // Checks that an outbound row does not take more provisional stock than is available,
            // either in the product's current stock or in the batch's stock. For existing rows
            // whose batch is unchanged, the stored quantity is swapped for the new one.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The rule uses outbound-specific members (ProductCurrentStock,
                        // ProductGroupModel, BatchAvailableStock), so it works on the model
                        // through this cast.
                        var outboundProductTransactionRowModel = productTransactionRowModel as DynaOutboundProductTransactionRowModel;

                        // The stock figure is taken from the model as it stands when validation
                        // runs, not re-queried here.
                        var productCurrentStock = outboundProductTransactionRowModel.ProductCurrentStock;
                        var connectBatchToCustomer = AppSettings.GetValue<bool>("DepositInformations.ConnectBatchToCustomer");
                        // The configured id of the Udc product category; only rows in that
                        // category go on to the stock check.
                        var udcProductCategory = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductCategories:Udc");

                        // The stock check runs only when all of these hold: the product group
                        // handles provisional stock, the header has a deposit, and the header does
                        // not only update accounting. The group must not be UDC handled, the row's
                        // category must equal the configured Udc id, and either
                        // connectBatchToCustomer is false or the header has no customer. Example:
                        // category 4 with a Udc setting of 4, connectBatchToCustomer false and a
                        // deposit set goes on to the check.
                        if (!outboundProductTransactionRowModel.ProductGroupModel.IsProvisionalStockHandled
                    || ((int?)outboundProductTransactionRowModel.Entity.ProductTransaction.DepositId).IsNullOrZero()
                    || outboundProductTransactionRowModel.Entity.ProductTransaction.ShouldUpdateOnlyAccounting
                    || outboundProductTransactionRowModel.ProductGroupModel.Entity.IsUdcHandled
                    || ((connectBatchToCustomer != false && !outboundProductTransactionRowModel.Entity.ProductTransaction.CustomerId.IsNullOrZero())
                        || outboundProductTransactionRowModel.Entity.ProductCategoryId != udcProductCategory))
                        {
                            //Nothing to do
                            return;
                        }
                        else
                        {
                            // The pattern match gives a typed ProductTransactionRow for the
                            // comparisons below. Any other entity type ends the rule without a
                            // failure.
                            if (!(outboundProductTransactionRowModel.Entity is ProductTransactionRow productTransactionRow))
                            {
                                //Nothing to do
                                return;
                            }

                            // Starts as passing; only the comparisons below can set it to false.
                            var condition = true;

                            // New rows, and existing rows whose stored batch data differs from the
                            // current values, are checked against the full available stock. The
                            // stored values are projected into an anonymous type with the same
                            // property names as the local one, and anonymous-type Equals compares
                            // property values. So any change to BatchId, BatchExpirationDate or
                            // ArrivalDate takes this branch.
                            if (productTransactionRow.IsNew
                                || (productTransactionRow.Id != 0 &&
                                !erpDatabaseContainer.ProductTransactionRows
                                .Where(x => x.Id == productTransactionRow.Id)
                                .Select(x => new { Batch = new { x.BatchId, x.BatchExpirationDate, x.ArrivalDate } })
                                .First()
                                .Equals(
                                new
                                {
                                    Batch = new { productTransactionRow.BatchId, productTransactionRow.BatchExpirationDate, productTransactionRow.ArrivalDate }
                                })))
                            {
                                // A null or zero batch stock means the batch figure is not used,
                                // and the product's current stock applies instead. Example: batch
                                // stock 0, current stock 10 and MainQuantity 12 give false, which
                                // fails.
                                if (outboundProductTransactionRowModel.BatchAvailableStock.IsNullOrZero())
                                {
                                    condition = productCurrentStock >= outboundProductTransactionRowModel.Entity.MainQuantity;
                                }
                                else
                                {
                                    condition = outboundProductTransactionRowModel.BatchAvailableStock >= outboundProductTransactionRowModel.Entity.MainQuantity;
                                }
                            }
                            else
                            {
                                // An existing row with the same batch re-reads its stored quantity
                                // and stored batch stock. The quantity already booked is taken out
                                // and the new one put in before testing.
                                var stock = (from x in erpDatabaseContainer.ProductTransactionRows
                                             where x.Id == productTransactionRow.Id
                                             select
                                                new
                                                {
                                                    x.MainQuantity,
                                                    x.BatchAvailableStock
                                                })
                                             .AsNoTracking()
                                             .First();

                                // The choice between batch and product stock here is driven by the
                                // stored BatchAvailableStock, not by the model's value.
                                if (stock.BatchAvailableStock.IsNullOrZero())
                                {
                                    // Example: current stock 5, stored quantity 3 and new quantity
                                    // 2 give 5 - 3 + 2 = 4, which is at least 0 and passes. A
                                    // stored quantity of 3 with a new quantity of -4 would give -2
                                    // and fail.
                                    condition = (productCurrentStock - stock.MainQuantity + productTransactionRow.MainQuantity) >= 0;
                                }
                                else
                                {
                                    condition = (stock.BatchAvailableStock - stock.MainQuantity + productTransactionRow.MainQuantity) >= 0;
                                }
                            }

                            if (condition == false)
                            {
                                // The message shows the row's quantity made negative with -1 *
                                // Math.Abs, passed through BatchHelper.HorizontalStockManagement,
                                // and rounded to the model's DecimalsNumber. For example, 12.345
                                // is passed in as -12.345 and the result is rounded to 2 decimals
                                // when DecimalsNumber is 2.
                                context.AddFailure(string.Format(Resources.Entities_ProductTransactionRow_Properties_TransactionMainQuantityProvisionalStockInvalidAlert_Label,
                                    Math.Round(BatchHelper.HorizontalStockManagement(-1 * Math.Abs(outboundProductTransactionRowModel.Entity.MainQuantity)), outboundProductTransactionRowModel.DecimalsNumber)
                                    )
                                );
                            }
                        }
                    }
                });

            // For UDC-handled rows, the pallet detail lines must add up exactly to the row's main
            // quantity.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    var outboundProductTransactionRowModel = productTransactionRowModel as DynaOutboundProductTransactionRowModel;

                    if (outboundProductTransactionRowModel.IsUdcHandled)
                    {
                        // Deleted pallet lines are left out. An empty list sums to 0, so any
                        // non-zero main quantity without pallet lines fails.
                        var detailsSumQuantity = outboundProductTransactionRowModel.Entity.ProductTransactionRowPallets
                            .ToList()
                            .Where(x => !x.IsDeleted)
                            .Sum(x => x.Quantity);

                        // Example: pallets of 10 and 15 give 25. A main quantity of 25 passes,
                        // while 20 fails with 25 and 20 filled into the message.
                        if (detailsSumQuantity != outboundProductTransactionRowModel.Entity.MainQuantity)
                        {
                            context.AddFailure(string.Format(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionMainQuantityAlert.Label"),
                                detailsSumQuantity,
                                outboundProductTransactionRowModel.Entity.MainQuantity));
                        }
                    }
                });

            // A second discount is only allowed on top of a first one. Discount1 of 0 (or null)
            // with Discount2 of 5 fails, while Discount1 of 5 with no Discount2 passes.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    if (productTransactionRowModel.Entity.Discount1.IsNullOrZero() && !productTransactionRowModel.Entity.Discount2.IsNullOrZero())
                    {
                        // If the resource is null, the ?? turns it into an empty message rather
                        // than passing null to AddFailure.
                        context.AddFailure(Resources.Validator_ValidationRules_Custom_ProductTransactionRows_RowDiscounts ?? "");
                    }
                });

            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    var outboundProductTransactionRowModel = productTransactionRowModel as DynaOutboundProductTransactionRowModel;

                    // A product category is required on the row unless the document's transaction
                    // type marks invoicing as not managed (IsInvoicingIdNotMenaged).
                    if (!outboundProductTransactionRowModel.OutboundProductTransactionModel.TransactionTypeModel.IsInvoicingIdNotMenaged
                        && outboundProductTransactionRowModel.Entity.ProductCategoryId.IsNullOrZero())
                    {
                        context.AddFailure(Resources.Validator_ValidationRules_Custom_ProductTransactionRows_ProductCategory ?? "");
                    }
                });

            // When the setting is on, all rows of one document must share a single invoice measure
            // unit. The comparison is made against the document's stored, non-deleted rows other
            // than this one, so sibling rows not yet saved are not seen.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    // A row without an invoice measure unit skips this check; the NotEqual and
                    // NotNull rules further down deal with that case.
                    if (!productTransactionRowModel.Entity.InvoiceMeasureUnitId.IsNullOrZero()
                        && AppSettings.GetValue<bool>("DepositInformations.ShouldDocumentHaveOnlyOneInvoiceMeasureUnit") == true)
                    {
                        using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Any stored sibling with a different unit fails; the Id filter keeps
                            // a saved row from being compared with its own stored copy.
                            if (erpDatabaseContainer.ProductTransactionRows
                                .Any(x => !x.IsDeleted
                                    && x.ProductTransactionId == productTransactionRowModel.Entity.ProductTransactionId
                                    && x.Id != productTransactionRowModel.Entity.Id
                                    && x.InvoiceMeasureUnitId != productTransactionRowModel.Entity.InvoiceMeasureUnitId))
                            {
                                // The same filter is run again to fetch the code of the first
                                // differing unit, which is filled into the warning text.
                                context.AddFailure(string.Format(App.Resources.GetByKey("Settings.Items.DepositInformations.ShouldDocumentHaveOnlyOneInvoiceMeasureUnitWarning"),
                                    erpDatabaseContainer.ProductTransactionRows
                                    .Where(x => !x.IsDeleted
                                        && x.ProductTransactionId == productTransactionRowModel.Entity.ProductTransactionId
                                        && x.Id != productTransactionRowModel.Entity.Id
                                        && x.InvoiceMeasureUnitId != productTransactionRowModel.Entity.InvoiceMeasureUnitId)
                                    .Select(x => x.InvoiceMeasureUnit.Code)
                                    .First()));
                            }
                        }
                    }
                });

            // The When conditions are evaluated on each validation run against the document's
            // transaction type. Here, a mandatory reference of sales-order kind requires the row
            // to point at a delivery.
            When(productTransactionRowModel => (productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.Entity.IsReferenceMandatory
                && (productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder, () =>
                {
                    RuleFor(productTransactionRowModel => productTransactionRowModel)
                        .Custom((productTransactionRowModel, context) =>
                        {
                            if (productTransactionRowModel.Entity.DeliveryId == null)
                            {
                                context.AddFailure(Resources.Entities_ProductTransactionRow_Properties_SalesOrderMissingAlert_Label);
                            }
                        });
                });

            // A mandatory reference of any other kind is satisfied by either a sales order row or
            // a production order row.
            When(productTransactionRowModel => (productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.Entity.IsReferenceMandatory
                 && !(productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder, () =>
                 {
                     RuleFor(productTransactionRowModel => productTransactionRowModel)
                         .Custom((productTransactionRowModel, context) =>
                         {
                             if (productTransactionRowModel.Entity.SalesOrderRowId == null && productTransactionRowModel.Entity.ProductionOrderRowId == null)
                             {
                                 context.AddFailure(Resources.Entities_ProductTransactionRow_Properties_ReferenceMissingAlert_Label);
                             }
                         });
                 });

            // This check is independent of the previous one. A type flagged for both can report
            // two messages for the same missing reference.
            When(productTransactionRowModel => (productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.Entity.IsProductionOrderReferenceMandatory, () =>
                 {
                     RuleFor(productTransactionRowModel => productTransactionRowModel)
                         .Custom((productTransactionRowModel, context) =>
                         {
                             if (productTransactionRowModel.Entity.SalesOrderRowId == null && productTransactionRowModel.Entity.ProductionOrderRowId == null)
                             {
                                 context.AddFailure(Resources.Entities_ProductTransactionRow_Properties_TransactionProductionOrderMissingAlert_Label);
                             }
                         });
                 });

            // Transaction types that require a linked row reject rows whose
            // LinkedProductTransactionRowId is null.
            When(productTransactionRowModel => (productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.Entity.IsLinkedProductTransactionRowMandatory, () =>
                 {
                     RuleFor(productTransactionRowModel => productTransactionRowModel)
                         .Custom((productTransactionRowModel, context) =>
                         {
                             if (productTransactionRowModel.Entity.LinkedProductTransactionRowId == null)
                             {
                                 context.AddFailure(Resources.Entities_ProductTransactionRow_Properties_TransactionLinkedProductTransactionRowMissingAlert_Label);
                             }
                         });
                 });

            // When the setting is on, non-UDC products cannot be unloaded beyond their current
            // stock.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    if (!AppSettings.GetValue<bool>("DepositInformations.ShouldNegativeStockBlockNonUdcUnload"))
                    {
                        //Nothing to do
                        return;
                    }

                    using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var outboundProductTransactionRowModel = productTransactionRowModel as DynaOutboundProductTransactionRowModel;

                        // The configured id of the descriptive product type, whose products carry
                        // no stock to check.
                        var descriptiveProductTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Descriptive");

                        // UDC-handled rows, rows without a product, and products of the
                        // descriptive type are left out.
                        if (outboundProductTransactionRowModel.IsUdcHandled
                            || ((int?)productTransactionRowModel.Entity.ProductId).IsNullOrZero()
                            || outboundProductTransactionRowModel.Product.ProductGroup.Material.ProductTypeId == descriptiveProductTypeId
                        )
                        {
                            //Only udc products will have a negative stock
                            return;
                        }

                        // Transaction types whose management is not managed do not move stock, so
                        // they skip the check.
                        if (outboundProductTransactionRowModel.OutboundProductTransactionModel.TransactionTypeModel.IsIsManagementIdNotManaged)
                        {
                            return;
                        }

                        // The stock is taken from the model as it stands when validation runs.
                        var currentStock = outboundProductTransactionRowModel.ProductCurrentStock;

                        // First throws if the row's id is no longer in the database.
                        if (!productTransactionRowModel.Entity.IsNew)
                        {
                            //Since current quantity is negative, here we add in order to compare later on
                            currentStock += erpDatabaseContainer.ProductTransactionRows.First(x => x.Id == outboundProductTransactionRowModel.Entity.Id).MainQuantity;
                        }

                        // Example: stock 4 plus a stored quantity of 6 gives 10. A new quantity of
                        // 8 then passes and 12 fails. The message shows the absolute quantity and
                        // the adjusted stock, both rounded to DecimalsNumber.
                        if (currentStock < outboundProductTransactionRowModel.Entity.MainQuantity)
                        {
                            context.AddFailure(string.Format(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionMainQuantityNotUdcAlert.Label"),
                                Math.Abs(Math.Round(outboundProductTransactionRowModel.Entity.MainQuantity, outboundProductTransactionRowModel.DecimalsNumber)),
                                Math.Round(currentStock, outboundProductTransactionRowModel.DecimalsNumber)));
                        }
                    }
                });

            // Blocks closing a row while the production order row matching its sales order is
            // still open, unless the setting allows it. The check applies only when the delivery's
            // sales order is locked.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    if (!AppSettings.GetValue<bool>("DepositInformations.CanCloseSalesOrderRowIfProductionOrderRowIsOpen")
                        && productTransactionRowModel.Entity.IsClosed)
                    {
                        using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            if (!productTransactionRowModel.Entity.DeliveryId.IsNullOrZero())
                            {
                                // FirstOrDefault with the IsDeleted filter returns null for a
                                // missing or deleted delivery, and the null-conditional below then
                                // skips the check.
                                var delivery = erpDatabaseContainer.Deliveries.Where(x => x.Id == productTransactionRowModel.Entity.DeliveryId && !x.IsDeleted).Include("SalesOrderRow.Order").FirstOrDefault();
                                if (delivery?.SalesOrderRow != null && !((int?)delivery.SalesOrderRow.SalesOrderId).IsNullOrZero() && delivery.SalesOrderRow.Order.IsLocked)
                                {
                                    // The production order row is found by taking the sales
                                    // order's id as ProductionOrderId, together with the sales
                                    // order row's RowNumber.
                                    var productionOrderRow = erpDatabaseContainer.ProductionOrderRows.Where(x => x.ProductionOrderId == delivery.SalesOrderRow.SalesOrderId && x.RowNumber == delivery.SalesOrderRow.RowNumber && !x.IsDeleted).FirstOrDefault();
                                    // No matching production order row, or a closed one, lets the
                                    // row close.
                                    if (productionOrderRow != null && !productionOrderRow.IsClosed)
                                    {
                                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.ProductionOrderNotCompleted.Label"));
                                    }
                                }
                            }
                        }
                    }
                });

            // For new rows taken from a delivery, and only when the setting is on, the header's
            // destination must equal the delivery's destination.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    if (productTransactionRowModel.Entity.IsNew)
                    {
                        if (AppSettings.GetValue<bool>("DepositInformations.ShouldBlockDifferentDestinationOnOutbound"))
                        {
                            if (productTransactionRowModel.Entity.DeliveryId.IsNullOrZero())
                                return;

                            using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                            {
                                // Stays 0 when the delivery has no sales order row, which leaves
                                // the customer comparison below out.
                                var quickDeliveryCustomerId = 0;

                                var delivery = erpDatabaseContainer.Deliveries.Where(x => !x.IsDeleted && x.Id == productTransactionRowModel.Entity.DeliveryId).Include("SalesOrderRow.Order").FirstOrDefault();

                                if (!delivery.SalesOrderRowId.IsNullOrZero())
                                {
                                    quickDeliveryCustomerId = delivery.SalesOrderRow.Order.CustomerId;
                                }

                                // When the delivery's order customer is known and differs from the
                                // header's customer, the rule returns without any destination
                                // check. Example: order customer 8 and header customer 9 end the
                                // rule, while 8 and 8 go on to compare destinations.
                                if (!((int?)quickDeliveryCustomerId).IsNullOrZero() && productTransactionRowModel.Entity is ProductTransactionRow productTransactionRow && productTransactionRowModel.Entity.ProductTransaction is ProductTransaction productTransactionEntity)
                                {
                                    if (quickDeliveryCustomerId != productTransactionEntity.CustomerId)
                                    {
                                        return;
                                    }
                                }

                                // A second query reads only the delivery's DestinationId for the
                                // comparison. Unlike the lookup above, it does not filter deleted
                                // deliveries.
                                var deliveryDestinationId = (from x in erpDatabaseContainer.Deliveries
                                                             where x.Id == productTransactionRowModel.Entity.DeliveryId
                                                             select x.DestinationId)
                                                            .First();

                                if (productTransactionRowModel.Entity.ProductTransaction.DestinationId != deliveryDestinationId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDestinationAlert.Label"));
                                }
                            }
                        }
                    }
                });

            // Stops a UDC-handled product from being moved out of a deposit that is not UDC
            // handled into a holder deposit that is.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    // Needs a deposit, a holder deposit and a product; without any one of them
                    // there is no transfer to judge.
                    if (!((int?)productTransactionRowModel.Entity.ProductTransaction.DepositId).IsNullOrZero()
                        && !productTransactionRowModel.Entity.ProductTransaction.HolderDepositId.IsNullOrZero()
                        && !((int?)productTransactionRowModel.Entity.ProductId).IsNullOrZero())
                    {
                        using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // DefaultIfEmpty(false) treats an unknown product as not UDC handled,
                            // which ends the rule below without a failure.
                            var productIsUdcHandled = erpDatabaseContainer.Products
                                .Where(x => x.Id == productTransactionRowModel.Entity.ProductId)
                                .Select(x => x.ProductGroup.IsUdcHandled)
                                .DefaultIfEmpty(false)
                                .First();

                            if (!productIsUdcHandled)
                            {
                                return;
                            }

                            // Both deposit lookups use First, which throws if the id does not
                            // exist.
                            var depositIsUdcHandled = erpDatabaseContainer.Deposits
                                .Where(x => x.Id == productTransactionRowModel.Entity.ProductTransaction.DepositId)
                                .Select(x => x.IsUdcHandled)
                                .First();

                            var holderDepositIsUdcHandled = erpDatabaseContainer.Deposits
                                        .Where(x => x.Id == productTransactionRowModel.Entity.ProductTransaction.HolderDepositId)
                                        .Select(x => x.IsUdcHandled)
                                        .First();

                            // Of the four combinations, only deposit false with holder deposit
                            // true fails. Moving stock from a UDC deposit to a non-UDC one, or
                            // between deposits of the same kind, passes.
                            if (!depositIsUdcHandled && holderDepositIsUdcHandled)
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.CantTransferUDCProductFromNONUdcDepositToUDCDeposit.Label"));
                            }
                        }
                    }
                });

            // Checks the row's non-deleted packing list lines. The three checks are independent,
            // so one line with a zero quantity and a zero UDC number reports two messages.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    if (productTransactionRowModel.Entity.ProductTransactionRowPackingLists.Any(x => !x.IsDeleted && x.PalletQuantity == 0))
                    {
                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.FoundPalletizationRowsWithoutQuantity.Label"));
                    }

                    if (productTransactionRowModel.Entity.ProductTransactionRowPackingLists.Any(x => !x.IsDeleted && x.UdcNumber == 0))
                    {
                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.FoundPalletizationRowsWithoutUdcNumber.Label"));
                    }

                    // Duplicate pallet quantities among non-deleted lines fail. DefaultIfEmpty(0)
                    // gives an empty list a single 0, which forms a group of one, so no lines
                    // means no failure. Example: quantities 50, 50 and 40 give a group of two 50s,
                    // so the failure is added.
                    if (productTransactionRowModel.Entity.ProductTransactionRowPackingLists
                        .Where(x => !x.IsDeleted)
                        .Select(x => x.PalletQuantity)
                        .DefaultIfEmpty(0)
                        .GroupBy(x => x)
                        .Any(x => x.Count() > 1))
                    {
                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.FoundPalletizationRowsWithSameQuantity.Label"));
                    }
                });

            #region RuleFor (Default)

            // From here on, the rules check one entity property each. WithName supplies the
            // localized name that FluentValidation puts into its default message.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.RowNumber)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label"));

            // NotEqual(0) lets null pass, so this reference is optional but can never be 0. The
            // same pattern is used for the other optional ids below.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductionOrderRowId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductionOrderRowsReport.Text"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.PurchaseOrderRowId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Views.MainWindow.Menu.Items.PurchaseOrderRows.Text"));

            // The product is mandatory: NotNull rejects a missing value and NotEqual(0) rejects 0.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Boms.BomNotesSummary.Product"));

            // NotEmpty rejects null, empty and whitespace-only text, so the first description is
            // mandatory and at most 50 characters.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Description1)
                .NotEmpty()
                .MaximumLength(50)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"));

            // Optional, but at most 50 characters when present; Description3 below allows up to
            // 100.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Description2)
                .MaximumLength(50)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Description3)
                .MaximumLength(100)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"));

            // ScalePrecision(0, 18) allows no decimal digits and up to 18 digits in total, so 12.5
            // fails and 12 passes.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Dimension1)
                .ScalePrecision(0, 18)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimension.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Dimension2)
                .ScalePrecision(0, 18)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimension2.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Dimension3)
                .ScalePrecision(0, 18)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimension3.Label"));

            // At most 4 decimal digits within 15 digits in total, which leaves 11 integer digits.
            // 1.2345 passes and 1.23456 fails.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.MainQuantity)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"));

            // The main measure unit is mandatory, as are the alternative and invoice units below.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.MainMeasureUnitId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.MainMeasureUnit.Label"));

            // The alternative quantity has the same limits as the main quantity: 4 decimals within
            // 15 digits.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.AlternativeQuantity)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.AlternativeQuantity.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.AlternativeMeasureUnitId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.AlternativeMeasureUnit.Label"));

            // The invoice quantity has the same 4-decimal, 15-digit limit.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.InvoiceQuantity)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceQuantity.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.InvoiceMeasureUnitId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceMeasureUnit.Label"));

            // Only null is rejected here; any number, 0 included, is accepted.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.UdcNumber)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.UdcNumber.Label"));

            // Discounts allow 4 decimals within 7 digits, so at most 3 integer digits. 100.0000
            // passes and 1000 fails.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Discount1)
                .ScalePrecision(4, 7)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Discount1.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Discount2)
                .ScalePrecision(4, 7)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Discount2.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductCategoryId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.ProductCategory.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.VatId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.Vat.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ArrivalId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Views.MainWindow.Menu.Items.Arrivals.Text"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.DeliveryId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.PurchaseOrders.Properties.Delivery.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ConaiId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Boms.TabControls.FinishedGood.Conai.Label"));

            // The Conai weight uses the same 4-decimal, 15-digit limit as the quantities.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ConaiWeight)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.ConaiWeight.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.CertificationId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.Certification.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.DeclarationId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.Declaration.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.LinkedProductId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.LinkedProductTransaction.Label"));

            // At most 7 decimals within 17 digits, leaving 10 integer digits. The name is a
            // literal rather than a localized key; ExternalEvent below is the same.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.CostPerUnit)
                .ScalePrecision(7, 17)
                .WithName("CostPerUnit");

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ExternalEventId)
                .NotEqual(0)
                .WithName("ExternalEvent");

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ChargeId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Views.MainWindow.Menu.Items.Charges.Text"));

            // The expense per unit shares the cost's limit of 7 decimals within 17 digits.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ExpensePerUnit)
                .ScalePrecision(7, 17)
                .WithName(App.Resources.GetByKey("Entities.ProductTransactions.ProductTransactionExpenseField.Label"));

            // The && keeps IsToolOrStereo from being called with a missing or zero product id. For
            // tools and stereos, all three dimensions must be non-zero.
            When(productTransactionRowModel => !((int?)productTransactionRowModel.Entity.ProductId).IsNullOrZero()
                && ProductModel.IsToolOrStereo(productTransactionRowModel.Entity.ProductId), () =>
                {
                    RuleFor(productTransactionRowModel => productTransactionRowModel)
                        .Custom((productTransactionRowModel, context) =>
                        {
                            // Any single zero dimension is enough to fail; the three are not
                            // checked separately.
                            if (
                                productTransactionRowModel.Entity.Dimension1 == 0
                                || productTransactionRowModel.Entity.Dimension2 == 0
                                || productTransactionRowModel.Entity.Dimension3 == 0)
                            {
                                context.AddFailure(Resources.Entities_ProductTransactionRow_Properties_DimensionWarning_Label);
                            }
                        });
                });
            #endregion

            // A new row cannot be taken from a delivery whose sales order row is blocked by sales.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    if (productTransactionRowModel.Entity.IsNew && !productTransactionRowModel.Entity.DeliveryId.IsNullOrZero())
                    {
                        using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // First throws if the delivery is missing. The Include loads the sales
                            // order row, which carries the BlockedBySales flag.
                            var outboundDelivery = (from x in erpDatabaseContainer.Deliveries.Include("SalesOrderRow") where x.Id == productTransactionRowModel.Entity.DeliveryId select x).AsNoTracking().First();

                            // Deliveries without a sales order row cannot be blocked this way.
                            if (!outboundDelivery.SalesOrderRowId.IsNullOrZero() && outboundDelivery.SalesOrderRow.BlockedBySales)
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.BlockedBySales.Label"));
                            }
                        }
                    }
                });

            // A zero main quantity fails only for products whose group sets
            // BlockZeroQuantityOnProductTransactions.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    if (productTransactionRowModel.Entity.MainQuantity == 0 && !((int?)productTransactionRowModel.Entity.ProductId).IsNullOrZero())
                    {
                        using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // The query filters deleted products and uses First, so a deleted or
                            // unknown product id throws instead of passing.
                            var shouldBlockZeroQuantity = (from x in erpDatabaseContainer.Products
                                                           where !x.IsDeleted && x.Id == productTransactionRowModel.Entity.ProductId
                                                           select x.ProductGroup.BlockZeroQuantityOnProductTransactions)
                                                          .First();

                            if (shouldBlockZeroQuantity)
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.QuantityWarning.Label"));
                            }
                        }
                    }
                });

            // For advance invoice documents, and only when the advanced procedure is on, each
            // referenced sales order row must carry the on-order advance invoice type.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    var outboundProductTransactionRowModel = productTransactionRowModel as DynaOutboundProductTransactionRowModel;

                    if (!outboundProductTransactionRowModel.SalesOrderRowId.IsNullOrZero())
                    {
                        if (outboundProductTransactionRowModel.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument)
                        {
                            if (AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceUseAdvancedProcedure"))
                            {
                                using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                                {
                                    // Reads only the sales order row's AdvanceInvoiceTypeId; First
                                    // throws if the row is missing.
                                    var advanceInvoiceTypeId = erpDatabaseContainer.SalesOrderRows.Where(x => x.Id == outboundProductTransactionRowModel.SalesOrderRowId)
                                        .Select(x => x.AdvanceInvoiceTypeId)
                                        .First();

                                    // A row with no type, or with any type other than
                                    // SalesOrderRowModel.OnOrderAdvanceInvoiceTypeId, fails.
                                    if (advanceInvoiceTypeId == null || advanceInvoiceTypeId != SalesOrderRowModel.OnOrderAdvanceInvoiceTypeId)
                                    {
                                        context.AddFailure(App.Resources.GetByKey("Entities.SalesOrderRows.MissingAdvanceInvoiceType.Label"));
                                    }
                                }
                            }
                        }
                    }
                });

            // When TrayAssemblyHelper reports tray assembly, the header customer's invoice
            // customer must equal the invoice customer of the sales order's customer.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    var outboundProductTransactionRowModel = productTransactionRowModel as DynaOutboundProductTransactionRowModel;

                    if (!outboundProductTransactionRowModel.SalesOrderRowId.IsNullOrZero() && TrayAssemblyHelper.IsTrayAssembly)
                    {
                        var customerId = outboundProductTransactionRowModel.Entity.ProductTransaction.CustomerId;

                        // Without a header customer there is nothing to compare, so the rule
                        // passes.
                        if (!customerId.IsNullOrZero())
                        {
                            using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                            {
                                // Both lookups use First, so an unknown customer or sales order
                                // row id throws.
                                var transactionInvoiceCustomerId = erpDatabaseContainer.Customers.Where(x => x.Id == customerId).Select(x => x.InvoiceCustomerId).First();

                                var orderInvoiceCustomerId = erpDatabaseContainer.SalesOrderRows.Where(x => x.Id == outboundProductTransactionRowModel.SalesOrderRowId).Select(x => x.Order.Customer.InvoiceCustomerId).First();

                                // GetValueOrDefault turns null into 0, so two missing invoice
                                // customers compare as equal, and so do null and 0. Example: 12
                                // against null becomes 12 against 0, which fails.
                                if (transactionInvoiceCustomerId.GetValueOrDefault() != orderInvoiceCustomerId.GetValueOrDefault())
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.InvoiceCustomerWarning.Label"));
                                }
                            }
                        }
                    }
                });

            // Types that allow only positive quantities reject negative ones. Zero passes both
            // this sign rule and the negative one below.
            When(productTransactionRowModel => (productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.IsAllowedSignPositive, () =>
                {
                    RuleFor(productTransactionRowModel => productTransactionRowModel)
                        .Custom((productTransactionRowModel, context) =>
                        {
                            if (productTransactionRowModel.Entity.MainQuantity < 0)
                            {
                                context.AddFailure(Resources.Entities_ProductTransactionRow_Properties_TransactionMainQuantityPositiveAlert_Label);
                            }
                        });
                });

            // Types that allow only negative quantities reject positive ones.
            When(productTransactionRowModel => (productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.IsAllowedSignNegative, () =>
                {
                    RuleFor(productTransactionRowModel => productTransactionRowModel)
                        .Custom((productTransactionRowModel, context) =>
                        {
                            if (productTransactionRowModel.Entity.MainQuantity > 0)
                            {
                                context.AddFailure(Resources.Entities_ProductTransactionRow_Properties_TransactionMainQuantityNegativeAlert_Label);
                            }
                        });
                });

            #region RuleFor (Product)

            // Checks that a finished good matches the product of every order row it references:
            // production order row, delivery's sales order row and sales order row.
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) =>
                {
                    // This CustomizedCode switch turns the whole rule off.
                    if (CustomizedCode.IsLandebex())
                    {
                        return;
                    }

                    var outboundProductTransactionRowModel = productTransactionRowModel as DynaOutboundProductTransactionRowModel;

                    if (!((int?)outboundProductTransactionRowModel.Entity.ProductId).IsNullOrZero())
                    {
                        using (var erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // FirstOrDefault gives 0 for an unknown product, which is not compared
                            // as a finished good in the check below.
                            var productTypeId = erpDatabaseContainer.Products
                                .Where(x => x.Id == outboundProductTransactionRowModel.Entity.ProductId)
                                .Select(x => x.ProductGroup.Material.ProductTypeId)
                                .FirstOrDefault();

                            // Each reference is checked on its own with the same message key, so a
                            // product that differs from all three references reports the message
                            // three times.
                            if (productTypeId == ProductGroupProductTypes.FinishedGood)
                            {
                                if (!outboundProductTransactionRowModel.Entity.ProductionOrderRowId.IsNullOrZero())
                                {
                                    // Reads the production order row to compare its ProductId with
                                    // the row's.
                                    var productionOrderProduct = erpDatabaseContainer.ProductionOrderRows
                                       .Where(x => x.Id == outboundProductTransactionRowModel.Entity.ProductionOrderRowId)
                                       .FirstOrDefault();

                                    if (outboundProductTransactionRowModel.Entity.ProductId != productionOrderProduct.ProductId)
                                    {
                                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.OrderProductWarning.Label"));
                                    }
                                }

                                if (!outboundProductTransactionRowModel.Entity.DeliveryId.IsNullOrZero())
                                {
                                    // The Include brings the delivery's sales order row; a
                                    // delivery without one yields null and is skipped below.
                                    var salesOrderProduct = erpDatabaseContainer.Deliveries
                                       .Include("SalesOrderRow")
                                       .Where(x => x.Id == outboundProductTransactionRowModel.Entity.DeliveryId)
                                       .FirstOrDefault()
                                       .SalesOrderRow;

                                    if (salesOrderProduct != null)
                                    {
                                        if (outboundProductTransactionRowModel.Entity.ProductId != salesOrderProduct.ProductId)
                                        {
                                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.OrderProductWarning.Label"));
                                        }
                                    }
                                }

                                if (!outboundProductTransactionRowModel.SalesOrderRowId.IsNullOrZero())
                                {
                                    // Uses the model's SalesOrderRowId, which can be set
                                    // independently of the delivery, so it is checked separately
                                    // from it.
                                    var salesOrderProduct = erpDatabaseContainer.SalesOrderRows
                                        .Where(x => x.Id == outboundProductTransactionRowModel.SalesOrderRowId)
                                        .FirstOrDefault();

                                    if (outboundProductTransactionRowModel.Entity.ProductId != salesOrderProduct.ProductId)
                                    {
                                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.OrderProductWarning.Label"));
                                    }
                                }
                            }
                        }
                    }
                });

            // Caps the document total for customers with a maximum outbound amount. The amounts of
            // the stored, non-deleted sibling rows and this row's Amount are added and compared
            // with the cap.
            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {

                if (!productTransactionRowModel.Entity.ProductTransaction.CustomerId.IsNullOrZero())
                {
                    // Named context2 because context is already the lambda's validation context
                    // parameter.
                    using (var context2 = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // A null MaxOutboundAmount, or an unknown customer, becomes 0, and 0 turns
                        // the cap off.
                        var maxOutboundAmount = context2.Customers.Where(x => x.Id == productTransactionRowModel.Entity.ProductTransaction.CustomerId).Select(x => x.MaxOutboundAmount ?? 0).DefaultIfEmpty(0).First();
                        if (maxOutboundAmount != 0)
                        {
                            // The Includes load each row's transaction type and payment method,
                            // which ProductTransactionHelpers.GetRowAmount is given along with the
                            // row. The Id filter keeps this row's stored copy from being counted
                            // twice.
                            var rows = context2.ProductTransactionRows.Where(x => x.ProductTransactionId == productTransactionRowModel.Entity.ProductTransaction.Id && x.Id != productTransactionRowModel.Entity.Id && !x.IsDeleted).Include(x => x.ProductTransaction.TransactionType).Include(x => x.ProductTransaction.PaymentMethod).ToList();
                            var x1 = rows.Select(x => ProductTransactionHelpers.GetRowAmount(x)).ToList();
                            // Example: a cap of 1000 with siblings of 700 and 250 and this row at
                            // 80 gives 1030, which is over the cap and fails. At exactly 1000 the
                            // row still passes.
                            if ((x1.DefaultIfEmpty(0).Sum() + ((DynaOutboundProductTransactionRowModel)productTransactionRowModel).Amount) > maxOutboundAmount)
                            {
                                // The message shows the cap rounded to 2 decimals, this row's
                                // amount, and the new total.
                                context.AddFailure(string.Format(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.MaxOutboundAmountAlert.Label"), Math.Round(maxOutboundAmount,2), ((DynaOutboundProductTransactionRowModel)productTransactionRowModel).Amount, x1.DefaultIfEmpty(0).Sum() + ((DynaOutboundProductTransactionRowModel)productTransactionRowModel).Amount));
                            }
                        }
                    }
                }
            });

            // The delivery's destination must still be a non-deleted destination of the header's
            // customer. The check is skipped when the tray assembly helper is active with tray
            // assembly on.
            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                if (!productTransactionRowModel.Entity.DeliveryId.IsNullOrZero())
                {
                    DynaOutboundProductTransactionRowModel model = productTransactionRowModel as DynaOutboundProductTransactionRowModel;
                    // Deliveries without a destination pass without a query.
                    if (!model.Delivery.DestinationId.IsNullOrZero())
                    {
                        // Equivalent to: not active, or active but not tray assembly.
                        if (!TrayAssemblyHelper.IsActive || (TrayAssemblyHelper.IsActive && !TrayAssemblyHelper.IsTrayAssembly))
                        {
                            using (ErpDatabaseContainer db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                // A null header customer is compared as 0. The failure is added
                                // when no non-deleted CustomerDestinations entry of the delivery's
                                // destination has that customer.
                                if (db.Deliveries.Any(x => x.Id == model.Entity.DeliveryId.Value &&
                                                      x.Destination.CustomerDestinations.Any(x => x.CustomerId == (model.OutboundProductTransactionModel.Entity.CustomerId ?? 0)
                                                                  && !x.IsDeleted)) == false)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.DeletedCustomerDestination.Label"));
                                }
                            }
                        }
                    }
                }
            });

            // For tool or stereo products, no packing list line may point to a stereo whose Status
            // is 1. The trailing When limits this rule to those products.
            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                // Every packing list entry is visited, each with its own container, and each match
                // adds a message. Two entries that point to the same stereo report twice.
                foreach (ProductTransactionRowPackingList ptrp in productTransactionRowModel.Entity.ProductTransactionRowPackingLists)
                {
                    Stereo stereo = null;

                    using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Entries whose StereoId matches no stereo return null here and are not
                        // reported.
                        stereo = db.Stereos.FirstOrDefault(x => x.Id == ptrp.StereoId);

                        if (stereo != null && stereo.Status == 1)
                        {
                            context.AddFailure(App.Resources.GetByKey("Entities.Tools.AlreadyInProgress.Label"));
                        }
                    }
                }
            }).When(productTransactionRowModel => !MathExtensions.IsNullOrZero(productTransactionRowModel.Entity.ProductId) ? ProductModel.IsToolOrStereo(productTransactionRowModel.Entity.ProductId) : false);

            #endregion

        }
    }
}
