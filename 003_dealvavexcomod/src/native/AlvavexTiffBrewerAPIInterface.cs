/*
 * Binds a native TIFF library's job exports to managed delegates for starting, printing and
 * waiting on jobs and for initializing, showing and saving device-mode settings. The module is
 * used through its job interface only. Job lifecycle, property, error and version names go to
 * ComodBaseInterface, while the module-wide property and last-error names throw
 * NotSupportedException. Initialize does the common setup and binds the six job calls only when
 * the job interface is available. initStaticMethods separately binds IsPrintAvailable, which takes
 * a file name and needs no job.
 */
namespace de.alvavex.comod.native
{
    using System;
    using System.Runtime.InteropServices;


    class AlvavexTiffBrewerAPIInterface: ComodBaseInterface 
    {
        /// <summary>
        /// Exports are looked up by these exact strings; of them, only the version calls and
        /// IsPrintAvailable do not work on a job.
        /// </summary>
        private const string _funcName_JobCreate = "AlvavexTiffBrJobCreate";
        private const string _funcName_JobFree = "AlvavexTiffBrJobFree";
        private const string _funcName_JobStart = "AlvavexTiffBrJobStart";
        private const string _funcName_JobPrint = "AlvavexTiffBrJobPrint";
        private const string _funcName_JobWaitFor = "AlvavexTiffBrJobWaitFor";
        private const string _funcName_JobInitDevModeProperty = "AlvavexTiffBrJobInitDevModeProperty";
        private const string _funcName_JobShowDevModeProperty = "AlvavexTiffBrJobShowDevModeProperty";
        private const string _funcName_JobSaveDevModeProperty = "AlvavexTiffBrJobSaveDevModeProperty";
        private const string _funcName_JobSetProperty = "AlvavexTiffBrJobSetPropertyA";
        private const string _funcName_JobGetProperty = "AlvavexTiffBrJobGetPropertyA";
        private const string _funcName_JobGetError = "AlvavexTiffBrJobGetError";
        private const string _funcName_JobGetErrorText = "AlvavexTiffBrJobGetErrorTextA";

        private const string _funcName_APIGetVersion = "AlvavexTiffBrAPIGetVersion";
        private const string _funcName_APIGetVersionText = "AlvavexTiffBrAPIGetVersionTextA";

        private const string _funcName_IsPrintAvailable = "AlvavexTiffBrIsPrintAvailableA";

        /// <summary>
        /// Each job call takes the Job handle created through the base class's job-create export
        /// and returns a pointer-sized IntPtr result.
        /// </summary>
        internal delegate IntPtr JobStart(IntPtr Job);
        internal JobStart JobStartMethod;
        internal delegate IntPtr JobPrint(IntPtr Job);
        internal JobPrint JobPrintMethod;
        /// <summary>
        /// TimeOut goes to native code as a pointer-sized integer, and its unit is defined by the
        /// library.
        /// </summary>
        internal delegate IntPtr JobWaitFor(IntPtr Job, IntPtr TimeOut);
        internal JobWaitFor JobWaitForMethod;
        /// <summary>
        /// InitedFrom is passed by reference so native code can write a value back into the
        /// caller's variable, and the same holds for Result in JobShowDevModeProperty.
        /// </summary>
        internal delegate IntPtr JobInitDevModeProperty(IntPtr Job, IntPtr InitWith, ref IntPtr InitedFrom);
        internal JobInitDevModeProperty JobInitDevModePropertyMethod;
        internal delegate IntPtr JobShowDevModeProperty(IntPtr Job, ref IntPtr Result);
        internal JobShowDevModeProperty JobShowDevModePropertyMethod;
        internal delegate IntPtr JobSaveDevModeProperty(IntPtr Job, IntPtr SaveAs);
        internal JobSaveDevModeProperty JobSaveDevModePropertyMethod;
        /// <summary>
        /// This is the only call here without a Job handle, and the file name is marshalled to a
        /// native string under default delegate marshalling.
        /// </summary>
        internal delegate IntPtr IsPrintAvailable(string Filename);
        internal IsPrintAvailable IsPrintAvailableMethod;

        /// <summary>
        /// Each read returns a new, unbound instance, so Initialize must be called on the object
        /// obtained before any delegate is used.
        /// </summary>
        public static AlvavexTiffBrewerAPIInterface Interface
        {
            get { return new AlvavexTiffBrewerAPIInterface();}
        }


        /// <summary>
        /// A non-empty custom path wins; otherwise an 8-byte IntPtr selects the 64-bit file name,
        /// and 4 bytes or any other size selects the 32-bit one.
        /// </summary>
        protected override string ModulePathAndName
        {
            get
            {
                if (string.IsNullOrEmpty(_customModulePathAndName))
                {
                    if (IntPtr.Size == 4)
                        return "CIBtifBrAPI.dll";
                    else if (IntPtr.Size == 8)
                        return "CIBtifBrAPI64.dll";
                    else 
                        return "CIBtifBrAPI.dll";
                }
                return _customModulePathAndName; 
            }
        }

        protected override string FunctionNameJobCreate { get { return _funcName_JobCreate; } }

        protected override string FunctionNameJobFree { get { return _funcName_JobFree; } }

        protected override string FunctionNameJobGetProperty { get { return _funcName_JobGetProperty; } }

        protected override string FunctionNameJobSetProperty { get { return _funcName_JobSetProperty; } }

        protected override string FunctionNameJobGetError { get { return _funcName_JobGetError; } }

        protected override string FunctionNameJobGetErrorText { get { return _funcName_JobGetErrorText; } }

        /// <summary>
        /// Asking for the module-wide property or last-error export names throws
        /// NotSupportedException, so any base-class path that reads them fails at that point.
        /// </summary>
        protected override string FunctionNameSetProperty { get { throw new NotSupportedException(); } }

        protected override string FunctionNameGetProperty { get { throw new NotSupportedException(); } }

        protected override string FunctionNameGetLastError { get { throw new NotSupportedException(); } }

        protected override string FunctionNameGetLastErrorText { get { throw new NotSupportedException(); } }

        /// <summary>
        /// The version names come from the API-level exports, so the version can be read without
        /// creating a job.
        /// </summary>
        protected override string FunctionNameGetVersion { get { return _funcName_APIGetVersion; } }

        protected override string FunctionNameGetVersionText { get { return _funcName_APIGetVersionText; } }


        public override void Initialize(string ModulePathAndName, out bool JobInterfaceAvailable)
        {
            // This runs first because it produces JobInterfaceAvailable and the module handle the
            // lookups use; if the flag is false, all six job delegates stay null.
            initializeCommonMethods(ModulePathAndName, out JobInterfaceAvailable);
            
            if (JobInterfaceAvailable)
            {
                IntPtr MethodPtr = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobStart);
                JobStartMethod = (JobStart)Marshal.GetDelegateForFunctionPointer(MethodPtr, typeof(JobStart));

                MethodPtr = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobPrint);
                JobPrintMethod = (JobPrint)Marshal.GetDelegateForFunctionPointer(MethodPtr, typeof(JobPrint));

                MethodPtr = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobWaitFor);
                JobWaitForMethod = (JobWaitFor)Marshal.GetDelegateForFunctionPointer(MethodPtr, typeof(JobWaitFor));

                MethodPtr = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobInitDevModeProperty);
                JobInitDevModePropertyMethod = (JobInitDevModeProperty)Marshal.GetDelegateForFunctionPointer(MethodPtr, typeof(JobInitDevModeProperty));

                MethodPtr = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobShowDevModeProperty);
                JobShowDevModePropertyMethod = (JobShowDevModeProperty)Marshal.GetDelegateForFunctionPointer(MethodPtr, typeof(JobShowDevModeProperty));

                MethodPtr = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobSaveDevModeProperty);
                JobSaveDevModePropertyMethod = (JobSaveDevModeProperty)Marshal.GetDelegateForFunctionPointer(MethodPtr, typeof(JobSaveDevModeProperty));
            }  
        }

        protected override void initStaticMethods()
        {
            // IsPrintAvailable is bound only when a non-zero module handle exists, otherwise the
            // field stays null. A NotSupportedException raised while binding is not passed on; the
            // field instead gets a delegate that throws that same exception on every call, so the
            // failure shows up at call time.
            try
            {
                IntPtr nullPtr = IntPtr.Zero;
                IntPtr methodPtr;
                if (!nullPtr.Equals(_moduleHandle))
                {
                    methodPtr = common.DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_IsPrintAvailable);
                    IsPrintAvailableMethod = (IsPrintAvailable)Marshal.GetDelegateForFunctionPointer(methodPtr, typeof(IsPrintAvailable));
                }
            }
            catch (NotSupportedException ex)
            { IsPrintAvailableMethod = (Filename) => { throw ex; }; }
        }
    }
}
