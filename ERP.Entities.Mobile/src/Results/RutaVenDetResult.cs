/*
 * Holds one rutaven detail row for a client: ordering, frequency and scheduling fields, a date
 * range, display names and a stored description.
 */
using System;

namespace ERP.Entities.Mobile.Results
{
    public class RutaVenDetResult
    {
        public int id { get; set; }
        public int rutavenID { get; set; }
        public string clienteID { get; set; }
        public string vendedorID { get; set; }
        public int orden { get; set; }
        public string frecuencia { get; set; }
        public int cada { get; set; }
        public short diasemana { get; set; }
        public short semana { get; set; }
        public string nomcliente { get; set; }
        public string nomdiasemana { get; set; }
        public string tipoprogramacion { get; set; }
        public string nomtipoprogramacion { get; set; }
        public DateTime fechainicio { get; set; }
        public DateTime fechafin { get; set; }
        public string NombreRutaven { get; set; }
        /// <summary>
        /// The seven day flags are independent booleans, so any combination, including none, can be
        /// set; nothing here checks them against diasemana, semana or diames.
        /// </summary>
        public bool lun { get; set; }
        public bool mar { get; set; }
        public bool mie { get; set; }
        public bool jue { get; set; }
        public bool vie { get; set; }
        public bool sab { get; set; }
        public bool dom { get; set; }
        public int diames { get; set; }
        /// <summary>
        /// Stored as assigned rather than built from the scheduling fields.
        /// </summary>
        public string DescripcionProgramacion { get; set; }
    }
}
