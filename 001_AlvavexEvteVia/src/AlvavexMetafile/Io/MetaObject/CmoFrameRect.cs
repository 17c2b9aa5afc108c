/*
 * Holds a framed-rectangle record: Read takes two corner points, a color, a stroke type and a
 * stroke width as ints, then two short ellipse sizes, and Render passes all nine values to the
 * renderer's FrameRect in the same order.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
    //****************************************************************************
    //****************************************************************************
    //FrameRect
    internal sealed class CmoFrameRect : MetaObject
    {
        internal int m_X1;
        internal int m_Y1;
        internal int m_X2;
        internal int m_Y2;
        internal int m_ForegroundColor;
        internal int m_StrokeType;
        internal int m_StrokeWidth;
        /// <summary>
        /// Two 2-byte values that follow the seven ints in the record; they are passed to FrameRect
        /// as its last two arguments.
        /// </summary>
        internal short m_EllipseWidth;
        internal short m_EllipseHeight;

        internal override METAID GetId()
        {
            return METAID.FRAMERECT;
        }

        internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
        {
            m_X1 = a_InputStream.ReadInt();
            m_Y1 = a_InputStream.ReadInt();
            m_X2 = a_InputStream.ReadInt();
            m_Y2 = a_InputStream.ReadInt();
            m_ForegroundColor = a_InputStream.ReadInt();
            m_StrokeType = a_InputStream.ReadInt();
            m_StrokeWidth = a_InputStream.ReadInt();
            m_EllipseWidth = a_InputStream.ReadShort();
            m_EllipseHeight = a_InputStream.ReadShort();
            // Seven ints and two shorts give 7*4 + 2*2 = 32 bytes.
            return 7 * 4 + 2 * 2;
        }

        internal override void Render(IMetaFileRenderer a_Renderer)
        {
            a_Renderer.FrameRect(m_X1, m_Y1, m_X2, m_Y2,
                      m_ForegroundColor, m_StrokeType, m_StrokeWidth,
                      m_EllipseWidth, m_EllipseHeight);
        }
    }
}
