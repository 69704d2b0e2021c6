/*
 * Builds and shows the carton production-order-row stocks Crystal report. The constructor turns
 * the chosen filters into three outputs: display labels looked up from DbContext, a VALUES list of
 * category ids, and a Crystal record selection formula. InitializeViewModel then loads the .rpt
 * template and has SetSqlQuery replace its command with SQL from GetCommandText. GetCommandText
 * fills the SQL template with the filter values. The method then applies the selection formula and
 * report parameters and hands the document to the viewer. All state lives in the public properties
 * the constructor sets, so it must run before InitializeViewModel or GetCommandText.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalDecisions.CrystalReports.Engine;
using System.IO;
using ERP.Domain.Components.Exporter;
using ERP.Core.Models;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.DynaReports.ProductionOrderRowsStocksReport
{
    public class CartonProductionOrderRowsStocksReportCrystalViewerViewModel : BaseCrystalViewerViewModel

    {
        public DateTime? AtDate { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? ProductGroupId { get; set; }
        public int? ProductId { get; set; }
        public bool IsFiscal { get; set; }
        public bool IsManagement { get; set; }
        public int? ProductionOrderRowId { get; set; }

        public bool UseSalesOrderRowPrice { get; set; }
        public GroupType GroupType { get; set; }
        public int? CustomerId { get; set; }
        public int? DepositId { get; set; }
        public int? CommercialId { get; set; }
        public int? SalesAgentId { get; set; }
        public int? DepositTypeId { get; set; }
        public decimal DecreasePercentage { get; set; }
        public string ProductGroup { get; set; }
        public string Product { get; set; }
        public string ProductCategory { get; set; }
        public string OrderType { get; set; }
        public string Customer { get; set; }
        public string DepositType { get; set; }
        public string Deposit { get; set; }
        public string GroupBy { get; set; }
        public string RecordSelectionFormula { get; set; }
        public string ProductCategories { get; set; }
        public string MultipleProductCategories { get; set; }

        public CartonProductionOrderRowsStocksReportCrystalViewerViewModel(DateTime? atDate, int? productCategoryId, int? orderTypeId, int? productGroupId, int? productId, bool isFiscal, bool isManagement, int? productionOrderRowId, bool useSalesOrderRowPrice, int? customerId, int? depositId, int? depositTypeId, decimal decreasePercentage, GroupType groupType, List<int> productCategoryIds, int? salesAgentId, int? commercialId)
        {
            // Computed first because both the OrderType label and the selection formula depend on
            // it.
            int? isSheetOrder = _getIsSheetOrderParam(orderTypeId);
            this.AtDate = atDate;
            // An id of 0 is treated like null, meaning no category filter, and it reaches the SQL
            // as NULL. ProductGroupId follows the same rule, but ProductId does not: a ProductId
            // of 0 is kept and looked up.
            this.ProductCategoryId = productCategoryId == null || productCategoryId == 0 ? null : productCategoryId;
            this.ProductGroupId = productGroupId == null || productGroupId == 0 ? null : productGroupId;
            this.ProductId = productId;
            this.IsFiscal = isFiscal;
            this.IsManagement = isManagement;
            this.ProductionOrderRowId = productionOrderRowId;
            this.UseSalesOrderRowPrice = useSalesOrderRowPrice;
            this.CustomerId = customerId;
            this.DepositId = depositId;
            this.CommercialId = commercialId;
            this.SalesAgentId = salesAgentId;
            this.DepositTypeId = depositTypeId;
            this.DecreasePercentage = decreasePercentage;
            this.GroupType = groupType;
            // FirstOrDefault yields null when the id is not found. InitializeViewModel then skips
            // that parameter because of its null check, whereas a filter that was not chosen gives
            // an empty string, which is still passed.
            this.ProductGroup = productGroupId == null || productGroupId == 0 ? string.Empty : DbContext.ProductGroups.Where(x => x.Id == productGroupId).Select(x => x.Description).FirstOrDefault();
            this.Product = productId == null ? string.Empty : DbContext.Products.Where(x => x.Id == productId).Select(x => x.ExternalCode).FirstOrDefault();
            this.ProductCategory = productCategoryId == null || productCategoryId == 0 ? string.Empty : DbContext.ProductCategories.Where(x => x.Id == productCategoryId).Select(x => x.Description).FirstOrDefault();
            // With no order type the label is empty. The sheets order id gives the sheets label,
            // and any other id gives the boxes label.
            this.OrderType = orderTypeId != null ? isSheetOrder == 1 ? Resources.ComboBoxes_OrderTypes_Items_Sheets : Resources.ComboBoxes_OrderTypes_Items_Boxes : string.Empty;
            this.Customer = customerId == null ? string.Empty : DbContext.Customers.Where(x => x.Id == customerId).Select(x => x.Name1).FirstOrDefault();
            this.DepositType = depositTypeId == null ? string.Empty : DbContext.ComboBoxItems.Where(x => x.Id == depositTypeId).Select(x => x.Name).FirstOrDefault();
            this.Deposit = depositId == null ? string.Empty : DbContext.Deposits.Where(x => x.Id == depositId).Select(x => x.Description).FirstOrDefault();


            // Any GroupType other than the three listed leaves GroupBy null, so the GroupBy report
            // parameter is not set.
            this.GroupBy = this.GroupType == ERP.Core.DynaReports.ProductionOrderRowsStocksReport.GroupType.Quality
                    ? Resources.Views_MainWindow_Menu_Items_QualityCatalogQualityRows_Text : this.GroupType == ERP.Core.DynaReports.ProductionOrderRowsStocksReport.GroupType.QualityFormat ?
                    Resources.Entities_GroupType_Properties_QualityFormat_Label : this.GroupType == ERP.Core.DynaReports.ProductionOrderRowsStocksReport.GroupType.QualityFormatScores ?
                    Resources.Entities_GroupType_Properties_QualityFormatScores_Label : null;

            List<string> productCategoryModelIds = new List<string>();
            List<string> multipleProductCategories = new List<string>();
            // The list must not be null, because Count is read here before any null check.
            if (productCategoryIds.Count > 0)
            {
                foreach (var productCategoryModelId in productCategoryIds)
                {
                    // For ids [3, 7], ProductCategories becomes "(3), (7)", which GetCommandText
                    // uses as VALUES rows. MultipleProductCategories becomes the two descriptions
                    // joined by a comma, and an unknown id adds an empty entry.
                    productCategoryModelIds.Add($"({productCategoryModelId.ToString()})");
                    multipleProductCategories.Add(DbContext.ProductCategories.Where(x => x.Id == productCategoryModelId).Select(x => x.Description).FirstOrDefault() ?? "");
                }
            }
            ProductCategories = String.Join(", ", productCategoryModelIds);
            MultipleProductCategories = String.Join(", ", multipleProductCategories);

            var list = new List<string>();

            if (isSheetOrder != null)
            {
                // The order type maps to 1 for sheets and 0 for any other type, so choosing any
                // type restricts records to one kind.
                list.Add("{Comando.IsSheetOrder} =  " + isSheetOrder);
            }

            if (productionOrderRowId != null)
            {
                list.Add("{Comando.ProductionOrderRowId} =  " + productionOrderRowId);
            }



            if (productCategoryIds != null && productCategoryIds.Any())
            {
                // The OR group is wrapped in parentheses so the AND joins below do not split it.
                // Example: sheets, row 12 and categories [3, 7] give "{Comando.IsSheetOrder} =  1
                // AND {Comando.ProductionOrderRowId} =  12 AND ({Comando.ProductCategoryId} =  3
                // OR {Comando.ProductCategoryId} =  7)".
                string condicionProductCategoryIds = string.Join(" OR ", productCategoryIds.Select(x => "{Comando.ProductCategoryId} =  " + x.ToString()));
                list.Add($"({condicionProductCategoryIds})");
            }

            // When no condition was added, the formula is an empty string, which leaves the
            // report's records unfiltered.
            this.RecordSelectionFormula = string.Join(" AND ", list);
        }



        /// <summary>
        /// Returns null when no order type is given, 1 for the sheets order id, and 0 for every
        /// other id.
        /// </summary>
        private int? _getIsSheetOrderParam(int? orderTypeId)
        {
            if (orderTypeId == null)
                return null;
            else if (orderTypeId == OrderModel.SheetsOrderId)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// The order of steps matters: the command SQL is replaced before the selection formula and
        /// parameters are applied to the document, and the viewer receives the document only after
        /// all steps succeed. Any exception is shown in a message box, and the viewer's source is
        /// then left unchanged.
        /// </summary>
        public override void InitializeViewModel()
        {
            try
            {
                ReportDocument Doc = new ReportDocument();
                Doc.Load($"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\\ProductionOrderRowsStocksReport\\CartonProductionOrderRowsStocksCrystal.rpt");

                ConfigureCrystalReports(Doc);
                SetSqlQuery(Doc);

                Doc.RecordSelectionFormula = this.RecordSelectionFormula;

                ParameterFieldDefinitions parametros = Doc.DataDefinition.ParameterFields;

                // Only parameters that the template actually defines are set. Each name is tested
                // on its own, so template parameters not listed here are still passed to
                // CheckUserPermissions.
                foreach (ParameterFieldDefinition parametro in parametros)
                {
                    if (parametro.Name.Equals("Group2bool"))
                    {
                        Doc.SetParameterValue("Group2bool", (this.GroupType == ERP.Core.DynaReports.ProductionOrderRowsStocksReport.GroupType.QualityFormat));
                    }

                    if (parametro.Name.Equals("Group3bool"))
                    {
                        Doc.SetParameterValue("Group3bool", (this.GroupType == ERP.Core.DynaReports.ProductionOrderRowsStocksReport.GroupType.QualityFormatScores));
                    }

                    if (parametro.Name.Equals("SituationAtDate"))
                    {
                        // Falls back to today's date, the same default GetCommandText uses for
                        // @AtDate, so the heading matches the data.
                        Doc.SetParameterValue("SituationAtDate", this.AtDate.HasValue ? this.AtDate.Value : DateTime.Today);
                    }

                    if (parametro.Name.Equals("ProductGroup") && this.ProductGroup != null)
                    {
                        Doc.SetParameterValue("ProductGroup", this.ProductGroup);
                    }

                    if (parametro.Name.Equals("Product") && this.Product != null)
                    {
                        Doc.SetParameterValue("Product", this.Product);
                    }

                    if (parametro.Name.Equals("ProductCategory") && this.ProductCategory != null)
                    {
                        Doc.SetParameterValue("ProductCategory", this.ProductCategory);
                    }

                    if (parametro.Name.Equals("Customer") && this.Customer != null)
                    {
                        Doc.SetParameterValue("Customer", this.Customer);
                    }

                    if (parametro.Name.Equals("DepositType") && this.DepositType != null)
                    {
                        Doc.SetParameterValue("DepositType", this.DepositType);
                    }

                    if (parametro.Name.Equals("Deposit") && this.Deposit != null)
                    {
                        Doc.SetParameterValue("Deposit", this.Deposit);
                    }

                    if (parametro.Name.Equals("GroupBy") && this.GroupBy != null)
                    {
                        Doc.SetParameterValue("GroupBy", this.GroupBy);
                    }

                    if (parametro.Name.Equals("OrderType") && this.OrderType != null)
                    {
                        Doc.SetParameterValue("OrderType", this.OrderType);
                    }

                    if (parametro.Name.Equals("IsManagement"))
                    {
                        var isManagement = this.IsManagement;
                        Doc.SetParameterValue("IsManagement", this.IsManagement);
                    }

                    // The parameter receives a text label rather than the flag itself: the
                    // sales-order-row price label when the flag is set, otherwise the average or
                    // last purchase price label.
                    if (parametro.Name.Equals("ValueType"))
                    {
                        var useSalesOrderRowPrice = this.UseSalesOrderRowPrice;
                        if (useSalesOrderRowPrice)
                        {
                            Doc.SetParameterValue("ValueType", Resources.ComboBoxes_ProductionOrderRowsStocksValueTypes_Items_SalesOrderRowPrice);
                        }
                        else
                        {
                            Doc.SetParameterValue("ValueType", Resources.ComboBoxes_ProductionOrderRowsStocksValueTypes_Items_AveragePurchasePriceOrLastPurchasePrice);
                        }
                    }

                    if (parametro.Name.Equals("MultipleProductCategories") && MultipleProductCategories != null)
                    {
                        Doc.SetParameterValue("MultipleProductCategories", this.MultipleProductCategories);
                    }

                    CheckUserPermissions(parametro, Doc);
                }

                // Assigned last, so the viewer never receives a partly configured document.
                this.CrystalReportsViewer.ViewerCore.ReportSource = Doc;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        public string GetCommandText()
        {
            // The template must contain each SET line below with exactly the default text shown.
            // Replace finds nothing otherwise, and that variable silently keeps the template's own
            // value.
            string commandText = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\ProductionOrderRowsStocksReport\\CartonProductionOrderRowsStockReport.sql");

            // The date is written as dd-MM-yyyy and read back with SQL Server convert style 105,
            // which expects that same day-month-year order.
            commandText = commandText.Replace("SET @AtDate = NULL", "SET @AtDate = CONVERT(datetime, '" + (this.AtDate != null ? this.AtDate.Value.ToString("dd-MM-yyyy") : DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)");
            commandText = commandText.Replace("SET @ProductCategoryId = NULL", "SET @ProductCategoryId = " + (this.ProductCategoryId != null ? this.ProductCategoryId.ToString() : "NULL"));
            commandText = commandText.Replace("SET @ProductGroupId = NULL", "SET @ProductGroupId = " + (this.ProductGroupId != null ? this.ProductGroupId.ToString() : "NULL"));
            commandText = commandText.Replace("SET @ProductId = NULL", "SET @ProductId = " + (this.ProductId != null ? this.ProductId.ToString() : "NULL"));
            commandText = commandText.Replace("SET @IsFiscal = 0", string.Format("SET @IsFiscal = {0}", this.IsFiscal ? 1 : 0));
            // The template defaults this flag to 1, so the replacement writes 0 or 1 explicitly;
            // UseSalesOrderRowPrice below works the same way.
            commandText = commandText.Replace("SET @IsManagement = 1", string.Format("SET @IsManagement = {0}", this.IsManagement ? 1 : 0));
            commandText = commandText.Replace("SET @ProductionOrderRowId = NULL", "SET @ProductionOrderRowId = " + (this.ProductionOrderRowId != null ? this.ProductionOrderRowId.ToString() : "NULL"));
            commandText = commandText.Replace("SET @UseSalesOrderRowPrice = 1", string.Format("SET @UseSalesOrderRowPrice = {0}", this.UseSalesOrderRowPrice ? 1 : 0));
            commandText = commandText.Replace("SET @CustomerId = NULL", "SET @CustomerId = " + (this.CustomerId != null ? this.CustomerId.ToString() : "NULL"));
            commandText = commandText.Replace("SET @DepositTypeId = NULL", "SET @DepositTypeId = " + (this.DepositTypeId != null ? this.DepositTypeId.ToString() : "NULL"));
            // The decimal's text depends on the current culture, so a comma separator is changed
            // to a dot for SQL. For example, 12,5 becomes 12.5.
            commandText = commandText.Replace("SET @DecreasePercentage = 0", "SET @DecreasePercentage = " + (this.DecreasePercentage.ToString().Replace(",", ".") ?? "0"));
            commandText = commandText.Replace("SET @DepositId = NULL", "SET @DepositId = " + (this.DepositId != null ? this.DepositId.ToString() : "NULL"));
            commandText = commandText.Replace("SET @CommercialId = NULL", "SET @CommercialId = " + (this.CommercialId != null ? this.CommercialId.ToString() : "NULL"));
            commandText = commandText.Replace("SET @SalesAgentId = NULL", "SET @SalesAgentId = " + (this.SalesAgentId != null ? this.SalesAgentId.ToString() : "NULL"));

            // The INSERT stays commented out when no categories were chosen, because "VALUES ()"
            // with no rows is not valid SQL. Otherwise it becomes, for example, "INSERT
            // @ProductCategories(Id) VALUES (3), (7)".
            if (this.ProductCategories != string.Empty)
            {
                commandText = commandText.Replace("--INSERT @ProductCategories(Id) VALUES ()", "INSERT @ProductCategories(Id) VALUES " + this.ProductCategories);
            }

            return commandText;
        }
        public void SetSqlQuery(ReportDocument report)
        {
            string commandText = GetCommandText();

            string reportTable = report.Database.Tables[0].Name;
            // The report's first table must be a command table; if it is not, the as-casts yield
            // null and setting CommandText throws. The clone carries the existing table's
            // settings, and only its command text is changed.
            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable commandTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;

            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable newTable = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;
            newTable.CommandText = commandText;

            try
            {
                // Set new location for table
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(commandTable, newTable);

                // Validate and refresh the report
                report.VerifyDatabase();
            }
            catch (Exception ex)
            {
                // Rethrown, so the failure reaches InitializeViewModel's handler and is shown
                // there.
                throw;
            }
        }
    }
}
