/*
 * Builds and shows a Crystal Reports turnover report of product transaction rows, grouped by
 * customer and filtered by the values given to the constructor. The constructor stores every
 * filter and turns the set ones into a Crystal record selection formula joined with AND.
 * InitializeViewModel then loads the template and calls SetSqlQuery, which swaps the report's
 * first table for SQL read from a file and filled in by GetCommandText with the same filters.
 * After that it sets the StartDate and EndDate parameters and hands the formula to each subreport.
 * The constructor must run first, since InitializeViewModel and GetCommandText read only the
 * properties it fills.
 */
using ERP.Core.ViewModels.Base;
using CrystalDecisions.CrystalReports.Engine;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using CrystalDecisions.ReportAppServer.DataDefModel;
using ERP.Core.DynaReports.TurnoverProductTransactionRowsReport;

namespace ERP.Core.SolmelioReports.TurnoverProductTransactionRowsReport
{
    /// <summary>
    /// InitializeViewModel overrides the member of BaseCrystalViewerViewModel, and the view model
    /// shows its result through CrystalReportsViewer.
    /// </summary>
    class TurnoverProductTransactionRowsReportGroupByCustomerCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        /// <summary>
        /// Empty string when no filter applies, because string.Join over an empty list returns "".
        /// InitializeViewModel can append a sales agent clause to it before it reaches the
        /// subreports.
        /// </summary>
        public string RecordSelectionFormula { get; set; }
        public int? ProductTransactionRowsProductFilterId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? StartInvoiceDate { get; set; }
        public DateTime? EndInvoiceDate { get; set; }
        public int? CustomerId { get; set; }
        public int? SalesAgentId { get; set; }
        public int? CommercialId { get; set; }
        public int? ProductGroupId { get; set; }
        public int? ProductId { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? CutterId { get; set; }
        public int? CityId { get; set; }
        public int? TransportAreaId { get; set; }
        public int? VatId { get; set; }
        public int? CertificationId { get; set; }
        /// <summary>
        /// SeriesId, CarrierId and CustomerIssueDateState reach only the SQL text in GetCommandText
        /// and add no clause to the selection formula.
        /// </summary>
        public int? SeriesId { get; set; }
        public int? CarrierId { get; set; }
        public int? CustomerIssueDateState { get; set; }
        public InvoiceFilter? InvoiceFilterValue { get; set; }
        /// <summary>
        /// For each of these lists, null or empty means no filter. Otherwise every value becomes
        /// one term of an OR group in the formula and one row of an INSERT in the SQL.
        /// </summary>
        public List<int> ProductTransactionStateIds { get; set; }
        public List<int> BusinessUnitIds { get; set; }
        public List<int> DestinationIds { get; set; }
        /// <summary>
        /// Path passed to ReportDocument.Load in InitializeViewModel.
        /// </summary>
        public string TemplatePath { get; set; }

        /// <summary>
        /// Parameters are positional and many share the type int?, so a caller that swaps two of
        /// them still compiles and silently filters on the wrong field. Note that
        /// invoiceFilterValue comes before certificationId, and seriesId comes after the lists.
        /// </summary>
        public TurnoverProductTransactionRowsReportGroupByCustomerCrystalViewerViewModel(string templatePath,
            int? productTransactionRowsProductFilterId,
            DateTime? startDate,
            DateTime? endDate,
            DateTime? startInvoiceDate,
            DateTime? endInvoiceDate,
            int? customerId,
            int? salesAgentId,
            int? commercialId,
            int? productGroupId,
            int? productId,
            int? productCategoryId,
            int? cutterId,
            int? cityId,
            int? transportAreaId,
            int? vatId,
            InvoiceFilter? invoiceFilterValue,
            int? certificationId,
            List<int> productTransactionStateIds,
            List<int> businessUnitIds,
            List<int> destinationIds,
            int? seriesId,
            int? carrierId,
            int? customerIssueDateState)
        {
            ProductTransactionRowsProductFilterId = productTransactionRowsProductFilterId;
            StartDate = startDate;
            EndDate = endDate;
            StartInvoiceDate = startInvoiceDate;
            EndInvoiceDate = endInvoiceDate;
            CustomerId = customerId;
            SalesAgentId = salesAgentId;
            CommercialId = commercialId;
            ProductGroupId = productGroupId;
            ProductId = productId;
            ProductCategoryId = productCategoryId;
            CutterId = cutterId;
            CityId = cityId;
            TransportAreaId = transportAreaId;
            VatId = vatId;
            CertificationId = certificationId;
            InvoiceFilterValue = invoiceFilterValue;
            ProductTransactionStateIds = productTransactionStateIds;
            BusinessUnitIds = businessUnitIds;
            DestinationIds = destinationIds;
            SeriesId = seriesId;
            CustomerIssueDateState = customerIssueDateState;
            CarrierId = carrierId;
            TemplatePath = templatePath;

            // Each set filter adds one clause here, and the clauses are joined with AND at the end
            // of the constructor.
            var selectionFormula = new List<string>();
            if (productTransactionRowsProductFilterId.HasValue)
            {
                // The two ids are read from app settings and the filter id is compared with them.
                // Any id that matches neither setting selects 'Altro'. For example, if the Sheets
                // setting holds 3 and the filter id is 3, the clause is "{Comando.RowType} =
                // 'Fogli'".
                var productTransactionRowsProductFilterIdSheets = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionRowsProductFilter:Sheets");
                var productTransactionRowsProductFilterIdBoxes =
                    AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionRowsProductFilter:Boxes");
                if (productTransactionRowsProductFilterId == productTransactionRowsProductFilterIdSheets)
                {
                    selectionFormula.Add("{Comando.RowType} =  'Fogli'");
                }
                else if (productTransactionRowsProductFilterId == productTransactionRowsProductFilterIdBoxes)
                {
                    selectionFormula.Add("{Comando.RowType} =  'Scatole'");
                }
                else
                {
                    selectionFormula.Add("{Comando.RowType} =  'Altro'");
                }
            }
            if (startDate.HasValue)
            {
                // Builds a Crystal Date(year,month,day) call from the date parts only, so any time
                // of day is dropped. Month and day are not zero-padded: month 3 and day 5 give
                // "3,5".
                selectionFormula.Add("{Comando.DocumentDate} >= Date("
                                     + startDate.Value.Year + "," + startDate.Value.Month + "," + startDate.Value.Day
                                     +
                                     ")");
            }

            // Both document date bounds are inclusive, and either one may be set alone to leave
            // that side of the range open.
            if (endDate.HasValue)
            {
                selectionFormula.Add("{Comando.DocumentDate} <= Date("
                                     + endDate.Value.Year + "," + endDate.Value.Month + "," + endDate.Value.Day
                                     +
                                     ")");
            }

            // The invoice date range is checked on its own field. When both ranges are set, a row
            // must satisfy all four bounds.
            if (startInvoiceDate.HasValue)
            {
                selectionFormula.Add("{Comando.InvoiceDate} >= Date("
                                     + startInvoiceDate.Value.Year + "," + startInvoiceDate.Value.Month + "," + startInvoiceDate.Value.Day
                                     +
                                     ")");
            }

            if (endInvoiceDate.HasValue)
            {
                selectionFormula.Add("{Comando.InvoiceDate} <= Date("
                                     + endInvoiceDate.Value.Year + "," + endInvoiceDate.Value.Month + "," + endInvoiceDate.Value.Day
                                     +
                                     ")");
            }

            if (customerId.HasValue)
            {
                // Concatenating an int? that has a value writes the number alone. For example, 42
                // gives "{Comando.CustomerId} =  42".
                selectionFormula.Add("{Comando.CustomerId} =  " + customerId);
            }

            // The sales agent clause is added per subreport in InitializeViewModel, where a
            // SalesAgent2Id field widens it to match either agent.

            if (productGroupId.HasValue)
            {
                selectionFormula.Add("{Comando.ProductGroupId} =  " + productGroupId);
            }
            if (productId.HasValue)
            {
                selectionFormula.Add("{Comando.ProductId} =  " + productId);
            }
            if (productCategoryId.HasValue)
            {
                selectionFormula.Add("{Comando.ProductCategoryId} =  " + productCategoryId);
            }
            if (cutterId.HasValue)
            {
                selectionFormula.Add("{Comando.CutterId} =  " + cutterId);
            }
            if (commercialId.HasValue)
            {
                selectionFormula.Add("{Comando.CommercialId} =  " + commercialId);
            }
            if (cityId.HasValue)
            {
                // City and transport area filter on the destination fields, DestinationCityId and
                // DestinationTransportAreaId.
                selectionFormula.Add("{Comando.DestinationCityId} =  " + cityId);
            }
            if (transportAreaId.HasValue)
            {
                selectionFormula.Add("{Comando.DestinationTransportAreaId} =  " + transportAreaId);
            }
            if (vatId.HasValue)
            {
                selectionFormula.Add("{Comando.VatId} =  " + vatId);
            }
            if (certificationId.HasValue)
            {
                selectionFormula.Add("{Comando.CertificationId} =  " + certificationId);
            }
            // Null and All add nothing. Invoiced requires HasInvoice = 1, and every other enum
            // value requires HasInvoice = 0.
            if (invoiceFilterValue.HasValue && invoiceFilterValue != InvoiceFilter.All)
            {
                if (invoiceFilterValue == InvoiceFilter.Invoiced)
                {
                    selectionFormula.Add("{Comando.HasInvoice} = 1");
                }
                else
                {
                    selectionFormula.Add("{Comando.HasInvoice} = 0");
                }
            }
            if (productTransactionStateIds != null && productTransactionStateIds.Any())
            {
                // For example, states 2 and 5 give "({Comando.StateId} =  2 OR {Comando.StateId} =
                // 5)". The parentheses stop the OR terms from binding with the surrounding AND
                // clauses.
                var statesFormula = string.Join(" OR ",
                    productTransactionStateIds.Select(x => "{Comando.StateId} =  " + x.ToString()));
                selectionFormula.Add("(" + statesFormula + ")");
            }
            if (businessUnitIds != null && businessUnitIds.Any())
            {
                var businessUnitFormula = string.Join(" OR ",
                    businessUnitIds.Select(x => "{Comando.BusinessUnitId} =  " + x.ToString()));
                selectionFormula.Add("(" + businessUnitFormula + ")");
            }
            if (destinationIds != null && destinationIds.Any())
            {
                var destinationsFormula = string.Join(" OR ",
                    destinationIds.Select(x => "{Comando.DestinationId} =  " + x.ToString()));
                selectionFormula.Add("(" + destinationsFormula + ")");
            }

            // For example, customer 7 and product group 3 give "{Comando.CustomerId} =  7 AND
            // {Comando.ProductGroupId} =  3".
            RecordSelectionFormula = string.Join(" AND ", selectionFormula);
        }
        public override void InitializeViewModel()
        {
            // Any failure in loading, the SQL swap or parameters is shown to the user, and the
            // viewer source is then never set.
            try
            {
                // The order is load, configure, swap the SQL, then set parameters. Parameter
                // values are therefore set on the report that already holds the new command text.
                var report = new ReportDocument();
                report.Load(TemplatePath);
                ConfigureCrystalReports(report);
                SetSqlQuery(report);

                var parametersField = report.DataDefinition.ParameterFields;
                foreach (ParameterFieldDefinition parameterField in parametersField)
                {
                    // Prefers the document start date, then the invoice start date, else an empty
                    // string. The value is passed as a day/month/year string.
                    if (parameterField.Name.Equals("StartDate"))
                    {
                        if (StartDate.HasValue)
                        {
                            report.SetParameterValue("StartDate", StartDate.Value.ToString("dd/MM/yyyy"));
                        }
                        else if (StartInvoiceDate.HasValue)
                        {
                            report.SetParameterValue("StartDate", StartInvoiceDate.Value.ToString("dd/MM/yyyy"));
                        }
                        else
                        {
                            report.SetParameterValue("StartDate", string.Empty);
                        }
                    }
                    if (parameterField.Name.Equals("EndDate"))
                    {
                        // Unlike StartDate, this passes the DateTime? value itself rather than a
                        // formatted string, and it falls back to today's date when neither end
                        // date is set.
                        if (EndDate.HasValue)
                        {
                            report.SetParameterValue("EndDate", EndDate);
                        }
                        else if (EndInvoiceDate.HasValue)
                        {
                            report.SetParameterValue("EndDate", EndInvoiceDate);
                        }
                        else
                        {
                            report.SetParameterValue("EndDate", DateTime.Today);
                        }
                    }
                    // Runs for every parameter field, including those not named StartDate or
                    // EndDate.
                    CheckUserPermissions(parameterField, report);
                }

                if (report.Subreports.Count > 0)
                {
                    // The selection formula is assigned only to subreports. The main report is
                    // filtered through the SQL command text built by GetCommandText.
                    foreach (ReportDocument subreport in report.Subreports)
                    {
                        // With a sales agent set, the subreport's objects are scanned for one
                        // named SalesAgent2Id or SalesAgent2Id1. If one is found, the clause
                        // matches either agent column, e.g. agent 4 gives "({Comando.SalesAgentId}
                        // =  4 OR {Comando.SalesAgent2Id} = 4)". Otherwise it matches SalesAgentId
                        // alone.
                        if (SalesAgentId != null)
                        {
                            var agentRequired = false;
                            foreach (ReportObject ro in subreport.ReportDefinition.ReportObjects)
                            {
                                if (ro.Name == "SalesAgent2Id" || ro.Name == "SalesAgent2Id1")
                                {
                                    // The clause is appended to the RecordSelectionFormula
                                    // property itself and joined with AND. It stands alone when
                                    // the formula is empty.
                                    RecordSelectionFormula = (string.IsNullOrEmpty(RecordSelectionFormula) ? "" : RecordSelectionFormula + " AND ") + "({Comando.SalesAgentId} =  "
                                                             + SalesAgentId.ToString() + " OR {Comando.SalesAgent2Id} = " + SalesAgentId.ToString() + ")";
                                    agentRequired = true;
                                }
                            }
                            if (!agentRequired)
                            {
                                RecordSelectionFormula = (string.IsNullOrEmpty(RecordSelectionFormula) ? "" : RecordSelectionFormula + " AND ") + "{Comando.SalesAgentId} =  " + SalesAgentId.ToString();
                            }
                            
                        }
                        subreport.RecordSelectionFormula = RecordSelectionFormula;
                    }
                }

                // Set last, so the viewer receives the report only when every earlier step
                // succeeded.
                CrystalReportsViewer.ViewerCore.ReportSource = report;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// Reads the SQL template file and rewrites exact placeholder lines with the current filter
        /// values. The replacement is plain text, so a placeholder whose spacing or case differs in
        /// the file is left as it is, and that variable keeps whatever the file assigns.
        /// </summary>
        public string GetCommandText()
        {
            var commandText = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() +
                                               "\\TurnoverProductTransactionRowsReport\\TurnoverProductTransactionRowsGroupByCustomerReport.sql");

            // A null date becomes "SET @FromDate = null". A set date is written as dd-MM-yyyy and
            // converted with SQL Server style 105, which reads that day-month-year form.
            commandText = StartDate == null ? commandText.Replace("SET @FromDate = CONVERT(datetime, null, 105)", "SET @FromDate = null")
                : commandText.Replace("SET @FromDate = CONVERT(datetime, null, 105)",
                    "SET @FromDate = CONVERT(datetime, '" + StartDate.Value.ToString("dd-MM-yyyy") + "', 105)");
            commandText = EndDate == null ? commandText.Replace("SET @ToDate = CONVERT(datetime, null, 105)", "SET @ToDate = null")
                : commandText.Replace("SET @ToDate = CONVERT(datetime, null, 105)",
                    "SET @ToDate = CONVERT(datetime, '" + EndDate.Value.ToString("dd-MM-yyyy") + "', 105)");
            commandText = StartInvoiceDate == null ? commandText.Replace("SET @InvoiceStartDate = CONVERT(datetime, null, 105)", "SET @InvoiceStartDate = null")
                : commandText.Replace("SET @InvoiceStartDate = CONVERT(datetime, null, 105)",
                    "SET @InvoiceStartDate = CONVERT(datetime, '" + StartInvoiceDate.Value.ToString("dd-MM-yyyy") + "', 105)");
            commandText = EndInvoiceDate == null ? commandText.Replace("SET @InvoiceEndDate = CONVERT(datetime, null, 105)", "SET @InvoiceEndDate = null")
                : commandText.Replace("SET @InvoiceEndDate = CONVERT(datetime, null, 105)",
                    "SET @InvoiceEndDate = CONVERT(datetime, '" + EndInvoiceDate.Value.ToString("dd-MM-yyyy") + "', 105)");
            // Each id is written as its number or as NULL. For example, ProductCategoryId 12 gives
            // "SET @ProductCategoryId = 12".
            commandText = commandText.Replace("SET @ProductCategoryId = NULL",
                $"SET @ProductCategoryId = {ProductCategoryId?.ToString() ?? "NULL"}");
            commandText = commandText.Replace("SET @ProductGroupId = NULL",
                $"SET @ProductGroupId = {ProductGroupId?.ToString() ?? "NULL"}");
            commandText = commandText.Replace("SET @ProductId = NULL",
                $"SET @ProductId = {ProductId?.ToString() ?? "NULL"}");
            commandText = commandText.Replace("SET @CustomerId = NULL",
                $"SET @CustomerId = {CustomerId?.ToString() ?? "NULL"}");
            commandText = commandText.Replace("SET @CutterId = NULL",
                $"SET @CutterId = {CutterId?.ToString() ?? "NULL"}");
            commandText = commandText.Replace("SET @SalesAgentId = NULL",
                $"SET @SalesAgentId = {SalesAgentId?.ToString() ?? "NULL"}");
            commandText = commandText.Replace("SET @CommercialId = NULL",
                $"SET @CommercialId = {CommercialId?.ToString() ?? "NULL"}");
            commandText = commandText.Replace("SET @CityId = NULL",
                $"SET @CityId = {CityId?.ToString() ?? "NULL"}");
            commandText = commandText.Replace("SET @TransportAreaId = NULL",
                $"SET @TransportAreaId = {TransportAreaId?.ToString() ?? "NULL"}");
            commandText = commandText.Replace("SET @VatId = NULL",
                $"SET @VatId = {VatId?.ToString() ?? "NULL"}");
            commandText = commandText.Replace("SET @CertificationId = NULL",
                $"SET @CertificationId = {CertificationId?.ToString() ?? "NULL"}");
            commandText = commandText.Replace("SET @SeriesId = NULL",
                $"SET @SeriesId = {SeriesId?.ToString() ?? "NULL"}");
            commandText = commandText.Replace("SET @CustomerIssueDateState = NULL",
                $"SET @CustomerIssueDateState = {CustomerIssueDateState?.ToString() ?? "NULL"}");
            commandText = commandText.Replace("SET @CarrierId = NULL",
                $"SET @CarrierId = {CarrierId?.ToString() ?? "NULL"}");
            // The enum is written as its integer value. When the filter is null or All, the
            // placeholder stays, which leaves the variable NULL in the SQL.
            if (InvoiceFilterValue != null && InvoiceFilterValue != InvoiceFilter.All)
            {
                commandText = commandText.Replace("@InvoiceFilterValue = NULL", "@InvoiceFilterValue = " + (int)InvoiceFilterValue);
            }

            if (ProductTransactionStateIds != null && ProductTransactionStateIds.Any())
            {
                // For example, states 2 and 5 give "INSERT INTO @ProductTransactionStateIds(Id)
                // VALUES (2),(5)". The placeholder is a commented-out line, so an empty list
                // leaves it commented and the table variable empty.
                var statesIn = string.Join(",",
                    ProductTransactionStateIds.Select(x => string.Format("({0})", x)));
                commandText = commandText.Replace("--INSERT INTO @ProductTransactionStateIds(Id) VALUES ()", "INSERT INTO @ProductTransactionStateIds(Id) VALUES " + statesIn);
            }
            if (BusinessUnitIds != null && BusinessUnitIds.Any())
            {
                var businessUnitsIn = string.Join(",",
                    BusinessUnitIds.Select(x => string.Format("({0})", x)));
                commandText = commandText.Replace("--INSERT INTO @BusinessUnitIds(Id) VALUES ()", "INSERT INTO @BusinessUnitIds(Id) VALUES " + businessUnitsIn);
            }
            if (DestinationIds != null && DestinationIds.Any())
            {
                var destinationsIn = string.Join(",",
                    DestinationIds.Select(x => string.Format("({0})", x)));
                commandText = commandText.Replace("--INSERT INTO @DestinationIds(Id) VALUES ()", "INSERT INTO @DestinationIds(Id) VALUES " + destinationsIn);
            }

            return commandText;
        }
        /// <summary>
        /// Puts the filtered SQL into the report by swapping its first table for a copy that
        /// carries the new command text. This assumes the template's first table is a command
        /// table.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            var commnadText = GetCommandText();

            string tableName = report.Database.Tables[0].Name;

            CommandTable ct = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable;
            // The copy keeps the first table's other settings, and only its CommandText is
            // replaced before SetTableLocationEx puts it in place of the original.
            CommandTable ctSwap = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CommandTable;
            ctSwap.CommandText = commnadText;
            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(ct, ctSwap);
                // VerifyDatabase makes the report refresh its field list against the new command
                // text. Any failure here or in the swap is passed on to the caller.
                report.VerifyDatabase();
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
