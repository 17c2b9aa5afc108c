using Alvavex.EvteVia.Converter;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
  /// <summary>
  /// Wraps the setting of the text color.
  /// </summary>
  internal sealed class CmoTextColor : MetaObject
  {
    //************************************************************************
    // Member
    //************************************************************************
    internal int m_Color;

    //************************************************************************
    // Methods
    //************************************************************************

    /// <summary> Returns the 16-bit Id of this MetaOject. </summary>
    /// <returns>Id</returns>
    internal override MetaObject.METAID GetId()
    {
      return METAID.TEXTCOLOR;
    }

    /// <summary>Reads all organization data (16-bit id for organization not included)
    /// from the input stream in to the internal data structures.</summary>
    /// <param name="a_InputStream">Input Stream</param>
    /// <param name = "a_MaxDataLength"> max amount of bytes which can be read</param>
    /// <returns>Amount of bytes read.</returns>
    internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
    {
      // The colour is one 4-byte integer and is passed to the renderer unchanged.
      this.m_Color = a_InputStream.ReadInt();
      return 4;
    }

    /// <summary>
    /// Renders organization.
    /// </summary>
    /// <param name="a_Renderer">the environment which renders
    /// the organization data from the outside of the object</param>
    internal override void Render(IMetaFileRenderer a_Renderer)
    {
      a_Renderer.TextColor(this.m_Color);
    }
  }//end class CmoTextColor
}//end namespace
