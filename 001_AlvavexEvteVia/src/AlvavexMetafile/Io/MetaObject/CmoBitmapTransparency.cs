/*
 * Stands for the bitmap transparency record: it reports its id, its Read takes nothing from the
 * stream and reports 0 data bytes, and its Render draws nothing.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
    //****************************************************************************
    //clas CmoBitmapTransparency
    internal class CmoBitmapTransparency : MetaObject
    {
        internal override METAID GetId()
        {
            return MetaObject.METAID.BITMAPTRANSPARENCY;
        }

        internal override int Read(Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaFileStream a_InputStream, int a_MaxDataLength)
        {
            return 0;
        }

        internal override void Render(IMetaFileRenderer a_Renderer)
        {
        }
     }
}
