using System;
using System.Collections.Generic;

namespace ERP.Entities.Results
{
    /// <summary>
    /// The header of a sales order under approval. The constructor makes both item collections
    /// non-null but empty, so callers can add items without a null check.
    /// </summary>
    public class PedidoVentaAprobaResult
    {
        /// <summary>
        /// Item seleccionado
        /// </summary>
        public bool sel { get; set; }
        /// <summary>
        /// Estado del documento
        /// </summary>
        public string estado { get; set; }
        /// <summary>
        /// Fecha del estado
        /// </summary>
        public DateTime? fechaestado { get; set; }
        /// <summary>
        /// estado del flujo documental
        /// </summary>
        public string estadofludoc { get; set; }
        /// <summary>
        /// Id del pedido
        /// </summary>
        public int documentID { get; set; }
        /// <summary>
        /// Tipo del documento
        /// </summary>
        public string tipo { get; set; }
        /// <summary>
        /// Número del documento
        /// </summary>
        public string numero { get; set; }
        /// <summary>
        /// Número del documento
        /// </summary>
        public int numeroint { get; set; }
        /// <summary>
        /// Clase del documento
        /// </summary>
        public string ClaseDoc { get; set; }
        /// <summary>
        /// Fecha del documento
        /// </summary>
        public DateTime fecha { get; set; }
        /// <summary>
        /// Fecha de creación en el sistema
        /// </summary>
        public DateTime? logfecreo { get; set; }
        /// <summary>
        /// Campo DB de concurrencia
        /// </summary>
        public byte[] versionfila { get; set; }
        /// <summary>
        /// Id del cliente
        /// </summary>
        public string terceroID { get; set; }
        /// <summary>
        /// Nombre del cliente
        /// </summary>
        public string nombrecompleto { get; set; }
        /// <summary>
        /// Valor subtotal del documento
        /// </summary>
        public decimal vrsubtotal { get; set; }

        /// <summary>
        /// VAT value; nothing here ties vrsubtotal + vriva to vrtotal.
        /// </summary>
        public decimal vriva { get; set; }
        /// <summary>
        /// Valor total del documento
        /// </summary>
        public decimal vrtotal { get; set; }
        /// <summary>
        /// Ciudad del tercero
        /// </summary>
        public string ciudadID { get; set; }
        /// <summary>
        /// Nombre del vendedor
        /// </summary>
        public string nomvende { get; set; }
        /// <summary>
        /// Nombre ciudad
        /// </summary>
        public string nomciu { get; set; }
        /// <summary>
        /// Nombre zona
        /// </summary>
        public string nomzona { get; set; }

        /// <summary>
        /// Related document reference kept as text.
        /// </summary>
        public string docrela1ID { get; set; }
        /// <summary>
        /// Indica si el pedido requiere aprobación comercial
        /// </summary>
        public bool? apropedcomer { get; set; }
        /// <summary>
        /// Indica si el pedido requiere aprobación de cartera
        /// </summary>
        public bool? apropedcarte { get; set; }
        /// <summary>
        /// Observaciones del pedido
        /// </summary>
        public string observac { get; set; }

        /// <summary>
        /// Second observation field with no logic attached.
        /// </summary>
        public string observac2 { get; set; }

        /// <summary>
        /// Message text for the commercial approval requirement.
        /// </summary>
        public string msjreqaprobcomer { get; set; }

        /// <summary>
        /// Commercial-strategy authorization result, together with its message, user and timestamp;
        /// null means not yet decided.
        /// </summary>
        public bool? autorizaestratecomer { get; set; }

        public string msjautorizaestratecomer { get; set; }

        public string usuautorizaestratecomer { get; set; }

        public DateTime? fechahoraautorizaestratecomer { get; set; }
        /// <summary>
        /// Número de impresiones del documento
        /// </summary>
        public int impresiones { get; set; }
        /// <summary>
        /// Referencia al documento compuesto de tipo y número
        /// </summary>
        public string tiponumero { get { return tipo + "-" + numero; } }
        /// <summary>
        /// indica que el pedido será fraccionado, que puede ser recibido en varias bodegas de forma parcial, que las líneas del pedido fueron separadas previamente.
        /// Un pedido fraccionado puede proceder de un pedido normal o de un pedido de consignación
        /// </summary>
        public bool registseparado { get; set; }
        /// <summary>
        /// Se toma del tipo de documento
        /// </summary>
        public string conceptoID { get; set; }
        /// <summary>
        /// Nombre del concepto del pedido
        /// </summary>
        public string nomconcepto { get; set; }
        /// <summary>
        /// Indica si se trata un pedido de legalización de cuenta por cobrar
        /// </summary>
        public string legaliza1 { get; set; }
        /// <summary>
        /// Bodega
        /// </summary>
        public string bodegaID { get; set; }
        /// <summary>
        /// Nombre de la bodega
        /// </summary>
        public string nombodega { get; set; }
        /// <summary>
        /// Bodega de devolución
        /// </summary>
        public string bodega2ID { get; set; }
        /// <summary>
        /// Bodega de devolución
        /// </summary>
        public string nombodega2 { get; set; }
        /// <summary>
        /// Número externo del documento
        /// </summary>
        public string numexterno { get; set; }
        /// <summary>
        /// Fecha de pago
        /// </summary>
        public DateTime? fechapago { get; set; }
        /// <summary>
        /// Indica que el usuario es restringido para modificar el documento 
        /// </summary>
        public bool modifidenegada { get; set; }
        /// <summary>
        /// Contador de items
        /// </summary>
        public int nitarts { get; set; }
        /// <summary>
        /// En caso de error al guardar el pedido se instancia esta propiedad
        /// </summary>
        public string msjerror { get; set; }
        /// <summary>
        /// Flags that the customer is inactive; nothing here acts on it.
        /// </summary>
        public bool terceroinactivo { get; set; }
        /// <summary>
        /// DT_EstadoResultado
        /// </summary>
        public short estadoproceso { get; set; }
        /// <summary>
        /// Items del pedido de venta
        /// </summary>
        public List<ItPedidoVentaAprobaResult> Itarts { get; set; }
        /// <summary>
        /// Items del pedido de venta separados por bodega
        /// </summary>
        public IEnumerable<ItPedidoVentaAprobaResult> ItartsSeparados { get; set; }
        /// <summary>
        /// Starts both collections empty so that item lists are never null after construction.
        /// </summary>
        public PedidoVentaAprobaResult()
        {
            this.Itarts = new List<ItPedidoVentaAprobaResult>();
            // Assigning any other IEnumerable to this property replaces the set, and its duplicate
            // handling goes with it.
            this.ItartsSeparados = new HashSet<ItPedidoVentaAprobaResult>();
        }
    }

    /// <summary>
    /// One line item of a sales order under approval; PedidoAprobaResult is a back reference to the
    /// header.
    /// </summary>
    public class ItPedidoVentaAprobaResult
    {
        /// <summary>
        /// Id del registro
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// Line selection flag used by the screen.
        /// </summary>
        public bool sel { get; set; }
        /// <summary>
        /// DT_Tipoitems
        /// </summary>
        public short tipoit { get; set; }
        /// <summary>
        /// Nombre del tipo del item
        /// </summary>
        public string nomtipoit { get; set; }
        /// <summary>
        /// Id del documento
        /// </summary>
        public int documentID { get; set; }
        /// <summary>
        /// Relación hacia el encabezado
        /// </summary>
        public PedidoVentaAprobaResult PedidoAprobaResult { get; set; }
        /// <summary>
        /// Item del detalle
        /// </summary>
        public string articuloID { get; set; }
        /// <summary>
        /// Nombre del artículo
        /// </summary>
        public string articulo { get; set; }
        /// <summary>
        /// Variante dimensional del artículo
        /// </summary>
        public long articulobasevarianteID { get; set; }
        /// <summary>
        /// Nombre de la variante dimensional del artículo
        /// </summary>
        public string nomarticulobasevariante { get; set; }
        /// <summary>
        /// Bodega
        /// </summary>
        public string bodegaID { get; set; }

        /// <summary>
        /// Warehouse location of the line.
        /// </summary>
        public string ubicacion { get; set; }

        /// <summary>
        /// Boxes, loose units and weight are nullable, so null means not captured, which is
        /// different from 0.
        /// </summary>
        public int? cajas { get; set; }

        public decimal? undsueltas { get; set; }

        public decimal? peso { get; set; }
        /// <summary>
        /// Presentación del producto
        /// </summary>
        public string presentacion { get; set; }
        /// <summary>
        /// Nota del item
        /// </summary>
        public string detalle { get; set; }
        /// <summary>
        /// Cantidad de la presentación
        /// </summary>
        public decimal cantidadpres { get; set; }
        /// <summary>
        /// Cantidad devuelta
        /// </summary>
        public decimal cantidaddevol { get; set; }
        /// <summary>
        /// Precio
        /// </summary>
        public decimal vrprecio { get; set; }
        /// <summary>
        /// Valor unitario
        /// </summary>
        public decimal vrunit { get; set; }
        /// <summary>
        /// Valor total
        /// </summary>
        public decimal vrtotal { get; set; }
        /// <summary>
        /// % descuento
        /// </summary>
        public decimal pdto { get; set; }
        /// <summary>
        /// % Dcto1
        /// </summary>
        public decimal pdto1 { get; set; }
        /// <summary>
        /// % Dcto2 
        /// </summary>
        public decimal pdto2 { get; set; }
        /// <summary>
        /// % Dcto3
        /// </summary>
        public decimal pdto3 { get; set; }
        /// <summary>
        /// Nombre de la lista de precio
        /// </summary>
        public string Nomlistaprecio { get; set; }
        /// <summary>
        /// Dcto financiero especial
        /// </summary>
        public decimal? pdtoe { get; set; }

        /// <summary>
        /// Nullable flag, where null is a third state.
        /// </summary>
        public bool? especial { get; set; }

        /// <summary>
        /// Display or processing order of the line.
        /// </summary>
        public int orden { get; set; }

        /// <summary>
        /// Suggested quantity; null means no suggestion.
        /// </summary>
        public decimal? cantidadsugerida { get; set; }
        /// <summary>
        /// Fecha del pedido
        /// </summary>
        public DateTime FechaPedido { get; set; }
        /// <summary>
        /// DT_Estado
        /// </summary>
        public short Estado { get; set; }
        /// <summary>
        /// Indica si el item del pedido se modificó por el usuario en la aprobación
        /// </summary>
        public bool modificado { get; set; }
        /// <summary>
        /// Valor de precio 3
        /// </summary>
        public decimal? vrvalor3 { get; set; }
        /// <summary>
        /// Campo anexo 2 del artículo
        /// </summary>
        public string anexo2articulo { get; set; }
        /// <summary>
        /// Indica si la línea ha sido separada para facturar en diferentes bodegas
        /// </summary>
        public bool? separado { get; set; }
    }
}
