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
                Start(path);
        }

        /// <summary>
        /// Opens one file (or runs a program with its arguments) through the shell.
        /// </summary>
        public static Process Start(string path, string arguments = null) =>
            Process.Start(new ProcessStartInfo(path, arguments ?? string.Empty) { UseShellExecute = true });
    }
}
