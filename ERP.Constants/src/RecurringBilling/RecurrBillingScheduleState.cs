/*
 * Lists schedule states with explicit values 0 to 2, so reordering the lines keeps each number.
 */
namespace ERP.Constants.RecurringBilling
{
    public enum RecurrBillingScheduleState
    {
        SinFacturar = 0,
        Facturado = 1,
        NoFacturar = 2
    }
}
