using System.IO;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Beschreibung für CmoFormDropDownText.
	/// </summary>
	internal sealed class CmoFormDropDownText : MetaObject
	{
		internal int	m_X ;
		internal int	m_Y ;
		internal string m_Text;

		internal override METAID GetId()
		{
			return METAID.FORMDROPDOWNTEXT;
		}
		
		/// <summary>
		/// Objekt aus dem Stream einlesen
		/// </summary>
		/// <param name="a_InputStream">Stream mit den Daten</param>
		/// <param name="a_MaxDataLength">maximale Länge des einzulesenden Datensatzes</param>
		/// <result>gelesene Datenlänge</result>
		internal override int Read( MetaFileStream a_InputStream, int a_MaxDataLength )
		{
			m_X = a_InputStream.ReadInt();
			m_Y = a_InputStream.ReadInt();
			m_Text = a_InputStream.ReadUTF();
			// A trailing integer is read to keep the stream aligned; its value is discarded.
			a_InputStream.ReadInt();
			// The count is 16 for X, Y and the trailing integer plus Text.Length in characters.
			// That is only exact when ReadUTF consumes exactly one byte per character and no
			// length prefix.
			return 16 + m_Text.Length;
		}
		
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}
	}
}
