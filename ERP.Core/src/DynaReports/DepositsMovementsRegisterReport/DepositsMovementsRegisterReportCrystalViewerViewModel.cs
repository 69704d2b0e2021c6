/*
 * Builds a Crystal Reports register of deposit movements from a SQL script and an .rpt template.
 * The constructor only stores the filters. InitializeViewModel loads the template and calls
 * SetSqlQuery, which writes the filter values into the script through GetCommandText and swaps the
 * result into the report's first table. It then fills the Deposit, PrintDate, StartDate and
 * EndDate report parameters and passes every parameter to CheckUserPermissions before handing the
 * report to the viewer.
 */
using System;
using System.Linq;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using ERP.Core.ViewModels.Base;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;

namespace ERP.Core.DynaReports.DepositsMovementsRegisterReport
{
    class DepositsMovementsRegisterReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {  
        /// <summary>
        /// A null filter leaves its NULL placeholder in the script unchanged, so the script
        /// receives NULL for it.
        /// </summary>
        public int? ProductId { get; set; }
        public int? ProductGroupId { get; set; }
        public int? DepositId { get; set; }
        public int? DepositTypeId { get; set; }
        public int? PartyTreatmentId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? PrintDate { get; set; }
        public DepositsMovementsRegisterReportCrystalViewerViewModel(int? productId, int? productGroupId, int? depositId, int? depositTypeId, int? partyTreatmentId,
                                                                    DateTime? startDate, DateTime? endDate, DateTime? printDate)
        {
            ProductId = productId;
            ProductGroupId = productGroupId;
            DepositId = depositId;
            DepositTypeId = depositTypeId;
            PartyTreatmentId = partyTreatmentId;
            StartDate = startDate;
            EndDate = endDate;
            PrintDate = printDate;
        }

        public string GetCommandText()
        {
            // The script is read again on each call from the client templates folder. A missing
            // file makes ReadAllText throw, and that exception ends in InitializeViewModel's
            // message box.
            var commandText = System.IO.File.ReadAllText($"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\\{"DepositsMovementsRegisterReport"}\\DepositsMovementsRegisterReport.sql");

            // Replace changes every exact occurrence of the placeholder and changes nothing if the
            // script's text differs, even in spacing. Example: ProductId 42 turns "SET @ProductId
            // = NULL" into "SET @ProductId = 42".
            commandText = commandText.Replace("SET @ProductId = NULL", "SET @ProductId = " + (ProductId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @ProductGroupId = NULL", "SET @ProductGroupId = " + (ProductGroupId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @DepositId = NULL", "SET @DepositId = " + (DepositId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @DepositTypeId = NULL", "SET @DepositTypeId = " + (DepositTypeId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @PartyTreatmentId = NULL", "SET @PartyTreatmentId = " + (PartyTreatmentId?.ToString() ?? "NULL"));

            // A date is written only when it is set, formatted day first and wrapped in a CONVERT
            // call. When unset, the script keeps "SET @StartDate = NULL".
            if (StartDate.HasValue)
            {
                commandText = commandText.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" + (StartDate?.ToString("dd/MM/yyyy") ?? DateTime.Today.AddMonths(-1).ToString("dd/MM/yyyy")) + "', 105)");
            }
            if (EndDate.HasValue)
            {
                commandText = commandText.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" + (EndDate?.ToString("dd/MM/yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }
            // When App.IsF1 is false, the @F1 placeholder becomes 0; when it is true, the
            // placeholder stays NULL.
            if (!App.IsF1)
                commandText = commandText.Replace("@F1 = NULL", "@F1 = 0");

            return commandText;
        } 
          
        public void SetSqlQuery(ReportDocument report)
        {
            string commandText = GetCommandText();

            string currentTableName = report.Database.Tables[0].Name;
            // The template's first table must be a command table: otherwise the as casts give null
            // and assigning CommandText throws before the swap. The clone keeps the old table's
            // settings and only its command text changes.
            CommandTable oldCommandTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable;
            CommandTable commandTable = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CommandTable;
            commandTable.CommandText = commandText;

            // Failures here are passed on to the caller, so a report with the template command is not shown.
            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(oldCommandTable, commandTable);
                report.VerifyDatabase();
            }
            catch (Exception)
            {
                throw;
            }
        }
        public override void InitializeViewModel()
        {
            try
            {
                ReportDocument report = new ReportDocument();
                // The .rpt is looked up in the same DepositsMovementsRegisterReport folder as the
                // .sql script.
                report.Load($"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\\{"DepositsMovementsRegisterReport"}\\{"DepositsMovementsRegisterReportCrystal"}.rpt");
                ConfigureCrystalReports(report);

                // SetSqlQuery must run after Load because it reads the loaded report's first
                // table.
                SetSqlQuery(report);

                var parameters = report.DataDefinition.ParameterFields;
                foreach (ParameterFieldDefinition parameter in parameters)
                {
                    if (parameter.Name.Equals("Deposit"))
                    {
                        // With no DepositId the Deposit parameter gets an empty string. With an id
                        // that matches no row, FirstOrDefault yields null, and null is passed on.
                        var deposit = DepositId.HasValue ? DbContext.Deposits.Where(x => x.Id == DepositId).Select(x => x.Description).FirstOrDefault() : string.Empty;
                        report.SetParameterValue("Deposit", deposit);
                    }

                    // A set PrintDate is passed as the nullable's default ToString text, which
                    // includes the time. An unset one becomes today as dd/MM/yyyy. StartDate and
                    // EndDate below follow the same pattern, falling back to one month before
                    // today and to today.
                    if (parameter.Name.Equals("PrintDate"))
                        if (PrintDate.HasValue)
                            report.SetParameterValue("PrintDate", PrintDate.ToString());
                        else
                            report.SetParameterValue("PrintDate", DateTime.Today.ToString("dd/MM/yyyy"));
                    if (parameter.Name.Equals("StartDate"))
                        if (StartDate.HasValue)
                            report.SetParameterValue("StartDate", StartDate.ToString());
                        else
                            report.SetParameterValue("StartDate", DateTime.Today.AddMonths(-1).ToString("dd/MM/yyyy"));
                    if (parameter.Name.Equals("EndDate"))
                        if (EndDate.HasValue)
                            report.SetParameterValue("EndDate", EndDate.ToString());
                        else
                            report.SetParameterValue("EndDate", DateTime.Today.ToString("dd/MM/yyyy"));

                    // Runs for every parameter, including those that received no value above.
                    CheckUserPermissions(parameter, report);
                }

                // Any failure in loading or setup is shown to the user; the viewer then shows no report.
                CrystalReportsViewer.ViewerCore.ReportSource = report;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}
