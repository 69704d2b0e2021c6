/*
 * Loads one of two Crystal report files, cutters or cliches as IsCliche chooses. It replaces the
 * report's SQL command with a script read from disk and filled with the filter values, then shows
 * the report in the viewer. InitializeViewModel drives this: it loads the .rpt and calls
 * ConfigureCrystalReports, then SetSqlQuery, which takes its SQL from GetCommandText and swaps the
 * command table. It then runs CheckUserPermissions for each report parameter. The filters are set
 * once by the constructor. Failures show up as short warning notifications and are not thrown on.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using CrystalDecisions.CrystalReports.Engine;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using Notification.Wpf;
using DataTable = System.Data.DataTable;

namespace ERP.Core.DynaReports.BomRoutingMaterialsReports
{
    internal class BomRoutingMaterialsReportsCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public int? CustomerId { get; set; }
        public int? ClicheId { get; set; }
        public int? CutterId { get; set; }
        public int? BomStatusId { get; set; }
        public int? BomId { get; set; }
        public int? DaysUnused { get; set; }
        public int? LocationId { get; set; }
        public string LocationCode { get; set; }
        public int? ProductGroupId { get; set; }
        /// <summary>
        /// Chooses the cliche or cutter variant for the .sql script and the .rpt file, and decides
        /// whether ClicheId or CutterId is substituted.
        /// </summary>
        public bool IsCliche { get; set; }

        public BomRoutingMaterialsReportsCrystalViewerViewModel(int? customerId, int? clicheId, int? cutterId, int? bomStatusId,
            int? bomId, int? daysUnused, int? locationId, string locationCode, int? productGroupId, bool isCliche)
        {
            CustomerId = customerId;
            ClicheId = clicheId;
            CutterId = cutterId;
            BomStatusId = bomStatusId;
            BomId = bomId;
            DaysUnused = daysUnused;
            LocationId = locationId;
            LocationCode = locationCode;
            ProductGroupId = productGroupId;
            IsCliche = isCliche;
        }

        public string GetCommandText()
        {
            string sqlFileName = "BomRoutingMaterialsCuttersReports.sql";

            if (IsCliche)
            {
                sqlFileName = "BomRoutingMaterialsClichesReports.sql";
            }

            var commandText =
                File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() +
                                 $@"\BomRoutingMaterialsReports\{sqlFileName}");

            commandText = commandText.Replace("SET @CustomerId = NULL",
                    "SET @CustomerId = " + (CustomerId?.ToString() ?? "NULL"));

            // Only one of ClicheId and CutterId is substituted, matching the script chosen above.
            if (IsCliche)
            {
                commandText = commandText.Replace("SET @ClicheId = NULL",
                    "SET @ClicheId = " + (ClicheId?.ToString() ?? "NULL"));
            }
            else
            {
                commandText = commandText.Replace("SET @CutterId = NULL",
                    "SET @CutterId = " + (CutterId?.ToString() ?? "NULL"));
            }

            commandText = commandText.Replace("SET @BomStatusId = NULL",
                "SET @BomStatusId = " + (BomStatusId?.ToString() ?? "NULL"));

            commandText = commandText.Replace("SET @BomId = NULL",
                "SET @BomId = " + (BomId?.ToString() ?? "NULL"));

            commandText = commandText.Replace("SET @DaysUnused = NULL",
                "SET @DaysUnused = " + (DaysUnused?.ToString() ?? "NULL"));

            commandText = commandText.Replace("SET @LocationId = NULL",
                "SET @LocationId = " + (LocationId?.ToString() ?? "NULL"));

            // Unlike the numeric filters, the location code is written as a quoted string literal
            // with each single quote doubled, so A'1 becomes 'A''1'.
            commandText = commandText.Replace("SET @LocationCode = NULL",
                "SET @LocationCode = '" + (LocationCode ?? "NULL").Replace("'", "''") + "'");

            commandText = commandText.Replace("SET @ProductGroupId = NULL",
                "SET @ProductGroupId = " + (ProductGroupId?.ToString() ?? "NULL"));
            
            return commandText;
        }

        /// <summary>
        /// Replaces the report's first command table with a deep copy, made by Clone(true), whose
        /// CommandText is the generated SQL, then verifies the database against it. If that table
        /// is not a CommandTable, the casts give null and setting CommandText throws before the
        /// try. The exception then reaches the catch in InitializeViewModel.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            string commandText = GetCommandText();
            string reportTemplateName = report.Database.Tables[0].Name;

            var oldCommandTable =
                report.ReportClientDocument.DatabaseController.Database.Tables[0] as
                    CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;

            var newCommandTable =
                report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as
                    CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;

            newCommandTable.CommandText = commandText;

            try
            {
                // A failure in SetTableLocationEx or VerifyDatabase only shows a 2.5 second
                // warning, and InitializeViewModel goes on to set up and show the report.
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(oldCommandTable, newCommandTable);

                report.VerifyDatabase();
            }
            catch (Exception exc)
            {
                var ntf = new NotificationManager();

                ntf.Show("Atención", "No se puede establecer la nueva fuente de datos",
                    NotificationType.Warning, expirationTime: TimeSpan.FromMilliseconds(2500));
            }
        }

        public override void InitializeViewModel()
        {
            try
            {
                var reportFileName = "BomRoutingMaterialsCuttersReportCrystal.rpt";

                if (IsCliche)
                {
                    reportFileName = "BomRoutingMaterialsClichesReportCrystal.rpt";
                }

                var report = new ReportDocument();

                report.Load(DynaAssetsManager.GetClientCrystalTemplatesPath() +
                            $@"\BomRoutingMaterialsReports\{reportFileName}");

                // Base-class configuration runs on the loaded report before its SQL is replaced.
                ConfigureCrystalReports(report);

                SetSqlQuery(report);

                var parameterFields = report.DataDefinition.ParameterFields;

                // Each parameter definition is passed, with the report, to the base-class
                // CheckUserPermissions.
                foreach (ParameterFieldDefinition parameter in parameterFields)
                {
                    CheckUserPermissions(parameter, report);
                }

                // The viewer receives the report only if no earlier step threw. Any exception
                // jumps to the catch and no report is assigned.
                CrystalReportsViewer.ViewerCore.ReportSource = report;

            }
            catch (Exception exc)
            {
                var ntf = new NotificationManager();
                // The warning is posted to the "WindowArea" notification area and expires after
                // 2.5 seconds.
                ntf.Show("Atención", "Hubo un error al cargar los datos del reporte", NotificationType.Warning,
                    areaName: "WindowArea", expirationTime: TimeSpan.FromMilliseconds(2500));
            }
        }
    }
}
