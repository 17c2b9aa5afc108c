/*
 * Stands for the dash pattern record, which reports its id, reads no bytes from the stream (Read
 * returns 0) and leaves the renderer untouched when rendered.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
    //****************************************************************************
    //clas CmoDashPattern
    internal class CmoDashPattern : MetaObject
    {
        internal override METAID GetId()
        {
            return METAID.DASHPATTERN;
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
