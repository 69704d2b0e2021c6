/*
 * Builds the SQL for a WMS report from a script on disk by filling its order, user, movement date
 * and SSCC SET lines, then sets it as the command of the first table in a Crystal Reports
 * template. InitializeViewModel loads the template, runs ConfigureCrystalReports and then
 * SetSqlQuery. It passes each parameter to CheckUserPermissions without giving any of them a
 * value, then hands the report to the viewer. Any exception is shown in a message box.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.Shared;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Exporter;
using System;
using System.Globalization;
using System.IO;

namespace ERP.Core.SolmelioReports.WMSReport
{
    internal class WMSReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public DateTime? DateMovement { get; set; }

        public int? UserId { get; set; }

        public int? OrderId { get; set; }

        public string Sscc { get; set; }

        public WMSReportCrystalViewerViewModel(int? orderId, int? userId, DateTime? dateMovement, string sscc)
        {
            OrderId = orderId;
            UserId = userId;
            DateMovement = dateMovement;
            Sscc = sscc;
        }

        /// <summary>
        /// Each Replace acts only when the script holds the exact searched text; otherwise the
        /// script's own line stays.
        /// </summary>
        public string GetCommandText()
        {
            var commandText = File.ReadAllText($"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\\WMSReport\\WMSReport.sql");

            // A null id keeps the NULL literal, while a value of 15 gives "SET @OrderId = 15".
            commandText = commandText.Replace("SET @OrderId = NULL", "SET @OrderId = " + (OrderId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @UserId = NULL", "SET @UserId = " + (UserId?.ToString() ?? "NULL"));
            // Style 105 reads dd-mm-yyyy. The date is written in exactly that form, without a time
            // and independent of the current culture, so CONVERT succeeds. With no date the
            // filter starts one month back.
            commandText = commandText.Replace("SET @DateMovement = NULL", "SET @DateMovement = CONVERT(date, '" + (DateMovement?.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) ?? DateTime.Today.AddMonths(-1).ToString("dd-MM-yyyy", CultureInfo.InvariantCulture)) + "', 105)");
            // Single quotes are doubled so the value stays one SQL string; for example, AB'1
            // becomes 'AB''1'. A null SSCC leaves ''.
            commandText = commandText.Replace("SET @Sscc = ''", "SET @Sscc = '" + Sscc?.Replace("'", "''") + "'");

            return commandText;
        }

        public void SetSqlQuery(ReportDocument report)
        {
            var commandText = GetCommandText();

            var tableName = report.Database.Tables[0].Name;
            // The first table must be a command table. A clone of it carries the new command text
            // and replaces it through SetTableLocationEx.
            var oldTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable;
            var clonedTable = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CommandTable;
            clonedTable.CommandText = commandText;

            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(oldTable, clonedTable);
                // Checks the report against the new command; a failure is passed on to the
                // caller.
                report.VerifyDatabase();
            }
            catch (Exception e)
            {
                throw;
            }
        }

        public override void InitializeViewModel()
        {
            try
            {
                var cr = new ReportDocument();

                cr.Load(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\WMSReport\WMSReportCrystal.rpt");

                this.ConfigureCrystalReports(cr);
                this.SetSqlQuery(cr);

                ParameterFieldDefinitions parameterFields = cr.DataDefinition.ParameterFields;

                foreach (ParameterFieldDefinition parameterField in parameterFields)
                {
                    this.CheckUserPermissions(parameterField, cr);
                }

                CrystalReportsViewer.ViewerCore.ReportSource = cr;
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message);
            }
        }
    }
}
