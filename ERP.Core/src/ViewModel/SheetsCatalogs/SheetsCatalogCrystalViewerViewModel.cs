/*
 * Renders a sheets catalog through a Crystal Reports template. The .rpt is loaded and configured
 * by the base class, then its first table's command is replaced with SQL read from a companion
 * file, with the catalog id patched in. The resulting document feeds either the embedded viewer or
 * a PDF export. Both paths run GetCommandText, SetSqlQuery and _getReportDocument in that order.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.Shared;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.String;
using System;
using System.IO;
using ZetaLongPaths;

namespace ERP.Core.ViewModel.SheetsCatalogs
{
    public class SheetsCatalogCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public int SheetsCatalogId { get; set; }
        

        public static string TemplatePath => $@"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\SingleSheetsCatalogs\SheetsCatalogsCrystal.rpt";

        public static bool TemplateExists => File.Exists(TemplatePath);

        public SheetsCatalogCrystalViewerViewModel(int sheetsCatalogId)
        {
            SheetsCatalogId = sheetsCatalogId;
        }

        public string GetCommandText()
        {
            var commandText = File.ReadAllText($@"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\SingleSheetsCatalogs\SheetsCatalogCrystal.sql");

            // With a zero id the SQL keeps SET @SheetsCatalogId = NULL; with id 42 that exact text
            // becomes SET @SheetsCatalogId = 42, and any other spacing is left unreplaced.
            if (!MathExtensions.IsNullOrZero(SheetsCatalogId))
            {
                commandText = commandText.Replace("SET @SheetsCatalogId = NULL", "SET @SheetsCatalogId = " + SheetsCatalogId.ToString());
            }

            return commandText;
        }

        public void SetSqlQuery(ReportDocument report)
        {
            var commandText = GetCommandText();
            // A blank SQL file leaves the template's own command in place.
            if (string.IsNullOrWhiteSpace(commandText))
            {
                return;
            }

            var tablename = report.Database.Tables[0].Name;
            // Only the first table is rewritten: a clone of its CommandTable gets the new text and
            // replaces the original via SetTableLocationEx, then VerifyDatabase checks the report
            // against it.
            var myConnectInfo = (report.ReportClientDocument.DatabaseController.Database.Tables[0] as CommandTable);
            var myNewTable = (report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true) as CommandTable);
            myNewTable.CommandText = commandText;
            try
            {
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(myConnectInfo, myNewTable);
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
                var report = _getReportDocument();

                CrystalReportsViewer.ViewerCore.ReportSource = report;
            }
            catch (Exception ex)
            {
                // Load or query failures are shown in a message box, and ReportSource is left
                // unchanged.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }


        ReportDocument _getReportDocument()
        {
            ReportDocument report = new ReportDocument();
            report.Load(TemplatePath);
            this.ConfigureCrystalReports(report);
            this.SetSqlQuery(report);

            return report;
        }

        public string GetFilePath(string fileName, string baseExportPath = null)
        {

            try
            {
                var report = _getReportDocument();
                
                // Without baseExportPath the PDF goes under Desktop\Export\Crystal, which is
                // created on demand, named with the sanitized file name plus .pdf.
                fileName = fileName.MakeValidFileName();

                if (baseExportPath == null)
                {
                    var path = @"\Export\Crystal";
                    baseExportPath = $@"{Environment.GetFolderPath(Environment.SpecialFolder.Desktop)}{path}";
                    if (!ZlpIOHelper.DirectoryExists(baseExportPath))
                    {
                        ZlpIOHelper.CreateDirectory(baseExportPath);
                    }
                }

                var exportPath = $@"{baseExportPath}\{fileName}.pdf";
                report.ExportToDisk(ExportFormatType.PortableDocFormat, exportPath);
                report.Dispose();
                report = null;
                return exportPath;

            }
            catch (Exception)
            {
                // Any failure, including during export, yields an empty string instead of a path.
                return string.Empty;
            }
        }
    }
}
