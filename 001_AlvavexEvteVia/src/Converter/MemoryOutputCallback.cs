/*
 * Delegate types for native code that calls back with text output: one takes a sequential struct,
 * while the Ocr and Toolbox variants take the same four values as separate arguments.
 */
using System;
using System.Runtime.InteropServices;

namespace Alvavex.EvteVia.Converter {
    // japi callback type declaration
    public delegate Int32 MemoryOutputCallback(MyMemoryOutputCallbackParameter parameter);

	/// <summary>
	/// Sequential layout with SysInt/SysUInt marshalling makes every field pointer-sized, so the
	/// struct's size follows the process bitness.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct MyMemoryOutputCallbackParameter
	{
		[MarshalAs(UnmanagedType.SysInt)]
		public IntPtr textOutput;

		[MarshalAs(UnmanagedType.SysUInt)]
		public UIntPtr length;

		[MarshalAs(UnmanagedType.SysInt)]
		public IntPtr userdata;

		[MarshalAs(UnmanagedType.SysInt)]
		public IntPtr error;
	}

    // Ocr callback type declaration
    public delegate Int32 MemoryOutputCallbackOcr(IntPtr textOutput, UIntPtr length, IntPtr userdata, IntPtr error);

    // Toolbox callback
    public delegate Int32 MemoryOutputCallbackToolbox(IntPtr textOutput, UIntPtr length, IntPtr userdata, IntPtr error);
}
