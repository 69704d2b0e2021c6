/*
 * Lists four code classes numbered 1 to 4, so 0 matches no member; the descriptions give fuller
 * wording than the names.
 */
namespace ERP.Constants
{
    public enum ClaseRetecodigo
    {
        [System.ComponentModel.DataAnnotations.Display(Description = "Pagos brutos laborales (Ingresos)")]
        PagosBrutosLaborales = 1,

        [System.ComponentModel.DataAnnotations.Display(Description = "Ingreso no constitutivos de renta ni ganancia ocasional")]
        IngresosNoConstRentaNiGanOcasional = 2,

        [System.ComponentModel.DataAnnotations.Display(Description = "Deducciones del artículo 387 del ET")]
        DeduccionesArt387 = 3,

        [System.ComponentModel.DataAnnotations.Display(Description = "Rentas excentas diferentes al 25% (Arts:126-1,126-4,206 y206-1) del ET")]
        RentasExcentasDiferentesAL25p = 4,
    }
}
