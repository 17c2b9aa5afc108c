// Alvavex namespace
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>Dieses MetaObjekt holt das metaFileObj.</summary>
	internal sealed class CmoMetaFileObject : MetaObject
	{
		/// <summary>X-Ordinate</summary>
		internal int m_X;
		/// <summary>Y-Ordinate</summary>
		internal int m_Y;
		/// <summary>Breite des Rechtecks</summary>
		internal int m_Width;
		/// <summary>Höhe des Rechtecks</summary>
		internal int m_Height;
		/// <summary>Inhaltsbytes</summary>
		internal byte[] m_Data;

		/// <summary>Liefert METAID.METAFILEOBJECT.</summary>
		internal override MetaObject.METAID GetId()
		{
			return MetaObject.METAID.METAFILEOBJECT;
		}
		/// <summary>Liest vom MetaFileStream.</summary>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_X = a_InputStream.ReadInt();
			m_Y = a_InputStream.ReadInt();
			m_Width = a_InputStream.ReadInt();
			m_Height = a_InputStream.ReadInt();
			// Everything after the 16 bytes of the four header integers is taken as raw content,
			// so this object always claims the whole record. Example: with a_MaxDataLength of 116,
			// m_Data gets 100 bytes.
			m_Data = new byte[a_MaxDataLength - 16];
			a_InputStream.Read(m_Data, 0, a_MaxDataLength - 16);
			// Adds the header back, so the result always equals a_MaxDataLength.
			return 16 + a_MaxDataLength - 16;
		}

		/// <summary>
		/// No renderer call; the position, size and bytes are only stored.
		/// </summary>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}
	}
}
