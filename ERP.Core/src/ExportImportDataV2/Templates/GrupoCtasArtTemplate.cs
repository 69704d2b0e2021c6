/*
 * Supplies account group name and ID rows; the name column is range GrupoCtasRangeName, the list
 * named by ArticuloExcelTemplate.GrupoCtasNombre.
 */
using Fennetix.Common.DataIO.Excel.Attributes;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class GrupoCtasArtTemplate
    {
        [ExcelFileIntegrationRangeName("GrupoCtasRangeName", 1)]
        [System.ComponentModel.Description("Grupo Ctas")]
        public string Nombre { get; set; }
        [System.ComponentModel.Description("ID")]
        public string Id { get; set; }
    }
}
