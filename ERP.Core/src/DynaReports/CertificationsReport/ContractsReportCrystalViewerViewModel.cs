/*
 * Builds and shows the contract rows Crystal report. InitializeViewModel loads the template, calls
 * ConfigureCrystalReports, then calls SetSqlQuery. SetSqlQuery takes the companion SQL script from
 * GetCommandText, where each "SET @X = NULL" line is replaced by a literal if its filter has a
 * value, and puts that text into the template's first command table. Next, each report parameter
 * is visited: ContractEndDate is given a value and every parameter is passed to
 * CheckUserPermissions. Only then does the report reach the viewer, and any exception along the
 * way ends in a message box.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.IO;

namespace ERP.Core.DynaReports.CertificationsReport
{
    /// <summary>
    /// Contract rows report; filters are written into the template's SQL script before it is shown.
    /// </summary>
    public class ContractsReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public string RecordSelectionFormula { get; set; }
        public DateTime? ContractStartDate { get; set; }
        public DateTime? ContractEndDate { get; set; }
        public DateTime? ExpirationStartDate { get; set; }
        public DateTime? ExpirationEndDate { get; set; }
        public int? CustomerId { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? ProductId { get; set; }
        public int? ProductGroupId { get; set; }
        public string ContractNumber { get; set; }

        /// <summary>
        /// Only stores the filters; nothing is read from disk until InitializeViewModel runs, so
        /// property changes made before that call still reach the SQL.
        /// </summary>
        public ContractsReportCrystalViewerViewModel(
            DateTime? contractStartDate,
            DateTime? contractEndDate,
            DateTime? expirationStartDate,
            DateTime? expirationEndDate,
            int? customerId,
            int? productCategoryId,
            int? productId,
            int? productGroupId,
            string contractNumber)
        {
            ContractStartDate = contractStartDate;
            ContractEndDate = contractEndDate;
            ExpirationStartDate = expirationStartDate;
            ExpirationEndDate = expirationEndDate;
            CustomerId = customerId;
            ProductCategoryId = productCategoryId;
            ProductGroupId = productGroupId;
            ProductId = productId;
            ContractNumber = contractNumber;
        }

        public override void InitializeViewModel()
        {
            try
            {
                ReportDocument report = new ReportDocument();

                // The template and the SQL script read by GetCommandText live in the same client
                // folder, so the two files must be present together.
                report.Load(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\ContractRowsReport\ContractRowsReportCrystal.rpt");

                ConfigureCrystalReports(report);

                // SetSqlQuery has to run before the parameters are set.
                SetSqlQuery(report);

                ParameterFieldDefinitions parameterFieldDefinitions = report.DataDefinition.ParameterFields;

                // Each parameter goes to CheckUserPermissions, but ContractEndDate is the only one
                // given a value in this loop.
                foreach (ParameterFieldDefinition parameter in parameterFieldDefinitions)
                {
                    if (parameter.Name.Equals("ContractEndDate"))
                    {
                        // When no end date is chosen, the report parameter shows today, while the
                        // SQL variable stays NULL because GetCommandText skips it.
                        if (ContractEndDate != null)
                        {
                            report.SetParameterValue("ContractEndDate", ContractEndDate);
                        }
                        else
                        {
                            report.SetParameterValue("ContractEndDate", DateTime.Today);
                        }
                    }

                    CheckUserPermissions(parameter, report);
                }

                // Reached only if loading, the SQL swap and the parameter loop all succeeded;
                // otherwise the viewer gets no new source.
                CrystalReportsViewer.ViewerCore.ReportSource = report;

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        public string GetCommandText()
        {
            // Each filter is applied by exact text replacement, so a placeholder whose spacing or
            // casing differs in the script is left untouched and that filter stays NULL.
            string commandtext = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\ContractRowsReport\ContractRowsReport.sql");

            if (ContractStartDate != null)
            {
                // Only the date part is written, as two-digit day and month: the fifth of March
                // becomes '05-03-' followed by the four-digit year, which style 105 reads as
                // dd-mm-yyyy.
                commandtext = commandtext.Replace("SET @ContractStartDate = NULL", "SET @ContractStartDate = CONVERT(datetime, '" + ((DateTime)ContractStartDate).ToString("dd-MM-yyyy") + "', 105)");
            }

            if (ContractEndDate != null)
            {
                // The null branch here never runs, because the enclosing check already requires a
                // value.
                commandtext = commandtext.Replace("SET @ContractEndDate = NULL", "SET @ContractEndDate = CONVERT(datetime, '" + (ContractEndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (ExpirationStartDate != null)
            {
                commandtext = commandtext.Replace("SET @ExpirationStartDate = NULL", "SET @ExpirationStartDate = CONVERT(datetime, '" + ((DateTime)ExpirationStartDate).ToString("dd-MM-yyyy") + "', 105)");
            }

            if (ExpirationEndDate != null)
            {
                // The time of day is dropped, so an end date reaches SQL as midnight at the start
                // of that day.
                commandtext = commandtext.Replace("SET @ExpirationEndDate = NULL", "SET @ExpirationEndDate = CONVERT(datetime, '" + ((DateTime)ExpirationEndDate).ToString("dd-MM-yyyy") + "', 105)");
            }

            // An id of 0 counts as unset, like null.
            if (!CustomerId.IsNullOrZero())
            {
                // A CustomerId of 42 gives "SET @CustomerId = 42"; the value is an integer, so no
                // quoting is needed.
                commandtext = commandtext.Replace("SET @CustomerId = NULL", string.Format("SET @CustomerId = {0}", CustomerId));
            }

            if (!ProductCategoryId.IsNullOrZero())
            {
                commandtext = commandtext.Replace("SET @ProductCategoryId = NULL", string.Format("SET @ProductCategoryId = {0}", ProductCategoryId));
            }

            if (!ProductGroupId.IsNullOrZero())
            {
                commandtext = commandtext.Replace("SET @ProductGroupId = NULL", string.Format("SET @ProductGroupId = {0}", ProductGroupId));
            }

            if (!ProductId.IsNullOrZero())
            {
                commandtext = commandtext.Replace("SET @ProductId = NULL", string.Format("SET @ProductId = {0}", ProductId));
            }

            // Single quotes are doubled so the contract number stays inside its SQL string
            // literal; an empty string is treated as unset.
            if (ContractNumber != null && ContractNumber != string.Empty)
            {
                // For example, AB'12 is written as 'AB''12'.
                commandtext = commandtext.Replace("SET @ContractNumber = NULL", "SET @ContractNumber = '" + ContractNumber.Replace("'", "''") + "'");
            }

            // Any placeholder whose filter was unset keeps its NULL, which leaves that variable
            // unset in the script.
            return commandtext;
        }

        /// <summary>
        /// Unlike the expected production report, this does not call VerifyDatabase after the swap.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            // The SQL is rebuilt from the current property values on each call.
            string sqlquery = GetCommandText();

            string tableName = report.Database.Tables[0].Name;

            // rep is the table currently held by the report client document; it is the one
            // SetTableLocationEx replaces.
            CommandTable rep = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable;

            // Clone(true) makes a separate copy to carry the new text; if the first table is not a
            // command table the cast gives null and the assignment below throws.
            CommandTable cmd = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CommandTable;

            cmd.CommandText = sqlquery;
            try
            {

                // A failure here is rethrown unchanged, so InitializeViewModel's catch shows its
                // message.
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(rep, cmd);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
