/*
 * Lists goal classes valued implicitly from 0 to 8 in declaration order.
 */
namespace ERP.Constants
{
    public enum ClaseMeta
    {
        VentasValores,
        Recaudo,
        VentasCantidad,
        VentasPeso,
        PedidosValores,
        PedidosCantidad,
        PedidosPeso,
        EfectividadVisitas,
        VentasUtilidad
    }
}
