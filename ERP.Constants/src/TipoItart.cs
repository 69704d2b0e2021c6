/*
 * Item line kinds with explicit values 0 to 3, Articulo being the default.
 */
namespace ERP.Constants
{
    public enum TipoItart
    {
        Articulo = 0,
        Kit = 1,
        ArticuloNoInventariable = 2,
        ArticuloInformativo = 3
    }
}
