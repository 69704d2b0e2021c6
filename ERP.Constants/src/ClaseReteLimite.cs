/*
 * Lists limit classes with explicit values: 1 to 4 run consecutively, then the values jump to 11,
 * 12 and 13, so 0 and 5 to 10 match no member.
 */
namespace ERP.Constants
{
    public enum ClaseReteLimite
    {
        [System.ComponentModel.DataAnnotations.Display(Description = "Pagos brutos laborales")]
        PagosBrutosLaborales = 1,

        [System.ComponentModel.DataAnnotations.Display(Description = "Ingreso no gravables")]
        IngresosNoGravables = 2,

        [System.ComponentModel.DataAnnotations.Display(Description = "Deducciones del artículo 387 del E.T.")]
        Deducciones = 3,

        [System.ComponentModel.DataAnnotations.Display(Description = "Rentas excentas diferentes al 25%")]
        RentasExcentasDiferentesAL25p = 4,

        /// <summary>
        /// Values 1 to 4 above match ClaseRetecodigo's numbers 1 to 4 with closely related names.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Description = "Porcentaje personas a cargo")]
        PorcentajePersonasACargo = 11,

        [System.ComponentModel.DataAnnotations.Display(Description = "Sub-total")]
        SubTotal = 12,

        [System.ComponentModel.DataAnnotations.Display(Description = "Porcentaje subtotal")]
        PorcentajeSubTotal = 13
    }
}
