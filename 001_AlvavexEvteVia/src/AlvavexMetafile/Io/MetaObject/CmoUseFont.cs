/*
 * Holds one font-selection record of the metafile: Read takes the face name, six integer font
 * attributes and three short values from the stream in that order, and Render passes them
 * unchanged to the renderer's UseFont.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	//--------------------------------------------------------------------
	// CmoUseFont
	//--------------------------------------------------------------------
	internal sealed class CmoUseFont : MetaObject
	{

		internal override MetaObject.METAID GetId()
		{
			return MetaObject.METAID.USEFONT;
		}
        internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
        {
            m_FaceName = a_InputStream.ReadUTF();
            m_Size =  a_InputStream.ReadInt();
            m_Weight =  a_InputStream.ReadInt();
            m_Italic =  a_InputStream.ReadInt();
            m_Underline =  a_InputStream.ReadInt();
            m_StrikeOut =  a_InputStream.ReadInt();
            m_Match =  a_InputStream.ReadInt();
            m_IdRegistry =  a_InputStream.ReadShort();
            m_HalfPointSize =  a_InputStream.ReadShort();
            m_Orientation =  a_InputStream.ReadShort();
            // The reported length is the face name's character count plus 28 plus 6, so a face
            // name of 5 characters gives 39.
            return m_FaceName.Length  + (7 * 4) + (3 * 2);
        }
        internal override void Render(IMetaFileRenderer a_Renderer)
        {
            a_Renderer.UseFont(m_FaceName, m_Size, m_Weight,
                m_Italic, m_Underline, m_StrikeOut, m_Match,
                m_IdRegistry, m_HalfPointSize, m_Orientation);
        }

	    /// <summary>
	    /// Starts as an empty string so that Render called before Read passes an empty name instead
	    /// of null.
	    /// </summary>
	    internal string m_FaceName = "";
	    internal int m_Size;
	    internal int m_Weight;
	    internal int m_Italic;
	    internal int m_Underline;
	    internal int m_StrikeOut;
	    internal int m_Match;
	    internal short m_IdRegistry;
	    internal short m_HalfPointSize;
	    internal short m_Orientation;
    }
}
