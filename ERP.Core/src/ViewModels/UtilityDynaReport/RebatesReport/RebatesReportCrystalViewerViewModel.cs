/*
 * Loads the rebates report template from the client templates folder, sets its date range and
 * customer parameters from the values fixed at construction, and hands the report to the viewer.
 */
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Exporter;
using System;

namespace ERP.Core.ViewModels.UtilityDynaReport.RebatesReport
{
    /// <summary>
    /// The rebates template, run for the report's period and customer.
    /// </summary>
    public class RebatesReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public DateTime? StartDate { get; }
        public DateTime? EndDate { get; }
        public int? CustomerId { get; }

        public RebatesReportCrystalViewerViewModel(DateTime? startDate, DateTime? endDate, int? customerId)
        {
            StartDate = startDate;
            EndDate = endDate;
            CustomerId = customerId;
        }

        public override void InitializeViewModel()
        {
            var report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
            report.Load(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\RebatesReport\\RebatesCrystal.rpt");
            // A missing start or end date becomes DateTime.MinValue or DateTime.MaxValue, so that
            // side of the period is left open.
            report.SetParameterValue("StartDate", StartDate ?? DateTime.MinValue);
            report.SetParameterValue("EndDate", EndDate ?? DateTime.MaxValue);
            // A missing customer is passed as 0.
            report.SetParameterValue("CustomerId", CustomerId ?? 0);
            ConfigureCrystalReports(report);

            // The report becomes the viewer's source only after its parameters are set and it is
            // configured.
            CrystalReportsViewer.ViewerCore.ReportSource = report;
        }
    }
}
