/*
 * Holds one purchase-order line for a selection grid: selection flags, quantities, state, cost and
 * a list of related sales-order lines. The related list is created with the object and exposed
 * only through a getter, so callers fill it in place rather than replacing it. The pending
 * quantity is not stored; it is recomputed from three quantity fields on every read.
 */
using Fennetix.Common.Core;
using ERP.Constants;
using ERP.Entities.Results.Document;
using System.Collections.Generic;

namespace ERP.Entities.Results.Purchase
{
    public class ItartOrdenCompraResult : BindableUI
    {
        public bool Sel { get; set; }
        public bool SeleccionAuto { get; set; } = true;
        public bool SeleccionAutoItartPedidoVenta { get; set; } = true;
        /// <summary>
        /// Created once per instance, so ItartsPedidoVentaResults is non-null on a new object. The
        /// getter below is the only way out, so the list is never swapped, only mutated.
        /// </summary>
        private List<ItartPedidoVentaResult> _itartsPedidoVentaResults = new();
        /// <summary>
        /// Set by callers once the related sales lines are in the list. Nothing here sets or reads
        /// it.
        /// </summary>
        public bool CargadosItartsPedidoVentaRelacionados { get; set; }

        public List<ItartPedidoVentaResult> ItartsPedidoVentaResults
        {
            get 
            { 
                return _itartsPedidoVentaResults; 
            }
        }

        public int id { get; set; }
        public int documentID { get; set; }
        public string articuloID { get; set; }
        public string nomarticulo { get; set; }
        public string refprovee { get; set; }
        public string presentacion { get; set; }
        public string bodegaID { get; set; }
        public string nombodega { get; set; }
        public decimal cantidadactual { get; set; }
        public decimal cantidadpressolicitada { get; set; }
        public decimal cantidadsolicitada { get; set; }
        public decimal cantidadrecibe { get; set; }
        public decimal cantidadrecibida { get; set; }
        /// <summary>
        /// Ordered quantity minus what is already received and what is being received now. For
        /// example, 10 - 6 - 3 gives 1. It turns negative when receipts exceed the order, as in 10
        /// - 8 - 4 = -2; nothing clamps it.
        /// </summary>
        public decimal cantdifcruce => cantidadpressolicitada - cantidadrecibida - cantidadrecibe;
        public decimal cantidadretira { get; set; }
        public int orden { get; set; }
        public EstadoDocumento Estado { get; set; }
        public string estadonom { get; set; }
        public decimal VrUnit { get; set; }
        public decimal VrCostoTotal { get; set; }
        public bool OtrosCostos { get; set; }
        public int? OrdenPadre { get; set; }
        public string DatosExtra { get; set; }
    }
}
