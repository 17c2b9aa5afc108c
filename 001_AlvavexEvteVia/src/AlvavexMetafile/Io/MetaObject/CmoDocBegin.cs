using System.IO;
using Alvavex.EvteVia.Converter;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Wraps Windows Functions DocBegin() .
	/// </summary>
	internal class CmoDocBegin : MetaObject
	{
		//************************************************************************
		// Methods
		//************************************************************************

		/// <summary> Returns the 16-bit Id of this MetaOject. </summary>
		/// <returns>Id</returns>
		internal override METAID GetId()
		{
			return METAID.DOCBEGIN;
		}

		/// <summary>Reads all organization data (16-bit id for organization not included)
		/// from the input stream in to the internal data structures.</summary>
		/// <param name="a_InputStream">Input Stream</param>
		/// <param name = "a_MaxDataLength"> max amount of bytes which can be read</param>
		/// <returns>Amount of bytes read.</returns>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			// Carries no data, so nothing is read after the id.
			return 0;
		}

		/// <summary>
		/// Renders organization.
		/// </summary>
		/// <param name="a_Renderer">the environment which renders
		/// the organization data from the outside of the object</param>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
	  }              
	}//end class CmoDocBegin
}//end namespace
