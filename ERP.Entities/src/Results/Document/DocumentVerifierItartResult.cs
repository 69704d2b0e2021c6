/*
 * Describes one item line for a verification view, and DocumentVerifierResult collects these lines
 * in its Itarts collection. The class derives from BindableBase but declares only plain
 * auto-properties. So changing a value here raises no property-change notification by itself, and
 * a bound view will not refresh unless something else signals it.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Document
{
    public class DocumentVerifierItartResult : BindableBase
    {
        public int id { get; set; }
        public bool sel { get; set; }
        public int documentID { get; set; }
        public string articuloID { get; set; }
        public string articulo { get; set; }
        public string bodegaID { get; set; }
        public string ubicacion { get; set; }
        /// <summary>
        /// cajas, undsueltas and peso are nullable, so a missing count or weight is null, not zero;
        /// handle null before doing arithmetic.
        /// </summary>
        public int? cajas { get; set; }
        public decimal? undsueltas { get; set; }
        public decimal? peso { get; set; }
        public string presentacion { get; set; }
        public string detalle { get; set; }
        public decimal SaldoB { get; set; }
        public decimal cantidadpres { get; set; }
        public decimal cantidaddevol { get; set; }
        public decimal vrprecio { get; set; }
        public decimal vrunit { get; set; }
        public decimal vrtotal { get; set; }
        public decimal pdto { get; set; }
        public decimal pdto1 { get; set; }
        public decimal pdto2 { get; set; }
        public decimal pdto3 { get; set; }
        public string Nomlistaprecio { get; set; }
        public decimal? pdtoe { get; set; }
        public bool? especial { get; set; }
        public int orden { get; set; }
        public decimal? cantidadsugerida { get; set; }
        /// <summary>
        /// modificado is a plain flag; nothing in this class sets it when another property changes.
        /// </summary>
        public bool modificado { get; set; }
        public decimal? vrvalor3 { get; set; }
    }
}
