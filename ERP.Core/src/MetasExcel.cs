/*
 * Describes one sales goal row for Excel exchange, using properties rather than fields. MetaID and
 * NombreMeta are marked in their guidance as header data. VendedorID, the date range and ValorMeta
 * carry the NotNull attribute.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System;
using System.ComponentModel;

namespace ERP.Core
{
    public class MetasExcel
    {
        [Description("MetaID")]
        [ExcelFileIntegrationComment("Identificador de la meta. Cabecera")]
        public int MetaID { get; set; }
        [Description("NombreMeta")]
        [ExcelFileIntegrationComment("Nombre de la meta. Cabecera")]
        public string NombreMeta { get; set; }
        [Description("VendedorID")]
        [ExcelFileIntegrationComment("Identificador del vendedor")]
        [ExcelFileIntegrationNotNull]
        public string VendedorID { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so both range bounds always hold a date; nothing here checks
        /// that FechaDesde comes before FechaHasta.
        /// </summary>
        [Description("FechaDesde")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Fecha inicial de la meta")]
        public DateTime FechaDesde { get; set; }
        [Description("FechaHasta")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Fecha final de la meta")]
        public DateTime FechaHasta { get; set; }
        [Description("ValorMeta")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationComment("Valor de la meta expresado en Valor monetario, Cantidad, Peso o valor numerico")]
        public decimal ValorMeta { get; set; }
        /// <summary>
        /// Optional strings that narrow the goal to an item group, a brand or a single item; each
        /// may stay null.
        /// </summary>
        [Description("GrupoID")]
        [ExcelFileIntegrationComment("Identificador del grupo de articulo para medir la meta por grupo")]
        public string GrupoID { get; set; }
        [Description("MarcaID")]
        [ExcelFileIntegrationComment("Identificador de la marca del articulo para medir la meta por marca")]
        public string MarcaID { get; set; }
        [Description("ArticuloID")]
        [ExcelFileIntegrationComment("Identificador del articulo para medir la meta por articulo")]
        public string ArticuloID { get; set; }
    }
}
