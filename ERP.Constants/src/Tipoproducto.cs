/*
 * Product kinds: Articulo 1 and Servicio 2, so 0 names no member.
 */
namespace ERP.Constants
{
    public enum Tipoproducto
    {
        Articulo = 1,
        Servicio = 2
    }
}
