/*
 * Describes a city row; the required Nombre joins CiudadRangeName, which BarrioExcelTemplate
 * validates its city column against, and Codigo is optional.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System.ComponentModel;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class CiudadExcelTemplate
    {
        [Description("Nombre")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationRangeName("CiudadRangeName", 1)]
        public string Nombre { get; set; }

        [Description("Codigo")]
        public string Codigo { get; set; }
    }
}
