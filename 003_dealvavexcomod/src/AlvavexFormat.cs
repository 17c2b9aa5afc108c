using System;
using System.Text;
using System.Runtime.CompilerServices;

using de.alvavex.comod.common;
using de.alvavex.comod.native;
using System.Reflection;
using System.Windows.Forms;

namespace de.alvavex.comod
{
	/// <summary>
	/// AlvavexFormat .NET-Wrapper class for comodappnet "formats"
	/// </summary>
	public class AlvavexFormat : ComodJobBase
	{
		#region private members
		/// <summary>
		/// Pointer into the job interface
		/// </summary>
		private AlvavexFormatInterface _moduleInterface = null;
		#endregion

		#region constructor / destructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public AlvavexFormat( )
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
		public AlvavexFormat( string CustomModulePathAndName )
		{
			this._jobInterfaceAvailable = false;
			this._customModulePathAndName = CustomModulePathAndName;
			this.commonConstructing();
		}

		/// <summary>
		/// Destructor releasing all resources
		/// </summary>
		~AlvavexFormat( )
		{
		}

		/// <summary>
		/// Common constructor code
		/// </summary>
		private void commonConstructing()
		{
			this._nativeInterface = AlvavexFormatInterface.Interface;
			this._nativeInterface.Initialize( _customModulePathAndName, out _jobInterfaceAvailable );
			// The cast requires AlvavexFormatInterface.Interface to return that type, which it
			// always does because it constructs a new instance.
			this._moduleInterface = ( AlvavexFormatInterface ) this._nativeInterface;
		}
		#endregion

		#region Command methods

		#region show print setup dialog
		/// <summary>
		/// Show the print dialog
		/// </summary>
		/// <exception cref="AlvavexFormatException">If an error occurs while executing the command an exception is thrown.</exception>
		/// <returns>Clicked Button constant</returns>
		public int ShowPrintDialog( )
		{
			// The button id starts at zero and is only meaningful after CheckReturnCode passes.
			// Casting an IntPtr to int throws OverflowException in a 64-bit process if the value
			// exceeds the int range.
			IntPtr ButtonResult = IntPtr.Zero;
			IntPtr ReturnCode = IntPtr.Zero;
			ReturnCode = this._moduleInterface.ShowPrintDialogMethod( ref ButtonResult );
			CheckReturnCode( ReturnCode );
			return ( int ) ButtonResult;
		}

		/// <summary>
		/// Show the print-setup dialog
		/// </summary>
		/// <exception cref="AlvavexFormatException">If an error occurs while executing the command an exception is thrown.</exception>
		/// <returns>Clicked Button constant</returns>
		public int ShowPrintSetupDialog( )
		{
			IntPtr ButtonResult = IntPtr.Zero;
			IntPtr ReturnCode = IntPtr.Zero;
			ReturnCode = this._moduleInterface.ShowPrintSetupDialogMethod( ref ButtonResult );
			CheckReturnCode( ReturnCode );
			return ( int ) ButtonResult;
		}
		#endregion

		#region show page setup dialog
		/// <summary>
		/// Show the page-setup dialog
		/// </summary>
		/// <exception cref="AlvavexFormatException">If an error occurs while executing the command an exception is thrown.</exception>
		/// <returns>Clicked Button constant</returns>
		public int ShowPageSetupDialog( )
		{
			IntPtr ButtonResult = IntPtr.Zero;
			IntPtr ReturnCode = IntPtr.Zero;
			ReturnCode = this._moduleInterface.ShowPageSetupDialogMethod( ref ButtonResult );
			CheckReturnCode( ReturnCode );
			return ( int ) ButtonResult;
		}
		#endregion
		
		#region print
		/// <summary>
		/// Print the current view
		/// </summary>
		/// <exception cref="AlvavexFormatException">If an error occurs while executing the command an exception is thrown.</exception>
		/// <returns>Result</returns>
		public bool Print( )
		{
			IntPtr ReturnCode = IntPtr.Zero;
			ReturnCode = this._moduleInterface.PrintMethod();
			CheckReturnCode( ReturnCode );
			// This always returns true. Failure is reported only by the exception from
			// CheckReturnCode.
			return true;
		}
		#endregion

		#region load
		/// <summary>
		/// Load a formular into the rendering context
		/// </summary>
		/// <exception cref="AlvavexFormatException">If an error occurs while executing the command an exception is thrown.</exception>
		/// <returns>Result</returns>
		public bool Load( )
		{
			IntPtr ReturnCode = IntPtr.Zero;
			ReturnCode = this._moduleInterface.LoadMethod();
			CheckReturnCode( ReturnCode );
			return true;
		}
		#endregion

		#region save
		/// <summary>
		/// Save the currently shown file
		/// </summary>
		/// <exception cref="AlvavexFormatException">If an error occurs while executing the command an exception is thrown.</exception>
		/// <returns>Result</returns>
		public bool Save( )
		{
			IntPtr ReturnCode = IntPtr.Zero;
			ReturnCode = this._moduleInterface.SaveMethod();
			CheckReturnCode( ReturnCode );
			return true;
		}
		#endregion

		#region mailsend
		/// <summary>
		/// Send the current file as an email
		/// </summary>
		/// <exception cref="AlvavexFormatException">If an error occurs while executing the command an exception is thrown.</exception>
		/// <returns>Result</returns>
		public bool MailSend( )
		{
			IntPtr ReturnCode = IntPtr.Zero;
			ReturnCode = this._moduleInterface.MailSendMethod();
			CheckReturnCode( ReturnCode );
			return true;
		}
		#endregion

		#region job
		/// <summary>
		/// Trigger job oriented file printing
		/// </summary>
		/// <exception cref="AlvavexFormatException">If an error occurs while executing the command an exception is thrown.</exception>
		/// <param name="jobID">the id of the job object</param>
		public bool JobPrint( int jobID )
		{
			IntPtr ReturnCode = IntPtr.Zero;
			// Job ids are taken as int, so a handle wider than 32 bits cannot be passed through
			// this overload.
			IntPtr _jobID = new IntPtr( jobID );
			// JobPrintMethod and the other Job delegates are null when the job interface is
			// unavailable, so calling this then throws NullReferenceException.
			ReturnCode = this._moduleInterface.JobPrintMethod( _jobID );
			// The job handle is passed along so the error code and text are read from that job
			// rather than from module-wide state.
			CheckJobReturnCode( ReturnCode, _jobID );
			return true;
		}

		/// <summary>
		/// Trigger job oriented file loading
		/// </summary>
		/// <exception cref="AlvavexFormatException">If an error occurs while executing the command an exception is thrown.</exception>
		/// <param name="jobID">the id of the job object</param>

		public bool JobLoad( int jobID )
		{
			IntPtr ReturnCode = IntPtr.Zero;
			IntPtr _jobID = new IntPtr( jobID );
			ReturnCode = this._moduleInterface.JobLoadMethod( _jobID );
			CheckJobReturnCode( ReturnCode, _jobID );
			return true;
		}

		/// <summary>
		/// Trigger job oriented file saving
		/// </summary>
		/// <exception cref="AlvavexFormatException">If an error occurs while executing the command an exception is thrown.</exception>
		/// <param name="jobID">the id of the job object</param>
		public bool JobSave( int jobID )
		{
			IntPtr ReturnCode = IntPtr.Zero;
			IntPtr _jobID = new IntPtr( jobID );
			ReturnCode = this._moduleInterface.JobSaveMethod( _jobID );
			CheckJobReturnCode( ReturnCode, _jobID );
			return true;
		}


		/// <summary>
		/// Trigger job oriented file converting
		/// </summary>
		/// <exception cref="AlvavexFormatException">If an error occurs while executing the command an exception is thrown.</exception>
		/// <param name="jobID">the id of the job object</param>
		public bool JobConvert( int jobID )
		{
			IntPtr ReturnCode = IntPtr.Zero;
			IntPtr _jobID = new IntPtr( jobID );
			ReturnCode = this._moduleInterface.JobConvertMethod( _jobID );
			CheckJobReturnCode( ReturnCode, _jobID );
			return true;
		}

		/// <summary>
		/// Trigger job oriented print dialog display
		/// </summary>
		/// <exception cref="AlvavexFormatException">If an error occurs while executing the command an exception is thrown.</exception>
		/// <param name="jobID">the id of the job object</param>
		public int JobShowPrintDialog( int jobID )
		{
			IntPtr ReturnCode = IntPtr.Zero;
			IntPtr _jobID = new IntPtr( jobID );
			IntPtr ButtonResult = IntPtr.Zero;
			ReturnCode = this._moduleInterface.JobShowPrintDialogMethod( _jobID, ref ButtonResult );
			CheckJobReturnCode( ReturnCode, _jobID );
			return ( int ) ButtonResult;
		}

		/// <summary>
		/// Trigger job oriented print setup dialog callup
		/// </summary>
		/// <exception cref="AlvavexFormatException">If an error occurs while executing the command an exception is thrown.</exception>
		/// <param name="jobID">the id of the job object</param>
		public int JobShowPrintSetupDialog( int jobID )
		{
			IntPtr ReturnCode = IntPtr.Zero;
			IntPtr _jobID = new IntPtr( jobID );
			IntPtr ButtonResult = IntPtr.Zero;
			ReturnCode = this._moduleInterface.JobShowPrintSetupDialogMethod( _jobID, ref ButtonResult );
			CheckJobReturnCode( ReturnCode, _jobID );
			return ( int ) ButtonResult;
		}


		/// <summary>
		/// Trigger job oriented page setup dialog callup
		/// </summary>
		/// <exception cref="AlvavexFormatException">If an error occurs while executing the command an exception is thrown.</exception>
		/// <param name="jobID">the id of the job object</param>
		public int JobShowPageSetupDialog( int jobID )
		{
			IntPtr ReturnCode = IntPtr.Zero;
			IntPtr _jobID = new IntPtr( jobID );
			IntPtr ButtonResult = IntPtr.Zero;
			ReturnCode = this._moduleInterface.JobShowPageSetupDialogMethod( _jobID, ref ButtonResult );
			CheckJobReturnCode( ReturnCode, _jobID );
			return ( int ) ButtonResult;
		}
		#endregion

		#endregion
		#region Overrides of ComodBase
		/// <summary>
		/// Every error raised for this class becomes a AlvavexFormatException.
		/// </summary>
		internal protected override void ThrowExceptionIntern( int errorCode, string errorText )
		{
			throw new AlvavexFormatException( errorCode, errorText );
		}

		internal protected override void ThrowExceptionIntern( string errorText )
		{
			throw new AlvavexFormatException( errorText );
		}

		internal protected override IntPtr SetPropertyIntern( string propertyName, IntPtr propertyValue )
		{
			return _moduleInterface.SetPropertyMethod( propertyName, propertyValue );
		}

		internal protected override IntPtr GetPropertyIntern( string propertyName, IntPtr propertyValue, IntPtr propertyValueBufferLength )
		{
			return _moduleInterface.GetPropertyMethod( propertyName, propertyValue, propertyValueBufferLength );
		}

		internal protected override IntPtr GetLastErrorIntern( ref IntPtr error )
		{
			return _moduleInterface.GetLastErrorMethod.Invoke( ref error );
		}

		internal protected override IntPtr GetLastErrorTextIntern( System.Text.StringBuilder textBuffer, IntPtr bufferLength )
		{
			return _moduleInterface.GetLastErrorTextMethod.Invoke( textBuffer, bufferLength );
		}

		internal protected override IntPtr GetErrorTextIntern( IntPtr error, System.Text.StringBuilder textBuffer, IntPtr bufferLength )
		{
			return _moduleInterface.GetErrorTextMethod.Invoke( error, textBuffer, bufferLength );
		}

		internal protected override IntPtr GetVersionIntern( ref UIntPtr version )
		{
			return _moduleInterface.GetVersionMethod.Invoke( ref version );
		}

		internal protected override IntPtr GetVersionTextIntern( StringBuilder text, IntPtr maxLength )
		{
			return _moduleInterface.GetVersionTextMethod.Invoke( text, maxLength );
		}

		internal protected override IntPtr JobCreateIntern( ref IntPtr job, IntPtr reserved )
		{
				return _moduleInterface.JobCreateMethod( ref job, reserved );
		}

		/// <summary>
		/// This makes the same native call as JobCreateIntern.
		/// </summary>
		[Obsolete]
		internal protected override IntPtr JobCreatePtrIntern( ref IntPtr job, IntPtr reserved )
		{
			return _moduleInterface.JobCreateMethod( ref job, reserved );
		}

		internal protected override IntPtr JobFreeIntern( ref IntPtr job )
		{
			// The handle is passed by ref so the native side can update the caller's copy when the
			// job is released.
			return _moduleInterface.JobFreeMethod( ref job );
		}

		internal protected override IntPtr JobGetPropertyIntern( IntPtr job, string name, IntPtr value, IntPtr maxLength )
		{
			return _moduleInterface.JobGetPropertyMethod( job, name, value, maxLength );
		}

		internal protected override IntPtr JobSetPropertyIntern( IntPtr job, string name, IntPtr value, IntPtr length )
		{
			return _moduleInterface.JobSetPropertyMethod( job, name, value, length );
		}

		internal protected override IntPtr JobGetErrorIntern( IntPtr job, ref IntPtr errorCode )
		{
			return _moduleInterface.JobGetErrorMethod( job, ref errorCode );
		}

		internal protected override IntPtr JobGetErrorTextIntern( IntPtr job, StringBuilder text, IntPtr maxLength )
		{
			return _moduleInterface.JobGetErrorTextMethod( job, text, maxLength );
		}

		internal protected IntPtr JobShowPrintDialogIntern( IntPtr job, ref IntPtr buttonID )
		{
			return _moduleInterface.JobShowPrintDialogMethod( job, ref buttonID );
		}

		/// <summary>
		/// Setting a property with an explicit length is not offered for this wrapper, so callers
		/// get NotSupportedException.
		/// </summary>
		internal protected override IntPtr SetPropertyIntern( string name, IntPtr value, IntPtr length )
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
