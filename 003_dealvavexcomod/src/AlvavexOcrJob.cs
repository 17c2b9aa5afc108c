using System;
using System.Text;
using System.Windows.Forms;

using de.alvavex.comod.common;
using de.alvavex.comod.native;

namespace de.alvavex.comod
{
	/// <summary>
	/// AlvavexOcrJob .NET-Wrapper class for using ALVAVEXSys or comodappnet "ocr"
	/// </summary>
	public class AlvavexOcrJob : ComodBase
	{
		#region private members
		private AlvavexOcrInterface _moduleInterface = null;
		#endregion


		#region constructor / destructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public AlvavexOcrJob( )
		{
			this._jobInterfaceAvailable = false;
			this._customModulePathAndName = string.Empty;
			this.commonConstructing();
		}

		/// <summary>
		/// Parameterized constructor
		/// </summary>
		/// <param name="CustomModulePathAndName">Absolute or relative file name of the ALVAVEXSys companion module DLL</param>
		/// <remarks>By passing a custom module name and path the user gains complete control over what DLL to use.
		/// By default the constructor file name DLL name will be computed and the DLL location will be searched in 
		/// multiple common locations.</remarks>
		public AlvavexOcrJob( string CustomModulePathAndName )
		{
			this._jobInterfaceAvailable = false;
			this._customModulePathAndName = CustomModulePathAndName;
			this.commonConstructing();
		}

		/// <summary>
		/// Destructor releasing all resources
		/// </summary>
		~AlvavexOcrJob( )
		{
		}

		/// <summary>
		/// Common constructor code
		/// </summary>
		private void commonConstructing()
		{
			// Initialize must run before the job is created, because it sets
			// _jobInterfaceAvailable, which decides whether a job id exists at all.
			this._nativeInterface = AlvavexOcrInterface.Interface;
			this._nativeInterface.Initialize( _customModulePathAndName, out _jobInterfaceAvailable );
			if( _jobInterfaceAvailable )
			{
				// A job id is stored only when the job interface is available. Without it _jobId
				// keeps its default, and every job-based member below throws
				// NotSupportedException.
				this._nativeInterface.JobCreateMethod.Invoke( ref this._jobId, IntPtr.Zero );
			}
			// The cast requires AlvavexOcrInterface.Interface to hand back that exact type.
			// Execute, Cancel and Reset call through _moduleInterface, while the property and
			// error overrides call through _nativeInterface.
			this._moduleInterface = ( AlvavexOcrInterface ) this._nativeInterface;
		}
		#endregion

		/// <summary>
		/// Start OCR processing
		/// </summary>
		/// <exception cref="AlvavexOcrJobException">If an error occurs while executing the command an exception is thrown.</exception>
		public void Execute( )
		{
			IntPtr ReturnCode = IntPtr.Zero;
			if( _jobInterfaceAvailable )
			{
				ReturnCode = this._moduleInterface.JobStartMethod.Invoke( this._jobId );
			}
			else
			{
				// This throws before CheckReturnCode, so a module without a job interface never
				// reaches native code here.
				throw new NotSupportedException();
			}
			// A failing native code is turned into a AlvavexOcrJobException through
			// ThrowExceptionIntern below.
			CheckReturnCode( ReturnCode );
		}

		/// <summary>
		/// Cancel the current OCR session
		/// </summary>
		/// <exception cref="AlvavexOcrJobException">If an error occurs while executing the command an exception is thrown.</exception>
		public void Cancel( )
		{
			IntPtr ReturnCode = IntPtr.Zero;
			if( _jobInterfaceAvailable )
			{
				ReturnCode = this._moduleInterface.JobCancelMethod.Invoke( this._jobId );
			}
			else
			{
				throw new NotSupportedException();
			}
			CheckReturnCode( ReturnCode );
		}

		/// <summary>
		/// Reset internal OCR result
		/// </summary>
		/// <remarks>After calling <see cref="Execute"/> this method must
		/// be invoked to run it a second time with different parameters.</remarks>
		/// <exception cref="AlvavexOcrJobException">If an error occurs while executing the command an exception is thrown.</exception>
		public void Reset( )
		{
			IntPtr ReturnCode = IntPtr.Zero;
			if( _jobInterfaceAvailable )
			{
				ReturnCode = this._moduleInterface.JobResetMethod.Invoke( this._jobId );
			}
			else
			{
				throw new NotSupportedException();
			}
			CheckReturnCode( ReturnCode );
		}

		#region Overrides of ComodBase
		/// <summary>
		/// Every error raised for this class becomes a AlvavexOcrJobException, so callers can
		/// catch OCR failures separately from the other wrappers.
		/// </summary>
		internal protected override void ThrowExceptionIntern( int errorCode, string errorText )
		{
			throw new AlvavexOcrJobException( errorCode, errorText );
		}

		internal protected override void ThrowExceptionIntern( string errorText )
		{
			throw new AlvavexOcrJobException( errorText );
		}

		internal protected override IntPtr SetPropertyIntern( string name, IntPtr value )
		{
			if( _jobInterfaceAvailable )
			{
				throw new NotSupportedException();
			}
			throw new NotSupportedException();
		}

		internal protected override IntPtr GetPropertyIntern( string name, IntPtr value, IntPtr valueBufferLength )
		{
			if( _jobInterfaceAvailable )
			{
				// get property of job
				return _nativeInterface.JobGetPropertyMethod.Invoke( this._jobId, name, value, valueBufferLength );
			}
			throw new NotSupportedException();
		}

		internal protected override IntPtr GetLastErrorIntern( ref IntPtr error )
		{
			// get last error of job
			if( _jobInterfaceAvailable )
			{
				return _nativeInterface.JobGetErrorMethod.Invoke( this._jobId, ref error );
			}
			throw new NotSupportedException();
		}

		internal protected override IntPtr GetLastErrorTextIntern( System.Text.StringBuilder textBuffer, IntPtr bufferLength )
		{
			// get last job error text
			if( _jobInterfaceAvailable )
			{
				return _nativeInterface.JobGetErrorTextMethod.Invoke( this._jobId, textBuffer, bufferLength );
			}
			throw new NotSupportedException();
		}

		/// <summary>
		/// Looking up an error text by code is not offered here. Callers get NotSupportedException
		/// and must use GetLastErrorTextIntern instead.
		/// </summary>
		internal protected override IntPtr GetErrorTextIntern( IntPtr error, System.Text.StringBuilder textBuffer, IntPtr bufferLength )
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Version queries do not depend on the job interface, so they work even when no job was
		/// created.
		/// </summary>
		internal protected override IntPtr GetVersionIntern( ref UIntPtr version )
		{
			return _nativeInterface.GetVersionMethod.Invoke( ref version );
		}

		internal protected override IntPtr GetVersionTextIntern( StringBuilder text, IntPtr maxLength )
		{
			return _nativeInterface.GetVersionTextMethod.Invoke( text, maxLength );
		}

		internal protected override IntPtr SetPropertyIntern( string name, IntPtr value, IntPtr length )
		{
			// set property of job
			if( _jobInterfaceAvailable )
			{
				// Writes with an explicit length go to this instance's job handle.
				return _nativeInterface.JobSetPropertyMethod.Invoke( this._jobId, name, value, length );
			}
			throw new NotSupportedException();
		}
		#endregion
	}

}
