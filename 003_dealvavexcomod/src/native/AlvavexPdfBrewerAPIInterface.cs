/*
 * Binds a native job-based API module to managed delegates and helps the loader find the module's
 * dependent libraries. Initialize first runs the shared setup from initializeCommonMethods, then
 * binds the single static entry point, and binds the job-only entry points only when the job
 * interface is reported as available. Before loading, SetAdditionalDllDirectory can add an install
 * directory read from the registry to the library search path. ResetAdditionalDllDirectories
 * undoes that change.
 */
using System;
using System.Runtime.InteropServices;
using de.alvavex.comod.common;
using Microsoft.Win32;

namespace de.alvavex.comod.native
{
    internal class AlvavexPdfBrewerAPIInterface : ComodBaseInterface
    {
        #region managed specific stuff

        public static AlvavexPdfBrewerAPIInterface Interface
        {
            get
            {
                // Each access creates a new instance and nothing is cached, so every caller gets
                // its own module binding and its own delegate fields.
                return new AlvavexPdfBrewerAPIInterface();
            }
        }
        #endregion

        #region "local constants"
        private const String _funcName_JobCreate = "AlvavexPdfBrJobCreate";
        private const String _funcName_JobFree = "AlvavexPdfBrJobFree";
        private const String _funcName_JobStart = "AlvavexPdfBrJobStart";
        private const String _funcName_JobPrint = "AlvavexPdfBrJobPrint";
        private const String _funcName_JobWaitFor = "AlvavexPdfBrJobWaitFor";
        private const String _funcName_JobInitDevModeProperty = "AlvavexPdfBrJobInitDevModeProperty";
        private const String _funcName_JobShowDevModeProperty = "AlvavexPdfBrJobShowDevModeProperty";
        private const String _funcName_JobSaveDevModeProperty = "AlvavexPdfBrJobSaveDevModeProperty";
        private const String _funcName_JobSetProperty = "AlvavexPdfBrJobSetPropertyA";
        private const String _funcName_JobGetProperty = "AlvavexPdfBrJobGetPropertyA";
        private const String _funcName_JobGetError = "AlvavexPdfBrJobGetError";
        private const String _funcName_JobGetErrorText = "AlvavexPdfBrJobGetErrorTextA";
        private const String _funcName_APIGetVersion = "AlvavexPdfBrAPIGetVersion";
        private const String _funcName_APIGetVersionText = "AlvavexPdfBrAPIGetVersionTextA";
        private const String _funcName_IsPrintAvailable = "AlvavexPdfBrIsPrintAvailableA";

        /// <summary>
        /// The upgrade-code key's value names are used as product codes, and each one is placed
        /// into the {0} slot of the product path below.
        /// </summary>
        private const String _brewerUpgradeCodeRegistryPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UpgradeCodes\7900E72BBFD798644B322784E5F354F1";
        private const String _brewerProductCodeRegistryPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products\{0}\InstallProperties";
        
        #endregion
        #region "local methods and properites"

        protected override String ModulePathAndName
        {
            get
            {
                // A custom path given by the caller always wins; otherwise the file name depends
                // on the process bitness.
                if (String.IsNullOrEmpty(_customModulePathAndName))
                {
                    // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one; any other size
                    // falls back to the 32-bit name.
                    switch (IntPtr.Size)
                    {
                        case 4:
                            return @"CIBpdfBrAPI.dll";
                        case 8:
                            return @"CIBpdfBrAPI64.dll";
                        default:
                            return @"CIBpdfBrAPI.dll";
                    }
                }
                else
                    return _customModulePathAndName;
            }
        }

        protected override String FunctionNameJobCreate { get { return _funcName_JobCreate; } }
        protected override String FunctionNameJobFree { get { return _funcName_JobFree; } }
        protected override String FunctionNameJobGetProperty { get { return _funcName_JobGetProperty; } }
        protected override String FunctionNameJobSetProperty { get { return _funcName_JobSetProperty; } }
        protected override String FunctionNameJobGetError { get { return _funcName_JobGetError; } }
        protected override String FunctionNameJobGetErrorText { get { return _funcName_JobGetErrorText; } }
        /// <summary>
        /// Only the job-based API is exposed, so reading any of these four non-job names throws
        /// NotSupportedException.
        /// </summary>
        protected override String FunctionNameSetProperty { get { throw new NotSupportedException(); } }
        protected override String FunctionNameGetProperty { get { throw new NotSupportedException(); } }
        protected override String FunctionNameGetLastError { get { throw new NotSupportedException(); } }
        protected override String FunctionNameGetLastErrorText { get { throw new NotSupportedException(); } }
        protected override String FunctionNameGetVersion { get { return _funcName_APIGetVersion; } }
        protected override String FunctionNameGetVersionText { get { return _funcName_APIGetVersionText; } }

        internal delegate IntPtr JobInitDevModeProperty(IntPtr Job, IntPtr InitWith, ref IntPtr InitedFrom);
        internal JobInitDevModeProperty JobInitDevModePropertyMethod;

        internal delegate IntPtr JobSaveDevModeProperty(IntPtr Job, IntPtr SaveAs);
        internal JobSaveDevModeProperty JobSaveDevModePropertyMethod;

        internal delegate IntPtr JobShowDevModeProperty(IntPtr Job, ref IntPtr Result);
        internal JobShowDevModeProperty JobShowDevModePropertyMethod;

        internal delegate IntPtr JobStart(IntPtr Job);
        internal JobStart JobStartMethod;

        internal delegate IntPtr JobWaitFor(IntPtr Job, IntPtr TimeOut);
        internal JobWaitFor JobWaitForMethod;

        internal delegate IntPtr JobPrint(IntPtr Job);
        internal JobPrint JobPrintMethod;

        internal delegate IntPtr IsPrintAvailable(String Filename);
        internal IsPrintAvailable IsPrintAvailableMethod;

        protected override void SetAdditionalDllDirectory()
        {
            // Failing to find the install directory is not fatal: every exception is swallowed,
            // and the search path is then left unchanged.
            try
            {
                String installLocation = GetBrewerInstallDirectory();

                // An empty result means no install location was found, so the search path is left
                // as it is.
                if (!String.IsNullOrEmpty(installLocation))
                    DynamicInvocation.SetDllDirectory(installLocation);
            }
            catch(Exception)
            {
                return;
            }
        }

        protected override void ResetAdditionalDllDirectories()
        {
            DynamicInvocation.ResetDllDirectory();
        }

        public override void Initialize(String ModulePathAndName, out Boolean JobInterfaceAvailable)
        {
            // Order matters here: the common setup supplies JobInterfaceAvailable (and, by its
            // name, the handle read below), and only then can further exports be bound.
            initializeCommonMethods(ModulePathAndName, out JobInterfaceAvailable);
            initStaticMethods();

            if (JobInterfaceAvailable)
            {
                IntPtr functionPointer;

                //JobStart
                functionPointer = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobStart);
                // Marshal.GetDelegateForFunctionPointer throws ArgumentNullException for
                // IntPtr.Zero, so if the lookup returns a zero pointer for a missing export,
                // Initialize fails here instead of leaving a null delegate.
                JobStartMethod = (JobStart)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(JobStart));
                
                //JobPrint
                functionPointer = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobPrint);
                JobPrintMethod = (JobPrint)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(JobPrint));

                //JobWaitFor
                functionPointer = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobWaitFor);
                JobWaitForMethod = (JobWaitFor)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(JobWaitFor));

                //JobInitDevModeProperty
                functionPointer = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobInitDevModeProperty);
                JobInitDevModePropertyMethod = (JobInitDevModeProperty)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(JobInitDevModeProperty));

                //JobShowDevModeProperty
                functionPointer = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobShowDevModeProperty);
                JobShowDevModePropertyMethod = (JobShowDevModeProperty)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(JobShowDevModeProperty));

                //JobSaveDevModeProperty
                functionPointer = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobSaveDevModeProperty);
                JobSaveDevModePropertyMethod = (JobSaveDevModeProperty)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(JobSaveDevModeProperty));
            }
        }

        protected override void initStaticMethods()
        {
            try
            {
                IntPtr functionPointer;

                // With no loaded module the lookup is skipped and IsPrintAvailableMethod stays
                // null, so callers must check it before invoking it.
                if (!IntPtr.Zero.Equals(_moduleHandle))
                {
                    //IsPrintAvailable
                    functionPointer = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_IsPrintAvailable);
                    IsPrintAvailableMethod = (IsPrintAvailable)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(IsPrintAvailable));
                }
            }
            catch(NotSupportedException exception)
            {
                // A NotSupportedException is deferred rather than raised: the stored delegate
                // rethrows the captured exception each time it is called. Other exceptions are not
                // caught here.
                IsPrintAvailableMethod = delegate(String Filename) { throw exception; };
            }  
        }

        private String GetBrewerInstallDirectory()
        {
            RegistryKey regkey;
            String productCode, keyPath;

            try
            {
                regkey = Registry.LocalMachine;
                // OpenSubKey returns null when the key is missing; the next call then throws
                // NullReferenceException, which the catch below turns into an empty result.
                regkey = regkey.OpenSubKey(_brewerUpgradeCodeRegistryPath);
                String[] productCodes = regkey.GetValueNames();

                // The loop returns on its first pass, so only the first product code listed under
                // the upgrade key is used.
                foreach (String value in productCodes)
                {
                    productCode = value;
                    regkey = Registry.LocalMachine;
                    keyPath = String.Format(_brewerProductCodeRegistryPath, productCode);
                    // Under the product code key, the InstallProperties subkey holds the install
                    // location.
                    regkey = regkey.OpenSubKey(keyPath);

                    // A trailing backslash is appended; for example, an InstallLocation of
                    // C:\Tools gives C:\Tools\. If the value is missing, String.Format renders the
                    // null as empty text and the result is just a backslash.
                    return String.Format(@"{0}\", regkey.GetValue("InstallLocation"));
                }
            }
            catch (Exception)
            {
                return String.Empty;
            }

            // This is reached only when the upgrade key exists but has no value names.
            return String.Empty;
        }
#endregion
    }
}
