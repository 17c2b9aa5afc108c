/*
 * Stands for a clipping-path reset. The record carries no data, so Read consumes nothing and
 * Render calls the renderer's ResetClippingPath.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	internal class CmoResetClippingPath
		:MetaObject
	{

		internal override METAID GetId()
		{
			return METAID.RESETCLIPPINGPATH;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			return 0;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		    a_Renderer.ResetClippingPath();
		}
	}
}
