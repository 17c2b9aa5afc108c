using Alvavex.EvteVia.Converter;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Wraps Windows Functions StartDoc2() .
	/// </summary>
	/// <remarks>Contains attributes to deliver information.</remarks>
	internal sealed class CmoStartDoc2 : Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject
	{
		//************************************************************************
		// Member
		//************************************************************************
		internal byte m_InternId;
		internal string m_IdStr;

		//************************************************************************
		// Methods
		//************************************************************************

		/// <summary> Returns the 16-bit Id of this MetaOject. </summary>
		/// <returns>Id</returns>
		internal override METAID GetId()
		{
			return METAID.STARTDOC2;
		}

		/// <summary>Reads all organization data (16-bit id for organization not included)
		/// from the input stream in to the internal data structures.</summary>
		/// <param name="a_InputStream">Input Stream</param>
		/// <param name = "a_MaxDataLength"> max amount of bytes which can be read</param>
		/// <returns>Amount of bytes read.</returns>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{		
			this.m_InternId = a_InputStream.ReadByte();
			this.m_IdStr = a_InputStream.ReadUTF();
			// 5 counts the id byte plus, presumably, a 4-byte length prefix on the string. The
			// string adds its character count, which equals its byte count only for single-byte
			// text. An id "AB" gives 7.
			return (5 + this.m_IdStr.Length);
		}

		/// <summary>
		/// Renders organization.
		/// </summary>
		/// <param name="a_Renderer">the environment which renders
		/// the organization data from the outside of the object</param>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
      // Passes the id byte and the string to the renderer in the order they were read.
      a_Renderer.Startdoc2(this.m_InternId, this.m_IdStr);
		}
	}//end class CmoStartDoc2
}//end namespace
