/*
 * Lists billing frequencies with explicit values 0 to 2 and a Display description on each.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Constants.RecurringBilling
{
    public enum RecurrBillingFrequency
    {
        [Display(Description = "Ninguna")]
        None=0,
        [Display(Description = "Mensual")]
        Monthly=1,
        [Display(Description = "Anual")]
        Yearly=2
    }
}
