/*
 * Operation kinds numbered 0 to 6 in declaration order, with Ninguna as 0 and so the default
 * value.
 */
namespace ERP.Constants.BillingRedemptionsLoyalyProgram
{
    public enum BillRedemtionsLoyaltyTypeOperation
    {
        Ninguna,
        PrefacturarPedidos,
        DesaprobarPrefactura,
        EnviarPrefacturaParaAprobacion,
        FacturarPrefactura,
        MoverAPrefacturadoNuevamente,
        RetirarItemsPrefactura
    }
}
