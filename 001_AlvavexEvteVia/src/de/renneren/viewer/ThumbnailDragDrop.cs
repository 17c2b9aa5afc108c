using System;
using System.Diagnostics;

namespace de.renneren.viewer
{
    [Serializable]
    public class ThumbnailDragDrop
    {
        /// <summary>
        /// the id of the process that created this object
        /// </summary>
        private int m_ProcessId = Process.GetCurrentProcess().Id;
        /// <summary>
        /// the full qualified file name of the document
        /// </summary>
        private string m_FileName;
        /// <summary>
        /// the number of the page, beginning with1
        /// </summary>
        private int m_PageNo;

        /// <summary>
        /// checks whether the object has received from this process or from another
        /// </summary>
        public Boolean IsExternalRequest
        {
            // True when the object was made in a different process, for example when it is dropped
            // from another viewer instance.
            get { return m_ProcessId != Process.GetCurrentProcess().Id; }
        }

        /// <summary>
        /// the full qualified file name of the document
        /// </summary>
        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        /// <summary>
        /// the number of the page, beginning with1
        /// </summary>
        public int PageNum
        {
            get { return m_PageNo; }
            set { m_PageNo = value; }
        }

        public ThumbnailDragDrop()
        {
        }
    }
}
