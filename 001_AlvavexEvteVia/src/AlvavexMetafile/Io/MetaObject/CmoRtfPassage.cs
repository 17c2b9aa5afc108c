/*
 * Parses the record types of a metafile stream. Each class reads its payload from a MetaFileStream
 * in a fixed field order and returns the number of bytes it counts as consumed. The caller's
 * a_MaxDataLength bounds the two variable-length byte payloads, and longer values raise
 * InvalidDataException. Render either forwards the parsed values to an IMetaFileRenderer or does
 * nothing.
 */
using System;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	internal sealed class CmoUnicodeText : MetaObject, ITextObject
	{
		/// <summary>
		/// Position read from the stream, but Render never uses it.
		/// </summary>
		internal int m_X;
		internal int m_Y;
		internal byte [] m_Text;

		public CmoUnicodeText()
		{
		}

		internal override MetaObject.METAID GetId()
		{
			return METAID.UNICODETEXT;
		}
		/// <summary>
		/// Reads three ints (X, Y, byte length) and then that many raw bytes. The bytes are kept
		/// undecoded.
		/// </summary>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_X = a_InputStream.ReadInt();
			m_Y = a_InputStream.ReadInt();

			int l = a_InputStream.ReadInt();

			// The payload may use a_MaxDataLength minus the 12 header bytes. With a_MaxDataLength
			// 100 the largest accepted length is 88. A negative length passes this check and is
			// clamped to an empty buffer below.
			if (l > a_MaxDataLength - 3 * 4)
			{
				throw new System.IO.InvalidDataException("Invalid text length: " + l);
			}

			m_Text = new byte[Math.Max(l, 0)];

			a_InputStream.Read( m_Text, 0, m_Text.Length );

			// Reported size is the 12 header bytes plus the buffer length, e.g. 12 + 88 = 100.
			return 3 * 4 + m_Text.Length;
		}

		/// <summary>
		/// Draws nothing; the bytes are reachable only through GetText and SetText.
		/// </summary>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}

		public byte[] GetText()
		{
			return m_Text;
		}

		public void SetText( byte[] a_Text )
		{
			m_Text = a_Text;
		}
	}



	internal sealed class CmoStartPage : MetaObject
	{
		internal int m_currentPage;
		internal int m_PaperWidth;
		internal int m_PaperHeight;
		internal int m_PageCount;
		internal int m_previousPos;
		internal int m_nextPos;
		internal short m_colstuning;
		internal int m_StateMultiDocu;
		internal bool m_bHasEditFields;
		internal bool m_bEditFieldBreaksToNextPage;
		internal bool m_bEditFieldBreaksFromPreviousPage;

		public CmoStartPage()
		{
		}

		internal override MetaObject.METAID GetId()
		{
			return METAID.STARTPAGE;
		}
		/// <summary>
		/// The stream carries no field tags, so every value must be read in exactly this order to
		/// keep the following fields aligned.
		/// </summary>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_currentPage = a_InputStream.ReadInt();
			m_PaperWidth = a_InputStream.ReadInt();
			m_PaperHeight = a_InputStream.ReadInt();
			m_PageCount = a_InputStream.ReadInt();
			m_previousPos = a_InputStream.ReadInt();
			m_nextPos = a_InputStream.ReadInt();

			// wird nicht mehr von ALVAVEX_Manager gesetzt
			a_InputStream.ReadInt();

			// Read as a 2-byte short, unlike the surrounding 4-byte ints.
			m_colstuning = a_InputStream.ReadShort();
			m_StateMultiDocu = a_InputStream.ReadInt();
			m_bHasEditFields = a_InputStream.ReadBoolean();
			m_bEditFieldBreaksToNextPage = a_InputStream.ReadBoolean();
			m_bEditFieldBreaksFromPreviousPage = a_InputStream.ReadBoolean();

			return 46;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}

		internal int CurrentPageNr
		{
			get
			{
				return m_currentPage;
			}
		}
		internal int PageCount
		{
			get
			{
				return m_PageCount;
			}
		}
		internal int PreviousPos
		{
			get
			{
				return m_previousPos;
			}
		}
		internal int NextPos
		{
			get
			{
				return m_nextPos;
			}
		}
		internal int PaperWidth
		{
			get
			{
				return m_PaperWidth;
			}
		}
		internal int PaperHeight
		{
			get
			{
				return m_PaperHeight;
			}
		}
	}



	internal sealed class CmoRtfPassage : MetaObject
	{
		internal string m_Text;

		public CmoRtfPassage()
		{
		}

		internal override MetaObject.METAID GetId()
		{
			return METAID.RTFPASSAGE;
		}

		/// <summary>
		/// The consumed length is a 4-byte prefix plus the string's character count.
		/// </summary>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_Text = a_InputStream.ReadUTF();
			return 4 + m_Text.Length;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.RtfPassage(m_Text);
		}
	}



	internal class CmoPhysicalFormField : MetaObject
	{
		internal string m_Name;
		internal int m_X1;
		internal int m_Y1;
		internal int m_X2;
		internal int m_Y2;
		internal short m_OptionCount;
		internal string[] m_OptionNames;
		internal string[] m_OptionValues;
		internal bool Hidden;

		public CmoPhysicalFormField()
		{
		}

		internal override MetaObject.METAID GetId()
		{
			return METAID.PHYSICALFORMFIELD;
		}

		/// <summary>
		/// Builds the consumed length as it reads. A name "A" with no options gives 5 + 4*4 + 2 =
		/// 23.
		/// </summary>
		internal override Int32 Read(MetaFileStream a_InputStream, Int32 a_MaxDataLength)
		{
			int l_ResultLength = 0;

			m_Name = a_InputStream.ReadUTF();
			l_ResultLength += 4+m_Name.Length;
			m_X1 = a_InputStream.ReadInt();
			l_ResultLength += 4;
			m_Y1 = a_InputStream.ReadInt();
			l_ResultLength += 4;
			m_X2 = a_InputStream.ReadInt();
			l_ResultLength += 4;
			m_Y2 = a_InputStream.ReadInt();
			l_ResultLength += 4;
			m_OptionCount = a_InputStream.ReadShort();
			l_ResultLength += 2;

			// Arrays exist only for a positive count. With zero or a negative count the loop does
			// not run, both arrays stay null, and Render passes null to the renderer.
			if (m_OptionCount > 0)
			{
				m_OptionNames = new string[m_OptionCount];
				m_OptionValues = new string[m_OptionCount];
			}

			for (int i = 0; i < m_OptionCount; i++)
			{
				m_OptionNames[i] = a_InputStream.ReadUTF();
				l_ResultLength += 4+m_OptionNames[i].Length;
				m_OptionValues[i] = a_InputStream.ReadUTF();
				l_ResultLength += 4+m_OptionValues[i].Length;

				// Hidden is set only by an option named exactly "Flags" whose value contains
				// "Hidden" (case-sensitive). Otherwise it keeps its current value.
				if (m_OptionNames[i] == "Flags")
				{
					if (m_OptionValues[i].Contains("Hidden"))
					{
						Hidden = true;
					}
				}
			}

			return l_ResultLength;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.PhysicalFormField( m_Name, m_X1, m_Y1, m_X2, m_Y2, m_OptionNames, m_OptionValues );
		}
	}



	internal class CmoJpegBinaer : MetaObject
	{
		internal int m_X;
		internal int m_Y;
		internal int m_Width;
		internal int m_Height;
		internal int m_SizeImage;
		internal byte[] m_JpegData;

		// Scalierung Kompression
		internal int m_spicwgoalPlusscaleX;
		internal int m_spicwgoalPlusscaleY;

		public CmoJpegBinaer()
		{
		}

		internal override MetaObject.METAID GetId()
		{
			return METAID.JPEGBINAER;
		}
		
		/// <summary>
		/// Seven ints form a 28-byte header: position, size, two scale values and the data length.
		/// </summary>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_X = a_InputStream.ReadInt();
			m_Y = a_InputStream.ReadInt();
			m_Width = a_InputStream.ReadInt();
			m_Height = a_InputStream.ReadInt();
			m_spicwgoalPlusscaleX = a_InputStream.ReadInt();
			m_spicwgoalPlusscaleY = a_InputStream.ReadInt();
			m_SizeImage = a_InputStream.ReadInt();

			// The image data must fit in a_MaxDataLength minus the 28 header bytes. With
			// a_MaxDataLength 1028 at most 1000 bytes are accepted. Negative sizes are rejected.
			if (m_SizeImage < 0 || m_SizeImage > a_MaxDataLength - 7 * 4)
			{
				throw new System.IO.InvalidDataException("Invalid JPEG data size: " + m_SizeImage);
			}

			m_JpegData = new byte[m_SizeImage];

			a_InputStream.Read(m_JpegData, 0, m_SizeImage);

			return 7 * 4 + m_SizeImage;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			// Position and size are forwarded; the two scale values are not.
			a_Renderer.JpegBinaer(m_SizeImage, m_JpegData, m_X, m_Y, m_Width, m_Height);
		}
	}


	internal sealed class CmoFormText : MetaObject
	{
		internal int m_X;
		internal int m_Y;
		internal string m_Text;

		public CmoFormText()
		{
		}

		internal override MetaObject.METAID GetId()
		{
			return METAID.FORMTEXT;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_X = a_InputStream.ReadInt();
			m_Y = a_InputStream.ReadInt();
			m_Text = a_InputStream.ReadUTF();
			// Counts X, Y and the string's 4-byte prefix, plus its character count.
			return 4 + 4 + 4 + m_Text.Length;
		}

		/// <summary>
		/// Draws nothing for this record.
		/// </summary>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}

	}
}
