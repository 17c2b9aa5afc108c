using System;

namespace Alvavex.EvteVia.Converter {
    ////////////////////////////////////////////////////////////////////////////
    // Delegate and Event declarations
    public delegate string PasswordRequestEventHandler(object sender);
}
