/*
 * Lists kinds of extra data as explicitly numbered codes, grouped into separate ranges with gaps
 * between them, such as 10 to 14, 21 to 26 and 250 to 254.
 */
namespace ERP.Core.DatosExtra
{
    public enum TipoDatosExtra
    {
        ItartCompraDatosExtra = 10,//Entity itart
        ItartPedidoVentaDatosExtra = 11,
        ItartPedidoVentaCyrivikDatosExtra = 12,
        PedidoVentaCyrivikDatosExtra = 13,
        PediProvDatosExtra = 14,

        ConfiguracionProcesoDocumentoBase = 21,
        ConfiguracionProcesoOrdenCompra = 22,
        ConfiguracionProcesoPedidoVenta = 23,
        ConfiguracionProcesoFacturaVenta = 24,
        ConfiguracionProcesoRemision = 25,
        ConfiguracionProcesoGeneraPreciosPorConfirmar = 26,

        /// <summary>
        /// Every value is set explicitly, so reordering members keeps their numbers; a new member
        /// needs a number not yet used.
        /// </summary>
        ConfiguracionComandoSQL = 200,

        TerceroFiscales = 250,
        ProvArtDatosExtra = 251,
        TerceroConexionPT = 252,
        GrupoCtasCuentaInventarioPorImpuestoIva = 253,
        TerceroServiciosTransporte = 254,

        TerceroGarmeLin = 1001,
        PedidoGarmeLin = 1002,

        ConfiguracionDireccionEnvioPedidoWoocommerce = 1003,
    }
}
