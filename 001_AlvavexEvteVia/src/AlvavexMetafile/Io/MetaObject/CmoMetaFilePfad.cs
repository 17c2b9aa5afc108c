/*
 * Reads a record naming another metafile together with a placement rectangle, and Render forwards
 * the two corners and the file name to the renderer's MetaFilePfad.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
    //****************************************************************************
    //clas CmoMetaFilePfad
    internal sealed class CmoMetaFilePfad : MetaObject
    {
        internal int m_X1;
        internal int m_Y1;
        internal int m_X2;
        internal int m_Y2;
        internal string m_FileName;

        internal override METAID GetId()
        {
            return METAID.METAFILEPFAD;
        }

        internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
        {
            m_X1 = a_InputStream.ReadInt();
            m_Y1 = a_InputStream.ReadInt();
            m_X2 = a_InputStream.ReadInt();
            m_Y2 = a_InputStream.ReadInt();
            m_FileName = a_InputStream.ReadUTF();
            // The result is 5 * 4 plus the character count of the file name; for a name of 8
            // characters that is 28.
            return 5 * 4 + m_FileName.Length;
        }

        internal override void Render(IMetaFileRenderer a_Renderer)
        {
            a_Renderer.MetaFilePfad(m_X1, m_Y1, m_X2, m_Y2, m_FileName);
        }
    }


}
