using System;
using System.Runtime.InteropServices;

namespace de.alvavex.comod.callback
{
    /// <summary>
    /// Delegate for the view callback callback
    /// </summary>
    /// <param name="parameters">A structure containing output information for the current situation</param>
    /// <returns>Error codes and return values</returns>
    public delegate int AlvavexFormatViewCallback( AlvavexFormatViewParameter parameters );

    /// <summary>
    /// View callback parameter struct to be passed for a callback event
    /// </summary>
    public struct AlvavexFormatViewParameter
    {
        /// <summary>
        /// the address (handle) of the first Page-object - use only in conjunction with the job api (PSee 8.4.4.3. Page)
        /// </summary>
        [MarshalAs( UnmanagedType.SysInt )]
        public IntPtr m_StartPageObject;

        /// <summary>
        /// your user defined callback data you have passed ([AlvavexPrSetProperty]("AlvavexPrPrint.html#func.cibprsetproperty))
        /// </summary>
        [MarshalAs( UnmanagedType.SysInt )]
        public IntPtr m_Userdata;
    }
}
