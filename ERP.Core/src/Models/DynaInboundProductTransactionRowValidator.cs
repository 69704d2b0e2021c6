/*
 * Validates an inbound product transaction row model and collects each broken rule as a
 * FluentValidation failure, with message text taken from App.Resources or Resources. The
 * constructor registers all rules once, and FluentValidation runs them in the order they are
 * defined each time a model is validated. Custom rules, per-property rules and conditional When
 * blocks all add to the same result. The row is compared with its header ProductTransaction, its
 * linked purchase order, its pallets, stored products and pallets queried through short-lived
 * database contexts, and boolean settings read through AppSettings. Most custom rules and every
 * When condition cast the model to DynaInboundProductTransactionRowModel, so the validated object
 * must be of that type.
 */
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Core.Components;
using ERP.Core.Properties;
using ERP.Domain;
using FluentValidation;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Declared against the generic BaseModel, yet the casts in the rules below mean any other
    /// BaseModel subtype raises InvalidCastException as soon as one of those rules or conditions is
    /// evaluated.
    /// </summary>
    public class DynaInboundProductTransactionRowValidator : AbstractValidator<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Nothing is evaluated here. Each custom rule receives the whole model, so it can compare
        /// several fields, read the header or query the database.
        /// </summary>
        public DynaInboundProductTransactionRowValidator()
        {
            // Checks that the header's transaction type is allowed by the reason on the linked
            // purchase order. Example: the reason lists active types 3 and 5 and the header uses
            // type 7, which is not a return, so one failure is added. If the reason has no active
            // types, or the type is a return, the row passes.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel,
                    context) =>
                {
                    // Rows without a purchase order link (null or 0) skip the check, and no
                    // database context is opened.
                    if (!productTransactionRowModel.Entity.PurchaseOrderRowId.IsNullOrZero())
                    {
                        // The context uses the currently selected connection string and is
                        // disposed when the block ends.
                        using (var dataBaseContext =
                            new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // The dotted Include path loads the order, its reason and the reason's
                            // transaction types in the same query. First throws when no
                            // non-deleted row has this Id, so a link to a deleted purchase order
                            // row makes validation throw instead of adding a failure.
                            var purchaseOrderRow = dataBaseContext.PurchaseOrderRows
                                .Include(nameof(PurchaseOrderRow.PurchaseOrder) + "." +
                                        nameof(PurchaseOrderRow.PurchaseOrder.PurchaseOrderReason) + "." +
                                        nameof(PurchaseOrderRow.PurchaseOrder.PurchaseOrderReason
                                            .PurchaseOrderReasonTransactionTypes))
                                .Where(x => x.Id == productTransactionRowModel.Entity.PurchaseOrderRowId && !x.IsDeleted)
                                .First();
                            // Deleted link records are ignored, and a match on any active one
                            // satisfies the rule.
                            if (!purchaseOrderRow.PurchaseOrder.PurchaseOrderReason.PurchaseOrderReasonTransactionTypes
                                    .Where(x => !x.IsDeleted)
                                    .Any(x => x.TransactionTypeId ==
                                              productTransactionRowModel.Entity.ProductTransaction.TransactionTypeId))
                            {
                                // A failure needs both a non-empty active list and a non-return
                                // transaction type. An empty list puts no restriction on the type.
                                if (purchaseOrderRow.PurchaseOrder.PurchaseOrderReason
                                        .PurchaseOrderReasonTransactionTypes
                                        .Where(x => !x.IsDeleted).Count() > 0 &&
                                    !((DynaInboundProductTransactionRowModel)productTransactionRowModel)
                                        .InboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn)
                                {
                                    context.AddFailure(App.Resources.GetByKey(
                                        "Entities.ProductTransactionRow.PurchaseOrderReasonTransactionTypeError.Label"));
                                }
                            }
                        }
                    }
                });
            // Checks that a row linked to a purchase order carries header data that matches that
            // order. Each field that differs adds its own failure, so one row can produce several
            // alerts.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel,
                context) =>
            {
                // If this entity is already in the header's row list, every comparison below is
                // skipped, so these alerts can only fire for a row that has not yet been added.
                if (productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows.ToList().Contains(
                        productTransactionRowModel.Entity))
                {
                    return;
                }

                // An unlinked row (null or 0) has nothing to compare with.
                if (!productTransactionRowModel.Entity.PurchaseOrderRowId.IsNullOrZero())
                {
                    using (var dataBaseContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Loads the order and its supplier without tracking, for comparison only.
                        // Unlike the previous rule, this query does not filter out deleted rows.
                        // First throws if the Id does not exist.
                        var purchaseOrderRow = dataBaseContext.PurchaseOrderRows.Include(nameof(PurchaseOrderRow.PurchaseOrder) + "." + nameof(PurchaseOrderRow.PurchaseOrder.Supplier))
                            .Where(x => x.Id == productTransactionRowModel.Entity.PurchaseOrderRowId)
                            .AsNoTracking()
                            .First();

                        // The series must match whatever other rows the header holds.
                        if (productTransactionRowModel.Entity.ProductTransaction.SeriesId !=
                            purchaseOrderRow.PurchaseOrder.SeriesId)
                        {
                            context.AddFailure(App.Resources.GetByKey(
                                "Entities.ProductTransactionRow.Properties.TransactionSeriesAlert.Label"));
                        }

                        // The remaining fields are compared only when the header already holds at
                        // least one other active row linked to a purchase order. The first linked
                        // row added is therefore checked only for series.
                        if (productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows.ToList().Any(
                                x => x.PurchaseOrderRowId != null && !x.IsDeleted))
                        {
                            if (productTransactionRowModel.Entity.ProductTransaction.CarriageTypeId !=
                                purchaseOrderRow.PurchaseOrder.CarriageTypeId)
                            {
                                context.AddFailure(App.Resources.GetByKey(
                                    "Entities.ProductTransactionRow.Properties.TransactionCarriageTypeAlert.Label"));
                            }

                            if (productTransactionRowModel.Entity.ProductTransaction.TransportTypeId !=
                                purchaseOrderRow.PurchaseOrder.TransportTypeId)
                            {
                                context.AddFailure(App.Resources.GetByKey(
                                    "Entities.ProductTransactionRow.Properties.TransactionTransportTypeAlert.Label"));
                            }

                            if (productTransactionRowModel.Entity.ProductTransaction.PaymentMethodId !=
                                purchaseOrderRow.PurchaseOrder.PaymentMethodId)
                            {
                                context.AddFailure(App.Resources.GetByKey(
                                    "Entities.ProductTransactionRow.Properties.TransactionPaymentMethodAlert.Label"));
                            }

                            if (productTransactionRowModel.Entity.ProductTransaction.DeadlineId !=
                                purchaseOrderRow.PurchaseOrder.DeadlineId)
                            {
                                context.AddFailure(App.Resources.GetByKey(
                                    "Entities.ProductTransactionRow.Properties.TransactionDeadlineAlert.Label"));
                            }

                            if (productTransactionRowModel.Entity.ProductTransaction.CurrencyId !=
                                purchaseOrderRow.PurchaseOrder.CurrencyId)
                            {
                                context.AddFailure(App.Resources.GetByKey(
                                    "Entities.ProductTransactionRow.Properties.TransactionCurrencyAlert.Label"));
                            }

                            // The sales agent is compared with the supplier's agent, not with a
                            // field on the purchase order.
                            if (productTransactionRowModel.Entity.ProductTransaction.SalesAgentId !=
                                purchaseOrderRow.PurchaseOrder.Supplier.SalesAgentId)
                            {
                                context.AddFailure(App.Resources.GetByKey(
                                    "Entities.ProductTransactionRow.Properties.TransactionSalesAgentAlert.Label"));
                            }

                            // A single failure covers both discounts: a difference in either one,
                            // or in both, reports it once.
                            if (productTransactionRowModel.Entity.ProductTransaction.Discount1 !=
                                purchaseOrderRow.PurchaseOrder.Discount1 ||
                                productTransactionRowModel.Entity.ProductTransaction.Discount2 !=
                                purchaseOrderRow.PurchaseOrder.Discount2)
                            {
                                context.AddFailure(App.Resources.GetByKey(
                                    "Entities.ProductTransactionRow.Properties.TransactionDiscountAlert.Label"));
                            }
                        }
                    }
                }
            });

            // Pallet consistency for rows with IsUdcHandled set. Rows without it skip all three
            // checks.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel,
                context) =>
            {
                if (((DynaInboundProductTransactionRowModel)productTransactionRowModel).IsUdcHandled)
                {
                    // The quantities of the non-deleted pallets must add up to MainQuantity.
                    // Example: pallets of 10 and 15 against a MainQuantity of 30 sum to 25, so a
                    // failure is added with 25 and 30 passed as format arguments, in that order.
                    if (productTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().Where(x => !x.IsDeleted)
                            .Sum(x => x.Quantity) !=
                        productTransactionRowModel.Entity.MainQuantity)
                    {
                        context.AddFailure(string.Format(App.Resources.GetByKey(
                                "Entities.ProductTransactionRow.Properties.TransactionMainQuantityAlert.Label"),
                            productTransactionRowModel.Entity.ProductTransactionRowPallets.ToList()
                                .Where(x => !x.IsDeleted).Sum(x => x.Quantity),
                            productTransactionRowModel.Entity.MainQuantity));
                    }

                    // Any active pallet with zero quantity adds one failure, however many such
                    // pallets there are.
                    if (productTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().Any(x =>
                            !x.IsDeleted && x.Quantity == 0))
                    {
                        context.AddFailure(string.Format(App.Resources.GetByKey(
                            "Entities.ProductTransactionRows.UdcsWithQuantity0.Label")));
                    }

                    // A zero MainQuantity with a non-zero UdcNumber uses the same message as the
                    // check above, so one row can receive that text twice.
                    if (productTransactionRowModel.Entity.MainQuantity == 0 &&
                        productTransactionRowModel.Entity.UdcNumber != 0)
                    {
                        context.AddFailure(string.Format(App.Resources.GetByKey(
                            "Entities.ProductTransactionRows.UdcsWithQuantity0.Label")));
                    }
                }
            });
            
            // UDC-handled rows need a deposit location. The cast to int? lets IsNullOrZero treat
            // both null and 0 as missing.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                if (((DynaInboundProductTransactionRowModel) productTransactionRowModel).IsUdcHandled &&
                    ((int?)((DynaInboundProductTransactionRowModel) productTransactionRowModel).DepositLocationId)
                    .IsNullOrZero())
                {
                    context.AddFailure(App.Resources.GetByKey(
                        "Entities.ProductTransactionRow.Properties.DepositLocationAlert.Label"));
                }
            });
            // Discount2 may only be set on top of Discount1. Discount1 null or 0 with Discount2
            // set fails, while Discount1 set with Discount2 empty passes.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel,
                context) =>
            {
                if (productTransactionRowModel.Entity.Discount1.IsNullOrZero() &&
                    !productTransactionRowModel.Entity.Discount2.IsNullOrZero())
                {
                    // If the resource lookup returns null, the null-coalescing operator passes
                    // AddFailure an empty string instead.
                    context.AddFailure(Resources.Validator_ValidationRules_Custom_ProductTransactionRows_RowDiscounts ?? "");
                }
            });

            this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel,
                context) =>
            {
                var dynaInboundProductTransactionRow = (DynaInboundProductTransactionRowModel)productTransactionRowModel;

                    // A product category is required unless the header's transaction type model
                    // reports IsInvoicingIdNotMenaged. This rule reads
                    // DynaInboundProductTransactionModel, while the When conditions below read
                    // InboundProductTransactionModel.
                    if (!dynaInboundProductTransactionRow.DynaInboundProductTransactionModel.TransactionTypeModel.IsInvoicingIdNotMenaged &&
                        dynaInboundProductTransactionRow.Entity.ProductCategoryId.IsNullOrZero())
                    {
                        context.AddFailure(Resources.Validator_ValidationRules_Custom_ProductTransactionRows_ProductCategory ?? "");
                    }
            });
            
            // When the transaction type requires a reference, the reference kind decides which Id
            // is required: sales-order references need DeliveryId and all others need
            // PurchaseOrderRowId. Since the two conditions differ only in IsReferenceIdSalesOrder,
            // at most one of these blocks applies.
            this.When(productTransactionRowModel => ((DynaInboundProductTransactionRowModel)productTransactionRowModel).InboundProductTransactionModel.TransactionTypeModel.Entity.IsReferenceMandatory && ((DynaInboundProductTransactionRowModel)productTransactionRowModel).InboundProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder, () =>
            {
                // NotEqual(0) combined with NotNull rejects both 0 and null.
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.DeliveryId).NotEqual(0)
                    .NotNull().WithName(App.Resources.GetByKey("Entities.PurchaseOrders.Properties.Delivery.Label"));
            });
            this.When(productTransactionRowModel => ((DynaInboundProductTransactionRowModel)productTransactionRowModel).InboundProductTransactionModel.TransactionTypeModel.Entity.IsReferenceMandatory && !((DynaInboundProductTransactionRowModel)productTransactionRowModel).InboundProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder, () =>
            {
                // The unconditional NotEqual(0) rule on PurchaseOrderRowId further down also
                // applies, so a 0 here is reported by both rules.
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.PurchaseOrderRowId)
                    .NotEqual(0).NotNull().WithName(
                        App.Resources.GetByKey("Entities.PurchaseOrders.Properties.PurchaseOrderRow.Label"));
            });

            // This block and the next add requirements independently, so one transaction type can
            // demand both a production order row and a linked transaction row.
            this.When(
                productTransactionRowModel => ((DynaInboundProductTransactionRowModel)productTransactionRowModel)
                    .InboundProductTransactionModel.TransactionTypeModel.Entity
                    .IsProductionOrderReferenceMandatory, () =>
                {
                    RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductionOrderRowId)
                        .NotEqual(0).NotNull().WithName(
                            App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrderRow.Label"));
                });

            this.When(
                productTransactionRowModel => ((DynaInboundProductTransactionRowModel)productTransactionRowModel)
                    .InboundProductTransactionModel.TransactionTypeModel.Entity
                    .IsLinkedProductTransactionRowMandatory, () =>
                {
                    RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.LinkedProductTransactionRowId)
                        .NotEqual(0).NotNull().WithName(
                            App.Resources.GetByKey("Entities.PurchaseOrder.Properties.ProductTransactionRow.Label"));
                });

            // RowNumber is checked only for null, so 0 is accepted.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.RowNumber).NotNull()
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label"));
            // Rules with NotEqual(0) and no NotNull, like those on the optional link Ids here,
            // accept null but reject 0, so an unset link has to be null to pass.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductionOrderRowId)
                .NotEqual(0).WithName(App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductionOrderRowsReport.Text"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.PurchaseOrderRowId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Views.MainWindow.Menu.Items.PurchaseOrderRows.Text"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductId).NotEqual(0)
                .NotNull().WithName(App.Resources.GetByKey("Boms.BomNotesSummary.Product"));
            // Description1 must be non-empty and at most 50 characters. Description2 and
            // Description3 may be empty but are capped at 50 and 100 characters.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Description1).NotEmpty()
                .MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Description2).MaximumLength(50)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Description3).MaximumLength(100)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"));
            // ScalePrecision(scale, precision) caps the digits after the point at the first
            // argument and the total digits at the second. With (0, 18), dimensions must be whole
            // numbers of up to 18 digits.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Dimension1).ScalePrecision(0, 18)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimension.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Dimension2).ScalePrecision(0, 18)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimension2.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Dimension3).ScalePrecision(0, 18)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimension3.Label"));
            // With (4, 15), 12345.6789 passes, but 1.23456 fails because it has five decimals. At
            // most 11 digits can come before the point.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.MainQuantity).ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"));
            // Measure units for main, alternative and invoice quantities are all required, and
            // both 0 and null fail.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.MainMeasureUnitId).NotEqual(0)
                .NotNull().WithName(App.Resources.GetByKey("Entities.Product.Properties.MainMeasureUnit.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.AlternativeQuantity)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.AlternativeQuantity.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.AlternativeMeasureUnitId)
                .NotEqual(0).NotNull().WithName(
                    App.Resources.GetByKey("Entities.Product.Properties.AlternativeMeasureUnit.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.InvoiceQuantity)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceQuantity.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.InvoiceMeasureUnitId)
                .NotEqual(0).NotNull().WithName(
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceMeasureUnit.Label"));
            // UdcNumber is checked only for null, so 0 passes here.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.UdcNumber)
                .NotNull().WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.UdcNumber.Label"));
            // With (4, 7), three integer digits remain, so discounts up to 999.9999 pass.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Discount1).ScalePrecision(4, 7)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Discount1.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Discount2).ScalePrecision(4, 7)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Discount2.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductCategoryId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.ProductCategory.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.VatId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.Vat.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ArrivalId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Views.MainWindow.Menu.Items.Arrivals.Text"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.DeliveryId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.PurchaseOrders.Properties.Delivery.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ConaiId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Boms.TabControls.FinishedGood.Conai.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ConaiWeight).ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.ConaiWeight.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.CertificationId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.Certification.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.DeclarationId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.Declaration.Label"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.LinkedProductId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.LinkedProductTransaction.Label"));
            // With (7, 17), unit cost and expense per unit allow seven decimals and ten integer
            // digits.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.CostPerUnit).ScalePrecision(7, 17)
                .WithName("CostPerUnit");
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ExternalEventId).NotEqual(0)
                .WithName("ExternalEvent");
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ChargeId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Views.MainWindow.Menu.Items.Charges.Text"));
            this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ExpensePerUnit)
                .ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.ProductTransactions.ProductTransactionExpenseField.Label"));
            // SystemStatusId becomes mandatory only when the model holds a product and
            // ProductModel.IsToolOrStereo returns true for the row's ProductId.
            this.When(
                productTransactionRowModel => ((DynaInboundProductTransactionRowModel)productTransactionRowModel).Product != null &&
                                              ProductModel.IsToolOrStereo(productTransactionRowModel.Entity.ProductId), () =>
                {
                    RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.SystemStatusId)
                        .NotEqual(0).NotNull().WithName(
                            App.Resources.GetByKey("SystemStatus.SystemStatusCombo.Title.Label"));
                });
            // The two sign blocks are independent. A type with only IsAllowedSignPositive rejects
            // negative quantities, one with only IsAllowedSignNegative rejects positive ones, one
            // with both accepts only zero, and one with neither accepts any sign.
            this.When(
                productTransactionRowModel => ((DynaInboundProductTransactionRowModel)productTransactionRowModel)
                    .InboundProductTransactionModel.TransactionTypeModel.IsAllowedSignPositive, () =>
                {
                    RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.MainQuantity)
                        .GreaterThanOrEqualTo(0)
                        .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"));
                    RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.InvoiceQuantity)
                        .GreaterThanOrEqualTo(0)
                        .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceQuantity.Label"));
                });
            this.When(
                productTransactionRowModel => ((DynaInboundProductTransactionRowModel)productTransactionRowModel)
                    .InboundProductTransactionModel.TransactionTypeModel.IsAllowedSignNegative, () =>
                {
                    RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.MainQuantity)
                        .LessThanOrEqualTo(0)
                        .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"));
                    RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.InvoiceQuantity)
                        .LessThanOrEqualTo(0)
                        .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceQuantity.Label"));
                });
            // Refuses a zero quantity for products whose group sets
            // BlockZeroQuantityOnProductTransactions. Rows with a non-zero quantity or no product
            // skip the database query.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                if (productTransactionRowModel.Entity.MainQuantity == decimal.Zero &&
                    !((int?)productTransactionRowModel.Entity.ProductId).IsNullOrZero())
                {
                    using (var dataBaseContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The variable holds the product group's
                        // BlockZeroQuantityOnProductTransactions flag. First throws when the
                        // product is deleted or missing.
                        bool productIsARawMaterial = dataBaseContext.Products
                            .Where(x =>
                                !x.IsDeleted && x.Id == productTransactionRowModel.Entity.ProductId)
                            .Select(x => x.ProductGroup.BlockZeroQuantityOnProductTransactions).First();
                        if (productIsARawMaterial)
                        {
                            context.AddFailure(
                                App.Resources.GetByKey(
                                    "Entities.ProductTransactionRow.Properties.QuantityWarning.Label"));
                        }
                    }
                }
            });
            // A negative unit value or invoice unit value is refused unless the setting that
            // allows negative inbound values is true. The setting is read only when a negative
            // value is present.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                if (productTransactionRowModel.Entity.ValuePerUnit < 0M || productTransactionRowModel.Entity.InvoiceValuePerUnit < 0M)
                {
                    var value = AppSettings.GetValue<bool>(
                        "DepositInformations.CanCreateInboundProductTransactionsWithNegativeValue");
                    if (!value)
                    {
                        context.AddFailure(
                            App.Resources.GetByKey(
                                "Entities.ProductTransactionRow.Properties.NegativeValueWarning.Label"));
                    }
                }
            });
            // When the header has a supplier, both unit values must be non-zero unless the setting
            // permits zero. Each missing value adds its own failure, so if both are zero the row
            // gets two.
            this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                if (!productTransactionRowModel.Entity.ProductTransaction.SupplierId.IsNullOrZero())
                {
                    bool value = AppSettings.GetValue<bool>(
                        "DepositInformations.CanCreateInboundProductTransactionsWithSupplierAndValuePerUnitZero");
                    if (!value)
                    {
                        if (productTransactionRowModel.Entity.ValuePerUnit.IsNullOrZero())
                        {
                            context.AddFailure(
                                App.Resources.GetByKey(
                                    "Entities.ProductTransactionRow.Properties.InboundProductTransactionsWithSupplierAndValuePerUnitZero.Label"));
                        }

                        if (productTransactionRowModel.Entity.InvoiceValuePerUnit.IsNullOrZero())
                        {
                            context.AddFailure(
                                App.Resources.GetByKey(
                                    "Entities.ProductTransactionRow.Properties.InboundProductTransactionsWithSupplierAndInvoiceValuePerUnitZero.Label"));
                        }
                    }
                }
            });
            this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                // SSCC checks run only when CustomizedCode.IsZaldaren() returns true.
                if (CustomizedCode.IsZaldaren())
                {
                    // Collects the codes of active top-level pallets (no FatherPalletId) that have
                    // a non-blank Sscc. Nested pallets and empty or null codes are ignored.
                    var udcSccs = productTransactionRowModel.Entity
                        .ProductTransactionRowPallets
                        .Where(x => !x.IsDeleted && x.Pallet.FatherPalletId == null && x.Pallet.Sscc != "" &&
                                    x.Pallet.Sscc != null)
                        .Select(x => x.Pallet)
                        .Select(x => x.Sscc)
                        .ToList();

                    // One group per distinct code. GroupBy is deferred, so each later enumeration
                    // regroups the list.
                    var groupedSccs = udcSccs.GroupBy(x => x);

                    if (groupedSccs.Any(x => x.Count() > 1))
                    {
                        // One failure per duplicated code, not per copy: a code that appears three
                        // times is reported once.
                        foreach (var scc in groupedSccs.Where(x => x.Count() > 1))
                        {
                            context.AddFailure("Sscc duplicado en esta linea: " + scc.Key);
                        }
                    }

                    // Each distinct code is checked once against the database. Pallets belonging
                    // to this row, by Id, are excluded so saving the same row again does not flag
                    // its own codes. The query matches only root pallets, without a FatherPalletId.
                    if (groupedSccs.Any())
                    {
                        using (var databaseContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Sends one Any query per distinct code, so a row with n codes makes n
                            // round trips.
                            foreach (var sscc in groupedSccs.Select(x => x.Key))
                            {
                                if (databaseContext.Pallets.Any(x =>
                                        !x.IsDeleted && x.FatherPalletId == null &&
                                        x.InboundProductTransactionRowId != productTransactionRowModel.Entity.Id &&
                                        x.Sscc == sscc))
                                {
                                    context.AddFailure("Sscc existente en el sistema: " + sscc);
                                }
                            }
                        }
                    }
                }
            });

            // Supplier lot stock check. SupplierLotAvailableStock caches a nullable pair whose Key
            // is the lot and whose Value is the available quantity, so the lookup only repeats
            // when the lot changes.
            RuleFor(x => x as DynaInboundProductTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                // Rows with a null or empty supplier lot skip the check.
                if (!string.IsNullOrEmpty(productTransactionRowModel.Entity.SupplierLot))
                {
                    // Refreshes when nothing is cached or the cache belongs to a different lot.
                    // Whatever RefreshSupplierLotConsumedQuantity leaves in
                    // SupplierLotAvailableStock is used below.
                    if (!productTransactionRowModel.SupplierLotAvailableStock.HasValue ||
                        productTransactionRowModel.SupplierLotAvailableStock.Value.Key != productTransactionRowModel.Entity.SupplierLot)
                    {
                        productTransactionRowModel.RefreshSupplierLotConsumedQuantity();
                    }

                    // If the refresh still leaves no value, the lot is not checked.
                    if (productTransactionRowModel.SupplierLotAvailableStock.HasValue)
                    {
                        // MainQuantity is added, so a negative quantity draws on the lot. Example:
                        // 40 available and a MainQuantity of -50 give -10, which fails, while -40
                        // gives 0 and passes.
                        decimal remainingQuantity = productTransactionRowModel.SupplierLotAvailableStock.Value.Value + productTransactionRowModel.Entity.MainQuantity;
                        if (remainingQuantity < 0)
                        {
                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.QuantityOnSupplierLotShouldBeBiggerThanConsumption.Label"));
                        }
                    }
                }
            });
        }
    }
}
