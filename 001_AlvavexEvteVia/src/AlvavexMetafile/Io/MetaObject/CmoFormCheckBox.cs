/*
 * Reads a form check box record (a short, a file position, five ints and a short, in that order)
 * and hands each field unchanged to the renderer's FormCheckBox call.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	internal sealed class CmoFormCheckBox : MetaObject
	{
		internal short m_FormField;
		internal int m_CbFilePos;
		internal int m_X;
		internal int m_Y;
		internal int m_Nascent;
		internal int m_NDescLead;
		internal int m_FormFieldNr;
		internal short m_FfreshN;

		internal override METAID GetId()
		{
			return METAID.FORMCHECKBOX;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_FormField = a_InputStream.ReadShort();
			// The file position is a LONG, which takes four bytes here (SIZE_LONG).
			m_CbFilePos = a_InputStream.ReadInt();
			m_X = a_InputStream.ReadInt();
			m_Y = a_InputStream.ReadInt();
			m_Nascent = a_InputStream.ReadInt();
			m_NDescLead = a_InputStream.ReadInt();
			m_FormFieldNr = a_InputStream.ReadInt();
			m_FfreshN = a_InputStream.ReadShort();
			// Reports the bytes consumed, so it must count the same fields as the reads above;
			// adding or removing a read means changing this sum too.
			return SIZE_SHORT + SIZE_LONG + 5 * SIZE_INT + SIZE_SHORT;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.FormCheckBox(m_FormField, m_CbFilePos, m_X, m_Y, m_Nascent, m_NDescLead, m_FormFieldNr, m_FfreshN);
		}
	}
}
