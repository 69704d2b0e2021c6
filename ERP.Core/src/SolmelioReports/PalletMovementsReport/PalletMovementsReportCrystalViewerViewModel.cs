/*
 * Builds and shows the pallet movements Crystal report. A constructor stores the filter values.
 * InitializeViewModel then loads the report template, applies the base configuration and calls
 * SetSqlQuery. SetSqlQuery asks GetCommandText for SQL, built by reading a script from the client
 * templates folder and rewriting its placeholder SET statements with those filters. The rewritten
 * SQL becomes the command text of the report's first table, after which the report's own
 * parameters are filled and the report is handed to the viewer. The filter properties are the only
 * state these steps share, so they must be set before InitializeViewModel runs.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;
using ERP.Core.ViewModels.Base;
using System;
using ERP.Domain.Components.Exporter;
using System.Collections.Generic;
using System.IO;

namespace ERP.Core.SolmelioReports.PalletMovementsReport
{
    /// <summary>
    /// Filter values are read only when InitializeViewModel runs, so changing a property afterwards
    /// does not change a report already shown.
    /// </summary>
    class PalletMovementsReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {

        /// <summary>
        /// The two dates reach the report twice: as report parameters in InitializeViewModel and as
        /// SQL literals in GetCommandText, where the dd-MM-yyyy format keeps only the day part.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? CustomerId { get; set; }
        public int? SupplierId { get; set; }
        public int? DepositId { get; set; }
        public int? DestinationId { get; set; }
        public int? ProductId { get; set; }
        public bool ShouldSeeDetails { get; set; }
        public bool GroupBySubject { get; set; }
        /// <summary>
        /// Sent to the SQL as one quoted string; ToSqlStringLiteral strips one pair of surrounding
        /// single quotes first, so "'1,2'" and "1,2" give the same literal.
        /// </summary>
        public string DestinationOrPlantsIds { get; set; }
        public string PalletmovementFiltersIds { get; set; }
        public int? CarrierId { get; set; }
        public int? SalesAgentId { get; set; }
        public int? CommercialId { get; set; }
        public int? MinBalance { get; set; }
        public int? SubjectId { get; set; }
        public DateTime? StartTransportDateTime { get; set; }
        public DateTime? EndTransportDateTime { get; set; }
        public string Typology { get; set; }

        /// <summary>
        /// Sets every filter except Typology and DestinationId; groupBySubject defaults to true and
        /// shouldSeeDetails to false.
        /// </summary>
        public PalletMovementsReportCrystalViewerViewModel(DateTime? startDate, DateTime? endDate,
            int? customerId, int? supplierId, int? depositId, string destinationOrPlantsIds, int? carrierId,
            int? productId, string palletmovementFiltersIds, int? minBalance,
            int? salesAgentId, int? commercialId, DateTime? startTransportDateTime, DateTime? endTransportDateTime,
            int? subjectId, bool groupBySubject = true, bool shouldSeeDetails = false) {
            StartDate = startDate;
            EndDate = endDate;
            CustomerId = customerId;
            SupplierId = supplierId;
            DepositId = depositId;
            ProductId = productId;
            ShouldSeeDetails = shouldSeeDetails;
            GroupBySubject = groupBySubject;
            DestinationOrPlantsIds = destinationOrPlantsIds;
            PalletmovementFiltersIds = palletmovementFiltersIds;
            CarrierId = carrierId;
            SalesAgentId = salesAgentId;
            CommercialId = commercialId;
            MinBalance = minBalance;
            SubjectId = subjectId;
            StartTransportDateTime = startTransportDateTime;
            EndTransportDateTime = endTransportDateTime;
        }

        /// <summary>
        /// Leaves the carrier, agent, subject, balance, list and transport-date filters null, so
        /// GetCommandText writes NULL for them; here shouldSeeDetails defaults to true, unlike the
        /// other constructor.
        /// </summary>
        public PalletMovementsReportCrystalViewerViewModel(DateTime? startDate, DateTime? endDate, int? customerId, int? supplierId, int? depositId, 
            List<object> destinationModels, int? productId, bool groupBySubject, string kindOfSearch, bool shouldSeeDetails = true)
        {
            StartDate = startDate;
            EndDate = endDate;
            CustomerId = customerId;
            SupplierId = supplierId;
            DepositId = depositId;
            ProductId = productId;
            ShouldSeeDetails = shouldSeeDetails;

            Typology = kindOfSearch;
            GroupBySubject = groupBySubject;
        }

        public override void InitializeViewModel()
        {
            // Any failure while loading or filling the report is shown to the user, leaving the
            // viewer without a report source.
            try
            {
                var report = new ReportDocument();

                report.Load($"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\\PalletMovementsReport\\PalletMovementsCrystal.rpt");

                ConfigureCrystalReports(report);

                // The command text is swapped before parameters are set, so the report runs
                // against the filtered SQL.
                SetSqlQuery(report);

                //Get parameters from report and assign data to them.
                ParameterFieldDefinitions crParameterFieldDefinitions = report.DataDefinition.ParameterFields;
                // Only parameters the template declares are set, so a parameter missing from the
                // .rpt is simply skipped rather than set by name.
                foreach (ParameterFieldDefinition crParameterFieldDefinition in crParameterFieldDefinitions)
                {
                    if (crParameterFieldDefinition.Name.Equals("GroupBySubject")) report.SetParameterValue("GroupBySubject", GroupBySubject);
                    if (crParameterFieldDefinition.Name.Equals("ShouldSeeDetails")) report.SetParameterValue("ShouldSeeDetails", ShouldSeeDetails);
                    if (crParameterFieldDefinition.Name.Equals("StartDate")) report.SetParameterValue("StartDate", StartDate);
                    if (crParameterFieldDefinition.Name.Equals("EndDate")) report.SetParameterValue("EndDate", EndDate);


                    CheckUserPermissions(crParameterFieldDefinition, report);
                }
                CrystalReportsViewer.ViewerCore.ReportSource = report;
            }
            catch(Exception ex) { System.Windows.MessageBox.Show(ex.Message); }
        }

        public string GetCommandText()
        {
            string commandText = File.ReadAllText($"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\\PalletMovementsReport\\PalletMovementsReport.sql");

            // Dates are written as dd-MM-yyyy and read back with SQL Server style 105, which
            // expects day, month, year in that order; a null date leaves the placeholder as NULL.
            if (StartDate != null) commandText = commandText.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" + StartDate?.ToString("dd-MM-yyyy") + "', 105)");
            if (EndDate != null) commandText = commandText.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");

            commandText = commandText.Replace("SET @CustomerId = NULL", "SET @CustomerId = " + (CustomerId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @SupplierId = NULL", "SET @SupplierId = " + (SupplierId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @DepositId = NULL", "SET @DepositId = " + (DepositId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @ProductId = NULL", "SET @ProductId = " + (ProductId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @CarrierId = NULL", "SET @CarrierId = " + (CarrierId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @MinBalance = NULL", "SET @MinBalance = " + (MinBalance?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @SalesAgentId = NULL", "SET @SalesAgentId = " + (SalesAgentId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @CommercialId = NULL", "SET @CommercialId = " + (CommercialId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @SubjectId = NULL", "SET @SubjectId = " + (SubjectId?.ToString() ?? "NULL"));


            if (StartTransportDateTime != null) commandText = commandText.Replace("SET @StartTransportDateTime = NULL", "SET @StartTransportDateTime = CONVERT(datetime, '" + StartTransportDateTime?.ToString("dd-MM-yyyy") + "', 105)");
            if (EndTransportDateTime != null) commandText = commandText.Replace("SET @EndTransportDateTime = CONVERT(datetime, '29-03-2022', 105)", "SET @EndTransportDateTime = CONVERT(datetime, '" + (EndTransportDateTime?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");

            // List filters go through ToSqlStringLiteral so embedded quotes are doubled and the
            // value stays a single SQL string; a null list writes NULL.
            commandText = commandText.Replace("SET @DestinationsId = NULL", "SET @DestinationsId = " + ToSqlStringLiteral(DestinationOrPlantsIds));
            commandText = commandText.Replace("SET @PalletMovementsFilterIds = NULL", "SET @PalletMovementsFilterIds = " + ToSqlStringLiteral(PalletmovementFiltersIds));

            // Boolean placeholders default to 1 in the script, so each is rewritten to 1 or 0.
            commandText = commandText.Replace("SET @GroupBySubject = 1", "SET @GroupBySubject = " + (GroupBySubject ? "1" : "0"));

            // Neither constructor sets DestinationId, so unless it is assigned afterwards this
            // writes NULL.
            commandText = commandText.Replace("SET @DestinationId = NULL", "SET @DestinationId = " + (DestinationId?.ToString() ?? "NULL"));

            commandText = commandText.Replace("SET @ShouldSeeDetails = 1", $"SET @ShouldSeeDetails = {(ShouldSeeDetails ? 1 : 0)}");

            // Quotes inside the typology are doubled to keep one SQL string, e.g. a'b becomes
            // 'a''b'.
            if (!string.IsNullOrEmpty(Typology)) commandText = commandText.Replace("SET @Typology = NULL", $"SET @Typology = '{Typology.Replace("'", "''")}'");

            return commandText;
        }

        /// <summary>
        /// Turns a value into a quoted SQL literal: null gives NULL, and one pair of outer quotes
        /// is removed before inner quotes are doubled. Example: 'a'b' loses its outer pair to a'b
        /// and yields 'a''b'. A lone quote is shorter than two characters, so it is kept and yields
        /// ''''.
        /// </summary>
        private static string ToSqlStringLiteral(string value)
        {
            if (value == null) return "NULL";
            if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'")) value = value.Substring(1, value.Length - 2);
            return "'" + value.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Swaps the SQL behind the report's first database table: a deep clone of that command
        /// table receives the new text, and SetTableLocationEx replaces the original with it. The
        /// first table must be a command table, otherwise the cast yields null and assigning
        /// CommandText throws.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            var commandText = GetCommandText();
            var tableName = report.Database.Tables[0].Name;
            var crTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable;
            var crTableClone = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CommandTable;
            crTableClone.CommandText = commandText;
            try
            {
                // Any exception here propagates to InitializeViewModel, which shows its message in
                // a message box.
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(crTable, crTableClone);
            }
            catch(Exception) { throw; }
        }
    }
}
