// Stand-in for ZetaLongPaths.ZlpPathHelper, which NuGet does not serve here: path helpers over System.IO.Path.
using System.IO;

namespace ZetaLongPaths
{
    public static class ZlpPathHelper
    {
        public static string GetFileNameFromFilePath(string filePath) => Path.GetFileName(filePath);

        public static string Combine(string path1, string path2) => Path.Combine(path1, path2);
    }
}
