/*
 * Supplies line name and ID rows; the name column is declared as range LineaRangeName, the list
 * named by ArticuloExcelTemplate.LineaNombre.
 */
using Fennetix.Common.DataIO.Excel.Attributes;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class LineaArtTemplate
    {
        [ExcelFileIntegrationRangeName("LineaRangeName", 1)]
        [System.ComponentModel.Description("Linea")]
        public string Nombre { get; set; }
        [System.ComponentModel.Description("ID")]
        public string Id { get; set; }
    }
}
