namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Options of the action read last: names and values are parallel arrays matched by index.
	/// </summary>
	internal sealed class CmoMap : MetaObject
	{
		/// <summary>
		/// Both stay null when the record lists no options.
		/// </summary>
		internal string[] m_OptionNames;
		internal string[] m_OptionValues;

		internal override METAID GetId()
		{
			return METAID.MAP;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			int iListLength = a_InputStream.ReadShort();
			int iDataLen = 2;
			if (iListLength > 0)
			{
				m_OptionNames = new string[iListLength];
				m_OptionValues = new string[iListLength];
			}
			for (int i = 0; i < iListLength; ++i)
			{
				m_OptionNames[i] = a_InputStream.ReadUTF();
				iDataLen += 4 + m_OptionNames[i].Length;
				m_OptionValues[i] = a_InputStream.ReadUTF();
				iDataLen += 4 + m_OptionValues[i].Length;
			}
			return iDataLen;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.Map(m_OptionNames, m_OptionValues);
		}
	}
}
