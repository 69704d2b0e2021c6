/*
 * Supplies tax group name and int ID rows; the name column is range GrupoImptoRangeName, the list
 * named by ArticuloExcelTemplate.GrupoImptoNombre.
 */
using Fennetix.Common.DataIO.Excel.Attributes;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class GrupoImptoArtTemplate
    {
        [ExcelFileIntegrationRangeName("GrupoImptoRangeName", 1)]
        [System.ComponentModel.Description("Grupo impto")]
        public string Nombre { get; set; }
        [System.ComponentModel.Description("ID")]
        public int Id { get; set; }
    }
}
