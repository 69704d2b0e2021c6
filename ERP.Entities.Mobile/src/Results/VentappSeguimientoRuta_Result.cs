using System;

namespace ERP.Entities.Mobile.Results
{
    /// <summary>
    /// Clase que define una estructura para guardar en un html los seguimientos de rutas.
    /// </summary>
    public class VentappSeguimientoRuta_Result
    {
        /// <summary>
        /// Id de la empresa.
        /// </summary>
        public int empresaID { get; set; }
        /// <summary>
        /// Agrupador.
        /// </summary>
        public Nullable<int> Grupo { get; set; }
        /// <summary>
        /// Origen del movimiento.
        /// </summary>
        public string origen { get; set; }
        /// <summary>
        /// Extraruta indicador.
        /// </summary>
        public Nullable<bool> extraruta { get; set; }
        /// <summary>
        /// Id del vendedor.
        /// </summary>
        public string Vendedor { get; set; }
        /// <summary>
        /// Id del vendedor.
        /// </summary>
        public string vendedorID { get; set; }
        /// <summary>
        /// Código del responsable del vendedor.
        /// </summary>
        public string repvendID { get; set; }
        /// <summary>
        /// Nombre del responsable del vendedor.
        /// </summary>
        public string nomrepvend { get; set; }
        /// <summary>
        /// Fecha de gestión.
        /// </summary>
        public Nullable<System.DateTime> fechahora { get; set; }
        /// <summary>
        /// Tipo de transacción (FV | RC | PE).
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
        /// Clase del documento.
        /// </summary>
        public string clasedoc { get; set; }
        /// <summary>
        /// Valor sub total.
        /// </summary>
        public Nullable<decimal> vrsubtotal { get; set; }
        /// <summary>
        /// Valor total IVA.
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
        public Nullable<decimal> VisitasCumplidas { get; set; }
        /// <summary>
        /// Extrarutas realizadas.
        /// </summary>
        public Nullable<decimal> ExtraRutas { get; set; }
        /// <summary>
        /// Cantidad de pedidos realizados.
        /// </summary>
        public Nullable<decimal> CantidadPedidosRealizados { get; set; }
        /// <summary>
        /// Cantidad Recaudos realizados.
        /// </summary>
        public Nullable<decimal> CantidadRecaudosRealizados { get; set; }
        /// <summary>
        /// Cantidad ventas realizadas.
        /// </summary>
        public Nullable<decimal> CantidadVentasRealizadas { get; set; }
        /// <summary>
        /// Visitas efectivas.
        /// </summary>
        public Nullable<decimal> VisitasEfectivas { get; set; }
        /// <summary>
        /// Extrarutas efectivas.
        /// </summary>
        public Nullable<decimal> ExtraRutasEfectivas { get; set; }
        /// <summary>
        /// Visitas realizadas.
        /// </summary>
        public Nullable<decimal> VisitasRealizadas { get; set; }
        /// <summary>
        /// Visitas realizadas programadas
        /// </summary>
        public Nullable<decimal> VisitasRealizadasProgramadas { get; set; }
        /// <summary>
        /// Visitas rutas no realizadas.
        /// </summary>
        public Nullable<decimal> VisitasProgramadasNoRealizadas { get; set; }     
        /// <summary>
        /// Visitas realizadas con GPS apagado.
        /// </summary>
        public Nullable<decimal> VisitasProgramadasRealizadasConGPSApagado { get; set; }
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
        /// Valor iva pedidos.
        /// </summary>
        public Nullable<decimal> VrIvaPE { get; set; }
        /// <summary>
        /// Valor iva venta.
        /// </summary>
        public Nullable<decimal> VrIvaFV { get; set; }
        /// <summary>
        /// Visitas realizadas no programadas.
        /// </summary>
        public Nullable<decimal> VisitasRealizadasNoProgramadas { get; set; }
        /// <summary>
        /// Cantidad pedidos realizados en extrarutas.
        /// </summary>
        public Nullable<decimal> CantidadPedidosRealizadosExtraRuta { get; set; }
        /// <summary>
        /// Cantidad de recaudos realizados.
        /// </summary>
        public Nullable<decimal> CantidadRecaudosRealizadosExtraRuta { get; set; }
        /// <summary>
        /// Cantidad ventas realizadas.
        /// </summary>
        public Nullable<decimal> CantidadVentasRealizadasExtraRuta { get; set; }
        /// <summary>
        /// Cantidad de otras transacciones realizadas.
        /// </summary>
        public Nullable<decimal> CantidadOtrosRealizadasExtraRuta { get; set; }
        /// <summary>
        /// Valor pedidos.
        /// </summary>
        public Nullable<decimal> vrPedidos { get; set; }
        /// <summary>
        /// Valor ventas.
        /// </summary>
        public Nullable<decimal> vrVentas { get; set; }
        /// <summary>
        /// Valor recaudos.
        /// </summary>
        public Nullable<decimal> vrRecaudos { get; set; }
        /// <summary>
        /// Valor iva pedidos extraruta.
        /// </summary>
        public Nullable<decimal> VrIvaExtraRutaPE { get; set; }
        /// <summary>
        /// Valor total pedidos extraruta.
        /// </summary>
        public Nullable<decimal> VrTotalExtraRutaPE { get; set; }
        /// <summary>
        /// Valor subtotal pedidos extraruta.
        /// </summary>
        public Nullable<decimal> VrSubTotalExtraRutaPE { get; set; }
        /// <summary>
        /// Valor iva ventas extraruta.
        /// </summary>
        public Nullable<decimal> VrIvaExtraRutaFV { get; set; }
        /// <summary>
        /// Valor total fv extraruta.
        /// </summary>
        public Nullable<decimal> VrTotalExtraRutaFV { get; set; }
        /// <summary>
        /// Valor subtotal ventas extraruta.
        /// </summary>
        public Nullable<decimal> VrSubTotalExtraRutaFV { get; set; }
        /// <summary>
        /// Valor total recaudos extraruta.
        /// </summary>
        public Nullable<decimal> VrTotalExtraRutaRC { get; set; }
        /// <summary>
        /// Valor iva otros extraruta.
        /// </summary>
        public Nullable<decimal> VrIvaExtraRutaOtros { get; set; }
        /// <summary>
        /// Valor total extraruta otros.
        /// </summary>
        public Nullable<decimal> VrTotalExtraOtros { get; set; }
        /// <summary>
        /// Valor subtotal extraruta otros.
        /// </summary>
        public Nullable<decimal> VrSubTotalExtraOtros { get; set; }
        /// <summary>
        /// Otros movimientos.
        /// </summary>
        public Nullable<decimal> OtrosMovimientos { get; set; }
    }
}
