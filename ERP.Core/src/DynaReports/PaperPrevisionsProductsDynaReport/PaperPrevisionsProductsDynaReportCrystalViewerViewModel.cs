/*
 * Opens a paper provision report whose data comes from an SQL script rather than from a formula.
 * The script is read from the client template folder, and its placeholder SET lines are rewritten
 * with the stored filter values. That text then replaces the command of the template's first
 * table. The constructor only stores the values. InitializeViewModel loads and configures the
 * template, swaps the command, runs the permission check for each parameter field and hands the
 * report to the viewer. Any exception along that path is shown in a message box instead.
 */
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities;
using System;
using System.IO;

namespace ERP.Core.DynaReports.PaperPrevisionsProductsDynaReport
{
    public class PaperPrevisionsProductsDynaReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public string TemplatePath { get; set; }
        public int? ProductGroupId { get; set; }
        public int? ProductId { get; set; }
        public DateTime? PurchaseOrdersFromDate { get; set; }
        public DateTime? PurchaseOrdersUntilDate { get; set; }
        public DateTime? ConsumptionsFromDate { get; set; }
        public DateTime? ConsumptionsUntilDate { get; set; }
        public int? ConsumptionDays { get; set; }
        public int? PrevisionDays { get; set; }
        public decimal? PrevisionMarginPercentage { get; set; }
        public decimal? Divisor { get; set; }
        public int? PaperTypeId { get; set; }

        public PaperPrevisionsProductsDynaReportCrystalViewerViewModel(
            string templatePath,
            int? productGroupId,
            int? productId,
            DateTime? purchaseOrdersFromDate,
            DateTime? purchaseOrdersUntilDate,
            DateTime? consumptionsFromDate,
            DateTime? consumptionsUntilDate,
            int? consumptionDays,
            int? previsionDays,
            decimal? previsionMarginPercentage,
            decimal? divisor,
            int? paperTypeId)
        {
            TemplatePath = templatePath;
            ProductGroupId = productGroupId;
            ProductId = productId;
            PurchaseOrdersFromDate = purchaseOrdersFromDate;
            PurchaseOrdersUntilDate = purchaseOrdersUntilDate;
            ConsumptionsFromDate = consumptionsFromDate;
            ConsumptionsUntilDate = consumptionsUntilDate;
            ConsumptionDays = consumptionDays;
            PrevisionDays = previsionDays;
            PrevisionMarginPercentage = previsionMarginPercentage;
            Divisor = divisor;
            PaperTypeId = paperTypeId;
        }
        public string GetCommandText()
        {
            var sqlFileName = "PaperPrevisionsProductsDynaReport.sql";

            // A template path containing "ByPaperType" (case-sensitive) selects the by-paper-type
            // script instead of the default one.
            if (TemplatePath.IndexOf("ByPaperType") != -1)
            {
                sqlFileName = "PaperPrevisionsProductsByPaperTypeDynaReport.sql";
            }

            string sqlQuery = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() +
                "\\PaperPrevisionsProductsDynaReport\\" + sqlFileName);

            // Ids are written either as plain numbers or as the literal NULL. For example,
            // ProductGroupId 7 gives "SET @ProductGroupId = 7".
            sqlQuery = sqlQuery.Replace(@"SET @ProductGroupId = NULL", @"SET @ProductGroupId = " + ((ProductGroupId.HasValue) ? ((int)ProductGroupId).ToString() : "NULL"));
            sqlQuery = sqlQuery.Replace(@"SET @ProductId = NULL", @"SET @ProductId = " + ((ProductId.HasValue) ? ((int)ProductId).ToString() : "NULL"));
            // Dates are written as dd-MM-yyyy strings, which SQL Server's CONVERT style 105 reads
            // as day-month-year. Without a consumption start, the date one month before today is
            // used.
            sqlQuery = sqlQuery.Replace(@"SET @ConsumedFrom = NULL", @"SET @ConsumedFrom = CONVERT(datetime, '" +
                ((ConsumptionsFromDate.HasValue) ?
                    ((DateTime)ConsumptionsFromDate).ToString("dd-MM-yyyy") :
                    DateTime.Today.AddMonths(-1).ToString("dd-MM-yyyy")) +
                "', 105)");
            // Without a consumption end, today is used, so the consumption window always has both
            // bounds.
            sqlQuery = sqlQuery.Replace(@"SET @ConsumedUntil = NULL", @"SET @ConsumedUntil = CONVERT(datetime, '" +
                ((ConsumptionsUntilDate.HasValue) ?
                    ((DateTime)ConsumptionsUntilDate).ToString("dd-MM-yyyy") :
                    DateTime.Today.ToString("dd-MM-yyyy")) +
                "', 105)");

            // The purchase order lines are only rewritten when a value is set. Otherwise the
            // script's own NULL line stays in place.
            if (PurchaseOrdersFromDate.HasValue)
                sqlQuery = sqlQuery.Replace(@"SET @OrderedFrom = NULL", @"SET @OrderedFrom = CONVERT(datetime, '" +
                    ((PurchaseOrdersFromDate.HasValue) ?
                        ((DateTime)PurchaseOrdersFromDate).ToString("dd-MM-yyyy") :
                        DateTime.Today.AddMonths(-1).ToString("dd-MM-yyyy")) +
                    "', 105)");
            if (PurchaseOrdersUntilDate.HasValue)
                sqlQuery = sqlQuery.Replace(@"SET @OrderedUntil = NULL", @"SET @OrderedUntil = CONVERT(datetime, '" +
                    ((PurchaseOrdersUntilDate.HasValue) ?
                        ((DateTime)PurchaseOrdersUntilDate).ToString("dd-MM-yyyy") :
                        DateTime.Today.ToString("dd-MM-yyyy")) +
                    "', 105)");

            // Day counts follow the same rule as ids: a number, or the literal NULL.
            sqlQuery = sqlQuery.Replace(@"SET @ConsumptionDays = NULL", @"SET @ConsumptionDays = " + ((ConsumptionDays.HasValue) ? ((int)ConsumptionDays).ToString() : "NULL"));
            sqlQuery = sqlQuery.Replace(@"SET @PrevisionDays = NULL", @"SET @PrevisionDays = " + ((PrevisionDays.HasValue) ? ((int)PrevisionDays).ToString() : "NULL"));

            // Decimals use the current culture's ToString, and any comma is then turned into a dot
            // so SQL reads a decimal point. For example, 1,5 in a comma culture becomes 1.5.
            sqlQuery = sqlQuery.Replace(@"SET @Divisor = NULL", @"SET @Divisor = " + ((Divisor.HasValue) ? ((decimal)Divisor).ToString().Replace(",", ".") : "NULL"));
            sqlQuery = sqlQuery.Replace(@"SET @PrevisionMarginPercentage = NULL", @"SET @PrevisionMarginPercentage = " + ((PrevisionMarginPercentage.HasValue) ? ((decimal)PrevisionMarginPercentage).ToString().Replace(",", ".") : "NULL"));

            // The paper type id uses the same number-or-NULL substitution.
            sqlQuery = sqlQuery.Replace(@"SET @PaperTypeId = NULL", @"SET @PaperTypeId = " + ((PaperTypeId.HasValue) ? ((int)PaperTypeId).ToString() : "NULL"));
            return sqlQuery;
        }
        /// <summary>
        /// Same swap as the other screens: a deep copy of command table 0 gets the new text and
        /// replaces the original. Errors are passed on to the caller.
        /// </summary>
        public void SetSqlQuery(CrystalDecisions.CrystalReports.Engine.ReportDocument report)
        {
            var sqlQuery = GetCommandText();
            CrystalDecisions.CrystalReports.Engine.Table reportTable = report.Database.Tables[0];
            string tableName = reportTable.Name;
            // The Report Application Server view of table 0 is cast to CommandTable. Both this
            // original and the clone are needed for the swap.
            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable originalCommandTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;
            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable copyTable = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;

            copyTable.CommandText = sqlQuery;
            try
            {
                // SetTableLocationEx replaces the original table with the edited copy.
                // VerifyDatabase then checks the report against the new command.
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(originalCommandTable, copyTable);
                report.VerifyDatabase();
            }
            catch (Exception ex)
            {
                // just in case..
                throw;
            }
        }

        /// <summary>
        /// The order matters: the command swap runs after ConfigureCrystalReports and before the
        /// parameter permission checks.
        /// </summary>
        public override void InitializeViewModel()
        {
            try
            {
                var report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                report.Load(TemplatePath);

                ConfigureCrystalReports(report);
                SetSqlQuery(report);

                CrystalDecisions.CrystalReports.Engine.ParameterFieldDefinitions parameterFields = report.DataDefinition.ParameterFields;
                foreach (CrystalDecisions.CrystalReports.Engine.ParameterFieldDefinition parameterField in parameterFields)
                {
                    CheckUserPermissions(parameterField, report);
                }
                CrystalReportsViewer.ViewerCore.ReportSource = report;
            }
            catch(Exception ex)
            {
                // A failure in loading, configuring or swapping shows only the message. The
                // viewer's report source is then left unassigned, because that assignment comes
                // last in the try block.
                System.Windows.MessageBox.Show(ex.Message);
            }

        }
    }
}
