using System;

namespace ERP.Entities.Mobile.Results
{
    /// <summary>
    /// Clase que define una estructura para guardar en un html el detalle de seguimiento de rutas
    /// </summary>
    public class VentappSeguimientoRutaDetalle_Result
    {
        /// <summary>
        /// Id de la empresa
        /// </summary>
        public int empresaID { get; set; }
        /// <summary>
        /// Agrupador
        /// </summary>
        public Nullable<int> Grupo { get; set; }
        /// <summary>
        /// Origen del movimiento
        /// </summary>
        public string origen { get; set; }
        /// <summary>
        /// Extraruta indicador.
        /// </summary>
        public Nullable<bool> extraruta { get; set; }
        /// <summary>
        /// Id del vendedor
        /// </summary>
        public string Vendedor { get; set; }
        /// <summary>
        /// Id del vendedor
        /// </summary>
        public string vendedorID { get; set; }
        /// <summary>
        /// Código del reponsable del vendedor
        /// </summary>
        public string repvendID { get; set; }
        /// <summary>
        /// Nombre del responsable del vendedor
        /// </summary>
        public string nomrepvend { get; set; }
        /// <summary>
        /// Fecha y hora de gestión
        /// </summary>
        public Nullable<System.DateTime> fechahora { get; set; }
        /// <summary>
        /// Tipo de transacción (FV | RC | PE)
        /// </summary>
        public string tipo { get; set; }
        /// <summary>
        /// Número de transacción
        /// </summary>
        public string numero { get; set; }
        /// <summary>
        /// Anulado
        /// </summary>
        public Nullable<bool> anulado { get; set; }
        /// <summary>
        /// Id del cliente
        /// </summary>
        public string clienteID { get; set; }
        /// <summary>
        /// Nombre del cliente
        /// </summary>
        public string nomcliente { get; set; }
        /// <summary>
        /// Clase de documento.
        /// </summary>
        public string clasedoc { get; set; }
        /// <summary>
        /// Valor sub total.
        /// </summary>
        public Nullable<decimal> vrsubtotal { get; set; }
        /// <summary>
        /// Valor IVA.
        /// </summary>
        public Nullable<decimal> vriva { get; set; }
        /// <summary>
        /// Valor total.
        /// </summary>
        public Nullable<decimal> vrtotal { get; set; }
        /// <summary>
        /// Visitas programadas.
        /// </summary>
        public Nullable<decimal> VisitasProgramadas { get; set; }
        /// <summary>
        /// Visitas cumplidas.
        /// </summary>
        public decimal VisitasCumplidas { get; set; }
        /// <summary>
        /// Extra Rutas
        /// </summary>
        public decimal ExtraRutas { get; set; }
        /// <summary>
        /// Cantidad de pedidos realizados.
        /// </summary>
        public decimal CantidadPedidosRealizados { get; set; }
        /// <summary>
        /// Cantidad de recaudos realizados.
        /// </summary>
        public decimal CantidadRecaudosRealizados { get; set; }
        /// <summary>
        /// Cantidad de ventas realizadas.
        /// </summary>
        public decimal CantidadVentasRealizadas { get; set; }
        /// <summary>
        /// Visitas efectivas.
        /// </summary>
        public decimal VisitasEfectivas { get; set; }
        /// <summary>
        /// Extrarutas efectivas.
        /// </summary>
        public decimal ExtraRutasEfectivas { get; set; }
        /// <summary>
        /// Valor subtotal pedidos.
        /// </summary>
        public Nullable<decimal> VrSubTotalPE { get; set; }
        /// <summary>
        /// Valor subtotal ventas.
        /// </summary>
        public Nullable<decimal> VrSubTotalFV { get; set; }
        /// <summary>
        /// Valor total recaudos.
        /// </summary>
        public Nullable<decimal> VrTotalRC { get; set; }
        /// <summary>
        /// Valor total pedidos.
        /// </summary>
        public Nullable<decimal> VrTotalPE { get; set; }
        /// <summary>
        /// Valor total ventas.
        /// </summary>
        public Nullable<decimal> VrTotalFV { get; set; }
        /// <summary>
        /// Valor Iva pedidos.
        /// </summary>
        public Nullable<decimal> VrIvaPE { get; set; }
        /// <summary>
        /// Valor iva venta.
        /// </summary>
        public Nullable<decimal> VrIvaFV { get; set; }
    }
}
