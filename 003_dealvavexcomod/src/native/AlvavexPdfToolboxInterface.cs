/*
 * Binds a native PDF library's exported functions to managed delegates on top of the shared loader
 * in ComodBaseInterface. Initialize first lets the base class load the module and resolve the
 * common property, error, version and job functions. It then resolves the merge, concat, join,
 * error text and print dialog entry points from the same module handle. The job variants are
 * resolved only when the base reports the job interface as available, so their fields stay null
 * otherwise. Which library file is loaded depends on process bitness unless a custom path was set.
 */
using System;
using System.Text;

namespace de.alvavex.comod.native
{
    internal class AlvavexPdfToolboxInterface : ComodBaseInterface
    {
        /// <summary>
        /// Export names looked up in the loaded module. The base class reads the common ones
        /// through the FunctionName overrides below, while Initialize here uses the rest directly,
        /// so each string must match the native export name exactly.
        /// </summary>
        private const string _funcName_SetProperty = "AlvavexPdfSetProperty";
        private const string _funcName_GetProperty = "AlvavexPdfGetProperty";
        private const string _funcName_GetLastError = "AlvavexPdfGetLastError";
        private const string _funcName_GetLastErrorText = "AlvavexPdfGetLastErrorText";
        private const string _funcName_GetErrorText = "AlvavexPdfGetErrorText";
        private const string _funcName_GetVersion = "AlvavexPdfGetVersion";
        private const string _funcName_GetVersionText = "AlvavexPdfGetVersionText";
        private const string _funcName_Merge = "AlvavexPdfMerge";
        private const string _funcName_Concat = "AlvavexPdfConcat";
        private const string _funcName_Join = "AlvavexPdfJoin";
        private const string _funcName_JobCreate = "AlvavexPdfJobCreate";
        private const string _funcName_JobFree = "AlvavexPdfJobFree";
        private const string _funcName_JobMerge = "AlvavexPdfJobMerge";
        private const string _funcName_JobJoin = "AlvavexPdfJobJoin";
        private const string _funcName_JobGetProperty = "AlvavexPdfJobGetProperty";
        private const string _funcName_JobSetProperty = "AlvavexPdfJobSetProperty";
        private const string _funcName_JobGetError = "AlvavexPdfJobGetError";
        private const string _funcName_JobGetErrorText = "AlvavexPdfJobGetErrorText";
        private const string _funcName_ShowPrintDialog = "AlvavexPdfShowPrintDialog";
        private const string _funcName_JobShowPrintDialog = "AlvavexPdfJobShowPrintDialog";


        /// <summary>
        /// Delegates bound by Initialize. They are null until then and are cleared again by
        /// Dispose, which nulls every non-public instance field whose name ends in Method.
        /// </summary>
        internal GetErrorText GetErrorTextMethod;
        internal Merge MergeMethod;
        internal Concat ConcatMethod;
        internal Join JoinMethod;
        internal JobMerge JobMergeMethod;
        internal JobJoin JobJoinMethod;
        internal ShowPrintDialog ShowPrintDialogMethod;
        internal JobShowPrintDialog JobShowPrintDialogMethod;

        /// <summary>
        /// Each read builds a new, unloaded instance with nothing shared between reads, so the
        /// caller must Initialize it (or use StaticFunctionCall) and dispose of it.
        /// </summary>
        public static AlvavexPdfToolboxInterface Interface
        {
            get
            {
                return new AlvavexPdfToolboxInterface();
            }
        }

        /// <summary>
        /// Chooses the library by pointer size: a 4-byte IntPtr gives the 32-bit file name, 8 bytes
        /// gives the 64-bit one, and any other size falls back to the 32-bit name. A non-empty path
        /// set through CustomModulePathAndName wins over both.
        /// </summary>
        protected override string ModulePathAndName
        {
            get {
                if (string.IsNullOrEmpty(_customModulePathAndName)) {
                    switch (IntPtr.Size) {
                        case 4:
                            return @"cibpdf32.dll"; //short dll name, let windows search the path for the library
                        case 8:
                            return @"cibpdf64.dll"; //short dll name, let windows search the path for the library

                        default:
                            return @"cibpdf32.dll"; //short dll name, let windows search the path for the library

                    }
                }
                else {
                    return _customModulePathAndName;
                }
            }
        }

        /// <summary>
        /// These overrides only supply export names to the base class, which resolves them in
        /// initializeBaseMethods and initializeJobInterface.
        /// </summary>
        protected override string FunctionNameJobCreate
        {
            get { return _funcName_JobCreate; }
        }

        protected override string FunctionNameJobFree
        {
            get { return _funcName_JobFree; }
        }

        protected override string FunctionNameJobGetProperty
        {
            get { return _funcName_JobGetProperty; }
        }

        protected override string FunctionNameJobSetProperty
        {
            get { return _funcName_JobSetProperty; }
        }

        protected override string FunctionNameJobGetError
        {
            get { return _funcName_JobGetError; }
        }

        protected override string FunctionNameJobGetErrorText
        {
            get { return _funcName_JobGetErrorText; }
        }

        protected override string FunctionNameSetProperty
        {
            get { return _funcName_SetProperty; }
        }

        protected override string FunctionNameGetProperty
        {
            get { return _funcName_GetProperty; }
        }

        protected override string FunctionNameGetLastError
        {
            get { return _funcName_GetLastError; }
        }

        protected override string FunctionNameGetLastErrorText
        {
            get { return _funcName_GetLastErrorText; }
        }

        protected override string FunctionNameGetVersion
        {
            get { return _funcName_GetVersion; }
        }

        protected override string FunctionNameGetVersionText
        {
            get { return _funcName_GetVersionText; }
        }

        /// <summary>
        /// The base call must run first: it loads the module into _moduleHandle, which every
        /// GetProcAddress below depends on, and it sets JobInterfaceAvailable. Unlike the optional
        /// base functions, nothing here catches exceptions, so any exception thrown while resolving
        /// these exports reaches the caller.
        /// </summary>
        public override void Initialize(string ModulePathAndName, out bool JobInterfaceAvailable) {
            IntPtr ProcAddress;

            initializeCommonMethods(ModulePathAndName, out JobInterfaceAvailable);

            ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_GetErrorText);
            GetErrorTextMethod = (GetErrorText)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(GetErrorText));

            ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_Merge);
            MergeMethod = (Merge)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(Merge));

            ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_Concat);
            ConcatMethod = (Concat)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(Concat));

            ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_Join);
            JoinMethod = (Join)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(Join));
            
            ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_ShowPrintDialog);
            ShowPrintDialogMethod = (ShowPrintDialog)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(ShowPrintDialog));           
            
            // Binds the job-based variants only when JobCreate and JobFree were bound; otherwise
            // JobMergeMethod, JobJoinMethod and JobShowPrintDialogMethod stay null.
            if (JobInterfaceAvailable)
            {
                ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobMerge);
                JobMergeMethod = (JobMerge)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(JobMerge));

                ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobJoin);
                JobJoinMethod = (JobJoin)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(JobJoin));

                
                ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobShowPrintDialog);
                JobShowPrintDialogMethod = (JobShowPrintDialog)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(JobShowPrintDialog));
            }
        }

        /// <summary>
        /// Resolves nothing, so StaticFunctionCall on a fresh instance finds the named delegate
        /// field null and throws NotInitializedException.
        /// </summary>
        protected override void initStaticMethods()
        {      
        }

        internal delegate System.IntPtr Concat();

        /// <summary>
        /// The caller passes a StringBuilder as the text buffer, together with its length as an
        /// IntPtr, for the native side to fill.
        /// </summary>
        internal delegate System.IntPtr GetErrorText(IntPtr Error, System.Text.StringBuilder TextBuffer, System.IntPtr BufferLength);

        internal delegate System.IntPtr JobJoin(IntPtr pJob);

        internal delegate System.IntPtr JobMerge(IntPtr pJob);

        /// <summary>
        /// ButtonId is passed by reference so the native dialog can write a value back. The job
        /// variant takes a job handle as its first argument; the plain variant takes none.
        /// </summary>
        internal delegate System.IntPtr JobShowPrintDialog(IntPtr pJob, ref System.IntPtr ButtonId);

        internal delegate System.IntPtr Join();

        internal delegate System.IntPtr Merge();

        internal delegate System.IntPtr ShowPrintDialog(ref System.IntPtr ButtonId);
    }
}
