/*
 * Sale return kinds: Ninguno 0, CambioManoaMano 1, Devolucion 2.
 */
namespace ERP.Constants
{
    public enum TipoDevolucionVenta
    {
        Ninguno,
        CambioManoaMano,
        Devolucion
    }
}
