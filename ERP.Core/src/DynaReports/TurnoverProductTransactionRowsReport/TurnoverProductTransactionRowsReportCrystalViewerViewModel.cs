/*
 * Builds the filters for a Crystal Reports turnover report over product transaction rows and loads
 * that report into the viewer. The constructor stores every filter value and also turns the
 * non-null ones into a Crystal record selection formula. GetCommandText chooses a SQL script from
 * the client templates folder and writes the filter values into its placeholder declarations.
 * InitializeViewModel loads the template and tries SetSqlQuery to swap in that script. If the swap
 * does not succeed, the record selection formula is applied instead, so each filter set has two
 * forms that are kept side by side.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CrystalDecisions.CrystalReports.Engine;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using Infralution.Localization.Wpf;
using CrystalDecisions.ReportAppServer.DataDefModel;
using System.IO;

namespace ERP.Core.DynaReports.TurnoverProductTransactionRowsReport
{
    class TurnoverProductTransactionRowsReportCrystalViewerViewModel : ViewModels.Base.BaseCrystalViewerViewModel
    {
        /// <summary>
        /// Crystal formula of AND-joined conditions built by the constructor. It is an empty string
        /// when no filter contributes a condition, because string.Join over an empty list returns
        /// "". InitializeViewModel applies it only when the SQL command swap fails, and it always
        /// applies it to the subreport.
        /// </summary>
        public string RecordSelectionFormula { get; set; }
        public int? ProductTransactionRowsProductFilterId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? StartInvoiceDate { get; set; }
        public DateTime? EndInvoiceDate { get; set; }
        public DateTime? StartInvoicePaymentDate { get; set; }
        public DateTime? EndInvoicePaymentDate { get; set; }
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
        public int? SeriesId { get; set; }
        public InvoiceFilter? InvoiceFilterValue { get; set; }
        /// <summary>
        /// For each of these lists, null or empty means no restriction; a non-empty list becomes an
        /// OR group in the formula or an INSERT of rows into a table variable in the SQL script.
        /// </summary>
        public List<int> ProductTransactionStateIds { get; set; }
        public List<int> BusinessUnitIds { get; set; }
        public List<int> DestinationIds { get; set; }
        public string TemplatePath { get; set; }
        public int? CarrierId { get; set; }
        public int? CustomerIssueDateState { get; set; }

        /// <summary>
        /// Copies every argument into its property and then builds RecordSelectionFormula from the
        /// arguments that are non-null. templatePath must be non-null, because Contains and IndexOf
        /// are called on it here and in GetCommandText. The payment dates, series, business units
        /// and destinations are carried only into GetCommandText and add nothing to the formula.
        /// </summary>
        public TurnoverProductTransactionRowsReportCrystalViewerViewModel(
            string templatePath,
            int? productTransactionRowsProductFilterId,
            DateTime? startDate,
            DateTime? endDate,
            DateTime? startInvoiceDate,
            DateTime? endInvoiceDate,
            DateTime? startInvoicePaymentDate,
            DateTime? endInvoicePaymentDate,
            int? customerId,
            int? salesAgentid,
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
            TemplatePath = templatePath;
            StartDate = startDate;
            EndDate = endDate;
            StartInvoiceDate = startInvoiceDate;
            EndInvoiceDate = endInvoiceDate;
            StartInvoicePaymentDate = startInvoicePaymentDate;
            EndInvoicePaymentDate = endInvoicePaymentDate;
            CustomerId = customerId;
            SalesAgentId = salesAgentid;
            CommercialId = commercialId;
            ProductId = productId;
            ProductGroupId = productGroupId;
            ProductCategoryId = productCategoryId;
            CutterId = cutterId;
            CityId = cityId;
            TransportAreaId = transportAreaId;
            ProductTransactionStateIds = productTransactionStateIds;
            BusinessUnitIds = businessUnitIds;
            DestinationIds = destinationIds;
            VatId = vatId;
            CertificationId = certificationId;
            InvoiceFilterValue = invoiceFilterValue;
            ProductTransactionRowsProductFilterId = productTransactionRowsProductFilterId;
            SeriesId = seriesId;
            CustomerIssueDateState = customerIssueDateState;

            CarrierId = carrierId;

            // Each active filter adds one self-contained condition, and the conditions are joined
            // with " AND " at the end. Their order therefore does not change the result.
            List<string> conditions = new List<string>();

            if (productTransactionRowsProductFilterId != null)
            {
                // Both ids are read from application settings at construction time. The filter id
                // is compared with them, and any other non-null id falls through to the third
                // RowType value.
                int sheetsId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionRowsProductFilter:Sheets");
                int boxesId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionRowsProductFilter:Boxes");

                if (productTransactionRowsProductFilterId == sheetsId)
                {
                    conditions.Add("{TurnoverProductTransactionRowsReport.RowType} =  \'Fogli\'");
                }
                else if (productTransactionRowsProductFilterId == boxesId)
                {
                    conditions.Add("{TurnoverProductTransactionRowsReport.RowType} =  \'Scatole\'");
                }
                else
                {
                    conditions.Add("{TurnoverProductTransactionRowsReport.RowType} =  \'Altro\'");
                }
            }

            if (startDate != null)
            {
                // Only year, month and day are passed to Crystal's Date(), without leading zeros
                // and with the time of day dropped. For example, March 5 of year Y becomes
                // Date(Y,3,5).
                conditions.Add("{TurnoverProductTransactionRowsReport.DocumentDate} >= Date(" + startDate.Value.Year + "," + startDate.Value.Month + "," + startDate.Value.Day + ")");
            }

            if (endDate != null)
            {
                conditions.Add("{TurnoverProductTransactionRowsReport.DocumentDate} <= Date(" + endDate.Value.Year + "," + endDate.Value.Month + "," + endDate.Value.Day + ")");
            }

            if(startInvoiceDate != null)
            {
                conditions.Add("{TurnoverProductTransactionRowsReport.InvoiceDate} >= Date(" + startInvoiceDate.Value.Year + "," + startInvoiceDate.Value.Month + "," + startInvoiceDate.Value.Day + ")");
            }

            if (endInvoiceDate != null)
            {
                conditions.Add("{TurnoverProductTransactionRowsReport.InvoiceDate} <= Date(" + endInvoiceDate.Value.Year + "," + endInvoiceDate.Value.Month + "," + endInvoiceDate.Value.Day + ")");
            }

            if (customerId != null)
            {
                conditions.Add("{TurnoverProductTransactionRowsReport.CustomerId} =  " + customerId);
            }

            // The sales agent condition is added only when the template path contains "Commission"
            // (an ordinal, case-sensitive match). GetCommandText, by contrast, substitutes
            // SalesAgentId for every template.
            if (TemplatePath.Contains("Commission") && salesAgentid != null)
            {
                conditions.Add("{TurnoverProductTransactionRowsReport.SalesAgentId} =  " + salesAgentid);
            }

            if (productGroupId != null)
            {
                conditions.Add("{TurnoverProductTransactionRowsReport.ProductGroupId} =  " + productGroupId);
            }

            if (productId != null)
            {
                conditions.Add("{TurnoverProductTransactionRowsReport.ProductId} =  " + productId);
            }

            if (productCategoryId != null)
            {
                conditions.Add("{TurnoverProductTransactionRowsReport.ProductCategoryId} =  " + productCategoryId);
            }

            if (cutterId != null)
            {
                conditions.Add("{TurnoverProductTransactionRowsReport.CutterId} =  " + cutterId);
            }

            if (commercialId != null)
            {
                conditions.Add("{TurnoverProductTransactionRowsReport.CommercialId} =  " + commercialId);
            }

            // These conditions refer to fields of the Comando table rather than the
            // TurnoverProductTransactionRowsReport table, so the template must expose both.
            if (cityId != null)
            {
                conditions.Add("{Comando.DestinationCityId} =  " + cityId);
            }

            if (transportAreaId != null)
            {
                conditions.Add("{Comando.DestinationTransportAreaId} =  " + transportAreaId);
            }

            if (vatId != null)
            {
                conditions.Add("{Comando.VatId} =  " + vatId);
            }

            if (certificationId != null)
            {
                conditions.Add("{Comando.CertificationId} =  " + certificationId);
            }

            if (carrierId.HasValue)
            {
                conditions.Add("{Comando.CarrierId} =  " + carrierId);
            }
            // A value of 1 keeps rows with no IssueDate and 2 keeps rows that have one. Any other
            // value adds no condition.
            if (customerIssueDateState.HasValue)
            {
                if (customerIssueDateState.Value == 1)
                {
                    conditions.Add("ISNULL({Comando.IssueDate})");
                }

                if (customerIssueDateState.Value == 2)
                {
                    conditions.Add("NOT ISNULL({Comando.IssueDate})");
                }
            }

            // A null value or All adds nothing. Invoiced requires HasInvoice = 1, and every other
            // enum value requires HasInvoice = 0.
            if (invoiceFilterValue != null && invoiceFilterValue != InvoiceFilter.All)
            {
                if (invoiceFilterValue == InvoiceFilter.Invoiced)
                {
                    conditions.Add("{Comando.HasInvoice} = 1");
                }
                else
                {
                    conditions.Add("{Comando.HasInvoice} = 0");
                }
            }

            if (productTransactionStateIds != null && productTransactionStateIds.Any())
            {
                // For ids [3, 7] this gives "({...StateId} =  3 OR {...StateId} =  7)". The
                // enclosing parentheses keep the ORs from mixing with the surrounding ANDs.
                string condition = string.Join(" OR ", productTransactionStateIds.Select(x => "{TurnoverProductTransactionRowsReport.StateId} =  " + x));
                conditions.Add("(" + condition + ")");
            }

            RecordSelectionFormula = string.Join(" AND ", conditions);
        }

        public string GetCommandText()
        {
            string fileName = "TurnoverProductTransactionRowsReport.sql";

            // An alternative script is used only if its file exists; otherwise the default file
            // name is kept. The Recap check runs second, so a path containing both words picks the
            // Recap script when that file exists.
            if (TemplatePath.IndexOf("Commission") != -1)
            {
                if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\TurnoverProductTransactionRowsReport\\CommissionTurnoverProductTransactionRowsReport.sql"))
                {
                    fileName = "CommissionTurnoverProductTransactionRowsReport.sql";
                }   
            }

            if (TemplatePath.IndexOf("Recap") != -1)
            {
                if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\TurnoverProductTransactionRowsReport\\TurnoverProductTransactionRowsRecapCrystal.sql"))
                {
                    fileName = "TurnoverProductTransactionRowsRecapCrystal.sql";
                }
            }

            // The default script is not checked for existence, so a missing file makes ReadAllText
            // throw. That exception is not caught in SetSqlQuery and reaches the message box in
            // InitializeViewModel.
            string recapCrystalQuery = System.IO.File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\TurnoverProductTransactionRowsReport\\" + fileName);

            if (recapCrystalQuery.IndexOf("CREATE OR ALTER") != -1 || string.IsNullOrWhiteSpace(recapCrystalQuery))
            {
                return string.Empty;
            }

            // When App.IsF1 is true the script text is left unchanged. When it is false, every
            // "@IsF1 = 1" is rewritten to "@IsF1 = 0".
            if (!App.IsF1)
            {
                recapCrystalQuery = recapCrystalQuery.Replace("@IsF1 = 1", "@IsF1 = 0");
            }

            // The integer filters use IsNullOrZero rather than the constructor's null check. For
            // values where it returns true, the script keeps its NULL default.
            if (!ProductTransactionRowsProductFilterId.IsNullOrZero())
            {
                recapCrystalQuery = recapCrystalQuery.Replace("@ProductTransactionRowsProductFilterId = NULL", "@ProductTransactionRowsProductFilterId = " + ProductTransactionRowsProductFilterId);
            }

            if (StartDate != null)
            {
                // The date is written as dd-MM-yyyy text, and SQL Server's CONVERT style 105
                // parses exactly that day-month-year order with dashes. This keeps the conversion
                // independent of the server's language settings.
                string formattedStartDate = "CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                recapCrystalQuery = recapCrystalQuery.Replace("@StartDate = NULL", "@StartDate = " + formattedStartDate);
            }

            if (EndDate != null)
            {
                string formattedEndDate = "CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                recapCrystalQuery = recapCrystalQuery.Replace("@EndDate = NULL", "@EndDate = " + formattedEndDate);
            }

            if (StartInvoiceDate != null)
            {
                string formattedStartInvoiceDate = "CONVERT(datetime, '" + (StartInvoiceDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                recapCrystalQuery = recapCrystalQuery.Replace("@StartInvoiceDate = NULL", "@StartInvoiceDate = " + formattedStartInvoiceDate);
            }

            if (EndInvoiceDate != null)
            {
                string formattedEndInvoiceDate = "CONVERT(datetime, '" + (EndInvoiceDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                recapCrystalQuery = recapCrystalQuery.Replace("@EndInvoiceDate = NULL", "@EndInvoiceDate = " + formattedEndInvoiceDate);
            }

            if (StartInvoicePaymentDate != null)
            {
                string formattedStartInvoicePaymentDate = "CONVERT(datetime, '" + (StartInvoicePaymentDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                recapCrystalQuery = recapCrystalQuery.Replace("@StartInvoicePaymentDate = NULL", "@StartInvoicePaymentDate = " + formattedStartInvoicePaymentDate);
            }

            if (EndInvoicePaymentDate != null)
            {
                string formattedEndInvoicePaymentDate = "CONVERT(datetime, '" + (EndInvoicePaymentDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                recapCrystalQuery = recapCrystalQuery.Replace("@EndInvoicePaymentDate = NULL", "@EndInvoicePaymentDate = " + formattedEndInvoicePaymentDate);
            }

            if (!CustomerId.IsNullOrZero())
            {
                recapCrystalQuery = recapCrystalQuery.Replace("@CustomerId = NULL", "@CustomerId = " + CustomerId);
            }

            if (!SalesAgentId.IsNullOrZero())
            {
                recapCrystalQuery = recapCrystalQuery.Replace("@SalesAgentId = NULL", "@SalesAgentId = " + SalesAgentId);
            }

            if (!ProductCategoryId.IsNullOrZero())
            {
                recapCrystalQuery = recapCrystalQuery.Replace("@ProductCategoryId = NULL", "@ProductCategoryId = " + ProductCategoryId);
            }

            if (!ProductId.IsNullOrZero())
            {
                recapCrystalQuery = recapCrystalQuery.Replace("@ProductId = NULL", "@ProductId = " + ProductId);
            }

            if (!ProductGroupId.IsNullOrZero())
            {
                recapCrystalQuery = recapCrystalQuery.Replace("@ProductGroupId = NULL", "@ProductGroupId = " + ProductGroupId);
            }

            if (!CutterId.IsNullOrZero())
            {   
                recapCrystalQuery = recapCrystalQuery.Replace("@CutterId = NULL", "@CutterId = " + CutterId);
            }

            if (!SeriesId.IsNullOrZero())
            {
                recapCrystalQuery = recapCrystalQuery.Replace("@SeriesId = NULL", "@SeriesId = " + SeriesId);
            }

            if (!CarrierId.IsNullOrZero())
            {
                recapCrystalQuery = recapCrystalQuery.Replace("@CarrierId = NULL", "@CarrierId = " + CarrierId);
            }

            if (!CustomerIssueDateState.IsNullOrZero())
            {
                recapCrystalQuery = recapCrystalQuery.Replace("@CustomerIssueDateState = NULL", "@CustomerIssueDateState = " + CustomerIssueDateState);
            }

            // For ids [3, 7] the commented placeholder line becomes "INSERT INTO
            // @ProductTransactionStateIds(Id) VALUES (3),(7)". Removing the leading "--" is what
            // activates the insert, so the script must contain that line verbatim.
            if (ProductTransactionStateIds != null && ProductTransactionStateIds.Any())
            {
                string productTransactionStatesCondition = string.Join(",", ProductTransactionStateIds.Select(x => string.Format("({0})", x)));
                recapCrystalQuery = recapCrystalQuery.Replace("--INSERT INTO @ProductTransactionStateIds(Id) VALUES ()", "INSERT INTO @ProductTransactionStateIds(Id) VALUES " + productTransactionStatesCondition);
            }

            if (!CommercialId.IsNullOrZero())
            {
                recapCrystalQuery = recapCrystalQuery.Replace("@CommercialId = NULL", "@CommercialId = " + CommercialId);
            }

            if (!CityId.IsNullOrZero())
            {
                recapCrystalQuery = recapCrystalQuery.Replace("@CityId = NULL", "@CityId = " + CityId);
            }

            if (!TransportAreaId.IsNullOrZero())
            {
                recapCrystalQuery = recapCrystalQuery.Replace("@TransportAreaId = NULL", "@TransportAreaId = " + TransportAreaId);
            }

            if (!VatId.IsNullOrZero())
            {
                recapCrystalQuery = recapCrystalQuery.Replace("@VatId = NULL", "@VatId = " + VatId);
            }

            if (!CertificationId.IsNullOrZero())
            {
                recapCrystalQuery = recapCrystalQuery.Replace("@CertificationId = NULL", "@CertificationId = " + CertificationId);
            }

            // The enum is written as its integer value. Null and All leave the placeholder at
            // NULL, matching the formula's behaviour.
            if (InvoiceFilterValue != null && InvoiceFilterValue != InvoiceFilter.All)
            {
                recapCrystalQuery = recapCrystalQuery.Replace("@InvoiceFilterValue = NULL", "@InvoiceFilterValue = " + (int)InvoiceFilterValue);
            }

            if (BusinessUnitIds != null && BusinessUnitIds.Any())
            {
                string businessUnitsCondition = string.Join(",", BusinessUnitIds.Select(x => string.Format("({0})", x)));
                recapCrystalQuery = recapCrystalQuery.Replace("--INSERT INTO @BusinessUnitIds(Id) VALUES ()", "INSERT INTO @BusinessUnitIds(Id) VALUES " + businessUnitsCondition);
            }

            if(DestinationIds != null && DestinationIds.Any())
            {
                string destinationsCondition = string.Join(",", DestinationIds.Select(x => string.Format("({0})", x)));
                recapCrystalQuery = recapCrystalQuery.Replace("--INSERT INTO @DestinationIds(Id) VALUES ()", "INSERT INTO @DestinationIds(Id) VALUES " + destinationsCondition);
            }

            return recapCrystalQuery;
        }

        /// <summary>
        /// Returns false when GetCommandText yields nothing. Otherwise it clones the first command
        /// table of the report with Clone(true), gives the copy the new command text, and swaps it
        /// in with SetTableLocationEx. If the first table is not a CommandTable, the casts yield
        /// null. Exceptions from the swap or from VerifyDatabase are turned into false so that the
        /// caller can fall back to the formula, but exceptions from reading the script are not.
        /// </summary>
        public bool SetSqlQuery(ReportDocument report)
        {
            string recapCrystalQuery = GetCommandText();

            if(string.IsNullOrWhiteSpace(recapCrystalQuery))
            {
                return false;
            }

            string tableName = report.Database.Tables[0].Name;

            CommandTable actualTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable;
            CommandTable newTable = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CommandTable;
            newTable.CommandText = recapCrystalQuery;

            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(actualTable, newTable);
                report.VerifyDatabase();

                return true;
            }
            catch (Exception)
            {

                return false;
            }
        }

        /// <summary>
        /// Loads the template, configures it, installs either the SQL command or the selection
        /// formula, and sets the date parameters. Each step runs inside one try, so any failure
        /// shows a message box and leaves the viewer without a report source.
        /// </summary>
        public override void InitializeViewModel()
        {
            try
            {
                ReportDocument report = new ReportDocument();
                report.Load(TemplatePath);

                ConfigureCrystalReports(report);

                // When the SQL swap succeeds, the filters already live in the query text and no
                // formula is applied to the main report.
                if (!SetSqlQuery(report))
                {
                    report.RecordSelectionFormula = RecordSelectionFormula;
                }
                
                var param = report.DataDefinition.ParameterFields;

                foreach (ParameterFieldDefinition p in param)
                {
                    if (p.Name.Equals("StartDate"))
                    {
                        // StartDate is passed as text. In a custom format string "/" is the
                        // current culture's date separator, so the exact text depends on culture.
                        // It falls back to StartInvoiceDate and then to an empty string.
                        report.SetParameterValue("StartDate", StartDate != null ? StartDate.Value.ToString("dd/MM/yyyy") : StartInvoiceDate == null ? string.Empty : StartInvoiceDate.Value.ToString("dd/MM/yyyy"));
                    }

                    if (p.Name.Equals("EndDate"))
                    {
                        // Unlike StartDate, EndDate is passed as a DateTime value. It falls back
                        // to EndInvoiceDate and then to today's date.
                        report.SetParameterValue("EndDate", EndDate != null ? EndDate : EndInvoiceDate != null ? EndInvoiceDate : DateTime.Today);
                    }

                    // CheckUserPermissions runs for every parameter field, whether or not it
                    // matched StartDate or EndDate.
                    CheckUserPermissions(p, report);
                }

                //subreport settings
                if (report.Subreports.Count > 0)
                {
                    foreach (ReportDocument reportDocument in report.Subreports)
                    {
                        report.OpenSubreport("ProductCategoryTurnoverProductTransactionRowsReport").RecordSelectionFormula = RecordSelectionFormula;
                    }
                }

                // The report is handed to the viewer only after all of the setup above has
                // completed without an exception.
                CrystalReportsViewer.ViewerCore.ReportSource = report;
            }
            catch (Exception ex)
            {
                // Any exception, including a missing SQL script or a template that fails to load,
                // is reported only by its message text.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}
