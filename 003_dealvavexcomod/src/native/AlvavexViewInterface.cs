using de.alvavex.comod.common;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace de.alvavex.comod.native
{
    /// <summary>
    /// Class for the core interface to the CIBview module.
    /// </summary>
    internal class AlvavexViewInterface : ComodBaseInterface
    {
        #region Constants
        private const string _funcName_SetProperty = "AlvavexVwSetProperty";
        private const string _funcName_GetProperty = "AlvavexVwGetProperty";
        private const string _funcName_GetLastError = "AlvavexVwGetLastError";
        private const string _funcName_GetLastErrorText = "AlvavexVwGetLastErrorText";
        private const string _funcName_GetErrorText = "AlvavexVwGetErrorText";
        private const string _funcName_GetVersion = "AlvavexVwGetVersion";
        private const string _funcName_View = "AlvavexVwView";
        private const string _funcName_PosWindow = "AlvavexVwPosWindow";
        private const string _funcName_Close = "AlvavexVwClose";
        private const string _funcName_Print = "AlvavexVwPrint";
        #endregion

        #region Attributes
        /// <summary>
        /// These delegates are filled in Initialize; the common functions come from the base
        /// interface.
        /// </summary>
        internal GetErrorText GetErrorTextMethod;
        internal View ViewMethod;
        internal PosWindow PosWindowMethod;
        internal Close CloseMethod;
        internal Print PrintMethod;
        #endregion

        #region Constructors
        /// <summary>
        /// Get instance of AlvavexViewInterface.
        /// </summary>
        ///
        /// <returns>New AlvavexViewInterface instance.</returns>
        public static AlvavexViewInterface Interface
        {
            get
            {
                // Each access creates a new instance, so every wrapper object loads its own
                // interface state.
                return new AlvavexViewInterface();
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// This method returns the native module DLL path and name.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to get the module path and name of the CIBview module.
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
                                return "cibvw32.dll";
                            }
                        case 8:
                            {
                                return "cibvw64.dll";
                            }
                        default:
                            {
                                return "cibvw32.dll";
                            }
                    }
                }
                return this._customModulePathAndName;
            }
        }

        /// <summary>
        /// Name of the 'AlvavexVwJobCreate' function as 'string' value.
        /// </summary>
        protected override string FunctionNameJobCreate
        {
            get
            {
                // The view module has no job functions; these names throw if the base class asks
                // for them.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Name of the ' AlvavexVwJobFree'  function as 'string' value.
        /// </summary>
        protected override string FunctionNameJobFree
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Name of the ' AlvavexVwJobGetProperty'  function as 'string' value.
        /// </summary>
        protected override string FunctionNameJobGetProperty
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Name of the ' AlvavexVwJobSetProperty'  function as 'string' value.
        /// </summary>
		protected override string FunctionNameJobSetProperty
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Name of the 'AlvavexVwJobGetError' function as 'string' value.
        /// </summary>
        protected override string FunctionNameJobGetError
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Name of the 'AlvavexVwJobGetLastErrorText' function as 'string' value.
        /// </summary>
        protected override string FunctionNameJobGetErrorText
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Name of the 'AlvavexVwSetProperty' function as 'string' value.
        /// </summary>
        protected override string FunctionNameSetProperty
        {
            get
            {
                return _funcName_SetProperty;
            }
        }

        /// <summary>
        /// Name of the 'AlvavexVwGetProperty' function as 'string' value.
        /// </summary>
        protected override string FunctionNameGetProperty
        {
            get
            {
                return _funcName_GetProperty;
            }
        }

        /// <summary>
        /// Name of the 'AlvavexVwGetLastError' function as 'string' value.
        /// </summary>
        protected override string FunctionNameGetLastError
        {
            get
            {
                return _funcName_GetLastError;
            }
        }

        /// <summary>
        /// Name of the 'AlvavexVwGetLastErrorText' function as 'string' value.
        /// </summary>
        protected override string FunctionNameGetLastErrorText
        {
            get
            {
                return _funcName_GetLastErrorText;
            }
        }

        /// <summary>
        /// Name of the 'AlvavexVwGetVersion' function as 'string' value.
        /// </summary>
        protected override string FunctionNameGetVersion
        {
            get
            {
                return _funcName_GetVersion;
            }
        }

        /// <summary>
        /// Name of the 'AlvavexVwGetVersionText' function as 'string' value.
        /// </summary>
        protected override string FunctionNameGetVersionText
        {
            get
            {
                // There is no native version-text function; AlvavexView builds the text from the
                // number instead.
                throw new NotSupportedException();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Initialize AlvavexViewInterface from module.
        /// </summary>
        ///
        /// <param name="ModulePathAndName">Full path to module including short file name.</param>
        public override void Initialize(string ModulePathAndName, out bool JobInterfaceAvailable)
        {
            // The common functions must be bound first because that call sets _moduleHandle, which
            // the lookups below use.
            this.initializeCommonMethods(ModulePathAndName, out JobInterfaceAvailable);

            // Each export is resolved by name; a name missing from the module gives a zero
            // pointer, which GetDelegateForFunctionPointer rejects.
            IntPtr nativeHandleFunctionPointer = DynamicInvocation.GetProcAddress(this._moduleHandle, _funcName_GetErrorText);
            this.GetErrorTextMethod = (GetErrorText)Marshal.GetDelegateForFunctionPointer(nativeHandleFunctionPointer, typeof(GetErrorText));

            nativeHandleFunctionPointer = DynamicInvocation.GetProcAddress(this._moduleHandle, _funcName_View);
            this.ViewMethod = (View)Marshal.GetDelegateForFunctionPointer(nativeHandleFunctionPointer, typeof(View));

            nativeHandleFunctionPointer = DynamicInvocation.GetProcAddress(this._moduleHandle, _funcName_PosWindow);
            this.PosWindowMethod = (PosWindow)Marshal.GetDelegateForFunctionPointer(nativeHandleFunctionPointer, typeof(PosWindow));

            nativeHandleFunctionPointer = DynamicInvocation.GetProcAddress(this._moduleHandle, _funcName_Close);
            this.CloseMethod = (Close)Marshal.GetDelegateForFunctionPointer(nativeHandleFunctionPointer, typeof(Close));

            nativeHandleFunctionPointer = DynamicInvocation.GetProcAddress(this._moduleHandle, _funcName_Print);
            this.PrintMethod = (Print)Marshal.GetDelegateForFunctionPointer(nativeHandleFunctionPointer, typeof(Print));
        }

        /// <summary>
        /// Initialize static methods from AlvavexViewInterface.
        /// </summary>
        ///
        protected override void initStaticMethods()
        {
            // no static methods
        }
        #endregion

        #region delegate prototypes

        internal delegate IntPtr GetErrorText(IntPtr Error, StringBuilder TextBuffer, IntPtr BufferLength);

        internal delegate IntPtr View();

        /// <summary>
        /// Window handles are passed as pointer-sized values.
        /// </summary>
        internal delegate IntPtr PosWindow(IntPtr Hwnd);

        internal delegate IntPtr Close(IntPtr Hwnd);

        internal delegate IntPtr Print();

        #endregion

    }
}
