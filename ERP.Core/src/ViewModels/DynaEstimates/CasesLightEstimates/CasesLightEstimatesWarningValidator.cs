/*
 * Turns the BOM model's warnings into failures of a validator kept apart from
 * CasesLightEstimatesValidator. Validate is rerun first so that Warnings reflects the current
 * state of the BOM.
 */
using FluentValidation;


namespace ERP.Core.ViewModels.DynaEstimates.CasesLightEstimates;

public class CasesLightEstimatesWarningValidator : AbstractValidator<CasesLightEstimatesViewModel>
{
    public CasesLightEstimatesWarningValidator()
    {
        RuleFor(sheetsOrderRowModel => sheetsOrderRowModel).Custom((sheetsOrderRowModel, context) =>
        {
            sheetsOrderRowModel.BomModel.Validate();

            foreach (var error in sheetsOrderRowModel.BomModel.Warnings)
            {
                // A warning without a message is still reported, with an empty string in place of
                // null.
                context.AddFailure(error.ErrorMessage ?? "");
            }
        });
    }
}
