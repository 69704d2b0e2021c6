/*
 * Describes one article row for the Excel integration. It has plain columns (code, detail, texts,
 * costs, dimensions) and pairs of properties where a readable name column, checked against a named
 * validation list, is linked by ExcelFileIntegrationFKValue to a sibling ID property marked
 * ExcelFileIntegrationIgnore. Only the name of each pair carries a Description and list
 * attributes. The Atributo list names match the strings the AtributoArt templates declare with
 * ExcelFileIntegrationRangeName, which ties this sheet's choices to those rows.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System.ComponentModel;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class ArticuloExcelCyrivikTemplate
    {
        /// <summary>
        /// Codigo and Detalle are the only free-text columns marked ExcelFileIntegrationNotNull;
        /// the texts below them carry no such mark.
        /// </summary>
        [Description("Codigo")]
        [ExcelFileIntegrationNotNull]
        public string Codigo { get; set; }

        [Description("Detalle")]
        [ExcelFileIntegrationNotNull]
        public string Detalle { get; set; }

        [Description("nombre corto")]
        public string NombreCorto { get; set; }

        /// <summary>
        /// The property name Anexo and its Description label Observación differ, so match columns
        /// by the Description text, not by the property name.
        /// </summary>
        [Description("Observación")]
        public string Anexo { get; set; }

        [Description("Observación garantía")]
        public string ObsGarantia { get; set; }

        [Description("Ref. proveedor")]
        public string RefProveedor { get; set; }

        /// <summary>
        /// This ID is a string, like LineaID, MarcaID and GrupoID, while GrupoImptoID and every
        /// Atributo ID further down are int.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public string GrupoCtasID { get; set; }
        /// <summary>
        /// The GrupoCtas, Linea, Marca, Grupo and GrupoImpto names are each marked NotNull; clase
        /// premio and the Atributo names below have no such mark.
        /// </summary>
        [Description("Grupo cuentas")]
        [ExcelFileIntegrationComment("Elija el grupo de cuentas")]
        [ExcelFileIntegrationValidationList("GrupoCtasRangeName")]
        [ExcelFileIntegrationFKValue("GrupoCtasID")]
        [ExcelFileIntegrationNotNull]
        public string GrupoCtasNombre { get; set; }

        [ExcelFileIntegrationIgnore]
        public string LineaID { get; set; }
        [Description("Linea")]
        [ExcelFileIntegrationComment("Elija la linea")]
        [ExcelFileIntegrationValidationList("LineaRangeName")]
        [ExcelFileIntegrationFKValue("LineaID")]
        [ExcelFileIntegrationNotNull]
        public string LineaNombre { get; set; }

        [ExcelFileIntegrationIgnore]
        public string MarcaID { get; set; }
        [Description("Marca")]
        [ExcelFileIntegrationComment("Elija la marca")]
        [ExcelFileIntegrationValidationList("MarcaRangeName")]
        [ExcelFileIntegrationFKValue("MarcaID")]
        [ExcelFileIntegrationNotNull]
        public string MarcaNombre { get; set; }

        [ExcelFileIntegrationIgnore]
        public string GrupoID { get; set; }
        [Description("Grupo")]
        [ExcelFileIntegrationComment("Elija el grupo")]
        [ExcelFileIntegrationValidationList("GrupoRangeName")]
        [ExcelFileIntegrationFKValue("GrupoID")]
        [ExcelFileIntegrationNotNull]
        public string GrupoNombre { get; set; }

        /// <summary>
        /// This is the first int ID; the name-plus-hidden-ID pattern is the same as for the string
        /// IDs above.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public int GrupoImptoID { get; set; }
        [Description("Grupo Impto")]
        [ExcelFileIntegrationComment("Elija el grupo de impuesto")]
        [ExcelFileIntegrationValidationList("GrupoImptoRangeName")]
        [ExcelFileIntegrationFKValue("GrupoImptoID")]
        [ExcelFileIntegrationNotNull]
        public string GrupoImptoNombre { get; set; }

        /// <summary>
        /// These numeric columns are non-nullable decimals, so a row that never sets one keeps 0.
        /// </summary>
        [Description("Valor IBUA")]
        public decimal vrunitibua { get; set; }

        [Description("Ultimo costo")]
        public decimal UltCosto { get; set; }

        [Description("Peso")]
        public decimal Peso { get; set; }

        [Description("Profundidad")]
        public decimal Profundidad { get; set; }

        [Description("Ancho")]
        public decimal Ancho { get; set; }

        [Description("Alto")]
        public decimal Alto { get; set; }

        /// <summary>
        /// The FK target here is spelled clasepremio in lower case, and the FKValue string on
        /// AtributoClasePremioNombre uses that exact spelling; renaming this property means
        /// changing that string too.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public int clasepremio { get; set; }

        [Description("Clase premio")]
        [ExcelFileIntegrationComment("Elija la clase premio")]
        [ExcelFileIntegrationValidationList("AtributoClasePremioRangeName")]
        [ExcelFileIntegrationFKValue("clasepremio")]
        public string AtributoClasePremioNombre { get; set; }

        /// <summary>
        /// The eight Atributo pairs from here on share one shape: an int ID hidden with
        /// ExcelFileIntegrationIgnore and an optional name checked against the list of the matching
        /// AtributoArt template.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public int AtributoGeneroID { get; set; }
        [Description("Genero")]
        [ExcelFileIntegrationComment("Elija el genero")]
        [ExcelFileIntegrationValidationList("AtributoGeneroRangeName")]
        [ExcelFileIntegrationFKValue("AtributoGeneroID")]
        public string AtributoGenero { get; set; }
        [ExcelFileIntegrationIgnore]
        public int AtributoColorID { get; set; }
        [Description("Color")]
        [ExcelFileIntegrationComment("Elija el color")]
        [ExcelFileIntegrationValidationList("AtributoColorRangeName")]
        [ExcelFileIntegrationFKValue("AtributoColorID")]
        public string AtributoColor { get; set; }

        [ExcelFileIntegrationIgnore]
        public int AtributoTallaID { get; set; }
        [Description("Talla")]
        [ExcelFileIntegrationComment("Elija la talla")]
        [ExcelFileIntegrationValidationList("AtributoTallaRangeName")]
        [ExcelFileIntegrationFKValue("AtributoTallaID")]
        public string AtributoTalla { get; set; }

        [ExcelFileIntegrationIgnore]
        public int AtributoMangaID { get; set; }
        [Description("Manga")]
        [ExcelFileIntegrationComment("Elija la manga")]
        [ExcelFileIntegrationValidationList("AtributoMangaRangeName")]
        [ExcelFileIntegrationFKValue("AtributoMangaID")]
        public string AtributoManga { get; set; }

        [ExcelFileIntegrationIgnore]
        public int AtributoTipoID { get; set; }
        [Description("Tipo")]
        [ExcelFileIntegrationComment("Elija el tipo")]
        [ExcelFileIntegrationValidationList("AtributoTipoRangeName")]
        [ExcelFileIntegrationFKValue("AtributoTipoID")]
        public string AtributoTipo { get; set; }

        [ExcelFileIntegrationIgnore]
        public int AtributoOpcionID { get; set; }
        [Description("Opcion")]
        [ExcelFileIntegrationComment("Elija la opcion")]
        [ExcelFileIntegrationValidationList("AtributoOpcionRangeName")]
        [ExcelFileIntegrationFKValue("AtributoOpcionID")]
        public string AtributoOpcion { get; set; }

        [ExcelFileIntegrationIgnore]
        public int AtributoOtrosID { get; set; }
        [Description("Otros")]
        [ExcelFileIntegrationComment("Elija la caracteristica otros")]
        [ExcelFileIntegrationValidationList("AtributoOtrosRangeName")]
        [ExcelFileIntegrationFKValue("AtributoOtrosID")]
        public string AtributoOtros { get; set; }

        [ExcelFileIntegrationIgnore]
        public int AtributoMarcaID { get; set; }
        /// <summary>
        /// This column is separate from the Marca column above. It uses AtributoMarcaRangeName and
        /// the int AtributoMarcaID, while Marca uses MarcaRangeName and the string MarcaID, even
        /// though both comments read Elija la marca.
        /// </summary>
        [Description("Caracteristica marca")]
        [ExcelFileIntegrationComment("Elija la marca")]
        [ExcelFileIntegrationValidationList("AtributoMarcaRangeName")]
        [ExcelFileIntegrationFKValue("AtributoMarcaID")]
        public string AtributoMarca { get; set; }
    }
}
