using System;


namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Summary description for CmoEndSubPath.
	/// </summary>
	internal sealed class CmoEndSubPath
		:MetaObject
	{
		/// <summary>
		/// Returns the identifier of the objecttype
		/// </summary>
		/// <returns></returns>
		internal override METAID GetId()
		{
			return METAID.ENDSUBPATH;
		}

		/// <summary>
		/// Reads the objectdata from the stream
		/// </summary>
		/// <param name="a_InputStream"></param>
		/// <param name="a_MaxDataLength"></param>
		/// <returns></returns>
		internal override int Read(MetaFileStream a_InputStream,
			                			int a_MaxDataLength)
		{
			// No bytes follow this record, so reading zero keeps the stream aligned.
			return 0;
		}

		/// <summary>
		///  Renders the Object
		/// </summary>
		/// <param name="a_Renderer"></param>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		    a_Renderer.EndSubPath();
		}
	} 
}
