/*
 * Lists document classes with explicit numbers, so each member keeps its value even if the list is
 * reordered; 0, an unset value, reads as NotaDeContabilidad.
 */
namespace ERP.Constants
{
    /// <summary>
    /// Explicit numbers run 0 to 45 with no gaps. NotaDeContabilidad is 0, so an unset value reads
    /// as that class, not as none.
    /// </summary>
    public enum ClaseComprobanteEnum
    {
        NotaDeContabilidad = 0,
        ComprobanteDeEgreso = 1,
        ReciboDeCaja = 2,
        TrasladoEntreCuentas = 3,
        SaldosIniciales = 4,
        FacturaDeVenta = 5,
        DevolucionEnVenta = 6,
        NotaDebitoVenta = 7,
        DevolucionDeRemisionParaDespacho = 8,
        Cotizacion = 9,
        Pedido = 10,
        Remision = 11,
        RemisionDespachoPedidoVenta = 12,
        AbastecimientoInterad = 13,
        DevolAbastecimientoInterad = 14,
        Acta = 15,
        NotaDebitoCausacionCxC = 16,
        FacturaServiciosEnLote = 17,
        FacturaPOS = 18,
        DevolucionEnVentaPOS = 19,
        PedidoPOS = 20,
        CotizacionPOS = 21,
        NotaCambioFpago = 22,
        Compras = 23,
        DevolucionEnCompra = 24,
        OrdenDeCompra = 25,
        OrdenDeServicio = 26,
        PedidoDeCompra = 27,
        NotaCreditoCausacionCxP = 28,
        SolicitudDeTrasladoDeInventario = 29,
        TrasladoEntreBodegas = 30,
        NotaDeInventarios = 31,
        NotaDeInventariosAuto = 32,
        SalidaDeInventarios = 33,
        EntradaDeProduccion = 34,
        SalidaMatPrimaProduccion = 35,
        NotaNiveladoraCostos = 36,
        Nomina = 37,
        PrimaSemestral = 38,
        NotaChequePosfechado = 39,
        Bono = 40,
        CierreAnual = 41,
        OrdenDeSuministro = 42,
        RegistroDeActivosFijos = 43,
        RemisionRecepcionOrdenCompra = 44,
        RedondeoDecimales = 45,

        /// <summary>
        /// ZNinguno sits at 255, well past RedondeoDecimales at 45, so classes added after 45 do
        /// not collide with it; 255 is also the largest value a byte can hold.
        /// </summary>
        ZNinguno = 255,

    }
}
