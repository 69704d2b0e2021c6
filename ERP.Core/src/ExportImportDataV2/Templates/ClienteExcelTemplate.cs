/*
 * Describes a customer row keyed by a required string Id, with payment term, credit limits, flags
 * and a commercial discount. Zone, price list and rating are each chosen by name from a list
 * declared by one of the three nested templates, and each is linked through
 * ExcelFileIntegrationFKValue to a hidden ID property. Of those three choices, only the rating is
 * marked NotNull.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System;
using System.ComponentModel;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class ClienteExcelTemplate
    {
        /// <summary>
        /// Zone list rows: each Nombre joins ZonaRangeName, which ZonaNombre below validates
        /// against.
        /// </summary>
        public class ZonaClienteExcelTemplate
        {
            [Description("Zona")]
            [ExcelFileIntegrationRangeName("ZonaRangeName", 1)]
            public string Nombre { get; set; }

            [Description("Codigo")]
            public string Codigo { get; set; }
        }

        /// <summary>
        /// Its range is ListPrecioRangeName, which is a different name from the
        /// ListaPrecioRangeName declared by ListPrecioTemplate and used by PreciosExcelTemplate.
        /// </summary>
        public class ListPrecioClienteExcelTemplate
        {

            [Description("Lista de precios")]
            [ExcelFileIntegrationRangeName("ListPrecioRangeName", 1)]
            public string Nombre { get; set; }

            [Description("Codigo")]
            public string Codigo { get; set; }
        }

        /// <summary>
        /// Unlike the other two nested templates, the listed value here is Calificacion and the
        /// code property is CalificaCodigo.
        /// </summary>
        public class CalificacionClienteExcelTemplate
        {
            [Description("Calificacion")]
            [ExcelFileIntegrationRangeName("CalificacionRangeName", 1)]
            public string Calificacion { get; set; }

            [Description("Codigo")]
            public string CalificaCodigo { get; set; }
        }

        [Description("ID")]
        [ExcelFileIntegrationNotNull]
        public string Id { get; set; }

        [ExcelFileIntegrationIgnore]
        public string ZonaID { get; set; }
        [Description("Zona")]
        [ExcelFileIntegrationComment("Elija la zona")]
        [ExcelFileIntegrationValidationList("ZonaRangeName")]
        [ExcelFileIntegrationFKValue("ZonaID")]
        public string ZonaNombre { get; set; }

        [ExcelFileIntegrationIgnore]
        public string ListPrecioId { get; set; }
        [Description("Lista de precio")]
        [ExcelFileIntegrationComment("Elija la lista de precios")]
        [ExcelFileIntegrationValidationList("ListPrecioRangeName")]
        [ExcelFileIntegrationFKValue("ListPrecioId")]
        public string ListPrecioNombre { get; set; }

        [Description("Plazo")]
        [ExcelFileIntegrationNotNull]
        public int Plazo { get; set; }

        [Description("Cupo")]
        [ExcelFileIntegrationNotNull]
        public decimal Cupo { get; set; }

        /// <summary>
        /// Califica is the FKValue target for the rating; among the three hidden IDs it is the only
        /// one whose name column is NotNull.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public string Califica { get; set; }
        [Description("Calificacion")]
        [ExcelFileIntegrationComment("Elija la calificacion")]
        [ExcelFileIntegrationValidationList("CalificacionRangeName")]
        [ExcelFileIntegrationFKValue("Califica")]
        [ExcelFileIntegrationNotNull]
        public string Calificacion { get; set; }

        /// <summary>
        /// Cupo2 is an int while Cupo is a decimal, so the two credit columns do not share a type.
        /// </summary>
        [Description("Cupo 2")]
        [ExcelFileIntegrationNotNull]
        public int Cupo2 { get; set; }

        [Description("Puede cambiar lista de precios")]
        [ExcelFileIntegrationNotNull]
        public bool PuedeCambiarLPrecio { get; set; }

        /// <summary>
        /// ExpiraCupo is the only nullable value type here, so an expiry can stay null, while the
        /// bool and decimal columns below default to false or 0.
        /// </summary>
        [Description("Fecha de expiracion del cupo")]
        public DateTime? ExpiraCupo { get; set; }

        [Description("Facturar con cartera vencia una vez")]
        [ExcelFileIntegrationNotNull]
        public bool FacturarCarteVencidaUnaVez { get; set; }

        [Description("Porcentaje descuento comercial")]
        [ExcelFileIntegrationNotNull]
        public decimal DtoComercial { get; set; }

        [Description("Aplica factor diferencial de precio")]
        [ExcelFileIntegrationNotNull]
        public bool AplicaFactorDiferencialPrecio { get; set; }
    }
}
