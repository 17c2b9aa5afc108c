/*
 * Holds one text record as a character run with precomputed glyph origins and draws it with GDI+.
 * The constructor converts twip coordinates and kerning advances into device units using the file
 * resolution. It also fills the positions and spaces arrays and places m_Rect relative to the
 * baseline. Paint picks rendering hints from the quality setting, rotates around the origin for
 * orientation, draws through GdiplusMethods and then lets PaintSelection draw any selection on the
 * page canvas.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

using Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject;

namespace Alvavex.EvteVia
{
	class TextView : TextViewBase
	{
		private int m_Option;
		private FontEncoding m_encoding;
		private Brush brush;
		/// <summary>
		/// Two values per character; only the second of each pair is used, as that character's
		/// advance in twips.
		/// </summary>
		private double[] m_Kernings; //array mit fontkerning paaren, je tupel entspricht entsprechend im m_Text
		private int m_textColor;

		LOGFONT m_fontData;
		double m_HalfPointSizeDouble;


		//these values will be derived in the Paint method:
		Rectangle m_RectPartly;
		int m_X;
		int m_Y;

		byte[] m_OrgBytes;


		/// <summary>
		/// a_X and a_Y are the baseline origin in twips and a_Rect supplies only the size, also in
		/// twips; a_FileRes holds the file resolution used for every conversion.
		/// </summary>
		internal TextView(int a_X, int a_Y, int a_Option, Rectangle a_Rect,
			string a_Text, FontEncoding a_Encoding, double[] a_Kernings, int a_Color, LOGFONT p_fontdata,
			double a_HalfPointSizeDouble, SizeF a_FileRes, byte[] a_OrgBytes, Font font)
		{
			m_Option = a_Option;
			m_encoding = a_Encoding;
			m_Text = a_Text;
			m_Kernings = a_Kernings;
			m_textColor = a_Color;
			m_fontData = p_fontdata;
			m_HalfPointSizeDouble = a_HalfPointSizeDouble;
			m_OrgBytes = a_OrgBytes;

			this.font = font;

			m_X = (int)Global.CalcXFromTwips(a_X, a_FileRes.Width);
			m_Y = (int)Global.CalcYFromTwips(a_Y, a_FileRes.Height);

			m_Rect = a_Rect;
			// The rectangle's position comes from a_X/a_Y, not from a_Rect's own X and Y.
			m_Rect.X = (int)Global.CalcXFromTwips(a_X, a_FileRes.Width);
			m_Rect.Y = (int)Global.CalcYFromTwips(a_Y, a_FileRes.Height);
			m_Rect.Width = (int)Global.CalcXFromTwips(a_Rect.Width, a_FileRes.Width);
			m_Rect.Height = (int)Global.CalcYFromTwips(a_Rect.Height, a_FileRes.Height);
			m_RectPartly = new Rectangle(0, 0, 0, 0);


			float[] kernings = null;
			if (m_Kernings != null)
			{
				// Example: {0, 240, 0, 180} yields two advances, 240 and 180 twips, each converted
				// to device units.
				kernings = new float[m_Kernings.Length / 2];
				for (int j = 0; j < m_Kernings.Length / 2; j++)
				{
					kernings[j] = (float)(Global.CalcXFromTwips(m_Kernings[j * 2 + 1], a_FileRes.Width));
				}
			}

			int descentCorrection = font.FontFamily.GetCellDescent(font.Style);
			// The font's cell descent scaled to its size and rounded: size 20 with descent 400 of
			// an em height of 2000 gives 4.5, truncated to 4.
			int cellDesent = (int)((font.Size * descentCorrection) / font.FontFamily.GetEmHeight(font.Style) + 0.5);

			// Shifts the rectangle down by the descent and up by its height, so it spans from
			// Height above to the descent below the baseline.
			m_Rect.Y += cellDesent;
			m_Rect.Y -= m_Rect.Height;
			
			// One entry more than characters; the last holds the end position after the final
			// advance. Without kernings every entry equals the start point.
			positions = new PointF[m_Text.Length + 1];
			spaces = new Boolean[m_Text.Length + 1];
			float xPos = m_Rect.X;
			int yPos = m_Y;
			int i = 0;
			for (; i < m_Text.Length; i++)
			{
				positions[i] = new PointF(xPos, yPos);
				if (kernings != null)
					xPos += kernings[i];
			}
			positions[i] = new PointF(xPos, yPos);
			i = 0;

			//is this character a space?:
			i = 0;
			for (; i < m_Text.Length; i++)
			{
				spaces[i] = m_Text[i].Equals(' ');
			}
			// The trailing entry repeats whether the last character is a space; it is false for
			// empty text.
			spaces[i] = i > 0 && spaces[i - 1];
		}

		~TextView()
		{
			// The finalizer releases the cached brush, the only disposable resource created here.
			if (brush != null)
				brush.Dispose();
		}

		private Brush BrushFromInt(int c)
		{
			// Uses Win32 COLORREF layout, low byte red, then green, then blue: 0x00FF8000 gives R
			// 0x00, G 0x80, B 0xFF. The brush is created once and reused afterwards.
			if (brush == null)
				brush = new SolidBrush(Color.FromArgb(255, c & 0xFF,
                                                (c & 0xFF00) >> 8, (c & 0xFF0000) >> 16));

			return brush;
		}

		internal String Text
		{
			get
			{
				return m_Text;
			}
		}

		internal string FontFaceName
		{
			get { return m_fontData.lfFaceName; }
		}

		internal bool Paint(Graphics graphics, PageCanvas pageCanvas, RenderQuality p_TextQuality)
		{

			// Medium quality, or a system older than Windows XP, uses antialiasing; High uses
			// ClearType grid fitting; anything else uses the system defaults.
			if (p_TextQuality == RenderQuality.Medium || Global.IsPreWindowsXP()) 
			{
				m_fontData.lfQuality = FontQuality.ANTIALIASED_QUALITY;
				graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
			}
			else if (p_TextQuality == RenderQuality.High)
			{
				m_fontData.lfQuality = FontQuality.CLEARTYPE_QUALITY;
				graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
			}
			else
			{
				m_fontData.lfQuality = FontQuality.DEFAULT_QUALITY;
				graphics.TextRenderingHint = TextRenderingHint.SystemDefault;
                graphics.CompositingQuality = CompositingQuality.Default;
                graphics.InterpolationMode = InterpolationMode.Default;
			}

			GraphicsState state = null;


			// We need to rotate cause at the moment there is no equivalent support in the drawDriverString method
			if (m_fontData.lfOrientation > 0)
			{
				state = graphics.Save();

				Matrix myMatrix = graphics.Transform;
				myMatrix.Translate(m_X, m_Y, MatrixOrder.Prepend);
				myMatrix.Rotate(-(float)m_fontData.lfOrientation / 10, MatrixOrder.Prepend);
				myMatrix.Translate(-1 * m_X, -1 * m_Y, MatrixOrder.Prepend);
				graphics.Transform = myMatrix;
			}

			// Glyph-index text is drawn by glyph ids; other encodings are drawn as character
			// codes. Both use the precomputed positions.
			if (m_encoding == FontEncoding.GLYPH_INDEX)
			{
				GdiplusMethods.DrawGlyphString(
					graphics, m_Text, font, BrushFromInt(m_textColor), positions, null);
			}
			else
			{
				GdiplusMethods.DrawDriverString(
					graphics, m_Text, font, BrushFromInt(m_textColor), positions, null);
			}

			// Restored before the selection is painted, so the selection is drawn without the
			// rotation.
			if (state != null)
				graphics.Restore(state);




			// Returns true only when PaintSelection reports that it painted; without a canvas
			// there is no selection to paint.
			if (pageCanvas == null)
				return false;

			if (PaintSelection(graphics, pageCanvas))
				return true;


			return false;
		}

		/// <summary>
		/// Maps the stored face name through the document's font cache.
		/// </summary>
		internal override string GetFontName(Document document)
		{
			return document.FontCache.OrigFontFacename(FontFaceName);
		}
	}
}
