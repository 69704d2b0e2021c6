/*
 * Lists tax classes with explicit values from 0 to 9, each carrying a Spanish display description.
 */
namespace ERP.Constants
{
    /// <summary>
    /// Valores para ClaseImpuest de tabla movimien
    /// </summary>
    public enum ClaseImpuestoEnum
    {
        /// <summary>
        /// Values 0 to 9 map to ClaseImpuest in movimien; keep the numbers fixed.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Description = "Iva")]
        Iva = 0,

        [System.ComponentModel.DataAnnotations.Display(Description = "ReteFuente")]
        ReteFuente = 1,

        [System.ComponentModel.DataAnnotations.Display(Description = "ReteIva")]
        ReteIva = 2,

        [System.ComponentModel.DataAnnotations.Display(Description = "Otro impuesto")]
        OtroImpuesto = 3,

        [System.ComponentModel.DataAnnotations.Display(Description = "INC Impoconsumo")]
        INCImpoconsumo = 4,

        /// <summary>
        /// The name ReteCREE and its description "Autorenta especial" differ, so match stored data
        /// on the number 5, not on either text.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Description = "Autorenta especial")]
        ReteCREE = 5,

        [System.ComponentModel.DataAnnotations.Display(Description = "Impuesto a la bolsa")]
        INCBolsa = 6,

        /// <summary>
        /// Members 7 and 8 differ by their descriptions: 7 is described as a percentage and 8 as a
        /// value per unit.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Description = "Impto ultraprocesados porcentaje")]
        ImptoUltraprocesadoPorce = 7,

        [System.ComponentModel.DataAnnotations.Display(Description = "Impto ultraprocesados Valor UND")]
        ImptoUltraprocesadoVrunidad = 8,
        [System.ComponentModel.DataAnnotations.Display(Description = "Impuesto nacional al consumo de licores, vinos y cervezas")]
        ImpuestoNacionalAlcoholVinoCerveza = 9
    }
}
