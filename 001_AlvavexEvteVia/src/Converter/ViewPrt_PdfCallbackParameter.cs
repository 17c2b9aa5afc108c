/*
 * Sequential struct of two pointer-sized fields, a start-page object pointer and user data,
 * received by ViewPrt_PdfPageCallbackProc2 callbacks.
 */
using System;
using System.Runtime.InteropServices;

namespace Alvavex.EvteVia.Converter {
    // Japi callback types
    // Japi callback object
    [StructLayout(LayoutKind.Sequential)]
    public struct ViewPrt_PdfCallbackParameter {				
        [MarshalAs(UnmanagedType.SysInt)]
        public IntPtr m_StartPageObject;

        [MarshalAs(UnmanagedType.SysInt)]
        public IntPtr m_Userdata;		
    }
}
