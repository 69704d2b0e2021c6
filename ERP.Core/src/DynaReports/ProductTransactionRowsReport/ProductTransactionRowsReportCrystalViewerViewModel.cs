/*
 * Prepares a product transaction rows Crystal report from the chosen filters. The constructor
 * stores the filters, uses DbContext to look up display text for each selected id, and turns the
 * checked product categories into a SQL VALUES list and a list of descriptions.
 * InitializeViewModel loads the template and calls SetSqlQuery, which swaps the report's command
 * table for SQL from GetCommandText. It then fills the report parameters the template defines and
 * shows the report; any exception is shown in a message box. GetCommandText changes a script file
 * by matching exact SET lines and commented-out INSERT lines, so the script must contain those
 * lines word for word.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using MongoDB.Driver;
using ProductCategory = ERP.Database.ProductCategory;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

using System.Windows;
using CrystalDecisions.CrystalReports.Engine;
using System.Linq;

namespace ERP.Core.DynaReports.ProductTransactionRowsReport
{
    class ProductTransactionRowsReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        #region Properties
        public int? ProductGroupId { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? ProductId { get; set; }       
        public string ProductGroup { get; set; }      
        public string Product { get; set; }       
        public string ProductCategory { get; set; }      
        public int? DepositId { get; set; }      
        public int? DepositTypeId { get; set; }      
        public string DepositType { get; set; }      
        public string Deposit { get; set; } 
        public DateTime StartDate { get; set; }        
        public DateTime EndDate { get; set; }      
        public bool IsFiscal { get; set; }      
        public bool IsManagement { get; set; }      
        public string MultipleProductCategories { get; set; }
        public bool ShouldSeeOnlyProductsWithProductTransactionsOrStock { get; set; }       
        public string TemplatePath { get; set; }       
        public string ProductCategories { get; set; }
        public List <int> CostCenterSelectedIds { get; set; }

        #endregion
        public ProductTransactionRowsReportCrystalViewerViewModel(string templatePath, DateTime startDate, DateTime endDate, int? productGroupId, int? productCategoryId, int? productId, int? depositTypeId, int? depositId, bool isFiscal, bool isManagement, bool shouldSeeOnlyProductsWithProductTransactionsOrStock, ObservableCollection<ProductCategoryModel> productCategoryModels, List<int> costCenterSelectedIds)
        {
            TemplatePath = templatePath;
            StartDate = startDate;
            EndDate = endDate;
            ProductGroupId = productGroupId;
            ProductCategoryId = productCategoryId;
            ProductId = productId;
            IsFiscal = isFiscal;
            IsManagement = isManagement;
            DepositId = depositId;
            DepositTypeId = depositTypeId;
            CostCenterSelectedIds = costCenterSelectedIds;


            // Each text comes from the first matching row. If no row matches, the text is null,
            // and InitializeViewModel then skips that parameter. A null id gives an empty string,
            // which is still passed to the report.
            ProductGroup = productGroupId.HasValue ? DbContext.ProductGroups.Where(x => x.Id == productGroupId).Select(x => x.Description).FirstOrDefault() : string.Empty;
            // The product text joins ExternalCode and Description1 with " - ", using two separate
            // queries. If no row is found, the result is " - ", because concatenation treats null
            // as empty.
            Product = productId.HasValue ? DbContext.Products.Where(x => x.Id == productId).Select(x => x.ExternalCode).FirstOrDefault() + " - " + DbContext.Products.Where(x => x.Id == productId).Select(x => x.Description1).FirstOrDefault() : string.Empty;
            // A category id of zero is treated like no selection, so the single-category text
            // stays empty.
            ProductCategory = productCategoryId.HasValue && !productCategoryId.IsNullOrZero() ? DbContext.ProductCategories.Where(x => x.Id == productCategoryId).Select(x => x.Description).FirstOrDefault() : string.Empty;
            DepositType = depositTypeId.HasValue ? DbContext.ComboBoxItems.Where(x => x.Id == depositTypeId).Select(x => x.Name).FirstOrDefault() : string.Empty;
            Deposit = depositId.HasValue ? DbContext.Deposits.Where(x => x.Id == depositId).Select(x => x.Description).FirstOrDefault() : string.Empty;
            ShouldSeeOnlyProductsWithProductTransactionsOrStock = shouldSeeOnlyProductsWithProductTransactionsOrStock;

            List<string> selectedIds = new List<string>();
            List<string> selectedDescriptions = new List<string>();
            
            if (productCategoryModels.Any(x => x.IsChecked))
            {
                // Each id is wrapped as "(id)" so the joined list can follow VALUES directly. For
                // example, ids 3 and 7 give "(3), (7)".
                var checkedProductCategoryIds = productCategoryModels.Where(x => x.IsChecked).Select(x => x.Entity.Id);
                foreach (var productCategoryModelId in checkedProductCategoryIds)
                {
                    selectedIds.Add("(" + productCategoryModelId + ")");
                    // A category without a description still adds an empty entry, so the
                    // description list keeps one entry per checked id.
                    selectedDescriptions.Add(DbContext.ProductCategories.Where(x => x.Id == productCategoryModelId).Select(x => x.Description).FirstOrDefault() ?? "");
                }
            }

            // When nothing is checked, both strings are empty, and GetCommandText then leaves the
            // category INSERT commented out.
            ProductCategories = string.Join(", ", selectedIds);
            MultipleProductCategories = string.Join(", ", selectedDescriptions);
        }

        #region Implementation
        public override void InitializeViewModel()
        {
            try
            {
                var crystalReport = new ReportDocument();
                crystalReport.Load(TemplatePath);
                ConfigureCrystalReports(crystalReport);
                // The command table is replaced before any parameter is set, so the report runs
                // the query that already contains the filters.
                SetSqlQuery(crystalReport);

                ConfigureCrystalReports(crystalReport);

                ParameterFieldDefinitions ParameterFields = crystalReport.DataDefinition.ParameterFields;
                foreach (ParameterFieldDefinition field in ParameterFields)
                {
                    // A parameter is set only if the template defines it. Names are compared with
                    // case-sensitive Equals.
                    if (field.Name.Equals("StartDate"))
                        crystalReport.SetParameterValue("StartDate", StartDate.ToString("dd/MM/yyyy"));

                    if (field.Name.Equals("EndDate"))
                    {
                        // The largest end date is written as a fixed string. Other dates are
                        // formatted with dd/MM/yyyy, where "/" becomes the current culture's date
                        // separator.
                        var endDateString = EndDate == new DateTime(9999, 12, 31) ? "31/12/9999" : EndDate.ToString("dd/MM/yyyy");
                        crystalReport.SetParameterValue("EndDate", endDateString);
                    }
                        
                    // A text parameter is skipped when its lookup returned null, and the template
                    // is left to handle the missing value.
                    if (field.Name.Equals("ProductGroup") && ProductGroup != null)
                        crystalReport.SetParameterValue("ProductGroup", ProductGroup);

                    if (field.Name.Equals("Product") && Product != null)
                        crystalReport.SetParameterValue("Product", Product);

                    if (field.Name.Equals("ProductCategory") && ProductCategory != null)
                        crystalReport.SetParameterValue("ProductCategory", ProductCategory);

                    if (field.Name.Equals("DepositType") && DepositType != null)
                        crystalReport.SetParameterValue("DepositType", DepositType);

                    if (field.Name.Equals("Deposit") && Deposit != null)
                        crystalReport.SetParameterValue("Deposit", Deposit);

                    if (field.Name.Equals("IsManagement"))
                        crystalReport.SetParameterValue("IsManagement", IsManagement);

                    if (field.Name.Equals("WithProductTransactionsOrStock"))
                        crystalReport.SetParameterValue("WithProductTransactionsOrStock", ShouldSeeOnlyProductsWithProductTransactionsOrStock);

                    if (field.Name.Equals("MultipleProductCategories") && MultipleProductCategories != null)
                        crystalReport.SetParameterValue("MultipleProductCategories", MultipleProductCategories);

                    // The permission check runs for every parameter field, after any value for
                    // that field has been set.
                    CheckUserPermissions(field, crystalReport);
                }

                CrystalReportsViewer.ViewerCore.ReportSource = crystalReport;
            }
            catch (Exception ex)
            {
                // Errors from loading, rewriting the SQL or verifying the database are shown to
                // the user, and the viewer's report source is then not set.
                MessageBox.Show(ex.Message);
                
            }
        }

        public string GetCommandText()
        {
            // The script path is fixed under the client template folder and does not depend on
            // TemplatePath.
            var commandText = DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\ProductTransactionRowsReport\\ProductTransactionRowsReportQuery.sql";

            string sql = File.ReadAllText(commandText);

            // Each Replace needs the exact default line in the script; if the text differs,
            // nothing changes and the script's own value stays. Dates use dd-MM-yyyy to match SQL
            // Server CONVERT style 105.
            sql = sql.Replace("SET @StartDate = CONVERT(datetime, '01-08-2021', 105)", "SET @StartDate = CONVERT(datetime, '" + StartDate.ToString("dd-MM-yyyy") + "', 105)");
            sql = sql.Replace("SET @EndDate = CONVERT(datetime, '31-08-2021', 105)", "SET @EndDate = CONVERT(datetime, '" + EndDate.ToString("dd-MM-yyyy") + "', 105)");

            //filters
            sql = sql.Replace("SET @ProductId = NULL", "SET @ProductId = " + (ProductId?.ToString() ?? "NULL"));
            // A null id is written as the SQL keyword NULL. Otherwise the number is written into
            // the script as it is.
            sql = sql.Replace("SET @DepositId = NULL", "SET @DepositId = " + (DepositId?.ToString() ?? "NULL"));
            sql = sql.Replace("SET @DepositTypeId = NULL", "SET @DepositTypeId = " + (DepositTypeId?.ToString() ?? "NULL"));
            sql = sql.Replace("SET @ProductGroupId = NULL", "SET @ProductGroupId = " + (ProductGroupId?.ToString() ?? "NULL"));
            sql = sql.Replace("SET @ProductCategoryId = NULL", "SET @ProductCategoryId = " + (ProductCategoryId?.ToString() ?? "NULL"));

            // A deposit id forces management mode. When DepositId.IsNullOrZero() is false,
            // @IsFiscal becomes 0 and @IsManagement becomes 1 whatever the flags say. For example,
            // IsFiscal true, IsManagement false and DepositId 4 give 0 and 1. With no deposit, the
            // same flags give 1 and 0.
            sql = sql.Replace("SET @IsFiscal = 1", string.Format ("SET @IsFiscal = {0}", IsFiscal && DepositId.IsNullOrZero() ? 1 : 0));
            sql = sql.Replace("SET @IsManagement = 0", string.Format("SET @IsManagement = {0}", IsManagement || !DepositId.IsNullOrZero() ? 1: 0));
            sql = sql.Replace("SET @ShouldSeeOnlyProductsWithProductTransactionsOrStock = 1", string.Format("SET @ShouldSeeOnlyProductsWithProductTransactionsOrStock =  {0}", ShouldSeeOnlyProductsWithProductTransactionsOrStock ? 1: 0));

            // The commented-out category INSERT is turned into a real statement only when
            // categories were checked.
            if (ProductCategories != string.Empty)
                sql = sql.Replace("--INSERT @ProductCategories(Id) VALUES ()", "INSERT INTO @ProductCategories(Id) VALUES " + ProductCategories);

            // CostCenterSelectedIds must not be null. For example, ids 2 and 5 give "INSERT INTO
            // @CostCenterIds(Id) VALUES (2), (5)". With an empty list, the INSERT stays commented
            // out.
            if (CostCenterSelectedIds.Any())
            {
                var costCenters = new List<string>();
                foreach(int id in CostCenterSelectedIds)
                {
                    costCenters.Add(string.Format("({0})", id));
                }

                var insert = string.Join(", ", costCenters);

                sql = sql.Replace("--INSERT INTO @CostCenterIds(Id) VALUES ()", "INSERT INTO @CostCenterIds(Id) VALUES " + insert);
            }

            // Grouping by deposit is switched on only when the script mentions @GroupByDeposit and
            // the template path does not contain "Value", compared case-sensitively.
            if (sql.IndexOf("@GroupByDeposit") != -1 && TemplatePath.IndexOf("Value") == -1)
                sql = sql.Replace("SET @GroupByDeposit = 0", "SET @GroupByDeposit = 1");

            return sql;
        }

        public void SetSqlQuery(ReportDocument report)
        {
            string sqlQuery = GetCommandText();
            string reportTableOneName = report.Database.Tables[0].Name;
 
            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable tableData =
                report.ReportClientDocument.DatabaseController.Database.Tables[0] as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;
            // The first table is deep-cloned and given the new command text. SetTableLocationEx
            // then puts the clone in place of the original, and VerifyDatabase checks the report
            // against the new query. Any exception goes on to InitializeViewModel's handler.
            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable newTable =
                report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;
 
            newTable.CommandText = sqlQuery;
 
            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(tableData, newTable);
                report.VerifyDatabase();
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion
    }
}
