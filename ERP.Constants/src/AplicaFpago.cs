/*
 * Lists the contexts a payment form can apply to, valued implicitly from 0 in declaration order.
 */
namespace ERP.Constants
{
    public enum AplicaFpago
    {
        /// <summary>
        /// Todas is 0, the value an unset field reads as; Todas, Ventas and Compras carry no
        /// description.
        /// </summary>
        Todas,
        Ventas,
        Compras,
        /// <summary>
        /// Values follow position, so inserting a member above this one renumbers every later
        /// member; as declared, CuentasxCobrar is 3 and VentasPOS is 10.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Description = "Forma(s) de pago establecidas como cuentas por cobrar")]
        CuentasxCobrar,
        [System.ComponentModel.DataAnnotations.Display(Description = "Forma(s) de pago establecidas como cuentas por pagar")]
        CuentasxPagar,
        [System.ComponentModel.DataAnnotations.Display(Description = "Recibo de caja")]
        ReciboCaja,
        [System.ComponentModel.DataAnnotations.Display(Description = "Comprobante de egreso")]
        CompEgreso,
        [System.ComponentModel.DataAnnotations.Display(Description = "Pedido de venta")]
        PedidoDeVenta,
        [System.ComponentModel.DataAnnotations.Display(Description = "Nota debito cuentas por cobrar")]
        NotadebitoCxc,
        [System.ComponentModel.DataAnnotations.Display(Description = "Nota credito cuentas por pagar")]
        NotacreditoCxp,
        [System.ComponentModel.DataAnnotations.Display(Description = "Facturas y devoluciones POS")]
        VentasPOS
    }
}
