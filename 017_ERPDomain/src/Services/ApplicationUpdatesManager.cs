using System.IO;
using ZetaLongPaths;

namespace ERP.Domain.Services
{
    /// <summary>
    /// Where the updater keeps its folders: the data directory of this installation and one
    /// folder per kind of asset under it.
    /// </summary>
    public static class ApplicationUpdatesManager
    {
        /// <summary>
        /// A data directory given explicitly (e.g. on the command line); it wins over the
        /// deployment's.
        /// </summary>
        public static string GivenDataDirectory { get; set; }

        public static string DataDirectory => ApplicationUpdatesStringsManager.DataDirectory;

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
