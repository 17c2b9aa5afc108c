namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Begins a rich edit text block, closed by the CmoEndRichEditText with the same form field
	/// number.
	/// </summary>
	internal sealed class CmoBeginRichEditText : MetaObject
	{
		/// <summary>
		/// Stream position of the record data, taken while reading.
		/// </summary>
		internal long m_Offset;
		internal int m_FormFieldNr;
		internal int m_X;
		internal int m_Y;
		internal int m_PaperWidth;
		internal int m_PaperHeight;
		internal int m_PaperLeft;
		internal int m_PaperTop;
		internal int m_PaperRight;
		internal int m_PaperBottom;

		internal override METAID GetId()
		{
			return METAID.BEGINRICHEDITTEXT;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_Offset = a_InputStream.Position;
			m_FormFieldNr = a_InputStream.ReadInt();
			m_X = a_InputStream.ReadInt();
			m_Y = a_InputStream.ReadInt();
			m_PaperWidth = a_InputStream.ReadInt();
			m_PaperHeight = a_InputStream.ReadInt();
			m_PaperLeft = a_InputStream.ReadInt();
			m_PaperTop = a_InputStream.ReadInt();
			m_PaperRight = a_InputStream.ReadInt();
			m_PaperBottom = a_InputStream.ReadInt();
			return 9 * 4;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.BeginRichEditText(m_Offset, m_FormFieldNr, m_X, m_Y, m_PaperWidth, m_PaperHeight,
				m_PaperLeft, m_PaperTop, m_PaperRight, m_PaperBottom);
		}
	}
}
