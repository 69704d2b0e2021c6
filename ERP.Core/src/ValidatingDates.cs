/*
 * Classifies how two date ranges relate: whether either range has a start that is not before its
 * end, whether the ranges overlap, or whether they don't. A second method turns the result into a
 * Spanish message for the user. A null date takes part through C#'s lifted comparisons, where any
 * comparison with null is false.
 */
using System;

namespace ERP.Core
{
    public class ValidatingDates
    {
        public enum DateOverlapType
        {
            Range1WrongDates,
            Range2WrongDates,
            Overlap,
            NotOverlap
        }
        public ValidatingDates()
        {

        }

        public static ValidatingDates.DateOverlapType HasOverlap(DateTime? initRange1, DateTime? endRange1, DateTime? initRange2, DateTime? endRange2)
        {
            // Equal start and end dates already count as wrong here, not only a start after the
            // end. If either date is null, the comparison is false and the check passes.
            if (initRange1 >= endRange1)
            {
                return DateOverlapType.Range1WrongDates;
            }

            if (initRange2 >= endRange2)
            {
                return DateOverlapType.Range2WrongDates;
            }

            if (endRange2 != null || endRange1 != null)
            {
                // Ranges that touch count as overlapping, because strict > is used. For range 1
                // from day 1 to day 10 and range 2 from day 10 to day 20, neither 1 > 20 nor 10 >
                // 10 holds, so the result is Overlap. A null end makes its comparison false, so
                // that range behaves as if it had no end.
                if ((initRange1 > endRange2) || (initRange2 > endRange1))
                {
                    return DateOverlapType.NotOverlap;
                }

                return DateOverlapType.Overlap;
            }

            return DateOverlapType.NotOverlap;

        }

        /// <summary>
        /// NotOverlap falls through to the default case, so it gives an empty string; callers can
        /// treat a non-empty result as a message to show.
        /// </summary>
        public static string MessageOverLap(ValidatingDates.DateOverlapType overLap)
        {
            var ms = "";
            switch (overLap)
            {
                case DateOverlapType.Range1WrongDates:
                    ms = "En el rango 1, la fecha inicial es mayor que la final.";
                    break;
                case DateOverlapType.Range2WrongDates:
                    ms = "En el rango 2, las fecha inicial es mayor que la final.";
                    break;
                case DateOverlapType.Overlap:
                    ms = "Hay solapamiento entre dos rangos de fechas.";
                    break;
                default:
                    break;
            }

            return ms;
        }
    }


}
