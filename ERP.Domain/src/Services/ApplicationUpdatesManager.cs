using System;
using System.IO;
using System.Reflection;
using ZetaLongPaths;

namespace ERP.Domain.Services
{
    /// <summary>
    /// Where the updater keeps its folders: the data directory of this installation and one
    /// folder per kind of asset under it; the version and update location the updater started
    /// this program with.
    /// </summary>
    public static class ApplicationUpdatesManager
    {
        /// <summary>
        /// A data directory given explicitly (e.g. on the command line); it wins over the
        /// deployment's.
        /// </summary>
        public static string GivenDataDirectory { get; set; }

        /// <summary>
        /// Setting it gives the data directory explicitly.
        /// </summary>
        public static string DataDirectory
        {
            get => ApplicationUpdatesStringsManager.DataDirectory;
            set => GivenDataDirectory = value;
        }

        /// <summary>
        /// The version the updater started; null when the program was not started by it.
        /// </summary>
        public static Version CurrentVersion { get; set; }

        /// <summary>
        /// Where the updater looks for new versions; null when the program was not started by it.
        /// </summary>
        public static Uri UpdateLocation { get; set; }

        /// <summary>
        /// The version shown to the user: the one the updater started, else the running program's.
        /// </summary>
        public static string CurrentVersionCode => (CurrentVersion ?? Assembly.GetEntryAssembly()?.GetName().Version)?.ToString();

        /// <summary>
        /// The folder of the given assets under the data directory, created when missing.
        /// </summary>
        public static ZlpDirectoryInfo RetriveAssetsDirectory(AssetsDirectory assetsDirectory)
        {
            string path = Path.Combine(DataDirectory, assetsDirectory.ToString());
            Directory.CreateDirectory(path);
            return new ZlpDirectoryInfo(path);
        }
    }
}
