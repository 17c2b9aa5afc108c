/*
 * Metafile object tagged ALVAVEX_LAYER that reads no payload, reports length 0, and draws nothing
 * when rendered.
 */
using Alvavex.EvteVia.Misc;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
    class CmoAlvavexLayer : MetaObject
    {
        internal override METAID GetId()
        {
            return METAID.ALVAVEX_LAYER;
        }

        internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
        {
            return 0;
        }

        internal override void Render(IMetaFileRenderer a_Renderer)
        {

        }
    }
}
