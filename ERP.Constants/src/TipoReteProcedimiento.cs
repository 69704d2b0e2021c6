/*
 * Retention procedures numbered from 1, each with a Spanish display description; 0 is not a
 * member.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Constants
{
    public enum TipoReteProcedimiento
    {
        [Display(Description = "Calcular tasa fija")]
        CalcularTasaFija = 1,


        [Display(Description = "Aplicar tasa fija")]
        AplicarTasaFija = 2

    }
}
