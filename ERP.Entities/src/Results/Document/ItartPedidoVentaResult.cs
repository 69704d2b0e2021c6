/*
 * Represents one line of a PedidoVentaResult and links back to it through the PedidoVentaResult
 * property. Lines form a one-level tree: a line whose OrdenPadre is null acts as a parent, and
 * lines whose OrdenPadre equals its orden are its children. Selecting or clearing a parent through
 * sel pushes the same value to those children in the parent's ItartPedidoVentaResults list. For
 * the cascade to work, the back-reference must be set and the children must be in that list.
 */
using Fennetix.Common.Core;
using ERP.Constants;
using ERP.Entities.Results.Article;

namespace ERP.Entities.Results.Document
{
    public class ItartPedidoVentaResult : BindableUI
    {
        private bool _sel;

        public PedidoVentaResult PedidoVentaResult { get; set; }

        public bool sel
        {
            get
            {
                return _sel;
            }
            set
            {
                // The equality guard stops repeated notifications and ends the cascade at any line
                // that already holds the value.
                if (_sel != value)
                {
                    _sel = value;

                    this.OnPropertyChanged("sel");

                    // Only top-level lines cascade. Children have OrdenPadre set, so setting their
                    // sel goes no further down. A null PedidoVentaResult skips the cascade without
                    // error.
                    if (!OrdenPadre.HasValue && this.PedidoVentaResult != null)
                    {
                        // GetValueOrDefault(-1) maps a null OrdenPadre to -1, so other top-level
                        // lines match only if this orden is -1. Example: a parent with orden 3
                        // sets sel on every line whose OrdenPadre is 3. ToList takes a snapshot of
                        // the matches before any of them is changed.
                        var Children = this.PedidoVentaResult.ItartPedidoVentaResults.Where(t => t.OrdenPadre.GetValueOrDefault(-1) == this.orden).ToList();

                        if (Children.Any())
                        {
                            foreach (var item in Children)
                            {
                                item.sel = value;
                            }
                        }
                    }
                }
            }
        }
        public int id { get; set; }
        public int documentID { get; set; }
        public string Tipo { get; set; }
        public string Numero { get; set; }
        public string NumExterno { get; set; }
        public DateTime fecha { get; set; }
        public string clienteID { get; set; }
        public string nomcliente { get; set; }
        public string tiponumeropedido { get; set; }
        public string articuloID { get; set; }
        public string nomarticulo { get; set; }
        public string refprovee { get; set; }
        public string presentacion { get; set; }
        public string bodegaID { get; set; }
        public string datosextra { get; set; }
        public string nombodega { get; set; }
        public decimal cantidadpres { get; set; }
        public decimal cantidadsugerida { get; set; }
        public decimal vrcosto { get; set; }
        public decimal vrprecio { get; set; }
        public decimal vrunit { get; set; }
        public decimal vrtotal { get; set; }
        public decimal vrcostototal { get; set; }
        public decimal piva { get; set; }
        public decimal vriva { get; set; }
        public decimal? vrcostoestimadototal { get; set; }
        public decimal originalvringresopuntos { get; set; }
        public decimal vringresopuntos { get; set; }
        public string listprecioID { get; set; }
        public string nomlistprecio { get; set; }
        public int orden { get; set; }
        public int? OrdenPadre { get; set; }
        /// <summary>
        /// Kept apart from OrdenPadre; nothing in this class sets it or uses it in the sel cascade.
        /// </summary>
        public ItartPedidoVentaResult ItartPedidoVentaPadreResult { get; set; }
        public EstadoDocumento Estado { get; set; }
        public string estadonom { get; set; }
        public int DiasEstadoActual { get; set; }
        public bool DespachoDirecto { get; set; }
        /// <summary>
        /// Gives "D" when DespachoDirecto is true and an empty string otherwise. It is read-only
        /// and raises no notification when DespachoDirecto changes.
        /// </summary>
        public string DespachoDirectoLetra { get { return DespachoDirecto ? "D" : string.Empty; } }
        private int? _causalDevolucionID;
        /// <summary>
        /// Unlike most properties here, CausalDevolucionID and AccionReversionVenta notify on every
        /// assignment, even when the value does not change.
        /// </summary>
        public int? CausalDevolucionID
        {
            get { return _causalDevolucionID; }
            set
            {
                _causalDevolucionID = value;
                this.OnPropertyChanged("CausalDevolucionID");
            }
        }
        private int? _accionReversionVenta;
        public int? AccionReversionVenta
        {
            get
            {
                return _accionReversionVenta;
            }
            set
            {
                _accionReversionVenta = value;
                this.OnPropertyChanged("AccionReversionVenta");
            }
        }
        public int? ItOrdCompraID { get; set; }
        public int? ItCompraID { get; set; }
        public int? ItRemisionCompraID { get; set; }

        public int? ItRemiDespachoID { get; set; }
        public int? ItDevoRemiDespID { get; set; }

        public string ItOrdCompraTipoNumero { get; set; }
        public DateTime? OrdenCompraFecha { get; set; }
        public itart ItartFull { get; set; }
        public ItartPedidoCyrivikDatosExtraResult ItartPedidoCyrivikExtraResult { get; set; }
    }
}
