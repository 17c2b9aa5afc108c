/*
 * Reads three length-prefixed strings (type, group and message) and hands them to the renderer's
 * MetaInformation. The returned size is 4 bytes per string plus their character counts, e.g. 12 +
 * 4 + 3 + 10 = 29 for lengths 4, 3 and 10.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Meta information: a message with its type and group.
	/// </summary>
	internal sealed class CmoMetaInformation : MetaObject
	{
		internal string m_Type;
		internal string m_Group;
		internal string m_Message;

		internal override METAID GetId()
		{
			return METAID.METAINFORMATION;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_Type = a_InputStream.ReadUTF();
			m_Group = a_InputStream.ReadUTF();
			m_Message = a_InputStream.ReadUTF();
			return 3 * 4 + m_Type.Length + m_Group.Length + m_Message.Length;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.MetaInformation(m_Type, m_Group, m_Message);
		}
	}
}
