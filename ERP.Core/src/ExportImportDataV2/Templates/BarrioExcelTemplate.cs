/*
 * Describes a neighbourhood row with a required code and name, an inactive flag, and a required
 * city picked by name from CiudadRangeName, the list CiudadExcelTemplate declares.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System.ComponentModel;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class BarrioExcelTemplate
    {
        [Description("Codigo")]
        [ExcelFileIntegrationNotNull]
        public string Codigo { get; set; }

        [Description("Nombre")]
        [ExcelFileIntegrationNotNull]
        public string Nombre { get; set; }

        [Description("Inactivo")]
        public bool Inactivo { get; set; }

        /// <summary>
        /// CiudadID is tied to CiudadNombre only through the FKValue string, so renaming this
        /// property means changing that string too.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public string CiudadID { get; set; }
        [Description("Ciudad")]
        [ExcelFileIntegrationComment("Elija la ciudad")]
        [ExcelFileIntegrationValidationList("CiudadRangeName")]
        [ExcelFileIntegrationFKValue("CiudadID")]
        [ExcelFileIntegrationNotNull]
        public string CiudadNombre { get; set; }
    }
}
