/*
 * Lists Periodic as 0 and Once as 1, each with a Display description.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Constants.RecurringBilling
{
    public enum RecurrBillingScheduleType
    {
        [Display(Description ="Periodica")]
        Periodic=0,
        [Display(Description = "Una vez")]
        Once=1
    }
}
