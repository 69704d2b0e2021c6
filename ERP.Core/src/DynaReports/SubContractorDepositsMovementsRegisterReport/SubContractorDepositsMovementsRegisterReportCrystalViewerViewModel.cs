/*
 * Builds a Crystal Reports register of subcontractor deposit movements from a fixed .rpt template
 * and SQL script. The constructor stores the filters. InitializeViewModel loads the template, and
 * SetSqlQuery swaps the text built by GetCommandText into the report's first command table. The
 * Deposit and PrintDate parameters are then filled, each parameter passes through
 * CheckUserPermissions, and the report goes to the viewer. Any exception in this chain ends in a
 * message box.
 */
using System;
using System.Linq;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using ERP.Core.ViewModels.Base;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;

namespace ERP.Core.DynaReports.SubContractorDepositsMovementsRegisterReport
{
    class SubContractorDepositsMovementsRegisterReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        /// <summary>
        /// These mirror the deposit movements register's filters, without a party treatment filter.
        /// Here the start and end dates reach only the SQL, not report parameters.
        /// </summary>
        public int? ProductId { get; set; }
        public int? ProductGroupId { get; set; }
        public int? DepositId { get; set; }
        public int? DepositTypeId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? PrintDate { get; set; }
        public SubContractorDepositsMovementsRegisterReportCrystalViewerViewModel(int? productId, int? productGroupId, int? depositId, int? depositTypeId,
                                                                                    DateTime? startDate, DateTime? endDate, DateTime? printDate)
        {
            ProductId = productId;
            ProductGroupId = productGroupId;
            DepositId = depositId;
            DepositTypeId = depositTypeId;
            StartDate = startDate;
            EndDate = endDate;
            PrintDate = printDate;
        }

        public string GetCommandText()
        {
            // The script is read again on each call. A missing file throws, and the exception ends
            // in InitializeViewModel's message box.
            var commandText = System.IO.File.ReadAllText($"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\\{"SubContractorDepositsMovementsRegisterReport"}\\SubContractorDepositsMovementsRegisterReport.sql");

            // Example: DepositId 5 turns "SET @DepositId = NULL" into "SET @DepositId = 5", and a
            // null DepositId keeps NULL. Replace changes every exact match and changes nothing if
            // the text is absent.
            commandText = commandText.Replace("SET @ProductId = NULL", "SET @ProductId = " + (ProductId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @ProductGroupId = NULL", "SET @ProductGroupId = " + (ProductGroupId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @DepositId = NULL", "SET @DepositId = " + (DepositId?.ToString() ?? "NULL"));
            commandText = commandText.Replace("SET @DepositTypeId = NULL", "SET @DepositTypeId = " + (DepositTypeId?.ToString() ?? "NULL"));

            // A date is written only when it is set, formatted as dd/MM/yyyy inside a CONVERT
            // call. An unset date leaves its "SET ... = NULL" line unchanged.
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

        /// <summary>
        /// Swaps the command of the first report table for the built SQL; errors are passed on to
        /// the caller.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            // The first table must be a command table, or the as casts give null and assigning
            // CommandText throws. Only the clone's command text differs from the old table.
            string commandText = GetCommandText();

            string currentTableName = report.Database.Tables[0].Name;
            CommandTable oldCommandTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable;
            CommandTable commandTable = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CommandTable;
            commandTable.CommandText = commandText;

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
                // The .rpt sits in the same folder as the .sql script read by GetCommandText.
                report.Load($"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\\{"SubContractorDepositsMovementsRegisterReport"}\\{"SubContractorDepositsMovementsRegisterReportCrystal"}.rpt");
                ConfigureCrystalReports(report);

                // Must follow Load, because the swap reads the loaded report's first table.
                SetSqlQuery(report);

                var parameters = report.DataDefinition.ParameterFields;
                foreach (ParameterFieldDefinition parameter in parameters)
                {
                    if (parameter.Name.Equals("Deposit"))
                    {
                        // With no DepositId the parameter gets an empty string. With an id that
                        // matches no row, FirstOrDefault gives null, and null is passed on.
                        var deposit = DepositId.HasValue ? DbContext.Deposits.Where(x => x.Id == DepositId).Select(x => x.Description).FirstOrDefault() : string.Empty;
                        report.SetParameterValue("Deposit", deposit);
                    }

                    // A set PrintDate is passed as the nullable's default ToString text, including
                    // the time. An unset one becomes today as dd/MM/yyyy.
                    if (parameter.Name.Equals("PrintDate"))
                        if (PrintDate.HasValue)
                            report.SetParameterValue("PrintDate", PrintDate.ToString());
                        else
                            report.SetParameterValue("PrintDate", DateTime.Today.ToString("dd/MM/yyyy"));                     

                    // Called for every parameter, whether or not a value was set above.
                    CheckUserPermissions(parameter, report);
                }

                CrystalReportsViewer.ViewerCore.ReportSource = report;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}
