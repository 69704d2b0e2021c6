/*
 * Lists two values, Colombiana at 0 and Manzana at 1, each described by its own name.
 */
namespace ERP.Constants
{
    public enum AtributoMarca
    {
        [System.ComponentModel.DataAnnotations.Display(Description = "Colombiana")]
        Colombiana = 0,
        [System.ComponentModel.DataAnnotations.Display(Description = "Manzana")]
        Manzana = 1
    }
}
