/*
 * Pairs a tipo with a decimal valor for one turno, identified by Guid, with nullable start and
 * close dates, empresaID and usuario.
 */
using System;

namespace ERP.Entities.Results.POS
{
    public class CierrePOSCajaVentasTurnosResult
    {
        public string tipo { get; set; }
        public decimal valor { get; set; }
        public Guid turnocajaID { get; set; }
        public DateTime? fechainicio { get; set; }
        public DateTime? fechacierre { get; set; }
        public int empresaID { get; set; }
        public string usuario { get; set; }
    }
}
