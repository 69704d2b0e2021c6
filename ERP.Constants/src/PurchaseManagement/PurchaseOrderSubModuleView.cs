/*
 * Lists views numbered 0 to 7 by position, from Activa to RecepcionDeDirectasEnProceso; inserting
 * a member shifts every later number.
 */
namespace ERP.Constants.PurchaseManagement
{
    public enum PurchaseOrderSubModuleView : int
    {
        Activa = 0,
        EnProceso,
        Confirmada,
        RecepcionIniciada,
        RecepcionCompletadaConFactura,
        RecepcionCompletadaConRemision,
        ConfirmadaDespachoDirecto,
        RecepcionDeDirectasEnProceso
    }
}
