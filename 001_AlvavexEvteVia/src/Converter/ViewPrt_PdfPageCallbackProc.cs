using System;

namespace Alvavex.EvteVia.Converter {
    // japi callback type declaration
    public delegate Int32 ViewPrt_PdfPageCallbackProc(IntPtr a, IntPtr b);

    // Japi callback type declaration
    public delegate Int32 ViewPrt_PdfPageCallbackProc2(ViewPrt_PdfCallbackParameter a);
}
