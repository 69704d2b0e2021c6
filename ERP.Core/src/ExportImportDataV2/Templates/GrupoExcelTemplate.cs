/*
 * Describes a product group row with a required code and name; GrupoPadre is optional free text
 * with no validation list or FK link.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System.ComponentModel;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class GrupoExcelTemplate
    {
        [Description("Codigo")]
        [ExcelFileIntegrationNotNull]
        public string Codigo { get; set; }

        [Description("Nombre")]
        [ExcelFileIntegrationNotNull]
        public string Nombre { get; set; }

        [Description("Grupo padre")]
        public string GrupoPadre { get; set; }
    }
}
