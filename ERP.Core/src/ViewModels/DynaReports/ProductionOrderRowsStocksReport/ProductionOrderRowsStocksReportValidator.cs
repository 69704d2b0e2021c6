/*
 * Fails a production order rows stocks report when neither fiscal nor management handling is
 * selected, and reports this with one localized message.
 */
using ERP.Core.Properties;
using FluentValidation;

namespace ERP.Core.ViewModels.DynaReports.ProductionOrderRowsStocksReport
{
    public class ProductionOrderRowsStocksReportValidator : AbstractValidator<BaseDynaReportViewModel>
    {
        public ProductionOrderRowsStocksReportValidator()
        {
            RuleFor(report => report as ProductionOrderRowsStocksReportViewModel)
                .Custom((report, context) =>
                {
                    // Either flag alone is enough to pass, and so are both together.
                    if (!report.IsFiscal && !report.IsManagement)
                    {
                        context.AddFailure(Resources.Validation_ValidationRules_Custom_MustSelectHandling_Label);
                    }
                });
        }
    }
}
