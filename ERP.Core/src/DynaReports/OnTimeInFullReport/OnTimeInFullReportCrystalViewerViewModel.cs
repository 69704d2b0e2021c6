/*
 * Shows an on-time-in-full report in the Crystal viewer and filters it by rewriting the report's
 * SQL command rather than by a selection formula. The constructor only stores the filter values.
 * InitializeViewModel loads the .rpt at TemplatePath and configures it. It then calls SetSqlQuery,
 * which asks GetCommandText for a query built from one of two .sql files with the filters patched
 * in, and puts that text into the report's first command table. After a permission check on each
 * parameter, the report becomes the viewer's source. The properties are read only when
 * InitializeViewModel runs, so changes made after construction still take effect.
 */
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ERP.Core.DynaReports.OnTimeInFullReport
{
    public class OnTimeInFullReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public int? CustomerId { get; set; }
        public int? OrderId { get; set; }        
        public int? ProductId { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? ProductGroupId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// A null or empty list adds no rows to its table variable in the query.
        /// </summary>
        public List<int> SalesAgentIds { get; set; }
        public List<int> CommercialIds { get; set; }

        /// <summary>
        /// Used twice: as the .rpt file to load, and as the text searched for "Sales" to pick which
        /// .sql file to read.
        /// </summary>
        public string TemplatePath { get; set; }
        /// <summary>
        /// productGroupId comes before productCategoryId here, unlike the property order, so
        /// positional callers must keep this order.
        /// </summary>
        public OnTimeInFullReportCrystalViewerViewModel(
            string templatePath,
            int? customerId, 
            int? orderId,
            int? productId, 
            int? productGroupId,
            int? productCategoryId,
            DateTime? startDate, 
            DateTime? endDate, 
            List<int> salesAgentIds, 
            List<int> commercialIds)
        {
            CustomerId = customerId;
            OrderId = orderId;            
            ProductId = productId;
            ProductCategoryId = productCategoryId;
            ProductGroupId = productGroupId;
            StartDate = startDate;
            EndDate = endDate;
            CommercialIds = commercialIds;
            SalesAgentIds = salesAgentIds;
            TemplatePath = templatePath;
        }
        /// <summary>
        /// Uses the Sales query when TemplatePath contains "Sales" (case-sensitive), and the
        /// Production query otherwise.
        /// </summary>
        public string GetCommandText()
        {
            // The Production file is always read first and is read over when the Sales file is
            // chosen. Both files come from the fixed OnTimeInFullReport folder, not from
            // TemplatePath's folder.
            string sqlQuery = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\OnTimeInFullReport\\OnTimeInFullReportProduction.sql");
            if (TemplatePath.IndexOf("Sales") != -1)
            {
                sqlQuery = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\OnTimeInFullReport\\OnTimeInFullReportSales.sql");
            }

            // Each Replace works only on the exact text "SET @X = NULL". A customer id of 42 gives
            // "SET @CustomerId = 42", and 0 is written as 0 rather than treated as no filter.
            sqlQuery = sqlQuery.Replace(@"SET @CustomerId = NULL", @"SET @CustomerId = " + ((CustomerId.HasValue) ? ((int)CustomerId).ToString() : "NULL"));
            sqlQuery = sqlQuery.Replace(@"SET @ProductCategoryId = NULL", @"SET @ProductCategoryId = " + ((ProductCategoryId.HasValue) ? ((int)ProductCategoryId).ToString() : "NULL"));
            sqlQuery = sqlQuery.Replace(@"SET @ProductGroupId = NULL", @"SET @ProductGroupId = " + ((ProductGroupId.HasValue) ? ((int)ProductGroupId).ToString() : "NULL"));
            sqlQuery = sqlQuery.Replace(@"SET @ProductId = NULL", @"SET @ProductId = " + ((ProductId.HasValue) ? ((int)ProductId).ToString() : "NULL"));
            sqlQuery = sqlQuery.Replace(@"SET @OrderId = NULL", @"SET @OrderId = " + ((OrderId.HasValue) ? ((int)OrderId).ToString() : "NULL"));
            // Missing dates default to the last month: run on 15 March, the range is 15-02 to
            // 15-03, in the dd-mm-yyyy form read by style 105.
            sqlQuery = sqlQuery.Replace(@"SET @StartDate = NULL", @"SET @StartDate = CONVERT(datetime, '" + 
                ((StartDate.HasValue) ?
                    ((DateTime)StartDate).ToString("dd-MM-yyyy") :
                    DateTime.Today.AddMonths(-1).ToString("dd-MM-yyyy")) +
                "', 105)");
            // Only the date part is formatted, so any time of day on EndDate is dropped.
            sqlQuery = sqlQuery.Replace(@"SET @EndDate = NULL", @"SET @EndDate = CONVERT(datetime, '" +
                ((EndDate.HasValue) ?
                    ((DateTime)EndDate).ToString("dd-MM-yyyy") :
                    DateTime.Today.ToString("dd-MM-yyyy")) +
                "', 105)");

            // The .sql file holds a commented-out INSERT. It is replaced by a live one only when
            // ids are given; the ids 3 and 8 give "VALUES (3),(8)". An empty or null list leaves
            // the table variable empty.
            if (CommercialIds != null && CommercialIds.Any())
            {
                // A single id of 5 gives "(5)". Several ids are comma-separated with no spaces.
                var rowsToInsert = string.Join(",", CommercialIds.Select(x => string.Format("({0})", x)));
                sqlQuery = sqlQuery.Replace(@"--INSERT INTO @Commercials (Id) VALUES ()", "INSERT INTO @Commercials (Id) VALUES " + rowsToInsert);
            }

            if (SalesAgentIds != null && SalesAgentIds.Any())
            {
                var rowsToInsert = string.Join(",", SalesAgentIds.Select(x => string.Format("({0})", x)));
                sqlQuery = sqlQuery.Replace(@"--INSERT INTO @SalesAgents (Id) VALUES ()", "INSERT INTO @SalesAgents (Id) VALUES " + rowsToInsert);
            }

            // Any placeholder absent from the file is left untouched, with no error.
            return sqlQuery;
        }

        /// <summary>
        /// Swaps the command text of table 0 for the built query by means of a deep copy. Errors
        /// are passed on to the caller.
        /// </summary>
        public void SetSqlQuery(CrystalDecisions.CrystalReports.Engine.ReportDocument report)
        {
            // The query is built before the report is touched, so an unreadable .sql file throws
            // with the table unchanged.
            var sqlQuery = GetCommandText();
            CrystalDecisions.CrystalReports.Engine.Table reportTable = report.Database.Tables[0];
            string tableName = reportTable.Name;
            // Table 0 must be a command table. Otherwise both casts give null and setting
            // CommandText throws.
            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable originalCommandTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;
            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable copyTable = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;

            copyTable.CommandText = sqlQuery;
            try
            {
                // The clone replaces the original. VerifyDatabase then checks the new command
                // against the database, so SQL errors raised by the patched text surface here.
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
        /// All exceptions are caught; on failure no report source is set.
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
                    // Permissions are checked after the command swap, once for each parameter of
                    // the loaded template.
                    CheckUserPermissions(parameterField, report);
                }

                CrystalReportsViewer.ViewerCore.ReportSource = report;
            }
            catch(Exception ex)
            {
                // Only the exception message is shown. A failed load, an unreadable .sql file or a
                // database error all end here.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}
