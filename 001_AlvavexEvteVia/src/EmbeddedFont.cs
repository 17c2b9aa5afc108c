/*
 * Pairs a resource name with a list of file names as plain read/write properties. Both start
 * non-null, as an empty string and an empty list.
 */
using System.Collections.Generic;

namespace Alvavex.EvteVia
{
    public class EmbeddedFont
    {
        private string m_resourceName = "";
        private List<string> m_fileList = new List<string>();

        public EmbeddedFont()
        {

        }

        public string ResourceName
        {
            get { return m_resourceName; }
            set { m_resourceName = value; }
        }

        public List<string> FileList
        {
            get { return m_fileList; }
            // The setter stores whatever list it is given, so callers share that list instance.
            set { m_fileList = value; }
        }
    }
}
