/*
 * Builds a Crystal Reports balance report of recycled paper from a caller-supplied template and a
 * SQL script in a fixed RecycledPaperBalanceReport folder. InitializeViewModel loads the template,
 * and SetSqlQuery puts the text from GetCommandText into the report's first command table. Each
 * report parameter is then passed to CheckUserPermissions, and the report goes to the viewer. An
 * error in any of these steps ends in a message box.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ERP.Core.DynaReports.RecycledPaperBalanceReport
{
    public class RecycledPaperBalanceReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        /// <summary>
        /// Private and set only by the constructor. A null or empty list leaves the script's paper
        /// type insert line as it is.
        /// </summary>
        private List<int> PaperTypeIds { get; set; }
        public int? CustomerId { get; set; }
        public int? SupplierId { get; set; }
        public int? ProductId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string TemplatePath { get; set; }
        public RecycledPaperBalanceReportCrystalViewerViewModel(string templatePath, List<int> paperTypeIds, int? customerId, int? supplierId, DateTime? startDate, DateTime? endDate, int? productId)
        {
            PaperTypeIds = paperTypeIds;
            CustomerId = customerId;
            SupplierId = supplierId;
            StartDate = startDate;
            EndDate = endDate;
            ProductId = productId;
            TemplatePath = templatePath;
        }

        public string GetCommandText()
        {
            var reportName = "RecycledPaperBalanceReport.sql";
            // The script is read on each call, and a missing file throws here.
            var commandText = File.ReadAllText($"{DynaAssetsManager.GetClientCrystalTemplatesPath()}" + "\\" + $"{"RecycledPaperBalanceReport"}\\{reportName}");

            #region Date filters
            // Dates are written only when set, here as day-month-year with hyphens. An unset date
            // leaves its "SET ... = NULL" line as is.
            if (StartDate.HasValue)
            {
                commandText = commandText.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }
            if (EndDate.HasValue)
            {
                commandText = commandText.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }
            #endregion

            // Example: CustomerId 15 gives "SET @CustomerId = 15", while a null CustomerId keeps
            // NULL. Replace changes nothing if the exact placeholder text is absent.
            commandText = commandText.Replace("SET @ProductId = NULL", "SET @ProductId = " + (ProductId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @CustomerId = NULL", "SET @CustomerId = " + (CustomerId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @SupplierId = NULL", "SET @SupplierId = " + (SupplierId?.ToString() ?? "NULL"));

            #region Insert PaperTypeIds into @PaperTypeIds

            // The placeholder is a SQL comment line, and replacing it drops the leading dashes, so
            // the insert runs only when ids are given. Example: ids 3 and 7 give "INSERT
            // @PaperTypeIds(Id) VALUES (3), (7)". Duplicate ids are kept as given.
            if (PaperTypeIds != null && PaperTypeIds.Any())
            {
                List<string> results = new List<string>();

                foreach (int id in PaperTypeIds)
                {
                    results.Add("(" + id.ToString() + ")");
                }

                commandText = commandText.Replace("--INSERT @PaperTypeIds(Id) VALUES ()", $"INSERT @PaperTypeIds(Id) VALUES " + string.Join(", ", results));
            }
            #endregion

            return commandText;
        }

        /// <summary>
        /// Replaces the first table's command with the built SQL; errors are passed on to the
        /// caller.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            // The template's first table must be a command table; otherwise the as cast gives null
            // and setting CommandText throws. The clone keeps the old table's settings, and only
            // its command text is changed.
            string commandText = GetCommandText();

            string currentTableName = report.Database.Tables[0].Name;
            CommandTable oldCommandTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable;
            CommandTable commandTable = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CommandTable;
            commandTable.CommandText = commandText;

            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(oldCommandTable, commandTable);
                report.VerifyDatabase();
            }
            catch (Exception)
            {
                throw;
            }
        }
        public override void InitializeViewModel()
        {
            try
            {
                ReportDocument report = new ReportDocument();
                // TemplatePath is loaded as given, so the .rpt and the .sql script can come from
                // different folders.
                report.Load(TemplatePath);
                ConfigureCrystalReports(report);

                SetSqlQuery(report);

                var parameters = report.DataDefinition.ParameterFields;
                // No parameter values are set here; the loop only passes each parameter to
                // CheckUserPermissions.
                foreach (ParameterFieldDefinition parameter in parameters)
                {
                    CheckUserPermissions(parameter, report);
                }

                CrystalReportsViewer.ViewerCore.ReportSource = report;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}
