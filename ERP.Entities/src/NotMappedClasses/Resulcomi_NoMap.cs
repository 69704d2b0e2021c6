/*
 * Holds a commission result for a date range and a commissioned third party as settable
 * properties; NotMapped keeps Entity Framework from mapping the class to a table.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities.NotMappedClasses
{
    /// <summary>
    /// Descripción: Clase para el manejo de los datos de Resulcomi_NoMap
    /// Fecha: 23/01/2025
    /// </summary>
    [NotMapped]
    public class Resulcomi_NoMap
    {
        /// <summary>
        /// Non-nullable DateTime, so an unset value stays at DateTime.MinValue.
        /// </summary>
        public DateTime fechaini { get; set; }
        public DateTime fechafin { get; set; }
        public string tercomiID { get; set; }
        public string nombreregla { get; set; }
        /// <summary>
        /// The only non-nullable decimal here, so it defaults to 0 instead of null.
        /// </summary>
        public decimal vrcomision { get; set; }
        public decimal? pcomi { get; set; }
        public decimal? vrventas { get; set; }
        public decimal? vrmetaventa { get; set; }
        public decimal? vrcxc { get; set; }
        public decimal? vrrecaudo { get; set; }
        public decimal? vrmetaventaempresa { get; set; }
        public decimal? vrventasempresa { get; set; }
        public decimal? putilempresa { get; set; }
        public decimal? prentaempresa { get; set; }
        public decimal? putil { get; set; }
        public decimal? prenta { get; set; }
        public string tipocomision { get; set; }
        public string lineas { get; set; }
        public string tervendID { get; set; }
        public string nomvendedor { get; set; }
    }
}
