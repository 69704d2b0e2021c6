/*
 * Describes one spreadsheet row that links an article to a loyalty program. Each link is a pair of
 * properties: an ignored key property, and a required name column whose attributes name that key
 * and a validation list.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System.ComponentModel;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class ArtFideProgramaExcelTemplate
    {
        [ExcelFileIntegrationNotNull()]
        [Description("Id")]
        public int Id { get; set; }

        [ExcelFileIntegrationIgnore]
        public string ProductId { get; set; }

        /// <summary>
        /// ArticuloRangeName must stay equal to the range name declared on
        /// ArticuloFideProgramExcelTemplate.Nombre, and FideProgramRangeName to the one on
        /// FideProgramaTemplate.Nombre.
        /// </summary>
        [ExcelFileIntegrationFKValue("ProductId")]
        [ExcelFileIntegrationValidationList("ArticuloRangeName")]
        [ExcelFileIntegrationComment("Elija el articulo")]
        [ExcelFileIntegrationNotNull()]
        [Description("Articulo")]
        public string ArticuloNombre { get; set; }

        [ExcelFileIntegrationIgnore]
        public int LoyaltyprogramId { get; set; }

        [ExcelFileIntegrationFKValue("LoyaltyprogramId")]
        [ExcelFileIntegrationValidationList("FideProgramRangeName")]
        [ExcelFileIntegrationComment("Elija el programa de fidelizacion")]
        [ExcelFileIntegrationNotNull()]
        [Description("Fide programa")]
        public string FideProgramNombre { get; set; }
    }
}
