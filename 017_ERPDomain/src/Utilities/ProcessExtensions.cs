using System.Collections.Generic;
using System.Diagnostics;

namespace ERP.Domain.Utilities
{
    /// <summary>
    /// Opens files with the program the system associates with them.
    /// </summary>
    public static class ProcessExtensions
    {
        /// <summary>
        /// Opens each file of the list (documents exported, labels printed...).
        /// </summary>
        public static void StartAll(this IEnumerable<string> paths)
        {
            foreach (var path in paths)
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
