/*
 * One payment-form line of a turno: nomfpago, vrfpago and an integer nfpago, plus the turno's
 * Guid, nullable fechainicio and fechacierre, empresaID and usuario.
 */
using System;

namespace ERP.Entities.Results.POS
{
    public class CIDItFPagosTurnosResult
    {
        public string nomfpago { get; set; }
        public decimal vrfpago { get; set; }
        public int nfpago { get; set; }
        public Guid turnocajaID { get; set; }
        public DateTime? fechainicio { get; set; }
        public DateTime? fechacierre { get; set; }
        public int empresaID { get; set; }
        public string usuario { get; set; }
    }
}
