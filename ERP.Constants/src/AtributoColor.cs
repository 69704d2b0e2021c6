/*
 * Lists color values with explicit numbers 0 to 8, each described by its own name.
 */
namespace ERP.Constants
{
    public enum AtributoColor
    {
        [System.ComponentModel.DataAnnotations.Display(Description = "Blanco")]
        Blanco = 0,
        [System.ComponentModel.DataAnnotations.Display(Description = "Gris")]
        Gris = 1,
        [System.ComponentModel.DataAnnotations.Display(Description = "Multicolor")]
        Multicolor = 2,
        [System.ComponentModel.DataAnnotations.Display(Description = "Natural")]
        Natural = 3,
        [System.ComponentModel.DataAnnotations.Display(Description = "Negro")]
        Negro = 4,
        [System.ComponentModel.DataAnnotations.Display(Description = "Wengue")]
        Wengue = 5,
        /// <summary>
        /// The first six members run alphabetically from Blanco to Wengue; Rojo, Azul and Verde
        /// follow at 6 to 8 outside that order.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Description = "Rojo")]
        Rojo = 6,
        [System.ComponentModel.DataAnnotations.Display(Description = "Azul")]
        Azul = 7,
        [System.ComponentModel.DataAnnotations.Display(Description = "Verde")]
        Verde = 8

    }
}
