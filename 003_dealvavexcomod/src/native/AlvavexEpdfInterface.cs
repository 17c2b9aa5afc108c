/*
 * Binds a native e-PDF library's exports to managed delegates so callers can test whether a PDF is
 * an e-PDF, read its info, settings and embedded files, check encryption and turn error codes into
 * text. ModulePathAndName chooses the library by process bitness unless a custom path is set. The
 * FunctionName overrides hand ComodBaseInterface the export names for the shared job, property,
 * error and version calls. Initialize must run before any delegate field is used: it does the
 * common setup, binds the eight global calls every time and binds the six job-scoped calls only
 * when the job interface is reported available.
 */
namespace de.alvavex.comod.native
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;


    class AlvavexEpdfInterface : ComodBaseInterface 
    {
        /// <summary>
        /// Exports are looked up by these exact strings, so each one must match the library's
        /// exported symbol name character for character.
        /// </summary>
        private const string _funcName_SetProperty = "AlvavexEpdfSetProperty";
        private const string _funcName_GetProperty = "AlvavexEpdfGetProperty";

        private const string _funcName_IsEpdf = "AlvavexEpdfIsEPdf";
        private const string _funcName_GetEpdfInfo = "AlvavexEpdfGetEPdfInfo";
        private const string _funcName_GetLastError = "AlvavexEpdfGetLastError";
        private const string _funcName_GetLastErrorText = "AlvavexEpdfGetLastErrorText";
        private const string _funcName_GetErrorText = "AlvavexEpdfGetErrorText";

        private const string _funcName_GetVersion = "AlvavexEpdfGetVersion";
        private const string _funcName_GetVersionText = "AlvavexEpdfGetVersionText";

        private const string _funcName_GetEpdfSettings = "AlvavexEpdfGetEPdfSettings";
        private const string _funcName_GetEpdf = "AlvavexEpdfGetEPdf";
        private const string _funcName_GetEmbeddedFile = "AlvavexEpdfGetEmbeddedFile";
        private const string _funcName_IsEncryptedPdf = "AlvavexEpdfIsEncryptedPdf";
        private const string _funcName_IsPasswordValid = "AlvavexEpdfIsPasswordValid";

        /// <summary>
        /// JobCreate, JobFree and the job property and error names reach the base class through the
        /// overrides below, while the remaining job names are bound in Initialize, and only when
        /// the job interface exists.
        /// </summary>
        private const string _funcName_JobCreate = "AlvavexEpdfJobCreate";
        private const string _funcName_JobFree = "AlvavexEpdfJobFree";
        private const string _funcName_JobIsEpdf = "AlvavexEpdfJobIsEPdf";
        private const string _funcName_JobGetEpdfInfo = "AlvavexEpdfJobGetEPdfInfo";
        private const string _funcName_JobGetProperty = "AlvavexEpdfJobGetProperty";
        private const string _funcName_JobSetProperty = "AlvavexEpdfJobSetProperty";
        private const string _funcName_JobGetError = "AlvavexEpdfJobGetError";
        private const string _funcName_JobGetErrorText = "AlvavexEpdfJobGetErrorText";
        private const string _funcName_JobGetEmbeddedFile = "AlvavexEpdfJobGetEmbeddedFile";
        private const string _funcName_JobGetEpdf = "AlvavexEpdfJobGetEPdf";
        private const string _funcName_JobGetEpdfSettings = "AlvavexEpdfJobGetEPdfSettings";
        private const string _funcName_JobIsEncryptedPdf = "AlvavexEpdfJobIsEncryptedPdf";


        /// <summary>
        /// Each delegate type mirrors one native signature, and every result comes back as IntPtr
        /// so it is pointer-sized in both 32-bit and 64-bit processes; the fields stay null until
        /// Initialize binds them.
        /// </summary>
        internal delegate IntPtr IsEpdf();
        internal IsEpdf IsEpdfMethod;

        internal delegate IntPtr GetEpdfInfo();
        internal GetEpdfInfo GetEpdfInfoMethod;

        /// <summary>
        /// Native code writes the message into TextBuffer, so the StringBuilder's capacity has to
        /// be at least BufferLength characters before the call.
        /// </summary>
        internal delegate IntPtr GetErrorText(IntPtr Error, StringBuilder TextBuffer, IntPtr BufferLength);
        internal GetErrorText GetErrorTextMethod;

        internal delegate IntPtr GetEpdfSettings();
        internal GetEpdfSettings GetEpdfSettingsMethod;

        internal delegate IntPtr GetEpdf();
        internal GetEpdf GetEpdfMethod;

        internal delegate IntPtr GetEmbeddedFile(IntPtr Index);
        internal GetEmbeddedFile GetEmbeddedFileMethod;

        internal delegate IntPtr IsEncryptedPdf();
        internal IsEncryptedPdf IsEncryptedPdfMethod;

        internal delegate IntPtr IsPasswordValid();
        internal IsPasswordValid IsPasswordValidMethod;



        /// <summary>
        /// The job-scoped variants take the Job handle as their first argument and otherwise match
        /// the parameterless calls above; they stay null when Initialize finds no job interface, so
        /// callers must check the flag Initialize returned.
        /// </summary>
        internal delegate IntPtr JobIsEpdf(IntPtr Job);
        internal JobIsEpdf JobIsEpdfMethod;

        internal delegate IntPtr JobGetEpdfInfo(IntPtr Job);
        internal JobGetEpdfInfo JobGetEpdfInfoMethod;

        internal delegate IntPtr JobGetEmbeddedFile(IntPtr Job, IntPtr Index);
        internal JobGetEmbeddedFile JobGetEmbeddedFileMethod;

        internal delegate IntPtr JobGetEpdf(IntPtr Job);
        internal JobGetEpdf JobGetEpdfMethod;

        internal delegate IntPtr JobGetEpdfSettings(IntPtr Job);
        internal JobGetEpdfSettings JobGetEpdfSettingsMethod;

        internal delegate IntPtr JobIsEncryptedPdf(IntPtr Job);
        internal JobIsEncryptedPdf JobIsEncryptedPdfMethod;

        /// <summary>
        /// Each read builds a fresh, unbound instance rather than a shared one, so Initialize must
        /// be called on the object obtained, and two reads never share delegates.
        /// </summary>
        public static AlvavexEpdfInterface Interface
        {
            get { return new AlvavexEpdfInterface();}
        }

        /// <summary>
        /// A non-empty custom path always wins; otherwise IntPtr.Size decides, where 4 bytes gives
        /// the 32-bit file name, 8 bytes the 64-bit one and any other size falls back to the 32-bit
        /// name.
        /// </summary>
        protected override string ModulePathAndName
        {
            get
            {
                if (string.IsNullOrEmpty(_customModulePathAndName))
                {
                    // A 64-bit process loads AlvavexEpdf64.dll unless a custom path is set.
                    if (IntPtr.Size == 4)
                        return "AlvavexEpdf32.dll";
                    else if (IntPtr.Size == 8)
                        return "AlvavexEpdf64.dll";
                    else 
                        return "AlvavexEpdf32.dll";
                }
                return _customModulePathAndName; 
            }
        }

        /// <summary>
        /// These names are passed to ComodBaseInterface for the job lifecycle, property, error and
        /// version calls, none of which Initialize below binds itself.
        /// </summary>
        protected override string FunctionNameJobCreate { get { return _funcName_JobCreate; } }

        protected override string FunctionNameJobFree { get { return _funcName_JobFree; } }

        protected override string FunctionNameJobGetProperty { get { return _funcName_JobGetProperty; } }

        protected override string FunctionNameJobSetProperty { get { return _funcName_JobSetProperty; } }

        protected override string FunctionNameJobGetError { get { return _funcName_JobGetError; } }

        protected override string FunctionNameJobGetErrorText { get { return _funcName_JobGetErrorText; } }

        protected override string FunctionNameSetProperty { get { return _funcName_SetProperty; } }

        protected override string FunctionNameGetProperty { get { return _funcName_GetProperty; } }

        protected override string FunctionNameGetLastError { get { return _funcName_GetLastError; } }

        protected override string FunctionNameGetLastErrorText { get { return _funcName_GetLastErrorText; } }

        protected override string FunctionNameGetVersion { get { return _funcName_GetVersion; } }

        protected override string FunctionNameGetVersionText { get { return _funcName_GetVersionText; } }


        public override void Initialize(string ModulePathAndName, out bool JobInterfaceAvailable)
        {
            // This has to come first: it sets JobInterfaceAvailable, which gates the job block
            // below, and every lookup that follows goes through _moduleHandle.
            initializeCommonMethods(ModulePathAndName, out JobInterfaceAvailable);

            // The global calls are bound whatever the job flag says, and x is reused for each
            // looked-up address in turn.
            IntPtr x = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_IsEpdf);
            IsEpdfMethod = (IsEpdf)Marshal.GetDelegateForFunctionPointer(x, typeof(IsEpdf));

            x = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_GetEpdfInfo);
            GetEpdfInfoMethod = (GetEpdfInfo)Marshal.GetDelegateForFunctionPointer(x, typeof(GetEpdfInfo));

            x = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_GetErrorText);
            GetErrorTextMethod = (GetErrorText)Marshal.GetDelegateForFunctionPointer(x, typeof(GetErrorText));

            x = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_GetEpdfSettings);
            GetEpdfSettingsMethod = (GetEpdfSettings)Marshal.GetDelegateForFunctionPointer(x, typeof(GetEpdfSettings));

            x = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_GetEpdf);
            GetEpdfMethod = (GetEpdf)Marshal.GetDelegateForFunctionPointer(x, typeof(GetEpdf));

            x = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_GetEmbeddedFile);
            GetEmbeddedFileMethod = (GetEmbeddedFile)Marshal.GetDelegateForFunctionPointer(x, typeof(GetEmbeddedFile));

            x = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_IsEncryptedPdf);
            IsEncryptedPdfMethod = (IsEncryptedPdf)Marshal.GetDelegateForFunctionPointer(x, typeof(IsEncryptedPdf));

            x = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_IsPasswordValid);
            IsPasswordValidMethod = (IsPasswordValid)Marshal.GetDelegateForFunctionPointer(x, typeof(IsPasswordValid));


            // Without the job interface the six Job delegate fields are left null.
            if (JobInterfaceAvailable)
            {

                x = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobIsEpdf);
                JobIsEpdfMethod = (JobIsEpdf)Marshal.GetDelegateForFunctionPointer(x, typeof(JobIsEpdf));

                x = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobGetEpdfInfo);
                JobGetEpdfInfoMethod = (JobGetEpdfInfo)Marshal.GetDelegateForFunctionPointer(x, typeof(JobGetEpdfInfo));

                x = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobGetEmbeddedFile);
                JobGetEmbeddedFileMethod = (JobGetEmbeddedFile)Marshal.GetDelegateForFunctionPointer(x, typeof(JobGetEmbeddedFile));

                x = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobGetEpdf);
                JobGetEpdfMethod = (JobGetEpdf)Marshal.GetDelegateForFunctionPointer(x, typeof(JobGetEpdf));

                x = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobGetEpdfSettings);
                JobGetEpdfSettingsMethod = (JobGetEpdfSettings)Marshal.GetDelegateForFunctionPointer(x, typeof(JobGetEpdfSettings));

                x = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobIsEncryptedPdf);
                JobIsEncryptedPdfMethod = (JobIsEncryptedPdf)Marshal.GetDelegateForFunctionPointer(x, typeof(JobIsEncryptedPdf));
            }
        }

        /// <summary>
        /// Nothing is bound here, because Initialize already binds every extra export of this
        /// module.
        /// </summary>
        protected override void initStaticMethods()
        {
            
        }
    }
}
