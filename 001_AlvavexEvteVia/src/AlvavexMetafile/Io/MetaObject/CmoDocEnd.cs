/*
 * Stands for the end-of-document record in the metafile object stream: it reports the DOCEND id,
 * takes no payload from the stream and draws nothing, so rendering passes over it without effect.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Zusammenfassung für CmoDocEnd.
	/// </summary>
	internal class CmoDocEnd : MetaObject
	{
		
		//--------------------------------------------------------------------
		// GetId
		//--------------------------------------------------------------------
		internal override MetaObject.METAID GetId()
		{
		    return MetaObject.METAID.DOCEND;
		}

		//--------------------------------------------------------------------
		// Read
		//--------------------------------------------------------------------
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
            // Returning 0 reports that this record carries no payload bytes; the stream is left
            // where it is.
            return 0;
		}
		
		//--------------------------------------------------------------------
		// Render
		//--------------------------------------------------------------------
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}
	}
}
