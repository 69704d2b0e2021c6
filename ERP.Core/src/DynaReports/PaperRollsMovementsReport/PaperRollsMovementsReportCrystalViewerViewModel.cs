/*
 * Opens the paper rolls movements report for a date range, optionally narrowed to one product or
 * product group. InitializeViewModel loads and configures the template. SetSqlQuery then takes the
 * script text built by GetCommandText and puts it into the first table's command. After that, the
 * StartDate and EndDate parameters are set, each parameter field goes through the permission
 * check, and the report is given to the viewer.
 */
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities;
using System;
using System.IO;

namespace ERP.Core.DynaReports.PaperRollsMovementsReport
{
    public class PaperRollsMovementsReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int? ProductId { get; set; }
        public int? ProductGroupId { get; set; }
        public string RecordSelectionFormula { get; set; }
        /// <summary>
        /// Only stores the values. The SQL text is built later, when InitializeViewModel runs.
        /// </summary>
        public PaperRollsMovementsReportCrystalViewerViewModel(DateTime startDate, DateTime endDate, int? productGroupId, int? productId)
        {
            StartDate = startDate;
            EndDate = endDate;

            ProductId = productId;
            ProductGroupId = productGroupId;
        }

        public override void InitializeViewModel()
        {
            var report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
            report.Load(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\PaperRollsMovementsReport\\PaperRollsMovementsReportCrystal.rpt");
            ConfigureCrystalReports(report);
            // The command is swapped before the report parameters are set.
            SetSqlQuery(report);

            // The dates go to the parameters as DateTime values, while the SQL text carries them
            // as dd-MM-yyyy strings.
            report.SetParameterValue("StartDate", StartDate);
            report.SetParameterValue("EndDate", EndDate);

            CrystalDecisions.CrystalReports.Engine.ParameterFieldDefinitions parameterFields = report.DataDefinition.ParameterFields;
            foreach (CrystalDecisions.CrystalReports.Engine.ParameterFieldDefinition parameterField in parameterFields)
            {
                CheckUserPermissions(parameterField, report);
            }
            CrystalReportsViewer.ViewerCore.ReportSource = report;
        }

        public string GetCommandText()
        {
            string sqlQuery = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\PaperRollsMovementsReport\\PaperRollsMovementsReport.sql");
            // The search text must match the script's date lines exactly. If those lines change,
            // no replacement happens and the script's own dates are used. New dates are written as
            // dd-MM-yyyy for CONVERT style 105.
            sqlQuery = sqlQuery.Replace(@"SET @StartDate = CONVERT(datetime, '01-08-2021', 105)", @"SET @StartDate = CONVERT(datetime, '" + StartDate.ToString("dd-MM-yyyy") + "', 105)");
            sqlQuery = sqlQuery.Replace(@"SET @EndDate = CONVERT(datetime, '31-08-2021', 105)", @"SET @EndDate = CONVERT(datetime, '" + EndDate.ToString("dd-MM-yyyy") + "', 105)");
            // A null id keeps NULL, and a value is written as a number. For example, ProductId 12
            // gives "SET @ProductId = 12".
            sqlQuery = sqlQuery.Replace(@"SET @ProductId = NULL", @"SET @ProductId = " + (ProductId?.ToString() ?? "NULL"));
            sqlQuery = sqlQuery.Replace(@"SET @ProductGroupId = NULL", @"SET @ProductGroupId = " + (ProductGroupId?.ToString() ?? "NULL"));
            return sqlQuery;
        }
        /// <summary>
        /// Deep-clones the first command table and sets its text to the built query. The copy is
        /// swapped in with SetTableLocationEx, and VerifyDatabase then checks the report against
        /// the new command.
        /// </summary>
        public void SetSqlQuery(CrystalDecisions.CrystalReports.Engine.ReportDocument report)
        {
            var sqlQuery = GetCommandText();
            CrystalDecisions.CrystalReports.Engine.Table reportTable = report.Database.Tables[0];
            string tableName = reportTable.Name;
            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable originalCommandTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;
            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable copyTable = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;

            copyTable.CommandText = sqlQuery;
            // Any failure here is passed on to the caller, so the viewer never opens the report with
            // whatever command the template held before.
            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(originalCommandTable, copyTable);
                report.VerifyDatabase();
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
