using System;
using System.IO;

namespace Fennetix.Common.Storage
{
    /// <summary>
    /// Kinds of place where the application keeps its files.
    /// </summary>
    public enum AppStorageType
    {
        File,
        Data,
        Internal,
        External,
        LocalDb,
        LocalIsolatedStorage,
        SQLite,
    }

    /// <summary>
    /// Gives the folder of each storage type on the platform.
    /// </summary>
    public interface IAppStoragePathService
    {
        string GetPath(AppStorageType storageType);
        bool HasExternalStorage();
        bool IsMobileApp { get; }
    }

    public static class AppStorageHelper
    {
        /// <summary>
        /// The platform's folder for the storage type; where it gives none (or there is no
        /// service), the user's local application data folder.
        /// </summary>
        public static string GetPath(AppStorageType storageType, IAppStoragePathService pathService)
        {
            string path = pathService?.GetPath(storageType);
            if (string.IsNullOrEmpty(path))
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            }
            return path;
        }

        /// <summary>
        /// A rooted file name is kept; any other is placed in the storage type's folder.
        /// </summary>
        public static string GetFilePath(string fileName, AppStorageType storageType, IAppStoragePathService pathService)
        {
            if (Path.IsPathRooted(fileName))
            {
                return fileName;
            }
            return Path.Combine(GetPath(storageType, pathService), fileName);
        }
    }
}
