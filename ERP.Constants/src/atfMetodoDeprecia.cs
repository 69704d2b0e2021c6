/*
 * Depreciation methods numbered 0 to 5, with Lineal as the default 0; each Display description
 * repeats its member name.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Constants
{
    public enum atfMetodoDeprecia
    {
        [Display(Description = "Lineal")]
        Lineal,


        [Display(Description = "Decreciente")]
        Decreciente,


        [Display(Description = "Manual")]
        Manual,


        [Display(Description = "Factor")]
        Factor,


        [Display(Description = "Consumo")]
        Consumo,


        [Display(Description = "Creciente")]
        Creciente

    }
}
