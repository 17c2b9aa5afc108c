using System;
using System.IO;

namespace Alvavex.EvteVia.AlvavexMetafile.Io
{
	/// <summary>
	/// The bytes of a metafile: a range of a byte array, read from front to back
	/// </summary>
	public class MetaFile
	{
		private ArraySegment<byte> m_Data;
		private int m_Read;

		/// <summary>
		/// Covers a_Length bytes from a_Offset on; a range outside the array throws
		/// </summary>
		public MetaFile(byte[] a_Data, int a_Offset, int a_Length)
		{
			m_Data = new ArraySegment<byte>(a_Data, a_Offset, a_Length);
			m_Read = 0;
		}

		/// <summary>
		/// Reads the next byte; reading past the end of the range throws
		/// </summary>
		public byte ReadByte()
		{
			if (m_Read >= m_Data.Count)
				throw new EndOfStreamException("End of metafile data reached");
			return m_Data.Array[m_Data.Offset + m_Read++];
		}

		/// <summary>
		/// Releases the bytes
		/// </summary>
		public void Close()
		{
			m_Data = new ArraySegment<byte>();
		}
	}
}
