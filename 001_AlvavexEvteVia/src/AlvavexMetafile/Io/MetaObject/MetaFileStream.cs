namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// The stream the meta objects read themselves from: a MFDataInputStream over a range of a
	/// byte array
	/// </summary>
	internal class MetaFileStream : MFDataInputStream
	{
		internal MetaFileStream(byte[] a_Data, int a_Offset, int a_Length)
			: base(new MetaFile(a_Data, a_Offset, a_Length))
		{
		}

		/// <summary>
		/// Number of bytes read so far
		/// </summary>
		internal long Position
		{
			get { return GetOffset(); }
		}
	}

	/// <summary>
	/// Thrown when a meta object reads past the end of its record
	/// </summary>
	internal class MetaObjectException : System.Exception
	{
		internal MetaObjectException(string a_Message)
			: base(a_Message)
		{
		}
	}
}
