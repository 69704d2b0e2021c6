/*
 * Models a sales order header on top of DocumentoBase with the same header fields as the purchase
 * order, plus item, payment and tax lists typed for sales. It can also carry Cliente objects in
 * TerceroPedido and TerceroPedidoEstablecimiento, with the CrearTer and CrearTerEstablecimiento
 * flags beside them. It also holds summary lists of articles and third parties, and a flag that
 * asks for an automatic purchase order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities.Integration
{
    public class PedidoVenta : DocumentoBase
    {
        [ReadOnly(true)]
        public bool CrearTer { get; set; }
        [ReadOnly(true)]
        public bool CrearTerEstablecimiento { get; set; }
        [DefaultValue(null)]
        public string? vendedorID { get; set; }
        [DefaultValue(null)]
        public string? cobradorID { get; set; }
        [Required]
        [DefaultValue(1)]
        public int estadoproceso { get; set; }
        [DefaultValue(null)]
        public string? codigoexterno { get; set; }
        [DefaultValue(null)]
        public string? observacion2 { get; set; }
        [ReadOnly(true)]
        public DateTime fechacreacion { set; get; }
        [DefaultValue("COP")]
        public string? monedaext { get; set; }
        [Required]
        public decimal vrsubtotal { get; set; }
        [DefaultValue(0)]
        public decimal vrdescuento { get; set; }
        [Required]
        public decimal vrtotal { get; set; }
        [DefaultValue(0)]
        public decimal vrimpuesto { get; set; }
        [DefaultValue(0)]
        public decimal? vrenvio { get; set; }
        [DefaultValue(0)]
        public decimal? vrimpuestoenvio { get; set; }
        [DefaultValue(null)]
        public string? datosextra { get; set; }
        [DefaultValue(null)]
        public long? idexterno { get; set; }
        [DefaultValue(null)]
        public string? geocoordenadas { get; set; }
        [DefaultValue(null)]
        public int? FideProgramaID { set; get; } = null!;
        /// <summary>
        /// Required rejects only a null list, so an order with an empty DetallesPedido still
        /// validates.
        /// </summary>
        [Required]
        public List<ItartPedidoVenta> DetallesPedido { set; get; }
        [Required]
        public List<ItfpagoPedidoVenta> DetallesPago { set; get; }
        public List<ImpuestoPedidoVenta>? DetallesImpuesto { set; get; }
        /// <summary>
        /// Both Cliente references are nullable and have no initializer, so they stay null unless
        /// the sender fills them.
        /// </summary>
        public Cliente? TerceroPedido { get; set; }
        public Cliente? TerceroPedidoEstablecimiento { get; set; }

        [ReadOnly(true)]
        public List<articuloResumido>? articulosResumidos { get; set; }

        [ReadOnly(true)]
        public List<terceroResumido>? tercerosResumidos { get; set; }

        public bool OmitirCreacionPorError { get; set; }


        /// <summary>
        /// Required is always met on a non-nullable bool; DefaultValue(false) matches the runtime
        /// default, so an omitted value means no automatic purchase order.
        /// </summary>
        [Required]
        [DefaultValue(false)]
        public bool GenerarOrdenDeCompraAutomatica { get; set; }
    }
}
