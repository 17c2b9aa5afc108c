/*
 * Reads a text record: position, encoding, option word, a rectangle stored as left, top, right,
 * bottom, two spacings, the raw text bytes and kerning entries. Through ITextObject, GetText and
 * SetText expose the text bytes so they can be read or replaced; Render draws nothing.
 */
using System.Drawing;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Like CmoExtTextOut, plus the ExtTextOut options and the rectangle the text is placed in.
	/// </summary>
	internal sealed class CmoExtTextOut2 : MetaObject, ITextObject
	{
		internal int m_X;
		internal int m_Y;
		internal FontEncoding m_Encoding;
		internal int m_Option;
		internal Rectangle m_Rect;
		internal double m_CharSpacing;
		internal double m_WordSpacing;
		internal int m_Textsize;
		internal byte[] m_Text;
		internal double[] m_Kernings;

		internal override METAID GetId()
		{
			return METAID.EXTTEXTOUT2;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_X = a_InputStream.ReadInt();
			m_Y = a_InputStream.ReadInt();
			m_Encoding = (FontEncoding)a_InputStream.ReadInt();
			m_Option = a_InputStream.ReadInt();
			int left = a_InputStream.ReadInt();
			int top = a_InputStream.ReadInt();
			int right = a_InputStream.ReadInt();
			int bottom = a_InputStream.ReadInt();
			m_Rect = Rectangle.FromLTRB(left, top, right, bottom);
			m_CharSpacing = a_InputStream.ReadDouble();
			m_WordSpacing = a_InputStream.ReadDouble();
			m_Textsize = a_InputStream.ReadInt();
			int numOfKernings = a_InputStream.ReadInt();
			// The 56-byte fixed part comes off the record length first. The 12L makes the sum
			// long, so a huge kerning count cannot wrap past the check. Example: 10 text bytes and
			// 2 kernings need 56 + 10 + 24 = 90 bytes.
			if(m_Textsize < 0 || numOfKernings < 0 ||
				m_Textsize + 12L * numOfKernings > (long)a_MaxDataLength - 56)
				throw new System.IO.InvalidDataException("Invalid text or kerning size in text record.");

			m_Text = new byte[m_Textsize];
			a_InputStream.Read(m_Text, 0, m_Textsize);

			if(numOfKernings > 0)
			{
				// Each kerning is an int followed by a double, 12 bytes, and fills two adjacent
				// slots. The array stays null when the count is zero.
				m_Kernings = new double[numOfKernings*2];
				for(int i=0; i<numOfKernings; i++)
				{
					m_Kernings[(i*2)] = a_InputStream.ReadInt();
					m_Kernings[(i*2)+1] = a_InputStream.ReadDouble();
				}
			}
			return (56 + m_Textsize + (12 * numOfKernings));
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}

		public byte[] GetText()
		{
			return m_Text;
		}

		public void SetText(byte[] a_Text)
		{
			m_Text = a_Text;
		}
	}
}
