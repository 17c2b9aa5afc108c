/*
 * Exception derived from ComodException whose two constructors pass an error code and text, or the
 * text alone, straight to the base.
 */
namespace de.alvavex.comod
{
    public class AlvavexPdfToolboxException : ComodException
    {
        public AlvavexPdfToolboxException(int errorCode, string errorText) : base(errorCode, errorText) { }
        public AlvavexPdfToolboxException(string errorText) : base(errorText) { }
    }
}
