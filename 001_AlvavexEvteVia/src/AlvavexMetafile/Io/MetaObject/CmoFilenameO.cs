/*
 * Reads one length-prefixed string and passes it to the renderer's FilenameO. The returned size
 * counts 4 prefix bytes plus one per character of the name.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Name of the opened file.
	/// </summary>
	internal sealed class CmoFilenameO : MetaObject
	{
		internal string m_Filename;

		internal override METAID GetId()
		{
			return METAID.FILENAMEO;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_Filename = a_InputStream.ReadUTF();
			return 4 + m_Filename.Length;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.FilenameO(m_Filename);
		}
	}
}
