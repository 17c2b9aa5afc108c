/*
 * Defines a ComodException subtype that catch blocks can single out; it adds no members beyond two
 * constructors.
 */
namespace de.alvavex.comod
{
    public class AlvavexJobException : ComodException
    {
        /// <summary>
        /// Both arguments pass unchanged to ComodException, so code and text are stored however the
        /// base stores them.
        /// </summary>
        public AlvavexJobException(int errorCode, string errorText) 
            : base(errorCode, errorText)
        {
        }

        public AlvavexJobException(string errorText)
            : base(errorText)
        {
        }
    }
}
