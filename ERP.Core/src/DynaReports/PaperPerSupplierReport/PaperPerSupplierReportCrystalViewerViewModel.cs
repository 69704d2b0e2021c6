/*
 * Builds and shows the paper-per-supplier Crystal report. The constructor stores the filter ids
 * and turns each into a display label through DbContext lookups. InitializeViewModel loads the
 * template and has SetSqlQuery swap in the script that GetCommandText reads from disk and fills
 * with the ids. It then passes the labels and the date as report parameters and hands the report
 * to the viewer. Any exception on that path ends in a message box, and no report is shown.
 */
using CrystalDecisions.CrystalReports.Engine;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using System;
using System.IO;
using System.Linq;
using CrystalDecisions.ReportAppServer.DataDefModel;

namespace ERP.Core.DynaReports.PaperPerSupplierReport
{
    internal class PaperPerSupplierReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        /// <summary>
        /// Ids go into the SQL script, where a missing value becomes a literal NULL; the matching
        /// string properties hold labels for the report parameters.
        /// </summary>
        public int? DepositId { get; set; }
        public int? DepositTypeId { get; set; }

        public string RecordSelectionFormula { get; set; }
        public string TemplatePath { get; set; }

        public string DepositType { get; set; }
        public string Deposit { get; set; }
        public int? SupplierId { get; set; }
        public string Supplier { get; set; }
        public int? ProductId { get; set; }
        public string Product { get; set; }
        public PaperRollHeightMatrixValueType? SelectedPaperRollHeightMatrixValueType { get; set; }
        public DateTime? AtDate { get; set; }

        public PaperPerSupplierReportCrystalViewerViewModel(string templatePath, int? depositId, int? depositTypeId, DateTime? situationAtDate, int? productId, int? supplierId, PaperRollHeightMatrixValueType? paperRollHeightMatrixValueType)
        {
            TemplatePath = templatePath;

            DepositId = depositId;
            DepositTypeId = depositTypeId;
            AtDate = situationAtDate;

            // The label is an empty string when no id was given, but null when an id was given and
            // no row matches; InitializeViewModel skips any parameter whose label is null.
            DepositType = depositTypeId.HasValue
                ? DbContext.ComboBoxItems.Where(x => x.Id == depositTypeId).Select(x => x.Name).FirstOrDefault()
                : string.Empty;

            Deposit = depositId.HasValue
                ? DbContext.Deposits.Where(x => x.Id == depositId).Select(x => x.Description).FirstOrDefault()
                : string.Empty;

            SupplierId = supplierId;

            // Two queries fetch code and name separately and join them with a hyphen, e.g. code
            // S01 and name North give "S01 - North". An unknown id gives " - " rather than null,
            // so the Supplier parameter is still set.
            Supplier = supplierId.HasValue
                ? DbContext.Suppliers.Where(x => x.Id == supplierId).Select(x => x.Code).FirstOrDefault() + " - " + DbContext.Suppliers.Where(x => x.Id == supplierId).Select(x => x.Name1).FirstOrDefault()
                : string.Empty;

            ProductId = productId;

            Product = productId.HasValue
                ? DbContext.Products.Where(x => x.Id == productId).Select(x => x.Code).FirstOrDefault() + " - " + DbContext.Products.Where(x => x.Id == productId).Select(x => x.Description1).FirstOrDefault()
                : string.Empty;

            SelectedPaperRollHeightMatrixValueType = paperRollHeightMatrixValueType;
        }

        /// <summary>
        /// The SQL command is replaced before the parameter loop, so the report runs the filled
        /// script. Each declared parameter is matched by name, and CheckUserPermissions then runs
        /// for every field, whether it is listed here or not.
        /// </summary>
        public override void InitializeViewModel()
        {
            try
            {
                var report = new ReportDocument();

                report.Load(TemplatePath);

                ConfigureCrystalReports(report);
                SetSqlQuery(report);

                var pf = report.DataDefinition.ParameterFields;

                foreach (ParameterFieldDefinition pfd in pf)
                {
                    if (pfd.Name.Equals("DepositType"))
                    {
                        if (DepositType != null)
                        {
                            report.SetParameterValue("DepositType", DepositType);
                        }
                    }

                    if (pfd.Name.Equals("Deposit"))
                    {
                        if (Deposit != null)
                        {
                            report.SetParameterValue("Deposit", Deposit);
                        }
                    }

                    // SituationAtDate falls back to today, the same default that GetCommandText
                    // writes into @SituationAtDate, so the label and the data agree.
                    if (pfd.Name.Equals("SituationAtDate"))
                    {
                        if (AtDate.HasValue)
                        {
                            report.SetParameterValue("SituationAtDate", AtDate);
                        }
                        else
                        {
                            report.SetParameterValue("SituationAtDate", DateTime.Today);
                        }
                    }

                    if (pfd.Name.Equals("Supplier"))
                    {
                        if (Supplier != null)
                        {
                            report.SetParameterValue("Supplier", Supplier);
                        }
                    }

                    if (pfd.Name.Equals("Product"))
                    {
                        if (Product != null)
                        {
                            report.SetParameterValue("Product", Product);
                        }
                    }

                    if (pfd.Name.Equals("ShowPaperRollsNumber"))
                    {
                        if (SelectedPaperRollHeightMatrixValueType != null)
                        {
                            // Passes a boolean: true only for NombreBobines and false for any
                            // other selected value; with no selection the parameter is not set
                            // here.
                            report.SetParameterValue("ShowPaperRollsNumber", SelectedPaperRollHeightMatrixValueType == PaperRollHeightMatrixValueType.NombreBobines);
                        }
                    }

                    CheckUserPermissions(pfd, report);
                }

                CrystalReportsViewer.ViewerCore.ReportSource = report;
            }
            catch (Exception ex) { System.Windows.MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Picks the SQL script by substrings of TemplatePath, and later checks override earlier
        /// ones. A path containing MatrixWithSupplier also contains Matrix, so the Matrix script is
        /// read first and then replaced. PaperTypeConsumed wins over both, and a path that matches
        /// none keeps the base script.
        /// </summary>
        public string GetCommandText()
        {
            var queryString = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\PaperPerSupplierReport\\PaperPerSupplierReport.sql");

            if (TemplatePath.IndexOf("Matrix") != -1)
            {
                queryString = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\PaperPerSupplierReport\\PaperPerSupplierHeightMatrix.sql");
            }

            if (TemplatePath.IndexOf("MatrixWithSupplier") != -1)
            {
                queryString = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\PaperPerSupplierReport\\PaperPerSupplierHeightMatrixWithSupplier.sql");
            }

            if (TemplatePath.IndexOf("PaperTypeConsumed") != -1)
            {
                queryString = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\PaperPerSupplierReport\\PaperPerSupplierHeightPaperTypeConsumedReport.sql");
            }

            // Each Replace fills a placeholder only if the script holds that exact text. The date
            // is written day-month-year with hyphens, which CONVERT style 105 reads back, and ids
            // without a value stay NULL.
            queryString = queryString.Replace("SET @SituationAtDate = NULL", "SET @SituationAtDate = CONVERT(datetime, '" + (AtDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)");
            queryString = queryString.Replace("SET @ProductId = NULL", "SET @ProductId = " + (ProductId?.ToString() ?? "NULL"));
            queryString = queryString.Replace("SET @DepositTypeId = NULL", "SET @DepositTypeId = " + (DepositTypeId?.ToString() ?? "NULL"));
            queryString = queryString.Replace("SET @DepositId = NULL", "SET @DepositId = " + (DepositId?.ToString() ?? "NULL"));
            queryString = queryString.Replace("SET @SupplierId = NULL", "SET @SupplierId = " + (SupplierId?.ToString() ?? "NULL"));

            return queryString;
        }

        /// <summary>
        /// Clones the first table of the report's database. Only when the clone is a command table
        /// does it get the filled script and replace the original through SetTableLocationEx;
        /// otherwise the stored command stays. VerifyDatabase then checks the result, and failures
        /// are rethrown to InitializeViewModel, which shows them.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            var customsql = GetCommandText();
            var tbl = report.Database.Tables[0].Name;

            var prevDbCommand = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable;

            if (!(report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) is CommandTable newDbCommand)) return;

            newDbCommand.CommandText = customsql;

            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(prevDbCommand, newDbCommand);
                report.VerifyDatabase();
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
