/*
 * Lists goal dimensions valued implicitly from 0 to 3 in declaration order.
 */
namespace ERP.Constants
{
    public enum DimensionMeta
    {
        Vendedor,
        Marca,
        Grupo,
        Articulo
    }
}
