/*
 * Depreciation book states numbered 0 to 6 in declaration order, with NoAdquiridoTodavia as the
 * default 0. Each Display description says whether depreciation is recorded automatically, on hold
 * or no longer recorded, and so doubles as the text shown for that state.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Constants
{
    public enum atfEstadoLibroDepreciaActivo
    {

        [Display(Description = "No adquirido todavía")]
        NoAdquiridoTodavia,


        [Display(Description = "Abierto, la depreciación se registra automáticamente")]
        Abierto,


        [Display(Description = "Suspendida, el registro de la depreciación está en espera")]
        Suspendida,


        [Display(Description = "Cerrado, no se registra ningúna depreciación")]
        Cerrado,


        [Display(Description = "Vendido, el activo está vendido")]
        Vendido,


        [Display(Description = "Dado de baja, se canceló el activo")]
        DadodeBaja,


        [Display(Description = "Transferido a activos de valor reducido")]
        TransferidoAactivosDeValorReducido
    }
}
