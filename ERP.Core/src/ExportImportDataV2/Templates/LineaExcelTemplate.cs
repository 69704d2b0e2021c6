/*
 * Describes a line row made of a required code and name, with lower-case property names.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System.ComponentModel;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class LineaExcelTemplate
    {
        [Description("Codigo")]
        [ExcelFileIntegrationNotNull]
        public string codigo { get; set; }

        [Description("Nombre")]
        [ExcelFileIntegrationNotNull]
        public string nombre { get; set; }
    }
}
