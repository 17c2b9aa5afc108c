/*
 * Defines a separate ComodException subtype, distinct from AlvavexJobException, so catch blocks
 * can tell the two apart.
 */
namespace de.alvavex.comod
{
    public class AlvavexOcrJobException : ComodException
    {
        public AlvavexOcrJobException(int errorCode, string errorText) 
            : base(errorCode, errorText)
        {
        }

        /// <summary>
        /// Text-only form; whatever error code results is left to ComodException's own constructor.
        /// </summary>
        public AlvavexOcrJobException(string errorText)
            : base(errorText)
        {
        }
    }
}
