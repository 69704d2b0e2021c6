/*
 * Builds a Crystal Reports document for subcontractor product transaction rows. It loads the
 * template at TemplatePath, swaps the report's command SQL for a script read from the client
 * templates folder with the filter values written in, then fills the StartDate, EndDate and
 * GroupType parameters and hands the document to the viewer. The constructor only stores the
 * filters; the work happens in InitializeViewModel, which calls SetSqlQuery, which in turn calls
 * GetCommandText. Any exception along that path ends as a message box showing its text, and the
 * viewer source is then left unset.
 */
using CrystalDecisions.CrystalReports.Engine;
using ERP.Core.ViewModels.Base;
using System;
using System.IO;

namespace ERP.Core.DynaReports.SubcontractorProductTransactionRowsReport
{
    internal class SubContractorProductTransactionRowsReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public int? ProductionOrderRowId { get; set; }
        public int? ProductGroupId { get; set; }
        public int? ProductId { get; set; }
        public int? SupplierId { get; set; }
        public int? SeriesId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string TemplatePath { get; set; }
        public GroupType GroupType { get; set; }

        /// <summary>
        /// Stores the filters as given; a null filter stays as NULL in the SQL script, groupType
        /// defaults to Customer and seriesId to null.
        /// </summary>
        public SubContractorProductTransactionRowsReportCrystalViewerViewModel(string templatePath,
                                                                               DateTime? startDate, DateTime? endDate,
                                                                               int? productionOrderRowId, int? productGroupId,
                                                                               int? productId, int? supplierId,
                                                                               GroupType groupType = GroupType.Customer, int? seriesId = null)
        {
            TemplatePath = templatePath;
            StartDate = startDate;
            EndDate = endDate;
            ProductionOrderRowId = productionOrderRowId;
            ProductId = productId;
            SupplierId = supplierId;
            ProductGroupId = productGroupId;
            GroupType = groupType;
            SeriesId = seriesId;

        }

        public override void InitializeViewModel()
        {
            try
            {
                ReportDocument visualizadorCrystalReportsGlobalizado;
                visualizadorCrystalReportsGlobalizado = new ReportDocument();
                visualizadorCrystalReportsGlobalizado.Load(TemplatePath);

                ConfigureCrystalReports(visualizadorCrystalReportsGlobalizado);
                // The SQL is swapped before the parameter loop runs; if the report's first table
                // is not a command table, SetSqlQuery throws and the catch below shows the
                // message.
                SetSqlQuery(visualizadorCrystalReportsGlobalizado);

                ParameterFieldDefinitions parameterFieldDefinitions = visualizadorCrystalReportsGlobalizado.DataDefinition.ParameterFields;
                // Only parameters the template declares get values; StartDate goes in as a
                // dd/MM/yyyy string, or an empty string when no start date was given.
                foreach (ParameterFieldDefinition parameterField in parameterFieldDefinitions)
                {
                    //Pasar los parámetros adicionales que haya disponibles
                    if (parameterField.Name.Equals("StartDate"))
                        if (StartDate != null)
                            visualizadorCrystalReportsGlobalizado.SetParameterValue("StartDate", ((DateTime)StartDate).ToString("dd/MM/yyyy"));
                        else
                            visualizadorCrystalReportsGlobalizado.SetParameterValue("StartDate", string.Empty);

                    // EndDate is passed as a DateTime rather than a string, and falls back to
                    // today's date when no end date was given.
                    if (parameterField.Name.Equals("EndDate"))
                        if (EndDate != null)
                            visualizadorCrystalReportsGlobalizado.SetParameterValue("EndDate", EndDate);
                        else
                            visualizadorCrystalReportsGlobalizado.SetParameterValue("EndDate", DateTime.Today);

                    if (parameterField.Name.Equals("GroupType"))
                    {
                        _ = GroupType;

                        // Writes 0 first as the fallback, then overwrites it with 1 for Supplier
                        // or 2 for Customer, so any other GroupType value keeps 0.
                        visualizadorCrystalReportsGlobalizado.SetParameterValue("GroupType", 0);

                        if (GroupType == GroupType.Supplier)
                            visualizadorCrystalReportsGlobalizado.SetParameterValue("GroupType", 1);
                        else if (GroupType == GroupType.Customer)
                            visualizadorCrystalReportsGlobalizado.SetParameterValue("GroupType", 2);
                    }

                    // Runs for every declared parameter, after any value above has been set for
                    // it.
                    CheckUserPermissions(parameterField, visualizadorCrystalReportsGlobalizado);
                }

                // Only reached when loading, SQL replacement and the parameter loop all succeeded.
                CrystalReportsViewer.ViewerCore.ReportSource = visualizadorCrystalReportsGlobalizado;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Reads the SQL script from the SubContractorProductTransactionRowsReport folder under the
        /// client templates path and writes the filter values into it by plain text replacement.
        /// </summary>
        public string GetCommandText()
        {
            string commandText = File.ReadAllText(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SubContractorProductTransactionRowsReport\\ProductTransactionRowsSubcontractorStocks.sql");

            // The script is chosen by case-sensitive substrings of TemplatePath: the plain stocks
            // script is read first, 'Detailed' switches to the detailed script, and
            // 'SubcontractorStocksCrystal' switches to SubcontractorStocks.sql; the later check
            // wins when a path contains both.
            if (TemplatePath.IndexOf("Detailed") != -1)
                commandText = File.ReadAllText(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SubContractorProductTransactionRowsReport\\ProductTransactionRowsSubcontractorStocksDetailed.sql");

        if (TemplatePath.IndexOf("SubcontractorStocksCrystal") != -1)
            commandText = File.ReadAllText(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SubContractorProductTransactionRowsReport\\SubcontractorStocks.sql");

            // Each replacement only takes effect when the script contains the exact text, such as
            // 'SET @StartDate = NULL'; otherwise that line stays as read. Dates are written as
            // dd-MM-yyyy, which SQL Server's CONVERT style 105 reads in the same day-month-year
            // order.
            if (StartDate != null)
                commandText = commandText.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" + ((DateTime)StartDate).ToString("dd-MM-yyyy") + "', 105)");

            if (EndDate != null)
                commandText = commandText.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" + ((DateTime)EndDate).ToString("dd-MM-yyyy") + "', 105)");

            // A null id becomes the literal NULL, so the line is rewritten unchanged; ProductId 42
            // gives 'SET @ProductId = 42'.
            commandText = commandText.Replace("SET @ProductId = NULL", "SET @ProductId = " + (ProductId?.ToString() ?? "NULL"));

            commandText = commandText.Replace("SET @ProductionOrderRowId = NULL", "SET @ProductionOrderRowId = " + (ProductionOrderRowId?.ToString() ?? "NULL"));

            commandText = commandText.Replace("SET @SupplierId = NULL", "SET @SupplierId = " + (SupplierId?.ToString() ?? "NULL"));

            commandText = commandText.Replace("SET @ProductGroupId = NULL", "SET @ProductGroupId = " + (ProductGroupId?.ToString() ?? "NULL"));

            commandText = commandText.Replace("SET @SeriesId = NULL", "SET @SeriesId = " + (SeriesId?.ToString() ?? "NULL"));

            return commandText;
        }

        /// <summary>
        /// Replaces the command text of the report's first table by cloning it, setting the new SQL
        /// on the clone and swapping it in with SetTableLocationEx; VerifyDatabase then checks the
        /// report against the new command. The first table must be a command table, because
        /// otherwise the as-cast yields null and setting CommandText throws.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            var commandText = GetCommandText();

            string tableName = report.Database.Tables[0].Name;

            var oldTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;
            var NewTable = report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;

            NewTable.CommandText = commandText;

            try
            {
                // Exceptions from the swap or the verification are rethrown to the caller, where
                // InitializeViewModel shows them.
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(oldTable, NewTable);
                report.VerifyDatabase();
            }
            catch (System.Exception)
            {
                throw;
            }

        }
    }
}
