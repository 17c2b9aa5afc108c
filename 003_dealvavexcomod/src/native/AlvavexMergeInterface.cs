using de.alvavex.comod.common;
using System;
using System.Runtime.InteropServices;

namespace de.alvavex.comod.native
{
    /// <summary>
    /// Class for the core interface to the CIBmerge module.
    /// </summary>
    internal class AlvavexMergeInterface : ComodBaseInterface
    {
        #region Constants
        /// <summary>
        /// The merge entry point has a lowercase export name, unlike the other exports.
        /// </summary>
        private const string _funcName_Merge = "cibmerge";
        private const string _funcName_MergeVB = "AlvavexMergeVB";
        private const string _funcName_MergePFile = "AlvavexMergePFile";
        private const string _funcName_GetVersion = "GetMergeVersion";
        private const string _funcName_GetLastError = "AlvavexMergeGetLastError";
        /// <summary>
        /// These two error exports are optional for AlvavexMerge, which checks the delegates for
        /// null before calling them.
        /// </summary>
        private const string _funcName_GetLastErrorText = "AlvavexMergeGetLastErrorText";
        #endregion

        #region Attributes
        internal Merge MergeMethod;
        internal MergeVB MergeVBMethod;
        /// <summary>
        /// MergeVB and MergePFile are bound here but are not called by AlvavexMerge.
        /// </summary>
        internal MergePFile MergePFileMethod;
        #endregion

        #region Constructors
        /// <summary>
        /// Get instance of AlvavexMergeInterface.
        /// </summary>
        ///
        /// <returns>New AlvavexMergeInterface instance.</returns>
        public static AlvavexMergeInterface Interface
        {
            get
            {
                return new AlvavexMergeInterface();
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// This method returns the native module DLL path and name.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to get the module path and name of the CIBmerge module.
        /// <code>
        /// string modulePathAndName = this.ModulePathAndName;
        /// </code>
        /// </example>
        ///
        /// <returns>Module path and name</returns>
        protected override string ModulePathAndName
        {
            get
            {
                // A null or empty custom path falls back to the default module name.
                if (String.IsNullOrEmpty(this._customModulePathAndName))
                {
                    // A 64-bit process (Size 8) loads the 64-bit module; other sizes the 32-bit one.
                    switch (IntPtr.Size)
                    {
                        case 4:
                            {
                                return "cibmrg32.dll";
                            }
                        case 8:
                            {
                                return "cibmrg64.dll";
                            }
                        default:
                            {
                                return "cibmrg32.dll";
                            }
                    }
                }
                return this._customModulePathAndName;
            }
        }

        /// <summary>
        /// Name of the 'AlvavexMergeJobCreate' function as 'string' value.
        /// </summary>
        protected override string FunctionNameJobCreate
        {
            get
            {
                // The merge module has no job or property functions, so asking for those names
                // throws.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Name of the ' AlvavexMergeJobFree'  function as 'string' value.
        /// </summary>
        protected override string FunctionNameJobFree
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Name of the ' AlvavexMergeJobGetProperty'  function as 'string' value.
        /// </summary>
        protected override string FunctionNameJobGetProperty
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Name of the ' AlvavexMergeJobSetProperty'  function as 'string' value.
        /// </summary>
        protected override string FunctionNameJobSetProperty
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Name of the 'AlvavexMergeJobGetError' function as 'string' value.
        /// </summary>
        protected override string FunctionNameJobGetError
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Name of the 'AlvavexMergeJobGetLastErrorText' function as 'string' value.
        /// </summary>
        protected override string FunctionNameJobGetErrorText
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Name of the 'AlvavexMergeSetProperty' function as 'string' value.
        /// </summary>
        protected override string FunctionNameSetProperty
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Name of the 'AlvavexMergeGetProperty' function as 'string' value.
        /// </summary>
        protected override string FunctionNameGetProperty
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Name of the 'AlvavexMergeGetLastError' function as 'string' value.
        /// </summary>
        protected override string FunctionNameGetLastError
        {
            get
            {
                return _funcName_GetLastError;
            }
        }

        /// <summary>
        /// Name of the 'AlvavexMergeGetLastErrorText' function as 'string' value.
        /// </summary>
        protected override string FunctionNameGetLastErrorText
        {
            get
            {
                return _funcName_GetLastErrorText;
            }
        }

        /// <summary>
        /// Name of the 'GetMergeVersion' function as 'string' value.
        /// </summary>
        protected override string FunctionNameGetVersion
        {
            get
            {
                return _funcName_GetVersion;
            }
        }

        /// <summary>
        /// Name of the 'AlvavexMergeGetVersionText' function as 'string' value.
        /// </summary>
        protected override string FunctionNameGetVersionText
        {
            get
            {
                throw new NotSupportedException();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Initialize AlvavexMergeInterface from module.
        /// </summary>
        ///
        /// <param name="ModulePathAndName">Full path to module including short file name.</param>
        public override void Initialize(string ModulePathAndName, out bool JobInterfaceAvailable)
        {
            // connect methods in DLL
            this.initializeCommonMethods(ModulePathAndName, out JobInterfaceAvailable);

            // All three merge exports are bound right away, so a module missing any of them fails
            // during construction.
            IntPtr nativeHandleFunctionPointer = DynamicInvocation.GetProcAddress(this._moduleHandle, _funcName_Merge);
            this.MergeMethod = (Merge)Marshal.GetDelegateForFunctionPointer(nativeHandleFunctionPointer, typeof(Merge));

            nativeHandleFunctionPointer = DynamicInvocation.GetProcAddress(this._moduleHandle, _funcName_MergeVB);
            this.MergeVBMethod = (MergeVB)Marshal.GetDelegateForFunctionPointer(nativeHandleFunctionPointer, typeof(MergeVB));

            nativeHandleFunctionPointer = DynamicInvocation.GetProcAddress(this._moduleHandle, _funcName_MergePFile);
            this.MergePFileMethod = (MergePFile)Marshal.GetDelegateForFunctionPointer(nativeHandleFunctionPointer, typeof(MergePFile));
        }

        /// <summary>
        /// Initialize static methods from AlvavexMergeInterface.
        /// </summary>
        ///
        protected override void initStaticMethods()
        {
            // no static methods
        }
        #endregion

        #region delegate prototypes

        /// <summary>
        /// The number of parameters must match the array length, including the final "-@".
        /// </summary>
        internal delegate IntPtr Merge(IntPtr NumberOfParameters, string[] Parameters);

        internal delegate IntPtr MergeVB(string Parameters);

        internal delegate IntPtr MergePFile(string ParameterFile);

        #endregion
    }
}
