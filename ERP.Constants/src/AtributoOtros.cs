/*
 * Has a single member, Ninguno at 0, the value any unset field reads as.
 */
namespace ERP.Constants
{
    public enum AtributoOtros
    {
        [System.ComponentModel.DataAnnotations.Display(Description = "Ninguno")]
        Ninguno = 0
    }
}
