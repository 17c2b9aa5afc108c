namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Image the page needs from outside the metafile: its rectangle and file name, as in
	/// CmoMetaFilePfad.
	/// </summary>
	internal sealed class CmoExternalImage : MetaObject
	{
		internal int m_X1;
		internal int m_Y1;
		internal int m_X2;
		internal int m_Y2;
		internal string m_FileName;

		internal override METAID GetId()
		{
			return METAID.EXTERNALIMAGE;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_X1 = a_InputStream.ReadInt();
			m_Y1 = a_InputStream.ReadInt();
			m_X2 = a_InputStream.ReadInt();
			m_Y2 = a_InputStream.ReadInt();
			m_FileName = a_InputStream.ReadUTF();
			return 5 * 4 + m_FileName.Length;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}
	}
}
