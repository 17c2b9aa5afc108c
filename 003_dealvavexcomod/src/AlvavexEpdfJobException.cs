/*
 * Subtype of ComodException that handlers can catch apart from other error kinds.
 */
namespace de.alvavex.comod
{
    public class AlvavexEpdfJobException : ComodException
    {
        public AlvavexEpdfJobException(int errorCode, string errorText)
            : base(errorCode, errorText)
        { }
        /// <summary>
        /// Text-only form, so no error code is passed to the base constructor.
        /// </summary>
        public AlvavexEpdfJobException(string errorText)
            : base(errorText)
        { }
    }
}
