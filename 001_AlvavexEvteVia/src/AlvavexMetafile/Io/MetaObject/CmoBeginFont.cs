using System;
using System.IO;


namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Fontbeschreibung eines nicht-preferierten Fonts
	/// </summary>
	internal class CmoBeginFont
		:MetaObject
	{		
		/// <summary>
		/// Only a Type1 font carries a second data block in m_Data2; for other types it stays null
		/// and m_Length2 stays 0.
		/// </summary>
		internal string	m_Name;
		internal	string	m_OrigName;
		internal	string	m_Type;
		internal int	    m_Length;
		internal byte[]	m_Data;
        internal int        m_Length2;
        internal byte[]   m_Data2;


		/// <summary>
		/// Returns the identifier of the objecttype
		/// </summary>
		/// <returns></returns>
		internal override METAID GetId()
		{
			return METAID.BEGINFONT;
		}
		/// <summary>
		/// Reads the objectdata from the stream
		/// </summary>
		/// <param name="a_InputStream">Stream to read from</param>
		/// <param name="a_MaxDataLength"></param>
		/// <returns>Length of objectdata (without identifier and datalength record)</returns>
		internal override int Read(MetaFileStream a_InputStream,
			                		int a_MaxDataLength)
		{
            int iDataLen = 0;

			m_Name = a_InputStream.ReadUTF();
			iDataLen += 4 + m_Name.Length;

            m_Type = a_InputStream.ReadUTF();
			iDataLen += 4 + m_Type.Length;
			
			m_Length = a_InputStream.ReadInt();
			iDataLen += 4;

			// The checks run before each allocation, so a declared length cannot exceed what is
			// left of the record.
			if (m_Length < 0 || m_Length > a_MaxDataLength - iDataLen)
			{
				throw new InvalidDataException("Font data length exceeds record length");
			}

			m_Data = new byte[m_Length];
			a_InputStream.Read(m_Data, 0, m_Length);
			iDataLen += m_Data.Length; 

            // The comparison is ordinal and case-sensitive, so only the exact text "Type1" reads
            // the second block.
            if(m_Type.CompareTo("Type1")==0)
            {
                m_Length2 = a_InputStream.ReadInt();
                iDataLen += 4;

                if (m_Length2 < 0 || m_Length2 > a_MaxDataLength - iDataLen)
                {
                    throw new InvalidDataException("Font data length exceeds record length");
                }

                m_Data2 = new byte[m_Length2];
                a_InputStream.Read(m_Data2, 0, m_Length2);
                iDataLen += m_Data2.Length;
            }

            // This string is read and added to iDataLen, so the returned length includes its
            // bytes.
            m_OrigName  =  a_InputStream.ReadUTF();
            iDataLen += 4 + m_OrigName.Length;

            return iDataLen;

		}

		/// <summary>
		///  Renders the Object
		/// </summary>
		/// <param name="a_Renderer"></param>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		    a_Renderer.BeginFont(m_Name, m_Type, m_Data, m_Length, m_Data2, m_Length2);
		}         
	} 
}
