/*
 * Holds one recent-file entry: the full path, used for opening, and a shortened display text that
 * ToString returns, so lists show the short form. LimitedFileName keeps the file name and
 * alternately adds directories from the end and from the root while the result fits. It then drops
 * the last directory added and puts "[...]" in the gap.
 */
using System.IO;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// MRU item class
    /// </summary>
    public class RecentDocumentItem
    {

        /// <summary>
        /// Holds the filename for this MRU item
        /// </summary>
        private string m_FileName = "";
        /// <summary>
        /// Holds the display text for this MRU item
        /// </summary>
        private string m_DisplayText = "";

        private const string Filler = "[...]";

        public RecentDocumentItem(string p_Filename, int p_MaxLen)
        {
            m_FileName = p_Filename;
            m_DisplayText = LimitedFileName(p_Filename, p_MaxLen);
        }

        public static string LimitedFileName(string p_FileName, int p_MaxLen)
        {
            string res = p_FileName;

            // Paths no longer than the limit are returned unchanged.
            if (p_FileName.Length > p_MaxLen)
            {
                string tempStr = Path.GetFileName(p_FileName);
                string tempPath = Path.GetDirectoryName(p_FileName);
                string[] parts = tempPath.Split(Path.DirectorySeparatorChar);
                int i1 = 0;
                int i2 = parts.Length - 1;
                int i = 0;
                string sPath1 = "";
                string sPath2 = tempStr;

                bool b = true;
                // Even steps prepend the next directory from the end to sPath2; odd steps append
                // the next directory from the root to sPath1. i advances only while the total,
                // including Filler, stays under p_MaxLen.
                do
                {
                    if (i % 2 == 0)
                    {
                        sPath2 = parts[i2] + Path.DirectorySeparatorChar + sPath2;
                        i2--;
                    }
                    else
                    {
                        sPath1 = sPath1 + parts[i1] + Path.DirectorySeparatorChar;
                        i1++;
                    }

                    b = (sPath1.Length + sPath2.Length + Filler.Length) < p_MaxLen;
                    if (b) i++;
                } while (b && (i1 < i2));

                // When the limit stops the loop, the parity of i names the side that overflowed.
                // That side loses its last addition: sPath2 drops its first directory, or sPath1
                // is cut back to its previous separator.
                if (i % 2 == 0)
                {
                    int k = sPath2.IndexOf(Path.DirectorySeparatorChar);
                    if (k >= 0) sPath2 = sPath2.Substring(k + 1);
                }
                else
                {
                    int k = sPath1.Substring(0, sPath1.Length - 1).LastIndexOf(Path.DirectorySeparatorChar);
                    sPath1 = sPath1.Substring(0, k + 1);
                }

                res = sPath1 + Filler + sPath2;
            }

            return res;
        }

        /// <summary>
        /// Returns short version of filename
        /// </summary>
        /// <returns>Filename</returns>
        public override string ToString()
        {
            return m_DisplayText;
        }

        /// <summary>
        /// File name to be passed to the file open process
        /// </summary>
        public string Filename
        {
            get
            {
                return m_FileName;
            }
        }
    }
}
