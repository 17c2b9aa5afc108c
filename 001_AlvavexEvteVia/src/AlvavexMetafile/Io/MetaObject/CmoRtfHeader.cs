/*
 * Reads one length-prefixed string and passes it unchanged to the renderer's RtfHeader. The
 * returned size is 4 plus the string's character count.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// RTF header for the following passage.
	/// </summary>
	internal sealed class CmoRtfHeader : MetaObject
	{
		internal string m_Text;

		internal override METAID GetId()
		{
			return METAID.RTFHEADER;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_Text = a_InputStream.ReadUTF();
			return 4 + m_Text.Length;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.RtfHeader(m_Text);
		}
	}
}
