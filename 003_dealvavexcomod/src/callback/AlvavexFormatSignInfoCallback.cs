using System;

namespace de.alvavex.comod.callback
{
    /// <summary>
    /// Delegate for the sign info callback
    /// </summary>
    /// <param name="userdata">User defined callback data</param>
    /// <param name="signinfo">A structure containing the position information of the signature</param>
    /// <returns>Error codes and return values</returns>
    public delegate int AlvavexFormatSignInfoCallback( IntPtr userdata, AlvavexPrSignInfo signinfo );
}
