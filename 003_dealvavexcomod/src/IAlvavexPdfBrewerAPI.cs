/*
 * String constants that name the properties of a job object. Each value is the identifier with its
 * Property_ prefix removed, so Property_JobStatus holds "JobStatus".
 */
namespace de.alvavex.comod
{
    /// <summary>
    /// Defines property names for the pdf brewer API job object
    /// </summary>
    public static class IAlvavexPdfBrewerAPI
    {
        #region Property-Identifiers

        /// <summary>
        /// Because these are const, their values are compiled into every assembly that reads them.
        /// Changing one takes effect only after those assemblies are rebuilt.
        /// </summary>
        public const string Property_LicenseCompany = "LicenseCompany";
        public const string Property_LicenseKey = "LicenseKey";
        public const string Property_ApplicationFilename = "ApplicationFilename";
        public const string Property_DestinationDirectoryOrFilename = "DestinationDirectoryOrFilename";
        public const string Property_SaveAction = "SaveAction";
        public const string Property_FileExistsAction = "FileExistsAction";
        public const string Property_StartAction = "StartAction";
        public const string Property_InputFilename = "InputFilename";
        public const string Property_JobStatus = "JobStatus";
        public const string Property_PrinterName = "PrinterName";

        #endregion
    }
}
