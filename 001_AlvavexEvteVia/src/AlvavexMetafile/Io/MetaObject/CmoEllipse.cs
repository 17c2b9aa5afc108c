/*
 * Reads nine 32-bit integers in a fixed order: the two box corners, then stroke colour, type and
 * width, then fill colour and pattern. Render hands them on unchanged to the renderer's Ellipse.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Ellipse in a bounding box, with stroke and fill.
	/// </summary>
	internal sealed class CmoEllipse : MetaObject
	{
		internal int m_X1;
		internal int m_Y1;
		internal int m_X2;
		internal int m_Y2;
		internal int m_ForegroundColor;
		internal int m_StrokeType;
		internal int m_StrokeWidth;
		internal int m_BackgroundColor;
		internal int m_FillPattern;

		internal override METAID GetId()
		{
			return METAID.ELLIPSE;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_X1 = a_InputStream.ReadInt();
			m_Y1 = a_InputStream.ReadInt();
			m_X2 = a_InputStream.ReadInt();
			m_Y2 = a_InputStream.ReadInt();
			m_ForegroundColor = a_InputStream.ReadInt();
			m_StrokeType = a_InputStream.ReadInt();
			m_StrokeWidth = a_InputStream.ReadInt();
			m_BackgroundColor = a_InputStream.ReadInt();
			m_FillPattern = a_InputStream.ReadInt();
			// Nothing in the record varies in length, so it is always 36 bytes.
			return 9 * 4;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.Ellipse(m_X1, m_Y1, m_X2, m_Y2, m_ForegroundColor, m_StrokeType, m_StrokeWidth,
				m_BackgroundColor, m_FillPattern);
		}
	}
}
