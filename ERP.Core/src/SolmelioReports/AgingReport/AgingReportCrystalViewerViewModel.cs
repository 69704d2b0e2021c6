/*
 * Builds the SQL for an aging report from a script on disk, sets it as the command of the first
 * table in a Crystal Reports template and shows the report in the viewer. The constructor only
 * stores the filters. InitializeViewModel loads the template, then SetSqlQuery calls
 * GetCommandText, which picks a script from words in the template path and writes the filter
 * values into its SET lines. The DaysInStock parameter is then set, each parameter goes through
 * CheckUserPermissions, and the report is handed to the viewer; any exception ends in a message
 * box.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.Shared;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Exporter;
using System;
using System.IO;

namespace ERP.Core.SolmelioReports.AgingReport
{
    public class AgingReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public decimal DaysInStock { get; set; }

        public int? ProductId { get; set; }

        public int? ProductGroupId { get; set; }

        public int? ProductCategoryId { get; set; }

        public int? SupplierId { get; set; }

        public bool SeeDetails { get; set; }

        /// <summary>
        /// Used twice: as the .rpt file to load, and by its wording to choose the SQL script in
        /// GetCommandText.
        /// </summary>
        public string TemplatePath { get; set; }

        public AgingReportCrystalViewerViewModel(string templatePath, decimal daysInStock, int? productId, int? productGroupId, int? productCategoryId, int? supplierId, bool seeDetails)
        {
            DaysInStock = daysInStock;
            ProductId = productId;
            ProductGroupId = productGroupId;
            ProductCategoryId = productCategoryId;
            SupplierId = supplierId;
            SeeDetails = seeDetails;
            TemplatePath = templatePath;
        }

        /// <summary>
        /// Returns the chosen script with its SET lines filled in. A SET line not written exactly
        /// as searched is left unchanged and keeps the script's own value.
        /// </summary>
        public string GetCommandText()
        {
            var fileName = "AgingReport.sql";

            if (TemplatePath.IndexOf("Value") != -1)
                fileName = "AgingValueReport.sql";

            // This search is case-sensitive and runs after the "Value" check. A path containing
            // both words, such as "...GroupedByOrderValue.rpt", therefore ends with the production
            // order script.
            if (TemplatePath.IndexOf("GroupedByOrder") != -1)
                fileName = "ProductionOrderRowAgingReport.sql";

            var commandText = File.ReadAllText($"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\\AgingReport\\{fileName}");

            // The script must contain exactly "SET @DaysInStock = 20". DaysInStock is a
            // non-nullable decimal, so the NULL fallback never applies, and its text does not
            // follow the current culture, e.g. 12.5 is always written as "12.5".
            commandText = commandText.Replace("SET @DaysInStock = 20", "SET @DaysInStock = " + (DaysInStock.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "NULL"));
            // A null id keeps the NULL literal, while a value of 42 gives "SET @ProductCategoryId
            // = 42".
            commandText = commandText.Replace("SET @ProductCategoryId = NULL", "SET @ProductCategoryId = " + (ProductCategoryId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @ProductGroupId = NULL", "SET @ProductGroupId = " + (ProductGroupId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @ProductId = NULL", "SET @ProductId = " + (ProductId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @SupplierId = NULL", "SET @SupplierId = " + (SupplierId?.ToString() ?? "NULL"));

            return commandText;
        }

        /// <summary>
        /// Expects the first table of the loaded report to be a command table. A clone of it with
        /// the new command text takes its place, and VerifyDatabase then checks the report against
        /// that command.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            var commandText = GetCommandText();

            var tableName = report.Database.Tables[0].Name;
            var oldTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable;
            var clonedTable = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CommandTable;
            clonedTable.CommandText = commandText;

            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(oldTable, clonedTable);
                report.VerifyDatabase();
            }
            catch(Exception e)
            {
                throw;
            }
        }

        public override void InitializeViewModel()
        {
            try
            {
                var cr = new ReportDocument();

                cr.Load(this.TemplatePath);

                this.ConfigureCrystalReports(cr);
                this.SetSqlQuery(cr);

                ParameterFieldDefinitions parameterFields = cr.DataDefinition.ParameterFields;

                foreach (ParameterFieldDefinition parameterField in parameterFields)
                {
                    // The parameter gets the number as text in the current culture, unlike the
                    // invariant form written into the SQL.
                    if (parameterField.Name.Equals("DaysInStock"))
                        if (DaysInStock != null)
                            cr.SetParameterValue("DaysInStock", DaysInStock.ToString());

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
