using System;
using System.Runtime.InteropServices;

namespace de.alvavex.comod.callback
{
    /// <summary>
    /// Delegate for the view callback callback
    /// </summary>
    /// <param name="parameters">A structure containing output information for the current situation</param>
    /// <returns>Error codes and return values</returns>
    public delegate int AlvavexFormatFormularCallback( AlvavexFormatFormularParameter parameters );

    /// <summary>
    /// FormComsuption callback parameter struct to be passed for a callback event
    /// </summary>
    public struct AlvavexFormatFormularParameter
    {
        /// <summary>
        /// Usrdefined Pointer (not defined)
        /// </summary>
        [MarshalAs( UnmanagedType.SysInt )]
        public IntPtr UserPointer;

        /// <summary>
        /// Current form field number
        /// </summary>
        [MarshalAs( UnmanagedType.I4 )]
        public Int32 FormFieldNr;

        /// <summary>
        /// Current form field text
        /// </summary>
        [MarshalAs( UnmanagedType.LPStr )]
        public string Text;

        /// <summary>
        /// Length of current text
        /// </summary>
        [MarshalAs( UnmanagedType.SysInt )]
        public IntPtr Length;
    }
}
