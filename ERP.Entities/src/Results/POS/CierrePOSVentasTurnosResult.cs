/*
 * Closing row per tipomov for a turno: decimal vrtotal, vriva, vrico, cantidad, otroscostos and
 * piva, an integer orden, and the turno's Guid, nullable dates, empresaID and usuario.
 */
using System;

namespace ERP.Entities.Results.POS
{
    public class CierrePOSVentasTurnosResult
    {
        public string tipomov { get; set; }
        public decimal vrtotal { get; set; }
        public decimal vriva { get; set; }
        public decimal vrico { get; set; }
        public decimal cantidad { get; set; }
        public decimal otroscostos { get; set; }
        public decimal piva { get; set; }
        /// <summary>
        /// orden is only a stored integer; nothing here sorts by it or checks it.
        /// </summary>
        public int orden { get; set; }
        public Guid turnocajaID { get; set; }
        public DateTime? fechainicio { get; set; }
        public DateTime? fechacierre { get; set; }
        public int empresaID { get; set; }
        public string usuario { get; set; }
    }
}
