using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// The fonts of one document: the font names of its BEGINFONT records (embedded or not), the
	/// embedded TrueType fonts loaded into a private font collection, and the GDI+ fonts made from
	/// the LOGFONTs of the text records.
	/// </summary>
	internal class FontCache
	{
		private PrivateFontCollection m_PrivateFontCollection = new PrivateFontCollection();
		/// <summary>font name of the record -> original (PostScript) name, "" for none</summary>
		private Dictionary<string, string> m_OrigNames = new Dictionary<string, string>();
		/// <summary>font name of the record -> embedded flag</summary>
		private Dictionary<string, bool> m_Embedded = new Dictionary<string, bool>();
		/// <summary>font name of the record -> family of the private font collection</summary>
		private Dictionary<string, FontFamily> m_Families = new Dictionary<string, FontFamily>();

		internal FontCache(Viewer viewer)
		{
		}

		/// <summary>
		/// Maps the font type string of a BEGINFONT record to its MetaFontType.
		/// </summary>
		internal static MetaFontType ConvertFontTypeStringToMetaFontType(string p_Type)
		{
			switch (p_Type)
			{
				case "TrueType": return MetaFontType.TRUETYPE_FONT;
				case "TrueTypeCID": return MetaFontType.TRUETYPE_CID_FONT;
				case "OpenType": return MetaFontType.OTF_FONT;
				case "Type1": return MetaFontType.TYPE1_FONT;
				case "Type1CID": return MetaFontType.TYPE1_CID_FONT;
				case "Type3": return MetaFontType.TYPE3_FONT;
				default: return MetaFontType.NOT_SUPPORTED;
			}
		}

		/// <summary>
		/// TrueType (also CID keyed) and OpenType fonts can be loaded into the private font collection.
		/// </summary>
		internal static bool IsTrueTypeFont(MetaFontType p_Type)
		{
			return p_Type == MetaFontType.TRUETYPE_FONT || p_Type == MetaFontType.TRUETYPE_CID_FONT || p_Type == MetaFontType.OTF_FONT;
		}

		internal PrivateFontCollection PrivateFontCollection
		{
			get { return m_PrivateFontCollection; }
		}

		/// <summary>
		/// Registers a font name; the first registration of a name is kept.
		/// </summary>
		internal void AddFontName(string p_Name, bool p_Embedded, string p_OrigName)
		{
			if (m_Embedded.ContainsKey(p_Name))
				return;
			m_Embedded.Add(p_Name, p_Embedded);
			m_OrigNames.Add(p_Name, p_OrigName ?? "");
		}

		/// <summary>
		/// Loads a font from memory into the private font collection; the new family is found under
		/// p_Name afterwards. The memory may be freed after the call.
		/// </summary>
		internal bool AddMemoryFont(IntPtr p_Font, int p_Length, string p_Name)
		{
			try
			{
				int count = m_PrivateFontCollection.Families.Length;
				m_PrivateFontCollection.AddMemoryFont(p_Font, p_Length);
				FontFamily[] families = m_PrivateFontCollection.Families;
				if (families.Length > count)
					m_Families[p_Name] = families[families.Length - 1];
				return true;
			}
			catch (Exception e)
			{
				Logger.GetGUILogger().Error("FontCache.AddMemoryFont: " + p_Name, e);
				return false;
			}
		}

		/// <summary>
		/// Returns the original name of a font, or the given name when there is none.
		/// </summary>
		internal string OrigFontFacename(string p_FaceName)
		{
			string orig;
			if (p_FaceName != null && m_OrigNames.TryGetValue(p_FaceName, out orig) && orig.Length > 0)
				return orig;
			return p_FaceName;
		}

		/// <summary>
		/// Creates the GDI+ font of a LOGFONT (height in pixels): the embedded family of the face
		/// name when there is one, else the installed font of the original name.
		/// </summary>
		internal Font CreateFontFromLogFont(LOGFONT p_LogFont)
		{
			FontStyle style = FontStyle.Regular;
			if (p_LogFont.lfWeight >= FontWeight.FW_SEMIBOLD)
				style |= FontStyle.Bold;
			if (p_LogFont.lfItalic)
				style |= FontStyle.Italic;
			if (p_LogFont.lfUnderline)
				style |= FontStyle.Underline;
			if (p_LogFont.lfStrikeOut)
				style |= FontStyle.Strikeout;
			float size = Math.Max(1, Math.Abs(p_LogFont.lfHeight));

			FontFamily family;
			if (p_LogFont.lfFaceName != null && m_Families.TryGetValue(p_LogFont.lfFaceName, out family))
			{
				if (!family.IsStyleAvailable(style))
					style = FontStyle.Regular;
				return new Font(family, size, style, GraphicsUnit.Pixel);
			}
			return new Font(OrigFontFacename(p_LogFont.lfFaceName) ?? "", size, style, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Lists the fonts of the document in the document properties dialog.
		/// </summary>
		internal void FillPropertiesForm(Alvavex.EvteVia.Dialogs.PdfDocumentProperties p_Form)
		{
			foreach (KeyValuePair<string, bool> font in m_Embedded)
				p_Form.AddFont(OrigFontFacename(font.Key), font.Value);
		}

		internal void Clear()
		{
			m_Embedded.Clear();
			m_OrigNames.Clear();
			m_Families.Clear();
			m_PrivateFontCollection.Dispose();
			m_PrivateFontCollection = new PrivateFontCollection();
		}
	}
}
