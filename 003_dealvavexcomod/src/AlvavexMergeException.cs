/*
 * Subtype of ComodException whose constructors pass their arguments on unchanged.
 */
namespace de.alvavex.comod
{
    public class AlvavexMergeException : ComodException
    {
        /// <summary>
        /// Passes both the error code and its text to the base.
        /// </summary>
        public AlvavexMergeException(int errorCode, string errorText)
            : base(errorCode, errorText)
        { }
        public AlvavexMergeException(string errorText)
            : base(errorText)
        { }
    }
}
