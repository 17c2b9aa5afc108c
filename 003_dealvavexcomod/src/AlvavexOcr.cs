/*
 * Binds a job-based module to the native library loaded through AlvavexOcrInterface, and adds
 * starting, cancelling and resetting a job. Construction stores the library path, loads the
 * library and records whether the job exports exist, and every later call runs through delegates
 * on that one interface object. Calls that carry no handle either go to the job exports using the
 * inherited _jobId or throw NotSupportedException. Execute, Cancel and Reset also act on _jobId,
 * not on a handle passed in.
 */
using System;
using System.Text;
using de.alvavex.comod.common;
using de.alvavex.comod.native;
namespace de.alvavex.comod
{
    public class AlvavexOcr : common.ComodJobBase
    {
        /// <summary>
        /// After commonConstructing this holds the same object as _nativeInterface, but it is used
        /// only for JobCreate and for the start, cancel and reset delegates.
        /// </summary>
        private native.AlvavexOcrInterface _moduleInterface;

        #region c'tor/d'tor
        public AlvavexOcr()
        {
            // This starts false and is overwritten by Initialize's out parameter, which decides
            // whether the start, cancel and reset delegates get bound at all.
            _jobInterfaceAvailable = false;
            _customModulePathAndName = string.Empty;
            commonConstructing();
        }

        public AlvavexOcr(string CustomModulePathAndName)
        {
            _jobInterfaceAvailable = false;
            // The path is stored before commonConstructing because Initialize is handed this
            // field.
            _customModulePathAndName = CustomModulePathAndName;
            commonConstructing();
        }

        ~AlvavexOcr()
        {
        }

        private void commonConstructing()
        {

            // Interface builds a new AlvavexOcrInterface on every get, so each AlvavexOcr owns its
            // own interface object.
            _nativeInterface = native.AlvavexOcrInterface.Interface;
            _nativeInterface.Initialize(_customModulePathAndName, out _jobInterfaceAvailable);
            // The cast works because Interface always returns a new AlvavexOcrInterface, and it
            // gives access to the start, cancel and reset delegates.
            _moduleInterface = (native.AlvavexOcrInterface)_nativeInterface;
        }

        #endregion
        #region internal override

        protected internal override void ThrowExceptionIntern(int errorCode, string errorText)
        {
            throw new AlvavexOcrException(errorCode, errorText);
        }

        protected internal override void ThrowExceptionIntern(string errorText)
        {
            throw new AlvavexOcrException(errorText);
        }

        /// <summary>
        /// Both branches throw, so properties on this module can be set only through
        /// ComodJobBase.JobSetProperty with a job handle.
        /// </summary>
        protected internal override IntPtr SetPropertyIntern(string name, IntPtr value)
        {
            if (_jobInterfaceAvailable)
            {
                throw new NotSupportedException();
            }
            else
            {
                throw new NotSupportedException(); 
            }
        }
#pragma warning disable CS0672 // Member overrides obsolete member
        /// <summary>
        /// _moduleInterface and _nativeInterface are the same object, so this reaches the same
        /// native create export as JobCreateIntern.
        /// </summary>
        [Obsolete()]
#pragma warning restore CS0672 // Member overrides obsolete member
        protected internal override IntPtr JobCreatePtrIntern(ref IntPtr job, IntPtr reserved)
        {
            return _moduleInterface.JobCreateMethod(ref job, reserved);
        }

        protected internal override IntPtr GetPropertyIntern(string name, IntPtr value, IntPtr valueBufferLength)
        {
            if (_jobInterfaceAvailable)
            {
                // With no handle given, the call goes to the job export using the inherited
                // _jobId, because the interface does not support the non-job property export.
                return _nativeInterface.JobGetPropertyMethod(_jobId, name, value, valueBufferLength);
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        protected internal override IntPtr GetLastErrorIntern(ref IntPtr error)
        {
            if (_jobInterfaceAvailable)
            {
                return _nativeInterface.JobGetErrorMethod(_jobId, ref error);
            }
            else
            {
                throw new NotSupportedException();
            }
        }
        protected internal override IntPtr GetLastErrorTextIntern(StringBuilder textBuffer, IntPtr bufferLength)
        {
            if (_jobInterfaceAvailable)
            {
                return _nativeInterface.JobGetErrorTextMethod(_jobId, textBuffer, bufferLength);
            }
            else
            {
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// An error code cannot be turned into text without a job, so JobGetErrorText must be used
        /// instead.
        /// </summary>
        protected internal override IntPtr GetErrorTextIntern(IntPtr error, StringBuilder textBuffer, IntPtr bufferLength)
        {
            throw new NotSupportedException(); 
        }

        protected internal override IntPtr GetVersionIntern(ref UIntPtr version)
        {
            return _nativeInterface.GetVersionMethod(ref version);
        }
        protected internal override IntPtr GetVersionTextIntern(StringBuilder text, IntPtr maxLength)
        {
            return _nativeInterface.GetVersionTextMethod(text, maxLength);
        }
        #endregion
        #region internal newLine

        protected internal override IntPtr SetPropertyIntern(string name, IntPtr value, IntPtr length)
        {
            throw new NotSupportedException();
        }
        #endregion
        #region public members

        /// <summary>
        /// Run the image AlvavexOcr process
        /// </summary>
        public void Execute()
        {
            // JobStartMethod is bound only when Initialize reports the job interface. Otherwise it
            // is null, and this call throws NullReferenceException.
            IntPtr ret = _moduleInterface.JobStartMethod(_jobId);
            CheckReturnCode(ret);
        }

        /// <summary>
        /// Cancels the running process
        /// </summary>
        public void Cancel()
        {
            // Cancel and Reset follow the same binding rule as Execute, and both act on the job
            // held in _jobId.
            IntPtr ret = _moduleInterface.JobCancelMethod(_jobId);
            CheckReturnCode(ret);
        }

        /// <summary>
        /// Resets the results so the process can be used again
        /// </summary>
        public void Reset()
        {
            IntPtr ret = _moduleInterface.JobResetMethod(_jobId);
            CheckReturnCode(ret);
        }
        #endregion
        #region Common with job interface usage
        /// <summary>
        /// ComodJobBase calls these handle-taking overrides: JobCreate, JobFree, JobSetProperty,
        /// JobGetProperty, JobGetError and JobGetErrorText each pass their own handle here.
        /// </summary>
        protected internal override IntPtr JobCreateIntern(ref IntPtr job, IntPtr reserved)
        {
            return _nativeInterface.JobCreateMethod(ref job, reserved);
        }

        protected internal override IntPtr JobFreeIntern(ref IntPtr job)
        {
            return _nativeInterface.JobFreeMethod(ref job);
        }

        protected internal override IntPtr JobGetPropertyIntern(IntPtr job, string name, IntPtr value, IntPtr maxLength)
        {
            return _nativeInterface.JobGetPropertyMethod(job, name, value, maxLength);
        }

        /// <summary>
        /// ComodJobBase.JobSetProperty supplies the buffer and frees it after this returns. For
        /// strings, the length leaves out the trailing zero byte. The delegate and pointer
        /// overloads pass IntPtr.Size instead.
        /// </summary>
        protected internal override IntPtr JobSetPropertyIntern(IntPtr job, string name, IntPtr value, IntPtr length)
        {
            return _nativeInterface.JobSetPropertyMethod(job, name, value, length);
        }

        protected internal override IntPtr JobGetErrorIntern(IntPtr job, ref IntPtr errorCode)
        {
            return _nativeInterface.JobGetErrorMethod(job, ref errorCode);
        }

        protected internal override IntPtr JobGetErrorTextIntern(IntPtr job, StringBuilder Text, IntPtr maxLength)
        {
            return _nativeInterface.JobGetErrorTextMethod(job, Text, maxLength);
        }
        #endregion
    }

}
