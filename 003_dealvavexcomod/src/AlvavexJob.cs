using System;
using System.Text;
using System.Windows.Forms;

using de.alvavex.comod.common;
using de.alvavex.comod.native;

namespace de.alvavex.comod
{
	/// <summary>
	/// AlvavexJob .NET-Wrapper class for using comodapp "job"
	/// </summary>
	public class AlvavexJob : ComodBase
	{
		#region private members
		private AlvavexJobInterface _moduleInterface = null;
		#endregion

		#region constructor / destructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public AlvavexJob( )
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
		public AlvavexJob( string CustomModulePathAndName )
		{
			this._jobInterfaceAvailable = false;
			this._customModulePathAndName = CustomModulePathAndName;
			this.commonConstructing();
		}

		/// <summary>
		/// Destructor releasing all resources
		/// </summary>
		~AlvavexJob( )
		{
		}

		/// <summary>
		/// Common constructor code
		/// </summary>
		private void commonConstructing()
		{
			this._nativeInterface = AlvavexJobInterface.Interface;
			this._nativeInterface.Initialize( _customModulePathAndName, out _jobInterfaceAvailable );
			// The cast requires AlvavexJobInterface.Interface to return that exact type. All
			// calls below go through this typed reference.
			this._moduleInterface = ( AlvavexJobInterface ) this._nativeInterface;
		}
		#endregion

		#region public methods

		/// <summary>
		/// Start ALVAVEXSys print processing
		/// </summary>
		/// <exception cref="AlvavexJobException">If an error occurs while executing the command an exception is thrown.</exception>
		public void Execute( )
		{
			// There is no job-availability check here. ExecuteMethod is called directly, and
			// failures surface through CheckReturnCode.
			IntPtr ReturnCode = this._moduleInterface.ExecuteMethod();
			CheckReturnCode( ReturnCode );
		}
		#endregion

		#region Overrides of ComodBase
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
			return _moduleInterface.GetLastErrorMethod( ref error );
		}

		internal protected override IntPtr GetLastErrorTextIntern( System.Text.StringBuilder textBuffer, IntPtr bufferLength )
		{
			return _moduleInterface.GetLastErrorTextMethod( textBuffer, bufferLength );
		}

		internal protected override IntPtr GetErrorTextIntern( IntPtr error, System.Text.StringBuilder textBuffer, IntPtr bufferLength )
		{
			return _moduleInterface.GetErrorTextMethod.Invoke( error, textBuffer, bufferLength );
		}

		internal protected override IntPtr GetVersionIntern( ref UIntPtr version )
		{
			return _moduleInterface.GetVersionMethod( ref version );
		}

		internal protected override IntPtr GetVersionTextIntern( StringBuilder text, IntPtr maxLength )
		{
			// When the module offers no version text function, the numeric version is written as
			// decimal text instead. For example, a version value of 65538 appends "65538".
			if( _moduleInterface.GetVersionTextMethod == null )
			{
				// fix for closed beta without GetVersionText
				UIntPtr versionUIntPtr = UIntPtr.Zero;
				IntPtr retVal = _moduleInterface.GetVersionMethod( ref versionUIntPtr );
				string versionString = versionUIntPtr.ToString();
				text.Append( versionString );
				maxLength = new IntPtr( versionString.Length );
				return retVal;
			}
			return _moduleInterface.GetVersionTextMethod( text, maxLength );
		}

		/// <summary>
		/// Every error raised for this class becomes a AlvavexJobException.
		/// </summary>
		internal protected override void ThrowExceptionIntern( int errorCode, string errorText )
		{
			throw new AlvavexJobException( errorCode, errorText );
		}

		internal protected override void ThrowExceptionIntern( string errorText )
		{
			throw new AlvavexJobException( errorText );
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
