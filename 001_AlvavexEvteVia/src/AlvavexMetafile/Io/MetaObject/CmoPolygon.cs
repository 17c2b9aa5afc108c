/*
 * Reads the same layout as CmoPolyBezierTo: five style integers, a point count, then interleaved
 * x, y pairs. Render hands the points and count to the renderer's Polygon, with the colours ahead
 * of the stroke type and width.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Closed polygon, with the point layout of CmoPolyBezier.
	/// </summary>
	internal sealed class CmoPolygon : MetaObject
	{
		internal int m_StrokeType;
		internal int m_StrokeWidth;
		internal int m_ForegroundColor;
		internal int m_BackgroundColor;
		internal int m_FillPattern;
		internal int m_Count;
		internal int[] m_Points;

		internal override METAID GetId()
		{
			return METAID.POLYGON;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_StrokeType = a_InputStream.ReadInt();
			m_StrokeWidth = a_InputStream.ReadInt();
			m_ForegroundColor = a_InputStream.ReadInt();
			m_BackgroundColor = a_InputStream.ReadInt();
			m_FillPattern = a_InputStream.ReadInt();
			m_Count = a_InputStream.ReadInt();
			// A negative count, or more points than fit after the 24-byte header, is rejected
			// before the array is allocated. A count of zero gives an empty array and a 24-byte
			// record.
			if (m_Count < 0 || m_Count > (a_MaxDataLength - 24) / 8)
			{
				throw new System.IO.InvalidDataException("Point count exceeds metafile record length.");
			}
			m_Points = new int[m_Count * 2];
			for (int i = 0; i < (m_Count * 2); i += 2)
			{
				m_Points[i] = a_InputStream.ReadInt();
				m_Points[i + 1] = a_InputStream.ReadInt();
			}
			return 24 + (8 * m_Count);
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.Polygon(m_Points, m_Count, m_ForegroundColor, m_BackgroundColor, m_StrokeType, m_StrokeWidth, m_FillPattern);
		}
	}
}
