/*
 * Holds document metadata: six strings that start empty, plus creation and modification dates that
 * start at DateTime.FromFileTime(0), which stands for unset. The string forms of the dates format
 * them for display, hiding the unset value, and parse compact digit text back into the fields.
 * Clear returns every field to its initial value.
 */
using System;
using System.Xml.Serialization;

namespace Alvavex.EvteVia
{
    public class DocumentPropertiesData
    {
        private string _author = "";
        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }

        private string _title = "";
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        private string _creator = "";
        public string Creator
        {
            get { return _creator; }
            set { _creator = value; }
        }

        private string _producer = "";
        public string Producer
        {
            get { return _producer; }
            set { _producer = value; }
        }

        private string _keywords = "";
        public string Keywords
        {
            get { return _keywords; }
            set { _keywords = value; }
        }

        private string _subject = "";
        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        /// <summary>
        /// Both date fields use FromFileTime(0) as their initial and cleared value, which the
        /// AsString getters test for.
        /// </summary>
        private DateTime _modificationDate = DateTime.FromFileTime(0);
        public DateTime ModificationDate
        {
            get { return _modificationDate; }
            set { _modificationDate = value; }
        }
        public string ModificationDateAsString
        {
            // Formats with day and month without leading zeros, a four-digit year and 24-hour
            // time; an unset date gives an empty string.
            get
            {
                // FromFileTime(0) is 1 January 1601 UTC, so that value or year 1601 means the date
                // was never set and is shown as empty.
                if (_modificationDate.Year != 1601 && _modificationDate != DateTime.FromFileTime(0))
                    return String.Format("{0:d/M/yyyy HH:mm:ss}", _modificationDate);
                else
                    return "";
            }
            set
            {
                try
                {
                    string s = value;
                    // A value of 16 or more characters skips its first two characters and keeps
                    // the next 14, so for example a 22-character value uses characters 2 to 15 and
                    // ignores the rest. A shorter value is parsed whole, so it must be exactly 14
                    // digits.
                    if (s.Length >= 2 + 14)
                    {
                        s = s.Substring(2, 14);
                    }
                    // A null value throws at s.Length and a non-matching one throws
                    // FormatException. Both are swallowed, leaving the previous date unchanged.
                    _modificationDate = DateTime.ParseExact(s, "yyyyMMddHHmmss", null);
                }
                catch (Exception)
                {
                }
            }
        }

        private DateTime _creationDate = DateTime.FromFileTime(0);
        public DateTime CreationDate
        {
            get { return _creationDate; }
            set { _creationDate = value; }
        }
        public string CreationDateAsString
        {
            get 
            {
                if (_creationDate.Year != 1601 && _creationDate != DateTime.FromFileTime(0))
                    return String.Format("{0:d/M/yyyy HH:mm:ss}", _creationDate);
                else
                    return "";
            }
            set
            {
                try
                {
                    string s = value;
                    // Uses the same prefix-skipping and swallowed-failure rules as
                    // ModificationDateAsString.
                    if (s.Length >= 2 + 14)
                    {
                        s = s.Substring(2, 14);
                    }
                    _creationDate = DateTime.ParseExact(s, "yyyyMMddHHmmss", null);
                }
                catch (Exception)
                {
                }
            }
        }

        public DocumentPropertiesData()
        { }
        
        /// <summary>
        /// Restores the initializer values, so both AsString getters return empty again afterwards.
        /// </summary>
        public void Clear()
        {
            _author = "";
            _title = "";
            _creator = "";
            _producer = "";
            _keywords = "";
            _subject = "";
            _modificationDate = DateTime.FromFileTime(0);
            _creationDate = DateTime.FromFileTime(0);
        }
    }
}
