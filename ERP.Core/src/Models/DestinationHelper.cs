using System;
using System.Linq;
using ERP.Database;

namespace ERP.Core.Models
{
    /// <summary>
    /// Opening hours of customer destinations, read from their timetables (week days Monday = 1 to
    /// Sunday = 7, as the timetable screens store them).
    /// </summary>
    public static class DestinationHelper
    {
        /// <summary>
        /// Whether the destination is open at the given date and time: a live timetable row covers
        /// its week day (a span whose end day comes before its start day runs over the week's end)
        /// and its time of day. A destination without timetable rows has no opening restriction.
        /// </summary>
        public static bool IsDestinationOpen(ErpDatabaseContainer dbContext, int destinationId, DateTime date)
        {
            var timetables = dbContext.DestinationTimetables.Where(x => !x.IsDeleted && x.DestinationId == destinationId).ToList();
            if (!timetables.Any())
            {
                return true;
            }

            int weekDay = date.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)date.DayOfWeek;
            TimeSpan time = date.TimeOfDay;

            return timetables.Any(x =>
                (x.StartWeekDay <= x.EndWeekDay
                    ? weekDay >= x.StartWeekDay && weekDay <= x.EndWeekDay
                    : weekDay >= x.StartWeekDay || weekDay <= x.EndWeekDay)
                && time >= x.StartHour && time <= x.EndHour);
        }
    }
}
