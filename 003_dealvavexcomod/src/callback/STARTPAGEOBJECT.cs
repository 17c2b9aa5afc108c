/*
 * Carries a set of public integer fields and one short field as a mutable value type with no
 * methods, so assigning or passing it copies every field.
 */
using Microsoft.Win32.SafeHandles;

namespace de.alvavex.comod.callback
{
    public struct STARTPAGEOBJECT
    {
        public int m_CurrentPageNumber;
        public int m_PaperWidth;
        public int m_PaperHeight;
        public int m_NumberOfPages;
        public int m_PreviousPos;
        public int m_NextPos;
        public int m_StartPos;
        public short sColstu;
        public int iTStateMultiDocu;
        public int m_bHasEditFields;
        public int m_bEditFieldBreaksToNextPage;
        public int m_bEditFieldBreaksFromPreviousPage;
    }
}
