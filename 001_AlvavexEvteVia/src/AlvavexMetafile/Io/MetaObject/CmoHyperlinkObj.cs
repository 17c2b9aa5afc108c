/*
 * Reads a hyperlink record (a rectangle as four ints, a text, then one more int) and keeps the
 * rectangle and the text; Render draws nothing for it.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
    //***********************************************************************
    //***********************************************************************
    //HyperlinkObj
    internal sealed class CmoHyperlinkObj : MetaObject
    {
        internal int m_X;
        internal int m_Y;
        internal int m_Width;
        internal int m_Height;
        internal string m_Text;

        internal override METAID GetId()
        {
            return METAID.HYPERLINKOBJ;
        }

        internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
        {
            m_X = a_InputStream.ReadInt();
            m_Y = a_InputStream.ReadInt();
            m_Width = a_InputStream.ReadInt();
            m_Height = a_InputStream.ReadInt();
            m_Text = a_InputStream.ReadUTF();
            // Read only to move the stream past it; the value is not stored.
            a_InputStream.ReadInt();
            // Counts six 4-byte ints plus the number of characters in the text, e.g. 24 + 5 = 29
            // for a five-character text.
            return 6 * 4 + m_Text.Length;
        }

        internal override void Render(IMetaFileRenderer a_Renderer)
        {
        }
    }

}
