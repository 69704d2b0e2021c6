using Fennetix.Common.Core.Extensions;
using ERP.Entities;
using ERP.Entities.DTO.Taxes;
using System;

namespace ERP.Core.Taxes
{
    public class ImpuestosUtil
    {
        /// <summary>
        /// retorna el valor de una retencion a partir de una base. obsoleto debe utilizarse GetSingleValueRetencionByTarete
        /// </summary>
        /// <param name="Tarete">el registro de la reteica, puede ser Entities.tarete, Entities.tarica o Entities.tarbomb</param>
        /// <param name="vrBase">el valor base</param>
        /// <param name="terceretetodo">propiedad terceretetodo de la entidad  tipdocu</param>
        /// <param name="vrBaseDocrela">si se va a tercerear toda la retención, el valor base a calcular de acuerdo al padre rela. Solo aplica para las retenciones de iva </param>
        /// <param name="NoValidarbase">Permite que no se valide baseMinina, solo para la readqusicion (Consultar).  </param>
        /// <returns>el valor</returns>
        public static decimal GetVrTarete(object Tarete, decimal vrBase, bool terceretetodo, decimal? vrBaseDocrela = null, bool NoValidarbase = false)
        {
            if (Tarete == null)
            {
                return 0;
            }
            decimal vrRetencion = 0;
            decimal pRetencion = 0;
            decimal bMinima = 0;

            if (Tarete is tarete)
            {
                pRetencion = ((tarete)Tarete).porcentaje.ToPercent();
                bMinima = ((tarete)Tarete).baseminima;
            }
            else if (Tarete is TaReteSearchDTO)
            {
                pRetencion = ((TaReteSearchDTO)Tarete).porcentaje.ToPercent();
                bMinima = ((TaReteSearchDTO)Tarete).baseminima;
            }
            else if (Tarete is tarica)
            {
                // This rate is per thousand, not percent.
                pRetencion = ((tarica)Tarete).pica.ToMilaje(); ;
                bMinima = ((tarica)Tarete).monto;
            }
            else if (Tarete is tarbomb)
            {
                // This type skips the minimum-base check and always applies its rate.
                pRetencion = ((tarbomb)Tarete).porcentaje.ToPercent(); ;
                return Math.Round(vrBase * pRetencion, 0);
            }
            // Example: base 900, minimum 1000, no override gives 0; tercerear-all, a zero minimum,
            // a related base at or above the minimum, or NoValidarbase applies the rate.
            if ((terceretetodo || bMinima == 0 || (vrBaseDocrela ?? vrBase) >= bMinima) || NoValidarbase)
            {
                vrRetencion = Math.Round(vrBase * pRetencion, 0);
            }

            return vrRetencion;
        }

        public static decimal CalcularVrIvaCosto(decimal Valor, decimal pIva, bool redondiva = true)
        {
            // Example: 1000 at 19 gives 190; redondiva false keeps two decimals.
            return Math.Round((Valor * pIva.ToPercent()), redondiva ? 0 : 2);
        }
    }
}
