/*
 * Validates the carton production order rows stocks report, adding the localized
 * must-select-handling failure when neither the fiscal nor the management flag is set.
 */
using ERP.Core.Properties;

using FluentValidation;

namespace ERP.Core.ViewModels.DynaReports
{
    public class CartonProductionOrderRowsStocksReportValidator : AbstractValidator<BaseDynaReportViewModel>
    {
        public CartonProductionOrderRowsStocksReportValidator()
        {

            _ = RuleFor(report => report as CartonProductionOrderRowsStocksReportViewModel).Custom((report, context) =>
            {
                // Either flag alone is enough to pass, and both together pass too.
                if (!report.IsFiscal && !report.IsManagement)
                {
                    context.AddFailure(Resources.Validation_ValidationRules_Custom_MustSelectHandling_Label);
                }
            });
        }
    }
}
