// Stand-in for ZetaLongPaths.ZlpFileInfo, which NuGet does not serve here: a file path with the file's facts, read through System.IO.
using System.IO;

namespace ZetaLongPaths
{
    public class ZlpFileInfo
    {
        private readonly FileInfo _info;

        public ZlpFileInfo(string path)
        {
            _info = new FileInfo(path);
        }

        public string FullName => _info.FullName;

        public string Name => _info.Name;

        public string Extension => _info.Extension;

        public string NameWithoutExtension => Path.GetFileNameWithoutExtension(_info.Name);

        /// <summary>Size in bytes, read afresh.</summary>
        public long Length
        {
            get
            {
                _info.Refresh();
                return _info.Length;
            }
        }

        public ZlpDirectoryInfo Directory => new ZlpDirectoryInfo(_info.DirectoryName);

        public FileStream OpenRead() => _info.OpenRead();

        public FileStream OpenWrite() => _info.OpenWrite();

        public override string ToString() => FullName;
    }
}
