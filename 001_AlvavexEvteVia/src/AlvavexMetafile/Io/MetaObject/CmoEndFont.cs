/*
 * Marks the end of a font definition block; it consumes no data bytes and only calls EndFont on
 * the renderer.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	internal class CmoEndFont : MetaObject
	{
		internal override METAID GetId()
		{
			return METAID.ENDFONT;
		}
    
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			return 0;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.EndFont();
		}

	}
}
