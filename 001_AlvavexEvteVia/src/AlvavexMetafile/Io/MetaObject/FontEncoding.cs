namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject {
    /// <summary>
    /// The numeric values are explicit and chosen by the text data that carries them.
    /// </summary>
    enum FontEncoding {
        // Normal single byte encoding.  Glyph codes are 1 single byte
        //  codes, like in ASCII.
        SINGLE_BYTE = 0,

        // Unicode encoding.   Glyph code is 2 bytes in (?) littleEndian (?)
        UNICODE_LITTLE = 1,

        // Forget setting of codes   code is the index to the glyph vector.
        //   not allowed in Wrtxt spec,  but can be used in the MapWrtxt tool
        GLYPH_INDEX = 2
    }
}
