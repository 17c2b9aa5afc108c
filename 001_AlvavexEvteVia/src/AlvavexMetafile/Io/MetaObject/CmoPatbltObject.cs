	
/*
 * Reads a pattern block transfer record of six consecutive ints: left, top, width, height, raster
 * operation and colour.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Stores a pattern block transfer (rectangle, raster operation and colour).
	/// </summary>
	internal sealed class CmoPatbltObject : MetaObject   
	{
				
		internal int m_Left;
		
		internal int m_Top;
		
		internal int m_Width;
	
		internal int m_Height;
	
		internal int m_dwROP;
		
		internal int m_Color;

		///<inheritdoc/>
		internal override  METAID GetId()
	
		{
			return METAID.PATBLTOBJECT;
				
		}//Method
		
		///<inheritdoc/>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
		
			m_Left = a_InputStream.ReadInt();
			m_Top = a_InputStream.ReadInt();
			m_Width = a_InputStream.ReadInt();
			m_Height = a_InputStream.ReadInt();
			m_dwROP = a_InputStream.ReadInt();
			m_Color = a_InputStream.ReadInt();					
			// Six ints of four bytes each, so the record always reports 24 bytes consumed whatever
			// a_MaxDataLength says.
			return	24;
		}

		///<inheritdoc/>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}
	} //Class
} //Package	
