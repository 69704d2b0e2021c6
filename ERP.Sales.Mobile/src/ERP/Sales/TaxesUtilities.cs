/*
 * Computes an amount from vrBase and a rate row passed as object, choosing the rate and the
 * minimum base by the row's runtime type and rounding the result to whole units.
 */
using ERP.Entities.Mobile;
using System;
using Fennetix.Common.Core.Extensions;

namespace ERP.Sales
{
    public class TaxesUtilities
    {
        public static decimal GetVrTarete(object Tarete, decimal vrBase, bool terceretetodo, decimal? vrBaseDocrela = null, bool NoValidarbase = false)
        {
            if (Tarete == null)
                return 0;

            var ret = decimal.Zero;

            bool TerceretTodo = terceretetodo;
            decimal? _BaseDocRela = vrBaseDocrela;

            decimal _Valor = decimal.Zero;
            decimal _BaseMin = decimal.Zero;

            // An object of any other type leaves the rate and the minimum at zero, so the result
            // is 0.
            if (Tarete is tarete)
            {
                _Valor = ((tarete)Tarete).porcentaje.ToPercent();
                _BaseMin = ((tarete)Tarete).baseminima;
            }
            else if (Tarete is tarica)
            {
                _Valor = ((tarica)Tarete).pica.ToMilaje();
                _BaseMin = ((tarica)Tarete).monto;
            }
            else if (Tarete is tarbomb)
            {
                _Valor = ((tarbomb)Tarete).porcentaje.ToPercent();
                return Math.Round(vrBase * _Valor, 0);
            }

            // The result is zero unless terceretetodo or NoValidarbase is set, the minimum is
            // zero, or vrBaseDocrela (vrBase when it is null) reaches the minimum. With a minimum
            // of 500 and vrBase 400 the result is 0, but with vrBaseDocrela 600 the rate is
            // applied to 400.
            if (!(TerceretTodo || _BaseMin == 0 || (_BaseDocRela ?? vrBase) >= _BaseMin || NoValidarbase))
                return ret;
            else
                ret = Math.Round(vrBase * _Valor, 0);
      
            return ret;
        }
    }
}
