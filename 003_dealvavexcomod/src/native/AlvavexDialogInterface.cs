using System;
using System.Text;
using System.Runtime.InteropServices;

namespace de.alvavex.comod.native
{
	/// <summary>
	/// Binds the exports of a native dialog library to typed delegates. Each constant below is an
	/// export name, and Initialize looks each one up in the loaded module and stores the resulting
	/// delegate in the matching field. The overridden name properties hand some of the same names
	/// to the base class. Every delegate field stays null until Initialize has run on this
	/// instance.
	/// </summary>
	internal class AlvavexDialogInterface : ComodBaseInterface
	{
		/// <summary>
		/// Export names are matched exactly when looked up, so a spelling change here makes that
		/// lookup fail in Initialize. The property, last-error and version-number names are used
		/// twice: by Initialize and by the overridden FunctionName properties.
		/// </summary>
		private const string _funcName_SetProperty = "AlvavexDGSetProperty";
        private const string _funcName_GetProperty = "AlvavexDGGetProperty";
        private const string _funcName_GetLastError = "AlvavexGetLastError";
        private const string _funcName_GetErrorText = "AlvavexGetDGErrorString";
        private const string _funcName_GetVersion = "GetDialogVersion";
        /// <summary>
        /// Unlike the other names, this one is never looked up in Initialize; it reaches the base
        /// class only through FunctionNameGetVersionText.
        /// </summary>
        private const string _funcName_GetVersionText = "AlvavexPrGetVersionText";
        private const string _funcName_NewBrowser = "AlvavexNewBrowser";
        private const string _funcName_RemoveBrowser = "AlvavexRemoveBrowser";
        private const string _funcName_PosHTMLWindow = "AlvavexPosHTMLWindow";
        private const string _funcName_LoadHTML = "AlvavexLoadHtml";
        private const string _funcName_ReloadHTML = "AlvavexReloadHTML";
        private const string _funcName_CloseHTML = "AlvavexCloseHTML";
        private const string _funcName_LoadCSV = "AlvavexLoadCSV";
        private const string _funcName_SaveCSV = "AlvavexSaveCSV";
        private const string _funcName_DoModal = "AlvavexDoModal";
        private const string _funcName_RemoveData = "AlvavexRemoveData";
        private const string _funcName_SetWorkspace = "AlvavexSetDGWorkSpace";
        private const string _funcName_SetOption = "AlvavexSetDGOption";
        private const string _funcName_DoPlausiCheck = "AlvavexDoPlausiCheck";
        private const string _funcName_ChangedValues = "AlvavexChangedValues";
        private const string _funcName_DoModeless = "AlvavexDoModeless";
        private const string _funcName_ExecuteAction = "AlvavexExecuteAction";
        private const string _funcName_GetOption = "AlvavexGetDGOption";
        private const string _funcName_Page = "AlvavexPage";
        private const string _funcName_SetBrowser = "AlvavexSetBrowser";

		/// <summary>
		/// Each field is assigned once in Initialize from the export named by the matching
		/// constant. Invoking one before Initialize throws NullReferenceException, because the
		/// field is still null.
		/// </summary>
		internal GetErrorText GetErrorTextMethod;
		internal NewBrowser NewBrowserMethod;
		internal RemoveBrowser RemoveBrowserMethod;
		internal PosHTMLWindow PosHTMLWindowMethod;
		internal LoadHtml LoadHtmlMethod;
		internal ReloadHtml ReloadHtmlMethod;
		internal CloseHtml CloseHtmlMethod;
		internal LoadCSV LoadCSVMethod;
		internal SaveCSV SaveCSVMethod;
		internal DoModal DoModalMethod;
		internal RemoveData RemoveDataMethod;
		internal SetDGWorkSpace SetDGWorkSpaceMethod;
		internal SetDGOption SetDGOptionMethod;
		internal DoPlausiCheck DoPlausiCheckMethod;
		internal ChangedValues ChangedValuesMethod;
		internal DoModeless DoModelessMethod;
		internal ExecuteAction ExecuteActionMethod;
		internal GetDGOption GetDGOptionMethod;
		internal Page PageMethod;
		internal SetBrowser SetBrowserMethod;
        internal GetDialogVersion GetDialogVersionMethod;
        internal SetDialogProperty SetDialogPropertyMethod;
        internal GetDialogProperty GetDialogPropertyMethod;
        internal GetDialogLastError GetDialogLastErrorMethod;

		/// <summary>
		/// Returns a fresh, uninitialized instance on every read, so two reads never share bound
		/// delegates. Keep the instance you call Initialize on and make later calls through that
		/// same instance.
		/// </summary>
		public static AlvavexDialogInterface Interface {
			get {
				return new AlvavexDialogInterface();
			}
		}

		/// <summary>
		/// A custom path wins whenever it is non-null and non-empty; otherwise a bare file name is
		/// returned.
		/// </summary>
		protected override string ModulePathAndName {
			get {
				if ( string.IsNullOrEmpty( _customModulePathAndName ) )
				{
					// Every pointer size yields the same file name: 4 in a 32-bit process, 8 in a
					// 64-bit one, or any other value.
					switch ( IntPtr.Size )
					{
						case 4:
							return "cibdialg.dll";
						case 8:
							return "cibdialg.dll";
						default:
							return "cibdialg.dll";
					}
				}

				return _customModulePathAndName;
			}
		}

		/// <summary>
		/// This module exposes no job functions. Each of the six Job name properties throws
		/// NotSupportedException, so any caller that reads them for this interface fails at that
		/// read.
		/// </summary>
		protected override string FunctionNameJobCreate {
			get {
				throw new NotSupportedException();
			}
		}

		protected override string FunctionNameJobFree {
			get {
				throw new NotSupportedException();
			}
		}

		protected override string FunctionNameJobGetProperty {
			get {
				throw new NotSupportedException();
			}
		}

		protected override string FunctionNameJobSetProperty {
			get {
				throw new NotSupportedException();
			}
		}

		protected override string FunctionNameJobGetError {
			get {
				throw new NotSupportedException();
			}
		}

		protected override string FunctionNameJobGetErrorText {
			get {
				throw new NotSupportedException();
			}
		}
		
		protected override string FunctionNameSetProperty {
			get {
				return _funcName_SetProperty;
			}
		}
		
		protected override string FunctionNameGetProperty {
			get {
				return _funcName_GetProperty;
			}
		}
		
		protected override string FunctionNameGetLastError {
			get {
				return _funcName_GetLastError;
			}
		}
		
		/// <summary>
		/// No export is named for last-error text here. Error text is read through
		/// GetErrorTextMethod instead, which takes a handle, the error value and a buffer sized by
		/// the caller.
		/// </summary>
		protected override string FunctionNameGetLastErrorText {
			get {
				throw new NotSupportedException();
			}
		}
		
		/// <summary>
		/// The export named here is also bound directly as GetDialogVersionMethod in Initialize,
		/// with its own unsigned return type.
		/// </summary>
		protected override string FunctionNameGetVersion {
        	get {	return _funcName_GetVersion;    }
		}
		
		protected override string FunctionNameGetVersionText {
        	get {	return _funcName_GetVersionText;    }
		}

		/// <summary>
		/// Runs the common setup first, because every lookup below reads _moduleHandle. Each
		/// returned address is converted with Marshal.GetDelegateForFunctionPointer, which throws
		/// ArgumentNullException on a zero address. If any lookup returns zero, Initialize stops
		/// there and every field after it stays null.
		/// </summary>
		public override void Initialize( string ModulePathAndName, out bool JobInterfaceAvailable )
		{
			initializeCommonMethods( ModulePathAndName, out JobInterfaceAvailable );
			// funcAdress is reused for each lookup; its value matters only until the cast that
			// follows it.
			var funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_GetErrorText
				);
			// The Type passed to GetDelegateForFunctionPointer must be the delegate type being
			// cast to. A mismatched pair still compiles, but throws InvalidCastException at run
			// time.
			GetErrorTextMethod = (GetErrorText)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( GetErrorText ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_NewBrowser
				);
			NewBrowserMethod = (NewBrowser)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( NewBrowser ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_RemoveBrowser
				);
			RemoveBrowserMethod = (RemoveBrowser)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( RemoveBrowser ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_PosHTMLWindow
				);
			PosHTMLWindowMethod = (PosHTMLWindow)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( PosHTMLWindow ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_LoadHTML
				);
			LoadHtmlMethod = (LoadHtml)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( LoadHtml ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_ReloadHTML
				);
			ReloadHtmlMethod = (ReloadHtml)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( ReloadHtml ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_CloseHTML
				);
			CloseHtmlMethod = (CloseHtml)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( CloseHtml ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_LoadCSV
				);
			LoadCSVMethod = (LoadCSV)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( LoadCSV ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_SaveCSV
				);
			SaveCSVMethod = (SaveCSV)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( SaveCSV ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_DoModal
				);
			DoModalMethod = (DoModal)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( DoModal ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_RemoveData
				);
			RemoveDataMethod = (RemoveData)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( RemoveData ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_SetWorkspace
				);
			SetDGWorkSpaceMethod = (SetDGWorkSpace)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( SetDGWorkSpace ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_SetOption
				);
			SetDGOptionMethod = (SetDGOption)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( SetDGOption ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_DoPlausiCheck
				);
			DoPlausiCheckMethod = (DoPlausiCheck)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( DoPlausiCheck ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_ChangedValues
				);
			ChangedValuesMethod = (ChangedValues)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( ChangedValues ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_DoModeless
				);
			DoModelessMethod = (DoModeless)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( DoModeless ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_ExecuteAction
				);
			ExecuteActionMethod = (ExecuteAction)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( ExecuteAction ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_GetOption
				);
			GetDGOptionMethod = (GetDGOption)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( GetDGOption ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_Page
				);
			PageMethod = (Page)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( Page ) );
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_SetBrowser
				);
			SetBrowserMethod = (SetBrowser)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( SetBrowser ) );
                
			// These four exports are the same names the base class receives through
			// FunctionNameGetVersion, FunctionNameGetProperty, FunctionNameSetProperty and
			// FunctionNameGetLastError. Binding them here as well gives delegates with the
			// signatures declared in this class.
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_GetVersion
				);
			GetDialogVersionMethod = (GetDialogVersion)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( GetDialogVersion ) );
                
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_GetProperty
				);
			GetDialogPropertyMethod = (GetDialogProperty)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( GetDialogProperty ) );
                
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_SetProperty
				);
			SetDialogPropertyMethod = (SetDialogProperty)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( SetDialogProperty ) );
                
			funcAdress = de.alvavex.comod.common.DynamicInvocation.GetProcAddress(
				_moduleHandle,
				_funcName_GetLastError
				);
			GetDialogLastErrorMethod = (GetDialogLastError)
				Marshal.GetDelegateForFunctionPointer( funcAdress, typeof( GetDialogLastError ) );
		}

		/// <summary>
		/// Left empty: all binding for this module happens in Initialize, which receives the module
		/// path.
		/// </summary>
		protected override void initStaticMethods()
		{
		}

		/// <summary>
		/// Constructs without loading anything. The module and every delegate come only from a
		/// later Initialize call.
		/// </summary>
		public AlvavexDialogInterface()
		{
		}


		/// <summary>
		/// No delegate here carries UnmanagedFunctionPointer, so the default calling convention
		/// (Winapi, which is stdcall on 32-bit Windows) applies and String parameters marshal as
		/// ANSI. IntPtr carries integer arguments and results so they match the native word size in
		/// both 32- and 64-bit processes. For the buffer, pass the StringBuilder's capacity as the
		/// length, for example new StringBuilder(256) with new IntPtr(256), so the length given to
		/// native code never exceeds the buffer.
		/// </summary>
		internal delegate IntPtr GetErrorText( IntPtr handle, IntPtr Error, StringBuilder TextBuffer, IntPtr BufferLength );
		/// <summary>
		/// Takes no arguments; its IntPtr result is the only output.
		/// </summary>
		internal delegate IntPtr NewBrowser();
		internal delegate IntPtr RemoveBrowser( IntPtr Handle );
		/// <summary>
		/// Position and size are each passed as a pointer-sized integer, for example new
		/// IntPtr(100) for x.
		/// </summary>
		internal delegate IntPtr PosHTMLWindow( IntPtr Handle, IntPtr x, IntPtr y, IntPtr w, IntPtr h );
		/// <summary>
		/// Takes the two file paths as ANSI strings, alongside three raw window and instance
		/// handles passed as IntPtr values.
		/// </summary>
		internal delegate IntPtr LoadHtml( IntPtr Handle, IntPtr HWnd, String HtmlFile, String RulesFile, IntPtr HInstance, IntPtr HPrevInstance );
		internal delegate IntPtr ReloadHtml( IntPtr Handle );
		internal delegate IntPtr CloseHtml( IntPtr Handle );
		/// <summary>
		/// IsMultiCsv is a pointer-sized integer rather than a bool, so wrap the number in an
		/// IntPtr. CodePage travels as a string.
		/// </summary>
		internal delegate IntPtr LoadCSV( IntPtr Handle, String CsvFile, IntPtr IsMultiCsv, String CodePage );
		internal delegate IntPtr SaveCSV( IntPtr Handle, String CsvFile, String CodePage );
		/// <summary>
		/// The buffer rule from GetErrorText applies to ControlName and ControlNameLength.
		/// </summary>
		internal delegate IntPtr DoModal( IntPtr Handle, StringBuilder ControlName, IntPtr ControlNameLength );
		/// <summary>
		/// The only export here declared with no return value, so the caller gets no result from
		/// it.
		/// </summary>
		internal delegate void RemoveData( IntPtr Handle );
		internal delegate IntPtr SetDGWorkSpace( IntPtr Handle, String WorkSpace );
		internal delegate IntPtr SetDGOption( IntPtr Handle, String OptionName, String OptionValue );
		internal delegate IntPtr DoPlausiCheck( IntPtr Handle );
		internal delegate IntPtr ChangedValues( IntPtr Handle );
		/// <summary>
		/// StopCallback and Hook are raw pointers. A pointer made with
		/// Marshal.GetFunctionPointerForDelegate stays valid only while its delegate stays
		/// referenced, so keep that delegate alive for as long as native code may call it.
		/// </summary>
		internal delegate IntPtr DoModeless( IntPtr Handle, IntPtr StopCallback, IntPtr Hook );
		internal delegate IntPtr ExecuteAction( IntPtr Handle, String RulAction );
		/// <summary>
		/// Same buffer rule as GetErrorText, applied to OptionValue and OptionBufferLength.
		/// </summary>
		internal delegate IntPtr GetDGOption( IntPtr Handle, String OptionName, StringBuilder OptionValue, IntPtr OptionBufferLength );
		internal delegate IntPtr Page( IntPtr Handle, IntPtr UpDown );
		/// <summary>
		/// Its first argument is DialogBrowsers rather than a dialog handle.
		/// </summary>
		internal delegate IntPtr SetBrowser( IntPtr DialogBrowsers, String exeName, String Arguments );
		/// <summary>
		/// The only delegate here with an unsigned UIntPtr result; every other delegate returns
		/// IntPtr or nothing.
		/// </summary>
		internal delegate UIntPtr GetDialogVersion();
		/// <summary>
		/// Unlike SetDGOption, which passes its value as a string, this passes the value as a
		/// single pointer-sized IntPtr.
		/// </summary>
		internal delegate IntPtr SetDialogProperty( IntPtr Handle, String PropertyName, IntPtr PropertyValue );
		/// <summary>
		/// The value comes back through caller-owned memory at PropertyValue, with its size in
		/// PropertyValueBufferLength. If you allocate it with Marshal.AllocHGlobal(n), pass new
		/// IntPtr(n) as the length and release it afterwards with FreeHGlobal.
		/// </summary>
		internal delegate IntPtr GetDialogProperty( IntPtr Handle, String PropertyName, IntPtr PropertyValue, IntPtr PropertyValueBufferLength );
		internal delegate IntPtr GetDialogLastError( IntPtr Handle );
		
	}
}

namespace de.alvavex.comod
{
	/// <summary>
	/// Key names for the dialog component, kept as plain strings. The fields are public static and
	/// not readonly, so an assignment anywhere changes the key that every later reader sees. All
	/// keys use the DG prefix except ReadOnlyColor.
	/// </summary>
	public static class IAlvavexDialog
	{
		public static string Property_AllowEmptyRadios = "DGAllowEmptyRadios";
		public static string Property_BackgroundColor = "DGBackgroundColor";
		public static string Property_DialogHwnd = "DGDialogWindowHwnd";
		public static string Property_DisableColor = "DGDisableColor";
		public static string Property_FocusColor = "DGFocusColor";
		public static string Property_FormatInts = "DGFormatInts";
		public static string Property_HtmlTitle = "DGHtmlTitle";
		public static string Property_HtmlBackgroundColor = "DGHtmlBackgroundColor";
		public static string Property_HtmlTableBackgroundColor = "DGHtmlTableBackgroundColor";
		public static string Property_IgnoreNotExistingIncludeRuls = "DGIgnoreNotExistingIncludeRuls";
		public static string Property_MessageBox = "DGMessageBox";
		/// <summary>
		/// This key uses the RD prefix, unlike its neighbours, so send it exactly as it is written
		/// here.
		/// </summary>
		public static string Property_ReadOnlyColor = "RDReadOnlyColor";
		public static string Property_ResetDisabledValues = "DGResetDisabledValues";
		public static string Property_HelpOnRightClick = "DGRightClickHelp";
		public static string Property_SetFilledControlsDisabledOnDefault = "DGSetFilledControlsDisabledOnDefault";
		public static string Property_SetFilledControlsReadOnlyOnDefault = "DGSetFilledControlsReadOnlyOnDefault";
		public static string Property_SetFunctionKey = "DGSetKeyFunction";
		public static string Property_LookAndFeel = "DGSetLookAndFeel";
		public static string Property_PlausiCheck = "DGSetPlausiCheck";
		public static string Property_ShowHiddenInputTags = "DGShowHiddenInputTags";
		public static string Property_ShowWarnings = "DGShowWarnings";
		public static string Property_StatusBarBackColor = "DGStatusBarBkColor";
		public static string Property_TabEmptyOnly = "DGTabEmptyControl";
		public static string Property_ToolTipSeconds = "DGToolTipSeconds";
		public static string Property_UseDuplicationButtons = "DGUseDuplicationButtons";
		public static string Property_WordWrap = "DGWordWrap";
		/// <summary>
		/// The callback keys follow the DGOn…CB pattern; the exception is DGAfterOnTableCB, which
		/// starts with DGAfter.
		/// </summary>
		public static string Property_CallbackOnEnter = "DGOnEnterCB";
		public static string Property_CallbackOnAttributeChange = "DGOnAttributeChangeCB";
		public static string Property_CallbackOnDefault = "DGOnDefaultCB";
		public static string Property_CallbackOnInit = "DGOnInitCB";
		public static string Property_CallbackOnValue = "DGOnValueCB";
		public static string Property_CallbackOnLeave = "DGOnLeaveCB";
		public static string Property_CallbackOnTable = "DGOnTableCB";
		public static string Property_CallbackAfterOnTable = "DGAfterOnTableCB";
		public static string Property_CallbackOnTextboxPopup = "DGOnTextboxPopupCB";
		public static string Property_CallbackOnTextboxEntry = "DGOnTextboxEntryCB";
	}


	/// <summary>
	/// These are key names for the document formatting component. Several of them match key names
	/// in IAlvavexJob and IAlvavexOcr, and those keys are sent as identical strings.
	/// </summary>
	public static class IAlvavexFormat
	{
		public static string Property_ResetAllPropertiesToDefault = "";
		/// <summary>
		/// As in IAlvavexDialog, these fields are assignable static strings, and each reader gets
		/// whatever value the field holds at that moment.
		/// </summary>
		public static string Property_AbortDialog = "AbortDlg";
		public static string Property_BarcodeFilename = "BarcodeFilename";
		public static string Property_BackgroundFilenmae = "BackgroundFilename";
		public static string Property_BlockSize = "BlockSize";
		public static string Property_CallerApplicationName = "CallerApplicationname";
		public static string Property_ConfigFilename = "ConfigFilename";
		public static string Property_DefaultFont = "DefaultFont";
		public static string Property_DefaultFontSize = "DefaultFontSize";
		public static string Property_DocumentID = "DocumentId";
		public static string Property_DocumentUsedFonts = "DocumentUsedFonts";
		public static string Property_DocumentUsedOriginFonts = "DocumentUsedOriginFonts";
		public static string Property_DocumentUsedPaperFormats = "DocumentUsedPaperFormats";
		public static string Property_DuplexPrint = "DuplexPrint";
		public static string Property_DuplexPrint2 = "DuplexPrint2";
		public static string Property_EncryptEnableAssembling = "EncryptEnableAssembling";
		public static string Property_EncryptEnableClipboard = "EncryptEnableClipboard";
		public static string Property_EncryptEnableExtract = "EncryptEnableExtract";
		public static string Property_EncryptEnableForms = "EncryptEnableForms";
		public static string Property_EncryptEnableModifying = "EncryptEnableModifying";
		public static string Property_EncryptEnableNotes = "EncryptEnableNotes";
		public static string Property_EncryptEnablePrinting = "EncryptEnablePrinting";
		public static string Property_EncryptOwnerPassword = "EncryptOwnerPassword";
		public static string Property_EncryptUserPassword = "EncryptUserPassword";
		public static string Property_EvenOdd = "EvenOdd";
		public static string Property_FaxAvailable = "FaxAvailable";
		public static string Property_FaxOnly = "FaxOnly";
		public static string Property_FileFontFilter = "FileFontFilter";
		public static string Property_FirstPageNumber = "FirstPageNumber";
		public static string Property_FontWorkspace = "FontWorkSpace";
		public static string Property_IncludeText = "IncludeText";
		public static string Property_InputCodepage = "InputCodepage";
		public static string Property_InputFilename = "InputFilename";
		public static string Property_InputFormat = "InputFormat";
		public static string Property_InputMemoryAddress = "InputMemoryAddress";
		public static string Property_LibraryFilenameChart = "LibraryFilenameChart";
		public static string Property_LicenseCompany = "LicenseCompany";
		public static string Property_LicenseInfo = "LicenseInfo";
		public static string Property_LicenseKey = "LicenseKey";
		public static string Property_LogoFilename = "LogoFilename";
		public static string Property_MemoryOutputUserdata = "MemoryOutputUserdata";
		/// <summary>
		/// The key spells "Metafilename" with a lowercase f, while its field name does not. Use the
		/// field rather than retyping the string.
		/// </summary>
		public static string Property_MetaFilename = "Metafilename";
		public static string Property_ModuleName = "ModuleName";
		public static string Property_MultiRtfIndex = "MultiRtfIndex";
		public static string Property_MultiRtfNumPaging = "MultiRtfNumPaging";
		public static string Property_MultiRtfPending = "MultiRtfPending";
		public static string Property_MultiRtfSingleOutput = "MultiRtfSingleOutput";
		public static string Property_NationalDigits = "NationalDigits";
		public static string Property_OutputFilename = "OutputFilename";
		public static string Property_OutputFormat = "OutputFormat";
		public static string Property_PageSelection = "PageSelection";
		public static string Property_PageCurrent = "PageCurrent";
		public static string Property_PageEnd = "PageEnd";
		public static string Property_PageStart = "PageStart";
		public static string Property_PageStatus = "PageStatus";
		public static string Property_ParentWindowHandle = "ParentHwnd";
		public static string Property_PrintCopies = "PrintCopies";
		public static string Property_PrinterAvailable = "PrinterAvailable";
		public static string Property_PrinterChanged = "PrinterChanged";
		public static string Property_PrinterLocalisation = "PrinterLocalisation";
		public static string Property_PrintedPageCount = "PrintedPageCount";
		public static string Property_PrinterName = "PrinterName";
		public static string Property_PrintToFile = "PrintToFile";
		public static string Property_ProductLicense = "ProductLicense";
		public static string Property_RemoveFile = "RemoveFile";
		public static string Property_ReverseOrder = "ReverseOrder";
		public static string Property_ShowFields = "ShowFields";
		public static string Property_ShowFieldInformation = "ShowFieldInformation";
		public static string Property_ShowHiddenText = "ShowHiddenText";
		/// <summary>
		/// The key's casing, "ShownonprintableCharacters", differs from its field name. Referencing
		/// the field keeps the exact spelling.
		/// </summary>
		public static string Property_ShowNonPrintableCharacters = "ShownonprintableCharacters";
		public static string Property_SortedPrint = "SortedPrint";
		public static string Property_TraceFilename = "TraceFilename";
		public static string Property_Versiontext = "Versiontext";
		public static string Property_Word6PositionFrame = "Word6PositionFrame";
		public static string Property_WorkSpace = "WorkSpace";
		public static string Property_XHeight = "XHeight";
		public static string Property_XResolution = "XResolution";
		public static string Property_YHeight = "YHeight";
		public static string Property_YResolution = "YResolution";
		public static string Property_OS2_Drivdata = "Drivdata";
		public static string Property_WIN_Devmode = "Devmode";
		/// <summary>
		/// The callback keys in this class end in Callback or Pointer, rather than the CB suffix
		/// used by the dialog keys.
		/// </summary>
		public static string Property_CallbackMemoryOutput = "MemoryOutputCallback";
		public static string Property_CallbackBackground = "BackgroundCallback";
		public static string Property_CallbackPointer = "CallbackPointer";
		public static string Property_CallbackUser = "UserCallback";
		public static string Property_CallbackUserPointer = "UserCallbackPointer";
	}
    
    
	/// <summary>
	/// These are key names for the job component. Their strings overlap with IAlvavexFormat, for
	/// example ConfigFilename and WorkSpace.
	/// </summary>
	public static class IAlvavexJob
	{
		public static string Property_ConfigFilename = "ConfigFilename";
		public static string Property_ModuleVersion = "ModuleVersion";
		public static string Property_LicenseCompany = "LicenseCompany";
		public static string Property_LicenseKey = "LicenseKey";
		public static string Property_InputData = "InputData";
		public static string Property_InputDataLength4 = "InputDataLength4";
		public static string Property_InputMemoryAddress = "InputMemoryAddress";
		/// <summary>
		/// The field name reverses the word order of its key. The string itself,
		/// "MemoryOutputCallback", is the same as in IAlvavexFormat.
		/// </summary>
		public static string Property_CallbackMemoryOutput = "MemoryOutputCallback";
		/// <summary>
		/// The field ends in UserData, but the key is "MemoryOutputUserdata", the same string as
		/// IAlvavexFormat's key.
		/// </summary>
		public static string Property_MemoryOutputUserData = "MemoryOutputUserdata";
		public static string Property_OutputMode = "OutputMode";
		public static string Property_InputFilename = "InputFilename";
		public static string Property_OutputFilename = "OutputFilename";
		public static string Property_OutputUrl = "OutputUrl";
		public static string Property_WorkSpace = "WorkSpace";
		public static string Property_InputEncoding = "InputEncoding";
		public static string Property_OutputEncoding = "OutputEncoding";
		public static string Property_InputCharset = "InputCharset";
		public static string Property_OutputCharset = "OutputCharset";
		public static string Property_ContentType = "ContentType";
	}


	/// <summary>
	/// Key names for the OCR component. InputFilename, InputMemoryAddress and WorkSpace are the
	/// same strings as in IAlvavexFormat and IAlvavexJob.
	/// </summary>
	public static class IAlvavexOcr
	{
		public static string Property_InputFilename = "InputFilename";
		public static string Property_InputMemoryAddress = "InputMemoryAddress";
		public static string Property_BarcodeType = "BarcodeType";
		public static string Property_BarcodeValue = "BarcodeValue";
		public static string Property_BarcodeTimeout = "BarcodeTimeout";
		public static string Property_OCRLibraryName = "OCRLibraryName";
		public static string Property_Language = "Language";
		public static string Property_OcrResult = "OcrResult";
		/// <summary>
		/// The field is spelled Property_Workspace, but its key is "WorkSpace", matching the other
		/// classes.
		/// </summary>
		public static string Property_Workspace = "WorkSpace";
	}
}
