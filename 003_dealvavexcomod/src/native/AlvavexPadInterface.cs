/*
 * Binds the exported functions of a native signature-pad module to managed delegates that other
 * code calls through an instance of this class. The inherited base class takes this module's file
 * name and the export names that are common to both native modules. Initialize first calls
 * initializeCommonMethods, which reports whether the per-job functions exist. It then resolves
 * each pad-specific export by name from the inherited module handle and wraps it in its delegate
 * type. The global functions are always bound. The variants with a job id as their first argument
 * are bound only when the per-job flag is true, and otherwise stay null. Reading Interface returns
 * a fresh instance, and Initialize must run on it before any delegate is used.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Text;
using de.alvavex.comod.common;

// Wrapper class for AlvavexPad

namespace de.alvavex.comod.native
{
	/// <summary>
	/// Holds one delegate field per pad export, each of them null until Initialize assigns it.
	/// </summary>
	internal class AlvavexPadInterface : ComodBaseInterface
	{
		// name of the exported functions
		private const string _funcName_Init = "AlvavexPadInit";
		/// <summary>
		/// Lookups go by exact name, so these strings must match the native export names character
		/// for character.
		/// </summary>
		private const string _funcName_DeInit = "AlvavexPadDeInit";
		private const string _funcName_IsPadAvailable = "AlvavexPadIsPadAvailable";
		private const string _funcName_RegisterWindow = "AlvavexPadRegisterWindow";
		/// <summary>
		/// The export name spells "UnRegister" with a capital R, unlike the constant's name; the
		/// string is what the lookup uses.
		/// </summary>
		private const string _funcName_UnregisterWindow = "AlvavexPadUnRegisterWindow";
		private const string _funcName_StartSignature = "AlvavexPadStartSignature";
		private const string _funcName_StopSignature = "AlvavexPadStopSignature";
		private const string _funcName_SaveTiffToFile = "AlvavexPadSaveTiffToFile";
		private const string _funcName_SaveDibToFile = "AlvavexPadSaveDibToFile";
		private const string _funcName_SetProperty = "AlvavexPadSetProperty";
		private const string _funcName_GetProperty = "AlvavexPadGetProperty";
		private const string _funcName_GetLastErrorText = "AlvavexPadGetLastErrorText";
		private const string _funcName_GetBioData = "AlvavexPadGetBioData";

		/// <summary>
		/// These four functions work on signature data in a named file rather than on the live pad.
		/// </summary>
		private const string _funcName_AddSignature = "AlvavexPadAddSignature";
		private const string _funcName_DrawSignature = "AlvavexPadDrawSignature";
		private const string _funcName_GetSignData = "AlvavexPadGetSignData";
		private const string _funcName_GetNumberOfSignatures = "AlvavexPadGetNumberOfSignatures";

		private const string _funcName_GetVersion = "AlvavexPadGetVersion";
		private const string _funcName_GetErrorText = "AlvavexPadGetErrorText";
		private const string _funcName_GetLastError = "AlvavexPadGetLastError";

		/// <summary>
		/// Each Job-prefixed export mirrors a global function but acts on one job created through
		/// the base class's job functions.
		/// </summary>
		private const string _funcName_JobCreate = "AlvavexPadJobCreate";
		private const string _funcName_JobIsPadAvailable = "AlvavexPadJobIsPadAvailable";
		private const string _funcName_JobInit = "AlvavexPadJobInit";
		private const string _funcName_JobRegisterWindow = "AlvavexPadJobRegisterWindow";
		private const string _funcName_JobStartSignature = "AlvavexPadJobStartSignature";
		private const string _funcName_JobStopSignature = "AlvavexPadJobStopSignature";
		private const string _funcName_JobSaveTiffToFile = "AlvavexPadJobSaveTiffToFile";
		private const string _funcName_JobSaveDibToFile = "AlvavexPadJobSaveDibToFile";
		private const string _funcName_JobGetBioData = "AlvavexPadJobGetBioData";
		private const string _funcName_JobUnregisterWindow = "AlvavexPadJobUnRegisterWindow";
		private const string _funcName_JobDeInit = "AlvavexPadJobDeInit";
		private const string _funcName_JobFree = "AlvavexPadJobFree";
		private const string _funcName_JobSetProperty = "AlvavexPadJobSetProperty";
		private const string _funcName_JobGetProperty = "AlvavexPadJobGetProperty";
		private const string _funcName_JobGetError = "AlvavexPadJobGetError";
		private const string _funcName_JobGetErrorText = "AlvavexPadJobGetErrorText";

		private const string _funcName_JobAddSignature = "AlvavexPadJobAddSignature";
		private const string _funcName_JobGetSignData = "AlvavexPadJobGetSignData";
		private const string _funcName_JobDrawSignature = "AlvavexPadJobDrawSignature";
		private const string _funcName_JobHasDocumentChanged = "AlvavexPadJobHasDocumentChanged";
		private const string _funcName_JobGetNumberOfSignatures = "AlvavexPadJobGetNumberOfSignatures";

		// delegates of the exported functions
		internal delegate IntPtr Init(String pad);
		/// <summary>
		/// Every export returns a pointer-sized integer, so the result is 32 bits wide in a 32-bit
		/// process and 64 bits wide in a 64-bit one.
		/// </summary>
		internal delegate IntPtr DeInit();
		internal delegate IntPtr IsPadAvailable();
		/// <summary>
		/// The window handle and the x, y, w, h values are passed as IntPtr, so the rectangle
		/// values widen with the process bitness to match the native signature.
		/// </summary>
		internal delegate IntPtr RegisterWindow(IntPtr hWnd, IntPtr x, IntPtr y, IntPtr w, IntPtr h);
		internal delegate IntPtr UnRegisterWindow(IntPtr hWnd);
		internal delegate IntPtr StartSignature(IntPtr hWnd, IntPtr x, IntPtr y, IntPtr w, IntPtr h);
		internal delegate IntPtr StopSignature(IntPtr hWnd);
		internal delegate IntPtr SaveTiffToFile(String fileName);
		internal delegate IntPtr SaveDibToFile(String fileName);
		/// <summary>
		/// The first argument is a raw address and the second a pointer-sized length; the caller
		/// owns that memory, and it must stay valid for the duration of the call.
		/// </summary>
		internal delegate IntPtr GetBioData(IntPtr a_pBioDataPointer, IntPtr len);

		/// <summary>
		/// The info object is marshaled to the native side by reference and only in the In
		/// direction, so changes the native code makes are not copied back.
		/// </summary>
		internal delegate IntPtr AddSignature([In, MarshalAs(UnmanagedType.LPStruct)] AlvavexPadSignatureInfoStruct info);
		/// <summary>
		/// The bool is marshaled with the default rules for delegate parameters, and the drawing
		/// rectangle again travels as pointer-sized values.
		/// </summary>
		internal delegate IntPtr DrawSignature(IntPtr hwnd, String filename, IntPtr signum, bool inRealTime, IntPtr x, IntPtr y, IntPtr w, IntPtr h);
		/// <summary>
		/// The info, signNum and signCount values are handed to the native function unchanged as
		/// pointer-sized values.
		/// </summary>
		internal delegate IntPtr GetSignData(String fileName, IntPtr info, IntPtr signNum, IntPtr signCount);
		internal delegate IntPtr GetNumberOfSignatures(String fileName, IntPtr signCount);
		/// <summary>
		/// The caller sizes the StringBuilder and passes that size as BufferLength; the native code
		/// fills the buffer with the message text.
		/// </summary>
		internal delegate IntPtr GetErrorText(IntPtr Error, StringBuilder TextBuffer, IntPtr BufferLength);

		/// <summary>
		/// From here on each delegate takes the job id as its first argument, followed by the same
		/// arguments as its global counterpart.
		/// </summary>
		internal delegate IntPtr JobIsPadAvailable(IntPtr jobId);
		internal delegate IntPtr JobInit(IntPtr jobId, String pad);
		internal delegate IntPtr JobRegisterWindow(IntPtr jobId, IntPtr hWnd, IntPtr x, IntPtr y, IntPtr w, IntPtr h);
		internal delegate IntPtr JobStartSignature(IntPtr jobId, IntPtr hWnd, IntPtr x, IntPtr y, IntPtr w, IntPtr h);
		internal delegate IntPtr JobStopSignature(IntPtr jobId, IntPtr hWnd);
		internal delegate IntPtr JobSaveTiffToFile(IntPtr jobId, String fileName);
		internal delegate IntPtr JobSaveDibToFile(IntPtr jobId, String fileName);
		internal delegate IntPtr JobGetBioData(IntPtr jobId, IntPtr a_pBioDataPointer, IntPtr len);
		internal delegate IntPtr JobUnRegisterWindow(IntPtr jobId, IntPtr hWnd);
		internal delegate IntPtr JobDeInit(IntPtr jobId);

		internal delegate IntPtr JobGetSignData(IntPtr jobId, String fileName, IntPtr info, IntPtr signNum, IntPtr signCount);
		internal delegate IntPtr JobDrawSignature(IntPtr jobId, IntPtr hwnd, String filename, IntPtr signum, bool inRealTime, IntPtr x, IntPtr y, IntPtr w, IntPtr h);
		/// <summary>
		/// The file name and changeValue are passed unchanged; the native result comes back as the
		/// return value.
		/// </summary>
		internal delegate IntPtr JobHasDocumentChanged(IntPtr jobId, String filename, IntPtr changeValue);
		internal delegate IntPtr JobGetNumberOfSignatures(IntPtr jobId, String filename, IntPtr signCount);

		// delegate instances
		internal Init InitMethod = null;
		/// <summary>
		/// All of these fields are assigned together in Initialize and stay null until it has run.
		/// </summary>
		internal DeInit DeInitMethod = null;
		internal IsPadAvailable IsPadAvailableMethod = null;
		internal RegisterWindow RegisterWindowMethod = null;
		internal UnRegisterWindow UnRegisterWindowMethod = null;
		internal StartSignature StartSignatureMethod = null;
		internal StopSignature StopSignatureMethod = null;
		internal SaveTiffToFile SaveTiffToFileMethod = null;
		internal SaveDibToFile SaveDibToFileMethod = null;
		internal GetBioData GetBioDataMethod = null;
		internal AddSignature AddSignatureMethod = null;
		internal DrawSignature DrawSignatureMethod = null;
		internal GetSignData GetSignDataMethod = null;
		internal GetNumberOfSignatures GetNumberOfSignaturesMethod = null;
		internal GetErrorText GetErrorTextMethod = null;

		/// <summary>
		/// These per-job fields are assigned only when Initialize finds the job interface;
		/// otherwise they stay null and must be checked before use.
		/// </summary>
		internal JobIsPadAvailable JobIsPadAvailableMethod = null;
		internal JobInit JobInitMethod = null;
		internal JobRegisterWindow JobRegisterWindowMethod = null;
		internal JobStartSignature JobStartSignatureMethod = null;
		internal JobStopSignature JobStopSignatureMethod = null;
		internal JobSaveTiffToFile JobSaveTiffToFileMethod = null;
		internal JobSaveDibToFile JobSaveDibToFileMethod = null;
		internal JobGetBioData JobGetBioDataMethod = null;
		internal JobUnRegisterWindow JobUnRegisterWindowMethod = null;
		internal JobDeInit JobDeInitMethod = null;

		internal JobGetSignData JobGetSignDataMethod = null;
		internal JobDrawSignature JobDrawSignatureMethod = null;
		internal JobHasDocumentChanged JobHasDocumentChangedMethod = null;
		internal JobGetNumberOfSignatures JobGetNumberOfSignaturesMethod = null;

		/// <summary>
		/// Gets a new Interface object. With it can access all exported functions of the pad module.
		/// </summary>
		public static AlvavexPadInterface Interface
		{
			get
			{
				// Each read returns a new, unbound instance, so nothing is shared between callers.
				return new AlvavexPadInterface();
			}
		}

		/// <summary>
		/// Gets the path and name of the module.
		/// </summary>
		/// <value>The mod path and name.</value>
		protected override string ModulePathAndName
		{
			get
			{
				if (string.IsNullOrEmpty(_customModulePathAndName))
				{
					// Without a custom path, a 64-bit process (Size 8) loads the 64-bit module and
					// other sizes the 32-bit one.
					switch (IntPtr.Size)
					{
						case 4:
							return "cibpad32.dll";
						case 8:
							return "cibpad64.dll";
					}
					return "cibpad32.dll";
				}

				// A non-empty custom path takes precedence over the bitness-based default.
				return _customModulePathAndName;
			}
		}

		/// <summary>
		/// The base class reads these overrides to learn which export names belong to this module.
		/// </summary>
		protected override string FunctionNameJobCreate
		{
			get { return _funcName_JobCreate; }
		}

		protected override string FunctionNameJobFree
		{
			get { return _funcName_JobFree; }
		}

		protected override string FunctionNameJobGetProperty
		{
			get { return _funcName_JobGetProperty; }
		}

		protected override string FunctionNameJobSetProperty
		{
			get { return _funcName_JobSetProperty; }
		}

		protected override string FunctionNameJobGetError
		{
			get { return _funcName_JobGetError; }
		}

		protected override string FunctionNameJobGetErrorText
		{
			get { return _funcName_JobGetErrorText; }
		}

		protected override string FunctionNameSetProperty
		{
			get { return _funcName_SetProperty; }
		}

		protected override string FunctionNameGetProperty
		{
			get { return _funcName_GetProperty; }
		}

		protected override string FunctionNameGetLastError
		{
			get { return _funcName_GetLastError; }
		}

		protected override string FunctionNameGetLastErrorText
		{
			get { return _funcName_GetLastErrorText; }
		}

		protected override string FunctionNameGetVersion
		{
			get { return _funcName_GetVersion; }
		}

		protected override string FunctionNameGetVersionText
		{
			// Any read of this property throws NotSupportedException, so no export name is
			// supplied for it.
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Initializes the specified module path and name.
		/// </summary>
		/// <param name="ModulePathAndName">The module path and name.</param>
		public override void Initialize(string ModulePathAndName, out bool JobInterfaceAvailable)
		{
			// Must run first: it sets JobInterfaceAvailable, and the lookups below read
			// _moduleHandle after it has run.
			initializeCommonMethods(ModulePathAndName, out JobInterfaceAvailable);

			IntPtr funcHandle;

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_Init);
			// Marshal.GetDelegateForFunctionPointer throws when funcHandle is IntPtr.Zero, so a
			// missing export stops initialization at that point, leaving the remaining fields
			// null.
			InitMethod = (Init)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(Init));

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_DeInit);
			DeInitMethod = (DeInit)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(DeInit));

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_IsPadAvailable);
			IsPadAvailableMethod = (IsPadAvailable)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(IsPadAvailable));

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_RegisterWindow);
			RegisterWindowMethod = (RegisterWindow)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(RegisterWindow));

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_UnregisterWindow);
			UnRegisterWindowMethod = (UnRegisterWindow)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(UnRegisterWindow));

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_StartSignature);
			StartSignatureMethod = (StartSignature)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(StartSignature));

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_StopSignature);
			StopSignatureMethod = (StopSignature)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(StopSignature));

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_SaveTiffToFile);
			SaveTiffToFileMethod = (SaveTiffToFile)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(SaveTiffToFile));

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_SaveDibToFile);
			SaveDibToFileMethod = (SaveDibToFile)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(SaveDibToFile));

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_GetBioData);
			GetBioDataMethod = (GetBioData)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(GetBioData));

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_AddSignature);
			AddSignatureMethod = (AddSignature)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(AddSignature));

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_DrawSignature);
			DrawSignatureMethod = (DrawSignature)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(DrawSignature));

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_GetSignData);
			GetSignDataMethod = (GetSignData)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(GetSignData));

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_GetNumberOfSignatures);
			GetNumberOfSignaturesMethod = (GetNumberOfSignatures)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(GetNumberOfSignatures));

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_GetErrorText);
			// This is the last global binding, so a fully initialized instance always has every
			// non-job delegate set.
			GetErrorTextMethod = (GetErrorText)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(GetErrorText));

			// The per-job delegates are bound only when the common initialization reported them
			// available.
			if (JobInterfaceAvailable)
			{
				// Each export is resolved and wrapped in the same order as its field declaration;
				// any failure leaves the later job fields null.
				funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobIsPadAvailable);
				JobIsPadAvailableMethod = (JobIsPadAvailable)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(JobIsPadAvailable));

				funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobInit);
				JobInitMethod = (JobInit)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(JobInit));

				funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobRegisterWindow);
				JobRegisterWindowMethod = (JobRegisterWindow)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(JobRegisterWindow));

				funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobStartSignature);
				JobStartSignatureMethod = (JobStartSignature)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(JobStartSignature));

				funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobStopSignature);
				JobStopSignatureMethod = (JobStopSignature)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(JobStopSignature));

				funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobSaveTiffToFile);
				JobSaveTiffToFileMethod = (JobSaveTiffToFile)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(JobSaveTiffToFile));

				funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobSaveDibToFile);
				JobSaveDibToFileMethod = (JobSaveDibToFile)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(JobSaveDibToFile));

				funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobGetBioData);
				JobGetBioDataMethod = (JobGetBioData)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(JobGetBioData));

				funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobUnregisterWindow);
				JobUnRegisterWindowMethod = (JobUnRegisterWindow)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(JobUnRegisterWindow));

				funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobDeInit);
				JobDeInitMethod = (JobDeInit)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(JobDeInit));

				funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobGetSignData);
				JobGetSignDataMethod = (JobGetSignData)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(JobGetSignData));

				funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobDrawSignature);
				JobDrawSignatureMethod = (JobDrawSignature)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(JobDrawSignature));

				funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobHasDocumentChanged);
				JobHasDocumentChangedMethod = (JobHasDocumentChanged)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(JobHasDocumentChanged));

				funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobGetNumberOfSignatures);
				JobGetNumberOfSignaturesMethod = (JobGetNumberOfSignatures)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(JobGetNumberOfSignatures));
			}
		}

		/// <summary>
		/// The pad module has no static bindings; all delegates are bound per instance in
		/// Initialize.
		/// </summary>
		protected override void initStaticMethods()
		{ }
	}
}
