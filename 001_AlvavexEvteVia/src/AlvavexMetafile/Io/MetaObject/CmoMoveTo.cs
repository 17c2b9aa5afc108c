/*
 * Records a move of the current drawing position: Read takes the target X and Y as two ints, and
 * Render passes them to the renderer's MoveTo.
 */
using System;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
    //**************************************************************************
    //**************************************************************************
    //Move To
    internal sealed class CmoMoveTo : Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject
    {
        /// <summary>
        /// Target coordinates, set only by Read and passed unchanged to MoveTo.
        /// </summary>
        internal int m_X;

        internal int m_Y;

        internal override METAID GetId()
        {
            return METAID.MOVETO;
        }

        internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
        {
            m_X = a_InputStream.ReadInt();
            m_Y = a_InputStream.ReadInt();
            return 2 * 4; //(4 Byte * 2)
        }

        internal override void Render(IMetaFileRenderer a_Renderer)
        {
            a_Renderer.MoveTo(m_X, m_Y);
        }
    }
}
