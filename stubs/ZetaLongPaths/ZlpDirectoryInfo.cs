// Stand-in for ZetaLongPaths.ZlpDirectoryInfo, which NuGet does not serve here: a folder path with the folder's facts, read through System.IO.
using System.IO;

namespace ZetaLongPaths
{
    public class ZlpDirectoryInfo
    {
        private readonly DirectoryInfo _info;

        public ZlpDirectoryInfo(string path)
        {
            _info = new DirectoryInfo(path);
        }

        public string FullName => _info.FullName;

        public string Name => _info.Name;

        /// <summary>The subfolders whose names match <paramref name="searchPattern"/>; none when the folder is missing.</summary>
        public ZlpDirectoryInfo[] GetDirectories(string searchPattern)
        {
            if (!_info.Exists)
                return System.Array.Empty<ZlpDirectoryInfo>();
            return System.Array.ConvertAll(_info.GetDirectories(searchPattern), d => new ZlpDirectoryInfo(d.FullName));
        }

        /// <summary>Creates the subfolder if it is missing and returns it.</summary>
        public ZlpDirectoryInfo CreateSubdirectory(string path) => new ZlpDirectoryInfo(_info.CreateSubdirectory(path).FullName);

        public override string ToString() => FullName;
    }
}
