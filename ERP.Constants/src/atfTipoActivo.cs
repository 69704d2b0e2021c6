/*
 * Asset kinds numbered 0 to 5 with Display descriptions; the Plusvalía identifier contains an
 * accented letter, and Otros is last.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Constants
{
    public enum atfTipoActivo {
        [Display(Description = "Tangible")]
        Tangible,

        [Display(Description = "Intangible")]
        Intangible,

        [Display(Description = "Financiero")]
        Financiero,

        [Display(Description = "Inmuebles y Edificios")]
        InmueblesyEdificios,

        [Display(Description = "Plusvalía")]
        Plusvalía,

        [Display(Description = "Otros")]
        Otros
    }
}
