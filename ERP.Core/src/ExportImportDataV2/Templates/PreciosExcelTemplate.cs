/*
 * Describes a price row for an article: required Codigo, Detalle, Valor, ValorMIVA and
 * PorcUtilidad, an optional presentation ID, and a required price list picked by name from
 * ListaPrecioRangeName. The chosen name is linked through ExcelFileIntegrationFKValue to the
 * hidden ListaPreciosID.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using SQLite;
using System.ComponentModel;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class PreciosExcelTemplate
    {
        [Description("Codigo")]
        [ExcelFileIntegrationNotNull]
        public string Codigo { get; set; }

        [Description("Detalle")]
        [ExcelFileIntegrationNotNull]
        public string Detalle { get; set; }

        /// <summary>
        /// PresentacionID is an int?, so a row can leave it null, unlike the non-nullable decimals
        /// below, which default to 0.
        /// </summary>
        [Description("PresentacionID")]
        public int? PresentacionID { get; set; }

        [Description("Valor")]
        [ExcelFileIntegrationNotNull]
        public decimal Valor { get; set; }

        [Description("ValorMIVA")]
        [ExcelFileIntegrationNotNull]
        public decimal ValorMIVA { get; set; }

        [Description("PorcUtilidad")]
        [ExcelFileIntegrationNotNull]
        public decimal PorcUtilidad { get; set; }

        /// <summary>
        /// The FK target is ListaPreciosID with an s, while the list is ListaPrecioRangeName
        /// without one; each string must match its target exactly.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public string ListaPreciosID { get; set; }
        [Description("ListaPrecios")]
        [ExcelFileIntegrationComment("Elija la lista de precios")]
        [ExcelFileIntegrationValidationList("ListaPrecioRangeName")]
        [ExcelFileIntegrationFKValue("ListaPreciosID")]
        [ExcelFileIntegrationNotNull]
        public string ListaPrecio { get; set; }
    }
}
