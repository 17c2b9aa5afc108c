/*
 * Variables metafile object: reports METAID.VARIABLES, returns 0 from Read without using the
 * stream, and renders nothing.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	internal class CmoVariables : MetaObject
	{
		internal override MetaObject.METAID GetId()
		{
			return METAID.VARIABLES;
		}

		internal override int Read(MetaFileStream a_InputStream,int a_MaxDataLength)
		{
			return 0;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}
	}
}
