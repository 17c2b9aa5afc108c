/*
 * Carries one draw-line-to record from the stream to the renderer: Read fills the five int fields
 * in stream order, and Render hands them on to DrawLineTo unchanged.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
    internal sealed class CmoDrawLineTo : MetaObject
    {
        internal int m_X;
        internal int m_Y;
        internal int m_Color;
        internal int m_Type;
        internal int m_Width;

        internal override METAID GetId()
        {
            return METAID.DRAWLINETO;
        }

        internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
        {
            this.m_X = a_InputStream.ReadInt();
            this.m_Y = a_InputStream.ReadInt();
            this.m_Color = a_InputStream.ReadInt();
            this.m_Type = a_InputStream.ReadInt();
            this.m_Width = a_InputStream.ReadInt();
            // Five 4-byte ints were read, so 20 bytes are reported as consumed.
            return 5 * 4;
        }

        internal override void Render(IMetaFileRenderer a_Renderer)
        {
            a_Renderer.DrawLineTo(this.m_X, this.m_Y, this.m_Color, this.m_Type, this.m_Width);
        }
    }
}
