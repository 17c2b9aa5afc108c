// Alvavex namespace
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>Dieses MetaObjekt liest die Pdf Property.</summary>
	internal class CmoDocProperty : MetaObject
	{
		/// <summary>Docpropkey</summary>
		internal string m_key;
		/// <summary>Docpropvalue</summary>
		internal string m_value;

		/// <summary>Liefert METAID.DOCPROPERTY.</summary>
		internal override MetaObject.METAID GetId()
		{
			return MetaObject.METAID.DOCPROPERTY;
		}
		/// <summary>Liest vom MetaFileStream.</summary>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			// Reads the key and then the value, each as a length-prefixed string.
			m_key = a_InputStream.ReadUTF();
			m_value = a_InputStream.ReadUTF();
			// Each string counts 4 prefix bytes plus its length. Example: a key of 5 and a value
			// of 7 characters give 5 + 7 + 8 = 20.
			return m_key.Length + m_value.Length + 8;
		}

		/// <summary>
		/// Makes no renderer call; the pair stays in m_key and m_value.
		/// </summary>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}
	}
}
