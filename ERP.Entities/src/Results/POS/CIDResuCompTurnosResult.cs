/*
 * Per-tipo summary row for a turno: integer counts ncomprobs and nanulados, desde and hasta as
 * strings, the decimal amounts vrtotal, vrsubtotal, vrretef, vrretei, vriva and vripocon, and
 * prefijoresol.
 */
using System;

namespace ERP.Entities.Results.POS
{
    public class CIDResuCompTurnosResult
    {
        public string tipo { get; set; }
        public int ncomprobs { get; set; }
        public string desde { get; set; }
        public string hasta { get; set; }
        public int nanulados { get; set; }
        public decimal vrtotal { get; set; }
        public decimal vrsubtotal { get; set; }
        public decimal vrretef { get; set; }
        public decimal vrretei { get; set; }
        public decimal vriva { get; set; }
        public decimal vripocon { get; set; }
        public string prefijoresol { get; set; }
        public Guid turnocajaID { get; set; }
        public DateTime? fechainicio { get; set; }
        public DateTime? fechacierre { get; set; }
        public int empresaID { get; set; }
        public string usuario { get; set; }
    }
}
