/*
 * Loads native DLLs and finds their exported functions through kernel32 calls, and turns a failed
 * load or lookup into a .NET exception instead of a zero handle. LoadWin32Library supplies the
 * module handle that GetProcAddress and FreeLibrary take, and ResetDllDirectory undoes an earlier
 * SetDllDirectory call.
 */
using System;
using System.Runtime.InteropServices;

using Debug = System.Diagnostics.Debug;

namespace de.alvavex.comod.common
{
	/// <summary>
	/// Zusammenfassung für DynamicInvocation.
	/// </summary>
	internal class DynamicInvocation
	{
		#region Constants

		public const uint LoadLibraryFlag_DONT_RESOLVE_DLL_REFERENCES = 0x00000001;
		public const uint LoadLibraryFlag_LOAD_LIBRARY_AS_DATAFILE = 0x00000002;
		public const uint LoadLibraryFlag_LOAD_IGNORE_CODE_AUTHZ_LEVEL = 0x00000010;
		public const uint LoadLibraryFlag_LOAD_LIBRARY_AS_DATAFILE_EXCLUSIVE = 0x00000040;
		public const uint LoadLibraryFlag_LOAD_LIBRARY_AS_IMAGE_RESOURCE = 0x00000020;
		public const uint LoadLibraryFlag_LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008;

		#endregion

		#region DllImport

		[DllImport("kernel32.dll")]
		private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string LibFileName);

		/// <summary>
		/// SetLastError is set so that Marshal.GetLastWin32Error in LoadWin32Library can read the
		/// Win32 error code after a failed load.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError=true)] 
		private static extern IntPtr LoadLibraryEx([MarshalAs(UnmanagedType.LPStr)] string LibFileName, IntPtr FileHandle, uint Flags);	// LPCSTR; HANDLE; DWORD

		[DllImport("kernel32.dll")]
		public static extern bool FreeLibrary(IntPtr DllPointer);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi)]
		public static extern IntPtr GetProcAddressNative(IntPtr DllPointer, [MarshalAs(UnmanagedType.LPStr)] string ProcName);

		[DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
		public static extern bool SetDllDirectory ([MarshalAs(UnmanagedType.LPStr)] string pathName);
		
		#endregion
	
		public static IntPtr GetProcAddress(IntPtr DllPointer, string ProcName)
		{
			IntPtr procAddress = GetProcAddressNative(DllPointer, ProcName);

			string errText;
			// A zero address means the DLL has no export with this name, so the missing function
			// is reported as an unsupported method.
			if(IntPtr.Zero.Equals(procAddress))
			{
				errText = string.Format("The method '{0}' is not supported.", ProcName);
				throw new NotSupportedException(errText);
			}
			
			return procAddress;
		}


		public static IntPtr LoadWin32Library(string DllFilePath)
		{
			// Flags 0 request the standard load, with dependent DLLs resolved as usual.
			IntPtr libraryReference = LoadLibraryEx(DllFilePath, IntPtr.Zero, 0);

			if(libraryReference == IntPtr.Zero)
			{
				int lastError = Marshal.GetLastWin32Error();
				throw new ApplicationException(string.Format("Error loading DLL : {0}, error - {1}", DllFilePath, lastError));
			}

			return libraryReference;
		}

		public static bool ResetDllDirectory()
		{
			try
			{
				// Passing null restores the default DLL search order. Any exception from the call
				// gives false instead of propagating.
				return SetDllDirectory(null);
			}
			catch (Exception)
			{
				return false;
			}
		}

	}
}
