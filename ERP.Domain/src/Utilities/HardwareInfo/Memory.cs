/*
 * Reports how much private memory the current process uses, as megabytes and as raw bytes.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;

namespace ERP.Domain.Utilities.HardwareInfo
{
	public static class Memory
	{
		public static string GetCurrentMemory()
		{
			var currentProcess = Process.GetCurrentProcess();
			var ram = currentProcess.PrivateMemorySize64;
			// There are 1048576 bytes per megabyte, so 52428800 bytes gives "50.00Mb".
			var ramMegabytes = ram / 1048576.0;
			return string.Format("{0:0.00}Mb ({1} Byte)", ramMegabytes, ram);
		}
	}
}
