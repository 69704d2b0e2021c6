/*
 * Supplies brand name and ID rows; the name column is declared as range MarcaRangeName, the list
 * named by ArticuloExcelTemplate.MarcaNombre.
 */
using Fennetix.Common.DataIO.Excel.Attributes;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class MarcaArtTemplate
    {
        [ExcelFileIntegrationRangeName("MarcaRangeName", 1)]
        [System.ComponentModel.Description("Marca")]
        public string Nombre { get; set; }
        [System.ComponentModel.Description("ID")]
        public string Id { get; set; }
    }
}
