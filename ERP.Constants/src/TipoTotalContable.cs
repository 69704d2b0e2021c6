/*
 * Accounting total kinds numbered 0 to 5, with Cualquiera last.
 */
namespace ERP.Constants
{
    public enum TipoTotalContable
    {
        SumasIguales,      
        Debito,
        Credito,
        DebitoOsumasIguales,
        CreditoOsumasIguales,
        Cualquiera
    }
}
