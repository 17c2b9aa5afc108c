using System;
using System.Text;
using System.Runtime.InteropServices;

using de.alvavex.comod.common;

namespace de.alvavex.comod.native
{
	/// <summary>
	/// DLL invocation class for function names of the comodapp.dll / comodappnet.dll
	/// </summary>
	internal class AlvavexFormatInterface : ComodBaseInterface
	{
		#region private member variables / constants

		/// <summary>
		/// These strings must match the native export names exactly, because GetProcAddress matches
		/// names case-sensitively.
		/// </summary>
		private const string _funcName_Print = "AlvavexPrPrint";
		private const string _funcName_ShowPrintDialog = "AlvavexPrShowPrintDialog";
		private const string _funcName_SetProperty = "AlvavexPrSetProperty";
		private const string _funcName_GetProperty = "AlvavexPrGetProperty";
		private const string _funcName_GetLastError = "AlvavexPrGetLastError";
		private const string _funcName_GetLastErrorText = "AlvavexPrGetLastErrorText";
		private const string _funcName_GetErrorText = "AlvavexPrGetErrorText";
		private const string _funcName_GetVersion = "AlvavexPrGetVersion";
		private const string _funcName_GetVersionText = "AlvavexPrGetVersionText";
		private const string _funcName_Save = "AlvavexPrSave";
		private const string _funcName_Load = "AlvavexPrLoad";
		private const string _funcName_ShowPrintSetupDialog = "AlvavexPrShowPrintSetupDialog";
		private const string _funcName_MailSend = "AlvavexMailSend";
		private const string _funcName_ShowPageSetupDialog = "AlvavexPrShowPageSetupDialog";
		private const string _funcName_JobCreate = "AlvavexPrJobCreate";
		private const string _funcName_JobFree = "AlvavexPrJobFree";
		private const string _funcName_JobPrint = "AlvavexPrJobPrint";
		private const string _funcName_JobLoad = "AlvavexPrJobLoad";
		private const string _funcName_JobSave = "AlvavexPrJobSave";
		private const string _funcName_JobConvert = "AlvavexPrJobConvert";
		private const string _funcName_JobGetProperty = "AlvavexPrJobGetProperty";
		private const string _funcName_JobSetProperty = "AlvavexPrJobSetProperty";
		private const string _funcName_JobGetError = "AlvavexPrJobGetError";
		private const string _funcName_JobGetErrorText = "AlvavexPrJobGetErrorText";
		private const string _funcName_JobMailSend = "AlvavexPrJobMailSend";
		private const string _funcName_JobShowPrintDialog = "AlvavexPrJobShowPrintDialog";
		private const string _funcName_JobShowPrintSetupDialog = "AlvavexPrJobShowPrintSetupDialog";
		private const string _funcName_JobShowPageSetupDialog = "AlvavexPrJobShowPageSetupDialog";

		#endregion

		#region delegates for DLL invocation methods
		/// <summary>
		/// Return codes are pointer-sized, so they are 4 bytes in a 32-bit process and 8 bytes in a
		/// 64-bit one, matching the native calling convention on both.
		/// </summary>
		internal delegate IntPtr Print( );
		internal delegate IntPtr ShowPrintDialog( ref IntPtr ButtonId );
		internal delegate IntPtr GetErrorText( IntPtr Error, StringBuilder TextBuffer, IntPtr BufferLength );
		internal delegate IntPtr Save( );
		internal delegate IntPtr Load( );
		internal delegate IntPtr ShowPrintSetupDialog( ref IntPtr ButtonId );
		internal delegate IntPtr MailSend( );
		internal delegate IntPtr ShowPageSetupDialog( ref IntPtr ButtonId );
		internal delegate IntPtr JobPrint( IntPtr Job );
		internal delegate IntPtr JobLoad( IntPtr Job );
		internal delegate IntPtr JobSave( IntPtr Job );
		internal delegate IntPtr JobConvert( IntPtr Job );
		internal delegate IntPtr JobMailSend( IntPtr Job );
		internal delegate IntPtr JobShowPrintDialog( IntPtr Job, ref IntPtr ButtonId );
		internal delegate IntPtr JobShowPrintSetupDialog( IntPtr Job, ref IntPtr ButtonId );
		internal delegate IntPtr JobShowPageSetupDialog( IntPtr Job, ref IntPtr ButtonId );
		#endregion

		#region members containing the function pointers
		internal AlvavexFormatInterface.Print PrintMethod;
		internal AlvavexFormatInterface.ShowPrintDialog ShowPrintDialogMethod;
		internal AlvavexFormatInterface.GetErrorText GetErrorTextMethod;
		internal AlvavexFormatInterface.Save SaveMethod;
		internal AlvavexFormatInterface.Load LoadMethod;
		internal AlvavexFormatInterface.ShowPrintSetupDialog ShowPrintSetupDialogMethod;
		internal AlvavexFormatInterface.MailSend MailSendMethod;
		internal AlvavexFormatInterface.ShowPageSetupDialog ShowPageSetupDialogMethod;
		internal AlvavexFormatInterface.JobPrint JobPrintMethod;
		internal AlvavexFormatInterface.JobLoad JobLoadMethod;
		internal AlvavexFormatInterface.JobSave JobSaveMethod;
		internal AlvavexFormatInterface.JobConvert JobConvertMethod;
		internal AlvavexFormatInterface.JobMailSend JobMailSendMethod;
		internal AlvavexFormatInterface.JobShowPrintDialog JobShowPrintDialogMethod;
		internal AlvavexFormatInterface.JobShowPrintSetupDialog JobShowPrintSetupDialogMethod;
		internal AlvavexFormatInterface.JobShowPageSetupDialog JobShowPageSetupDialogMethod;
		#endregion

		#region instance access
		/// <summary>
		/// Each access builds a new instance, so every wrapper object loads and binds its own set
		/// of delegates rather than sharing one.
		/// </summary>
		public static AlvavexFormatInterface Interface
		{
			get
			{
				return new AlvavexFormatInterface();
			}
		}
		#endregion

		#region ComodBaseInterface Members

		/// <summary>
		/// Get the ALVAVEXSys print companion module name and path
		/// </summary>
		protected override string ModulePathAndName
		{
			get
			{
				// A custom path skips the bitness choice entirely. The caller must then supply a
				// module whose bitness matches the process, or loading fails.
				if( string.IsNullOrEmpty( this._customModulePathAndName ) )
				{
					// IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one. A native module
					// can only be loaded into a process of the same bitness.
					switch( IntPtr.Size )
					{
						case 4:
						{
							return "cibprt32.dll";
						}
						case 8: // x64
						{
							return "cibprt64.dll";
						}
						// Any other pointer size falls back to the 32-bit module name.
						default: // in doubt x86
						{
							return "cibprt32.dll";
						}
					}
				}
				else
				{
					return this._customModulePathAndName;
				}
			}
		}

		/// <summary>
		/// Get the name of the exported print DLL job creation function
		/// </summary>
		protected override string FunctionNameJobCreate
		{
			get { return _funcName_JobCreate; }
		}

		/// <summary>
		/// Get the name of the exported print DLL job release function
		/// </summary>
		protected override string FunctionNameJobFree
		{
			get { return _funcName_JobFree; }
		}

		/// <summary>
		/// Get the name of the exported print DLL job property retrieval function
		/// </summary>
		protected override string FunctionNameJobGetProperty
		{
			get { return _funcName_JobGetProperty; }
		}

		/// <summary>
		/// Get the name of the exported print DLL job property set function
		/// </summary>
		protected override string FunctionNameJobSetProperty
		{
			get { return _funcName_JobSetProperty; }
		}

		/// <summary>
		/// Get the name of the exported print DLL job get error function
		/// </summary>
		protected override string FunctionNameJobGetError
		{
			get { return _funcName_JobGetError; }
		}

		/// <summary>
		/// Get the name of the exported print DLL job get error text function
		/// </summary>
		protected override string FunctionNameJobGetErrorText
		{
			get { return _funcName_JobGetErrorText; }
		}

		/// <summary>
		/// Get the name of the exported print DLL property set function
		/// </summary>
		protected override string FunctionNameSetProperty
		{
			get { return _funcName_SetProperty; }
		}

		/// <summary>
		/// Get the name of the exported print DLL property get function
		/// </summary>
		protected override string FunctionNameGetProperty
		{
			get { return _funcName_GetProperty; }
		}

		/// <summary>
		/// Get the name of the exported print DLL last error retrieval function
		/// </summary>
		protected override string FunctionNameGetLastError
		{
			get { return _funcName_GetLastError; }
		}

		/// <summary>
		/// Get the name of the exported print DLL last error text retrieval function
		/// </summary>
		protected override string FunctionNameGetLastErrorText
		{
			get { return _funcName_GetLastErrorText; }
		}

		/// <summary>
		/// Get the name of the exported print DLL version retrieval function
		/// </summary>
		protected override string FunctionNameGetVersion
		{
			get { return _funcName_GetVersion; }
		}

		/// <summary>
		/// Get function name of version text function
		/// </summary>
		protected override string FunctionNameGetVersionText
		{
			get { return _funcName_GetVersionText; }
		}

		/// <summary>
		/// Initialize the ComodBaseInterface class instance with the given module name
		/// </summary>
		/// <param name="ModulePathAndName">Name and optionally path of the module to use</param>
		/// <param name="JobInterfaceAvailable">Flag showing whether a job interface could be established for the initialized module</param>
		public override void Initialize( string ModulePathAndName, out bool JobInterfaceAvailable )
		{
			// load DLL and invoke common methods
			this.initializeCommonMethods( ModulePathAndName, out JobInterfaceAvailable );

			// bind module specific functions to delegates
			IntPtr proc = IntPtr.Zero;
			// Export addresses are not checked before use. Marshal.GetDelegateForFunctionPointer
			// throws on a zero pointer, so every export in this block must exist in the module.
			proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_Print );
			PrintMethod = ( Print ) Marshal.GetDelegateForFunctionPointer( proc, typeof( Print ) );
			proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_ShowPrintDialog );
			ShowPrintDialogMethod = ( ShowPrintDialog ) Marshal.GetDelegateForFunctionPointer( proc, typeof( ShowPrintDialog ) );
			proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_GetErrorText );
			GetErrorTextMethod = ( GetErrorText ) Marshal.GetDelegateForFunctionPointer( proc, typeof( GetErrorText ) );
			proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_Save );
			SaveMethod = ( Save ) Marshal.GetDelegateForFunctionPointer( proc, typeof( Save ) );
			proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_Load );
			LoadMethod = ( Load ) Marshal.GetDelegateForFunctionPointer( proc, typeof( Load ) );
			proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_ShowPrintSetupDialog );
			ShowPrintSetupDialogMethod = ( ShowPrintSetupDialog ) Marshal.GetDelegateForFunctionPointer( proc, typeof( ShowPrintSetupDialog ) );
			proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_MailSend );
			MailSendMethod = ( MailSend ) Marshal.GetDelegateForFunctionPointer( proc, typeof( MailSend ) );
			proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_ShowPageSetupDialog );
			ShowPageSetupDialogMethod = ( ShowPageSetupDialog ) Marshal.GetDelegateForFunctionPointer( proc, typeof( ShowPageSetupDialog ) );
			// Job exports are bound only when the job interface exists. Otherwise these delegate
			// fields stay null, and calling them throws NullReferenceException.
			if( JobInterfaceAvailable )
			{
				proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_JobPrint );
				JobPrintMethod = ( JobPrint ) Marshal.GetDelegateForFunctionPointer( proc, typeof( JobPrint ) );
				proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_JobShowPrintDialog );
				JobShowPrintDialogMethod = ( JobShowPrintDialog ) Marshal.GetDelegateForFunctionPointer( proc, typeof( JobShowPrintDialog ) );
				proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_JobGetErrorText );
				JobGetErrorTextMethod = ( JobGetErrorText ) Marshal.GetDelegateForFunctionPointer( proc, typeof( JobGetErrorText ) );
				proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_JobSave );
				JobSaveMethod = ( JobSave ) Marshal.GetDelegateForFunctionPointer( proc, typeof( JobSave ) );
				proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_JobLoad );
				JobLoadMethod = ( JobLoad ) Marshal.GetDelegateForFunctionPointer( proc, typeof( JobLoad ) );
				proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_JobShowPrintSetupDialog );
				JobShowPrintSetupDialogMethod = ( JobShowPrintSetupDialog ) Marshal.GetDelegateForFunctionPointer( proc, typeof( JobShowPrintSetupDialog ) );
				proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_JobMailSend );
				JobMailSendMethod = ( JobMailSend ) Marshal.GetDelegateForFunctionPointer( proc, typeof( JobMailSend ) );
				proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_JobShowPageSetupDialog );
				JobShowPageSetupDialogMethod = ( JobShowPageSetupDialog ) Marshal.GetDelegateForFunctionPointer( proc, typeof( JobShowPageSetupDialog ) );
				proc = DynamicInvocation.GetProcAddress( this._moduleHandle, _funcName_JobConvert );
				JobConvertMethod = ( JobConvert ) Marshal.GetDelegateForFunctionPointer( proc, typeof( JobConvert ) );
			}
		}

		/// <summary>
		/// Initializer for static export lookup
		/// </summary>
		/// <remarks>This method exists for migrating into a static DLL import approach instead of invoking methods dynamically.</remarks>
		protected override void initStaticMethods()
		{

		}
		#endregion

		/// <summary>
		/// Default constructor 
		/// </summary>
		public AlvavexFormatInterface( )
		{
		}
	}
}
