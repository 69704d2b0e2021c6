// Stand-in for ZetaLongPaths.ZlpIOHelper, which NuGet does not serve here: the file and folder calls, done with System.IO (which takes long paths on .NET).
using System.IO;
using System.Linq;
using Microsoft.Win32.SafeHandles;

namespace ZetaLongPaths
{
    public static class ZlpIOHelper
    {
        public static bool FileExists(string filePath) => File.Exists(filePath);

        public static bool DirectoryExists(string folderPath) => Directory.Exists(folderPath);

        public static void CreateDirectory(string folderPath) => Directory.CreateDirectory(folderPath);

        public static string ReadAllText(string path) => File.ReadAllText(path);

        public static void CopyFile(string sourceFilePath, string destinationFilePath, bool overwriteExisting) =>
            File.Copy(sourceFilePath, destinationFilePath, overwriteExisting);

        public static ZlpFileInfo[] GetFiles(string directoryPath, SearchOption searchOption) =>
            Directory.GetFiles(directoryPath, "*", searchOption).Select(f => new ZlpFileInfo(f)).ToArray();

        /// <summary>Opens (or creates, as <paramref name="creationDisposition"/> says) a file and returns its handle.</summary>
        public static SafeFileHandle CreateFileHandle(string filePath, Native.CreationDisposition creationDisposition,
            Native.FileAccess fileAccess, Native.FileShare fileShare)
        {
            return File.OpenHandle(filePath, (FileMode)creationDisposition, ToFileAccess(fileAccess), (System.IO.FileShare)fileShare);
        }

        private static System.IO.FileAccess ToFileAccess(Native.FileAccess access) =>
            access.HasFlag(Native.FileAccess.GenericAll) ? System.IO.FileAccess.ReadWrite : System.IO.FileAccess.Read;
    }
}
