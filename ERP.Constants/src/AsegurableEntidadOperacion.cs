/*
 * Lists operation identifiers valued implicitly from 0 in declaration order, so areadatos_entidad
 * is 0 and PuedeReimprimirSorteo is 19; inserting a member before others changes every later
 * value.
 */
namespace ERP.Constants
{
    public enum AsegurableEntidadOperacion
    {
        areadatos_entidad,
        bodega_entidad,
        Ver_SaldosB_articulo,
        listprecio_entidad,
        VerSolicitaTraslaBodega,
        SepararTrasladarDesdeBodega,
        RecibirEnBodega,
        GestionarDocsPeriodoCerrado,
        VerCostoArticulosExamdoc,
        IncrementoCostoArticuloProveedor,
        IncrementoCostoItemCompra,
        ClienteFacturarConCarteraVencidaUnaVez,
        BodegastrasladoEntreBodegaCentroMovilidad_entidad,

        PuedeImprimirCotizacionDesdeFacturaPOS,

        PuedeReclasificarTercero,

        PuedeModificarVrUnitarioFavPOS,
		PuedeModificarPrecioBaseFavPOS,
		PuedeModificarVrUnitarioFaVenta,
        PuedeModificarPrecioBaseFaVenta,
        PuedeReimprimirSorteo,
    }
}
