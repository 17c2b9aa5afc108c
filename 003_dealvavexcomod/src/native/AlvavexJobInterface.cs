/*
 * Binds the entry points of a native job module to managed delegates so other code can call them
 * through an instance of this class. Reading Interface yields a fresh, unbound instance, and
 * Initialize must run before any delegate field is used. Initialize first calls the inherited
 * initializeCommonMethods with the module path, which also reports whether the module offers the
 * per-job functions. It then resolves the remaining exports by name from the inherited module
 * handle. JobExecuteMethod is bound only when that per-job flag comes back true.
 */
using System;
using System.Runtime.InteropServices;
using de.alvavex.comod.common;
using System.Text;

//Wrapper class for custom AlvavexJob

namespace de.alvavex.comod.native
{
	/// <summary>
	/// Supplies the base class with this module's file name and export names and adds delegates for
	/// the functions the base does not bind.
	/// </summary>
	internal class AlvavexJobInterface : ComodBaseInterface
	{
		// name of the exported functions
		private const string _funcName_SetProperty = "AlvavexJobSetProperty";
		/// <summary>
		/// Every export is found by its exact name at runtime, so each constant must match the
		/// native export spelling, including case.
		/// </summary>
		private const string _funcName_GetProperty = "AlvavexJobGetProperty";
		private const string _funcName_GetLastError = "AlvavexJobGetLastError";
		private const string _funcName_GetLastErrorText = "AlvavexJobGetLastErrorText";
		private const string _funcName_GetErrorText = "AlvavexJobGetErrorText";
		private const string _funcName_GetVersion = "AlvavexJobGetVersion";
		private const string _funcName_Execute = "AlvavexJobExecute";
		private const string _funcName_JobCreate = "AlvavexJobJobCreate";
		private const string _funcName_JobFree = "AlvavexJobJobFree";
		private const string _funcName_JobSetProperty = "AlvavexJobJobSetProperty";
		private const string _funcName_JobGetProperty = "AlvavexJobJobGetProperty";
		private const string _funcName_JobGetError = "AlvavexJobJobGetError";
		private const string _funcName_JobGetErrorText = "AlvavexJobJobGetErrorText";
		private const string _funcName_GetVersionText = "AlvavexJobGetVersionText";
		private const string _funcName_JobExecute = "AlvavexJobJobExecute";

		// delegates of the exported functions
		internal delegate IntPtr Execute();
		/// <summary>
		/// The caller passes a StringBuilder as the text buffer together with its length as a
		/// pointer-sized value, and the native side writes the message into it.
		/// </summary>
		internal delegate IntPtr GetErrorText(IntPtr Error, StringBuilder TextBuffer, IntPtr BufferLength);
		internal delegate IntPtr JobExecute(IntPtr Job);

		// delegate instances
		internal Execute ExecuteMethod = null;
		/// <summary>
		/// Stays null unless Initialize was told the per-job functions exist, so check it before
		/// calling.
		/// </summary>
		internal JobExecute JobExecuteMethod = null;
		internal GetErrorText GetErrorTextMethod = null;

		#region properties

		/// <summary>
		/// Gets a new Interface object. With it can access all exported functions of the job module.
		/// </summary>
		public static AlvavexJobInterface Interface
		{
			get
			{
				// Every read builds a new, uninitialized instance; state from one instance never
				// carries over to another.
				return new AlvavexJobInterface();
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
					// A 64-bit process, where IntPtr.Size is 8, gets the 64-bit module; a size of
					// 4, or any other size, gets the 32-bit one.
					switch (IntPtr.Size)
					{
						case 4:
							return "cibjob32.dll";
						case 8:
							return "cibjob64.dll";
					}
					return "cibjob32.dll";
				}

				// A non-empty custom path is used as given, whatever the process bitness.
				return _customModulePathAndName;
			}
		}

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
			get { return _funcName_GetVersionText; }
		}
		#endregion properties

		#region methods

		/// <summary>
		/// Initializes the specified module path and name.
		/// </summary>
		/// <param name="ModulePathAndName">The module path and name.</param>
		public override void Initialize(String ModulePathAndName, out bool JobInterfaceAvailable)
		{
			// This must come first: it yields JobInterfaceAvailable, and the lookups below read
			// _moduleHandle afterwards.
			initializeCommonMethods(ModulePathAndName, out JobInterfaceAvailable);

			IntPtr funcHandle;

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_Execute);
			// If funcHandle is IntPtr.Zero, Marshal.GetDelegateForFunctionPointer throws, so a
			// missing export aborts Initialize here.
			ExecuteMethod = (Execute)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(Execute));

			funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_GetErrorText);
			GetErrorTextMethod = (GetErrorText)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(GetErrorText));

			// Without per-job support, JobExecuteMethod keeps its null value.
			if (JobInterfaceAvailable)
			{
				funcHandle = DynamicInvocation.GetProcAddress(_moduleHandle, _funcName_JobExecute);
				JobExecuteMethod = (JobExecute)Marshal.GetDelegateForFunctionPointer(funcHandle, typeof(JobExecute));
			}
		}

		/// <summary>
		/// Nothing is bound statically for this module; every delegate is set per instance in
		/// Initialize.
		/// </summary>
		protected override void initStaticMethods()
		{ }
		#endregion
	}
}
