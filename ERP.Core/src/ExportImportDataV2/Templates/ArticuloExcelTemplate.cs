/*
 * Describes one article row for spreadsheet import and export. Five lookups appear as a pair of
 * properties each: account group, line, brand, group and tax group. Each pair is an ignored key
 * property and a required name column whose attributes name that key and a validation list. The
 * list names match the range names declared on GrupoCtasArtTemplate, LineaArtTemplate,
 * MarcaArtTemplate, GrupoArtTemplate and GrupoImptoArtTemplate.
 */
using System.ComponentModel;
using Fennetix.Common.DataIO.Excel.Attributes;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class ArticuloExcelTemplate
    {
        /// <summary>
        /// Codigo and Detalle are the two required free-text columns.
        /// </summary>
        [ExcelFileIntegrationNotNull()]
        [Description("Codigo")]
        public string Codigo { get; set; }

        [ExcelFileIntegrationNotNull()]
        [Description("Detalle")]
        public string Detalle { get; set; }

        /// <summary>
        /// Unlike Codigo and Detalle, the supplier reference carries no NotNull attribute.
        /// </summary>
        [Description("Ref. proveedor")]
        public string RefProveedor { get; set; }

        /// <summary>
        /// Has no column of its own; GrupoCtasNombre names it as the key behind the chosen account
        /// group.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public string GrupoCtasID { get; set; }

        [ExcelFileIntegrationFKValue("GrupoCtasID")]
        [ExcelFileIntegrationValidationList("GrupoCtasRangeName")]
        [ExcelFileIntegrationComment("Elija el grupo de cuentas")]
        [ExcelFileIntegrationNotNull()]
        [Description("Grupo cuentas")]
        public string GrupoCtasNombre { get; set; }

        [ExcelFileIntegrationIgnore]
        public string LineaID { get; set; }

        [ExcelFileIntegrationFKValue("LineaID")]
        [ExcelFileIntegrationValidationList("LineaRangeName")]
        [ExcelFileIntegrationComment("Elija la linea")]
        [ExcelFileIntegrationNotNull()]
        [Description("Linea")]
        public string LineaNombre { get; set; }


        [ExcelFileIntegrationIgnore]
        public string MarcaID { get; set; }

        [ExcelFileIntegrationFKValue("MarcaID")]
        [ExcelFileIntegrationValidationList("MarcaRangeName")]
        [ExcelFileIntegrationComment("Elija la marca")]
        [ExcelFileIntegrationNotNull()]
        [Description("Marca")]
        public string MarcaNombre { get; set; }


        [ExcelFileIntegrationIgnore]
        public string GrupoID { get; set; }
        [ExcelFileIntegrationFKValue("GrupoID")]
        [ExcelFileIntegrationValidationList("GrupoRangeName")]
        [ExcelFileIntegrationComment("Elija el grupo")]
        [ExcelFileIntegrationNotNull()]
        [Description("Grupo")]
        public string GrupoNombre { get; set; }

        /// <summary>
        /// Unlike the other keys in this class, this one is an int, matching the int Id of
        /// GrupoImptoArtTemplate.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public int GrupoImptoID { get; set; }

        [ExcelFileIntegrationFKValue("GrupoImptoID")]
        [ExcelFileIntegrationValidationList("GrupoImptoRangeName")]
        [ExcelFileIntegrationComment("Elija el grupo de impuesto")]
        [ExcelFileIntegrationNotNull()]
        [Description("Grupo Impto")]
        public string GrupoImptoNombre { get; set; }

        /// <summary>
        /// The decimal columns from here down carry only a header text and no NotNull attribute.
        /// </summary>
        [Description("Valor IBUA")]
        public decimal vrunitibua { get; set; }

        [Description("Ultimo costo")]
        public decimal VrUltCosto { get; set; }
        [Description("Peso")]
        public decimal Peso { get; set; }
        [Description("Profundidad")]
        public decimal Profundidad { get; set; }
        [Description("Ancho")]
        public decimal Ancho { get; set; }
        [Description("Alto")]
        public decimal Alto { get; set; }
    }
}
