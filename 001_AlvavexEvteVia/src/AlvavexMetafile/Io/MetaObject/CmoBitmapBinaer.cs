// Alvavex namespace
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>Dieses MetaObjekt lädt das Bitmap aus einem Byteformat.</summary>
	internal sealed class CmoBitmapBinaer : MetaObject
	{
		/// <summary>Bildgröße</summary>
		internal int m_SizeImage;
		/// <summary>Inhaltsbytes</summary>
		internal byte[] m_BitMap;

		/// <summary>Liefert METAID.BITMAPBINAER.</summary>
		internal override MetaObject.METAID GetId()
		{
			return MetaObject.METAID.BITMAPBINAER;
		}
		/// <summary>Liest vom MetaFileStream.</summary>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			// The 4-byte size prefix is already part of the record, so the image may use at most
			// a_MaxDataLength - 4 bytes. With a record of 100 bytes, a size of 96 passes and 97
			// throws. A negative size also throws, before any allocation.
			m_SizeImage = a_InputStream.ReadInt();
			if (m_SizeImage < 0 || m_SizeImage > a_MaxDataLength - 4)
			{
				throw new System.IO.InvalidDataException("Bitmap size exceeds metafile record length.");
			}
			m_BitMap = new byte[m_SizeImage];
			a_InputStream.Read(m_BitMap, 0, m_SizeImage);
			// Counts the prefix plus the image bytes.
			return m_SizeImage + 4;
		}

		/// <summary>Ruft auf Render.BitmapBinaer über MetaFileBuffer.</summary>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.BitmapBinaer(m_SizeImage, m_BitMap);
		}
	}
}
