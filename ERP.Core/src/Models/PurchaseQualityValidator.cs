/*
 * Declares the FluentValidation rules for a purchase quality wrapped in a BaseModel, with one rule
 * per entity field and each failure message naming the field through a localized resource label.
 * Text fields must be non-empty and length-bounded, decimal measures and the price must be present
 * and fit a scale and precision, and the three reference ids must not be 0.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models;
/// <summary>
/// Validates the purchase quality entity.
/// </summary>
internal class PurchaseQualityValidator : AbstractValidator<BaseModel<PurchaseQuality, IGenericTable<ITableField>>>
{
    public PurchaseQualityValidator()
    {
        _ = RuleFor(model => model.Entity.Code).NotEmpty().MaximumLength(20)
            .WithName(Properties.Resources.Entities_Default_Properties_Code_Label);

        _ = RuleFor(model => model.Entity.Description).NotEmpty().MaximumLength(40)
            .WithName(Properties.Resources.Entities_Default_Properties_Description_Label);

        // ScalePrecision(4, 15) allows at most 15 digits in total with at most 4 after the decimal
        // point, so 12345678901.1234 passes and 1.12345 fails.
        _ = RuleFor(model => model.Entity.Ect).NotNull().ScalePrecision(4, 15)
            .WithName(Properties.Resources.Entities_Quality_Properties_Ect_Label);

        _ = RuleFor(model => model.Entity.Grammage).NotNull()
            .WithName(Properties.Resources.Entities_Quality_Properties_Grammage_Label);

        _ = RuleFor(model => model.Entity.Thickness).NotNull().ScalePrecision(4, 15)
            .WithName(Properties.Resources.Entities_FluteDefinition_Properties_Thickness_Label);

        // A value of 0 fails, which rejects a colour id that was left at zero; the innerliner
        // colour and supplier rules below work the same way.
        _ = RuleFor(model => model.Entity.OuterlinerColorId).NotEqual(0)
            .WithName(Properties.Resources.Entities_PurchaseQuality_Properties_OuterlinerColor_Label);

        _ = RuleFor(model => model.Entity.InnerlinerColorId).NotEqual(0)
            .WithName(Properties.Resources.Entities_PurchaseQuality_Properties_InnerlinerColor_Label);

        _ = RuleFor(model => model.Entity.SupplierId).NotEqual(0)
            .WithName(Properties.Resources.Entities_Default_Properties_Supplier_Label);

        // This repeats the Grammage rule above with the same display name.
        _ = RuleFor(model => model.Entity.Grammage).NotNull()
            .WithName(Properties.Resources.Entities_Quality_Properties_Grammage_Label);

        // Price allows 17 digits with up to 7 decimals, so up to 10 digits before the point.
        _ = RuleFor(model => model.Entity.Price).NotNull().ScalePrecision(7, 17)
            .WithName(Properties.Resources.Entities_Default_Properties_Price_Label);
    }
}
