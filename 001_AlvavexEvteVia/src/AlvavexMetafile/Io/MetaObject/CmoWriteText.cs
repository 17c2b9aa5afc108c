/*
 * Reads a WriteText record from a metafile stream into an X/Y position and a raw byte payload. The
 * payload is exposed through ITextObject as GetText and SetText, Render draws nothing, and GetId
 * reports WRITETEXT.
 */
using Alvavex.EvteVia.AlvavexMetafile.Io.Global;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
    /// <summary>
    /// The <c>WriteText</c> graphics object.
    /// </summary>
    /// <seealso cref="ITextObject" />
    internal sealed class CmoWriteText : AlvavexMetafile.Io.MetaObject.MetaObject, ITextObject
    {
        internal int m_X;
        internal int m_Y;
        internal byte[] m_Text;

        internal override void Render(IMetaFileRenderer a_Renderer)
        {
        }

        internal override MetaObject.METAID GetId()
        {
            return MetaObject.METAID.WRITETEXT;
        }

        /// <summary>
        /// The record is three 4-byte integers (X, Y, byte count) followed by that many text bytes.
        /// The return value is the number of bytes consumed, so a 5-byte text returns 17.
        /// </summary>
        internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
        {
            m_X = a_InputStream.ReadInt();
            m_Y = a_InputStream.ReadInt();

            int textLength = a_InputStream.ReadInt();

            // The 12 header bytes count against a_MaxDataLength, so a limit of 20 allows at most 8
            // text bytes; negative counts are rejected as well.
            if (textLength < 0 || textLength > a_MaxDataLength - 12)
            {
                throw new System.IO.InvalidDataException("Invalid WriteText length: " + textLength);
            }

            m_Text = new byte[textLength];
            a_InputStream.Read(m_Text, 0, textLength);

            return 12 + m_Text.Length;
        }

        /// <summary>
        /// Returns the text.
        /// </summary>
        /// <returns>The <c>WriteText</c> graphics object's text.</returns>
        /// <seealso cref="SetText" />
        public byte[] GetText()
        {
            return m_Text;
        }

        /// <summary>
        /// Sets the text.
        /// </summary>
        /// <param name="a_Text">The text.</param>
        /// <seealso cref="GetText" />
        public void SetText(byte[] a_Text)
        {
            m_Text = a_Text;
        }
    }
}
