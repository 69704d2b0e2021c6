/*
 * Describes a brand row with a required code and name; marcapadreID holds the parent brand as
 * plain text, with no list or FK link attached.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System.ComponentModel;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class MarcaExcelTemplate
    {
        [Description("Codigo")]
        [ExcelFileIntegrationNotNull]
        public string Codigo { get; set; }

        [Description("Nombre")]
        [ExcelFileIntegrationNotNull]
        public string Nombre { get; set; }

        [Description("Marca padre")]
        public string marcapadreID { get; set; }
    }
}
