/*
 * Warehouse kinds with explicit values 0 to 4, Predeterminado being 0.
 */
namespace ERP.Constants
{
    public enum Tipoalmacen
    {
        Predeterminado = 0,
        Cuarentena = 1,
        transito = 2,
        Mercancias_Enviadas = 3,
        Inventario_Externo = 4
    }
}
