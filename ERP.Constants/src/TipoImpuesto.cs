/*
 * Tax sides numbered from 1, with labels marking PorPagar as credit and Descontable as debit.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Constants
{
    public enum TipoImpuesto
    {
        [Display(Description = "Por pagar (CR)")]
        PorPagar = 1,

        [Display(Description = "Descontables (DB)")]
        Descontable = 2

    }
}
