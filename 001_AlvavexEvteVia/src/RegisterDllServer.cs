using System;
using System.Runtime.InteropServices;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Registers and unregisters a COM server DLL by calling its own DllRegisterServer or
	/// DllUnregisterServer export, as regsvr32 does.
	/// </summary>
	internal static class RegisterDllServer
	{
		[DllImport("kernel32.dll", CharSet=CharSet.Ansi)]
		private static extern IntPtr LoadLibrary(string lpFileName);

		[DllImport("kernel32.dll", CharSet=CharSet.Ansi)]
		private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

		[DllImport("kernel32.dll")]
		private static extern bool FreeLibrary(IntPtr hModule);

		private delegate int DllServerProc();

		internal static bool DllRegisterServer(string dllPath)
		{
			return CallExport(dllPath, "DllRegisterServer");
		}

		internal static bool DllUnRegisterServer(string dllPath)
		{
			return CallExport(dllPath, "DllUnregisterServer");
		}

		private static bool CallExport(string dllPath, string export)
		{
			IntPtr module = LoadLibrary(dllPath);
			if (module == IntPtr.Zero)
				return false;
			try
			{
				IntPtr proc = GetProcAddress(module, export);
				// S_OK (0) is success; any other HRESULT is a failure.
				return proc != IntPtr.Zero && ((DllServerProc)Marshal.GetDelegateForFunctionPointer(proc, typeof(DllServerProc)))() == 0;
			}
			finally
			{
				FreeLibrary(module);
			}
		}
	}
}
