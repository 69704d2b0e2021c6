/*
 * Shows the received paper rolls report, with all filtering done in the command SQL rather than in
 * a record selection formula. The constructor stores the filters. GetCommandText replaces "SET @X
 * = NULL" lines in the SQL template with the set values, SetSqlQuery swaps that text into the
 * report's first command table and verifies it, and InitializeViewModel loads the fixed template,
 * applies the SQL and hands the report to the viewer.
 */
using System;
using ERP.Core.ViewModels.Base;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;
using System.IO;
using System.Windows;
using ERP.Core.Models;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.DynaReports.ReceivedPaperRollsReport
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal to its assembly.
    /// </summary>
    class ReceivedPaperRollsReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        #region [============= Properties =============]
        public int? SupplierId { get; set; }
        public int? DepositId { get; set; }
        public int? ProductGroupId { get; set; }
        public int? ProductId { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? PaperTypeId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        #endregion

        #region [============= Constructors =============]

        /// <summary>
        /// Only stores the filters; the SQL is built later by InitializeViewModel through
        /// SetSqlQuery.
        /// </summary>
        public ReceivedPaperRollsReportCrystalViewerViewModel(int? supplierId, int? depositId, int? productGroupId, int? productId, int? productCategoryId, int? paperTypeId, DateTime? startDate, DateTime? endDate)
        {
            SupplierId = supplierId;
            DepositId = depositId;
            ProductGroupId = productGroupId;
            ProductId = productId;
            ProductCategoryId = productCategoryId;
            PaperTypeId = paperTypeId;
            StartDate = startDate;
            EndDate = endDate;
        }
        #endregion

        #region [--------------Other Functions--------------]

        /// <summary>
        /// The SQL file is read on each call and each default line is replaced by exact text match.
        /// Ids that IsNullOrZero flags and null dates keep the template's NULL, and a line missing
        /// from the file leaves the text unchanged.
        /// </summary>
        public string GetCommandText()
        {
            string commandText = File.ReadAllText($"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\\ReceivedPaperRollsReport\\ReceivedPaperRollsReport.sql");

            if (!MathExtensions.IsNullOrZero(SupplierId))
            {
                commandText = commandText.Replace("SET @SupplierId = NULL", $"SET @SupplierId = {SupplierId.ToString()}");
            }
            if (!MathExtensions.IsNullOrZero(DepositId))
            {
                commandText = commandText.Replace("SET @DepositId = NULL", $"SET @DepositId = {DepositId.ToString()}");
            }
            if (!MathExtensions.IsNullOrZero(ProductGroupId))
            {
                commandText = commandText.Replace("SET @ProductGroupId = NULL", $"SET @ProductGroupId = {ProductGroupId.ToString()}");
            }
            if (!MathExtensions.IsNullOrZero(ProductId))
            {
                commandText = commandText.Replace("SET @ProductId = NULL", $"SET @ProductId = {ProductId.ToString()}");
            }
            if (!MathExtensions.IsNullOrZero(ProductCategoryId))
            {
                commandText = commandText.Replace("SET @ProductCategoryId = NULL", $"SET @ProductCategoryId = {ProductCategoryId.ToString()}");
            }
            if (!MathExtensions.IsNullOrZero(PaperTypeId))
            {
                commandText = commandText.Replace("SET @PaperTypeId = NULL", $"SET @PaperTypeId = {PaperTypeId.ToString()}");
            }
            if (StartDate != null)
            {
                // The dd-MM-yyyy text matches SQL Server style 105, so day and month are read in
                // that order.
                commandText = commandText.Replace("SET @StartDate = NULL", $"SET @StartDate = CONVERT(datetime, '{StartDate?.ToString("dd-MM-yyyy")}', 105)");
            }
            if (EndDate != null)
            {
                commandText = commandText.Replace("SET @EndDate = NULL", $"SET @EndDate = CONVERT(datetime, '{EndDate?.ToString("dd-MM-yyyy")}', 105)");
            }
            return commandText;
        }

        /// <summary>
        /// Swaps the filtered SQL into the first command table and verifies it. Errors are
        /// passed on to the caller.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            string commandText = GetCommandText();

            string tableName = report.Database.Tables[0].Name;

            CommandTable oCT = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable;

            // The deep copy carries the new command. SetTableLocationEx replaces the original
            // first table with it, and VerifyDatabase then checks the report against the new SQL.
            CommandTable oCT1 = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CommandTable;

            oCT1.CommandText = commandText;

            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(oCT, oCT1);
                report.VerifyDatabase();
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Loads the fixed template from the client templates folder. No record selection formula
        /// is set here, so the only filtering comes from SetSqlQuery. Any exception in loading,
        /// configuring, swapping the SQL or checking permissions is shown in a message box, and no
        /// report is given to the viewer.
        /// </summary>
        public override void InitializeViewModel()
        {
            try
            {
                ReportDocument rpt = new ReportDocument();
                rpt.Load($"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\\ReceivedPaperRollsReport\\ReceivedPaperRollsReportCrystal.rpt");
                ConfigureCrystalReports(rpt);
                SetSqlQuery(rpt);
                ParameterFieldDefinitions myParameterFields = rpt.DataDefinition.ParameterFields;
                foreach (ParameterFieldDefinition myParameterFieldDefinition in myParameterFields)
                {
                    // Permissions are checked once for each parameter field in the template, after
                    // the SQL has already been replaced.
                    CheckUserPermissions(myParameterFieldDefinition, rpt);

                }
                this.CrystalReportsViewer.ViewerCore.ReportSource = rpt;

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
