/*
 * Shows rebates in a Crystal Reports viewer. InitializeViewModel loads the .rpt template, and
 * SetSqlQuery replaces the first command table's SQL with the text from GetCommandText. The date
 * range and customer are written into that SQL, and the dates are also sent as report parameters.
 * SQL dates use dd-MM-yyyy to suit CONVERT style 105. Exceptions are shown in a message box, and
 * the viewer then gets no report.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using ERP.Database;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Exporter;
using CrystalDecisions.CrystalReports.Engine;

namespace ERP.Core.SolmelioReports.RebatesReport
{
    class RebatesReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {

        public string RecordSelectionFormula { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? CustomerId { get; set; }

        public RebatesReportCrystalViewerViewModel(DateTime? startDate, DateTime? endDate, int? customerId)
        {
             // Each argument may be null. Null means no value for that filter in the SQL and
             // parameters below.
             StartDate = startDate; EndDate = endDate; CustomerId = customerId;
        }

        public override void InitializeViewModel()
        {
            try
            {
                ReportDocument report = new ReportDocument();
                report.Load(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\RebatesReport\RebatesCrystal.rpt");

                ConfigureCrystalReports(report);
                // Runs after Load and configuration, since it rewrites the loaded report's first
                // table.
                SetSqlQuery(report);

                ParameterFieldDefinitions parameters = report.DataDefinition.ParameterFields;

                foreach (ParameterFieldDefinition pfd in parameters)
                {
                    if (pfd.Name.Equals("StartDate"))
                    {
                        if (StartDate.HasValue)
                        {
                            // Sent as dd/MM/yyyy text. An unset start date becomes an empty
                            // string.
                            report.SetParameterValue("StartDate", StartDate.Value.ToString("dd/MM/yyyy"));
                        }
                        else report.SetParameterValue("StartDate", string.Empty);
                    }

                    if (pfd.Name.Equals("EndDate"))
                    {
                        if (EndDate.HasValue)
                        {
                            // Unlike StartDate, this is passed as a DateTime value. An unset end
                            // date falls back to today.
                            report.SetParameterValue("EndDate", EndDate.Value);
                        }
                        else report.SetParameterValue("EndDate", DateTime.Today);
                    }

                    CheckUserPermissions(pfd, report);
                }

                // Assign your ReportDocument as the Report Source for the Viewer.
                CrystalReportsViewer.ViewerCore.ReportSource = report;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        public string GetCommandText()
        {
            var text = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\RebatesReport\RebatesReport.sql");

            // The replacement matches the full placeholder, including its literal date. If the
            // .sql file holds a different literal, nothing is replaced and that literal stays in
            // the query.
            if (StartDate.HasValue)
            {
                text = text.Replace("SET @StartDate = CONVERT(datetime, '01-01-2022', 105)", "SET @StartDate = CONVERT(datetime, '" + StartDate?.ToString("dd-MM-yyyy") + @"', 105)");
            }
            else
            {
                // Without a start date the variable is set to NULL rather than to a converted
                // date.
                text = text.Replace("SET @StartDate = CONVERT(datetime, '01-01-2022', 105)", "SET @StartDate = NULL");
            }
            
            // An unset end date falls back to today's date.
            text = text.Replace("SET @EndDate = CONVERT(datetime, '22-03-2022', 105)", "SET @EndDate = CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + @"', 105)");
            // A null customer leaves @CustomerId NULL. Otherwise its integer value is written into
            // the query.
            text = text.Replace("SET @CustomerId = NULL", "SET @CustomerId = " + (CustomerId?.ToString() ?? "NULL"));

            return text;
        }

        public void SetSqlQuery(ReportDocument report)
        {
            string commandText = GetCommandText();

            string tableName = report.Database.Tables[0].Name;

            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable rptTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;
            // Clone(true) copies the command table. SetTableLocationEx then swaps out the original
            // for a copy that differs only in its command text.
            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable tableTemp = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;
            
            tableTemp.CommandText = commandText;
            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(rptTable, tableTemp);
                // Errors from the swap or verification are passed on to the caller.
                report.VerifyDatabase();
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
