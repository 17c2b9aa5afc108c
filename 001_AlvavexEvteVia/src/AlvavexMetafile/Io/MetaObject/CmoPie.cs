/*
 * Reads a pie record of thirteen ints (a bounding rectangle, start and end values, two colors, a
 * fill pattern, a line type and a line width) and one boolean; Render draws nothing with them.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
    //**************************************************************************
    //**************************************************************************
    //Pie
    internal sealed class CmoPie : MetaObject
    {


        internal int m_LeftRect;
        internal int m_TopRect;
        internal int m_RightRect;
        internal int m_BottomRect;
        internal int m_xStartLen;
        internal int m_yStartLen;
        internal int m_xEndLen;
        internal int m_yEndLen;
        internal int m_RGBLineColor;
        internal int m_RGBBackColor;
        internal int m_FillPat;
        internal int m_LineType;
        internal int m_LineWidth;
        /// <summary>
        /// The last field read, taken from a single boolean after the thirteen ints.
        /// </summary>
        internal bool m_DrawArcOnly;

        internal override METAID GetId()
        {
            return METAID.PIE;
        }

        /// <summary>
        /// Fields are read in their declared order, so the field list mirrors the record layout.
        /// </summary>
        internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
        {
            m_LeftRect = a_InputStream.ReadInt();
            m_TopRect = a_InputStream.ReadInt();
            m_RightRect = a_InputStream.ReadInt();
            m_BottomRect = a_InputStream.ReadInt();
            m_xStartLen = a_InputStream.ReadInt();
            m_yStartLen = a_InputStream.ReadInt();
            m_xEndLen = a_InputStream.ReadInt();
            m_yEndLen = a_InputStream.ReadInt();
            m_RGBLineColor = a_InputStream.ReadInt();
            m_RGBBackColor = a_InputStream.ReadInt();
            m_FillPat = a_InputStream.ReadInt();
            m_LineType = a_InputStream.ReadInt();
            m_LineWidth = a_InputStream.ReadInt();
            m_DrawArcOnly = a_InputStream.ReadBoolean();
            // Reports 4 * 13 + 3 + 1 = 56 bytes: 52 for the thirteen ints and 4 more counted for
            // the boolean.
            return 4 * 13 + 3 + 1;
        }

        internal override void Render(IMetaFileRenderer a_Renderer)
        {
        }
    }
}
