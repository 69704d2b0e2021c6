/*
 * Payroll settlement kinds: SalarioFijo is 0 and SalarioVariable is 1, each with a description.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Constants
{
    public enum TipoLiquidacion
    {
        [Display(Description = "Salario fijo")]
        SalarioFijo,


        [Display(Description = "Salario variable")]
        SalarioVariable

    }
}
