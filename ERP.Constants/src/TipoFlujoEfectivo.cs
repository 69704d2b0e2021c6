/*
 * Cash flow kinds start at 1, so 0 names no member.
 */
namespace ERP.Constants
{
    public enum TipoFlujoEfectivo
    {
        Operacion = 1,
        Inversion = 2,
        Financiacion = 3
    }
}
