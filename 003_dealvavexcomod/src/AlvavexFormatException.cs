/*
 * Defines a ComodException subtype that catch blocks can single out; it adds no members beyond two
 * constructors.
 */
namespace de.alvavex.comod
{
    public class AlvavexFormatException : ComodException
    {
        public AlvavexFormatException(int errorCode, string errorText) 
            : base(errorCode, errorText)
        {
        }

        /// <summary>
        /// Text-only form; whatever error code results is left to ComodException's own constructor.
        /// </summary>
        public AlvavexFormatException(string errorText)
            : base(errorText)
        {
        }
    }
}
