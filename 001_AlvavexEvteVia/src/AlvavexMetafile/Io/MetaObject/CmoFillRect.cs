/*
 * Holds one filled-rectangle record of the metafile. Read loads its coordinates, grey level, fill
 * pattern, colours and ellipse size from the stream, and Render passes them to the renderer. Read
 * must run before Render, or every value passed is still zero.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Zusammenfassung für CmoFillRect.
	/// </summary>
	internal sealed class CmoFillRect : MetaObject
	{
		internal int m_X1, m_Y1, m_X2, m_Y2;
		internal int m_Grey, m_FillPattern, m_ForegroundColor, m_BackgroundColor;
		internal short m_EllipseWidth, m_EllipseHeight;

		// ########################################################################
		// IMetaObject
		// ########################################################################

		internal override METAID GetId()
		{
			return METAID.FILLRECT;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_X1      = a_InputStream.ReadInt();
			m_Y1      = a_InputStream.ReadInt();
			m_X2      = a_InputStream.ReadInt();
			m_Y2      = a_InputStream.ReadInt();
			// The shift and mask keep only the low eight bits of the byte read, so m_Grey lies in
			// 0..255; for example, 0x1C3 gives 0xC3.
			m_Grey    = (a_InputStream.ReadByte() << 8 & 0xff00) >> 8;
			m_FillPattern     = a_InputStream.ReadInt();
			m_ForegroundColor = a_InputStream.ReadInt();
			m_BackgroundColor = a_InputStream.ReadInt();
			m_EllipseWidth  = a_InputStream.ReadShort();
			m_EllipseHeight = a_InputStream.ReadShort();

			// The fixed 33 matches seven ints, one byte and two shorts if those are four, one and
			// two bytes wide. a_MaxDataLength is not consulted.
			return 33;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			// The fill pattern is read second among the style values but passed last here.
			a_Renderer.FillRect(m_X1, m_Y1, m_X2, m_Y2, m_Grey, m_ForegroundColor, m_BackgroundColor,
			m_EllipseWidth, m_EllipseHeight, m_FillPattern);
		}
	}
}
