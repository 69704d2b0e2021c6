/*
 * Rounds a decimal by a formula code chosen from FormulasRedondeo. It either rounds to a number of
 * decimal places or to a multiple of a step, and for both kinds the same factor argument carries
 * either the place count or the step. The sign is removed first and put back at the end, so each
 * formula works on a non-negative value and acts the same way on either side of zero.
 */
using System;
using ERP.Constants;

namespace ERP.Core
{
    public class MatheUtility
    {
        public static decimal RoundCustom(decimal? valor, int factor, string formula = "redondmult_mas")
        {
            // This is checked before the sign is stripped, so the value comes back exactly as
            // given and a null comes back as 0.
            if (formula == FormulasRedondeo.No_redondear.Codigo)
            {
                return valor ?? 0;
            }

            decimal resRedondMult = 0;

            bool flagConsNeg = false;
            decimal ven = valor ?? 0;

            // Because only the absolute value is rounded, "up" means away from zero and "down"
            // means toward zero for negative inputs.
            if (ven < 0)
            {
                ven = -ven;
                flagConsNeg = true;
            }

            string nombreFormula = FormulasRedondeo.Coleccion[formula].Nombre;

            if (formula == FormulasRedondeo.Redondear.Codigo)
            {
                // decimal.Round accepts only 0 to 28 decimals and throws outside that range, so
                // any out-of-range factor becomes 28.
                if (factor > 28 || factor < 0)
                {
                    factor = 28;
                }
                ven = decimal.Round(ven, factor);
            }
            else if (formula == FormulasRedondeo.Redondear_mas.Codigo)
            {
                if (factor > 28 || factor < 0)
                {
                    factor = 28;
                }
                // AwayFromZero sends a midpoint up, while the plain Round in the other branches
                // rounds a midpoint to the even digit: with 2 places, 2.345 gives 2.35 here but
                // 2.34 there.
                ven = decimal.Round(ven, factor, MidpointRounding.AwayFromZero);
            }
            else if (formula == FormulasRedondeo.Redondear_menos.Codigo)
            {
                if (factor > 28 || factor < 0)
                {
                    factor = 28;
                }
                ven = decimal.Round(ven, factor);
            }
            else if (formula == FormulasRedondeo.Redondmult.Codigo)
            {
                // A zero step would mean dividing by zero, so the value is returned as it came in,
                // with its sign restored.
                if (factor == 0)
                {
                    return flagConsNeg ? -ven : ven;
                }
                // Rounds to the nearest multiple, with a midpoint going to the even multiple. With
                // factor 100, 1234 gives 12.34, then 12, then 1200; 1250 gives 12.5, which rounds
                // to 12, so the result is 1200.
                ven = decimal.Round(ven / factor, 0) * factor;
            }
            else if (formula == FormulasRedondeo.Redondmult_mas.Codigo)
            {
                if (factor == 0)
                {
                    return flagConsNeg ? -ven : ven;
                }
                // Rounds up to the next multiple unless the value is already one. With factor 100,
                // 1234 leaves 34, so the result is 1234 - 34 + 100 = 1300; -1234 comes back as
                // -1300.
                resRedondMult = ven % factor;
                if (resRedondMult != 0)
                {
                    ven = ven - resRedondMult + factor;
                }
            }
            else if (formula == FormulasRedondeo.Redondmult_menos.Codigo)
            {
                if (factor == 0)
                {
                    return flagConsNeg ? -ven : ven;
                }
                // Drops the remainder, so 1234 with factor 100 becomes 1200 and -1234 becomes
                // -1200.
                resRedondMult = ven % factor;
                if (resRedondMult != 0)
                {
                    ven -= resRedondMult;
                }
            }

            if (flagConsNeg)
            {
                ven = -ven;
            }

            return ven;
        }
    }
}
