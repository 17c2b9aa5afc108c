using de.alvavex.comod.common;
using de.alvavex.comod.native;
using System;
using System.Text;

namespace de.alvavex.comod
{
    /// <summary>
    /// Class to use the functionality of the CIBview module.
    /// </summary>
    public class AlvavexView : de.alvavex.comod.common.ComodBase
    {
        #region AlvavexViewInterface
        private AlvavexViewInterface _moduleInterface;
        #endregion

        #region AlvavexView

        /// <summary>
        /// Standard constructor.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to instantiate a AlvavexView object.
        /// <code>
        /// AlvavexView alvavexView = new AlvavexView();
        /// </code>
        /// </example>
        public AlvavexView()
        {
            _jobInterfaceAvailable = false;
            _customModulePathAndName = string.Empty;
            // The custom path is set before commonConstructing, because Initialize reads it.
            commonConstructing();
        }

        /// <summary>
        /// Constructor with parameter to support custom module paths and names.
        /// </summary>
        /// <example>
        /// This sample shows how to instantiate a AlvavexView object with a custom module path.
        /// <code>
        /// AlvavexView alvavexView = new AlvavexView( "cibvw32.dll" );
        /// </code>
        /// </example>
        /// <param name="CustomModulePathAndName">Full module path and name</param>
        public AlvavexView(string CustomModulePathAndName)
        {
            _jobInterfaceAvailable = false;
            _customModulePathAndName = CustomModulePathAndName;
            commonConstructing();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~AlvavexView()
        {
        }

        /// <summary>
        /// Common constructor code
        /// </summary>
        private void commonConstructing()
        {
            // load interface
            this._nativeInterface = AlvavexViewInterface.Interface;
            this._nativeInterface.Initialize(this._customModulePathAndName, out this._jobInterfaceAvailable);

            // create job if available
            if (_jobInterfaceAvailable)
            {
                // The view module reports no job functions, so this branch is not expected to run;
                // the methods below throw in job mode.
                this._nativeInterface.JobCreateMethod(ref _jobId, IntPtr.Zero);
            }

            // The downcast exposes View, PosWindow, Close and Print, which the base interface
            // lacks.
            this._moduleInterface = (AlvavexViewInterface)this._nativeInterface;
        }

        /// <summary>
        /// Display a PDF file.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to call the View method.
        /// <code>
        /// bool result;
        /// result = alvavexViewObject.View();
        /// </code>
        /// </example>
        ///
        /// <seealso cref="Close"/>
        ///
        /// <returns>
        /// <b>True</b> if the document could get displayed, <b>False</b> otherwise.
        /// </returns>
        public bool View()
        {
            IntPtr result = IntPtr.Zero;
            // call method
            if (this._jobInterfaceAvailable)
            {
                // The view functions exist only in the global form, so job mode is rejected.
                throw new NotSupportedException();
            }
            else
            {
                result = this._moduleInterface.ViewMethod();
            }

            // check return value
            this.CheckReturnCode(result);

            return true;
        }

        /// <summary>
        /// Restore a window that has previously been shrunk and positions it at the previously saved position.
        /// (If a window has previously been shrunk, it is usually displayed in the lower left corner of the screen
        /// as in tray. If a window was closed after shrinking it, it will not appear in the taskbar.)
        /// </summary>
        /// 
        /// <example>
        /// This sample shows how to call the PosWindow method.
        /// <code>
        /// bool result;
        /// result = alvavexViewObject.PosWindow( hwnd );
        /// </code>
        /// </example>
        ///
        /// <seealso cref="View"/>
        /// <seealso cref="Close"/>
        /// 
        /// <param name="hwnd">
        /// Handle of window to restore
        /// </param>
        ///
        /// <returns>
        /// <b>True</b> if the the window could be restored, <b>False</b> otherwise.
        /// </returns>
        public bool PosWindow(int hwnd)
        {
            IntPtr result = IntPtr.Zero;
            // call method
            if (this._jobInterfaceAvailable)
            {
                throw new NotSupportedException();
            }
            else
            {
                // The int handle is widened to a pointer; a 64-bit handle cannot be passed through
                // this int parameter.
                result = this._moduleInterface.PosWindowMethod(new IntPtr(hwnd));
            }

            // check return value
            this.CheckReturnCode(result);

            return true;
        }

        /// <summary>
        /// Close a previously opened window for displaying a PDF file.
        /// </summary>
        /// 
        /// <example>
        /// This sample shows how to call the Close method.
        /// <code>
        /// bool result;
        /// result = alvavexViewObject.Close( hwnd );
        /// </code>
        /// </example>
        ///
        /// <seealso cref="View"/>
        /// <seealso cref="PosWindow"/>
        ///
        /// <param name="hwnd">
        /// Handle of window to close.
        /// </param>
        ///
        /// <returns>
        /// <b>True</b> if the window could get closed, <b>False</b> otherwise.
        /// </returns>
        public bool Close(int hwnd)
        {
            IntPtr result = IntPtr.Zero;
            // call method
            if (this._jobInterfaceAvailable)
            {
                throw new NotSupportedException();
            }
            else
            {
                // The same int-to-pointer widening as in PosWindow applies to the window handle.
                result = this._moduleInterface.CloseMethod(new IntPtr(hwnd));
            }

            // check return value
            this.CheckReturnCode(result);

            return true;
        }

        /// <summary>
        /// Prints a PDF file.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to call the Print method.
        /// <code>
        /// bool result;
        /// result = alvavexViewObject.Print();
        /// </code>
        /// </example>
        ///
        /// <returns>
        /// <b>True</b> if the PDF file could be printed, <b>False</b> otherwise.
        /// </returns>
        public bool Print()
        {
            IntPtr result = IntPtr.Zero;
            // call method
            if (this._jobInterfaceAvailable)
            {
                throw new NotSupportedException();
            }
            else
            {
                result = this._moduleInterface.PrintMethod();
            }

            // check return value
            this.CheckReturnCode(result);

            return true;
        }
        #endregion

        #region Internal functions

        /// <summary>
        /// Throw a new exception with the "errorCode" and the "errorText".
        /// </summary>
        protected internal override void ThrowExceptionIntern(int errorCode, string errorText)
        {
            throw new AlvavexViewException(errorCode, errorText);
        }

        /// <summary>
        /// Throw a new exception with the "errorText".
        /// </summary>
        protected internal override void ThrowExceptionIntern(string errorText)
        {
            throw new AlvavexViewException(errorText);
        }

        /// <summary>
        /// Set CIBview member function property.
        /// This method can be used, if no job interface is available.
        /// </summary>
        ///
        /// <param name="name">Predefined name of the property</param>
        /// <param name="value">Value of the property to set.</param>
        ///
        /// <example>
        /// This sample shows how to call the SetProperty method.
        /// <code>
        /// int result;
        /// result = alvavexViewObject.SetProperty( "WindowTitle",  "CIBview test" );
        /// </code>
        /// </example>
        ///
        /// <seealso cref="GetPropertyIntern(string, IntPtr, IntPtr)"/>
        ///
        /// <returns>The return value of the called CIBview function.</returns>
        protected internal override IntPtr SetPropertyIntern(string name, IntPtr value)
        {
            if (this._jobInterfaceAvailable)
            {
                throw new NotSupportedException();
            }
            // Properties go through the global function of the base interface.
            return this._nativeInterface.SetPropertyMethod(name, value);
        }

        /// <summary>
        /// Get CIBview member function property.
        /// This method can be used, if no job interface is available.
        /// </summary>
        ///
        /// <param name="name">Predefined name of the property</param>
        /// <param name="value">Pointer to a buffer that receives the property value.</param>
        /// <param name="valueBufferLength">Pointer to a variable that specifies the size of the
        /// buffer pointed to by the value parameter (in characters), including the null-terminating
        /// character.</param>
        ///
        /// <example>
        /// This sample shows how to call the GetPropertyIntern method.
        /// <code>
        /// StringBuilder windowTitle;
        /// IntPtr bufferLength;
        /// int result;
        /// result = alvavexViewObject.GetPropertyIntern( "WindowTitle" , windowTitle, bufferLength );
        /// </code>
        /// </example>
        ///
        /// <seealso cref="SetPropertyIntern(string, IntPtr)"/>
        ///
        /// <returns>The return value of the called CIBview function.</returns>
        protected internal override IntPtr GetPropertyIntern(string name, IntPtr value, IntPtr valueBufferLength)
        {
            if (this._jobInterfaceAvailable)
            {
                throw new NotSupportedException();
            }
            return this._nativeInterface.GetPropertyMethod(name, value, valueBufferLength);
        }

        /// <summary>
        /// Get last error number of the CIBview module.
        /// </summary>
        ///
        /// <returns>
        /// The error number of the module as IntPtr value.
        /// </returns>
        protected internal override IntPtr GetLastErrorIntern(ref IntPtr error)
        {
            if (this._jobInterfaceAvailable)
            {
                throw new NotSupportedException();
            }
            return this._nativeInterface.GetLastErrorMethod(ref error);
        }

        /// <summary>
        /// Get description of the last error number of the CIBview module.
        /// </summary>
        ///
        /// <returns>
        /// The description for the last error number of the module as IntPtr value.
        /// </returns>
        protected internal override IntPtr GetLastErrorTextIntern(StringBuilder textBuffer, IntPtr bufferLength)
        {
            if (this._jobInterfaceAvailable)
            {
                throw new NotSupportedException();
            }
            return this._nativeInterface.GetLastErrorTextMethod(textBuffer, bufferLength);
        }

        /// <summary>
        /// Get description for an number of an error of the CIBview module.
        /// </summary>
        ///
        /// <returns>
        /// The description for error number of the module as IntPtr value.
        /// </returns>
        protected internal override IntPtr GetErrorTextIntern(IntPtr error, StringBuilder textBuffer, IntPtr bufferLength)
        {
            // This does not check for job mode, unlike the other internal functions.
            return this._moduleInterface.GetErrorTextMethod(error, textBuffer, bufferLength);
        }

        /// <summary>
        /// Get the version number of the CIBview module.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to call the GetVersion method.
        /// <code>
        /// UINT64 version;
        /// version = alvavexViewObject.GetVersion();
        /// </code>
        /// </example>
        ///
        /// <returns>
        /// The version number of the module as UINT64 value.
        /// </returns>
        protected internal override IntPtr GetVersionIntern(ref UIntPtr version)
        {
            return this._nativeInterface.GetVersionMethod(ref version);
        }

        /// <summary>
        /// Get the version number of the CIBview module.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to call the GetVersionText method.
        /// <code>
        /// char* version;
        /// version = alvavexViewObject.GetVersionText();
        /// </code>
        /// </example>
        ///
        /// <returns>
        /// The version number of the module as StringBuilder value.
        /// </returns>
        /// 
        protected internal override IntPtr GetVersionTextIntern(StringBuilder text, IntPtr maxLength)
        {
            // The text is built from the numeric version because the module has no version-text
            // function.
            UIntPtr versionum = UIntPtr.Zero;
            IntPtr result = this._moduleInterface.GetVersionMethod(ref versionum);
            // UIntPtr.ToString gives the plain decimal number, with no dotted format.
            string version = versionum.ToString();
            // The text is appended, so the caller's buffer should be empty beforehand.
            text.Append(version);
            // maxLength is a value parameter, so this assignment is not seen by the caller.
            maxLength = new IntPtr(version.Length);
            return result;
        }

        /// <summary>
        /// Set CIBview member function property as buffer.
        /// Not supported by the CIBview module.
        /// </summary>
        ///
        /// <param name="name">Predefined name of the property</param>
        /// <param name="value">Pointer to a buffer that contains the property value</param>
        ///
        /// <seealso cref="SetProperty(string, byte[])"/>
        protected internal override IntPtr SetPropertyIntern(string name, IntPtr value, IntPtr length)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
