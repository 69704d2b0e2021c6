/*
 * Builds and shows the production-order-row stock report. The constructor stores the filters, maps
 * the order type to a sheet-order flag, looks up deposit labels and collects the checked product
 * categories into a VALUES list. InitializeViewModel loads the template and has SetSqlQuery swap
 * in the script that GetCommandText reads from disk and fills. It then sets the date and deposit
 * parameters and gives the report to the viewer. Failures on that path are shown in a message box.
 */
using CrystalDecisions.CrystalReports.Engine;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Exporter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using CrystalDecisions.ReportAppServer.DataDefModel;

namespace ERP.Core.DynaReports.ProductionOrderRowsAdvancedStocksReport
{
    public class ProductionOrderRowsAdvancedStocksReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public DateTime? FromDate { get; set; }
        public DateTime? AtDate { get; set; }
        public int? DaysInStock { get; set; }
        public int? IsSheetOrder { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? ProductGroupId { get; set; }
        public int? ProductId { get; set; }
        public bool IsFiscal { get; set; }
        public bool IsManagement { get; set; }
        public int? ProductionOrderRowId { get; set; }
        public bool UseSalesOrderRowPrice { get; set; }

        public int? CustomerId { get; set; }
        public int? DepositId { get; set; }
        public int? DepositTypeId { get; set; }

        public decimal? DecreasePercentage { get; set; }

        public string DepositType { get; set; }
        public string Deposit { get; set; }
        public string TemplatePath { get; set; }
        public string ProductCategories { get; set; }

        public ProductionOrderRowsAdvancedStocksReportCrystalViewerViewModel(string templatePath, DateTime? fromDate, DateTime? atDate,
            int? productCateogryId, int? orderTypeId, int? productGroupId, int? productId, bool isFiscal, bool isManagement, int? productionOrderRowId, int? customerId, int? depositId, int? depositTypeId, ObservableCollection<ProductCategoryModel> productCategoryModels, decimal? decreasePercentage, bool useSalesOrderRowPrice)
        {
            IsSheetOrder = _getIsSheetOrderParam(orderTypeId);
            UseSalesOrderRowPrice = useSalesOrderRowPrice;
            TemplatePath = templatePath;
            FromDate = fromDate;
            AtDate = atDate;
            ProductCategoryId = productCateogryId;
            ProductGroupId = productGroupId;
            ProductId = productId;
            IsFiscal = isFiscal;
            IsManagement = isManagement;
            ProductionOrderRowId = productionOrderRowId;
            CustomerId = customerId;
            DepositId = depositId;
            DepositTypeId = depositTypeId;
            DecreasePercentage = decreasePercentage;

            DepositType = depositTypeId.HasValue
                ? DbContext.ComboBoxItems.Where(x => x.Id == depositTypeId).Select(x => x.Name).FirstOrDefault()
                : string.Empty;

            // The label is an empty string with no id and null when the id has no row;
            // InitializeViewModel sets the Deposit parameter only when it is non-null.
            Deposit = depositId.HasValue
                ? DbContext.Deposits.Where(x => x.Id == depositId).Select(x => x.Description).FirstOrDefault()
                : string.Empty;

            var productCategoryIds = new List<string>();
            var productCategoryDescriptions = new List<string>();

            // Each checked category id is wrapped in parentheses and the pieces are joined with
            // commas, e.g. ids 3 and 7 give "(3), (7)", which GetCommandText appends after VALUES.
            // With nothing checked the list stays an empty string.
            if (productCategoryModels.Any(x => x.IsChecked))
            {
                var productCategoryModelIds = productCategoryModels.Where(x => x.IsChecked).Select(x => x.Entity.Id);

                foreach (var productCategoryModelId in productCategoryModelIds)
                {
                    productCategoryIds.Add("(" + productCategoryModelId + ")");
                    productCategoryDescriptions.Add(DbContext.ProductCategories.Where(x => x.Id == productCategoryModelId).Select(x => x.Description).FirstOrDefault() ?? "");
                }
            }

            ProductCategories = string.Join(", ", productCategoryIds);
        }

        private int? _getIsSheetOrderParam(int? orderTypeId)
        {
            if (!orderTypeId.HasValue) return null;

            if (orderTypeId == OrderModel.SheetsOrderId) return 1;

            return 0;
        }

        public override void InitializeViewModel()
        {
            try
            {
                var report = new ReportDocument();

                report.Load(TemplatePath);

                ConfigureCrystalReports(report);
                SetSqlQuery(report);

                var pf = report.DataDefinition.ParameterFields;

                foreach (ParameterFieldDefinition pfd in pf)
                {
                    // StartDate is passed as a dd/MM/yyyy string, or as an empty string with no
                    // start date, while EndDate and SituationAtDate are passed as dates that
                    // default to today.
                    if (pfd.Name.Equals("StartDate"))
                    {
                        if (FromDate.HasValue)
                        {
                            report.SetParameterValue("StartDate", FromDate.Value.ToString("dd/MM/yyyy"));
                        }
                        else
                        {
                            report.SetParameterValue("StartDate", string.Empty);
                        }
                    }
                    if (pfd.Name.Equals("EndDate"))
                    {
                        if (AtDate.HasValue)
                        {
                            report.SetParameterValue("EndDate", AtDate);
                        }
                        else
                        {
                            report.SetParameterValue("EndDate", DateTime.Today);
                        }
                    }

                    if (pfd.Name.Equals("Deposit"))
                    {
                        if (Deposit != null)
                        {
                            report.SetParameterValue("Deposit", Deposit);
                        }
                    }

                    // Unlike the other parameters, this one is set on every pass of the loop
                    // whatever the current field's name, with AtDate or today.
                    if (AtDate.HasValue)
                    {
                        report.SetParameterValue("SituationAtDate", AtDate.Value);
                    }
                    else
                    {
                        report.SetParameterValue("SituationAtDate", DateTime.Today);
                    }

                    CheckUserPermissions(pfd, report);
                }

                CrystalReportsViewer.ViewerCore.ReportSource = report;
            }
            catch (Exception ex) { System.Windows.MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Reads ProductionOrderRowStockReport.sql from the ProductionOrderRowsStocksReport folder,
        /// or ValueProductTransactionRowReport.sql when the template path contains
        /// ValueProductionOrderRowsStocksCrystal. It then fills placeholders by exact text match,
        /// and a placeholder missing from the script is left unchanged.
        /// </summary>
        public string GetCommandText()
        {
            const string templateFolder = "ProductionOrderRowsStocksReport";
            var templateName = "ProductionOrderRowsStockReport.sql";

            if (TemplatePath.Contains("ValueProductionOrderRowsStocksCrystal"))
            {
                templateName = "ValueProductTransactionRowReport.sql";
            }

            var queryString = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\" + templateFolder + "\\" + templateName);

            // @AtDate receives AtDate, or today, written day-month-year with hyphens, which
            // CONVERT style 105 parses.
            queryString = queryString.Replace("SET @AtDate = NULL", "SET @AtDate = CONVERT(datetime, '" + (AtDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)");
            queryString = queryString.Replace("SET @DaysInStock = NULL", "SET @DaysInStock = " + (DaysInStock?.ToString() ?? "NULL"));
            queryString = queryString.Replace("SET @ProductCategoryId = NULL", "SET @ProductCategoryId = " + (ProductCategoryId?.ToString() ?? "NULL"));
            queryString = queryString.Replace("SET @ProductGroupId = NULL", "SET @ProductGroupId = " + (ProductGroupId?.ToString() ?? "NULL"));
            queryString = queryString.Replace("SET @ProductId = NULL", "SET @ProductId = " + (ProductId?.ToString() ?? "NULL"));
            // The boolean placeholders carry their script defaults (IsFiscal 0, IsManagement and
            // UseSalesOrderRowPrice 1), so the search text must match those defaults exactly; each
            // is rewritten to 1 or 0 from its property.
            queryString = queryString.Replace("SET @IsFiscal = 0", $"SET @IsFiscal = {(IsFiscal ? 1 : 0)}");
            queryString = queryString.Replace("SET @IsManagement = 1", $"SET @IsManagement = {(IsManagement ? 1 : 0)}");
            queryString = queryString.Replace("SET @ProductionOrderRowId = NULL", "SET @ProductionOrderRowId = " + (ProductionOrderRowId?.ToString() ?? "NULL"));
            queryString = queryString.Replace("SET @UseSalesOrderRowPrice = 1", $"SET @UseSalesOrderRowPrice = {(UseSalesOrderRowPrice ? 1 : 0)}");
            queryString = queryString.Replace("SET @CustomerId = NULL", "SET @CustomerId = " + (CustomerId?.ToString() ?? "NULL"));
            queryString = queryString.Replace("SET @DepositTypeId = NULL", "SET @DepositTypeId = " + (DepositTypeId?.ToString() ?? "NULL"));
            // decimal.ToString follows the current culture, so a comma separator is turned into a
            // dot for SQL, e.g. 12,5 becomes 12.5. No value writes NULL over the script's 0.
            queryString = queryString.Replace("SET @DecreasePercentage = 0", "SET @DecreasePercentage = " + (DecreasePercentage?.ToString().Replace(",", ".") ?? "NULL"));
            queryString = queryString.Replace("SET @DepositId = NULL", "SET @DepositId = " + (DepositId?.ToString() ?? "NULL"));
            queryString = queryString.Replace("SET @IsSheetOrder = NULL", "SET @IsSheetOrder = " + (IsSheetOrder?.ToString() ?? "NULL"));

            // Uncomments the insert line only when at least one category was checked, giving for
            // example "INSERT @ProductCategories(Id) VALUES (3), (7)".
            if (ProductCategories != string.Empty)
            {
                queryString = queryString.Replace("--INSERT @ProductCategories(Id) VALUES ()", "INSERT @ProductCategories(Id) VALUES " + ProductCategories);
            }

            return queryString;
        }

        /// <summary>
        /// Does the same swap as the paper-per-supplier view model. The first table is cloned, and
        /// only a command-table clone gets the filled script and replaces the original through
        /// SetTableLocationEx. Errors from the swap or from VerifyDatabase are rethrown to
        /// InitializeViewModel.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            var customsql = GetCommandText();
            var tbl = report.Database.Tables[0].Name;

            var prevDbCommand = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable;

            if (!(report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) is CommandTable newDbCommand)) return;

            newDbCommand.CommandText = customsql;

            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(prevDbCommand, newDbCommand);
                report.VerifyDatabase();
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
