// Stand-in for TomsToolbox.Essentials' collection helpers, which NuGet does not serve here: ForEach over a sequence and AddRange onto a collection.
using System;
using System.Collections.Generic;

namespace TomsToolbox.Essentials
{
    public static class CollectionExtensions
    {
        /// <summary>Runs <paramref name="action"/> on each item, in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        /// <summary>Adds each item to <paramref name="target"/>, in order.</summary>
        public static void AddRange<T>(this ICollection<T> target, IEnumerable<T> items)
        {
            foreach (var item in items)
                target.Add(item);
        }
    }
}
