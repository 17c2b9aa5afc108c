namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Ends a path and fills it with the fill pattern.
	/// </summary>
	internal sealed class CmoEndPath : MetaObject
	{
		internal int m_FillPattern;

		internal override METAID GetId()
		{
			return METAID.ENDPATH;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_FillPattern = a_InputStream.ReadInt();
			return 4;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.EndPath(m_FillPattern);
		}
	}
}
