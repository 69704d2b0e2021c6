/*
 * Rounds a nullable decimal by a formula chosen by its code, treating null as zero. Rounding is
 * done on the absolute value, with the sign reapplied before the final return, so the up and down
 * variants move away from and toward zero; an unmatched formula code leaves the value unchanged.
 */
using ERP.Constants;
using System;

namespace ERP.Sales.Mobile
{
    public class MathUtilities
    {
        public static decimal GetRound(decimal? valor, int factor, string formula = "redondmult_mas")
        {
            decimal fact = 0;
            bool negativo = false;
            decimal rt = valor ?? 0;
            if (rt < 0)
            {
                rt = decimal.Negate(rt);
                negativo = true;
            }

            if(formula == FormulasRedondeo.Redondear.Codigo)
            {
                rt = Math.Round(rt, factor);
            }
            else if (formula == FormulasRedondeo.Redondear_mas.Codigo)
            {
                rt = Math.Round(rt, factor, MidpointRounding.AwayFromZero);
            }
            else if (formula == FormulasRedondeo.Redondear_menos.Codigo)
            {
                // Truncates to factor decimals: factor 2 gives unidad 0.01, and 3.456 becomes
                // 3.45.
                decimal unidad = 1m;
                for (int i = 0; i < factor; i++)
                    unidad /= 10;
                rt -= rt % unidad;
            }
            else if (formula == FormulasRedondeo.Redondmult.Codigo)
            {
                if (factor == 0)
                    return rt;

                // Nearest multiple with banker's rounding: factor 50, 125 gives 2.5, rounded to 2,
                // so 100.
                rt = Math.Round(rt / factor) * factor;
            }
            else if (formula == FormulasRedondeo.Redondmult_mas.Codigo)
            {
                if (factor == 0)
                    return rt;

                fact = (rt % factor);
                if (fact != 0)
                {
                    // Raises to the next multiple: factor 50, 120 leaves remainder 20, so 150.
                    rt += factor - fact;
                }
            }
            else if (formula == FormulasRedondeo.Redondmult_menos.Codigo)
            {
                if (factor == 0)
                    return rt;

                fact = (rt % factor);
                if (fact != 0)
                {
                    rt -= fact;
                }
            }

            if (negativo)
                rt = decimal.Negate(rt);

            return rt;
        }
    }
}
