/*
 * Declares kernel32 interop: an enum of page protection values and GlobalFree, which releases a
 * global memory handle and returns zero on success.
 */
using System;
using System.Runtime.InteropServices;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Memory functions of kernel32.
	/// </summary>
	public class Kernel32Library
	{
		[Flags]
		public enum FileMapProtection : uint
		{
			PageReadonly = 0x02,
			PageReadWrite = 0x04,
			PageWriteCopy = 0x08,
			PageExecuteRead = 0x20,
			PageExecuteReadWrite = 0x40,
		}

		[DllImport("kernel32.dll")]
		public static extern IntPtr GlobalFree(IntPtr hMem);
	}
}
