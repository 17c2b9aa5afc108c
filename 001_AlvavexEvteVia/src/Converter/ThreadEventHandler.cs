/*
 * Handler signature for internal thread events, taking a sender and ThreadEventArgs.
 */
using System;

namespace Alvavex.EvteVia.Converter {
    internal delegate void ThreadEventHandler(Object sender,ThreadEventArgs e);
}
