namespace de.alvavex.comod
{
    /// <summary>
    /// Defines property names and property values for the pad object
    /// </summary>
    public static class IAlvavexPad
    {
        #region Property-Identifiers

        /// <summary>
        /// The password of your license
        /// </summary>
        public const string Property_HardwareLicense = "HardwareLicense";
        /// <summary>
        /// The password of your SignAPi-license
        /// </summary>
        public const string Property_SignApiLicense = "SignApiLicense";
        /// <summary>
        /// X509-Signaturecertificate PublicKey DER
        /// </summary>
        public const string Property_Signature_Certificate = "SignatureCertificat";
        /// <summary>
        /// You can detect if your pad wants the signapge or in OPEN-Mode
        /// Default is false (in OPEN-MODE)
        /// </summary>
        public const string Property_Provider = "Provider";
        /// <summary>
        /// Option values for the SignatureAp property are passed as strings, so they must match the
        /// spelling the native module expects.
        /// </summary>
        public const string Option_SignatureApStepOver = "StepOver"; // for use in SignatureAp property
        public const string Option_SignatureApSignOtec = "signotec"; // for use in SignatureAp property
        public const string Option_SignatureApSignpad = "signotec-signpad"; // for use in SignatureAp property
        public const string Option_SignatureApAll = "all"; // for use in SignatureAp property
        public const string Option_SignatureApNone = "none"; // for use in SignatureAp property

        /// <summary>
        /// Force COMODAPP to use Wintab for Biodata rendering using tablet pcs.
        /// </summary>
        public const string Property_UseWinTab = "UseWintab";
        /// <summary>
        /// Does your app has a tempory path
        /// </summary>
        public const string Property_TempPath = "TempPath";
        /// <summary>
        /// How many pads do we have in this moment?
        /// </summary>
        public const string Property_PadCount = "PadCount";
        /// <summary>
        /// Is the sensor touched. This will return only true if the pad has a touch sensor.
        /// </summary>
        public const string Property_SensorTouched = "SensorTouched";
        /// <summary>
        /// If parent HWND is set SIGNOTEC modeless SignPad dialog will be made modal (for that Parent).
        /// </summary>
        public const string Property_ParentHwnd = "ParentHwnd";
        /// <summary>
        /// Display a username in the dialog for an explicit signature.
        /// </summary>
        public const string Property_NameVisible = "NameVisible";
        /// <summary>
        /// Property for decrypting the signed data. Key length is 16 bytes. 
        /// </summary>
        public const string Property_PadKey = "PadKey";
        /// <summary>
        /// Pad port
        /// </summary>
        public const string Property_PadPort = "PadPort";
        /// <summary>
        /// These port option strings are the values accepted for the PadPort property, and their
        /// casing is kept exactly as the module reads it.
        /// </summary>
        public const string Option_PadPortCom1 = "Com1";    // for use in PadPort property
        public const string Option_PadPortCom2 = "Com2";    // for use in PadPort property
        public const string Option_PadPortUsb = "USB";      // for use in PadPort property
        /// <summary>
        /// HSB is only supported by SignoPad-API. Use bitwise operators to configure HSB channel and COM transmission flags.
        /// </summary>
        public const string Property_PadPortHsb = "HSB";
        /// <summary>
        /// The length of biodata representation
        /// </summary>
        public const string Property_BiodataLength = "BiodataLength";
        /// <summary>
        /// List all inserted pads
        /// </summary>
        public const string Property_AvailablePads = "AvailablePads";
        /// <summary>
        /// Use this property to enable Digital Signatures.
        /// </summary>
        public const string Property_UseDigSig = "UseDigSig";
        /// <summary>
        /// The fieldname which will be embedded into the pdf.
        /// </summary>
        public const string Property_DigSigFieldName = "DigSigFieldName";
        /// <summary>
        /// The certificate filename (as path/filename) which contains the private and public part of the key (PFX file).
        /// </summary>
        public const string Property_PrivateCertificateFilename = "PrivateCertificateFilename";
        /// <summary>
        /// The password for the private part.
        /// </summary>
        public const string Property_PrivatePassword = "PrivatePassword";
        /// <summary>
        /// The certificate filename (as path/filename) which contains the public part of the key (CER file).
        /// </summary>
        public const string Property_PublicCertificateFilename = "PublicCertificateFilename";
        /// <summary>
        /// The password for the public part.
        /// </summary>
        public const string Property_PublicPassword = "PublicPassword";
        /// <summary>
        /// All Fieldnames embedded into the pdf which are associated by signed values. Fieldname seperator is %and%
        /// </summary>
        public const string Property_FieldNames = "FieldNames";
        /// <summary>
        /// The rectangle coordinates of your bio sensor, RECT (Left, Top, Right, Bottom)
        /// sensor-values are based on the primary screen resolution
        /// </summary>
        public const string Property_SensorSignRect = "SensorSignRect";
        /// <summary>
        /// Pad device type
        /// </summary>
        public const string Property_PadType = "PadType";

        #endregion
    }
}
