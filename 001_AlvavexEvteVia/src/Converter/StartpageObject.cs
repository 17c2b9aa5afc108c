/*
 * Managed mirror of a native start-page record for interop.
 */
using System;
using System.Runtime.InteropServices;

namespace Alvavex.EvteVia.Converter {
    /// <summary>
    /// Pack=1 leaves no padding. The seven 4-byte fields fill offsets 0 to 27, sColstu takes 28 to
    /// 29, and iTStateMultiDocu therefore starts at 30.
    /// </summary>
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    internal struct STARTPAGEOBJECT {
        internal uint m_CurrentPageNumber;
        internal int m_PaperWidth;
        internal int m_PaperHeight;
        internal uint m_NumberOfPages;
        internal uint m_PreviousPos;
        internal uint m_NextPos;
        internal uint m_StartPos;
        internal short sColstu;
        internal int iTStateMultiDocu;
        internal int m_bHasEditFields;
        internal int m_bEditFieldBreaksToNextPage;
        internal int m_bEditFieldBreaksFromPreviousPage;
        internal int m_Flags;
        internal short Rotation;
        internal short Hidden;
    }
}
