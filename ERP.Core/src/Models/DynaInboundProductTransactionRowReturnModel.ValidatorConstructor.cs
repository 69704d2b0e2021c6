/*
 * Validates a return-type inbound product transaction row model with FluentValidation, with every
 * rule registered in the constructor. Custom rules check the row against its linked purchase
 * order, which is read through a new database context. Other custom rules check pallet (UDC)
 * quantities and settings taken from the parent transaction's type. Plain property rules then
 * check ids, text lengths and decimal scale and precision. Most rules cast the model to
 * DynaInboundProductTransactionRowReturnModel, so they expect that runtime type, and each rule
 * adds its own failures to the shared result.
 */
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
    public partial class DynaInboundProductTransactionRowReturnModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        public partial class DynaInboundProductTransactionRowReturnValidator : AbstractValidator<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>>
        {
            /// <summary>
            /// Registers all rules in the order FluentValidation will run them; the custom rules
            /// read parent data such as the transaction, its type model and the purchase order, so
            /// the model's Entity and InboundProductTransactionModel graph must be filled in before
            /// validation.
            /// </summary>
            public DynaInboundProductTransactionRowReturnValidator()
            {
                // Checks that the purchase order's reason allows the transaction type of the
                // parent transaction.
                RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
                {
                    // A null or zero PurchaseOrderRowId means the row is not linked, so the check
                    // and its database query are skipped.
                    if (!productTransactionRowModel.Entity.PurchaseOrderRowId.IsNullOrZero())
                    {
                        // Each validation opens its own short-lived context on the selected
                        // connection string, and the using block disposes it when the rule ends.
                        using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // The dotted Include path eager-loads PurchaseOrder, then its
                            // PurchaseOrderReason, then that reason's transaction-type links in
                            // one query; First throws if no undeleted row has this id.
                            PurchaseOrderRow purchaseOrderRow = databaseContext.PurchaseOrderRows.Include(nameof(purchaseOrderRow.PurchaseOrder) + "." + nameof(purchaseOrderRow.PurchaseOrder.PurchaseOrderReason) + "." + nameof(purchaseOrderRow.PurchaseOrder.PurchaseOrderReason.PurchaseOrderReasonTransactionTypes)).Where(x => x.Id == productTransactionRowModel.Entity.PurchaseOrderRowId && !x.IsDeleted).First();

                            // A failure needs all three conditions: no undeleted link matches the
                            // transaction's type, the reason has links at all (Count also counts
                            // deleted ones), and the type is not a return. For example, a reason
                            // linked to types 3 and 5 with 5 deleted, and a non-return transaction
                            // of type 5, fails because Count is 2. A reason with no links accepts
                            // any type.
                            if (!purchaseOrderRow.PurchaseOrder.PurchaseOrderReason.PurchaseOrderReasonTransactionTypes.Where(x => !x.IsDeleted).Any(x => x.TransactionTypeId == productTransactionRowModel.Entity.ProductTransaction.TransactionTypeId) && purchaseOrderRow.PurchaseOrder.PurchaseOrderReason.PurchaseOrderReasonTransactionTypes.Count > 0 && !(productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).InboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn)
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.PurchaseOrderReasonTransactionTypeError.Label"));
                        }
                    }
                });

                // Checks that header fields of the parent transaction agree with the linked
                // purchase order.
                RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
                {
                    // If the entity is already in its transaction's row collection, the rule stops
                    // here, so the comparisons run only for a row not yet added.
                    if (productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows.ToList().Contains(productTransactionRowModel.Entity)) return;

                    if (!productTransactionRowModel.Entity.PurchaseOrderRowId.IsNullOrZero())
                    {
                        // The comparisons run only when the transaction already holds an undeleted
                        // row with a PurchaseOrderRowId. HasValue is used here, so even an id of 0
                        // counts.
                        if (productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows.ToList().Any(x => x.PurchaseOrderRowId.HasValue && !x.IsDeleted))
                        {
                            using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                // This read uses AsNoTracking and loads the order with its
                                // Supplier. Unlike the first rule, it does not filter out deleted
                                // rows.
                                PurchaseOrderRow purchaseOrderRow = databaseContext.PurchaseOrderRows.Include(nameof(purchaseOrderRow.PurchaseOrder) + "." + nameof(purchaseOrderRow.PurchaseOrder.Supplier)).Where(x => x.Id == productTransactionRowModel.Entity.PurchaseOrderRowId).AsNoTracking().First();

                                // Each mismatch below adds its own failure, so one row can report
                                // several differences together.
                                if (productTransactionRowModel.Entity.ProductTransaction.CarriageTypeId != purchaseOrderRow.PurchaseOrder.CarriageTypeId)
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionCarriageTypeAlert.Label"));

                                if (productTransactionRowModel.Entity.ProductTransaction.TransportTypeId != purchaseOrderRow.PurchaseOrder.TransportTypeId)
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionTransportTypeAlert.Label"));

                                if (productTransactionRowModel.Entity.ProductTransaction.PaymentMethodId != purchaseOrderRow.PurchaseOrder.PaymentMethodId)
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionPaymentMethodAlert.Label"));

                                if (productTransactionRowModel.Entity.ProductTransaction.DeadlineId != purchaseOrderRow.PurchaseOrder.DeadlineId)
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDeadlineAlert.Label"));

                                if (productTransactionRowModel.Entity.ProductTransaction.CurrencyId != purchaseOrderRow.PurchaseOrder.CurrencyId)
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionCurrencyAlert.Label"));

                                // The sales agent is compared with the supplier's sales agent, not
                                // with a field of the order.
                                if (productTransactionRowModel.Entity.ProductTransaction.SalesAgentId != purchaseOrderRow.PurchaseOrder.Supplier.SalesAgentId)
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionSalesAgentAlert.Label"));

                                // A difference in either discount gives a single discount failure.
                                if (productTransactionRowModel.Entity.ProductTransaction.Discount1 != purchaseOrderRow.PurchaseOrder.Discount1 || productTransactionRowModel.Entity.ProductTransaction.Discount2 != purchaseOrderRow.PurchaseOrder.Discount2)
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDiscountAlert.Label"));
                            }
                        }
                    }
                });

                // When UDC handling is on, checks the row's pallets against its quantity.
                RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
                {
                    var dynaProductTransactionRowModel = productTransactionRowModel as DynaInboundProductTransactionRowReturnModel;

                    if (dynaProductTransactionRowModel.IsUdcHandled)
                    {
                        // Only undeleted pallets count, and the sum must equal MainQuantity
                        // exactly. For example, pallets of 10, 5 and a deleted 3 sum to 15, so a
                        // MainQuantity of 15 passes and 18 fails.
                        if (productTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().Where(x => !x.IsDeleted).Sum(x => x.Quantity) != productTransactionRowModel.Entity.MainQuantity)
                        {
                            // The message is formatted with the pallet sum as argument 0 and
                            // MainQuantity as argument 1.
                            context.AddFailure(string.Format(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionMainQuantityAlert.Label"), productTransactionRowModel.Entity.ProductTransactionRowPallets.Where(x => !x.IsDeleted).Sum(x => x.Quantity), productTransactionRowModel.Entity.MainQuantity));
                        }

                        // Reported separately from the total check, so a zero-quantity pallet
                        // fails even when the totals match.
                        if (productTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().Any(x => !x.IsDeleted && x.Quantity == decimal.Zero))
                        {
                            context.AddFailure(string.Format(App.Resources.GetByKey("Entities.ProductTransactionRows.UdcsWithQuantity0.Label"), new object[] { }));
                        }
                    }
                });

                RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
                {
                    var dynaProductTransactionRowModel = productTransactionRowModel as DynaInboundProductTransactionRowReturnModel;

                    // DepositLocationId is wrapped in an int? only to reuse IsNullOrZero, so a
                    // value of 0 counts as no location chosen.
                    if (dynaProductTransactionRowModel.IsUdcHandled && new int?(dynaProductTransactionRowModel.DepositLocationId).IsNullOrZero())
                    {
                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.DepositLocationAlert.Label"));
                    }
                });

                RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
                {
                    // Fails when there is a second discount without a first one; the ??
                    // String.Empty keeps AddFailure from getting a null message if the resource is
                    // missing.
                    if (productTransactionRowModel.Entity.Discount1.IsNullOrZero() && !productTransactionRowModel.Entity.Discount2.IsNullOrZero())
                    {
                        context.AddFailure(Core.Properties.Resources.Validator_ValidationRules_Custom_ProductTransactionRows_RowDiscounts ?? String.Empty);
                    }
                });

                RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
                {
                    var dynaProductTransactionRowModel = productTransactionRowModel as DynaInboundProductTransactionRowReturnModel;

                    // A product category is needed unless the transaction type reports
                    // IsInvoicingIdNotMenaged.
                    if (!dynaProductTransactionRowModel.InboundProductTransactionModel.TransactionTypeModel.IsInvoicingIdNotMenaged && dynaProductTransactionRowModel.Entity.ProductCategoryId.IsNullOrZero())
                    {
                        context.AddFailure(Core.Properties.Resources.Validator_ValidationRules_Custom_ProductTransactionRows_ProductCategory ?? String.Empty);
                    }
                });

                // The two reference blocks exclude each other. When a reference is mandatory,
                // IsReferenceIdSalesOrder picks whether ReferenceId must be non-null or
                // ReferenceDescription must be non-empty, and both use the same display name.
                When(productTransactionRowModel => (productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).InboundProductTransactionModel.TransactionTypeModel.Entity.IsReferenceMandatory && (productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).InboundProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder, () =>
                {
                    RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ReferenceId)
                        .NotNull()
                        .WithName(App.Resources.GetByKey("Entities" + "." + "ProductTransaction" + "." + "Properties" + "." + "Reference" + "." + "Label"));
                });
                When(productTransactionRowModel => (productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).InboundProductTransactionModel.TransactionTypeModel.Entity.IsReferenceMandatory && !(productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).InboundProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder, () =>
                {
                    RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ReferenceDescription)
                        .NotEmpty().NotNull()
                        .WithName(App.Resources.GetByKey("Entities" + "." + "ProductTransaction" + "." + "Properties" + "." + "Reference" + "." + "Label"));
                });
                // NotEqual(0) rejects only the value 0, so a null ProductionOrderRowId still
                // passes even when the type makes it mandatory.
                When(productTransactionRowModel => (productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).InboundProductTransactionModel.TransactionTypeModel.Entity.IsProductionOrderReferenceMandatory, () =>
                {
                    RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductionOrderRowId).NotEqual(0).WithName(App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductionOrderRowsReport.Text"));
                });
                // As above, a linked purchase order row is required here only in the sense that 0
                // is rejected.
                When(productTransactionRowModel => (productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).InboundProductTransactionModel.TransactionTypeModel.Entity.IsLinkedProductTransactionRowMandatory, () =>
                {
                    RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.PurchaseOrderRowId).NotEqual(0).WithName(App.Resources.GetByKey("Views.MainWindow.Menu.Items.PurchaseOrderRows.Text"));
                });

                // From here on, rules run regardless of transaction type. The NotEqual(0) id rules
                // treat 0 as an unset reference and let null through.
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.RowNumber)
                .NotNull()
                .WithName(App.Resources.GetByKey($"Entities.Default.Properties.RowNumber.Label"));

                // This unconditional rule also covers rows whose type does not make a production
                // order reference mandatory.
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductionOrderRowId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey($"Views.MainWindow.Menu.Items.ProductionOrderRowsReport.Text"));

                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.PurchaseOrderRowId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey($"Views.MainWindow.Menu.Items.PurchaseOrderRows.Text"));

                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey($"Boms.BomNotesSummary.Product"));

                // Description1 must be non-empty and at most 50 characters; Description2 and
                // Description3 are only limited in length.
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Description1)
                .NotEmpty()
                .MaximumLength(50)
                .WithName(App.Resources.GetByKey($"Entities.Product.Properties.Description.Label"));

                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Description2)
                    .MaximumLength(50)
                    .WithName(App.Resources.GetByKey($"Entities.Product.Properties.Description2.Label"));

                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Description3)
                    .MaximumLength(100)
                    .WithName(App.Resources.GetByKey($"Entities.Product.Properties.Description3.Label"));

                // ScalePrecision(0, 18) allows whole numbers of up to 18 digits only, so 2.5 fails
                // for a dimension.
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Dimension1)
                    .ScalePrecision(0, 18)
                    .WithName(App.Resources.GetByKey($"Entities.Default.Properties.Dimension.Label"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Dimension2)
                    .ScalePrecision(0, 18)
                    .WithName(App.Resources.GetByKey($"Entities.Default.Properties.Dimension2.Label"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Dimension3)
                    .ScalePrecision(0, 18)
                    .WithName(App.Resources.GetByKey($"Entities.Default.Properties.Dimension3.Label"));

                // ScalePrecision(4, 15) allows at most 4 decimals and 11 integer digits. For
                // example, 12345678901.1234 passes and 0.12345 fails.
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.MainQuantity)
                    .ScalePrecision(4, 15)
                    .WithName(App.Resources.GetByKey($"Entities.ProductTransaction.Properties.MainQuantity.Label"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.MainMeasureUnitId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey($"Entities.Product.Properties.MainMeasureUnit.Label"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.AlternativeQuantity)
                    .ScalePrecision(4, 15)
                    .WithName(App.Resources.GetByKey($"Entities.ProductTransaction.Properties.AlternativeQuantity.Label"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.AlternativeMeasureUnitId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey($"Entities.Product.Properties.AlternativeMeasureUnit.Label"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.InvoiceQuantity)
                    .ScalePrecision(4, 15)
                    .WithName(App.Resources.GetByKey($"Entities.ProductTransaction.Properties.InvoiceQuantity.Label"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.InvoiceMeasureUnitId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey($"Entities.ProductTransaction.Properties.InvoiceMeasureUnit.Label"));
                // The UDC number must be present, even if empty, for every row.
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.UdcNumber)
                    .NotNull()
                    .WithName(App.Resources.GetByKey($"Entities.ProductTransaction.Properties.UdcNumber.Label"));

                // ScalePrecision(4, 7) leaves room for 3 integer digits, so 100.0000 passes and
                // 1000 fails.
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Discount1)
                    .ScalePrecision(4, 7)
                    .WithName(App.Resources.GetByKey($"Entities.Default.Properties.Discount1.Label"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Discount2)
                    .ScalePrecision(4, 7)
                    .WithName(App.Resources.GetByKey($"Entities.Default.Properties.Discount2.Label"));

                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductCategoryId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey($"Entities.Product.Properties.ProductCategory.Label"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.VatId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey($"Entities.ProductTransactionRow.Properties.Vat.Label"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ArrivalId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey($"Views.MainWindow.Menu.Items.Arrivals.Text"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.DeliveryId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey($"Entities.PurchaseOrders.Properties.Delivery.Label"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ConaiId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey($"Boms.TabControls.FinishedGood.Conai.Label"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ConaiWeight)
                    .ScalePrecision(4, 15)
                    .WithName(App.Resources.GetByKey($"Entities.Product.Properties.ConaiWeight.Label"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.CertificationId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey($"Entities.Product.Properties.Certification.Label"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.DeclarationId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey($"Entities.Product.Properties.Declaration.Label"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.LinkedProductId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey($"Entities.ProductTransaction.Properties.LinkedProductTransaction.Label"));
                // ScalePrecision(7, 17) allows 7 decimals and 10 integer digits. The display name
                // is the property name itself rather than a resource text.
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.CostPerUnit)
                    .ScalePrecision(7, 17)
                    .WithName(nameof(ProductTransactionRow.CostPerUnit));
                // Uses a fixed display name instead of a resource lookup.
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ExternalEventId)
                    .NotEqual(0)
                    .WithName("ExternalEvent");
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ChargeId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey($"Views.MainWindow.Menu.Items.Charges.Text"));
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ExpensePerUnit)
                    .ScalePrecision(7, 17)
                    .WithName(App.Resources.GetByKey($"Entities.ProductTransactions.ProductTransactionExpenseField.Label"));

                // Tool or stereo rows must also have a code, a description, a nonzero quantity and
                // a main measure unit.
                When(productTransactionRowModel => (productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).IsToolOrStereo, () =>
                {
                    RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductCode).NotEmpty().NotNull();
                    RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Description1).NotEmpty().NotNull();
                    // Decimal equality ignores trailing zeros, so this literal is the same as
                    // decimal zero.
                    RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.MainQuantity).NotNull().NotEqual(0.0000000000m);
                    RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.MainMeasureUnitId).NotNull().NotEqual(0);
                });

                RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
                {
                    // A zero quantity is rejected only when a product is set and that product's
                    // group sets BlockZeroQuantityOnProductTransactions. ProductId is wrapped in
                    // an int? so that IsNullOrZero can be used.
                    if (productTransactionRowModel.Entity.MainQuantity == decimal.Zero && !new int?(productTransactionRowModel.Entity.ProductId).IsNullOrZero() && (productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).ProductGroup.BlockZeroQuantityOnProductTransactions)
                    {
                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.QuantityWarning.Label"));
                    }
                });

                RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
                {
                    // A negative value per unit or invoice value per unit fails unless the app
                    // setting allows negative inbound values. For example, a ValuePerUnit of -1.5
                    // fails when the setting is false and passes when it is true.
                    if ((productTransactionRowModel.Entity.ValuePerUnit < decimal.Zero || productTransactionRowModel.Entity.InvoiceValuePerUnit < decimal.Zero) && !AppSettings.GetValue<bool>("DepositInformations.CanCreateInboundProductTransactionsWithNegativeValue"))
                    {
                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.NegativeValueWarning.Label"));
                    }
                });
            }
        }
    }
}
