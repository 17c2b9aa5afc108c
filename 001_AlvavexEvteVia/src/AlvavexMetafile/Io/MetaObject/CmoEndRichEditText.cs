using System.IO;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Beschreibung für CmoEndRichEditText.
	/// </summary>
	internal sealed class CmoEndRichEditText : MetaObject
	{
		internal int	m_FormFieldNr;
		internal int	m_X1;
		internal int	m_Y1;
		internal int	m_X2;
		internal int	m_Y2;
		internal int	m_NormalY;
		internal string m_InfoStatusBarText;
		private int _unknownInt;

		internal override METAID GetId()
		{
			return METAID.ENDRICHEDITTEXT;
		}
		
		/// <summary>
		/// Objekt aus dem Stream einlesen
		/// </summary>
		/// <param name="inputStream">Stream mit den Daten</param>
		/// <param name="maxDataLength">maximale Länge des einzulesenden Datensatzes</param>
		/// <result>gelesene Datenlänge</result>
		internal override int Read( MetaFileStream inputStream, int maxDataLength )
		{
			m_FormFieldNr = inputStream.ReadInt();
			m_X1 = inputStream.ReadInt();
			m_Y1 = inputStream.ReadInt();
			m_X2 = inputStream.ReadInt();
			m_Y2 = inputStream.ReadInt();
			m_NormalY = inputStream.ReadInt();
			_unknownInt = inputStream.ReadInt();
			m_InfoStatusBarText = inputStream.ReadUTF();
			// The count is 28 for seven integers plus the 4-byte string prefix and the string length
			// in characters, so it assumes one byte per character. _unknownInt is read only to
			// advance the stream.
			return 28 + 4 + m_InfoStatusBarText.Length;
		}
		
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.EndRichEditText(m_FormFieldNr, m_X1, m_Y1, m_X2, m_Y2, m_NormalY, m_InfoStatusBarText);
		}
	}
}
