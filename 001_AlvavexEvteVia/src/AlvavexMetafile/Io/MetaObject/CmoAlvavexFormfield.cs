/*
 * Decodes one form-field record from the metafile stream into fields: a bounding rectangle, a
 * field type and a value kind mapped from integer codes, five integer flags and two strings. Read
 * takes the values in a fixed order and returns how many bytes it counted. Render makes no
 * renderer call, so the object only carries data for code that reads its fields.
 */
using System;

// Alvavex namespace
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>Dieses MetaObjekt setzt ein FormField.</summary>
	internal class CmoAlvavexFormfield : MetaObject
	{
		/// <summary>X-Ordinate</summary>
		internal int m_Left;
		/// <summary>Y-Ordinate</summary>
		internal int m_Top;
		/// <summary>Breite</summary>
		internal int m_Right;
		/// <summary>Höhe</summary>
		internal int m_Bottom;
		/// <summary>Type</summary>
		internal CmoAlvavexFormfieldType m_FieldType;
		/// <summary>Art</summary>
		internal CmoAlvavexFormfieldArt m_FieldArt;
		/// <summary>Index</summary>
		internal int m_Index;
		/// <summary>Schreibgeschützt</summary>
		internal int m_Readonly;
		/// <summary>Pflichtfeld</summary>
		internal int m_Mandatory;
		/// <summary>Deaktiviert</summary>
		internal int m_Disabled;
		/// <summary>Dynamic</summary>
		internal int m_Dynamic;
		/// <summary>Name</summary>
		internal string m_Name;
		/// <summary>Optionen.</summary>
		internal string m_FieldOptions;

		/// <summary>Liefert METAID.CIBFORMFIELD.</summary>
		internal override MetaObject.METAID GetId()
		{
			return MetaObject.METAID.CIBFORMFIELD;
		}
		/// <summary>Liest vom MetaFileStream.</summary>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			// Running count of bytes consumed, which is returned to the caller. Every fixed
			// integer adds 4, and each string adds 4 plus its length.
			int t_ReadBytes = 0;
			m_Left = a_InputStream.ReadInt();
			t_ReadBytes += 4;
			m_Top = a_InputStream.ReadInt();
			t_ReadBytes += 4;
			m_Right = a_InputStream.ReadInt();
			t_ReadBytes += 4;
			m_Bottom = a_InputStream.ReadInt();
			t_ReadBytes += 4;

			// Codes 0 to 9 map to a type. Any other value, including a negative one, becomes
			// Unknown instead of failing the read.
			int t_FieldType =  a_InputStream.ReadInt();
			t_ReadBytes += 4;
			switch(t_FieldType)
			{
				case 0: m_FieldType = CmoAlvavexFormfieldType.TextBox; break;
				case 1: m_FieldType = CmoAlvavexFormfieldType.CheckBox; break;
				case 2: m_FieldType = CmoAlvavexFormfieldType.RadioButton; break;
				case 3: m_FieldType = CmoAlvavexFormfieldType.RadioGroup; break;
				case 4: m_FieldType = CmoAlvavexFormfieldType.TextArea; break;
				case 5: m_FieldType = CmoAlvavexFormfieldType.DropDown; break;
				case 6: m_FieldType = CmoAlvavexFormfieldType.ListBox; break;
				case 7: m_FieldType = CmoAlvavexFormfieldType.PushButton; break;
				case 8: m_FieldType = CmoAlvavexFormfieldType.SubmitButton; break;
				case 9: m_FieldType = CmoAlvavexFormfieldType.PadSignature; break;
				default: m_FieldType = CmoAlvavexFormfieldType.Unknown; break;
			}

			// Only codes 0 to 3 have a value kind; anything else becomes UnknownArt.
			int t_FieldArt = a_InputStream.ReadInt();
			t_ReadBytes += 4;
			switch(t_FieldArt)
			{
				case 0: m_FieldArt = CmoAlvavexFormfieldArt.StringField; break;
				case 1: m_FieldArt = CmoAlvavexFormfieldArt.IntField; break;
				case 2: m_FieldArt = CmoAlvavexFormfieldArt.FloatField; break;
				case 3: m_FieldArt = CmoAlvavexFormfieldArt.DateField; break;
				default: m_FieldArt = CmoAlvavexFormfieldArt.UnknownArt; break;
			}

			m_Index = a_InputStream.ReadInt();
			t_ReadBytes += 4;
			// The flags stay raw integers, and nothing limits them to 0 or 1.
			m_Readonly = a_InputStream.ReadInt();
			t_ReadBytes += 4;
			m_Mandatory = a_InputStream.ReadInt();
			t_ReadBytes += 4;
			m_Disabled = a_InputStream.ReadInt();
			t_ReadBytes += 4;
			m_Dynamic = a_InputStream.ReadInt();
			t_ReadBytes += 4;
			// Strings come last, after the eleven integers, so the fixed part always counts 44
			// bytes. Example: a name of 6 characters and options of 3 characters give 44 + 10 + 7
			// = 61.
			m_Name = a_InputStream.ReadUTF();
			t_ReadBytes += 4 + m_Name.Length;
			m_FieldOptions = a_InputStream.ReadUTF();
			t_ReadBytes += 4 + m_FieldOptions.Length;
			return t_ReadBytes;
		}

		/// <summary>
		/// Produces no renderer call; the field data is only held in the fields above.
		/// </summary>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}
	}
}
