/*
 * Requires both consumption date bounds on a paper previsions products report, naming each error
 * by its localized field label.
 */
namespace ERP.Core.ViewModels {
    using ERP.Core.Properties;
    using FluentValidation;

    public class PaperPrevisionsProductsDynaReportValidator : AbstractValidator<BaseDynaReportViewModel> {
        public PaperPrevisionsProductsDynaReportValidator() {
            // The validated report must be a PaperPrevisionsProductsDynaReportViewModel, because
            // the as cast yields null for any other type before its dates are read.
            RuleFor(report => (report as PaperPrevisionsProductsDynaReportViewModel).ConsumptionsFromDate).NotNull().WithName(Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_ConsumptionsFrom_Label);
            RuleFor(report => (report as PaperPrevisionsProductsDynaReportViewModel).ConsumptionsUntilDate).NotNull().WithName(Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_ConsumptionsUntil_Label);
        }
    }
}
