/*
 * Payment form kinds numbered 0 to 5, with Caja as the default value.
 */
namespace ERP.Constants
{
    public enum TipoFormaPago
    {
        Caja,
        CuentasPorCobrar,
        CuentasPorPagar,
        AnticipoDeCliente,
        AnticipoAProveedor,
        ContraEntrega
    }
}
