/*
 * Validates semi-finished production order stock reports, adding a localized failure unless the
 * fiscal or management handling option is set.
 */
using FluentValidation;

namespace ERP.Core.ViewModels.DynaReports
{
    public class SemiFinishedProductionOrderRowsStocksReportValidator : AbstractValidator<BaseDynaReportViewModel>
    {
        public SemiFinishedProductionOrderRowsStocksReportValidator()
        {
            RuleFor(report => report as SemiFinishedProductionOrderRowsStocksReportViewModel).Custom((report, context) =>
            {
                // Both flags false is the only failing case; either flag or both set passes.
                if (!report.IsFiscal && !report.IsManagement)
                {
                    context.AddFailure(Properties.Resources.Validation_ValidationRules_Custom_MustSelectHandling_Label);
                }
            });
        }
    }
}
