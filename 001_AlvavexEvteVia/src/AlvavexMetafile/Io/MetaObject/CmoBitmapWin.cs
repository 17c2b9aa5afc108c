/*
 * Holds one bitmap-description record. Read pulls two shorts and nine ints off the meta-file
 * stream in a fixed order into the fields. Render later hands all eleven values, in that same
 * order, to the renderer's BitmapWin call, and GetId reports METAID.BITMAPWIN.
 */
using Alvavex.EvteVia.AlvavexMetafile.Io;
using Alvavex.EvteVia.AlvavexMetafile.Renderer.Win;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// EvteVia MetaObject class.
	/// </summary>
	/// <remarks>
	/// Kapselt einen ALVAVEX-MetaObject mit Daten.<br/>
	/// Created by EvteViaObjectGenerator<br/>
	/// Date 08.07.2009
	/// </remarks>
	internal sealed class CmoBitmapWin : MetaObject {
		internal short m_Planes;
		internal short m_BitCount;
		internal int m_Size;
		internal int m_Width;
		internal int m_Height;
		internal int m_Compression;
		internal int m_SizeImage;
		internal int m_XPelsPerMeter;
		internal int m_YPelsPerMeter;
		internal int m_ClrUsed;
		internal int m_ClrImportant;

		internal override METAID GetId() {
			return METAID.BITMAPWIN;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength) {
			m_Planes = a_InputStream.ReadShort();
			m_BitCount = a_InputStream.ReadShort();
			m_Size = a_InputStream.ReadInt();
			m_Width = a_InputStream.ReadInt();
			m_Height = a_InputStream.ReadInt();
			m_Compression = a_InputStream.ReadInt();
			m_SizeImage = a_InputStream.ReadInt();
			m_XPelsPerMeter = a_InputStream.ReadInt();
			m_YPelsPerMeter = a_InputStream.ReadInt();
			m_ClrUsed = a_InputStream.ReadInt();
			m_ClrImportant = a_InputStream.ReadInt();
			// The 40 equals the bytes consumed if ReadShort takes two and ReadInt four (2·2 +
			// 9·4). MetaObjectReader ignores this return value and measures the stream position
			// instead.
			return  40;
		}

		internal override void Render(IMetaFileRenderer a_Renderer) {
			a_Renderer.BitmapWin(m_Planes, m_BitCount, m_Size, m_Width, m_Height, m_Compression, m_SizeImage, m_XPelsPerMeter, m_YPelsPerMeter, m_ClrUsed, m_ClrImportant);
		}
	}
}
