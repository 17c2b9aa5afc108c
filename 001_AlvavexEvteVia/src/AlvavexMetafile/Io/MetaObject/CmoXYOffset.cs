/*
 * Reads four integers from the metafile stream in the order X1, Y1, X2, Y2, and reports the bytes
 * it consumed.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	internal sealed class CmoXYOffset : MetaObject
	{
		internal int m_X1;
		internal int m_Y1;
		internal int m_X2;
		internal int m_Y2;

		internal override METAID GetId()
		{
			return METAID.XYOFFSET;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_X1 = a_InputStream.ReadInt();
			m_Y1 = a_InputStream.ReadInt();
			m_X2 = a_InputStream.ReadInt();
			m_Y2 = a_InputStream.ReadInt();
			// Four ints of SIZE_INT 4 bytes each gives 16 bytes.
			return (4 * SIZE_INT);
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}
	}
}
