/*
 * Lists three procedures with explicit values 0 to 2, each carrying a Display description that can
 * be read through reflection.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Constants.Nomina.RetencionEnLaFuente
{
    public enum ProcedimientoRetefuente
    {
        [Display(Description = "")]
        ElMenorResultado =0,
        [Display(Description = "Procedimiento 1")]
        Procedimiento1 = 1,
        [Display(Description = "Procedimiento 2")]
        Procedimiento2 = 2,
    }
}
