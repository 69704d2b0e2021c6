/*
 * Supplies loyalty program name and int ID rows; the name column is range FideProgramRangeName,
 * the list named by ArtFideProgramaExcelTemplate.FideProgramNombre.
 */
using Fennetix.Common.DataIO.Excel.Attributes;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class FideProgramaTemplate
    {
        [ExcelFileIntegrationRangeName("FideProgramRangeName", 1)]
        [System.ComponentModel.Description("Programa de fidelizacion")]
        public string Nombre { get; set; }
        [System.ComponentModel.Description("ID")]
        public int Id { get; set; }
    }
}
