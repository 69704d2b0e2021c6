using System.Collections.Generic;

namespace ERP.Core
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The texts joined by the separator, e.g. the selected items' descriptions as "A - B".
        /// </summary>
        public static string JoinWith(this IEnumerable<string> values, string separator)
        {
            return string.Join(separator, values);
        }
    }
}
