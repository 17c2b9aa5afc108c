/*
 * Decodes a polyline-to record and hands its points to the renderer's PolyLineTo along with the
 * stroke settings. The record has a 24-byte header of stroke type and width, two colours, fill
 * pattern and point count, followed by that many x,y int pairs.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	///Stores a polyline-to tag
	/// </summary>
	internal sealed class CmoPolylineTo: Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject
	{
		
		internal int  m_StrokeType; 
		internal int m_StrokeWidth;    
		internal int m_ForegroundColor; 
		internal int m_BackgroundColor; 
		internal int m_FillPattern;     
		internal int  m_Count;
		internal int [] m_Points;

		///<inheritdoc/>
		internal override  METAID GetId()
	
		{
			return METAID.POLYLINETO;
				
		}//Method
		
		///<inheritdoc/>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_StrokeType = a_InputStream.ReadInt();
			m_StrokeWidth = a_InputStream.ReadInt();
			m_ForegroundColor = a_InputStream.ReadInt();
			m_BackgroundColor = a_InputStream.ReadInt();
			m_FillPattern = a_InputStream.ReadInt();
			m_Count = a_InputStream.ReadInt();
			// Each point takes 8 bytes after the 24-byte header; the product is taken in long so a
			// large count cannot overflow before the comparison.
			if(m_Count < 0 || (long)m_Count * 8 > (long)a_MaxDataLength - 24)
				throw new System.IO.InvalidDataException("Invalid point count in polyline-to record.");

			// Points are stored flat as x0, y0, x1, y1 and so on. A count of 3 reads 6 ints and
			// returns 24 + 24 = 48, while a count of zero leaves an empty array and returns 24.
			m_Points = new int[m_Count * 2];
			for(int i=0;i<m_Count * 2;i+=2)
			{
				m_Points[i] = a_InputStream.ReadInt();
				m_Points[i+1] = a_InputStream.ReadInt();					
			}
			return 24 + (8 * m_Count);					
		}

		///<inheritdoc/>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.PolyLineTo(m_Points, m_Count, m_ForegroundColor, 
					m_BackgroundColor, m_StrokeType, m_StrokeWidth, m_FillPattern);											
		}
	} //Class
	
		
} //Package
