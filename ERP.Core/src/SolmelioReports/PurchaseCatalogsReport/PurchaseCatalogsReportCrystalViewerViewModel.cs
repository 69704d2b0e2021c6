/*
 * Shows purchase catalogs in a Crystal Reports viewer. A .rpt template is loaded, its first
 * command table gets SQL built from a .sql template with the chosen filters written in, and report
 * parameters are then filled. The constructor stores the filters. InitializeViewModel calls
 * SetSqlQuery, which calls GetCommandText, then assigns the finished report to the viewer. Any
 * exception along that path is shown in a message box, and the viewer is left without a report.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using ERP.Database;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Exporter;
using CrystalDecisions.CrystalReports.Engine;
using ERP.Core.DynaReports.PurchaseCatalogsReport;

namespace ERP.Core.SolmelioReports.PurchaseCatalogsReport
{
    class PurchaseCatalogsReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public bool GroupType { get; set; }
        public int? SupplierId { get; set; }
        public int? ProductId { get; set; }
        public int? ProductGroupId { get; set; }
        public int? ProductCategoryId { get; set; }
        public PurchaseCatalogStatus PurchaseCatalogStatusType { get; set; }

        /// <summary>
        /// True only when the chosen grouping is SUPPLIER. It is sent to the report as its
        /// "GroupType" parameter.
        /// </summary>
        public bool GroupBy { get; set; }

        public PurchaseCatalogsReportCrystalViewerViewModel(int? supplierId,
                                                     int? productId,
                                                     int? productGroupId,
                                                     int? productCategoryId,
                                                     PurchaseCatalogStatus purchaseCatalogStatusType,
                                                     GroupBy groupBy)
        {
            SupplierId = supplierId;
            ProductId = productId;
            ProductGroupId = productGroupId;
            ProductCategoryId = productCategoryId;
            PurchaseCatalogStatusType = purchaseCatalogStatusType;
            // Any other GroupBy value gives false, and so does a default value.
            GroupBy = groupBy == ERP.Core.DynaReports.PurchaseCatalogsReport.GroupBy.SUPPLIER;
        }

        public string GetCommandText()
        {
            // Filters go into the SQL by exact text replacement. A placeholder in the .sql file
            // that differs in any character is left untouched, so that variable keeps its NULL
            // default.
            var text = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PurchaseCatalogsReport\PurchaseCatalogsReport.sql");

            // A null filter leaves the variable NULL. A value such as 12 gives "SET @SupplierId =
            // 12".
            text = text.Replace("SET @SupplierId = NULL", "SET @SupplierId = " + (SupplierId?.ToString() ?? "NULL"));
            text = text.Replace("SET @ProductId = NULL", "SET @ProductId = " + (ProductId?.ToString() ?? "NULL"));
            text = text.Replace("SET @ProductGroupId = NULL", "SET @ProductGroupId = " + (ProductGroupId?.ToString() ?? "NULL"));
            text = text.Replace("SET @ProductCategoryId = NULL", "SET @ProductCategoryId = " + (ProductCategoryId?.ToString() ?? "NULL"));
            // ALL sets @OnlyActive to 1 and NOTACTIVE sets it to 0. Any other status leaves the
            // template's NULL in place.
            if(PurchaseCatalogStatusType == PurchaseCatalogStatus.ALL)
            {
                text = text.Replace("SET @OnlyActive = NULL", "SET @OnlyActive = 1");
            }
            else if(PurchaseCatalogStatusType == PurchaseCatalogStatus.NOTACTIVE)
            {
                text = text.Replace("SET @OnlyActive = NULL", "SET @OnlyActive = 0");
            }

            return text;
        }

        public void SetSqlQuery(ReportDocument report)
        {
            string commandText = GetCommandText();

            string tableName = report.Database.Tables[0].Name;

            // The report's first data table is treated as a command table. SetTableLocationEx
            // swaps it for its edited clone, and VerifyDatabase then checks the report against the
            // new command.
            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable rptTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;
            // Clone(true) copies the existing table, so the replacement differs from the original
            // only in its command text.
            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable tableTemp = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;

            tableTemp.CommandText = commandText;
            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(rptTable, tableTemp);
                // Failures here are passed on to the caller.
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
                report.Load(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PurchaseCatalogsReport\PurchaseCatalogsReportCrystal.rpt");

                ConfigureCrystalReports(report);
                // Runs after Load and configuration, because it edits the loaded report's first
                // table, and before the parameters are filled.
                SetSqlQuery(report);

                ParameterFieldDefinitions parameters = report.DataDefinition.ParameterFields;

                foreach (ParameterFieldDefinition pfd in parameters)
                {
                    // The value is set only if the template defines a "GroupType" parameter.
                    // Without one, no value is sent.
                    if (pfd.Name.Equals("GroupType"))
                    {
                        report.SetParameterValue("GroupType", GroupBy);
                    }

                    // Runs for every parameter definition, whatever its name.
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
    }
}
