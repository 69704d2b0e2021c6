/*
 * Adjusts dates and day counts against a holiday calendar held in the LeadTimeCalendarDates table.
 * GetValidDate moves a holiday to the nearest non-holiday calendar entry before or after it.
 * GetValidDelay widens a signed day delay by the number of holidays in the span it covers. Both
 * methods query the given context and compare dates only, ignoring the time of day.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data.Entity;
using ERP.Database;

namespace ERP.Domain.Helpers
{
    public static class OrderLeadTimeUtilityHelper
    {
        /// <param name="date">date</param>
        /// <param name="dbContext">dbContext</param>
        public static DateTime GetValidDate(DateTime date, ErpDatabaseContainer dbContext, bool shouldUseNextAvailable = false)
        {
            // A date with no calendar row counts as a working day and is returned unchanged.
            LeadTimeCalendarDate leadTimeCalendarDate = dbContext.LeadTimeCalendarDates
                .FirstOrDefault(x => DbFunctions.TruncateTime(x.Date) == DbFunctions.TruncateTime(date));
            if(leadTimeCalendarDate != null && leadTimeCalendarDate.IsHoliday)
            {
                // Only dates listed in the calendar are searched, and if none qualifies the
                // original date is returned.
                if (shouldUseNextAvailable)
                {
                    return dbContext
                   .LeadTimeCalendarDates.Where(x => DbFunctions.TruncateTime(x.Date) > DbFunctions.TruncateTime(date) && !x.IsHoliday)
                   .OrderBy(x => x.Date).Select(x => (DateTime?)x.Date).FirstOrDefault() ?? date;
                }
                return dbContext
                    .LeadTimeCalendarDates.Where(x => DbFunctions.TruncateTime(x.Date) < DbFunctions.TruncateTime(date) && !x.IsHoliday)
                    .OrderByDescending(x => x.Date).Select(x => (DateTime?)x.Date).FirstOrDefault() ?? date;


            }
            return date;
        }

        /// <param name="date">date</param>
        /// <param name="delay">delay</param>
        /// <param name="dbContext">dbContext</param>
        public static decimal GetValidDelay(DateTime date, decimal delay, ErpDatabaseContainer dbContext)
        {
            if (delay == 0)
            {
                return 0;
            }
            // A negative delay puts the end before the start, so Min and Max order the pair. For
            // example, a delay of -2.5 rounds up to -2 and gives the range date-2 to date.
            List<DateTime> dates = new List<DateTime> { date, date.AddDays((int)Math.Ceiling(delay)) };
            DateTime from = dates.Min();
            DateTime to = dates.Max();

            LeadTimeCalendarDate leadTimeCalendarDateTo = dbContext
                .LeadTimeCalendarDates.Where(x => DbFunctions.TruncateTime(x.Date) == DbFunctions.TruncateTime(to))
                .FirstOrDefault();

            if (
                leadTimeCalendarDateTo != null &&
                leadTimeCalendarDateTo.IsHoliday
                )
            {
                // When the end falls on a holiday, the range extends to the next non-holiday
                // calendar date so that the trailing holidays are counted.
                LeadTimeCalendarDate leadTimeCalendarToTest = dbContext
                    .LeadTimeCalendarDates.Where(x => DbFunctions.TruncateTime(x.Date) >= DbFunctions.TruncateTime(to) && !x.IsHoliday)
                    .OrderBy(x => x.Date)
                    .FirstOrDefault();
                if (leadTimeCalendarToTest != null)
                {
                    to = leadTimeCalendarToTest.Date;
                }
            }

            List<LeadTimeCalendarDate> leadTimeCalendarDates = dbContext
                .LeadTimeCalendarDates.Where(x => DbFunctions.TruncateTime(x.Date) >= DbFunctions.TruncateTime(from) && DbFunctions.TruncateTime(x.Date) <= DbFunctions.TruncateTime(to))
                .ToList();

            // The inclusive range also counts the start date. Holidays are added in the delay's
            // direction: with 2 holidays, a delay of 3 gives 5 and a delay of -3 gives -5.
            return ((
                leadTimeCalendarDates.Where(x => x.IsHoliday).Count() * ((delay < 0) ? -1 : 1)
                )
                + delay
                );
        }
    }
}
