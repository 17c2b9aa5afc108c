/*
 * Reads a polyline record and replays it through the renderer's PolyLine call. The record holds
 * stroke type and width, foreground and background colors, a point count, and then that many X/Y
 * integer pairs.
 */
using System.IO;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	internal sealed class CmoPolyline
		:MetaObject
	{
		internal int	m_StrokeType;
		internal int	m_StrokeWidth;
		internal int	m_ForegroundColor;
		internal int	m_BackgroundColor;
		internal int	m_Count;
		internal int[]	m_Points;

		internal override METAID GetId()
		{
			return METAID.POLYLINE;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{			
			m_StrokeType = a_InputStream.ReadInt();
			m_StrokeWidth = a_InputStream.ReadInt();
			m_ForegroundColor = a_InputStream.ReadInt();
			m_BackgroundColor = a_InputStream.ReadInt();
			m_Count = a_InputStream.ReadInt();

			// The header takes 20 bytes and each point takes 8 (two ints). With a_MaxDataLength
			// 100, at most (100 - 20) / 8 = 10 points are accepted.
			if (m_Count < 0 || m_Count > (a_MaxDataLength - 20) / 8)
			{
				throw new InvalidDataException("Polyline point count exceeds record length");
			}

			// The points are stored flattened, with X at even indexes and Y at odd ones.
			m_Points = new int[m_Count*2];

			for (int i = 0; i < (m_Count*2); i+=2)
			{
				m_Points[i] = a_InputStream.ReadInt(); //X
				m_Points[i+1] = a_InputStream.ReadInt(); //Y
			}
			// For example, 3 points return 20 + 24 = 44.
			return (4+4+4+4+4+8*m_Count);
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.PolyLine(m_Points,m_Count,m_BackgroundColor,m_ForegroundColor,m_StrokeType,m_StrokeWidth,0);
		} 
	}
}
