namespace de.alvavex.comod
{
    /// <summary>
    /// Exceptions kommen im Objektstamm der Datei TiffBrewer vor
    /// </summary>
    public class TiffBrewerAPIException : ComodException
    {
        /// <summary>
        /// Passes the numeric code on to ComodException, so callers can tell TiffBrewer failures
        /// apart by code as well as by type.
        /// </summary>
        public TiffBrewerAPIException(int errorCode, string errorText) : base(errorCode, errorText){ }

        /// <summary>
        /// For failures that have no numeric code; only the text reaches the base class.
        /// </summary>
        public TiffBrewerAPIException(string errorText) : base(errorText){}

    }

    /// <summary>
    /// Exceptions kommen im Objektstamm der Datei AlvavexJob vor
    /// </summary>
    public class AlvavexJobJobException : ComodException
    {
        /// <summary>
        /// Same pattern as TiffBrewerAPIException, so a handler for ComodException catches all
        /// three modules.
        /// </summary>
        public AlvavexJobJobException(int errorCode, string errorText) : base(errorCode, errorText){ }

        public AlvavexJobJobException(string errorText) : base(errorText){}

    }

    /// <summary>
    /// Exceptions kommen im Objektstamm der Datei AlvavexPad vor
    /// </summary>
    public class AlvavexPadException : ComodException
    {
        public AlvavexPadException(int errorCode, string errorText) : base(errorCode, errorText) { }

        public AlvavexPadException(string errorText) : base(errorText) { }

    }
    

} // end namespace
