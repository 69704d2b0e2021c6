using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Domain.Extensions
{
  public static class ListExtensions
  {
    public static List<List<T>> ChunkBy<T>(
      this List<T> source, int chunkSize)
    {
      // The last chunk may be shorter: 5 items in chunks of 2 give sizes 2, 2, 1. A chunkSize of
      // zero throws DivideByZeroException.
      return source
        .Select((x, i) => new { Index = i, Value = x })
        .GroupBy(x => x.Index / chunkSize)
        .Select(x => x.Select(v => v.Value).ToList())
        .ToList();
    }

    /// <summary>
    /// Check if all sub items exists in master items
    /// </summary>
    /// <param name="a">Master items</param>
    /// <param name="b">Sub items</param>
    /// <returns>True if every sub item is contained in the master items</returns>
    public static bool ContainsAllItems<T>(
     this IEnumerable<T> a, IEnumerable<T> b)
    {
      // Except compares distinct values, so duplicates in b need only one match in a, and an empty
      // b always returns true.
      return !b.Except(a).Any();
    }

    /// <summary>
    /// Treats the end of the list as the top of a stack, so removing from it does not shift other
    /// elements.
    /// </summary>
    public static T Pop<T>(this List<T> list)
    {
      if (list.Count == 0)
        throw new InvalidOperationException("List is empty.");

      T result = list[list.Count - 1];
      list.RemoveAt(list.Count - 1);
      return result;
    }


  }
}
