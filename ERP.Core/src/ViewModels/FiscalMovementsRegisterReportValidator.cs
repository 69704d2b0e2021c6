/*
 * Checks the fiscal movements register report filter: ProductId must be set and must not be 0.
 * Validating any other report type makes the cast throw.
 */
namespace ERP.Core.ViewModels
{
    using FluentValidation;

    public class FiscalMovementsRegisterReportValidator : AbstractValidator<BaseDynaReportViewModel>
    {
        public FiscalMovementsRegisterReportValidator()
        {
            RuleFor(report => ((FiscalMovementsRegisterReportViewModel)report).ProductId).NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Pallet.Properties.Product.Label"));
        }
    }
}
