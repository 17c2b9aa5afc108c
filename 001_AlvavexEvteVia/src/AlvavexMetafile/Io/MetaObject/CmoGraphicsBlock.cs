using Alvavex.EvteVia.AlvavexMetafile.Io;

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
	internal sealed class CmoGraphicsBlock : MetaObject {
		internal string m_Name;

		/// <summary>
		/// Renders this block by passing only its name to the renderer.
		/// </summary>
		internal override void Render(IMetaFileRenderer a_Renderer) {
			a_Renderer.GraphicsBlock(m_Name);
		}

		internal override METAID GetId() {
			return METAID.GRAPHICSBLOCK;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength) {
			m_Name = a_InputStream.ReadUTF();
			// Assumes a four-byte length prefix before the string and one byte per character; a
			// name with multibyte characters comes out shorter than the bytes read. The reader
			// ignores this value.
			return 4 + m_Name.Length;
		}
	}
}
