/*
 * Carries one purchase row as plain settable properties on a BindableBase subclass. Nothing here
 * computes or validates, so each nullable field stays null until the code that fills the row
 * assigns it.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Results.Purchase
{
    public class ComprasResult : BindableBase
    {
        public DateTime? fecha { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public string presentacion { get; set; }
        public decimal? cantidadpres { get; set; }
        public decimal? vrunit { get; set; }
        public decimal? vrcostototal { get; set; }
        public decimal? vricouni { get; set; }
        public string proveedor { get; set; }
        public bool? esotroscostos { get; set; }
        public bool? especial { get; set; }
        public decimal? VrValor1 { get; set; }
    }
}
