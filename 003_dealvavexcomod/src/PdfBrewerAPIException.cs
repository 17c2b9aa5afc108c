/*
 * Exception derived from ComodException; each constructor forwards its arguments, with or without
 * an error code, unchanged to the base constructor.
 */
namespace de.alvavex.comod
{
    public class PdfBrewerAPIException : ComodException
    {
        public PdfBrewerAPIException(int errorCode, string errorText) : base(errorCode, errorText) { }
        public PdfBrewerAPIException(string errorText) : base(errorText) { }
    }
}
