/*
 * Subtype of ComodException that adds no state or behaviour of its own.
 */
namespace de.alvavex.comod
{
    public class AlvavexViewException : ComodException
    {
        public AlvavexViewException(int errorCode, string errorText)
            : base(errorCode, errorText)
        { }
        /// <summary>
        /// Text-only constructor, so the base receives no error code.
        /// </summary>
        public AlvavexViewException(string errorText)
            : base(errorText)
        { }
    }
}
