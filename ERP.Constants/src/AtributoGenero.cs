/*
 * Lists four values numbered 3 to 6, so 0, the value an unset field reads as, matches no member.
 */
namespace ERP.Constants
{
    public enum AtributoGenero
    {
        [System.ComponentModel.DataAnnotations.Display(Description = "Hombre")]
        Hombre = 3,
        [System.ComponentModel.DataAnnotations.Display(Description = "Mujer")]
        Mujer = 4,
        [System.ComponentModel.DataAnnotations.Display(Description = "Niña")]
        Niña = 5,
        [System.ComponentModel.DataAnnotations.Display(Description = "Niño")]
        Niño = 6
    }
}
