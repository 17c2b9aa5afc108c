/*
 * An abstract base exception that keeps a module error code and error text alongside the standard
 * Exception message.
 */
using System;

namespace de.alvavex.comod
{
    /// <summary>
    /// general interface to all comod exceptions
    /// </summary>
    public abstract class ComodException : Exception
    {
        #region data members
        string errorText;
        int errorCode;
        #endregion
        #region c'tor/d'tor
        /// <summary>
        /// The message is the text followed by the code in parentheses: code 5 with text "Bad"
        /// gives "Bad (5)". Setting ErrorText or ErrorCode later does not update Message.
        /// </summary>
        public ComodException(int errorCode, string errorText) : base(errorText + " (" + errorCode +  ")")
        {
            this.errorCode = errorCode;
            this.errorText = errorText;
        }

        public ComodException(string errorText)
        {
            // A code of -1 marks an error that has no module code. errorText is not passed to the
            // base, so Message keeps the framework's default text.
            this.errorCode = -1;
            this.errorText = errorText;
        }
        #endregion
        #region properties
        /// <summary>
        /// Error text
        /// </summary>
        public string ErrorText
        {
            get { return errorText; }
            set { errorText = value; }
        }
        /// <summary>
        /// Comod error id
        /// </summary>
        public int ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }
        #endregion
    }
}
