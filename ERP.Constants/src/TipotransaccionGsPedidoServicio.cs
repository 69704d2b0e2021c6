/*
 * Service order transaction kinds numbered 1 to 4, so 0 names none.
 */
namespace ERP.Constants
{
    public enum TipotransaccionGsPedidoServicio
    {
        Hora = 1,
        Gasto = 2,
        Articulo = 3,
        Cuota = 4
    }
}
