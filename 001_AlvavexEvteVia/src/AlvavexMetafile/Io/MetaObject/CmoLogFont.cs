/*
 * Reads a font selection: the size as a double, LOGFONT-style integers and three flags, then a
 * length-prefixed face name. Render passes everything in read order to the renderer's LogFont, but
 * converts the size to int first.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Font selection; the fields follow the Windows LOGFONT, headed by the size in half points.
	/// </summary>
	internal sealed class CmoLogFont : MetaObject
	{
		internal double m_HalfPointSizeDouble;
		internal int m_Height;
		internal int m_Width;
		internal int m_EscapementX;
		internal int m_EscapementY;
		internal int m_Orientation;
		internal int m_Weight;
		internal bool m_Italic;
		internal bool m_Underline;
		internal bool m_StrikeOut;
		internal int m_CharSet;
		internal int m_OutPrecision;
		internal int m_ClipPrecision;
		internal int m_Quality;
		internal int m_PitchAndFamily;
		internal string m_FaceName;

		internal override METAID GetId()
		{
			return METAID.LOGFONT;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_HalfPointSizeDouble = a_InputStream.ReadDouble();
			m_Height = a_InputStream.ReadInt();
			m_Width = a_InputStream.ReadInt();
			m_EscapementX = a_InputStream.ReadInt();
			m_EscapementY = a_InputStream.ReadInt();
			m_Orientation = a_InputStream.ReadInt();
			m_Weight = a_InputStream.ReadInt();
			m_Italic = a_InputStream.ReadBoolean();
			m_Underline = a_InputStream.ReadBoolean();
			m_StrikeOut = a_InputStream.ReadBoolean();
			m_CharSet = a_InputStream.ReadInt();
			m_OutPrecision = a_InputStream.ReadInt();
			m_ClipPrecision = a_InputStream.ReadInt();
			m_Quality = a_InputStream.ReadInt();
			m_PitchAndFamily = a_InputStream.ReadInt();
			// The face name comes last and is the only part that varies in length. A
			// five-character name such as Arial makes the total 8 + 44 + 12 + 4 + 5 = 73 bytes.
			m_FaceName = a_InputStream.ReadUTF();
			// One double, 11 ints, 3 booleans of 4 bytes, and the face name with its length.
			return 8 + 11 * 4 + 3 * 4 + 4 + m_FaceName.Length;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			// The cast truncates toward zero, so 21.5 half points reach the renderer as 21.
			a_Renderer.LogFont((int)m_HalfPointSizeDouble, m_Height, m_Width, m_EscapementX, m_EscapementY,
				m_Orientation, m_Weight, m_Italic, m_Underline, m_StrikeOut, m_CharSet, m_OutPrecision,
				m_ClipPrecision, m_Quality, m_PitchAndFamily, m_FaceName);
		}
	}
}
