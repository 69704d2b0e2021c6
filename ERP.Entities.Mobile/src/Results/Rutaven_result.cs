/*
 * Holds one rutaven row with the client's names, city, contact and location strings.
 */
using System;

namespace ERP.Entities.Mobile.Results
{
    public class Rutaven_result
    {
        public int id { get; set; }
        public int rutavenID { get; set; }
        public string clienteID { get; set; }
        public int orden { get; set; }
        public string frecuencia { get; set; }
        public short diasemana { get; set; }
        /// <summary>
        /// Unlike the non-nullable diasemana, semana may be null, so readers must handle a missing
        /// value before using it as a short.
        /// </summary>
        public Nullable<short> semana { get; set; }
        public string nomcliente { get; set; }
        public string nomcomercialcliente { get; set; }
        public string nomciudad { get; set; }
        public string direccioncliente { get; set; }
        public string telefonocliente { get; set; }
        public string movilcliente { get; set; }
        public string geocoorcliente { get; set; }
    }
}
