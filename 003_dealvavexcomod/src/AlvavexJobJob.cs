/*
 * Wraps a native job module behind ComodBase and picks one of two native call styles when it is
 * built. Construction fetches the shared AlvavexJobInterface. Initialize then reports through
 * _jobInterfaceAvailable whether the job interface exists, and only in that case one job is
 * created and its id is kept in _jobId. After that, every override branches on that flag: the
 * job-style calls pass _jobId, and the others use the module-wide native functions. Execute passes
 * its native result to CheckReturnCode, while the property, error and version hooks return their
 * raw native result.
 */
using System;
using System.Text;
using de.alvavex.comod.common;
using de.alvavex.comod.native;

namespace de.alvavex.comod
{
    public class AlvavexJobJob : ComodBase
    {
        /// <summary>
        /// Typed view of _nativeInterface. It is used for calls that are reached through the
        /// AlvavexJobInterface type, such as ExecuteMethod and GetVersionTextMethod.
        /// </summary>
        private AlvavexJobInterface _moduleInterface;

        #region Constructors
        //********************************************************************************
        /// <summary>
        /// default ctor
        /// </summary>
        //********************************************************************************
        public AlvavexJobJob()
        {
            _jobInterfaceAvailable = false;
            _customModulePathAndName = string.Empty;
            // The path must be stored before this call, because Initialize reads
            // _customModulePathAndName.
            commonConstructing();
        }

        public AlvavexJobJob(string CustomModulePathAndName)
        {
            _jobInterfaceAvailable = false;
            _customModulePathAndName = CustomModulePathAndName;
            commonConstructing();
        }

        ~AlvavexJobJob()
        {
        }
        #endregion // Constructors

        #region Private helper methods

        private void commonConstructing()
        {
            _nativeInterface = AlvavexJobInterface.Interface;
            // Initialize overwrites _jobInterfaceAvailable through its out parameter, so the false
            // set in the constructors is only a starting value.
            _nativeInterface.Initialize(_customModulePathAndName, out _jobInterfaceAvailable);
            if (_jobInterfaceAvailable)
            {
                // A job is created only when the job interface is present. Otherwise _jobId is not
                // set here, and the non-job branches below never read it.
                _nativeInterface.JobCreateMethod(ref _jobId, IntPtr.Zero);
            }
            _moduleInterface = (_nativeInterface as AlvavexJobInterface);
        }
        #endregion // Private helper methods

        #region Public methods
        /// <summary>
        /// Runs the module once and passes the native result to CheckReturnCode. The flag decides
        /// whether the job-bound or the module-wide execute function is called.
        /// </summary>
        public void Execute()
        {
            IntPtr res;
            if (_jobInterfaceAvailable)
            {
                res = _moduleInterface.JobExecuteMethod(_jobId);
            }
            else
            {
                res = _moduleInterface.ExecuteMethod();
            }
            CheckReturnCode(res);
        }
        #endregion // Public methods

        #region public internal method calls (native calls are done by using ComodBase members)
        protected internal override void ThrowExceptionIntern(Int32 errorCode, String errorText)
        {
            throw new AlvavexJobJobException(errorCode, errorText);
        }

        protected internal override void ThrowExceptionIntern(String errorText)
        {
            throw new AlvavexJobJobException(errorText);
        }
        
        protected internal override IntPtr SetPropertyIntern(string name, IntPtr value)
        {
            // With the job interface, the two-argument setter is refused, and property writes must
            // go through the three-argument overload, which carries the job id and a length.
            if (_jobInterfaceAvailable)
            {
                throw new NotSupportedException();
            }
            return _nativeInterface.SetPropertyMethod(name, value);
        }

        protected internal override IntPtr GetPropertyIntern(string name, IntPtr value, IntPtr valueBufferLength)
        {
            if (_jobInterfaceAvailable)
            {
                return _nativeInterface.JobGetPropertyMethod(_jobId, name, value, valueBufferLength);
            }
            else
            {
                return _nativeInterface.GetPropertyMethod(name, value, valueBufferLength);
            }
        }

        protected internal override IntPtr GetLastErrorIntern(ref IntPtr error)
        {
            // The error code is read from the job when one exists, otherwise from the module's
            // last-error state.
            if (_jobInterfaceAvailable)
            {
                return _nativeInterface.JobGetErrorMethod(_jobId, ref error);
            }
            return _nativeInterface.GetLastErrorMethod(ref error);
        }
        
        protected internal override IntPtr GetLastErrorTextIntern(StringBuilder textBuffer, IntPtr bufferLength)
        {
            // Same choice as GetLastErrorIntern: job error text when a job exists, module
            // last-error text otherwise.
            if (_jobInterfaceAvailable)
            {
                return _nativeInterface.JobGetErrorTextMethod(_jobId, textBuffer, bufferLength);
            }
            return _nativeInterface.GetLastErrorTextMethod(textBuffer, bufferLength);
        }

        protected internal override IntPtr GetErrorTextIntern(IntPtr error, StringBuilder textBuffer, IntPtr bufferLength)
        {
            // Turning a given error code into text does not depend on a job, so there is no branch
            // here.
            return _moduleInterface.GetErrorTextMethod(error, textBuffer, bufferLength);
        }

        protected internal override IntPtr GetVersionIntern(ref UIntPtr version)
        {
            return _nativeInterface.GetVersionMethod(ref version);
        }

        protected internal override IntPtr GetVersionTextIntern(StringBuilder text, IntPtr maxLength)
        {
            // When the module exposes no text version function, the numeric version is appended to
            // text in decimal. For example, a version value of 258 appends "258", and the result
            // of GetVersionMethod is returned.
            if (_moduleInterface.GetVersionTextMethod == null)
            {
                UIntPtr version = UIntPtr.Zero;
                IntPtr res = _moduleInterface.GetVersionMethod(ref version);
                string vers = version.ToString();
                text.Append(vers);
                maxLength = new System.IntPtr(vers.Length);
                return res;
            }
            return _moduleInterface.GetVersionTextMethod(text, maxLength);
        }
        #endregion // public internal method calls

        #region Unsupported interface calls
        //********************************************************************************
        /// <summary>
        /// Not supported without job interface.
        /// </summary>
        //********************************************************************************
        protected internal override IntPtr SetPropertyIntern(string name, IntPtr value, IntPtr length)
        {
            // The reverse of the two-argument setter: this overload works only when a job exists,
            // since it needs _jobId.
            if (_jobInterfaceAvailable)
            {
                return _nativeInterface.JobSetPropertyMethod(_jobId, name, value, length);
            }
            throw new System.NotSupportedException();
        }
        #endregion // Unsupported interface calls
    }
}
