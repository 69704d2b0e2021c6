// Stand-in for ZetaLongPaths.Native, which NuGet does not serve here: the Win32 open flags that CreateFileHandle takes.
using System;

namespace ZetaLongPaths.Native
{
    /// <summary>How CreateFileHandle opens a file; the values equal System.IO.FileMode's.</summary>
    public enum CreationDisposition
    {
        CreateAlways = 2,
    }

    [Flags]
    public enum FileAccess : uint
    {
        GenericAll = 0x10000000,
    }

    /// <summary>Sharing of an open file; the values equal System.IO.FileShare's.</summary>
    [Flags]
    public enum FileShare
    {
        Write = 2,
    }
}
