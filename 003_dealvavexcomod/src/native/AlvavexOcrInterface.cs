/*
 * Loads the native library for the job module and exposes its exports as delegates. The overrides
 * name the library and the export for each operation. Initialize runs the common binding first.
 * Then, only when the job interface is present, it resolves the start, cancel and reset exports.
 * Property and last-error names without a job handle throw NotSupportedException, so this module
 * works only through job handles.
 */
using System;
using System.Runtime.InteropServices;
using de.alvavex.comod.common;

namespace de.alvavex.comod.native
{
    internal class AlvavexOcrInterface : ComodBaseInterface
    {
        #region function name definitions
        /// <summary>
        /// Each string is the exact export name that is looked up in the loaded library.
        /// </summary>
        private const string _funcName_JobCreate = "AlvavexOcrJobCreate";
        private const string _funcName_JobFree = "AlvavexOcrJobFree";
        private const string _funcName_JobSetProperty = "AlvavexOcrJobSetProperty";
        private const string _funcName_JobGetProperty = "AlvavexOcrJobGetProperty";
        private const string _funcName_JobGetError = "AlvavexOcrJobGetError";
        private const string _funcName_JobGetErrorText = "AlvavexOcrJobGetErrorText";

        private const string _funcName_GetVersionText = "AlvavexOcrGetVersionText";
        private const string _funcName_JobStart = "AlvavexOcrJobStart";
        private const string _funcName_JobCancel = "AlvavexOcrJobCancel";
        private const string _funcName_JobReset = "AlvavexOcrJobReset";

        private const string _funcName_GetVersion = "AlvavexOcrGetVersion";
        #endregion

        #region function definitions

        /// <summary>
        /// These stay null until Initialize binds them, and remain null when the job interface is
        /// unavailable.
        /// </summary>
        internal JobStart JobStartMethod;
        internal JobCancel JobCancelMethod;
        internal JobReset JobResetMethod;
        #endregion

        #region custom properties

        /// <summary>
        /// Returns a fresh instance on every get, so nothing is cached or shared between callers.
        /// </summary>
        public static AlvavexOcrInterface Interface
        {
            get
            {
                return new AlvavexOcrInterface();
            }
        }
        protected override string ModulePathAndName
        {
            get
            {
                // A non-empty custom path wins over the built-in library names, and both null and
                // empty fall back to the defaults.
                if (string.IsNullOrEmpty(_customModulePathAndName))
                {
                    // A 64-bit process (Size 8) loads the 64-bit library; other sizes the 32-bit one.
                    switch (IntPtr.Size)
                    {
                        case 4:
                            return "cibocr32.dll";
                        case 8:
                            return "cibocr64.dll";
                        default:
                            return "cibocr32.dll";
                    }
                }
                return _customModulePathAndName;
            }
        }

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
            // Any access throws NotSupportedException. AlvavexOcr serves its handle-less property
            // and error calls through the job exports instead.
            get { throw new NotSupportedException(); }
        }

        protected override string FunctionNameGetProperty
        {
            get { throw new NotSupportedException(); }
        }

        protected override string FunctionNameGetLastError
        {
            get { throw new NotSupportedException(); }
        }

        protected override string FunctionNameGetLastErrorText
        {
            get { throw new NotSupportedException(); }
        }

        protected override string FunctionNameGetVersion
        {
            get { return _funcName_GetVersion; }
        }

        protected override string FunctionNameGetVersionText
        {
            get { return _funcName_GetVersionText; }
        }
        #endregion

        #region initialize member functions

        public override void Initialize(string ModulePathAndName, out bool JobInterfaceAvailable)
        {
            // This must run first because it assigns JobInterfaceAvailable, which gates the extra
            // bindings below.
            initializeCommonMethods(ModulePathAndName, out JobInterfaceAvailable);
            if (JobInterfaceAvailable)
            {
                // Each export is resolved by name and wrapped as a typed delegate.
                // GetDelegateForFunctionPointer throws if the resolved address is zero.
                IntPtr procPtr = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobStart);
                JobStartMethod = (JobStart)Marshal.GetDelegateForFunctionPointer(procPtr, typeof(JobStart));

                procPtr = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobCancel);
                JobCancelMethod = (JobCancel)Marshal.GetDelegateForFunctionPointer(procPtr, typeof(JobCancel));

                procPtr = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobReset);
                JobResetMethod = (JobReset)Marshal.GetDelegateForFunctionPointer(procPtr, typeof(JobReset));
                
            }
        }

        /// <summary>
        /// There is nothing to bind beyond the common and job exports, so this override is empty.
        /// </summary>
        protected override void initStaticMethods()
        {
        }
        #endregion

        #region method bindings

        #region job interface methods

        /// <summary>
        /// Each delegate takes the job handle and returns a pointer-sized result that AlvavexOcr
        /// passes to CheckReturnCode. There is no UnmanagedFunctionPointer attribute, so the
        /// platform's default calling convention applies.
        /// </summary>
        internal delegate IntPtr JobCancel(IntPtr Job);
        internal delegate IntPtr JobReset(IntPtr Job);
        internal delegate IntPtr JobStart(IntPtr Job);
        #endregion
        #endregion
    }
}
