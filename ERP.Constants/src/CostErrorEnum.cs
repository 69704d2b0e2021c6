/*
 * Lists two cost states numbered 100 and 101, so 0, an unset value, matches neither.
 */
namespace ERP.Constants
{
    public enum CostErrorEnum
    {
        [System.ComponentModel.DataAnnotations.Display(Description = "Sin costear")]
        SinCostear = 100,

        [System.ComponentModel.DataAnnotations.Display(Description = "Recosteo requerido")]
        RecosteoRequerido = 101
    }
}
