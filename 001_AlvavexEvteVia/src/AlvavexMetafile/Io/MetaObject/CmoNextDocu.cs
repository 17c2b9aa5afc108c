/*
 * Reads nine 32-bit values in a fixed order: the first, current, next, previous and last
 * positions, then m_Docu, m_Sum, m_Page and m_NodeIndexLevel2. Render passes them unchanged to the
 * renderer's NextDocu. The record is always 36 bytes.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Navigation positions between the documents of a multi-document file.
	/// </summary>
	internal sealed class CmoNextDocu : MetaObject
	{
		internal int m_FirstPos;
		internal int m_ActPos;
		internal int m_NextPos;
		internal int m_PrevPos;
		internal int m_LastPos;
		internal int m_Docu;
		internal int m_Sum;
		internal int m_Page;
		internal int m_NodeIndexLevel2;

		internal override METAID GetId()
		{
			return METAID.NEXTDOCU;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_FirstPos = a_InputStream.ReadInt();
			m_ActPos = a_InputStream.ReadInt();
			m_NextPos = a_InputStream.ReadInt();
			m_PrevPos = a_InputStream.ReadInt();
			m_LastPos = a_InputStream.ReadInt();
			m_Docu = a_InputStream.ReadInt();
			m_Sum = a_InputStream.ReadInt();
			m_Page = a_InputStream.ReadInt();
			m_NodeIndexLevel2 = a_InputStream.ReadInt();
			return 9 * 4;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.NextDocu(m_FirstPos, m_ActPos, m_NextPos, m_PrevPos, m_LastPos, m_Docu, m_Sum, m_Page,
				m_NodeIndexLevel2);
		}
	}
}
