using System;
using System.Runtime.InteropServices;
using de.alvavex.comod.callback;

namespace de.alvavex.comod.native
{
    /// <summary>
    /// Sequential layout keeps the fields in declared order, so the order must not change.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MemoryOutputCallbackParameter
    {
        /// <summary>
        /// Pointer to the generated document bytes; length gives their count.
        /// </summary>
        [MarshalAs(UnmanagedType.SysInt)]
        public nint textOutput;

        [MarshalAs(UnmanagedType.SysUInt)]
        public nuint length;

        [MarshalAs(UnmanagedType.SysInt)]
        public nint userdata;

        [MarshalAs(UnmanagedType.SysInt)]
        public nint error;
    }

    /// <summary>
    /// Callback delegate for receiving the generated documents (PDF, XML, PNG, ...)
    /// </summary>
    /// <param name="parameter">Parameters of the callback call. <see cref="MemoryOutputCallbackParameter">MemoryOutputCallbackParameter</see></param>
    /// <returns>Reserved for further use</returns>
    public delegate Int32 MemoryOutputCallback(MemoryOutputCallbackParameter parameter);

    /// <summary>
    /// Same callback with the values passed as separate arguments instead of one struct.
    /// </summary>
    public delegate nint MemoryOutputCallback2(
        nint TextOutput, nuint Length, nint UserData, nint ErrorCode);
}
