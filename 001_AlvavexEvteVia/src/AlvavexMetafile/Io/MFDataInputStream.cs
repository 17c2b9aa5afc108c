using System;
using System.Text;

namespace Alvavex.EvteVia.AlvavexMetafile.Io
{
	/// <summary>
	/// Reads little-endian values from a metafile and counts the read bytes
	/// </summary>
	public class MFDataInputStream
	{
		private MetaFile  m_RAFile;
		private long     m_Offset;

		/// <summary>
		/// Wraps the metafile and remembers the offset of the read bytes
		/// </summary>
		public MFDataInputStream(MetaFile  a_MetaFile)
		{
			m_RAFile = a_MetaFile;								
            m_Offset = 0;														
		}

		/// <summary>
		/// Reads a boolean
		/// </summary>
		/// <returns></returns>
		public bool ReadBoolean()
		{
			byte value = 0;
			for(int i=0; i<4; i++)
			{
				value += Convert.ToByte(m_RAFile.ReadByte());
			}	
			m_Offset += 4;

			if(value != 0)
				return true;
			else
				return false;								
		}

		/// <summary>
		/// Reads a byte
		/// </summary>
		/// <returns></returns>
		public byte ReadByte()
		{	
			m_Offset ++;
			return m_RAFile.ReadByte();													
		}

		/// <summary>
		/// Reads a double
		/// </summary>
		/// <returns></returns>
		public double ReadDouble()
        {            
            byte val1 = m_RAFile.ReadByte();
			byte val2 = m_RAFile.ReadByte();
            byte val3 = m_RAFile.ReadByte();
            byte val4 = m_RAFile.ReadByte();
            byte val5 = m_RAFile.ReadByte();
			byte val6 = m_RAFile.ReadByte();
            byte val7 = m_RAFile.ReadByte();
            byte val8 = m_RAFile.ReadByte();

            long a = (val1 & 0xff) | ((val2 <<  8) & 0xff00) |
                ((val3 << 16) & 0xff0000) | ((val4 << 24) & 0xff000000) |
                ((((long)val5) << 32) & 0xff00000000L) |
                ((((long)val6) << 40) & 0xff0000000000L) |
                ((((long)val7) << 48) & 0xff000000000000L) |
                ((((long)val8) << 56) & unchecked( (long)0xff00000000000000L));

			double d = BitConverter.Int64BitsToDouble(a);
			m_Offset += 8;
            return d;													
		}

		/// <summary>
		/// Reads a float
		/// </summary>
		/// <returns></returns>
		public float ReadFloat()
        {            
            int val1 = m_RAFile.ReadByte() & 0xff;
			int val2 = m_RAFile.ReadByte() << 8 & 0xff00;
			int val3 = m_RAFile.ReadByte() << 16 & 0xff0000;
			int val4 = m_RAFile.ReadByte() << 24 & unchecked((int) 0xff000000);

			int tmp = val1 | val2 | val3 | val4;
			float maf = BitConverter.ToSingle(BitConverter.GetBytes(tmp), 0);
			m_Offset += 4;
			return maf;												
		}

		/// <summary>
		/// Reads bytes
		/// </summary>
		/// <param name="b"></param>
		public void ReadFully(byte[] b)
		{
			Read(b, 0, b.Length);
		}

		/// <summary>
		/// Reads bytes
		/// </summary>
		/// <param name="b"></param>
		/// <param name="off"></param>
		/// <param name="len"></param>
		public void ReadFully(byte[] b, int off, int len)
		{
			Read(b, off, len);
		}

		/// <summary>
		/// Reads a byte as unsigned byte
		/// </summary>
		public int ReadUnsignedByte()
		{
			m_Offset ++;
			return m_RAFile.ReadByte();				
		}

		/// <summary>
		/// Reads a byte as unsigned short
		/// </summary>		
		public int ReadUnsignedShort()
		{			
			m_Offset = m_Offset;
			return 0;
		}

        /// <summary>
		/// Reads an array of bytes	
		/// </summary>
		/// <param name="b"></param>
		/// <param name="off"></param>
		/// <param name="len"></param>
		public int Read(byte[] b, int off, int len)
		{
			for(int i=off;i<off+len;i++)
			{
				m_Offset ++;
				b[i] = m_RAFile.ReadByte();		
			}	
			return len;													
		}

        /// <summary>
		/// Reads a byte	
		/// </summary>		
		public int Read()
		{
			m_Offset ++;
			return m_RAFile.ReadByte();												
		}
		/// <summary>
		/// Reads a char
		/// </summary>
		/// <returns></returns>
		public char ReadChar()
		{
			char c = (char) m_RAFile.ReadByte();
			m_Offset ++;
			return c;															
		}
		/// <summary>
		/// Reads a integer
		/// </summary>
		/// <returns></returns>
		public int ReadInt()
        {			
            int val1 = m_RAFile.ReadByte() & 0xff;
			int val2 = m_RAFile.ReadByte() << 8 & 0xff00;
			int val3 = m_RAFile.ReadByte() << 16 & 0xff0000;
			int val4 = m_RAFile.ReadByte() << 24 & unchecked((int) 0xff000000);

			int tmp = val1 | val2 | val3 | val4;
			m_Offset += 4;
			return tmp;										
		}

		/// <summary>
		/// Reads an unsigned integer
		/// </summary>
		/// <returns></returns>
		public uint ReadUInt()
		{			
			uint val1 = m_RAFile.ReadByte() & (uint) 0xff;
			uint val2 = (uint)m_RAFile.ReadByte() << 8 & 0xff00;
			uint val3 = (uint)m_RAFile.ReadByte() << 16 & 0xff0000;
			uint val4 = (uint)m_RAFile.ReadByte() << 24 & 0xff000000;

			uint tmp = val1 | val2 | val3 | val4;
			m_Offset += 4;
			return tmp;													
		}

		/// <summary>
		/// Reads a long
		/// </summary>
		/// <returns></returns>
		public long ReadLong()
        {
            int val1 = m_RAFile.ReadByte() & 0xff;
            int val2 = m_RAFile.ReadByte() << 8 & 0xff00;
            int val3 = m_RAFile.ReadByte() << 16 & 0xff0000;
            int val4 = m_RAFile.ReadByte() << 24 & unchecked((int)0xff000000);

            int val5 = m_RAFile.ReadByte() & 0xff;
            int val6 = m_RAFile.ReadByte() << 8 & 0xff00;
            int val7 = m_RAFile.ReadByte() << 16 & 0xff0000;
            int val8 = m_RAFile.ReadByte() << 24 & unchecked((int)0xff000000);

            int tmp1 = val1 | val2 | val3 | val4;
            int tmp2 = val5 | val6 | val7 | val8;
			
			long v2 = ((long)tmp2) << 32;
			long v1 = unchecked((uint)tmp1);
			long v3 = v2 | v1;

            m_Offset += 8;
            return v3;													
		}

		/// <summary>
		/// Reads a short
		/// </summary>
		/// <returns></returns>
		public short ReadShort()
        {
            int val1 = m_RAFile.ReadByte() & 0xff;
			int val2 = m_RAFile.ReadByte() << 8 & 0xff00;
			int tmp = val1 | val2;
            short result = (short)tmp;
			
			m_Offset += 2;
			return result;												
		}

		/// <summary>
		/// Reads a string in UTF encoding
		/// </summary>
		/// <returns></returns>
		public string ReadUTF()
		{
            int length = ReadInt();
			string retvalue = "";
			if(length > 0)
			{
				byte[] data = new byte[length];
				ReadFully(data);
				if(data.Length >= 3 && data[0] == 239 && data[1] == 187 && data[2] == 191)
					retvalue = Encoding.UTF8.GetString(data);
				else
					retvalue = Encoding.Default.GetString(data);
			}
			return retvalue;													
		}

		/// <summary>
		/// Closes the metafile
		/// </summary>
		public void Close() 
		{
			m_RAFile.Close();
			m_RAFile = null;										
		}

		/// <summary>
		/// Gets the current offset in the file -> number of read bytes
		/// </summary>
        public long GetOffset() 
		{				
			return m_Offset;										
		}
	}
}
