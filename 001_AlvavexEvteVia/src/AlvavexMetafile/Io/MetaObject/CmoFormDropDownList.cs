/*
 * Reads eleven 32-bit values in a fixed order: position, size, m_FfreshN, list count,
 * m_DdFileposN, list size, character size, field number and the user-update flag. Render forwards
 * them in the same order to the renderer's FormDropDownList. Nothing read here varies in length,
 * so the record is always 44 bytes.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Drop down list form field; its entries follow as CmoFormDropDownText records.
	/// </summary>
	internal sealed class CmoFormDropDownList : MetaObject
	{
		internal int m_X;
		internal int m_Y;
		internal int m_NWidth;
		internal int m_NHeight;
		internal int m_FfreshN;
		internal int m_ListCountN;
		internal int m_DdFileposN;
		internal int m_ListSize;
		internal int m_CharSize;
		internal int m_FormFieldNr;
		internal int m_BUserUpdate;

		internal override METAID GetId()
		{
			return METAID.FORMDROPDOWNLIST;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_X = a_InputStream.ReadInt();
			m_Y = a_InputStream.ReadInt();
			m_NWidth = a_InputStream.ReadInt();
			m_NHeight = a_InputStream.ReadInt();
			m_FfreshN = a_InputStream.ReadInt();
			m_ListCountN = a_InputStream.ReadInt();
			m_DdFileposN = a_InputStream.ReadInt();
			m_ListSize = a_InputStream.ReadInt();
			m_CharSize = a_InputStream.ReadInt();
			m_FormFieldNr = a_InputStream.ReadInt();
			m_BUserUpdate = a_InputStream.ReadInt();
			return 11 * 4;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.FormDropDownList(m_X, m_Y, m_NWidth, m_NHeight, m_FfreshN, m_ListCountN, m_DdFileposN,
				m_ListSize, m_CharSize, m_FormFieldNr, m_BUserUpdate);
		}
	}
}
