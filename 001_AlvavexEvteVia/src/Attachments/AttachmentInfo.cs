/*
 * Holds metadata for one attachment: its name, compressed and uncompressed sizes, and creation and
 * modification dates, which stay at 1 January 1970 until set from a count of seconds.
 */
using System;

namespace Alvavex.EvteVia.Attachments
{
    public class AttachmentInfo
    {
        internal System.DateTime _modificationDate = new System.DateTime(1970, 1, 1);
        internal string Name;

        internal int _compressedSize;
        internal int UncompressedSize;
        internal System.DateTime _creationDate = new System.DateTime(1970, 1, 1);
        
        public AttachmentInfo()
        {
        }

        /// <summary>
        /// Counts seconds from 1970-01-01 UTC and converts the result to local time; for example
        /// 86400 gives 2 January 1970 00:00 UTC, shown in the machine's zone, and negative counts
        /// give earlier dates.
        /// </summary>
        internal void SetModificationDate (Int32 seconds)
        {
            _modificationDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            _modificationDate = _modificationDate.AddSeconds (seconds);
            _modificationDate = _modificationDate.ToLocalTime ();
        }

       internal void SetCreationDate (Int32 seconds)
        {
            _creationDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            _creationDate = _creationDate.AddSeconds (seconds);
            _creationDate = _creationDate.ToLocalTime ();
        }

        internal int CompressedSize
        {
            get { return _compressedSize; }
            set { _compressedSize = value; }
        }

        internal System.DateTime ModificationDate
        {
            get { return _modificationDate; }
        }

        /// <summary>
        /// Always the empty string, whatever the attachment.
        /// </summary>
        internal string Description
        {
            get { return ""; }
        }

        internal System.DateTime CreationDate
        {
            get { return _creationDate; }
        }
    }
}
