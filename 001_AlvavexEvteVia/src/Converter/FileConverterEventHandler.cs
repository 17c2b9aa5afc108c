/*
 * Signature for converter event handlers, taking a sender and FileConverterEventArgs.
 */
using System;

namespace Alvavex.EvteVia.Converter {
    public delegate void FileConverterEventHandler(Object sender,FileConverterEventArgs e);
}
