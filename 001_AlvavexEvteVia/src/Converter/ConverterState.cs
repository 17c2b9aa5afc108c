/*
 * Lifecycle of a converter: unknown, not started, running, finished.
 */
using System;

namespace Alvavex.EvteVia.Converter {
    internal enum ConverterState {
        Unknown,
        NotStarted,
        Running,
        Finished
    }
}
