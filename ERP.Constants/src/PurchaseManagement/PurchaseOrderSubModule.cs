/*
 * Lists purchase sub-modules as ints, OrdenesCompra at 0 and the rest numbered 1 to 3 in order.
 */
namespace ERP.Constants.PurchaseManagement
{
    public enum PurchaseOrderSubModule : int
    {
        OrdenesCompra = 0,
        RecepcionOrdenesCompraBodega,
        RecepcionOrdenesCompraDespachoDirecto,
        Requisiciones
    }
}
