// Stand-in for Dates.Recurring's builder (Recurs, Day, Ordinal), which NuGet does not serve here: the calls the sales routes make to describe a visit recurrence.
using System;
using Dates.Recurring.Type;

namespace Dates.Recurring
{
    /// <summary>Days of the week, combinable.</summary>
    [Flags]
    public enum Day
    {
        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,
        Saturday = 32,
        Sunday = 64,
    }

    /// <summary>Week of the month: the first four are days 1-7, 8-14, 15-21 and 22-28; Fifth is
    /// the month's last seven days, so the fifth weekday of a month that has only four is its last.</summary>
    public enum Ordinal
    {
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4,
        Fifth = 5,
    }

    public static class Recurs
    {
        /// <summary>Occurrences fall on or after this date.</summary>
        public static RecursStart Starting(DateTime start) => new RecursStart(start);
    }

    public class RecursStart
    {
        private readonly DateTime _start;

        internal RecursStart(DateTime start)
        {
            _start = start;
        }

        /// <summary>Every x days, weeks or months, counted from the start.</summary>
        public RecursEvery Every(int x)
        {
            if (x < 1)
                throw new ArgumentOutOfRangeException(nameof(x), "The interval must be at least 1.");
            return new RecursEvery(_start, x);
        }
    }

    public class RecursEvery
    {
        private readonly DateTime _start;
        private readonly int _x;

        internal RecursEvery(DateTime start, int x)
        {
            _start = start;
            _x = x;
        }

        public DailyBuilder Days() => new DailyBuilder(_start, _x);

        public WeeklyBuilder Weeks() => new WeeklyBuilder(_start, _x);

        public MonthlyBuilder Months() => new MonthlyBuilder(_start, _x);
    }

    public class DailyBuilder
    {
        private readonly DateTime _start;
        private readonly int _x;
        private DateTime? _end;

        internal DailyBuilder(DateTime start, int x)
        {
            _start = start;
            _x = x;
        }

        /// <summary>The last day an occurrence may fall on.</summary>
        public DailyBuilder Ending(DateTime end)
        {
            _end = end;
            return this;
        }

        public IRecurring Build() => new Daily(_start, _end, _x);
    }

    public class WeeklyBuilder
    {
        private readonly DateTime _start;
        private readonly int _x;
        private DateTime? _end;
        private DayOfWeek _firstDayOfWeek = DayOfWeek.Monday;
        private Day? _days;

        internal WeeklyBuilder(DateTime start, int x)
        {
            _start = start;
            _x = x;
        }

        public WeeklyBuilder Ending(DateTime end)
        {
            _end = end;
            return this;
        }

        /// <summary>The day a week begins on; weeks are counted from the one holding the start.</summary>
        public WeeklyBuilder FirstDayOfWeek(DayOfWeek firstDayOfWeek)
        {
            _firstDayOfWeek = firstDayOfWeek;
            return this;
        }

        public WeeklyBuilder OnDays(Day days)
        {
            _days = days;
            return this;
        }

        public IRecurring Build()
        {
            if (_days == null)
                throw new InvalidOperationException("A weekly recurrence needs the days it falls on.");
            return new Weekly(_start, _end, _x, _days.Value, _firstDayOfWeek);
        }
    }

    public class MonthlyBuilder
    {
        private readonly DateTime _start;
        private readonly int _x;
        private DateTime? _end;
        private int? _dayOfMonth;
        private Ordinal? _ordinal;
        private DayOfWeek? _dayOfWeek;

        internal MonthlyBuilder(DateTime start, int x)
        {
            _start = start;
            _x = x;
        }

        public MonthlyBuilder Ending(DateTime end)
        {
            _end = end;
            return this;
        }

        /// <summary>On this day of the month; a month without it has no occurrence.</summary>
        public MonthlyBuilder OnDay(int dayOfMonth)
        {
            if (dayOfMonth < 1 || dayOfMonth > 31)
                throw new ArgumentOutOfRangeException(nameof(dayOfMonth), "The day of the month must be between 1 and 31.");
            _dayOfMonth = dayOfMonth;
            return this;
        }

        /// <summary>On every day of this week of the month, or on its one weekday given with OnDay.</summary>
        public MonthlyBuilder OnOrdinalWeek(Ordinal ordinal)
        {
            _ordinal = ordinal;
            return this;
        }

        public MonthlyBuilder OnDay(DayOfWeek dayOfWeek)
        {
            _dayOfWeek = dayOfWeek;
            return this;
        }

        public IRecurring Build()
        {
            if (_dayOfMonth == null && _ordinal == null)
                throw new InvalidOperationException("A monthly recurrence needs a day of the month or a week of the month.");
            return new Monthly(_start, _end, _x, _dayOfMonth, _ordinal, _dayOfWeek);
        }
    }
}
