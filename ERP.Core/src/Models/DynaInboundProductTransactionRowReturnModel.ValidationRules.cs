/*
 * Checks an inbound return transaction row model with FluentValidation before it is accepted.
 * Rules cover purchase-order consistency, pallet quantities, the deposit location, row discounts,
 * the product category and the reference ids that the transaction type requires. Two rules open
 * their own database context to read the linked purchase order row as stored, while the rest
 * inspect only the in-memory model. Most rules cast the base model to
 * DynaInboundProductTransactionRowReturnModel, so the validated instance must be of that type.
 * Every failure message is localized through App.Resources or Properties.Resources.
 */
#region using directives

using System;
using System.Data.Entity;
using System.Linq;

using ERP.Database;
using ERP.Domain;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;

using FluentValidation;

#endregion using directives

namespace ERP.Core.Models
{
    public partial class DynaInboundProductTransactionRowReturnModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        #region Public Classes

        public partial class DynaInboundProductTransactionRowReturnValidator : AbstractValidator<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>>
        {
            #region Private Methods

            /// <summary>
            /// Registers all rules on this validator in the order written. Each Custom rule adds
            /// its own failures without stopping the others, so one validation run can return
            /// several messages. The When blocks add property rules that run only when their
            /// condition holds for the instance being validated.
            /// </summary>
            private void ValidationRules()
            {
                #region PurchaseOrderReasonTransactionTypes

                // Rejects a row whose transaction type is not allowed by the purchase order reason
                // of its linked purchase order row, except for return types. For example, if the
                // reason lists types 3 and 5 and the header uses type 7 with IsReturn false, the
                // rule fails. With type 3 it passes, and it also passes when the reason lists no
                // types at all.
                RuleFor(productTransactionRowModel => productTransactionRowModel)
                    .Custom((productTransactionRowModel, context) =>
                            {
                                // IsNullOrZero treats both null and 0 as no link, so rows without
                                // a purchase order row skip the database query.
                                if (!productTransactionRowModel.Entity.PurchaseOrderRowId.IsNullOrZero())
                                {
                                    // A separate context on the selected connection string is
                                    // opened here and disposed at the end of the using block, so
                                    // the check sees saved data rather than unsaved edits held
                                    // elsewhere.
                                    using (ErpDatabaseContainer databaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                                    {
                                        // The include path loads the order, its reason and the
                                        // reason's transaction types in one query. First throws if
                                        // the row is missing or marked deleted.
                                        PurchaseOrderRow purchaseOrderRow = databaseContainer.PurchaseOrderRows.Include("PurchaseOrder.PurchaseOrderReason.PurchaseOrderReasonTransactionTypes")
                                                    .Where(x => x.Id == productTransactionRowModel.Entity.PurchaseOrderRowId && x.IsDeleted == false)
                                                    .First();
                                        // The allowed-type test ignores deleted entries, but Count
                                        // also counts them. If every entry is deleted, Any finds
                                        // nothing while Count stays above zero, so a non-return
                                        // type still fails.
                                        if (purchaseOrderRow.PurchaseOrder.PurchaseOrderReason.PurchaseOrderReasonTransactionTypes.Where(x => x.IsDeleted == false).Any(x => x.TransactionTypeId == productTransactionRowModel.Entity.ProductTransaction.TransactionTypeId) == false &&
                                           purchaseOrderRow.PurchaseOrder.PurchaseOrderReason.PurchaseOrderReasonTransactionTypes.Count > 0 &&
                                           (productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).InboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn == false)

                                        {
                                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.PurchaseOrderReasonTransactionTypeError.Label", null, null));
                                        }
                                    }
                                }
                            });

                #endregion PurchaseOrderReasonTransactionTypes

                #region UpdateTransactions

                // Requires that a purchase-order-linked row being added matches the transaction
                // header on carriage, transport, payment, deadline, currency, sales agent and
                // discounts.
                RuleFor(productTransactionRowModel => productTransactionRowModel)
                    .Custom((productTransactionRowModel, context) =>
                            {
                                // A row already in its transaction's row collection is skipped, so
                                // these header checks apply only to rows not yet added.
                                if (productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows.ToList().Contains(productTransactionRowModel.Entity))
                                {
                                    return;
                                }
                                // Runs only when this row has a purchase order row and the
                                // transaction already holds a non-deleted row with one. The first
                                // linked row added therefore sets the context and is not compared.
                                if (!productTransactionRowModel.Entity.PurchaseOrderRowId.IsNullOrZero() &&
                                    productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows.ToList().Any(x => x.PurchaseOrderRowId.HasValue && x.IsDeleted == false))
                                {
                                    using (ErpDatabaseContainer databaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                                    {
                                        // Unlike the first rule, this query does not filter out
                                        // deleted rows. AsNoTracking keeps the loaded entities out
                                        // of the context because they are only read. First throws
                                        // if no row has this id.
                                        PurchaseOrderRow purchaseOrderRow = databaseContainer.PurchaseOrderRows
                                                                                             .Include("PurchaseOrder.Supplier")
                                                                                             .Where(x => x.Id == productTransactionRowModel.Entity.PurchaseOrderRowId)
                                                                                             .AsNoTracking().First();
                                        // Each mismatch below adds its own failure, so a row that
                                        // differs on several fields gets one message per field.
                                        if (productTransactionRowModel.Entity.ProductTransaction.CarriageTypeId != purchaseOrderRow.PurchaseOrder.CarriageTypeId)
                                        {
                                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionCarriageTypeAlert.Label", null, null));
                                        }
                                        if (productTransactionRowModel.Entity.ProductTransaction.TransportTypeId != purchaseOrderRow.PurchaseOrder.TransportTypeId)
                                        {
                                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionTransportTypeAlert.Label", null, null));
                                        }
                                        if (productTransactionRowModel.Entity.ProductTransaction.PaymentMethodId != purchaseOrderRow.PurchaseOrder.PaymentMethodId)
                                        {
                                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionPaymentMethodAlert.Label", null, null));
                                        }
                                        if (productTransactionRowModel.Entity.ProductTransaction.DeadlineId != purchaseOrderRow.PurchaseOrder.DeadlineId)
                                        {
                                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDeadlineAlert.Label", null, null));
                                        }
                                        if (productTransactionRowModel.Entity.ProductTransaction.CurrencyId != purchaseOrderRow.PurchaseOrder.CurrencyId)
                                        {
                                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionCurrencyAlert.Label", null, null));
                                        }
                                        // The sales agent is compared with the purchase order's
                                        // supplier, not the order itself, which is why Supplier is
                                        // included in the query.
                                        if (productTransactionRowModel.Entity.ProductTransaction.SalesAgentId != purchaseOrderRow.PurchaseOrder.Supplier.SalesAgentId)
                                        {
                                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionSalesAgentAlert.Label", null, null));
                                        }
                                        // The two discounts share one message: a difference in
                                        // either one triggers it.
                                        if (productTransactionRowModel.Entity.ProductTransaction.Discount1 != purchaseOrderRow.PurchaseOrder.Discount1 || productTransactionRowModel.Entity.ProductTransaction.Discount2 != purchaseOrderRow.PurchaseOrder.Discount2)
                                        {
                                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDiscountAlert.Label", null, null));
                                        }
                                    }
                                }
                            });
                #endregion UpdateTransactions

                #region UdcRules

                // Pallet checks apply only to UDC-handled rows.
                RuleFor(productTransactionRowModel => productTransactionRowModel)
                    .Custom((productTransactionRowModel, context) =>
                            {
                                // If the instance is not this model type, p is null and the next
                                // line throws.
                                DynaInboundProductTransactionRowReturnModel p = productTransactionRowModel as DynaInboundProductTransactionRowReturnModel;

                                if (p.IsUdcHandled)
                                {
                                    // Only non-deleted pallets count. For example, pallets of 4
                                    // and 6 plus a deleted pallet of 5 sum to 10. With
                                    // MainQuantity 12 the rule fails, and the message is formatted
                                    // with 10 and then 12.
                                    if (p.Entity.ProductTransactionRowPallets.ToList().Where(x => x.IsDeleted == false).Sum(x => x.Quantity) != productTransactionRowModel.Entity.MainQuantity)
                                    {
                                        context.AddFailure(
                                             string.Format(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionMainQuantityAlert.Label", null, null), productTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().Where(x => x.IsDeleted == false).Sum(x => x.Quantity), productTransactionRowModel.Entity.MainQuantity));
                                    }
                                    // Checked apart from the total, so pallets of 10 and 0 with
                                    // MainQuantity 10 pass the sum check but still fail here.
                                    if (productTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().Where(x => x.IsDeleted == false).Any(x => x.Quantity == 0))
                                    {
                                        context.AddFailure(string.Format(App.Resources.GetByKey("Entities.ProductTransactionRows.UdcsWithQuantity0.Label", null, null)));
                                    }
                                }
                            });

                #endregion UdcRules

                #region Validate DepositLocationId

                // A UDC-handled row must name a deposit location. The cast to int? lets the
                // nullable IsNullOrZero check treat 0 the same as no value.
                RuleFor(productTransactionRowModel => productTransactionRowModel)
                    .Custom((productTransactionRowModel, context) =>
                            {
                                DynaInboundProductTransactionRowReturnModel p = productTransactionRowModel as DynaInboundProductTransactionRowReturnModel;
                                if (p.IsUdcHandled && ((int?)p.DepositLocationId).IsNullOrZero())
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.DepositLocationAlert.Label", null, null));
                                }
                            });

                #endregion Validate DepositLocationId

                #region Validate has rows of discounts

                // Rejects a second row discount given without a first one. Discount1 null or 0
                // with Discount2 5 fails, while Discount1 5 with Discount2 0 passes. The ?? ""
                // fallback keeps the failure message non-null if the resource is absent.
                RuleFor(productTransactionRowModel => productTransactionRowModel)
                    .Custom((productTransactionRowModel, context) =>
                            {
                                if (productTransactionRowModel.Entity.Discount1.IsNullOrZero() && !productTransactionRowModel.Entity.Discount2.IsNullOrZero())
                                {
                                    context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_ProductTransactionRows_RowDiscounts ?? "");
                                }
                            });

                #endregion Validate has rows of discounts

                // A product category is required unless the transaction type reports
                // IsInvoicingIdNotMenaged as true.
                RuleFor(productTransactionRowModel => productTransactionRowModel)
                    .Custom((productTransactionRowModel, context) =>
                            {
                                DynaInboundProductTransactionRowReturnModel p = productTransactionRowModel as DynaInboundProductTransactionRowReturnModel;
                                if (p.InboundProductTransactionModel.TransactionTypeModel.IsInvoicingIdNotMenaged == false && p.Entity.ProductCategoryId.IsNullOrZero())
                                {
                                    context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_ProductTransactionRows_ProductCategory ?? "");
                                }
                            });

                #region Validate if has reference is required

                // When a reference is mandatory and it points to a sales order, DeliveryId must be
                // set and non-zero. WithName supplies the localized field name shown in the
                // generated message.
                When(
                     productTransactionRowModel => (productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).InboundProductTransactionModel.TransactionTypeModel.Entity.IsReferenceMandatory &&
                                                   (productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).InboundProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder,
                     () => RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.DeliveryId)
                         .NotNull()
                         .NotEqual(0)
                         .WithName(App.Resources.GetByKey("Entities.PurchaseOrders.Properties.Delivery.Label", null, null)));
                #endregion

                #region Validate if has reference is required
                // This is the complement of the previous block. When a reference is mandatory but
                // is not a sales order, the purchase order row id is required instead, so exactly
                // one of the two applies whenever a reference is mandatory.
                When(
                     productTransactionRowModel => (productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).InboundProductTransactionModel.TransactionTypeModel.Entity.IsReferenceMandatory &&
                                                   (productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).InboundProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder == false,
                     () => RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.PurchaseOrderRowId)
                        .NotNull()
                        .NotEqual(0)
                        .WithName(App.Resources.GetByKey("Entities.PurchaseOrders.Properties.PurchaseOrderRow.Label", null, null)));
                #endregion

                #region Validate IsProductionOrderReferenceMandatory
                // Transaction types that mark a production order reference as mandatory require a
                // non-null, non-zero ProductionOrderRowId.
                When(
                     productTransactionRowModel => (productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).InboundProductTransactionModel.TransactionTypeModel.Entity.IsProductionOrderReferenceMandatory,
                     () => RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductionOrderRowId)
                         .NotNull()
                         .NotEqual(0)
                         .WithName(App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrderRow.Label", null, null)));
                #endregion

                #region Validate IsLinkedProductTransactionRowMandatory
                // Transaction types that require a linked transaction row need
                // LinkedProductTransactionRowId to be set and non-zero.
                When(
                     productTransactionRowModel => (productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).InboundProductTransactionModel.TransactionTypeModel.Entity.IsLinkedProductTransactionRowMandatory,
                     () => RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.LinkedProductTransactionRowId)
                         .NotNull()
                         .NotEqual(0)
                         .WithName(App.Resources.GetByKey("Entities.PurchaseOrder.Properties.ProductTransactionRow.Label", null, null)));
                #endregion

                #region Validate IsToolOrStereo
                // Rows flagged IsToolOrStereo must carry a system status. NotNull and NotEqual(0)
                // together reject both a missing id and 0.
                When(
                     productTransactionRowModel => (productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).IsToolOrStereo,
                     () => RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.SystemStatusId)
                         .NotNull()
                         .NotEqual(0)
                         .WithName(App.Resources.GetByKey("SystemStatus.SystemStatusCombo.Title.Label", null, null)));
                #endregion
            }

            #endregion Private Methods
        }

        #endregion Public Classes
    }
}
