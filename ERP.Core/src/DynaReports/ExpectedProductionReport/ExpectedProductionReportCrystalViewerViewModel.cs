/*
 * Produces the expected-production Crystal report, either in the on-screen viewer or as a PDF file
 * on disk. The constructor stores the category, group, product and customer ids and looks up a
 * display text for each. InitializeExportViewModel loads the template and applies the base-class
 * configuration. It then swaps the report's command SQL for a script read from disk, in which
 * GetCommandText has written the filter values into placeholder SET statements. After applying
 * RecordSelectionFormula and running a permission check on each parameter, it either hands the
 * report to the viewer or exports it and returns the file path.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.Shared;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.String;
using System;
using System.IO;
using System.Linq;

namespace ERP.Core.DynaReports.ExpectedProductionReport
{
    public class ExpectedProductionReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public string ProductGroup { get; set; }
        public string Product { get; set; }
        public string ProductCategory { get; set; }
        public int? CustomerId { get; set; }
        public DateTime? AtDate { get; set; }
        public string RecordSelectionFormula { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? ProductGroupId { get; set; }
        public int? ProductId { get; set; }
        public string Customer { get; set; }


        /// <summary>
        /// Each id is kept as given. Each display string is filled by a database query only when
        /// its id is non-null, and is empty otherwise. A non-null id with no matching row leaves
        /// the string null, because FirstOrDefault returns null.
        /// </summary>
        public ExpectedProductionReportCrystalViewerViewModel(
            int? productCateogryId,
            int? productGroupId,
            int? productId,
            int? customerId)
        {
            ProductCategoryId = productCateogryId;
            ProductGroupId = productGroupId;
            ProductId = productId;
            CustomerId = customerId;


            ProductGroup = productGroupId != null ?
                DbContext.ProductGroups.Where(x => x.Id == productGroupId).Select(x => x.Description).FirstOrDefault() : string.Empty;

            // Product shows the product's ExternalCode, while group and category show Description
            // and customer shows Name1.
            Product = productId != null ?
                DbContext.Products.Where(x => x.Id == productId).Select(x => x.ExternalCode).FirstOrDefault() : string.Empty;

            ProductCategory = productCateogryId != null ?
                DbContext.ProductCategories.Where(x => x.Id == productCateogryId).Select(x => x.Description).FirstOrDefault() : string.Empty;

            Customer = customerId != null ?
                DbContext.Customers.Where(x => x.Id == customerId).Select(x => x.Name1).FirstOrDefault() : string.Empty;

        }

        public override void InitializeViewModel()
        {
            InitializeExportViewModel();
        }

        /// <summary>
        /// Returns the PDF path only when isExportLocal is true and every step succeeds. Viewer
        /// mode, and any failure, returns an empty string.
        /// </summary>
        public string InitializeExportViewModel(bool isExportLocal = false, string baseExportPath = "")
        {
            ReportDocument report = null;
            try
            {
                report = new ReportDocument();

                report.Load(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\ExpectedProductionReport\ExpectedProductionReportCrystal.rpt");

                ConfigureCrystalReports(report);

                SetSqlQuery(report);

                report.RecordSelectionFormula = RecordSelectionFormula;

                ParameterFieldDefinitions parameterFieldDefinitions = report.DataDefinition.ParameterFields;

                foreach (ParameterFieldDefinition parameter in parameterFieldDefinitions)
                {
                    CheckUserPermissions(parameter, report);
                }

                // In viewer mode the report stays open, because the viewer keeps reading from it.
                if (!isExportLocal)
                {
                    CrystalReportsViewer.ViewerCore.ReportSource = report;
                }
                else
                {
                    // The stamp runs from year to second, so two exports in the same second
                    // produce the same file name.
                    string fileName = "Export-" + DateTime.Now.ToString("yyyyMMddHHmmss");

                    fileName = fileName.MakeValidFileName();

                    // An empty baseExportPath leaves a bare file name, which resolves against the
                    // process's current directory.
                    string filePath = Path.Combine(baseExportPath, fileName) + ".pdf";

                    report.ExportToDisk(ExportFormatType.PortableDocFormat, filePath);

                    report.Close();
                    report.Dispose();

                    return filePath;
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                // The null-conditional calls cover an exception thrown before the ReportDocument
                // was created.
                report?.Close();
                report?.Dispose();
                // In export mode the error is not shown, so the caller only sees the empty return
                // value.
                if (!isExportLocal)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                }

                return string.Empty;
            }
        }

        public string GetCommandText()
        {
            string commandtext = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\ExpectedProductionReport\ExpectedProductionReport.sql");

            // The date is written as dd-MM-yyyy, which is the layout SQL Server's CONVERT style
            // 105 parses.
            commandtext = commandtext.Replace("SET @AtDate = NULL", "SET @AtDate = CONVERT(datetime, '" + (AtDate ?? DateTime.Today).ToString("dd-MM-yyyy") + "', 105)");
            commandtext = commandtext.Replace("SET @ProductCategoryId = NULL", "SET @ProductCategoryId = " + (ProductCategoryId != null ? ProductCategoryId.ToString() : "NULL"));
            commandtext = commandtext.Replace("SET @ProductGroupId = NULL", "SET @ProductGroupId = " + (ProductGroupId != null ? ProductGroupId.ToString() : "NULL"));
            commandtext = commandtext.Replace("SET @ProductId = NULL", "SET @ProductId = " + (ProductId != null ? ProductId.ToString() : "NULL"));
            commandtext = commandtext.Replace("SET @CustomerId = NULL", "SET @CustomerId = " + (CustomerId != null ? CustomerId.ToString() : "NULL"));


            return commandtext;
        }

        /// <summary>
        /// Replaces the SQL of the report's first table and then has Crystal re-check the schema.
        /// This requires the template's first table to be a command table. Otherwise the `as` casts
        /// yield null and setting CommandText throws.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            string sqlquery = GetCommandText();

            string tableName = report.Database.Tables[0].Name;

            // rep identifies the existing table location to be replaced. The deep clone keeps its
            // connection settings and only receives the new command text.
            CommandTable rep = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable;

            CommandTable cmd = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CommandTable;

            cmd.CommandText = sqlquery;
            try
            {

                report.ReportClientDocument.DatabaseController.SetTableLocationEx(rep, cmd);
                report.VerifyDatabase();
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
