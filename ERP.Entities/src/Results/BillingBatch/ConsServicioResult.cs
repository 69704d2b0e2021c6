/*
 * Row keyed by an int id, with an activo flag, a servicioID, decimal valor and cantidad, and a
 * periodoini to periodofin range. It also carries contratocop data copied in beside those fields.
 */
using ERP.Constants;
using System;

namespace ERP.Entities.Results.BillingBatch
{
    public class ConsServicioResult
    {
        public int id { get; set; }

        public bool activo { get; set; }

        /// <summary>
        /// Nullable: rows with no contratocop link hold null here.
        /// </summary>
        public int? contratocopID { get; set; }

        public string servicioID { get; set; }

        public decimal valor { get; set; }

        public decimal cantidad { get; set; }

        public string tipo { get; set; }

        public string comoaplica { get; set; }

        public DateTime periodoini { get; set; }

        public DateTime periodofin { get; set; }

        public string detalle { get; set; }

        public string observac { get; set; }

        public string nomservicio { get; set; }

        public string descripcontrato { get; set; }

        public string nomtercerocontrato { get; set; }

        public string nomcopropiedad { get; set; }

        public DateTime fechainicontra { get; set; }

        /// <summary>
        /// fechafincontra is nullable while fechainicontra is not, so an open-ended range has only
        /// a start.
        /// </summary>
        public DateTime? fechafincontra { get; set; }

        public int diafacturacion { get; set; }
    }
}
