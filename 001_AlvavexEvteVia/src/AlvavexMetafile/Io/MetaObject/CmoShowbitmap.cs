/*
 * Reads eleven 32-bit values for a raster image and passes them in read order to the renderer's
 * Showbitmap. They are the bitmap's pixel width and line count, start position, display size,
 * orientation, invert flag, compression kind, m_PICwx and m_PIChy. Read consumes only these 44
 * bytes and takes in no pixel data.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Raster image with its pixel size, position, orientation, inversion and compression kind.
	/// </summary>
	internal sealed class CmoShowbitmap : MetaObject
	{
		internal int m_BitMapPelWidth;
		internal int m_LinesInBitMap;
		internal int m_StartXPos;
		internal int m_StartYPos;
		internal int m_ImageWidth;
		internal int m_ImageHeight;
		internal int m_Orientation;
		internal int m_Invert;
		internal int m_ComprType;
		internal int m_PICwx;
		internal int m_PIChy;

		internal override METAID GetId()
		{
			return METAID.SHOWBITMAP;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_BitMapPelWidth = a_InputStream.ReadInt();
			m_LinesInBitMap = a_InputStream.ReadInt();
			m_StartXPos = a_InputStream.ReadInt();
			m_StartYPos = a_InputStream.ReadInt();
			m_ImageWidth = a_InputStream.ReadInt();
			m_ImageHeight = a_InputStream.ReadInt();
			m_Orientation = a_InputStream.ReadInt();
			m_Invert = a_InputStream.ReadInt();
			m_ComprType = a_InputStream.ReadInt();
			m_PICwx = a_InputStream.ReadInt();
			m_PIChy = a_InputStream.ReadInt();
			return 11 * 4;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.Showbitmap(m_BitMapPelWidth, m_LinesInBitMap, m_StartXPos, m_StartYPos, m_ImageWidth,
				m_ImageHeight, m_Orientation, m_Invert, m_ComprType, m_PICwx, m_PIChy);
		}
	}
}
