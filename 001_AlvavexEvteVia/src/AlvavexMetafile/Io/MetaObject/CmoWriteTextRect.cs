using System.IO;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Beschreibung für CmoWriteTextRect.
	/// </summary>
	internal sealed class CmoWriteTextRect : MetaObject
	{
		internal int	m_X1;
		internal int	m_Y1;
		internal int	m_X2;
		internal int	m_Y2;

		internal override METAID GetId()
		{
			return METAID.WRITETEXTRECT;
		}
		
		/// <summary>
		/// Objekt aus dem Stream einlesen
		/// </summary>
		/// <param name="a_InputStream">Stream mit den Daten</param>
		/// <param name="a_MaxDataLength">maximale Länge des einzulesenden Datensatzes</param>
		/// <result>gelesene Datenlänge</result>
		internal override int Read( MetaFileStream a_InputStream, int a_MaxDataLength )
		{
			m_X1 = a_InputStream.ReadInt();
			m_Y1 = a_InputStream.ReadInt();
			
			m_X2 = a_InputStream.ReadInt();
			m_Y2 = a_InputStream.ReadInt();

			// The record consists of four 4-byte integers, so 16 bytes are read. Render draws
			// nothing for this record.
			return 16;
		}
		
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}
	}
}
