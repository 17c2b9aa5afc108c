using de.alvavex.comod.common;
using de.alvavex.comod.native;
using System;
using System.Text;

namespace de.alvavex.comod
{
    /// <summary>
    /// Wraps one formatting job. When the native library offers the job API, every call goes
    /// through the job handle; otherwise the module-wide functions are used.
    /// </summary>
    public class AlvavexFormatJob : ComodBase
    {
        private AlvavexFormatInterface _moduleInterface;

        #region construction / destruction / common methods
        public AlvavexFormatJob()
        {
            _jobInterfaceAvailable = false; // will be set in 'commonConstructing()'
            _customModulePathAndName = String.Empty;
            commonConstructing();
        }
        public AlvavexFormatJob(string CustomModulePathAndName)
        {
            _jobInterfaceAvailable = false; // will be set in 'commonConstructing()'
            _customModulePathAndName = CustomModulePathAndName;
            commonConstructing();
        }

        ~AlvavexFormatJob()
        { 
        }

        private void commonConstructing()
        {
            // The interface must be initialized before the job is created, because Initialize
            // decides whether the job functions exist.
            _nativeInterface = AlvavexFormatInterface.Interface;
            // Initialize sets _jobInterfaceAvailable; a job handle is only created when it came
            // back true.
            _nativeInterface.Initialize(_customModulePathAndName, out _jobInterfaceAvailable);
            if (_jobInterfaceAvailable)
                _nativeInterface.JobCreateMethod(ref _jobId, IntPtr.Zero);
            // Typed copy of the same interface object, kept so the format-specific delegates can
            // be reached without casting on every call.
            _moduleInterface = (AlvavexFormatInterface)_nativeInterface;

        }

        #endregion

        #region Printing etc.

        /// <summary>
        /// Shows the print dialog to the user (if available) and returns the result.
        /// </summary> 
        /// <remarks>Exceptions are thrown when the job parameters are invalid.</remarks>
        /// <returns>1 if the user dismisses the dialog with 'Print'.<br />
        /// 0 if the user dismisses the dialog with 'Cancel' or if an appropriate dialog is not available.</returns> 
        public int ShowPrintDialog()
        {
            IntPtr returnCode = IntPtr.Zero;
            IntPtr result = IntPtr.Zero;

            // With the job API the dialog applies to this job's settings; without it the
            // module-wide dialog is used.
            if (_jobInterfaceAvailable)
                returnCode = _moduleInterface.JobShowPrintDialogMethod(_jobId, ref result);
            else
                returnCode = _moduleInterface.ShowPrintDialogMethod(ref result);

            // CheckReturnCode is run before the result is read, so a failing call raises an
            // exception instead of returning a dialog result.
            CheckReturnCode(returnCode);
            // On 64-bit processes the cast keeps only the low 32 bits of the native result; the
            // documented values are 0 and 1.
            return (int)result;
        }

        /// <summary>
        /// Shows the print setup dialog to the user (if available) and returns the result.
        /// </summary>
        /// <remarks>Exceptions are thrown when the job parameters are invalid.</remarks>
        /// <returns>1 if the user dismisses the dialog with 'OK'.<br />
        /// 0 if the user dismisses the dialog with 'Cancel' or if an appropriate dialog is not available.</returns>
        public int ShowPrintSetupDialog()
        {
            IntPtr returnCode = IntPtr.Zero;
            IntPtr result = IntPtr.Zero;

            if (_jobInterfaceAvailable)
                returnCode = _moduleInterface.JobShowPrintSetupDialogMethod(_jobId, ref result);
            else
                returnCode = _moduleInterface.ShowPrintSetupDialogMethod(ref result);

            CheckReturnCode(returnCode);
            return (int)result;
        }

        /// <summary>
        /// Shows the page setup dialog to the user (if available) and returns the result.
        /// </summary>
        /// <remarks>Exceptions are thrown when the job parameters are invalid.</remarks>
        /// <returns>1 if the user dismisses the dialog with 'OK'.<br />
        /// 0 if the user dismisses the dialog with 'Cancel' or if an appropriate dialog is not available.</returns>
        public int ShowPageSetupDialog()
        {
            IntPtr returnCode = IntPtr.Zero;
            IntPtr result = IntPtr.Zero;

            if (_jobInterfaceAvailable)
                returnCode = _moduleInterface.JobShowPageSetupDialogMethod(_jobId, ref result);
            else
                returnCode = _moduleInterface.ShowPageSetupDialogMethod(ref result);

            CheckReturnCode(returnCode);
            return (int)result;
        }

        /// <summary>
        /// Returns true on success only; any failure surfaces as an exception from CheckReturnCode.
        /// </summary>
        public bool Print()
        {
            IntPtr returnCode = IntPtr.Zero;

            if (_jobInterfaceAvailable)
                returnCode = _moduleInterface.JobPrintMethod(_jobId);
            else
                returnCode = _moduleInterface.PrintMethod();

            CheckReturnCode(returnCode);
            return true;
        }

        public bool Load()
        {
            IntPtr returnCode = IntPtr.Zero;

            if(_jobInterfaceAvailable)
                returnCode = _moduleInterface.JobLoadMethod(_jobId);
            else
                returnCode = _moduleInterface.LoadMethod();

            CheckReturnCode(returnCode);
            return true;
        }

        public bool Save()
        {
            IntPtr returnCode = IntPtr.Zero;

            if (_jobInterfaceAvailable)
                returnCode = _moduleInterface.JobSaveMethod(_jobId);
            else
                returnCode = _moduleInterface.SaveMethod();

            CheckReturnCode(returnCode);
            return true;
        }

        public bool MailSend()
        {
            IntPtr returnCode = IntPtr.Zero;
            if (_jobInterfaceAvailable)
                returnCode = _moduleInterface.JobMailSendMethod(_jobId);
            else
                returnCode = _moduleInterface.MailSendMethod();

            CheckReturnCode(returnCode);
            return true;
        }

        /// <summary>
        /// Conversion exists only in the job API, so without it this always throws
        /// NotSupportedException.
        /// </summary>
        public bool Convert()
        {
            IntPtr returnCode = IntPtr.Zero;
            if (_jobInterfaceAvailable)
                returnCode = _moduleInterface.JobConvertMethod(_jobId);
            else
                throw new NotSupportedException();
            
            CheckReturnCode(returnCode);
            return true;
        }
        #endregion

        #region internals

        /// <summary>
        /// Lets the shared base class raise errors as the format-specific exception type.
        /// </summary>
        protected internal override void ThrowExceptionIntern(int errorCode, string errorText)
        {
            throw new AlvavexFormatJobException(errorCode, errorText);
        }

        protected internal override void ThrowExceptionIntern(string errorText)
        {
            throw new AlvavexFormatJobException(errorText);
        }

        /// <summary>
        /// This two-argument overload works only without the job API; with it, callers must use the
        /// overload that takes a length.
        /// </summary>
        protected internal override IntPtr SetPropertyIntern(string name, IntPtr value)
        {
            if (_jobInterfaceAvailable)
                throw new NotSupportedException();
            else
                return _nativeInterface.SetPropertyMethod(name, value);
        }

        protected internal override IntPtr GetPropertyIntern(string name, IntPtr value, IntPtr valueBufferLength)
        {
            if (_jobInterfaceAvailable)
                return _nativeInterface.JobGetPropertyMethod(_jobId, name, value, valueBufferLength);
            else
                return _nativeInterface.GetPropertyMethod(name, value, valueBufferLength);
        }

        protected internal override IntPtr GetLastErrorIntern(ref IntPtr error)
        {
            if (_jobInterfaceAvailable)
                return _nativeInterface.JobGetErrorMethod(_jobId, ref error);
            else
                return _nativeInterface.GetLastErrorMethod(ref error);
        }

        protected internal override IntPtr GetLastErrorTextIntern(StringBuilder textBuffer, IntPtr bufferLength)
        {
            if (_jobInterfaceAvailable)
                return _nativeInterface.JobGetErrorTextMethod(_jobId, textBuffer, bufferLength);
            else
                return _nativeInterface.GetLastErrorTextMethod(textBuffer, bufferLength);
        }

        /// <summary>
        /// Always uses the module-wide function, since mapping a given error code to text does not
        /// depend on a job.
        /// </summary>
        protected internal override IntPtr GetErrorTextIntern(IntPtr error, StringBuilder textBuffer, IntPtr bufferLength)
        {
            return _moduleInterface.GetErrorTextMethod(error, textBuffer, bufferLength);
        }

        protected internal override IntPtr GetVersionIntern(ref UIntPtr version)
        {
            return _nativeInterface.GetVersionMethod(ref version);
        }

        protected internal override IntPtr GetVersionTextIntern(StringBuilder text, IntPtr maxLength)
        {
            return _nativeInterface.GetVersionTextMethod(text, maxLength);
        }

        /// <summary>
        /// This overload works only with the job API; without it the two-argument overload must be
        /// used.
        /// </summary>
        protected internal override IntPtr SetPropertyIntern(string name, IntPtr value, IntPtr length)
        {
            if (_jobInterfaceAvailable)
                return _nativeInterface.JobSetPropertyMethod(_jobId, name, value, length);
            else
                throw new NotSupportedException();
        }
        #endregion
    }
}
