/*
 * Supplies group name and ID rows; the name column is declared as range GrupoRangeName, the list
 * named by ArticuloExcelTemplate.GrupoNombre.
 */
using Fennetix.Common.DataIO.Excel.Attributes;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class GrupoArtTemplate
    {
        [ExcelFileIntegrationRangeName("GrupoRangeName", 1)]
        [System.ComponentModel.Description("Grupo")]
        public string Nombre { get; set; }
        [System.ComponentModel.Description("ID")]
        public string Id { get; set; }
    }
}
