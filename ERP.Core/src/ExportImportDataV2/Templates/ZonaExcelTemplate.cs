/*
 * Describes one zone row for Excel data: Description sets each column header, Codigo and Nombre
 * must have values, and CCostoID gets no column. NombreCCosto offers a choice list named
 * CCostoRangeName, and the FK attribute ties the chosen name to CCostoID.
 */
using Fennetix.Common.DataIO.Excel;
using Fennetix.Common.DataIO.Excel.Attributes;
using System.ComponentModel;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class ZonaExcelTemplate
    {
        [Description("Codigo")]
        [ExcelFileIntegrationNotNull]
        public string Codigo { get; set; }

        [Description("Nombre")]
        [ExcelFileIntegrationNotNull]
        public string Nombre { get; set; }

        [ExcelFileIntegrationIgnore]
        public string CCostoID { get; set; }

        [Description("Centro de costos")]
        [ExcelFileIntegrationComment("Elija el centro de costos")]
        [ExcelFileIntegrationValidationList("CCostoRangeName")]
        [ExcelFileIntegrationFKValue(nameof(CCostoID))]
        public string NombreCCosto { get; set; }
    }
}
