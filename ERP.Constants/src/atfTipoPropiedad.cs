/*
 * Property kinds numbered 0 to 2, with ActivoFijo as the default 0.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Constants
{
    public enum atfTipoPropiedad
    {
        [Display(Description = "Activo Fijo")]
        ActivoFijo,


        [Display(Description = "Propiedad Continuada")]
        PropiedadContinuada,


        [Display(Description = "Otros")]
        Otros
    }
}
