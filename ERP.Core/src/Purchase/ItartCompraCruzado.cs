/*
 * Plain data holder pairing an itart entity with two decimal quantities and a flag.
 */
using ERP.Entities;

namespace ERP.Core.Purchase
{
    public class ItartCompraCruzado
    {
        public itart It { get; set; }
        public decimal cantidadrecibe { get; set; }
        public decimal cantcruzada { get; set; }
        public bool OtrosCostos { get; set; }
    }
}
