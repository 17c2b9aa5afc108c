/*
 * Holds an extended text-output record: a start point, an encoding value, character and word
 * spacing, the raw text bytes and an optional list of kerning pairs. Read decodes these fields in
 * a fixed order and returns how many bytes it consumed. GetText and SetText expose the raw text
 * bytes through ITextObject.
 */
using System.Text;
using Alvavex.EvteVia.Utility;
using Alvavex.EvteVia.Utility.FileLoader;
using Alvavex.EvteVia.Utility.Log;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// This  object stores the text for an character string that uses the current font for the metafile device.
	/// </summary>
	internal sealed class CmoExtTextOut: MetaObject, ITextObject
	{
		/// <summary>
		/// X of start coordinate (logical unit)
		/// </summary>
		internal int m_X;

		/// <summary>
		/// Y of start coordinate (logical unit)
		/// </summary>
		internal int m_Y;

		/// <summary>
		/// The text to draw
		/// </summary>
		internal byte[] m_Text;

		/// <summary>
		/// The size of the text to draw
		/// </summary>
		internal int m_Textsize;

		/// <summary>
		/// Encoding
		/// </summary>
		internal int m_Encoding;		
		
		/// <summary>
		/// Character Spacing
		/// </summary>
		internal double m_CharSpacing;		

		/// <summary>
		/// Word Spacing
		/// </summary>
		internal double m_WordSpacing;
		
		/// <summary>
		/// Kernings
		/// </summary>
		internal double[] m_Kernings;


		///<inheritdoc/>
		internal override  METAID GetId()	
		{
			return METAID.EXTTEXTOUT;				
		}//Method
		
		///<inheritdoc/>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_X = a_InputStream.ReadInt();
			m_Y = a_InputStream.ReadInt();
			m_Encoding =  a_InputStream.ReadInt();
			m_CharSpacing = a_InputStream.ReadDouble();
			m_WordSpacing = a_InputStream.ReadDouble();
			m_Textsize = a_InputStream.ReadInt();
			int numOfKernings = a_InputStream.ReadInt();
			// The fixed part is 36 bytes (five ints and two doubles) and each kerning entry is 12
			// bytes (an int and a double). The sum is computed in long so that a huge count cannot
			// wrap past the check. With a_MaxDataLength 70, 10 text bytes and 2 kernings fit
			// exactly, since 10 + 24 = 34 = 70 - 36.
			if(m_Textsize < 0 || numOfKernings < 0 ||
				m_Textsize + 12L * numOfKernings > (long)a_MaxDataLength - 36)
				throw new System.IO.InvalidDataException("Invalid text or kerning size in text record.");

			byte[] text = new byte[m_Textsize];
			a_InputStream.Read(text, 0, m_Textsize);
			
			//read kernings
			if(numOfKernings > 0)
			{
				// Entries are stored flat: an even index holds the int widened to double, the next
				// odd index holds the double read after it. With no kernings the array stays null.
				m_Kernings = new double[numOfKernings*2];
				for(int i=0; i<numOfKernings; i++)
				{
					m_Kernings[(i*2)] = a_InputStream.ReadInt();
					m_Kernings[(i*2)+1] = a_InputStream.ReadDouble();
				}
			}

			// The text is stored only after every read has succeeded; the check above also keeps
			// the returned int sum within a_MaxDataLength.
			m_Text = text;
			return (36 + m_Textsize + (12 * numOfKernings));										
		}

		///<inheritdoc/>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}

		///<inheritdoc/>
		public byte[] GetText()
		{
			return m_Text;
		}

		///<inheritdoc/>
		public void SetText(byte[] a_Text) 
		{
			m_Text = a_Text;			
		}	
	} //Class
} //Package
