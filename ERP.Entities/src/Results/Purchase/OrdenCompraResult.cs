/*
 * Row for one orden de compra, extending BindableUI: a notifying Sel flag, its
 * ItartOrdenCompraResult lines, documentoID and versionfila bytes, proveedor, Tipo and Numero,
 * several dates, VrTotal, Estado with estadonom, the DespachoDirecto and OtrosCostos flags, and
 * the related document's fields.
 */
using Fennetix.Common.Core;
using ERP.Constants;
using System;
using System.Collections.Generic;

namespace ERP.Entities.Results.Purchase
{
    public class OrdenCompraResult : BindableUI
    {
        private bool _sel;
        public bool Sel
        {
            get { return _sel; }
            set
            {
                // Calls OnPropertyChanged only when Sel actually changes, so setting the same
                // value again fires no event.
                if (_sel != value)
                {
                    _sel = value;
                    OnPropertyChanged("Sel");
                }
            }
        }
        /// <summary>
        /// The constructor starts this as an empty list, so it is non-null unless a caller later
        /// assigns null.
        /// </summary>
        public List<ItartOrdenCompraResult> ItartsOrdenCompraResults { get; set; }
        public int documentoID { get; set; }
        public byte[] versionfila { get; set; }
        public string ProveedorID { get; set; }
        public string NomProveedor { get; set; }
        public string Tipo { get; set; }
        public string Numero { get; set; }
        /// <summary>
        /// numeroInt is an int kept alongside the string Numero; nothing here keeps the two in
        /// step.
        /// </summary>
        public int numeroInt { get; set; }
        public DateTime Fecha { get; set; }
        public DateTime? FechaRegistro { get; set; }
        public string numeroexterno { get; set; }
        public int? Clasedocrecepcionordencompra { get; set; }
        public DateTime? FechaRecepcion { get; set; }
        public DateTime? FechaSalidaRemisionDespacho { get; set; }
        public decimal VrTotal { get; set; }
        /// <summary>
        /// estadonom is separate from Estado and is not derived from it here.
        /// </summary>
        public EstadoDocumento Estado { get; set; }
        public string estadonom { get; set; }
        public bool DespachoDirecto { get; set; }

        public bool OtrosCostos { get; set; }
        public string TipoRela { get; set; }
        public string NumeroRela { get; set; }

        /// <summary>
        /// TipoNumeroRela is its own property and is not built from TipoRela and NumeroRela here.
        /// </summary>
        public string TipoNumeroRela { get; set; }


        public OrdenCompraResult()
        {
            ItartsOrdenCompraResults = new List<ItartOrdenCompraResult>();
        }
    }
}
