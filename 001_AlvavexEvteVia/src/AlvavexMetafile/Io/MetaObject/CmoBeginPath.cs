namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Begins a path; no data follows the id.
	/// </summary>
	internal sealed class CmoBeginPath : MetaObject
	{
		internal override METAID GetId()
		{
			return METAID.BEGINPATH;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			return 0;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.BeginPath();
		}
	}
}
