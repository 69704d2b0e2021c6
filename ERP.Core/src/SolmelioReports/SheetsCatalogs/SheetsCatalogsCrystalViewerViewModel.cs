/*
 * Shows selected sheets catalogs in a Crystal Reports viewer. Both constructors build one record
 * selection formula from a list of catalog ids, joining "{Comando.SheetsCatalogId} = id" terms
 * with OR. InitializeViewModel loads the .rpt and gives its first command table the SQL file's
 * text unchanged. It then fills FooterText, applies the formula and binds the report. The rows are
 * filtered by that formula, not by the SQL. Exceptions are shown in a message box.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CrystalDecisions.CrystalReports.Engine;

namespace ERP.Core.SolmelioReports.SheetsCatalogs
{
    public class SheetsCatalogsCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public string RecordSelectionFormula { get; set; }
        public string FooterText { get; set; }
        public int SheetsCatalogRowId { get; set; }
        /// <summary>
        /// Overwritten on each pass of the constructor loop, so afterwards it holds the last id
        /// processed.
        /// </summary>
        public int SheetsCatalogId { get; set; }

        public SheetsCatalogsCrystalViewerViewModel(List<SheetsCatalogModel> models, ErpDatabaseContainer dbContext, string footerText)
        {
            FooterText = footerText;

            List<string> recordSelectionFormulaList = new List<string>();

            foreach (var sheetsCatalogModel in models)
            {
                // Each model's entity id is looked up in the SheetsCatalogs set, and the matching
                // row's Id becomes the filter value.
                SheetsCatalogId = dbContext.SheetsCatalogs.Where(x => x.Id == sheetsCatalogModel.Entity.Id).FirstOrDefault().Id;
                recordSelectionFormulaList.Add("{Comando.SheetsCatalogId} = " + SheetsCatalogId.ToString());
            }

            // For ids 3 and 7 this gives "{Comando.SheetsCatalogId} = 3 OR
            // {Comando.SheetsCatalogId} = 7". An empty list gives an empty string.
            RecordSelectionFormula = string.Join(" OR ", recordSelectionFormulaList);
        }

        /// <summary>
        /// Builds the same formula straight from the given ids, with no database lookup.
        /// </summary>
        public SheetsCatalogsCrystalViewerViewModel(List<int> ids, ErpDatabaseContainer dbContext, string footerText)
        {
            FooterText = footerText;

            List<string> recordSelectionFormulaList = new List<string>();

            foreach (var id in ids)
            {
                SheetsCatalogId = id;
                recordSelectionFormulaList.Add("{Comando.SheetsCatalogId} = " + SheetsCatalogId.ToString());
            }

            RecordSelectionFormula = string.Join(" OR ", recordSelectionFormulaList);
        }

        public override void InitializeViewModel()
        {
            try
            {
                ReportDocument report = new ReportDocument();
                report.Load(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\SheetsCatalogs\SheetsCatalogsCrystal.rpt");

                ConfigureCrystalReports(report);
                SetSqlQuery(report);

                ParameterFieldDefinitions parameters = report.DataDefinition.ParameterFields;

                foreach (ParameterFieldDefinition pfd in parameters)
                {
                    if (pfd.Name.Equals("FooterText"))
                    {
                        // A null footer is sent as an empty string.
                        if (FooterText != null)
                        {
                            report.SetParameterValue("FooterText", FooterText);
                        }
                        else report.SetParameterValue("FooterText", string.Empty);
                    }
                    // Runs for every parameter definition, whatever its name.
                    CheckUserPermissions(pfd, report);
                }

                // Applied after the SQL swap and the parameters. ConfigureCrystalReports then runs
                // a second time on the same report.
                report.RecordSelectionFormula = RecordSelectionFormula;

                ConfigureCrystalReports(report);

                // Assign your ReportDocument as the Report Source for the Viewer.
                CrystalReportsViewer.ViewerCore.ReportSource = report;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        public string GetCommandText()
        {
            // Returned exactly as read, with no values written in.
            var text = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\SheetsCatalogs\SheetsCatalogMainReportQuery.sql");

            return text;
        }

        public void SetSqlQuery(ReportDocument report)
        {
            string commandText = GetCommandText();

            string tableName = report.Database.Tables[0].Name;

            var rptTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;
            
            // Clone(true) copies the command table, so after SetTableLocationEx only the command
            // text has changed.
            var tableTemp = (report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true)) as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;
            
            tableTemp.CommandText = commandText;
            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(rptTable, tableTemp);
                report.VerifyDatabase();
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
