// Alvavex namespace
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>Dieses MetaObjekt liest die Pdf permission.</summary>
	internal class CmoPdfPermissions : MetaObject
	{
		/// <summary>Namenliste</summary>
		internal string[] m_PermissionNames;
		/// <summary>Werteliste</summary>
		internal byte[] m_PermissionValues;
		/// <summary>Dokumentpermissions</summary>
		internal uint m_OrigPdfPermissions;

		/// <summary>Liefert METAID.PDFPERMISSIONS.</summary>
		internal override MetaObject.METAID GetId()
		{
			return MetaObject.METAID.PDFPERMISSIONS;
		}
		/// <summary>Liest vom MetaFileStream.</summary>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			int t_ReadBytes = 0;

			// The count is a 2-byte value, so it adds 2 rather than 4.
			int t_Count =  a_InputStream.ReadShort();
			t_ReadBytes += 2;
			// The arrays are created only for a positive count. With zero or a negative count the
			// loop never runs, and both arrays keep their previous value.
			if(t_Count > 0)
			{
				m_PermissionNames = new string[t_Count];
				m_PermissionValues = new byte[t_Count];
			}
			// Names and values are parallel arrays, so entry i of each belongs together. Each
			// entry adds its 4-byte string prefix, its length and one value byte.
			for (int t_Index = 0; t_Index < t_Count; t_Index++)
			{
				m_PermissionNames[t_Index] = a_InputStream.ReadUTF();
				t_ReadBytes += 4 + m_PermissionNames[t_Index].Length;
				m_PermissionValues[t_Index] = (byte)a_InputStream.ReadByte();
				t_ReadBytes += 1;
			}
			// Example: two names of 5 and 8 characters give 2 + 10 + 13 + 4 = 29 bytes.
			m_OrigPdfPermissions = a_InputStream.ReadUInt();
			t_ReadBytes += 4;
			return t_ReadBytes;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}
	}
}
