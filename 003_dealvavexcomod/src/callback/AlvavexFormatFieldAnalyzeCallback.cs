using System;
using System.Runtime.InteropServices;

namespace de.alvavex.comod.callback
{
    /// <summary>
    /// Delegate for the field analyze callback
    /// </summary>
    /// <param name="parameters">A structure containing output information for the current situation</param>
    /// <returns>Error codes and return values</returns>
    public delegate int AlvavexFormatFieldAnalyzeCallback( AlvavexFormatFieldAnalyzeParameter parameters );

    /// <summary>
    /// Field analyze callback parameter struct to be passed for a callback event
    /// </summary>
    public struct AlvavexFormatFieldAnalyzeParameter
    {
        /// <summary>
        /// Id of the analyzed field
        /// </summary>
        [MarshalAs( UnmanagedType.SysInt )]
        public IntPtr FieldId;

        /// <summary>
        /// Data of the analyzed field
        /// </summary>
        [MarshalAs( UnmanagedType.LPStr )]
        public string FieldData;

        /// <summary>
        /// User defined callback data
        /// </summary>
        [MarshalAs( UnmanagedType.SysInt )]
        public IntPtr Userdata;
    }
}
