/*
 * Reads one form field record from a metafile stream and passes it to the renderer's
 * LogicalFormField call. The record holds a name, a type string that is mapped to a
 * LogicalFormfieldType, and a short-prefixed list of option name/value pairs. Read fills the
 * fields and returns the number of bytes it counted, so Render only has meaningful data after Read
 * has run. Each UTF string is counted as 4 plus its character count, and the list count is counted
 * as 2.
 */
using System;
using System.Collections.Generic;
using System.IO;


namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Summary description for CmoLogicalFormField.
	/// </summary>
	internal class CmoLogicalFormField
		: MetaObject
	{
		internal string				m_Name;
		/// <summary>
		/// Set to LogicalFormfieldType.None for any type string that the switch does not list.
		/// </summary>
		internal LogicalFormfieldType Type;
		/// <summary>
		/// m_OptionNames and m_OptionValues are parallel arrays: index i pairs an option name with
		/// its value. On a fresh object both stay null when the stored count is zero or negative.
		/// </summary>
		internal string[]			m_OptionNames;
		internal string[]			m_OptionValues;

		/// <summary>
		/// Returns the identifier of the objecttype
		/// </summary>
		/// <returns></returns>
		internal override METAID GetId()
		{
			return METAID.LOGICALFORMFIELD;
		}

		/// <summary>
		/// Reads the objectdata from the stream
		/// </summary>
		/// <param name="a_InputStream">Stream to read from</param>
		/// <param name="a_MaxDataLength"></param>
		/// <returns>Length of objectdata (without identifier and datalength record)</returns>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			   
			int iDataLen = 0;

			m_Name = a_InputStream.ReadUTF();
			// For example, the name "Field1" adds 4 + 6 = 10 to the running total.
			iDataLen += 4 + m_Name.Length;

			String strType = a_InputStream.ReadUTF();
			iDataLen += 4 + strType.Length;

            // The match is exact and case-sensitive, so "check" or "Check " falls through to None.
            switch (strType)
            {
                case "Check": 
                    Type = LogicalFormfieldType.Check;
                    break;
                case "Radio":
                    Type = LogicalFormfieldType.Radio;
                    break;
                case "TextField" : 
                    Type = LogicalFormfieldType.TextField;
                    break;
                case "Text" : 
                    Type = LogicalFormfieldType.Text;
                    break;
                case "Push" : 
                    Type = LogicalFormfieldType.Push;
                    break;
                case "List" : 
                    Type = LogicalFormfieldType.List;
                    break;
                case "Combo" : 
                    Type = LogicalFormfieldType.Combo;
                    break;
                case "AlvavexSignature" : 
                    Type = LogicalFormfieldType.AlvavexSignature;
                    break;
                case "Signature":   
                    Type = LogicalFormfieldType.Signature;
                    break;
                default:        
                    Type = LogicalFormfieldType.None;
                    break;
            }

			// Read the list of options for this entry.
			int iListLength = a_InputStream.ReadShort();
			iDataLen += 2;
			// Arrays are created only for a positive count. A zero or negative count also skips
			// the loop below, so nothing is indexed.
			if(iListLength > 0)
			{
				m_OptionNames = new string[iListLength];
				m_OptionValues = new string[iListLength];
			}

			for(int i=0; i < iListLength; ++i)
			{
				m_OptionNames[i] = a_InputStream.ReadUTF();
			   	iDataLen += 4 + m_OptionNames[i].Length;

				m_OptionValues[i] = a_InputStream.ReadUTF();
				iDataLen += 4 + m_OptionValues[i].Length;
			}

			// Worked total: name "A", type "Check" and one option "x"/"1" give 5 + 9 + 2 + 5 + 5 =
			// 26.
			return iDataLen;
		}

		/// <summary>
		///  Renders the Object
		/// </summary>
		/// <param name="a_Renderer"></param>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			// The option arrays passed here may be null when the record had no options.
			a_Renderer.LogicalFormField(m_Name, Type, m_OptionNames, m_OptionValues);
		} 
	}
}
