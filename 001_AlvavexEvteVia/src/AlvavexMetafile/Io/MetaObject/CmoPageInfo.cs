/*
 * Reads a page-information record, a 16-bit count followed by that many key and value strings,
 * into Hash; rendering draws nothing.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Texts from PageInfo in the PDF file.
	/// </summary>
    internal sealed class CmoPageInfo : MetaObject
    {
		internal override METAID GetId() { return METAID.PAGEINFO; }

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			// The result is 4 plus the character count of every key and value read.
			int dataLen = 4;
			short count = a_InputStream.ReadShort();
			for (int i= 0; i < count; i++)
			{
				string key = a_InputStream.ReadUTF();
				string val = a_InputStream.ReadUTF();
				// Hashtable.Add throws on a repeated key, which ends the read.
				Hash.Add(key, val);
				dataLen += key.Length;
				dataLen += val.Length;
			}

			return (dataLen);
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}

		internal short Count;
		internal System.Collections.Hashtable Hash = new System.Collections.Hashtable();
	}
}
