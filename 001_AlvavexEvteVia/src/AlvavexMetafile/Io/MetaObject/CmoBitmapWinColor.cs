using Alvavex.EvteVia.Converter;
using System.IO;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Wraps the color table of a Windows bitmap.
	/// </summary>
	/// <remarks>Contains the red, green, blue and reserved parts of each color.</remarks>
	internal sealed class CmoBitmapWinColor : Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject
	{
		//************************************************************************
		// Member
		//************************************************************************
		internal int m_ColorCount;
		internal char[] m_rgbquadrgbRed;
    internal char[] m_rgbquadrgbGreen;
    internal char[] m_rgbquadrgbBlue;
    internal char[] m_rgbquadrgbReserved;

		//************************************************************************
		// Methods
		//************************************************************************

		/// <summary> Returns the 16-bit Id of this MetaOject. </summary>
		/// <returns>Id</returns>
		internal override METAID GetId()
		{
			return METAID.BITMAPWINCOLOR;
		}

		/// <summary>Reads all organization data (16-bit id for organization not included)
		/// from the input stream in to the internal data structures.</summary>
		/// <param name="a_InputStream">Input Stream</param>
		/// <param name = "a_MaxDataLength"> max amount of bytes which can be read</param>
		/// <returns>Amount of bytes read.</returns>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			int l_Index;
			this.m_ColorCount = a_InputStream.ReadInt();
			// Rejects negative counts and counts whose entries would not fit in the remaining
			// bytes. With a_MaxDataLength of 1028, at most 256 colours are allowed.
			if (this.m_ColorCount < 0 || this.m_ColorCount > (a_MaxDataLength - 4) / 4)
			{
				throw new InvalidDataException("Invalid color count in bitmap color table: " + this.m_ColorCount);
			}
			this.m_rgbquadrgbRed = new char[m_ColorCount];
			this.m_rgbquadrgbGreen = new char[m_ColorCount];
			this.m_rgbquadrgbBlue = new char[m_ColorCount];
			this.m_rgbquadrgbReserved = new char[m_ColorCount];
			for(l_Index = 0; l_Index < m_ColorCount; l_Index++)
			{
				this.m_rgbquadrgbRed[l_Index] = a_InputStream.ReadChar();
				this.m_rgbquadrgbGreen[l_Index] = a_InputStream.ReadChar();
				this.m_rgbquadrgbBlue[l_Index] = a_InputStream.ReadChar();
				this.m_rgbquadrgbReserved[l_Index] = a_InputStream.ReadChar();
			}
			// 4 bytes of count plus 4 bytes per colour, assuming ReadChar consumes one byte; 256
			// colours return 1028.
			return 4*this.m_ColorCount+4;
		}

		/// <summary>
		/// Renders organization.
		/// </summary>
		/// <param name="a_Renderer">the environment which renders
		/// the organization data from the outside of the object</param>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.BitmapWinColor(this.m_ColorCount,this.m_rgbquadrgbRed,this.m_rgbquadrgbGreen,
				this.m_rgbquadrgbBlue, this.m_rgbquadrgbReserved);
		}
	}//end class CmoBitmapWinColor
}//end namespace
