/*
 * Validates one purchase order row, held in a model together with a generic table, using
 * FluentValidation. The constructor registers every rule once; each validation run then applies
 * all of them to the same model and gathers their failures. Field rules enforce required ids, text
 * lengths and decimal digit limits. Custom rules check the order of the two discounts, that
 * delivery is not before the order's document date and, only when CustomizedCode.IsVellalor() is
 * true, that a certified item comes from a certified supplier.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System.Linq;

namespace ERP.Core.Models
{
    public class PurchaseOrderRowValidator : AbstractValidator<BaseModel<PurchaseOrderRow, IGenericTable<ITableField>>>
    {
        public PurchaseOrderRowValidator()
        {
            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel).Custom((purchaseOrderRowModel, context) =>
            {
                // The second discount is only allowed on top of a first one: Discount1 = 0 with
                // Discount2 = 5 fails, Discount1 = 5 with Discount2 = 0 passes. The casts let the
                // nullable-decimal IsNullOrZero extension apply.
                if (((decimal?)purchaseOrderRowModel.Entity.Discount1).IsNullOrZero() && !((decimal?)purchaseOrderRowModel.Entity.Discount2).IsNullOrZero())
                    context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_ProductTransactionRows_RowDiscounts);
            });

            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.RowNumber).NotNull().WithName("RowNumber");

            // NotEqual(0) lets null through, so the production order row is optional but may not
            // be stored as id 0.
            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.ProductionOrderRowId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrderRow.Label"));

            // Unlike the optional ids, the product must be present and non-zero.
            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.ProductId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"));

            // NotEmpty rejects null, empty and whitespace-only text, so a row always has a first
            // description.
            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.Description1).NotEmpty().MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.Description2).MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"));

            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.Description3).MaximumLength(100).WithName(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"));

            // ScalePrecision(0, 18) allows no decimal places, so a dimension must be a whole
            // number of at most 18 digits; 12.5 fails.
            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.Dimension1).ScalePrecision(0, 18).WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimensions.Label"));

            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.Dimension2).ScalePrecision(0, 18).WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimensions.Label"));

            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.Dimension3).ScalePrecision(0, 18).WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimensions.Label"));

            // Scale 4 within precision 15 leaves at most 11 digits before the point; 1.23456 fails
            // for having five decimals.
            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.MainQuantity).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"));

            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.MainMeasureUnitId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.ShortMainMeasureUnit.Label"));

            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.AlternativeQuantity).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.AlternativeQuantity.Label"));

            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.AlternativeMeasureUnitId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.ShortAlternativeMeasureUnit.Label"));

            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.InvoiceQuantity).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceQuantity.Label"));

            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.InvoiceMeasureUnitId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortInvoiceMeasureUnit.Label"));

            // Unit values may carry 7 decimals, leaving at most 10 integer digits within the
            // precision of 17.
            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.ValuePerUnit).ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ValuePerUnit.Label"));

            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.InvoiceValuePerUnit).ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortInvoiceValuePerUnit.Label"));

            // NotEmpty also rejects a default date value, not only null.
            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.DeliveryDate).NotEmpty().WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DeliveryDate.Label"));

            // Scale 4 within precision 7 allows at most three integer digits: 100.0000 passes,
            // 1000 fails.
            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.Discount1).ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.Customer.Properties.Discount.Label"));

            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.Discount2).ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.Customer.Properties.Discount.Label"));

            // Category, certification and declaration are optional like the production order row:
            // null passes, 0 fails.
            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.ProductCategoryId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"));

            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.CertificationId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.Certification.Label"));

            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel.Entity.DeclarationId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.Declaration.Label"));

            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel).Custom((purchaseOrderRowModel, context) =>
            {
                // Reads the parent order through the navigation property; delivery on the document
                // date itself passes, only an earlier delivery date fails.
                if (purchaseOrderRowModel.Entity.PurchaseOrder.DocumentDate > purchaseOrderRowModel.Entity.DeliveryDate)
                    context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.PurchaseOrders.Add.DeliveryDate"));
            });

            // The cast exposes SupplierCertificationId, which the check below compares against the
            // stored certification.
            RuleFor(purchaseOrderRowModel => purchaseOrderRowModel as PurchaseOrderRowModel).Custom((purchaseOrderRowModel, context) =>
            {
                if (!CustomizedCode.IsVellalor())
                    return;

                // Each validation run opens its own context on the currently selected connection
                // string and disposes it when the rule finishes.
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {

                    // A linked production order row takes precedence: the product is looked up
                    // only when no production order row id is set.
                    if (!purchaseOrderRowModel.Entity.ProductionOrderRowId.IsNullOrZero())
                    {
                        // The certification comes from the stored production order row, not from
                        // the row being validated.
                        var productionOrderRow = databaseContext.ProductionOrderRows.Where(x => x.Id == purchaseOrderRowModel.Entity.ProductionOrderRowId).FirstOrDefault();

                        if (!productionOrderRow.CertificationId.IsNullOrZero() && purchaseOrderRowModel.SupplierCertificationId.IsNullOrZero())
                        {
                            context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_PurchaseOrderRows_SupplierWithoutCertification);

                            return;
                        }
                    }
                    else if (!((int?)purchaseOrderRowModel.Entity.ProductId).IsNullOrZero())
                    {
                        // Without a production order row, the product's own certification decides
                        // whether the supplier must be certified.
                        var product = databaseContext.Products.Where(x => x.Id == purchaseOrderRowModel.Entity.ProductId).FirstOrDefault();

                        if (!product.CertificationId.IsNullOrZero() && purchaseOrderRowModel.SupplierCertificationId.IsNullOrZero())
                        {
                            context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_PurchaseOrderRows_SupplierWithoutCertification);
                        }

                    }

                }
            });

        }
    }
}
