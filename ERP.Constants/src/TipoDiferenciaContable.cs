/*
 * Accounting difference kinds: SumasIguales 0, TotalDebito 1, TotalCredito 2.
 */
namespace ERP.Constants
{
    public enum TipoDiferenciaContable
    {
        SumasIguales,
        TotalDebito,
        TotalCredito
    }
}
