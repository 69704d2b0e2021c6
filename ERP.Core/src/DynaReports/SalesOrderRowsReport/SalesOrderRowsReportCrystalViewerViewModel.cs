/*
 * Builds a Crystal Reports listing of sales order rows from a set of optional filter values, and
 * either shows it in the viewer or exports it to a PDF file. The constructor takes one of two
 * paths. For the two builds checked through CustomizedCode, it only stores the raw ids and dates.
 * For every other build, it resolves the ids into display names and assembles a Crystal record
 * selection formula. InitializeExportViewModel (reached from InitializeViewModel for on-screen
 * use) loads the template, applies the formula, and for the customized builds calls SetSqlQuery.
 * SetSqlQuery asks GetCommandText for a SQL script with the stored values written into its
 * placeholder lines and puts that script into the report's command table. The report parameters
 * are then filled from the display strings before the report goes to the viewer or to disk.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using CrystalDecisions.CrystalReports.Engine;
using DocumentFormat.OpenXml;
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.String;
using LinqKit;
using SAPBusinessObjects.WPF.Viewer;
using Customer = ERP.Database.Customer;

namespace ERP.Core.DynaReports.SalesOrderRowsReport
{
    /// <summary>
    /// The sales order rows report crystal viewer view model.
    /// </summary>
    public class SalesOrderRowsReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        /// <summary>
        /// Gets or sets the record selection formula.
        /// </summary>
        public string RecordSelectionFormula { get; set; }

        /// <summary>
        /// Display name of the chosen order filter, resolved in the constructor on the standard
        /// path and passed to the report's OrdersFilterId parameter; it stays null on the
        /// customized early-return path.
        /// </summary>
        public string OrdersFilter { get; set; }

        /// <summary>
        /// Gets or sets the tool.
        /// </summary>
        public string Tool { get; set; }

        /// <summary>
        /// Gets or sets the customer.
        /// </summary>
        public string Customer { get; set; }

        /// <summary>
        /// Gets or sets the customer to exclude.
        /// </summary>
        public string CustomerToExclude { get; set; }

        /// <summary>
        /// Gets or sets the sales agent.
        /// </summary>
        public string SalesAgent { get; set; }

        /// <summary>
        /// Gets or sets the commercial.
        /// </summary>
        public string Commercial { get; set; }

        /// <summary>
        /// Gets or sets the Commercial2.
        /// </summary>
        public string Commercial2 { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        public string StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// Gets or sets the product.
        /// </summary>
        public string Product { get; set; }

        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// Gets or sets the template path.
        /// </summary>
        public string TemplatePath { get; set; }

        /// <summary>
        /// Gets or sets the order type id.
        /// </summary>
        public int? OrderTypeId { get; set; }

        /// <summary>
        /// Gets or sets the order type filter.
        /// </summary>
        public int? OrdersFilterId { get; set; }

        /// <summary>
        /// Gets or sets the tool identifier.
        /// </summary>
        public int? ToolId { get; set; }

        /// <summary>
        /// Gets or sets the customer identifier.
        /// </summary>
        public int? CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the customer to exclude identifier.
        /// </summary>
        public int? CustomerToExcludeId { get; set; }

        /// <summary>
        /// Gets or sets the sales agent identifier.
        /// </summary>
        public int? SalesAgentId { get; set; }

        /// <summary>
        /// Gets or sets the commercial identifier.
        /// </summary>
        public int? CommercialId { get; set; }

        /// <summary>
        /// Gets or sets the Commercial2 identifier.
        /// </summary>
        public int? Commercial2Id { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        public DateTime? StartDateTime { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        public DateTime? EndDateTime { get; set; }

        /// <summary>
        /// Gets or sets the shipping start date.
        /// </summary>
        public DateTime? ShippingStartDate { get; set; }

        /// <summary>
        /// Gets or sets the shipping end date.
        /// </summary>
        public DateTime? ShippingEndDate { get; set; }

        /// <summary>
        /// Gets or sets the product id.
        /// </summary>
        public int? ProductId { get; set; }

        /// <summary>
        /// Gets or sets the product category id.
        /// </summary>
        public int? ProductCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the document number.
        /// </summary>
        public string DocumentNumber { get; set; }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        public int? UserId { get; set; }

        /// <summary>
        /// Gets or sets the cost id.
        /// </summary>
        public int? CostId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether hide orders without bom.
        /// </summary>
        public bool HideOrdersWithoutBom { get; set; }

        /// <summary>
        /// Gets or sets the destination models.
        /// </summary>
        public ObservableCollection<object> DestinationModels { get; set; }

        /// <summary>
        /// Gets or sets the business unit ids.
        /// </summary>
        public List<int> BusinessUnitIds { get; set; }

        /// <summary>
        /// Gets or sets the group type.
        /// </summary>
        public GroupType GroupType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SalesOrderRowsReportCrystalViewerViewModel"/> class.
        /// </summary>
        /// <param name="templatePath">
        /// The template path.
        /// </param>
        /// <param name="documentNumber">
        /// The document Number.
        /// </param>
        /// <param name="productId">
        /// The product Id.
        /// </param>
        /// <param name="orderTypeId">
        /// The order Type Id.
        /// </param>
        /// <param name="userId">
        /// The user Id.
        /// </param>
        /// <param name="customerId">
        /// The customer id.
        /// </param>
        /// <param name="costId">
        /// The cost id.
        /// </param>
        /// <param name="customerToExcludeId">
        /// The customer To Exclude Id.
        /// </param>
        /// <param name="salesAgentId">
        /// The sales Agent Id.
        /// </param>
        /// <param name="commercialId">
        /// The commercial id.
        /// </param>
        /// <param name="commercial2Id">
        /// The Commercial2 id.
        /// </param>
        /// <param name="startDate">
        /// The start date.
        /// </param>
        /// <param name="endDate">
        /// The end date.
        /// </param>
        /// <param name="shippingStartDate">
        /// The shipping start date.
        /// </param>
        /// <param name="shippingEndDate">
        /// The shipping end date.
        /// </param>
        /// <param name="toolId">
        /// The tool id.
        /// </param>
        /// <param name="ordersFilterId">
        /// The orders Filter id.
        /// </param>
        /// <param name="hideOrdersWithoutBom">
        /// The hide orders without bom.
        /// </param>
        /// <param name="businessUnitIds">
        /// The business Unit Ids.
        /// </param>
        /// <param name="groupType">
        /// The group type.
        /// </param>
        /// <param name="productCategoryId">
        /// The product category id.
        /// </param>
        /// <param name="destinationModels">
        /// The destination models.
        /// </param>
        public SalesOrderRowsReportCrystalViewerViewModel(
            string templatePath,
            string documentNumber,
            int? productId,
            int? orderTypeId,
            int? userId,
            int? customerId,
            int? costId,
            int? customerToExcludeId,
            int? salesAgentId,
            int? commercialId,
            int? commercial2Id,
            DateTime? startDate,
            DateTime? endDate,
            DateTime? shippingStartDate,
            DateTime? shippingEndDate,
            int? toolId,
            int? ordersFilterId,
            bool hideOrdersWithoutBom,
            GroupType groupType,
            ObservableCollection<object> destinationModels,
            List<int> businessUnitIds = null,
            int? productCategoryId = null)
        {
            // Template path and grouping are stored on both constructor paths because
            // InitializeExportViewModel always loads the template from TemplatePath and sets the
            // GroupBy parameters from GroupType, whichever build is running.
            this.TemplatePath = templatePath;
            this.GroupType = groupType;
            // On the two customized builds the constructor keeps the raw filter values for
            // GetCommandText and returns early. RecordSelectionFormula and the display strings
            // (Tool, Customer, User and the rest) are never assigned here, so they remain null and
            // the parameter loop in InitializeExportViewModel skips them because of its null
            // checks.
            if (CustomizedCode.IsZALVIFEN() || CustomizedCode.IsLandebex())
            {
                this.OrderTypeId = orderTypeId;
                this.ProductId = productId;
                this.ProductCategoryId = productCategoryId;
                this.UserId = userId;
                this.CustomerId = customerId;
                this.CostId = costId;
                this.CustomerToExcludeId = customerToExcludeId;
                this.SalesAgentId = salesAgentId;
                this.CommercialId = commercialId;
                this.Commercial2Id = commercial2Id;
                this.ToolId = toolId;
                this.StartDateTime = startDate;
                this.EndDateTime = endDate;
                this.ShippingStartDate = shippingStartDate;
                this.ShippingEndDate = shippingEndDate;
                this.EndDateTime = endDate;
                // DocumentNumber is stored as given, so it can be null on this path, unlike the
                // standard path which turns null into an empty string; GetCommandText only
                // rewrites its placeholder when it is not null.
                this.DocumentNumber = documentNumber;
                this.OrdersFilterId = ordersFilterId;
                this.HideOrdersWithoutBom = hideOrdersWithoutBom;
                // The destination collection and business unit list are stored by reference and
                // read again in GetCommandText, so any change the caller makes to them before the
                // report is loaded ends up in the SQL script.
                this.DestinationModels = destinationModels;
                this.BusinessUnitIds = businessUnitIds;
                return;
            }

            // Null when no order type is chosen, 1 for the sheets order type and 0 for any other
            // type; a null result means no IsSheetOrder condition is added below.
            var isSheetOrderParam = this._getIsSheetOrderParam(orderTypeId);
            using (var comboBoxItemModel = new ComboBoxItemModel())
            {
                // The filter id is turned into its display name through a ComboBoxItemModel that
                // is disposed right after the lookup; with no id the display name is an empty
                // string.
                this.OrdersFilter = ordersFilterId.HasValue ? comboBoxItemModel.GetEntity(ordersFilterId.Value).Name.ToString() : string.Empty;
            }

            // Each lookup below turns an optional id into the text shown by a report parameter. No
            // id gives an empty string, while an id with no matching row gives null from
            // FirstOrDefault, which later leaves that parameter unset. Tool and Product both read
            // Products, but Tool shows Description1 and Product shows ExternalCode.
            this.Tool = toolId.HasValue ? DbContext.Products.Where(x => x.Id == toolId).Select(x => x.Description1).FirstOrDefault() : string.Empty;
            this.Customer = customerId.HasValue ? DbContext.Customers.Where(x => x.Id == customerId).Select(x => x.Name1).FirstOrDefault() : string.Empty;
            this.CustomerToExclude = customerToExcludeId.HasValue ? DbContext.Customers.Where(x => x.Id == customerToExcludeId).Select(x => x.Name1).FirstOrDefault() : string.Empty;
            this.SalesAgent = salesAgentId.HasValue ? DbContext.SalesAgents.Where(x => x.Id == salesAgentId).Select(x => x.Description).FirstOrDefault() : string.Empty;
            this.Commercial = commercialId.HasValue ? DbContext.Commercials.Where(x => x.Id == commercialId).Select(x => x.Description).FirstOrDefault() : string.Empty;
            this.Commercial2 = commercial2Id.HasValue ? DbContext.Commercials.Where(x => x.Id == commercial2Id).Select(x => x.Description).FirstOrDefault() : string.Empty;
            // These display dates are only passed to the StartDate and EndDate report parameters;
            // the filter conditions below build their own date values from the DateTime parts.
            // Shipping dates get no display string.
            this.StartDate = startDate == null ? string.Empty : startDate.Value.ToString("dd/MM/yyyy");
            this.EndDate = endDate == null ? string.Empty : endDate.Value.ToString("dd/MM/yyyy");
            this.Product = productId.HasValue ? DbContext.Products.Where(x => x.Id == productId).Select(x => x.ExternalCode).FirstOrDefault() : string.Empty;
            // Null becomes an empty string here, so the DocumentNumber report parameter is always
            // set on this path.
            this.DocumentNumber = documentNumber ?? string.Empty;
            this.CostId = costId;
            // The UserModel is disposed once the user name has been read; GetEntity is only called
            // when a user id was given.
            using (var userModel = new UserModel())
            {
                this.User = userId.HasValue ? userModel.GetEntity(userId.Value).Username.ToString() : string.Empty;
            }

            // All collected conditions are joined with AND at the end, so each added filter
            // narrows the rows. The cost branch below always adds one condition, so the list is
            // never empty.
            var recordSelectionParameters = new List<string>();
            if (startDate.HasValue)
            {
                // Crystal's Date(year, month, day) takes plain numbers, so the parts are
                // concatenated without padding; month 3 is written as 3, not 03. The start bound
                // is inclusive and ignores any time of day on startDate.
                recordSelectionParameters.Add("{SalesOrderRowsReport.DocumentDate} >= Date(" + startDate.Value.Year + "," + startDate.Value.Month + "," + startDate.Value.Day + ")");
            }

            if (endDate.HasValue)
            {
                // The end bound is inclusive too; because only Year, Month and Day are used, a
                // time of day on endDate is dropped and the whole end day is kept.
                recordSelectionParameters.Add("{SalesOrderRowsReport.DocumentDate} <= Date(" + endDate.Value.Year + "," + endDate.Value.Month + "," + endDate.Value.Day + ")");
            }

            // Shipping bounds work the same way on the ShippingDate field, and either bound can be
            // given without the other.
            if (shippingStartDate.HasValue)
            {
                recordSelectionParameters.Add("{SalesOrderRowsReport.ShippingDate} >= Date(" + shippingStartDate.Value.Year + "," + shippingStartDate.Value.Month + "," + shippingStartDate.Value.Day + ")");
            }

            if (shippingEndDate.HasValue)
            {
                recordSelectionParameters.Add("{SalesOrderRowsReport.ShippingDate} <= Date(" + shippingEndDate.Value.Year + "," + shippingEndDate.Value.Month + "," + shippingEndDate.Value.Day + ")");
            }

            if (isSheetOrderParam.HasValue)
            {
                // The nullable int concatenates as its number, so the condition reads IsSheetOrder
                // = 1 for sheet orders and IsSheetOrder = 0 for every other chosen order type.
                recordSelectionParameters.Add("{SalesOrderRowsReport.IsSheetOrder} =  " + isSheetOrderParam);
            }

            // Destination conditions are nested under the customer condition, so checked
            // destinations only narrow the rows when a customer is also chosen.
            if (!customerId.IsNullOrZero())
            {
                recordSelectionParameters.Add("{SalesOrderRowsReport.CustomerId} =  " + customerId);
                // Every entry of destinationModels is read as a CustomerDestinationModel, and only
                // the checked entries produce destination conditions.
                if (destinationModels.Any(x => (x as CustomerDestinationModel).IsChecked))
                {
                    var parameter = string.Empty;
                    var destinationParameters = new List<string>();
                    var fieldDefinition = destinationModels.Where(x => (x as CustomerDestinationModel).IsChecked).Select(x => (x as CustomerDestinationModel).Entity.DestinationId);
                    foreach (var selected in fieldDefinition)
                    {
                        destinationParameters.Add("{SalesOrderRowsReport.DestinationId} = " + selected);
                    }

                    // Checked destinations 12 and 15 give ({SalesOrderRowsReport.DestinationId} =
                    // 12 OR {SalesOrderRowsReport.DestinationId} = 15). The outer parentheses keep
                    // this OR group separate from the AND joins around it.
                    parameter = string.Join(" OR ", destinationParameters);
                    recordSelectionParameters.Add("(" + parameter + ")");
                }
            }

            // This condition can apply alongside the customer condition; choosing the same id for
            // both makes the two conditions match no rows.
            if (!customerToExcludeId.IsNullOrZero())
            {
                recordSelectionParameters.Add("{SalesOrderRowsReport.CustomerId} <>  " + customerToExcludeId);
            }

            // Rows with no cost id always pass; rows that have one must match the chosen cost.
            if (!costId.IsNullOrZero())
            {
                recordSelectionParameters.Add("(ISNULL({SalesOrderRowsReport.CostsId}) OR {SalesOrderRowsReport.CostsId} =  " + costId + ")");
            }
            else
            {
                // With no cost chosen, a default comes from the logged-in user's record:
                // SilentCostId first, then MinCostId. If the personal record is not an Employee,
                // the null-conditional gives null and the chain moves on to the next choice.
                int? ownerCostId = (new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity(null)).PersonalInformationsEntity as Employee)?.SilentCostId;
                if (ownerCostId.IsNullOrZero())
                {
                    ownerCostId = (new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity(null)).PersonalInformationsEntity as Employee)?.MinCostId;
                }

                if (ownerCostId.IsNullOrZero())
                {
                    // CostModel.CostAId is the last fallback, which is why a cost condition is
                    // added in every case.
                    ownerCostId = CostModel.CostAId;
                }

                // Same shape as the explicit cost condition, using the derived id, so rows with no
                // cost id are still kept.
                recordSelectionParameters.Add("(ISNULL({SalesOrderRowsReport.CostsId}) OR {SalesOrderRowsReport.CostsId} = " + ownerCostId + ")");
            }

            if (!salesAgentId.IsNullOrZero())
            {
                recordSelectionParameters.Add("{SalesOrderRowsReport.SalesAgentId} =  " + salesAgentId);
            }

            if (!commercialId.IsNullOrZero())
            {
                recordSelectionParameters.Add("{SalesOrderRowsReport.CommercialId} =  " + commercialId);
            }

            if (!commercial2Id.IsNullOrZero())
            {
                recordSelectionParameters.Add("{SalesOrderRowsReport.Commercial2Id} =  " + commercial2Id);
            }

            if (!string.IsNullOrEmpty(documentNumber))
            {
                // The number is compared as a quoted string, and each single quote is doubled
                // first, so AB'1 is written as 'AB''1'.
                recordSelectionParameters.Add("{SalesOrderRowsReport.OrderDocumentNumber} =  '" + documentNumber.Replace("'", "''") + "'");
            }

            if (!productId.IsNullOrZero())
            {
                recordSelectionParameters.Add("{SalesOrderRowsReport.ProductId} =  " + productId);
            }

            if (!userId.IsNullOrZero())
            {
                recordSelectionParameters.Add("{SalesOrderRowsReport.UserId} =  " + userId);
            }

            if (!toolId.IsNullOrZero())
            {
                // The tool filter is matched against the FirstCutterId field of each row.
                recordSelectionParameters.Add("{SalesOrderRowsReport.FirstCutterId} =  " + toolId);
            }

            if (hideOrdersWithoutBom)
            {
                // Rows without a BOM code are dropped when the flag is set; when it is false no
                // BOM condition is added at all.
                recordSelectionParameters.Add("NOT ISNULL({SalesOrderRowsReport.BomCode})");
            }

            // Each of the five OrderFilterModel values maps to a fixed pair of open flags on the
            // sales row and the production row. An id matching none of them adds no condition.
            if (!ordersFilterId.IsNullOrZero())
            {
                if (ordersFilterId == OrderFilterModel.OpenProductionsOrSales)
                {
                    // Either the sales row or the production row is still open.
                    recordSelectionParameters.Add("({SalesOrderRowsReport.SalesOrderRowIsOpen} =  1 OR {SalesOrderRowsReport.ProductionOrderRowIsOpen} = 1)");
                }
                else if (ordersFilterId == OrderFilterModel.OpenProductionsAndSales)
                {
                    // Both the sales row and the production row are open.
                    recordSelectionParameters.Add("({SalesOrderRowsReport.SalesOrderRowIsOpen} =  1 AND {SalesOrderRowsReport.ProductionOrderRowIsOpen} = 1)");
                }
                else if (ordersFilterId == OrderFilterModel.OpenProductions)
                {
                    // Production is open while sales is closed; the OpenSales branch below is the
                    // reverse.
                    recordSelectionParameters.Add("({SalesOrderRowsReport.SalesOrderRowIsOpen} =  0 AND {SalesOrderRowsReport.ProductionOrderRowIsOpen} = 1)");
                }
                else if (ordersFilterId == OrderFilterModel.OpenSales)
                {
                    recordSelectionParameters.Add("({SalesOrderRowsReport.SalesOrderRowIsOpen} =  1 AND {SalesOrderRowsReport.ProductionOrderRowIsOpen} = 0)");
                }
                else if (ordersFilterId == OrderFilterModel.Closed)
                {
                    // Both the sales row and the production row are closed.
                    recordSelectionParameters.Add("({SalesOrderRowsReport.SalesOrderRowIsOpen} =  0 AND {SalesOrderRowsReport.ProductionOrderRowIsOpen} = 0)");
                }
            }

            // A null or empty list adds no business unit condition. Ids 4 and 7 give
            // ({SalesOrderRowsReport.BusinessUnitId} = 4 OR {SalesOrderRowsReport.BusinessUnitId}
            // = 7).
            if (businessUnitIds != null && businessUnitIds.Any())
            {
                var parameter = string.Empty;
                var businessUnitIdConditions = new List<string>();
                foreach (var businessUnitId in businessUnitIds)
                {
                    businessUnitIdConditions.Add("{SalesOrderRowsReport.BusinessUnitId} = " + businessUnitId);
                }

                parameter = string.Join(" OR ", businessUnitIdConditions);
                recordSelectionParameters.Add("(" + parameter + ")");
            }

            // A start date plus the default cost gives {SalesOrderRowsReport.DocumentDate} >=
            // Date(...) AND (ISNULL({SalesOrderRowsReport.CostsId}) OR
            // {SalesOrderRowsReport.CostsId} = n).
            this.RecordSelectionFormula = string.Join(" AND ", recordSelectionParameters);
        }

        /// <summary>
        /// The  get _is sheet order param.
        /// </summary>
        /// <param name="orderTypeId">
        /// The orderTypeId.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        private int? _getIsSheetOrderParam(int? orderTypeId)
        {
            // With no order type, the caller adds no IsSheetOrder condition.
            if (!orderTypeId.HasValue)
            {
                return null;
            }

            // Only the sheets order type maps to 1; any other id maps to 0.
            if (orderTypeId == OrderModel.SheetsOrderId)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// The get command text.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string GetCommandText()
        {
            // The script is read from the client's Crystal templates folder on every call. The
            // Available script replaces it when the template path contains "Available", matched
            // case-sensitively. A missing file makes File.ReadAllText throw, and
            // InitializeExportViewModel's catch handles it.
            var commandText = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SalesOrderRowsReport\\SalesOrderRowsReport.sql");
            if (this.TemplatePath.IndexOf("Available") != -1)
            {
                commandText = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SalesOrderRowsReport\\AvailableSalesOrderRowsReport.sql");
            }

            // An empty result tells SetSqlQuery to leave the report's command untouched; this
            // happens for a blank script or one that contains CREATE OR ALTER.
            if (commandText.IndexOf("CREATE OR ALTER") != -1 || string.IsNullOrWhiteSpace(commandText))
            {
                return string.Empty;
            }

            // Each value is applied by exact text replacement of its placeholder line. A script
            // whose line differs in spacing or case keeps its NULL default without any error, and
            // unset ids leave the placeholder as NULL.
            if (!this.OrderTypeId.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @OrderTypeId = NULL", "SET @OrderTypeId = " + this.OrderTypeId);
            }

            if (!this.OrdersFilterId.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @OrdersFilterId = NULL", "SET @OrdersFilterId = " + this.OrdersFilterId);
            }

            if (!this.ToolId.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @ToolId = NULL", "SET @ToolId = " + this.ToolId);
            }

            if (!this.CustomerId.IsNullOrZero())
            {
                // As in the constructor's formula, destinations are only written into the script
                // when a customer id is set.
                commandText = commandText.Replace("SET @CustomerId = NULL", "SET @CustomerId = " + this.CustomerId);
                if (this.DestinationModels.Any(x => (x as CustomerDestinationModel).IsChecked))
                {
                    var destinationParameters = new List<string>();
                    var fieldDefinition = this.DestinationModels.Where(x => (x as CustomerDestinationModel).IsChecked).Select(x => (x as CustomerDestinationModel).Entity.DestinationId);
                    foreach (var selected in fieldDefinition)
                    {
                        destinationParameters.Add("(" + selected + ")");
                    }

                    // The commented-out template line is replaced by a live statement; checked
                    // destinations 12 and 15 give INSERT @Destinations(Id) VALUES (12), (15).
                    commandText = commandText.Replace("--INSERT @Destinations(Id) VALUES ()", "INSERT @Destinations(Id) VALUES " + string.Join(", ", destinationParameters));
                }
            }

            if (!this.SalesAgentId.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @SalesAgentId = NULL", "SET @SalesAgentId = " + this.SalesAgentId);
            }

            if (!this.CommercialId.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @CommercialId = NULL", "SET @CommercialId = " + this.CommercialId);
            }

            if (!this.Commercial2Id.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @Commercial2Id = NULL", "SET @Commercial2Id = " + this.Commercial2Id);
            }

            if (!this.CustomerToExcludeId.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @CustomerToExcludeId = NULL", "SET @CustomerToExcludeId = " + this.CustomerToExcludeId);
            }

            if (this.StartDateTime != null)
            {
                // The date is written as dd-MM-yyyy text and parsed by SQL Server CONVERT with
                // style 105, which reads day-month-year separated by dashes; the time of day is
                // dropped.
                commandText = commandText.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" + (this.StartDateTime?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (this.EndDateTime != null)
            {
                // The end date follows the same format as the start date; how inclusive the bound
                // is depends on how the script compares @EndDate.
                commandText = commandText.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" + (this.EndDateTime?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (this.ShippingStartDate != null)
            {
                // Shipping dates use the same conversion and are replaced independently, so either
                // can be set alone.
                commandText = commandText.Replace("SET @ShippingStartDate = NULL", "SET @ShippingStartDate = CONVERT(datetime, '" + (this.ShippingStartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (this.ShippingEndDate != null)
            {
                commandText = commandText.Replace("SET @ShippingEndDate = NULL", "SET @ShippingEndDate = CONVERT(datetime, '" + (this.ShippingEndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (!this.ProductId.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @ProductId = NULL", "SET @ProductId = " + this.ProductId);
            }

            if (!this.ProductCategoryId.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @ProductCategoryId = NULL", "SET @ProductCategoryId = " + this.ProductCategoryId);
            }

            // This placeholder defaults to an empty string literal rather than NULL. Quotes are
            // doubled as in the selection formula, and an empty number is written as ''.
            if (this.DocumentNumber != null)
            {
                commandText = commandText.Replace("SET @DocumentNumber = ''", "SET @DocumentNumber = '" + this.DocumentNumber.Replace("'", "''") + "'");
            }

            if (!this.UserId.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @UserId = NULL", "SET @UserId = " + this.UserId);
            }

            // Same cost choice as the constructor: an explicit cost is used if given, otherwise a
            // default is derived.
            if (!this.CostId.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @CostId = NULL", "SET @CostId = " + this.CostId);
            }
            else
            {
                // Default order is SilentCostId, then MinCostId, then CostModel.CostAId, so
                // @CostId is always replaced with a value.
                int? ownerCostId = (new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity(null)).PersonalInformationsEntity as Employee)?.SilentCostId;
                if (ownerCostId.IsNullOrZero())
                {
                    ownerCostId = (new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity(null)).PersonalInformationsEntity as Employee)?.MinCostId;
                }

                if (ownerCostId.IsNullOrZero())
                {
                    ownerCostId = CostModel.CostAId;
                }

                commandText = commandText.Replace("SET @CostId = NULL", "SET @CostId = " + ownerCostId);
            }

            // This placeholder is always rewritten; when the flag is false the replacement text
            // equals the original.
            commandText = commandText.Replace("SET @HideOrdersWithoutBom = 0", "SET @HideOrdersWithoutBom = " + (this.HideOrdersWithoutBom ? 1 : 0));

            // Ids 4 and 7 turn the commented-out line into INSERT @BusinessUnits(Id) VALUES (4),
            // (7); a null or empty list leaves it commented out.
            if (this.BusinessUnitIds != null && this.BusinessUnitIds.Any())
            {
                var businessUnitIdsParameters = new List<string>();
                foreach (var businessUnitId in this.BusinessUnitIds)
                {
                    businessUnitIdsParameters.Add("(" + businessUnitId + ")");
                }
                commandText = commandText.Replace("--INSERT @BusinessUnits(Id) VALUES ()", "INSERT @BusinessUnits(Id) VALUES " + string.Join(", ", businessUnitIdsParameters));
            }

            return commandText;
        }

        /// <summary>
        /// The set sql query.
        /// </summary>
        /// <param name="report">
        /// The report.
        /// </param>
        public void SetSqlQuery(ReportDocument report)
        {
            // An empty command text means the template is used with its own command unchanged.
            var commandText = this.GetCommandText();
            if (string.IsNullOrWhiteSpace(commandText))
            {
                return;
            }

            // The first table's command is cloned so the new table keeps the existing connection
            // settings; only the text is swapped. VerifyDatabase then refreshes the report's field
            // list against the new command. Any exception here is passed on to the caller.
            var tableLocation = report.Database.Tables[0].Name;
            var oldCommandTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;
            var newCommandTable = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;
            newCommandTable.CommandText = commandText;
            try
            {
                // The old command table is replaced by the clone carrying the new text.
                // VerifyDatabase has to run after the swap so the report picks up the fields of
                // the new command.
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(oldCommandTable, newCommandTable);
                report.VerifyDatabase();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The initialize view model.
        /// </summary>
        public override void InitializeViewModel()
        {
            // Viewer mode uses the default arguments, so the report goes to the viewer and the
            // returned string is ignored.
            this.InitializeExportViewModel();
        }

        /// <summary>
        /// The initialize export view model.
        /// </summary>
        /// <param name="isExportLocal"> Export local file </param>
        /// <param name="baseExportPath"> Export path </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string InitializeExportViewModel(bool isExportLocal = false, string baseExportPath = "")
        {
            // Declared outside the try so the catch block can close and dispose a report that
            // failed partway through loading or configuring.
            ReportDocument report = null;
            try
            {
                report = new ReportDocument();
                report.Load(this.TemplatePath);
                // The formula is skipped for one customized build. For the others, the AND-joined
                // conditions from the constructor are assigned.
                if (!CustomizedCode.IsLandebex())
                {
                    report.RecordSelectionFormula = this.RecordSelectionFormula;
                }

                // SetSqlQuery runs before the parameter fields are read, so the loop below sees
                // the report's definitions after its command has been replaced.
                this.ConfigureCrystalReports(report);
                if (CustomizedCode.IsZALVIFEN() || CustomizedCode.IsLandebex())
                {
                    this.SetSqlQuery(report);
                }

                // Only parameters defined in the template are set. Names are compared with
                // case-sensitive Equals, so a parameter missing from the template is skipped
                // without error.
                var parameterFields = report.DataDefinition.ParameterFields;

                foreach (ParameterFieldDefinition fieldDefinition in parameterFields)
                {
                    if (fieldDefinition.Name.Equals("GroupBy"))
                    {
                        // GroupBy starts at 0 and is overwritten by the matching type:
                        // SalesAgentCustomer 1, SalesAgent 2, Commercial1 3, Commercial2 4,
                        // CustomerDestinationFirstDelivery 5. Any other type keeps 0.
                        report.SetParameterValue("GroupBy", 0);
                        if (this.GroupType == GroupType.SalesAgentCustomer)
                        {
                            report.SetParameterValue("GroupBy", 1);
                        }

                        if (this.GroupType == GroupType.SalesAgent)
                        {
                            report.SetParameterValue("GroupBy", 2);
                        }

                        if (this.GroupType == GroupType.Commercial1)
                        {
                            report.SetParameterValue("GroupBy", 3);
                        }

                        if (this.GroupType == GroupType.Commercial2)
                        {
                            report.SetParameterValue("GroupBy", 4);
                        }

                        if (this.GroupType == GroupType.CustomerDestinationFirstDelivery)
                        {
                            report.SetParameterValue("GroupBy", 5);
                        }
                    }

                    // The parameters named after ids receive the display text resolved in the
                    // constructor, not the ids. A null string leaves the parameter unset, which
                    // happens on the early-return path or when a lookup found no row.
                    if (fieldDefinition.Name.Equals("OrdersFilterId"))
                    {
                        if (this.OrdersFilter != null)
                        {
                            report.SetParameterValue("OrdersFilterId", this.OrdersFilter);
                        }
                    }

                    if (fieldDefinition.Name.Equals("ToolId"))
                    {
                        if (this.Tool != null)
                        {
                            report.SetParameterValue("ToolId", this.Tool);
                        }
                    }

                    if (fieldDefinition.Name.Equals("CustomerId"))
                    {
                        if (this.Customer != null)
                        {
                            report.SetParameterValue("CustomerId", this.Customer);
                        }
                    }

                    if (fieldDefinition.Name.Equals("CommercialId"))
                    {
                        if (this.Commercial != null)
                        {
                            report.SetParameterValue("CommercialId", this.Commercial);
                        }
                    }

                    if (fieldDefinition.Name.Equals("Commercial2Id"))
                    {
                        if (this.Commercial2 != null)
                        {
                            report.SetParameterValue("Commercial2Id", this.Commercial2);
                        }
                    }

                    if (fieldDefinition.Name.Equals("CustomerToExcludeId"))
                    {
                        if (this.CustomerToExclude != null)
                        {
                            report.SetParameterValue("CustomerToExcludeId", this.CustomerToExclude);
                        }
                    }

                    if (fieldDefinition.Name.Equals("GroupBySalesAgent"))
                    {
                        switch (this.GroupType)
                        {
                            case GroupType.SalesAgentCustomer:
                                // Only SalesAgentCustomer sets this flag to true; every other
                                // grouping sets it to false.
                                report.SetParameterValue("GroupBySalesAgent", true);
                                break;

                            default:
                                report.SetParameterValue("GroupBySalesAgent", false);
                                break;
                        }
                    }

                    // Receives the dd/MM/yyyy text built in the constructor, or an empty string
                    // when no start date was given.
                    if (fieldDefinition.Name.Equals("StartDate"))
                    {
                        if (this.StartDate != null)
                        {
                            report.SetParameterValue("StartDate", this.StartDate);
                        }
                    }

                    if (fieldDefinition.Name.Equals("EndDate"))
                    {
                        if (this.EndDate != null)
                        {
                            report.SetParameterValue("EndDate", this.EndDate);
                        }
                    }

                    if (fieldDefinition.Name.Equals("ProductId"))
                    {
                        if (this.Product != null)
                        {
                            report.SetParameterValue("ProductId", this.Product);
                        }
                    }

                    if (fieldDefinition.Name.Equals("DocumentNumber"))
                    {
                        if (this.DocumentNumber != null)
                        {
                            // On the standard path this is never null, so the parameter is set
                            // even when no document number was given.
                            report.SetParameterValue("DocumentNumber", this.DocumentNumber);
                        }
                    }

                    if (fieldDefinition.Name.Equals("UserId"))
                    {
                        if (this.User != null)
                        {
                            report.SetParameterValue("UserId", this.User);
                        }
                    }

                    // CheckUserPermissions is called once for every parameter definition, after
                    // the named checks for that definition.
                    this.CheckUserPermissions(fieldDefinition, report);
                }

                // In viewer mode the report is handed to the viewer and is not closed here; the
                // method then falls through and returns an empty string.
                if (!isExportLocal)
                {
                    this.CrystalReportsViewer.ViewerCore.ReportSource = report;
                }
                else
                {
                    // The file name is Export- followed by 14 digits of local time down to the
                    // second, which is passed through MakeValidFileName and placed under
                    // baseExportPath with a .pdf extension.
                    var filePath = "Export-" + DateTime.Now.ToString("yyyyMMddHHmmss");
                    filePath = filePath.MakeValidFileName();
                    filePath = baseExportPath + "\\" + filePath + ".pdf";
                    // After the PDF is written, the report is closed and disposed and its full
                    // path is returned, which is the only non-empty result this method gives.
                    report.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, filePath);
                    report.Close();
                    report.Dispose();
                    return filePath;
                }
            }
            catch (Exception ex)
            {
                // On any error the report is closed and disposed. The message box appears only in
                // viewer mode, so a failed export returns an empty string with no message, which
                // callers can tell apart from a file path.
                report?.Close();
                report?.Dispose();
                if (!isExportLocal)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                }

                return string.Empty;
            }

            // Reached only after the report was handed to the viewer.
            return string.Empty;
        }
    }
}
