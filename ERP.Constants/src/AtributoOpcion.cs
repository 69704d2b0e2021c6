/*
 * Lists two values, Jungla at 0 and Safari at 1, each with a matching description.
 */
namespace ERP.Constants
{
    public enum AtributoOpcion
    {
        [System.ComponentModel.DataAnnotations.Display(Description = "Jungla")]
        Jungla = 0,
        [System.ComponentModel.DataAnnotations.Display(Description = "Safari")]
        Safari = 1
    }
}
