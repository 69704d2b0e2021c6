using System;
using System.Globalization;

namespace Fennetix.Common.Core.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The last day of the date's month, at midnight.
        /// </summary>
        public static DateTime FechaUltimoDia(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
        }

        /// <summary>
        /// The first day of the date's month, at midnight.
        /// </summary>
        public static DateTime FechaConPrimerDia(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }

        /// <summary>
        /// The date as sent in query strings to the web services (yyyy-MM-dd).
        /// </summary>
        public static string ToStringFC(this DateTime date)
        {
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
