// Stand-in for Dates.Recurring.Type (the daily, weekly and monthly rules), which NuGet does not serve here: each rule says whether a day is one of its occurrences, and Next walks the days.
using System;

namespace Dates.Recurring.Type
{
    public interface IRecurring
    {
        /// <summary>The first occurrence after the given moment, or null when none is left.</summary>
        DateTime? Next(DateTime after);
    }

    public abstract class RecurrenceBase : IRecurring
    {
        // With no end, the search stops this far ahead of the moment asked about.
        private const int OpenEndedSearchYears = 50;

        protected RecurrenceBase(DateTime start, DateTime? end, int x)
        {
            Start = start;
            End = end;
            X = x;
        }

        public DateTime Start { get; }

        public DateTime? End { get; }

        public int X { get; }

        public DateTime? Next(DateTime after)
        {
            var day = after.Date > Start.Date ? after.Date : Start.Date;
            var last = End?.Date ?? after.Date.AddYears(OpenEndedSearchYears);
            for (; day <= last; day = day.AddDays(1))
            {
                var occurrence = day + Start.TimeOfDay;
                if (occurrence > after && IsOccurrence(day))
                    return occurrence;
            }
            return null;
        }

        /// <summary>Whether the day, on or after the start day, is an occurrence.</summary>
        protected abstract bool IsOccurrence(DateTime day);
    }

    public class Daily : RecurrenceBase
    {
        public Daily(DateTime start, DateTime? end, int x)
            : base(start, end, x)
        {
        }

        protected override bool IsOccurrence(DateTime day) => (day - Start.Date).Days % X == 0;
    }

    public class Weekly : RecurrenceBase
    {
        public Weekly(DateTime start, DateTime? end, int x, Day days, DayOfWeek firstDayOfWeek)
            : base(start, end, x)
        {
            Days = days;
            FirstDayOfWeek = firstDayOfWeek;
        }

        public Day Days { get; }

        public DayOfWeek FirstDayOfWeek { get; }

        protected override bool IsOccurrence(DateTime day)
        {
            if ((Days & ToDay(day.DayOfWeek)) == 0)
                return false;
            var weeks = (WeekStart(day) - WeekStart(Start.Date)).Days / 7;
            return weeks % X == 0;
        }

        private DateTime WeekStart(DateTime day) => day.AddDays(-(((int)day.DayOfWeek - (int)FirstDayOfWeek + 7) % 7));

        private static Day ToDay(DayOfWeek dayOfWeek) => dayOfWeek switch
        {
            DayOfWeek.Monday => Day.Monday,
            DayOfWeek.Tuesday => Day.Tuesday,
            DayOfWeek.Wednesday => Day.Wednesday,
            DayOfWeek.Thursday => Day.Thursday,
            DayOfWeek.Friday => Day.Friday,
            DayOfWeek.Saturday => Day.Saturday,
            _ => Day.Sunday,
        };
    }

    public class Monthly : RecurrenceBase
    {
        public Monthly(DateTime start, DateTime? end, int x, int? dayOfMonth, Ordinal? ordinal, DayOfWeek? dayOfWeek)
            : base(start, end, x)
        {
            DayOfMonth = dayOfMonth;
            Ordinal = ordinal;
            DayOfWeek = dayOfWeek;
        }

        public int? DayOfMonth { get; }

        public Ordinal? Ordinal { get; }

        public DayOfWeek? DayOfWeek { get; }

        protected override bool IsOccurrence(DateTime day)
        {
            var months = (day.Year - Start.Year) * 12 + day.Month - Start.Month;
            if (months % X != 0)
                return false;
            if (DayOfMonth.HasValue)
                return day.Day == DayOfMonth.Value;

            var daysInMonth = System.DateTime.DaysInMonth(day.Year, day.Month);
            var weekFirstDay = Ordinal.Value == Recurring.Ordinal.Fifth ? daysInMonth - 6 : ((int)Ordinal.Value - 1) * 7 + 1;
            if (day.Day < weekFirstDay || day.Day > weekFirstDay + 6)
                return false;
            return !DayOfWeek.HasValue || day.DayOfWeek == DayOfWeek.Value;
        }
    }
}
