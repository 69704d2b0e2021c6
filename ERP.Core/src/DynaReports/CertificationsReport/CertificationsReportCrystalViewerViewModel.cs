/*
 * Shows a certifications report from a template path the caller supplies. The report is loaded,
 * its SQL command is replaced with a script read from disk and filled with date and id filters,
 * and its StartDate, EndDate and Series parameters get values before the report goes to the
 * viewer. InitializeViewModel calls ConfigureCrystalReports, then SetSqlQuery, which takes its
 * text from GetCommandText, and then walks the parameter definitions. TemplatePath decides both
 * the .rpt that is loaded and, through the word "Balance", which .sql script is used. Errors
 * escaping this sequence appear as an error notification carrying the exception message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using CrystalDecisions.CrystalReports.Engine;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using Notification.Wpf;
using DataTable = System.Data.DataTable;

namespace ERP.Core.DynaReports.CertificationsReport
{
    public class CertificationsReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public string RecordSelectionFormula { get; set; }
        public string TemplatePath { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? OrderStartDate { get; set; }
        public DateTime? OrderEndDate { get; set; }
        public int? CustomerId { get; set; }
        public int? CertificationTypeId { get; set; }
        public int? CertificationId { get; set; }
        public int? SeriesId { get; set; }


        public CertificationsReportCrystalViewerViewModel(string templatePath, DateTime? startDate, DateTime? endDate,
            DateTime? orderStartDate, DateTime? orderEndDate, int? customerId, int? certificationTypeId, int? certificationId, int? seriesId)
        {
            StartDate = startDate;
            EndDate = endDate;
            OrderStartDate = orderStartDate;
            OrderEndDate = orderEndDate;
            CustomerId = customerId;
            CertificationTypeId = certificationTypeId;
            CertificationId = certificationId;
            SeriesId = seriesId;
            TemplatePath = templatePath;
        }
        /// <summary>
        /// Order matters: SetSqlQuery rewrites the command table of the report that Load just read,
        /// and parameter values are then set on that same report.
        /// </summary>
        public override void InitializeViewModel()
        {
            
            try
            {
                var report = new ReportDocument();

                report.Load(TemplatePath);

                ConfigureCrystalReports(report);

                SetSqlQuery(report);

                var parameterFields = report.DataDefinition.ParameterFields;

                foreach (ParameterFieldDefinition parameter in parameterFields)
                {
                    // Names are compared with case-sensitive ordinal Equals, so a template
                    // parameter spelled differently gets no value here. Dates are passed as
                    // dd/MM/yyyy text, and a missing date falls back to today. In .NET custom
                    // formats "/" becomes the current culture's date separator.
                    if (parameter.Name.Equals("StartDate"))
                    {
                        if (StartDate.HasValue)
                        {
                            report.SetParameterValue("StartDate", StartDate.Value.ToString("dd/MM/yyyy"));
                        }
                        else
                        {
                            report.SetParameterValue("StartDate", DateTime.Today.ToString("dd/MM/yyyy"));
                        }
                    }

                    if (parameter.Name.Equals("EndDate"))
                    {
                        if (EndDate.HasValue)
                        {
                            report.SetParameterValue("EndDate", EndDate.Value.ToString("dd/MM/yyyy"));
                        }
                        else
                        {
                            report.SetParameterValue("EndDate", DateTime.Today.ToString("dd/MM/yyyy"));
                        }
                    }

                    // When SeriesId is null the Series parameter is not set here, but it still
                    // goes to CheckUserPermissions below.
                    if (parameter.Name.Equals("Series"))
                    {
                        if (SeriesId.HasValue)
                        {
                            // Throws if no series matches SeriesId, because Description is read
                            // from a null result; the outer catch then reports it and no report
                            // is shown.
                            report.SetParameterValue("Series",
                                DbContext.Series.FirstOrDefault(x => x.Id == SeriesId.Value).Description);

                        }
                    }

                    // Runs for every parameter, including those just given a value.
                    CheckUserPermissions(parameter, report);
                }

                CrystalReportsViewer.ViewerCore.ReportSource = report;

            }
            catch (Exception exc)
            {
                var ntf = new NotificationManager();
                // The exception message itself is the notification text, and no expiration time is
                // passed.
                ntf.Show("Error", exc.Message, NotificationType.Error);
            }
        }

        public string GetCommandText()
        {
            var commandText =
                File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() +
                                 @"\CertificationsReport\CertificationsReport.sql");

            if (TemplatePath.Contains("Balance"))
            {
                commandText =
                File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() +
                                 @"\CertificationsReport\CertificationsBalanceReport.sql");
            }

            // Dates are written as dd-MM-yyyy text and converted in SQL Server with CONVERT style
            // 105, which reads day-month-year, so the text order must match that style. Each date
            // line is replaced only when its date has a value.
            if (StartDate.HasValue)
            {
                commandText = commandText.Replace("SET @StartDate = NULL",
                    "SET @StartDate = CONVERT(datetime, '" + StartDate?.ToString("dd-MM-yyyy") + "', 105)");
            }

            if (EndDate.HasValue)
            {
                commandText = commandText.Replace("SET @EndDate = NULL",
                    "SET @EndDate = CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (OrderStartDate.HasValue)
            {
                commandText = commandText.Replace("SET @OrderStartDate = NULL",
                    "SET @OrderStartDate = CONVERT(datetime, '" + OrderStartDate?.ToString("dd-MM-yyyy") + "', 105)");
            }

            if (OrderEndDate.HasValue)
            {
                commandText = commandText.Replace("SET @OrderEndDate = NULL",
                    "SET @OrderEndDate = CONVERT(datetime, '" + (OrderEndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            // An id is substituted only when IsNullOrZero is false for it, as an unquoted number;
            // otherwise its script line keeps NULL. For example, CertificationTypeId 7 gives "SET
            // @CertificationTypeId = 7".
            if (!CustomerId.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @CustomerId = NULL",
                    "SET @CustomerId = " + (CustomerId?.ToString() ?? "NULL"));
            }

            if (!CertificationTypeId.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @CertificationTypeId = NULL",
                    "SET @CertificationTypeId = " + (CertificationTypeId?.ToString() ?? "NULL"));
            }

            if (!CertificationId.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @CertificationId = NULL",
                    "SET @CertificationId = " + (CertificationId?.ToString() ?? "NULL"));
            }

            if (!SeriesId.IsNullOrZero())
            {
                commandText = commandText.Replace("SET @SeriesId = NULL",
                    "SET @SeriesId = " + (SeriesId?.ToString() ?? "NULL"));
            }

            return commandText;
        }

        /// <summary>
        /// Replaces the report's first command table with a deep copy carrying the generated SQL.
        /// VerifyDatabase is not called here. A failed swap only shows a warning, and
        /// InitializeViewModel keeps loading the report with its existing command.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            string commandText = GetCommandText();

            string reportTemplateName = report.Database.Tables[0].Name;

            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable oldCommandTable =
                report.ReportClientDocument.DatabaseController.Database.Tables[0] as
                    CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;

            CrystalDecisions.ReportAppServer.DataDefModel.CommandTable newCommandTable =
                report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as
                    CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;

            newCommandTable.CommandText = commandText;

            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(oldCommandTable, newCommandTable);
            }
            catch (Exception exc)
            {
                var ntf = new NotificationManager();
                // The warning stays visible for 2.5 seconds.
                ntf.Show("Atención", "No se puede establecer la nueva fuente de datos", 
                    NotificationType.Warning, expirationTime: TimeSpan.FromMilliseconds(2500));
            }
        }
    }
}
