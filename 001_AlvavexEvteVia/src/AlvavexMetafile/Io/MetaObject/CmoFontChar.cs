namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Defines a character of the font begun by CmoBeginFont.
	/// </summary>
	internal sealed class CmoFontChar : MetaObject
	{
		internal int m_Code;

		internal override METAID GetId()
		{
			return METAID.FONTCHAR;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_Code = a_InputStream.ReadInt();
			return 4;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.FontChar(m_Code);
		}
	}
}
