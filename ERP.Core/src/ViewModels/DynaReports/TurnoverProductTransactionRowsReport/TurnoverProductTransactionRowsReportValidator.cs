/*
 * Checks the turnover report's date filters, which must come in pairs: both ends of a range or
 * neither. Each incomplete range adds one localized failure, for document dates and for invoice
 * dates separately.
 */
using ERP.Core.DynaReports.TurnoverProductTransactionRowsReport;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.DynaReports.TurnoverProductTransactionRowsReport;
using ERP.Domain.Components.Exporter;
using FluentValidation;
using System.Windows;
using ERP.Core.Properties;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels.DynaReports.TurnoverProductTransactionRowsReport
{
    public class TurnoverProductTransactionRowsReportValidator : AbstractValidator<BaseDynaReportViewModel>
    {
        public TurnoverProductTransactionRowsReportValidator()
        {
            RuleFor(report => report as TurnoverProductTransactionRowsReportViewModel).Custom((report, context) =>
            {
                // The condition is true when exactly one end is set. For example, a start date
                // with no end date fails, while two empty dates pass.
                if (!report.StartDate.HasValue && report.EndDate.HasValue
                    || report.StartDate.HasValue && !report.EndDate.HasValue)
                {
                    context.AddFailure(Resources.TurnoverProductTransactionRowsRepor_MustSelectDocumentDates_Label);
                }
                if (!report.StartInvoiceDate.HasValue && report.EndInvoiceDate.HasValue
                    || report.StartInvoiceDate.HasValue && !report.EndInvoiceDate.HasValue)
                {
                    context.AddFailure(Resources.TurnoverProductTransactionRowsRepor_MustSelectInvoceDates_Label);
                }
            });
        }
    }
}
