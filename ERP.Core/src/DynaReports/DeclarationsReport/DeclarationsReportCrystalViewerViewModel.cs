/*
 * Shows the declarations Crystal Reports template, with its data coming from a SQL script whose
 * parameter lines are rewritten with the chosen filters. InitializeViewModel loads the template
 * and configures it, then SetSqlQuery calls GetCommandText and swaps the report's first command
 * table for a copy carrying the rewritten SQL. After that each parameter goes through the
 * permission check and the document is attached to the viewer. Template and script are both read
 * from the client templates folder given by DynaAssetsManager.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.IO;

namespace ERP.Core.DynaReports.DeclarationsReport
{
    public class DeclarationsReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        #region Properties

        public string RecordSelectionFormula { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? OrderStartDate { get; set; }
        public DateTime? OrderEndDate { get; set; }
        public int? CustomerId { get; set; }
        public int? DeclarationTypeId { get; set; }
        public int? DeclarationId { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// The constructor only stores the filters; nothing is read or queried until
        /// InitializeViewModel runs.
        /// </summary>
        public DeclarationsReportCrystalViewerViewModel(DateTime? startDate, DateTime? endDate, DateTime? orderStartDate, DateTime? orderEndDate, int? customerId, int? declarationTypeId, int? declarationId)
        {
            StartDate = startDate;
            EndDate = endDate;
            OrderStartDate = orderStartDate;
            OrderEndDate = orderEndDate;
            CustomerId = customerId;
            DeclarationTypeId = declarationTypeId;
            DeclarationId = declarationId;
        }

        #endregion

        #region Methods

        public override void InitializeViewModel()
        {
            try
            {
                ReportDocument reportDocument = new ReportDocument();
                reportDocument.Load(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\DeclarationsReport\\DeclarationsCrystal.rpt");

                ConfigureCrystalReports(reportDocument);
                // SetSqlQuery has to follow Load because it reads the loaded document's tables; an
                // exception from loading, configuring or rewriting the query is shown to the user
                // in a message box.
                SetSqlQuery(reportDocument);

                // Porcess parameters
                ParameterFieldDefinitions reportParams = reportDocument.DataDefinition.ParameterFields;
                foreach (ParameterFieldDefinition param in reportParams)
                {
                    CheckUserPermissions(param, reportDocument);
                }

                // Set the re port source
                CrystalReportsViewer.ViewerCore.ReportSource = reportDocument;
            }
            catch (Exception ex) { System.Windows.MessageBox.Show(ex.Message); }
        }

        public string GetCommandText()
        {
            string commandText = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\DeclarationsReport\\DeclarationsReport.sql");

            // StartDate
            if (StartDate != null)
            {
                // Dates are written as dd-MM-yyyy, which matches SQL Server CONVERT style 105;
                // only the date part is kept, so any time of day is dropped.
                commandText = commandText.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" + StartDate?.ToString("dd-MM-yyyy") + "', 105)");
            }

            // EndDate
            if (EndDate != null)
            {
                commandText = commandText.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            // OrderStartDate
            if (OrderStartDate != null)
            {
                commandText = commandText.Replace("SET @OrderStartDate = NULL", "SET @OrderStartDate = CONVERT(datetime, '" + OrderStartDate?.ToString("dd-MM-yyyy") + "', 105)");
            }

            // OrderEndDate
            if (OrderEndDate != null)
            {
                commandText = commandText.Replace("SET @OrderEndDate = NULL", "SET @OrderEndDate = CONVERT(datetime, '" + (OrderEndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            // CustomerId
            if (!CustomerId.IsNullOrZero())
            {
                // An id such as 42 produces "SET @CustomerId = 42".
                commandText = commandText.Replace("SET @CustomerId = NULL", "SET @CustomerId = " + (CustomerId?.ToString() ?? "NULL"));
            }

            // DeclarationTypeId
            if (!DeclarationTypeId.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @DeclarationTypeId = NULL", "SET @DeclarationTypeId = " + (DeclarationTypeId?.ToString() ?? "NULL"));
            }

            // DeclarationId
            if (!DeclarationId.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @DeclarationId = NULL", "SET @DeclarationId = " + (DeclarationId?.ToString() ?? "NULL"));
            }

            return commandText;
        }

        /// <summary>
        /// Clone(true) copies the first command table so the replacement differs only in its
        /// command text; SetTableLocationEx then swaps it in, and any error propagates to
        /// InitializeViewModel.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            string commandText = GetCommandText();

            var tableName = report.Database.Tables[0].Name;
            CommandTable oldTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable;
            CommandTable newTable = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CommandTable;
            newTable.CommandText = commandText;

            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(oldTable, newTable);
            }
            catch (Exception) { throw; }
        }

        #endregion
    }
}
