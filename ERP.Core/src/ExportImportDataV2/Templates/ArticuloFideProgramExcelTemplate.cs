/*
 * Supplies article name and ID rows; the name column is declared as range ArticuloRangeName, the
 * list named by ArtFideProgramaExcelTemplate.ArticuloNombre.
 */
using Fennetix.Common.DataIO.Excel.Attributes;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class ArticuloFideProgramExcelTemplate
    {
        [ExcelFileIntegrationRangeName("ArticuloRangeName", 1)]
        [System.ComponentModel.Description("Articulo")]
        public string Nombre { get; set; }
        [System.ComponentModel.Description("ID")]
        public string Id { get; set; }
    }
}
