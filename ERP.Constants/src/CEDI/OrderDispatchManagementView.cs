/*
 * Nine dispatch views numbered 0 to 8 in declaration order; PedidoEnCualquierEstado is a single
 * value like the others, not a combination of them.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Constants.CEDI
{
    public enum OrderDispatchManagementView
    {
        PedidoSeparado,
        PedidoRecepcionArticuloCompletadaYAprobada,
        PedidoDespachoEnProceso,
        PedidoEnviadoACentroDespacho,
        PedidoDespachado,
        PedidoEntregado,
        PedidoDevuelto,
        PedidoEnCualquierEstado,
        PedidoDirectoOrdenCompraConfirmada
    }
}
