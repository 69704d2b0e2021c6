/*
 * Sales route event kinds numbered 0 to 2, with Otro last.
 */
namespace ERP.Constants
{
    public enum TipoEventoRutaVenta
    {
        Venta,
        Recaudo,
        Otro
    }
}
