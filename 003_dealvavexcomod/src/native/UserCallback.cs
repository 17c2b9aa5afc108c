using System;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;

namespace de.alvavex.comod.native
{
    /// <summary>
    /// Sequential layout: pUser, page number and percent must keep this order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct UserCallbackParameter
    {
        [MarshalAs(UnmanagedType.SysInt)]
        public IntPtr pUser;

        /// <summary>
        /// Marshalled as SysInt, so its native size follows the platform pointer size.
        /// </summary>
        [MarshalAs(UnmanagedType.SysInt)]
        public nint actualPageNumber;

        [MarshalAs(UnmanagedType.SysInt)]
        public nint procent;
    }

    /// <summary>
    /// Callback delegate for status updates
    /// </summary>
    /// <param name="parameter">Parameters of the callback call. <see cref="UserCallbackParameter">UserCallbackParameter</see></param>
    /// <returns>Status code of the callback function</returns>
    public delegate Int32 UserCallback(UserCallbackParameter parameter);

    /// <summary>
    /// Same status callback with separate arguments; the parameter is named percent here and
    /// procent in the struct.
    /// </summary>
    public delegate int UserCallback2(
        IntPtr Userdata, long actualPageNumber, long percent);
}
