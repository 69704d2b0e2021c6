/*
 * Date helpers for day ranges and Monday-to-Sunday weeks, with an option to keep week bounds
 * inside the month of the given date.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Domain.Extensions
{
  public static class DateTimeExtensions
  {
    public static IEnumerable<DateTime> Range(this DateTime startDate, DateTime endDate)
    {
      // Inclusive of both ends and counted in whole days: the 1st to the 3rd gives 3 dates. If
      // endDate is two or more days earlier, the count is negative and Enumerable.Range throws.
      return Enumerable.Range(0, (endDate - startDate).Days + 1).Select(d => startDate.AddDays(d));
    }

    public static DateTime GetStartOfWeek(this DateTime value, bool checkForSameMonth = false)
    {
      value = value.Date;
      // Days since Monday, with Sunday counted as the seventh day: Wednesday (3) gives 2, Sunday
      // gives 6.
      var daysToAdd = value.DayOfWeek == DayOfWeek.Sunday ? 6 : (int)value.DayOfWeek - 1;

      if (!checkForSameMonth)
        return value.AddDays(-daysToAdd);

      return _checkSameMonth(-daysToAdd, value);
    }

    public static DateTime GetEndOfWeek(this DateTime value, bool checkForSameMonth = false)
    {
      value = value.Date;
      var daysToAdd = value.DayOfWeek == DayOfWeek.Sunday ? 6 : (int)value.DayOfWeek - 1;

      if (!checkForSameMonth)
        return value.AddDays(6 - daysToAdd);

      // From a Wednesday, 6 - 2 = 4 steps forward to Sunday.
      return _checkSameMonth(6 - daysToAdd, value);
    }

    /// <summary>
    /// Steps the offset toward zero one day at a time until the result lies in the same month. It
    /// always stops by offset 0, so when Wednesday is the 1st, -2 becomes -1 and then 0, and the
    /// 1st is returned.
    /// </summary>
    private static DateTime _checkSameMonth(int days, DateTime dateTime)
    {
      var result = dateTime.AddDays(days);
      // if the result falls in another month, retry one day closer to the original date
      if (result.Month != dateTime.Month)
        return _checkSameMonth(days < 0 ? days + 1 : days - 1, dateTime);
      else
        return result;
    }
  }
}
