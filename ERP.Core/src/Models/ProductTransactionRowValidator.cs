/*
 * Declares the validation rules for a product transaction row wrapped in a generic model, each
 * reading one property of the wrapped Entity and checking presence, non-zero references, text
 * length or decimal digit limits. The constructor registers every rule once; FluentValidation then
 * evaluates all of them whenever the validator runs and gathers the failures. Display names for
 * the error messages come from the application's resource lookup, resolved when the constructor
 * runs.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// The validated object is the model, not the row itself, so every rule reaches the row's
    /// fields through its Entity property.
    /// </summary>
    public class ProductTransactionRowValidator : AbstractValidator<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Each WithName call labels the rule's failure message with the text returned by
        /// App.Resources.GetByKey for the given key, fetched at this point rather than at
        /// validation time.
        /// </summary>
        public ProductTransactionRowValidator()
        {
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.RowNumber)
                .NotNull()
                .WithName(App.Resources.GetByKey(
                    "Entities.Default.Properties.RowNumber.Label"));

            // NotEqual(0) rejects only the value 0. If the property is nullable, null is not equal
            // to 0 and passes, so such a reference may be left empty but not set to 0.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductionOrderRowId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey(
                    "Views.MainWindow.Menu.Items.ProductionOrderRowsReport.Text"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.PurchaseOrderRowId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey(
                    "Views.MainWindow.Menu.Items.PurchaseOrderRows.Text"));


            // ProductId must be both present and non-zero. With the default cascade both checks
            // run, but a null value fails only NotNull, because null is not equal to 0.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Boms.BomNotesSummary.Product"));

            // NotEmpty rejects null, empty and whitespace-only text, so the first description is
            // mandatory. MaximumLength(50) then caps it; a 51-character value fails.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Description1)
                .NotEmpty()
                .MaximumLength(50)
                .WithName(App.Resources.GetByKey(
                    "Entities.Product.Properties.Description.Label"));

            // There is no NotEmpty here, so the second description may be left blank and only its
            // length is limited.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Description2)
                .MaximumLength(50)
                .WithName(App.Resources.GetByKey(
                    "Entities.Product.Properties.Description2.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Description3)
                .MaximumLength(100)
                .WithName(App.Resources.GetByKey(
                    "Entities.Product.Properties.Description3.Label"));

            // In FluentValidation's ScalePrecision(scale, precision) the first argument is the
            // allowed decimal places and the second the total digits. Here (0, 18) means whole
            // numbers of up to 18 digits, so 12.5 fails.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Dimension1)
                .ScalePrecision(0, 18)
                .WithName(App.Resources.GetByKey(
                    "Entities.Default.Properties.Dimension.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Dimension2)
                .ScalePrecision(0, 18)
                .WithName(App.Resources.GetByKey(
                    "Entities.Default.Properties.Dimension2.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Dimension3)
                .ScalePrecision(0, 18)
                .WithName(App.Resources.GetByKey(
                    "Entities.Default.Properties.Dimension3.Label"));

            // (4, 15) allows 4 decimal places and 15 digits in all, leaving 11 integer digits. For
            // example, 12345678901.1234 passes, while 1.12345 fails on scale.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.MainQuantity)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey(
                    "Entities.ProductTransaction.Properties.MainQuantity.Label"));

            // As with ProductId, the main measure unit must be present and non-zero.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.MainMeasureUnitId)
                .NotEqual(0)
                .NotNull()
                .WithName(App.Resources.GetByKey(
                    "Entities.Product.Properties.MainMeasureUnit.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.AlternativeQuantity)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey(
                    "Entities.ProductTransaction.Properties.AlternativeQuantity.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.AlternativeMeasureUnitId)
                .NotEqual(0)
                .NotNull()
                .WithName(App.Resources.GetByKey(
                    "Entities.Product.Properties.AlternativeMeasureUnit.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.InvoiceQuantity)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey(
                    "Entities.ProductTransaction.Properties.InvoiceQuantity.Label"));

            // Unlike the main and alternative units, the invoice unit has no NotNull check, so
            // only the value 0 is rejected.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.InvoiceMeasureUnitId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey(
                    "Entities.ProductTransaction.Properties.InvoiceMeasureUnit.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.UdcNumber)
                .NotNull()
                .WithName(App.Resources.GetByKey(
                    "Entities.ProductTransaction.Properties.UdcNumber.Label"));

            // (4, 7) leaves 3 integer digits beside 4 decimals, so 123.4567 passes and 1234.5
            // fails.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Discount1)
                .ScalePrecision(4, 7)
                .WithName(App.Resources.GetByKey(
                    "Entities.Default.Properties.Discount1.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Discount2)
                .ScalePrecision(4, 7)
                .WithName(App.Resources.GetByKey(
                    "Entities.Default.Properties.Discount2.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductCategoryId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey(
                    "Entities.Product.Properties.ProductCategory.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.VatId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey(
                    "Entities.ProductTransactionRow.Properties.Vat.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ArrivalId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey(
                    "Views.MainWindow.Menu.Items.Arrivals.Text"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.DeliveryId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey(
                    "Entities.PurchaseOrders.Properties.Delivery.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ConaiId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey(
                    "Boms.TabControls.FinishedGood.Conai.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ConaiWeight)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey(
                    "Entities.Product.Properties.ConaiWeight.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.CertificationId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey(
                    "Entities.Product.Properties.Certification.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.LinkedProductId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey(
                    "Entities.ProductTransaction.Properties.LinkedProductTransaction.Label"));

            // (7, 17) allows 7 decimal places and 10 integer digits. The name is a fixed string,
            // so this message is the same whatever resources are loaded.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.CostPerUnit)
                .ScalePrecision(7, 17)
                .WithName("CostPerUnit");

            // The literal name "ExternalEvent" is used as is in the message, with no resource
            // lookup.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ExternalEventId)
                .NotEqual(0)
                .WithName("ExternalEvent");

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ChargeId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey(
                    "Views.MainWindow.Menu.Items.Charges.Text"));

            // This uses the same (7, 17) digit limits as CostPerUnit, so the two per-unit amounts
            // share one numeric shape.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ExpensePerUnit)
                .ScalePrecision(7, 17)
                .WithName(App.Resources.GetByKey(
                    "Entities.ProductTransactions.ProductTransactionExpenseField.Label"));
        }
    }
}
