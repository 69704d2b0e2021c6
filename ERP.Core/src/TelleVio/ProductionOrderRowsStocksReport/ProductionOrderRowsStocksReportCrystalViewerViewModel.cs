/*
 * Builds a Crystal Reports stock report for production order rows from a set of filter values. The
 * constructor stores the filter ids and flags, looks up display texts for them through DbContext,
 * and turns the checked product categories into two comma-joined strings. InitializeViewModel
 * loads the template and calls SetSqlQuery, which gets SQL text from GetCommandText and puts it
 * into the report's first command table. InitializeViewModel then fills the report parameters from
 * the stored texts. GetCommandText reads only state set by the constructor, so the object is
 * complete before the report is built.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.TelleVio.ProductionOrderRowsStocksReport
{
    public class ProductionOrderRowsStocksReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public DateTime? AtDate { get; set; }

        public int? DaysInStock { get; set; }

        public int? IsSheetOrder { get; set; }

        public int? ProductCategoryId { get; set; }

        public int? ProductGroupId { get; set; }

        public int? ProductId { get; set; }

        public int? ProductLineId { get; set; }

        public bool IsFiscal { get; set; }

        public bool IsManagement { get; set; }

        public int? ProductionOrderRowId { get; set; }

        public int? ProductionOrderId { get; set; }

        public bool UseSalesOrderRowPrice { get; set; }

        public string ProductionOrderRowFullName { get; set; }

        public int? CustomerId { get; set; }

        public int? DepositId { get; set; }

        public int? FefcoBoxId { get; set; }

        public int? SalesAgentId { get; set; }

        public int? CommercialId { get; set; }

        public int? DepositTypeId { get; set; }

        public decimal? DecreasePercentage { get; set; }

        public string ProductGroup { get; set; }

        public string Product { get; set; }

        public string ProductCategory { get; set; }

        public string OrderType { get; set; }

        public string Customer { get; set; }

        public string DepositType { get; set; }

        public string Deposit { get; set; }

        public string RecordSelectionFormula { get; set; }

        public string TemplatePath { get; set; }

        /// <summary>
        /// Holds the ids of checked categories, each in parentheses and joined by ", ", so checked
        /// ids 3 and 7 give "(3), (7)", a row list for a VALUES clause; holds an empty string when
        /// none is checked.
        /// </summary>
        public string ProductCategories { get; set; }

        /// <summary>
        /// Holds the descriptions of the checked categories in the same order as ProductCategories,
        /// with an empty entry for a category whose description is null.
        /// </summary>
        public string MultipleProductCategories { get; set; }

        /// <summary>
        /// productCategoryModels must not be null, because Any is called on it; the other nullable
        /// filters may be null, which means that filter is not applied.
        /// </summary>
        public ProductionOrderRowsStocksReportCrystalViewerViewModel(
 string templatePath,
 DateTime? atDate,
 int? daysInStock,
 int? productCateogryId,
 int? orderTypeId,
 int? productGroupId,
 int? productId,
 bool isFiscal,
 bool isManagement,
 int? productionOrderRowId,
 bool useSalesOrderRowPrice,
 int? customerId,
 int? depositId,
 int? depositTypeId,
 ObservableCollection<ProductCategoryModel> productCategoryModels,
 decimal? decreasePercentage,
 int? fefcoBoxId,
 int? salesAgentId,
 int? commercialId,
 int? productLineId)
        {
            // IsSheetOrder is set before OrderType is chosen further down, because that choice
            // reads it.
            IsSheetOrder = _getIsSheetOrderParam(orderTypeId);
            TemplatePath = templatePath;
            AtDate = atDate;
            DaysInStock = daysInStock;
            ProductCategoryId = productCateogryId;
            ProductGroupId = productGroupId;
            ProductId = productId;
            IsFiscal = isFiscal;
            IsManagement = isManagement;
            ProductionOrderRowId = productionOrderRowId;
            UseSalesOrderRowPrice = useSalesOrderRowPrice;
            CustomerId = customerId;
            DepositId = depositId;
            DepositTypeId = depositTypeId;
            DecreasePercentage = decreasePercentage;

            // Each lookup gives an empty string when no id is passed and null when the id matches
            // no row; InitializeViewModel does not set report parameters whose value is null.
            ProductGroup = productGroupId.HasValue ? DbContext.ProductGroups.Where(x => x.Id == productGroupId).Select(x => x.Description).FirstOrDefault() : string.Empty;
            Product = productId.HasValue ? DbContext.Products.Where(x => x.Id == productId).Select(x => x.ExternalCode).FirstOrDefault() : string.Empty;
            ProductCategory = productCateogryId.HasValue ? DbContext.ProductCategories.Where(x => x.Id == productCateogryId).Select(x => x.Description).FirstOrDefault() : string.Empty;
            // FirstOrDefault on an int projection gives 0, so 0 covers both "no row id given" and
            // "row id not found".
            ProductionOrderId = productionOrderRowId.HasValue ? DbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).Select(x => x.ProductionOrderId).FirstOrDefault() : 0;
            if (ProductionOrderId == 0)
            {
                ProductionOrderRowFullName = string.Empty;
            }
            else
            {
                // The suffix is RowNumber plus one, padded to at least two digits: RowNumber 4
                // gives ".05", and RowNumber 99 gives ".100".
                var productionOrderRowLastId = DbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).Select(x => x.RowNumber + 1).FirstOrDefault();
                ProductionOrderRowFullName = DbContext.Orders.Where(x => x.Id == ProductionOrderId).Select(x => x.DocumentNumber).FirstOrDefault() + "." + productionOrderRowLastId.ToString("00");
            }

            if (orderTypeId != null)
            {
                // The label is set only when an order type was given; 1 picks the sheets text and
                // 0 picks the boxes text.
                OrderType = IsSheetOrder == 1 ? Resources.ComboBoxes_OrderTypes_Items_Sheets : Resources.ComboBoxes_OrderTypes_Items_Boxes;
            }
            else
            {
                OrderType = string.Empty;
            }
            Customer = customerId.HasValue ? DbContext.Customers.Where(x => x.Id == customerId).Select(x => x.Name1).FirstOrDefault() : string.Empty;

            DepositType = depositTypeId.HasValue ? DbContext.ComboBoxItems.Where(x => x.Id == depositTypeId).Select(x => x.Name).FirstOrDefault() : string.Empty;
            Deposit = depositId.HasValue ? DbContext.Deposits.Where(x => x.Id == depositId).Select(x => x.Description).FirstOrDefault() : string.Empty;

            List<string> productCategoriesEntityIds = new List<string>();
            List<string> productCategoriesDescriptions = new List<string>();

            if (productCategoryModels.Any(x => x.IsChecked))
            {
                var productCategoryModelsIds = productCategoryModels.Where(x => x.IsChecked).Select(x => x.Entity.Id);

                foreach (int productCategoryModelId in productCategoryModelsIds)
                {
                    productCategoriesEntityIds.Add("(" + productCategoryModelId + ")");
                    // Runs one query for each checked category, so the order of the descriptions
                    // matches the order of the ids.
                    productCategoriesDescriptions.Add(DbContext.ProductCategories.Where(x => x.Id == productCategoryModelId).Select(x => x.Description).FirstOrDefault() ?? "");
                }
            }

            ProductCategories = string.Join(", ", productCategoriesEntityIds);
            MultipleProductCategories = string.Join(", ", productCategoriesDescriptions);

            FefcoBoxId = fefcoBoxId;

            SalesAgentId = salesAgentId;
            CommercialId = commercialId;

            ProductLineId = productLineId;
        }

        /// <summary>
        /// Maps an order type id to the three-state flag used in the SQL: null stays null, the
        /// sheets id gives 1, and any other id gives 0.
        /// </summary>
        private int? _getIsSheetOrderParam(int? orderTypeId)
        {
            if (orderTypeId == null)
            {
                return null;
            }
            else
            {
                if (orderTypeId == OrderModel.SheetsOrderId)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }

        public override void InitializeViewModel()
        {
            // Any failure while loading or filling the report is shown to the user, and the viewer
            // is then left without a new report source.
            try
            {
                var report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                report.Load(TemplatePath);

                // Runs on the loaded document before its command table is replaced.
                ConfigureCrystalReports(report);

                // Puts the filtered SQL into the report; an exception thrown here is caught below,
                // and no report source is assigned.
                SetSqlQuery(report);
                report.RecordSelectionFormula = RecordSelectionFormula;

                CrystalDecisions.CrystalReports.Engine.ParameterFieldDefinitions parameterFields = report.DataDefinition.ParameterFields;

                // Only parameters that the template defines are set. Text parameters are skipped
                // when null, so a lookup that found no row leaves its parameter unset, while an
                // empty string is still passed.
                foreach (CrystalDecisions.CrystalReports.Engine.ParameterFieldDefinition parameterField in parameterFields)
                {
                    if (parameterField.Name.Equals("SituationAtDate"))
                    {
                        // Falls back to today when no date was given, the same default
                        // GetCommandText uses for @AtDate.
                        report.SetParameterValue("SituationAtDate", AtDate.HasValue ? AtDate.Value : DateTime.Today);
                    }
                    if (parameterField.Name.Equals("ProductGroup") && ProductGroup != null)
                    {
                        report.SetParameterValue("ProductGroup", ProductGroup);
                    }
                    if (parameterField.Name.Equals("Product") && Product != null)
                    {
                        report.SetParameterValue("Product", Product);
                    }
                    if (parameterField.Name.Equals("ProductCategory") && ProductCategory != null)
                    {
                        report.SetParameterValue("ProductCategory", ProductCategory);
                    }
                    if (parameterField.Name.Equals("Customer") && Customer != null)
                    {
                        report.SetParameterValue("Customer", Customer);
                    }
                    if (parameterField.Name.Equals("ProductionOrderRow") && ProductionOrderRowFullName != null)
                    {
                        report.SetParameterValue("ProductionOrderRow", ProductionOrderRowFullName);
                    }
                    if (parameterField.Name.Equals("DepositType") && DepositType != null)
                    {
                        report.SetParameterValue("DepositType", DepositType);
                    }
                    if (parameterField.Name.Equals("Deposit") && Deposit != null)
                    {
                        report.SetParameterValue("Deposit", Deposit);
                    }
                    if (parameterField.Name.Equals("OrderType") && OrderType != null)
                    {
                        report.SetParameterValue("OrderType", OrderType);
                    }
                    if (parameterField.Name.Equals("IsManagement"))
                    {
                        report.SetParameterValue("IsManagement", IsManagement);
                    }
                    // The label shows which price basis was chosen; GetCommandText passes the same
                    // flag to @UseSalesOrderRowPrice.
                    if (parameterField.Name.Equals("ValueType"))
                    {
                        if (UseSalesOrderRowPrice)
                        {
                            report.SetParameterValue("ValueType", Resources.ComboBoxes_ProductionOrderRowsStocksValueTypes_Items_SalesOrderRowPrice);
                        }
                        else
                        {
                            report.SetParameterValue("ValueType", Resources.ComboBoxes_ProductionOrderRowsStocksValueTypes_Items_AveragePurchasePriceOrLastPurchasePrice);
                        }
                    }
                    if (parameterField.Name.Equals("MultipleProductCategories") && MultipleProductCategories != null)
                    {
                        report.SetParameterValue("MultipleProductCategories", MultipleProductCategories);
                    }
                    // Passed as text; an empty string stands for "no days filter".
                    if (parameterField.Name.Equals("DaysInStock"))
                    {
                        if (DaysInStock != null)
                        {
                            report.SetParameterValue("DaysInStock", DaysInStock.ToString());
                        }
                        else
                        {
                            report.SetParameterValue("DaysInStock", string.Empty);
                        }
                    }

                    // Called for every parameter, including ones not named above, after the known
                    // names have been handled.
                    CheckUserPermissions(parameterField, report);
                }

                // Reached only if every step above succeeded, so a failure leaves the viewer's
                // current source as it was.
                CrystalReportsViewer.ViewerCore.ReportSource = report;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Reads a SQL file chosen by the template path and rewrites its placeholder SET lines with
        /// the current filter values. Each Replace works only when the placeholder text appears in
        /// the file exactly as written here; otherwise that line is left unchanged.
        /// </summary>
        public string GetCommandText()
        {
            string sqlFile;
            // Checks run in order and the first match wins, so a path containing both names uses
            // the value SQL file.
            if (TemplatePath.Contains("ValueProductionOrderRowsStocksCrystal"))
            {
                sqlFile = "ValueProductTransactionRowReport.sql";
            }
            else if (TemplatePath.Contains("ProductionOrderRowsStocksWithSsccDetail"))
            {
                sqlFile = "ProductionOrderRowsStocksWithSsccDetail.sql";
            }
            else
            {
                sqlFile = "ProductionOrderRowsStockReport.sql";
            }

            // The file is read from the ProductionOrderRowsStocksReport subfolder of the client
            // Crystal templates path, joined with backslashes.
            string codeSql = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\ProductionOrderRowsStocksReport\\" + sqlFile);

            // SQL style 105 reads dd-mm-yyyy. A given date is written as "dd-MM-yyyy"; the today
            // fallback uses "dd/MM/yyyy", where "/" is replaced by the current culture's date
            // separator.
            codeSql = codeSql.Replace("SET @AtDate = NULL", "SET @AtDate = CONVERT(datetime, '" + (AtDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            // A null filter is written as the SQL literal NULL, and an int is written as its plain
            // digits.
            codeSql = codeSql.Replace("SET @DaysInStock = NULL", "SET @DaysInStock = " + (DaysInStock?.ToString() ?? "NULL"));
            codeSql = codeSql.Replace("SET @ProductCategoryId = NULL", "SET @ProductCategoryId = " + (ProductCategoryId?.ToString() ?? "NULL"));
            codeSql = codeSql.Replace("SET @ProductGroupId = NULL", "SET @ProductGroupId = " + (ProductGroupId?.ToString() ?? "NULL"));
            codeSql = codeSql.Replace("SET @ProductId = NULL", "SET @ProductId = " + (ProductId?.ToString() ?? "NULL"));
            // Boolean flags become 1 or 0. The placeholders expect the file's defaults as written:
            // IsFiscal 0, IsManagement 1, UseSalesOrderRowPrice 1.
            codeSql = codeSql.Replace("SET @IsFiscal = 0", string.Format("SET @IsFiscal = {0}", IsFiscal ? 1 : 0));
            codeSql = codeSql.Replace("SET @IsManagement = 1", string.Format("SET @IsManagement = {0}", IsManagement ? 1 : 0));
            codeSql = codeSql.Replace("SET @ProductionOrderRowId = NULL", "SET @ProductionOrderRowId = " + (ProductionOrderRowId?.ToString() ?? "NULL"));
            codeSql = codeSql.Replace("SET @UseSalesOrderRowPrice = 1", string.Format("SET @UseSalesOrderRowPrice = {0}", UseSalesOrderRowPrice ? 1 : 0));
            codeSql = codeSql.Replace("SET @CustomerId = NULL", "SET @CustomerId = " + (CustomerId?.ToString() ?? "NULL"));
            codeSql = codeSql.Replace("SET @DepositTypeId = NULL", "SET @DepositTypeId = " + (DepositTypeId?.ToString() ?? "NULL"));
            // The decimal is formatted with the current culture and its comma is turned into a
            // dot, so 12,5 becomes 12.5; null gives NULL, although the placeholder default is 0.
            codeSql = codeSql.Replace("SET @DecreasePercentage = 0", "SET @DecreasePercentage = " + (DecreasePercentage?.ToString()?.Replace(",", ".") ?? "NULL"));
            codeSql = codeSql.Replace("SET @DepositId = NULL", "SET @DepositId = " + (DepositId?.ToString() ?? "NULL"));
            codeSql = codeSql.Replace("SET @IsSheetOrder = NULL", "SET @IsSheetOrder = " + (IsSheetOrder?.ToString() ?? "NULL"));
            codeSql = codeSql.Replace("SET @FefcoBoxId = NULL", "SET @FefcoBoxId = " + (FefcoBoxId?.ToString() ?? "NULL"));
            codeSql = codeSql.Replace("SET @SalesAgentId = NULL", "SET @SalesAgentId = " + (SalesAgentId?.ToString() ?? "NULL"));
            codeSql = codeSql.Replace("SET @CommercialId = NULL", "SET @CommercialId = " + (CommercialId?.ToString() ?? "NULL"));
            codeSql = codeSql.Replace("SET @ProductLineId = NULL", "SET @ProductLineId = " + (ProductLineId?.ToString() ?? "NULL"));

            // When categories are checked, the commented INSERT line is made active with the row
            // list, for example "INSERT @ProductCategories(Id) VALUES (3), (7)"; with none
            // checked, it stays a comment.
            if (ProductCategories != string.Empty)
            {
                codeSql = codeSql.Replace("--INSERT @ProductCategories(Id) VALUES ()", "INSERT @ProductCategories(Id) VALUES " + ProductCategories);
            }

            return codeSql;
        }

        /// <summary>
        /// Swaps the first database table of the report for a copy whose command text is the
        /// filtered SQL, then verifies the database against it.
        /// </summary>
        public void SetSqlQuery(CrystalDecisions.CrystalReports.Engine.ReportDocument report)
        {
            var codeSql = GetCommandText();
            var tableName = report.Database.Tables[0].Name;

            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable commandTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;
            // A deep clone of the same first table carries the new command text, so the original
            // object can still be named as the table being replaced.
            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable CT = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;

            CT.CommandText = codeSql;

            // A failed table swap or verify is passed on to the caller.
            try
            {
                // Replaces the original command table with the clone, and VerifyDatabase then
                // checks the report against the new command.
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(commandTable, CT);
                report.VerifyDatabase();
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
