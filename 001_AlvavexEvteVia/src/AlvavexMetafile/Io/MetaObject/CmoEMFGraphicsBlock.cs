/*
 * Reads a length-prefixed name, then a byte count and that many EMF bytes; Render draws nothing.
 * The 8 in the check and in the returned size is the name's 4-byte prefix plus the 4-byte count.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Named EMF appearance of the form field created last.
	/// </summary>
	internal sealed class CmoEMFGraphicsBlock : MetaObject
	{
		internal string m_Name;
		internal byte[] m_EMFData;

		internal override METAID GetId()
		{
			return METAID.EMFGRAPHICSBLOCK;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_Name = a_InputStream.ReadUTF();
			int length = a_InputStream.ReadInt();
			if (length < 0 || length > a_MaxDataLength - 8 - m_Name.Length)
			{
				throw new System.IO.InvalidDataException("EMF data length exceeds record length");
			}
			m_EMFData = new byte[length];
			a_InputStream.Read(m_EMFData, 0, length);
			return 8 + m_Name.Length + length;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}
	}
}
