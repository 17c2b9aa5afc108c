/*
 * Reads an outline record made of a level, an option count and length-prefixed UTF-8 strings,
 * keeping the strings for GetOptions and the level for GetLevel; Render draws nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
    internal sealed class CmoOutline : MetaObject
    {
        internal List<string> m_Text = new List<string>();

        private short m_Level;
        private short m_OptionCount;

        internal override void Render(IMetaFileRenderer a_Renderer)
        {
        }

        internal override METAID GetId()
        {
            return METAID.OUTLINE;
        }

        internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
        {
            // Records are clones of one prototype (MemberwiseClone), so each needs its own list.
            this.m_Text = new List<string>();
            this.m_Level = a_InputStream.ReadShort();
            this.m_OptionCount = a_InputStream.ReadShort();
            int read = 0;
            // Two strings are read for each counted option; a count of zero or less reads none.
            for (int i = 0; i < m_OptionCount * 2; i++)
            {
                int stringLength = a_InputStream.ReadInt();
                // Bytes still available for this string after the 4-byte header, the strings
                // already read and this string's own 4-byte length; e.g. with 30 data bytes and
                // one 10-byte string read, 30 - 4 - 14 - 4 = 8.
                int remaining = a_MaxDataLength - 2 * 2 - read - 4;
                if (stringLength < 0 || stringLength > remaining)
                {
                    throw new InvalidDataException("Outline string length exceeds the record data length.");
                }

                byte[] buffer = new byte[stringLength];
                a_InputStream.Read(buffer, 0, stringLength);
                System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                string text = encoding.GetString(buffer);
                read += 4 + stringLength;
                m_Text.Add(text);
            }
            // The header's two shorts plus every length prefix and string body.
            return 2 * 2 + read;
        }

        internal int GetLevel()
        {
            return this.m_Level;
        }

        internal List<string> GetOptions()
        {
            return this.m_Text;
        }

    }
}
