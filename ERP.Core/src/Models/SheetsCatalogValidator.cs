/*
 * Defines FluentValidation rules that a sheets catalog model must pass, with the field labels for
 * error messages taken from application resources. The rules for customer, effective date and
 * expiration date read those values from a SheetsCatalogModel, so the instance being validated is
 * assumed to be of that type. The remaining rules check fields of the underlying entity directly.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class SheetsCatalogValidator : AbstractValidator<BaseModel<SheetsCatalog, IGenericTable<ITableField>>>
    {
        public SheetsCatalogValidator()
        {
            // The as cast returns null for any other model type, and reading CustomerId from it
            // would then throw.
            RuleFor(sheetsCatalogModel => (sheetsCatalogModel as SheetsCatalogModel).CustomerId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"));

            RuleFor(sheetsCatalogModel => (sheetsCatalogModel as SheetsCatalogModel).EffectiveDate)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.EffectiveDate.Label"));

            RuleFor(sheetsCatalogModel => (sheetsCatalogModel as SheetsCatalogModel).ExpirationDate)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.ExpirationDate.Label"));

            // Null passes this rule; only text longer than 50 characters fails.
            RuleFor(sheetsCatalogModel => sheetsCatalogModel.Entity.Description)
               .MaximumLength(50)
               .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            RuleFor(sheetsCatalogModel => sheetsCatalogModel.Entity.MinimumLot)
               .NotNull()
               .WithName(App.Resources.GetByKey("Entities.SheetsCatalog.Properties.MinimumLot.Label"));

            RuleFor(sheetsCatalogModel => sheetsCatalogModel.Entity.MinimumLinearMeters)
               .NotNull()
               .ScalePrecision(4, 15)
               .WithName(App.Resources.GetByKey("Entities.SheetsCatalog.Properties.MinimumLinearMeters.Label"));

            // Cost, price unit and quantity unit ids must each be set and not 0.
            RuleFor(sheetsCatalogModel => sheetsCatalogModel.Entity.CostId)
               .NotNull()
               .NotEqual(0)
               .WithName(App.Resources.GetByKey("Entities.Estimate.Properties.CurrentCostId.Label"));

            RuleFor(sheetsCatalogModel => sheetsCatalogModel.Entity.PriceMeasureUnitId)
               .NotNull()
               .NotEqual(0)
               .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortInvoiceMeasureUnit.Label"));

            RuleFor(sheetsCatalogModel => sheetsCatalogModel.Entity.QuantityMeasureUnitId)
               .NotNull()
               .NotEqual(0)
               .WithName(App.Resources.GetByKey("Entities.Default.Properties.ShortMeasureUnit.Label"));
        }
    }
}
