/*
 * Finds the name of the computer a user is working from. On a Windows server it asks Remote
 * Desktop Services for the client name of the current session, and anywhere else it uses the local
 * machine name. The P/Invoke declarations are kept in NativeMethods, and the buffer that the
 * session query allocates is freed once its text has been copied.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace ERP.Core
{
    public class OSUtil
    {
        private const int OS_ANYSERVER = 29;

        /// <summary>
        /// The function is imported by its ordinal rather than its name; OS_ANYSERVER is the value
        /// passed to it.
        /// </summary>
        [DllImport("shlwapi.dll", SetLastError = true, EntryPoint = "#437")]
        private static extern bool IsOS(int os);

        public static bool IsWindowsServer()
        {
            return IsOS(OS_ANYSERVER);
        }

        private static string GetTerminalServicesClientName()
        {
            var buffer = IntPtr.Zero;
            string clientName = null;
            int bytesReturned;

            // The zero server handle and session -1 stand for the current session on the local
            // server; the API allocates the buffer and reports its size in bytes.
            if (NativeMethods.WTSQuerySessionInformation(NativeMethods.WTS_CURRENT_SERVER_HANDLE, NativeMethods.WTS_CURRENT_SESSION, NativeMethods.WTS_INFO_CLASS.WTSClientName, out buffer, out bytesReturned))
            {
                // The byte count is halved to get UTF-16 characters and includes the terminator. A
                // client name of "PC1" returns 8 bytes, which gives 4 characters with a trailing
                // null.
                clientName = Marshal.PtrToStringUni(buffer, Convert.ToInt32(bytesReturned / 2.0));
                // Dropping control characters removes that trailing null and any other unprintable
                // ones, so "PC1\0" becomes "PC1".
                clientName = new string(clientName.Where(t => !Char.IsControl(t)).ToArray());
                // The text has been copied into a managed string, so the native buffer can be
                // released; it is freed only on the success path, because that is the only time
                // one was allocated.
                NativeMethods.WTSFreeMemory(buffer);
            }
            else
            {
                // If the query fails, for example because no remote session exists, the local
                // machine name is used instead.
                clientName = Environment.MachineName;
            }

            return clientName;
        }

        public static string GetComputerName()
        {
            if (IsWindowsServer())
            {
                return GetTerminalServicesClientName();
            }

            return Environment.MachineName;
        }
    }

    static class NativeMethods
    {
        public enum WTS_INFO_CLASS
        {
            WTSClientName = 10 // A null-terminated string that contains the name of the client.
        }

        public const int WTS_CURRENT_SESSION = -1;

        public static readonly System.IntPtr WTS_CURRENT_SERVER_HANDLE = System.IntPtr.Zero;

        [DllImport("Wtsapi32.dll", CharSet = CharSet.Unicode)]
        public static extern bool WTSQuerySessionInformation(
            IntPtr hServer,
            int sessionId,
            WTS_INFO_CLASS wtsInfoClass,
            out System.IntPtr ppBuffer,
            out int pBytesReturned);

        [DllImport("wtsapi32.dll", ExactSpelling = true)]
        public static extern void WTSFreeMemory(System.IntPtr memory);
    }
}
