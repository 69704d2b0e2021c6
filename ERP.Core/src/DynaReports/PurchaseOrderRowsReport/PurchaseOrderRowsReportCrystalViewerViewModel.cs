/*
 * Shows the purchase order rows report by rewriting the SQL of its command table with the chosen
 * filters. The constructor only stores the filter values in properties. GetCommandText reads the
 * SQL template and replaces each default "SET @X = NULL" line, or "= 0" for the reminders flag,
 * with the filter value. SetSqlQuery puts that text into the report's first table and verifies it,
 * and InitializeViewModel loads the report from TemplatePath and runs these steps before handing
 * the report to the viewer. A filter takes effect only if the template contains the exact default
 * line being replaced, because String.Replace changes nothing when the text is absent.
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

namespace ERP.Core.DynaReports.PurchaseOrderRowsReport
{
    /// <summary>
    /// Filter values are kept as public properties so that GetCommandText can read them after
    /// construction and callers can change them before InitializeViewModel.
    /// </summary>
    public class PurchaseOrderRowsReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        #region [============= Properties =============]
        public string TemplatePath { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? DeliveryStartDate { get; set; }
        public DateTime? DeliveryEndDate { get; set; }
        public int? CostCenterId { get; set; }
        public string DocumentNumber { get; set; }
        public int? ProductId { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? ProductGroupId { get; set; }
        public int? SupplierId { get; set; }
        public int? PurchaseOrderRowsFilterId { get; set; }
        public bool ShouldSeeOnlyRowsWithReminders { get; set; }
        public string RecordSelectionFormula { get; set; }
        #endregion
        #region [============= Constructors =============]

        /// <summary>
        /// Only stores values. No file is read and no SQL is built until InitializeViewModel calls
        /// SetSqlQuery.
        /// </summary>
        public PurchaseOrderRowsReportCrystalViewerViewModel(string templatePath, int? productId, int? supplierId, int? costCenterId, DateTime? startDate, DateTime? endDate, DateTime? deliveryStartDate, DateTime? deliveryEndDate, int? productCategoryId, int? productGroupId, int? purchaseOrderRowsFilterId, string documentNumber, bool shouldSeeOnlyRowsWithReminders)
        {
            TemplatePath = templatePath;
            StartDate = startDate;
            EndDate = endDate;
            DeliveryStartDate = deliveryStartDate;
            DeliveryEndDate = deliveryEndDate;
            SupplierId = supplierId;
            CostCenterId = costCenterId;
            DocumentNumber = documentNumber;
            ProductId = productId;
            ProductGroupId = productGroupId;
            ProductCategoryId = productCategoryId;
            PurchaseOrderRowsFilterId = purchaseOrderRowsFilterId;
            ShouldSeeOnlyRowsWithReminders = shouldSeeOnlyRowsWithReminders;
        }
        #endregion

        #region [--------------Other Functions--------------]

        /// <summary>
        /// Reads the SQL template fresh on each call and substitutes by exact string match, so the
        /// spacing and case of each SET line in the file must match the text searched for here. A
        /// null filter, or an id that IsNullOrZero flags, leaves the template's default in place.
        /// </summary>
        public string GetCommandText()
        {
            string commandText = File.ReadAllText($"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\\PurchaseOrderRowsReport\\PurchaseOrderRowsReport.sql");

            if (StartDate != null)
            {
                // The date is written as dd-MM-yyyy with literal hyphens and parsed by SQL Server
                // with style 105, which is dd-mm-yyyy. Day and month therefore keep their order
                // whatever the client culture.
                commandText = commandText.Replace("SET @StartDate = NULL", $"SET @StartDate = CONVERT(datetime, '{StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")}', 105)");
            }
            if (EndDate != null)
            {
                commandText = commandText.Replace("SET @EndDate = NULL", $"SET @EndDate = CONVERT(datetime, '{EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")}', 105)");
            }
            if (DeliveryStartDate != null)
            {
                commandText = commandText.Replace("SET @DeliveryStartDate = NULL", $"SET @DeliveryStartDate = CONVERT(datetime, '{DeliveryStartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")}', 105)");
            }
            if (DeliveryEndDate != null)
            {
                commandText = commandText.Replace("SET @DeliveryEndDate = NULL", $"SET @DeliveryEndDate = CONVERT(datetime, '{DeliveryEndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")}', 105)");
            }
            if (!MathExtensions.IsNullOrZero(ProductId))
            {
                // Ids are inserted as bare integer literals, with no quoting.
                commandText = commandText.Replace("SET @ProductId = NULL", $"SET @ProductId = {ProductId.ToString()}");
            }
            if (!MathExtensions.IsNullOrZero(ProductGroupId))
            {
                commandText = commandText.Replace("SET @ProductGroupId = NULL", $"SET @ProductGroupId = {ProductGroupId.ToString()}");
            }
            if (!MathExtensions.IsNullOrZero(ProductCategoryId))
            {
                commandText = commandText.Replace("SET @ProductCategoryId = NULL", $"SET @ProductCategoryId = {ProductCategoryId.ToString()}");
            }
            if (!MathExtensions.IsNullOrZero(SupplierId))
            {
                commandText = commandText.Replace("SET @SupplierId = NULL", $"SET @SupplierId = {SupplierId.ToString()}");
            }
            if (!MathExtensions.IsNullOrZero(CostCenterId))
            {
                commandText = commandText.Replace("SET @CostCenterId = NULL", $"SET @CostCenterId = {CostCenterId.ToString()}");
            }
            if (!string.IsNullOrWhiteSpace(DocumentNumber))
            {
                // Single quotes are doubled so the value stays one SQL string literal; for example
                // AB'12 becomes 'AB''12'.
                commandText = commandText.Replace("SET @DocumentNumber = NULL", $"SET @DocumentNumber = '{DocumentNumber.Replace("'", "''")}'");
            }
            if (!MathExtensions.IsNullOrZero(PurchaseOrderRowsFilterId))
            {
                commandText = commandText.Replace("SET @PurchaseOrderRowsFilterId = NULL", $"SET @PurchaseOrderRowsFilterId = {PurchaseOrderRowsFilterId.ToString()}");
            }
            if (ShouldSeeOnlyRowsWithReminders)
            {
                // The reminders flag defaults to 0 in the template, not NULL, and only a true
                // value rewrites it to 1.
                commandText = commandText.Replace("SET @ShouldSeeOnlyRowsWithReminders = 0", $"SET @ShouldSeeOnlyRowsWithReminders = 1");
            }
            return commandText;
        }

        /// <summary>
        /// Replaces the command text of the report's first table with the filtered SQL. Any failure
        /// while applying or verifying it is passed on to the caller, so the report does not run
        /// with its saved command.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            string commandText = GetCommandText();

            string tableName = report.Database.Tables[0].Name;

            CommandTable oCT = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable;

            // A deep copy of the first table receives the new SQL. SetTableLocationEx then swaps
            // the original table at the same index for this copy, so the report's table definition
            // stays the same while its command changes.
            CommandTable oCT1 = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CommandTable;

            oCT1.CommandText = commandText;

            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(oCT, oCT1);
                // VerifyDatabase checks the report against the new command before it is shown.
                report.VerifyDatabase();
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// SetSqlQuery runs after Load and ConfigureCrystalReports, on the loaded document. Any
        /// exception from these steps, including the one SetSqlQuery passes on, is shown in a
        /// message box, and the viewer is left without this report.
        /// </summary>
        public override void InitializeViewModel()
        {
            try
            {
                var rpt = new ReportDocument();
                rpt.Load(TemplatePath);
                rpt.RecordSelectionFormula = this.RecordSelectionFormula;
                ConfigureCrystalReports(rpt);
                SetSqlQuery(rpt);
                ParameterFieldDefinitions myParameterFields = rpt.DataDefinition.ParameterFields;
                foreach (ParameterFieldDefinition myParameterFieldDefinition in myParameterFields)
                {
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
