/*
 * Filters a pallet-type shipments report by customer and by a document date range, then opens the
 * given template in the viewer. The constructor stores the dates and the template path, and builds
 * the record selection formula. InitializeViewModel loads the template and fills its StartDate and
 * EndDate parameters. It then applies the formula and configures the report before handing it to
 * the viewer.
 */
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.DynaReports.PalletTypeShippedsReport
{
    public class PalletTypeShippedsReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public string RecordSelectionFormula { get; set; }
        public string TemplatePath { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        public PalletTypeShippedsReportCrystalViewerViewModel(string templatePath, int? customerId, DateTime? startDate, DateTime? endDate)
        {
            var filters = new List<string>();
            StartDate = startDate;
            EndDate = endDate;
            TemplatePath = templatePath;
            if (!customerId.IsNullOrZero())
            {
                filters.Add("{PalletTypeProductTransactionsReport.CustomerId} = " + customerId);
            }
            if (startDate.HasValue)
            {
                // The document date is rebuilt from its year, month and day columns, and the start
                // bound is inclusive. For example, a start on 3 March renders "... >=
                // Date(<year>,3,3)".
                filters.Add("Date({PalletTypeProductTransactionsReport.DocumentYear}, {PalletTypeProductTransactionsReport.DocumentMonth}, {PalletTypeProductTransactionsReport.DocumentDay}) >= Date(" + 
                    startDate.Value.Year.ToString() + "," + startDate.Value.Month.ToString() + "," + 
                    startDate.Value.Day.ToString() +")");
            }
            if (endDate.HasValue)
            {
                // The end bound is also inclusive on whole days, compared through the same rebuilt
                // Date(...).
                filters.Add("Date({PalletTypeProductTransactionsReport.DocumentYear}, {PalletTypeProductTransactionsReport.DocumentMonth}, {PalletTypeProductTransactionsReport.DocumentDay}) <= Date(" + 
                    endDate.Value.Year.ToString() + "," + endDate.Value.Month.ToString() + "," + 
                    endDate.Value.Day.ToString() + ")");
            }



            RecordSelectionFormula = string.Join(" AND ", filters);
        }

        public override void InitializeViewModel()
        {
            var report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
            report.Load(TemplatePath);
            if (StartDate.HasValue)
            {
                // The start date is passed as text in dd/MM/yyyy, where "/" becomes the current
                // culture's date separator. With no start date, the null's ToString gives an empty
                // string.
                report.SetParameterValue("StartDate", StartDate.Value.ToString("dd/MM/yyyy"));
            }
            else
            {
                report.SetParameterValue("StartDate", StartDate.ToString());
            }
            if (EndDate.HasValue)
            {
                // The nullable value is passed as it is. Without an end date the parameter gets
                // today's date, while the formula keeps no end bound.
                report.SetParameterValue("EndDate", EndDate);
            }
            else
            {
                report.SetParameterValue("EndDate", DateTime.Today);
            }
            
            report.RecordSelectionFormula = RecordSelectionFormula;
            ConfigureCrystalReports(report);

            CrystalReportsViewer.ViewerCore.ReportSource = report;
        }
    }
}
