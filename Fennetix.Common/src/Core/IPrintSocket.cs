using System;

namespace Fennetix.Common.Core
{
    /// <summary>
    /// Raw connection to a printer: text and bytes are written to it as they are.
    /// </summary>
    public interface IPrintSocket : IDisposable
    {
        void Write(string data);
        void Write(byte[] data);
    }
}
