using System;

namespace Fennetix.Common.Core.FormatStrings
{
    public static class DateTimeFormats
    {
        /// <summary>
        /// Open start of a date range ("from ever").
        /// </summary>
        public static readonly DateTime DateFromMinimum = new DateTime(1900, 1, 1);

        /// <summary>
        /// Open end of a date range ("until ever").
        /// </summary>
        public static readonly DateTime DateToMaximum = new DateTime(9999, 12, 31);

        /// <summary>
        /// An elapsed time in its two largest units: days and hours, hours and minutes, or minutes.
        /// </summary>
        public static string TimeSpanDayAndHourFocusFormat(TimeSpan time)
        {
            if (time.Days > 0)
            {
                return $"{time.Days} d {time.Hours} h";
            }
            if (time.Hours > 0)
            {
                return $"{time.Hours} h {time.Minutes} min";
            }
            return $"{Math.Max(time.Minutes, 0)} min";
        }
    }
}
