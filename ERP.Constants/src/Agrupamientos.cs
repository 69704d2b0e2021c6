/*
 * Lists grouping options, valued implicitly from 0 in declaration order; only Tipodoc, CCosto and
 * Compyafecta carry a display description.
 */
namespace ERP.Constants
{
    public enum Agrupamientos
    {
        Comprobante,
        [System.ComponentModel.DataAnnotations.Display(Description = "Tipo de documento")]
        Tipodoc,
        Dia,
        [System.ComponentModel.DataAnnotations.Display(Description = "Centro de costo")]
        CCosto,
        [System.ComponentModel.DataAnnotations.Display(Description = "Comprobante y afecta")]
        Compyafecta
    }
}
