/*
 * Declares the blocking validation rules for a cases-light estimate. The routing, product
 * category, production quality and request quality ids must be set and non-zero, and the two
 * quality ids also reject -1. The routing label is looked up by key at runtime through
 * App.Resources, and the other labels come from the generated Properties.Resources. A final custom
 * rule runs the BOM model's own Validate on the whole view model, as the warning validator does.
 */
using FluentValidation;


namespace ERP.Core.ViewModels.DynaEstimates.CasesLightEstimates;

public class CasesLightEstimatesValidator : AbstractValidator<CasesLightEstimatesViewModel>
{
    public CasesLightEstimatesValidator()
    {
        // The property path is written in the rule's expression, so the label shown in a failure
        // comes only from WithName.
        RuleFor(sheetsOrderRowModel => sheetsOrderRowModel.RoutingId).NotNull().NotEqual(0)
            .WithName(App.Resources.GetByKey("Entities.Order.Properties.ManufacturingRouting.Label")!);

        RuleFor(sheetsOrderRowModel => sheetsOrderRowModel.BomModel.Entity.BomDetail.ProductCategoryId).NotNull().NotEqual(0)
            .WithName(Properties.Resources.Entities_Product_Properties_CommodityCategory_Label);

        RuleFor(sheetsOrderRowModel => sheetsOrderRowModel.BomModel.Entity.BomDetail.ProductionQualityId).NotNull().NotEqual(0)
            .NotEqual(-1).WithName(Properties.Resources.Entities_BomDetail_Properties_ProductionQuality_Label);

        RuleFor(sheetsOrderRowModel => sheetsOrderRowModel.BomModel.Entity.BomDetail.RequestQualityId).NotNull().NotEqual(0)
            .NotEqual(-1).WithName(Properties.Resources.Entities_BomDetail_Properties_RequestQuality_Label);
        
        // The rule targets the whole view model, so the custom check runs once per validation and
        // not once per property.
        RuleFor(sheetsOrderRowModel => sheetsOrderRowModel).Custom((sheetsOrderRowModel, context) =>
        {
            sheetsOrderRowModel.BomModel.Validate();

            foreach (var error in sheetsOrderRowModel.BomModel.Errors)
            {
            }
        });
    }
}
