/*
 * Builds and shows a Crystal Reports stock report for semi-finished production order rows,
 * filtered by the values passed to the constructor. The constructor stores the filter ids and
 * flags, then looks up each chosen id in the database to get a readable label for the report
 * header. InitializeViewModel loads the .rpt template and calls SetSqlQuery, which calls
 * GetCommandText. GetCommandText reads a .sql template and writes the filter values into its SET
 * lines as literals. SetSqlQuery then points the report's command table at that text and the app's
 * connection. Last, InitializeViewModel fills the report parameters with the labels and gives the
 * report to the viewer.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;
using ERP.Core.Properties;
using ERP.Domain.Utilities;
using System.Data;
using System.IO;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.DynaReports.ProductionOrderRowsStocksReport
{
    /// <summary>
    /// Ids and flags feed the SQL text, while the string properties are display labels passed to
    /// report parameters; both are fixed in the constructor and read later by InitializeViewModel.
    /// </summary>
    public class SemiFinishedProductionOrderRowsStocksReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public DateTime? AtDate { get; set; }
        public string ProductionOrderRowFullName { get; set; }
        public int? ProductionOrderRowId { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? ProductGroupId { get; set; }
        public int? ProductId { get; set; }
        public bool IsFiscal { get; set; }
        public bool IsManagement { get; set; }
        public int? ProductionOrderId { get; set; }
        public int? CustomerId { get; set; }
        public int? DepositId { get; set; }
        public int? DepositTypeId { get; set; }
        public int? CommercialId { get; set; }
        public int? SalesAgentId { get; set; }
        /// <summary>
        /// Written into the SQL with any comma turned into a point, so a culture that prints 12,5
        /// still yields 12.5.
        /// </summary>
        public decimal DecreasePercentage { get; set; }
        public int? OrderTypeId { get; set; }
        public string ProductGroup { get; set; }
        public string Product { get; set; }
        public string ProductCategory { get; set; }
        public string OrderType { get; set; }
        public string Customer { get; set; }
        public string DepositType { get; set; }
        public string Deposit { get; set; }
        /// <summary>
        /// Parenthesised ids joined with commas, e.g. ids 3 and 7 give "(3), (7)", used as a VALUES
        /// list; an empty string leaves the category insert commented out.
        /// </summary>
        public string ProductCategories { get; set; }
        /// <summary>
        /// Category descriptions in the same order as ProductCategories, with "" where an id
        /// matches no category.
        /// </summary>
        public string MultipleProductCategories { get; set; }
        public bool UseSalesOrderRowPrice { get; set; }

        /// <summary>
        /// productCategoryIds must not be null, since its Count is read; each label is fetched with
        /// its own database query.
        /// </summary>
        public SemiFinishedProductionOrderRowsStocksReportCrystalViewerViewModel(DateTime? atDate, int? productCategoryId, int? orderTypeId, int? productGroupId, int? productId, bool isFiscal, bool isManagement, int? productionOrderRowId, bool useSalesOrderRowPrice, int? customerId, int? depositId, int? depositTypeId, decimal decreasePercentage, List<int> productCategoryIds, int? commercialId, int? salesAgentId)
        {
            // Gives 1 for the sheets order type, 0 for any other type and null when no type is
            // given; it only picks the OrderType label here.
            var isSheetOrder = _getIsSheetOrderParam(orderTypeId);
            AtDate = atDate;
            ProductCategoryId = productCategoryId;
            ProductGroupId = productGroupId;
            ProductId = productId;
            IsFiscal = isFiscal;
            IsManagement = isManagement;
            ProductionOrderRowId = productionOrderRowId;
            CustomerId = customerId;
            DepositId = depositId;
            DepositTypeId = depositTypeId;
            CommercialId = commercialId;
            SalesAgentId = salesAgentId;
            DecreasePercentage = decreasePercentage;
            // An id that matches no row gives null from FirstOrDefault, and InitializeViewModel
            // then skips setting that parameter.
            ProductGroup = productGroupId.HasValue ? DbContext.ProductGroups.Where(x => x.Id == productGroupId).Select(x => x.Description).FirstOrDefault() : string.Empty;
            // Code and description come from two separate queries; an unknown id still gives " -
            // ", since concatenating nulls yields empty strings.
            Product = productId.HasValue ? DbContext.Products.Where(x => x.Id == productId).Select(x => x.ExternalCode).FirstOrDefault() + " - " + DbContext.Products.Where(x => x.Id == productId).Select(x => x.Description1).FirstOrDefault() : string.Empty;
            ProductCategory = productCategoryId.HasValue && !productCategoryId.IsNullOrZero() ? DbContext.ProductCategories.Where(x => x.Id == productCategoryId).Select(x => x.Description).FirstOrDefault() : string.Empty;
            // Without a row id this stays 0, which the next line treats as "no production order
            // row".
            ProductionOrderId = productionOrderRowId.HasValue ? DbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).Select(x => x.ProductionOrderId).FirstOrDefault() : 0;
            // Label is the order's document number, a point, then the row number plus one padded
            // to two digits, e.g. document 1234 with RowNumber 4 gives "1234.05".
            ProductionOrderRowFullName = ProductionOrderId == 0 ? string.Empty : DbContext.Orders.Where(x => x.Id == ProductionOrderId).Select(x => x.DocumentNumber).FirstOrDefault() + "." + DbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).Select(x => x.RowNumber + 1).FirstOrDefault().ToString("00");
            // OrderTypeId is set only here, so when no type is given it stays null and
            // GetCommandText writes NULL for @IsSheetOrder.
            if (orderTypeId.HasValue)
            {
                OrderTypeId = orderTypeId;
                OrderType = (isSheetOrder == 1) ? Resources.ComboBoxes_OrderTypes_Items_Sheets : Resources.ComboBoxes_OrderTypes_Items_Boxes;
            }
            else
                OrderType = string.Empty;

            UseSalesOrderRowPrice = useSalesOrderRowPrice;
            Customer = customerId.HasValue ? DbContext.Customers.Where(x => x.Id == customerId).Select(x => x.Name1).FirstOrDefault() : string.Empty;
            DepositType = depositTypeId.HasValue ? DbContext.ComboBoxItems.Where(x => x.Id == depositTypeId).Select(x => x.Name).FirstOrDefault() : string.Empty;
            Deposit = depositId.HasValue ? DbContext.Deposits.Where(x => x.Id == depositId).Select(x => x.Description).FirstOrDefault() : string.Empty;
            List<string> productCategoryIdsList = new List<string> { };
            List<string> multipleProductCategoriesList = new List<string>();

            if (productCategoryIds.Count > 0)
            {
                foreach (var productCategoryModelId in productCategoryIds)
                {
                    // Wrapping each id in parentheses makes it one row of a multi-row INSERT
                    // VALUES list.
                    productCategoryIdsList.Add("(" + productCategoryModelId.ToString() + ")");
                    // Falls back to "" so the label list keeps one entry per id.
                    multipleProductCategoriesList.Add(DbContext.ProductCategories.Where(x => x.Id == productCategoryModelId).Select(x => x.Description).FirstOrDefault() ?? "");

                }
            }

            ProductCategories = string.Join(", ", productCategoryIdsList);
            MultipleProductCategories = string.Join(", ", multipleProductCategoriesList);
        }

        private int? _getIsSheetOrderParam(int? orderTypeId)
        {
            if (orderTypeId == null) return null;
            if (orderTypeId == OrderModel.SheetsOrderId)
                return 1;
            return 0;
        }

        /// <summary>
        /// Any exception from loading, relocating or verifying ends with a message box, and the
        /// viewer then receives no report.
        /// </summary>
        public override void InitializeViewModel()
        {
            try
            {
                var report = new ReportDocument();
                report.Load(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\ProductionOrderRowsStocksReport"
                                                                              + "\\SemiFinishedProductionOrderRowsStocksCrystal.rpt");

                ConfigureCrystalReports(report);
                // The query is replaced before parameters are set, so the values below apply to
                // the report as rebuilt on the new command text.
                SetSqlQuery(report);
                var parameters = report.DataDefinition.ParameterFields;
                // Only parameters the template defines are set, so a template without one of them
                // does not fail; null labels leave their parameter unset.
                foreach (ParameterFieldDefinition parameter in parameters)
                {
                    if (parameter.Name.Equals("SituationAtDate")) report.SetParameterValue("SituationAtDate", AtDate.HasValue ? AtDate.Value : DateTime.Today);
                    if (parameter.Name.Equals("ProductGroup") && ProductGroup != null) report.SetParameterValue("ProductGroup", ProductGroup);
                    if (parameter.Name.Equals("Product") && Product != null) report.SetParameterValue("Product", Product);
                    if (parameter.Name.Equals("ProductCategory") && ProductCategory != null) report.SetParameterValue("ProductCategory", ProductCategory);
                    if (parameter.Name.Equals("Customer") && Customer != null) report.SetParameterValue("Customer", Customer);
                    if (parameter.Name.Equals("ProductionOrderRow") && ProductionOrderRowFullName != null) report.SetParameterValue("ProductionOrderRow", ProductionOrderRowFullName);
                    if (parameter.Name.Equals("DepositType") && DepositType != null) report.SetParameterValue("DepositType", DepositType);
                    if (parameter.Name.Equals("Deposit") && Deposit != null) report.SetParameterValue("Deposit", Deposit);
                    if (parameter.Name.Equals("OrderType") && OrderType != null) report.SetParameterValue("OrderType", OrderType);
                    if (parameter.Name.Equals("IsManagement"))
                    {
                        var isManagementValue = IsManagement;
                        report.SetParameterValue("IsManagement", IsManagement);
                    }

                    if (parameter.Name.Equals("MultipleProductCategories") && MultipleProductCategories != null)
                        report.SetParameterValue("MultipleProductCategories", MultipleProductCategories);

                    // Called for every template parameter, after this pass's values are applied.
                    CheckUserPermissions(parameter, report);
                }

                // Reached only when every step above succeeded.
                CrystalReportsViewer.ViewerCore.ReportSource = report;
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message);
            }
        }
        public string GetCommandText()
        {

            var commandText = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\ProductionOrderRowsStocksReport" +
                                               "\\SemiFinishedProductionOrderRowsStockReport.sql");

            // The date is printed as dd-MM-yyyy and read back with SQL Server style 105, which is
            // the same day-month-year order, e.g. day 5 of month 3 becomes '05-03-yyyy'.
            commandText = commandText.Replace("SET @AtDate = NULL", "SET @AtDate = CONVERT(datetime, '" + (AtDate.HasValue ? AtDate.Value.ToString("dd-MM-yyyy") : DateTime.Today.ToString("dd-MM-yyyy"))
                                                                                                                    + "', 105)");

            commandText = commandText.Replace("SET @ProductCategoryId = NULL",
                "SET @ProductCategoryId = " + (ProductCategoryId.HasValue ? ProductCategoryId.ToString() : "NULL"));

            commandText = commandText.Replace("SET @ProductGroupId = NULL",
                "SET @ProductGroupId = " + (ProductGroupId.HasValue ? ProductGroupId.ToString() : "NULL"));

            commandText = commandText.Replace("SET @ProductId = NULL",
                "SET @ProductId = " + (ProductId.HasValue ? ProductId.ToString() : "NULL"));

            // Booleans become 1 or 0; the searched default differs per flag, 0 for IsFiscal and 1
            // for IsManagement and UseSalesOrderRowPrice.
            commandText = commandText.Replace("SET @IsFiscal = 0",
                $"SET @IsFiscal = {(IsFiscal ? 1 : 0)}");

            commandText = commandText.Replace("SET @IsManagement = 1",
                $"SET @IsManagement = {(IsManagement ? 1 : 0)}");

            commandText = commandText.Replace("SET @ProductionOrderRowId = NULL",
                "SET @ProductionOrderRowId = " + (ProductionOrderRowId.HasValue ? ProductionOrderRowId.ToString() : "NULL"));

            commandText = commandText.Replace("SET @CustomerId = NULL",
                "SET @CustomerId = " + (CustomerId.HasValue ? CustomerId.ToString() : "NULL"));

            commandText = commandText.Replace("SET @UseSalesOrderRowPrice = 1",
                $"SET @UseSalesOrderRowPrice = {(UseSalesOrderRowPrice ? 1 : 0)}");

            // decimal.ToString follows the current culture, so the comma swap keeps the literal
            // valid SQL.
            commandText = commandText.Replace("SET @DecreasePercentage = 0", "SET @DecreasePercentage = " + (DecreasePercentage.ToString().Replace(",", ".") ?? "0"));

            commandText = commandText.Replace("SET @DepositTypeId = NULL",
                "SET @DepositTypeId = " + (DepositTypeId.HasValue ? DepositTypeId.ToString() : "NULL"));

            commandText = commandText.Replace("SET @DepositId = NULL",
                "SET @DepositId = " + (DepositId.HasValue ? DepositId.ToString() : "NULL"));

            // The same helper as in the constructor, applied to OrderTypeId, which is null when no
            // order type was chosen.
            commandText = commandText.Replace("SET @IsSheetOrder = NULL", 
                "SET @IsSheetOrder = " + (_getIsSheetOrderParam(OrderTypeId) != null ? _getIsSheetOrderParam(OrderTypeId).ToString() : "NULL"));

            commandText = commandText.Replace("SET @CommercialId = NULL", 
                $"SET @CommercialId = {(CommercialId.HasValue ? CommercialId.ToString() : "NULL")}");

            commandText = commandText.Replace("SET @SalesAgentId = NULL", 
                $"SET @SalesAgentId = {(SalesAgentId.HasValue ? SalesAgentId.ToString() : "NULL")}");

            // Uncomments the insert only when categories were chosen, e.g. giving "INSERT
            // @ProductCategories(Id) VALUES (3), (7)".
            if (ProductCategories != string.Empty)
                commandText = commandText.Replace("--INSERT @ProductCategories(Id) VALUES ()",
                    "INSERT @ProductCategories(Id) VALUES " + ProductCategories);

            return commandText;
        }

        /// <summary>
        /// Expects the template's first table to be a command table; otherwise the as-casts give
        /// null and setting CommandText throws.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            string commandText = this.GetCommandText();
            string databaseTable = report.Database.Tables[0].Name;
            PropertyBag propertyBag1 = new PropertyBag();
            PropertyBag propertyBag2 = new PropertyBag();
            PropertyBag propertyBag3 = new PropertyBag();
            propertyBag1.Add("Database DLL", "crdb_adoplus.dll");
            propertyBag1.Add("QE_DatabaseType", "OLE DB (ADO)");
            // propertyBag4 is the same object as propertyBag3, so the OLE DB entry lands in the
            // bag stored as PrivateData1.
            PropertyBag propertyBag4 = propertyBag3;
            PropertyBag propertyBag5 = new PropertyBag();
            // The connection string goes through SqlConnectionStringBuilder and is prefixed with
            // the OLE DB provider the ADO driver needs.
            propertyBag5.Add("Connection String", "Provider=SQLOLEDB.1;" + new SqlConnectionStringBuilder(DatabaseConnectionString).ConnectionString);
            propertyBag4.Add("OLE DB", propertyBag5);
            propertyBag1.Add("PrivateData1", propertyBag3);
            propertyBag2.Add("Database DLL", "crdb_adoplus.dll");
            propertyBag2.Add("QE_DatabaseType", "OLE DB (ADO)");
            // Like propertyBag4, this aliases propertyBag3, so propertyBag2's PrivateData1 is that
            // same bag.
            PropertyBag propertyBag6 = propertyBag3;
            PropertyBag propertyBag7 = new PropertyBag();
            propertyBag7.Add("Connection String", "Provider=SQLOLEDB.1;" + new SqlConnectionStringBuilder(DatabaseConnectionString).ConnectionString);
            propertyBag6.Add("OLE DB", propertyBag7);
            propertyBag2.Add("PrivateData1", propertyBag3);
            // table1 is the template's current table; table2 is a deep clone that takes the new
            // command text and attributes, and SetTableLocationEx swaps the first for the second.
            CommandTable table1 = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable;
            CommandTable table2 = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CommandTable;
            table2.CommandText = commandText;
            table2.Attributes = propertyBag2;
            // The old table also gets the new attributes before the swap.
            table1.Attributes = propertyBag1;
            try
            {
                // Any error from relocating or verifying is passed on to the caller, so the
                // report is not shown with its template query and connection.
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(table1, table2);
                report.VerifyDatabase();
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace; InitializeViewModel's catch then
                // shows the message.
                throw;
            }
        }
    }
}
