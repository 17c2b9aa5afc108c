namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// XFDF form data and annotations of the document, as one string.
	/// </summary>
	internal sealed class CmoXfdf : MetaObject
	{
		internal string m_Xfdf;

		internal override METAID GetId()
		{
			return METAID.XFDF;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_Xfdf = a_InputStream.ReadUTF();
			return 4 + m_Xfdf.Length;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}
	}
}
