/*
 * Requires both date filters of the paper roll movements report to be set, and labels each failure
 * with the localized From and To names.
 */
using ERP.Core.Properties;
using FluentValidation;

namespace ERP.Core.ViewModels.DynaReports.PaperRollsMovementsReport
{
    public class PaperRollsMovementsReportValidator : AbstractValidator<BaseDynaReportViewModel>
    {
        public PaperRollsMovementsReportValidator()
        {
            // The cast yields null for any other report type, and reading StartDate from null
            // throws, so this validator only fits PaperRollsMovementsReportViewModel.
            RuleFor(report => (report as PaperRollsMovementsReportViewModel).StartDate)
                .NotNull()
                .WithName(Resources.Entities_Default_Properties_From_Label);

            RuleFor(report => (report as PaperRollsMovementsReportViewModel).EndDate)
             .NotNull()
             .WithName(Resources.Entities_Default_Properties_To_Label);

        }
    }
}
