/*
 * Wraps the native TIFF brewer module as a ComodJobBase whose work is organized in jobs addressed
 * by integer ids. Construction fetches the shared AlvavexTiffBrewerAPIInterface and initializes it
 * with the optional path. A caller then creates a job with JobCreate and drives it with JobStart,
 * JobPrint, JobWaitFor and the DevMode methods. Each of these widens the id back to IntPtr and
 * passes the native result together with the job handle to CheckJobReturnCode. The module-wide
 * property and error hooks throw NotSupportedException, while the job-bound Intern overrides
 * forward to native job functions. Two static IsPrintAvailable overloads query the module without
 * creating a wrapper.
 */
using System;
using de.alvavex.comod.common;
using de.alvavex.comod.native;

namespace de.alvavex.comod
{
	//************************************************************************************
	/// <summary>
	/// Creates a module for printing.
	/// </summary>
	//************************************************************************************
	public class AlvavexTiffBrewerAPI : ComodJobBase
	{
		#region Constructors
		//********************************************************************************
		/// <summary>
		/// Creates a module using default name and path ("AlvavexTiffBrewerAPI.dll").
		/// </summary>
		//********************************************************************************
		public AlvavexTiffBrewerAPI()
		{
			_jobInterfaceAvailable = false;
			_customModulePathAndName = string.Empty;
			// The path is stored first because commonConstructing passes it to Initialize.
			commonConstructing();
		}

		//********************************************************************************
		/// <summary>
		/// Creates a module using given custom name and path.
		/// </summary>
		/// <param name="CustomModulePathAndName">
		/// Name and path for custom module.
		/// </param>
		//********************************************************************************
		public AlvavexTiffBrewerAPI(string CustomModulePathAndName)
		{
			_jobInterfaceAvailable = false;
			_customModulePathAndName = CustomModulePathAndName;
			commonConstructing();
		}

		//********************************************************************************
		/// <summary>
		/// Destructor.
		/// </summary>
		//********************************************************************************
		~AlvavexTiffBrewerAPI()
		{
		}
		#endregion // Constructors

		#region Private helper methods

		private void commonConstructing()
		{
			_nativeInterface = AlvavexTiffBrewerAPIInterface.Interface;
			_nativeInterface.Initialize(_customModulePathAndName, out _jobInterfaceAvailable);
			// The typed view kept here serves every call below; Initialize has already read the
			// path and set the job interface flag.
			_moduleInterface = (_nativeInterface as AlvavexTiffBrewerAPIInterface);
		}
		#endregion // Private helper methods

		#region Public methods
		//********************************************************************************
		/// <returns>id of job created</returns>
		//********************************************************************************
		public int JobCreate(bool DoNotUseApplicationMapping)
		{
			IntPtr jobUInt = IntPtr.Zero;
			// The flag travels in the reserved argument as 1 for true and 0 for false. The native
			// side writes the new job handle into jobUInt, which is returned as an int.
			IntPtr ret = _moduleInterface.JobCreateMethod(ref jobUInt, new System.IntPtr((DoNotUseApplicationMapping ? 1 : 0)));
			// CheckJobReturnCode receives the new handle alongside the result, the same pairing
			// used by every job method below.
			CheckJobReturnCode(ret, jobUInt);
			return (int)jobUInt;
		}

		//********************************************************************************
		/// <returns>id of job created</returns>
		//********************************************************************************
		public override int JobCreate()
		{
			// Behaves exactly like JobCreate(false): the reserved argument is 0.
			bool DoNotUseApplicationMapping = false;
			IntPtr jobUInt = IntPtr.Zero;
			IntPtr ret = _moduleInterface.JobCreateMethod(ref jobUInt, new System.IntPtr((DoNotUseApplicationMapping ? 1 : 0)));
			CheckJobReturnCode(ret, jobUInt);
			return (int)jobUInt;
		}

		public bool JobStart(int JobID)
		{
			IntPtr res = IntPtr.Zero;
			// The int id from JobCreate is widened back to the pointer-sized handle that the
			// native job functions take.
			IntPtr jobUInt = new System.IntPtr(JobID);
			res = _moduleInterface.JobStartMethod(jobUInt);
			CheckJobReturnCode(res, jobUInt);
			return true;
		}

		public bool JobPrint(int JobID)
		{
			IntPtr res = IntPtr.Zero;
			IntPtr jobUInt = new System.IntPtr(JobID);
			res = _moduleInterface.JobPrintMethod(jobUInt);
			CheckJobReturnCode(res, jobUInt);
			return true;
		}

		public bool JobWaitFor(int JobID, int Timeout)
		{
			IntPtr res = IntPtr.Zero;
			IntPtr jobUInt = new System.IntPtr(JobID);
			// Timeout is passed through unchanged as a pointer-sized integer.
			res = _moduleInterface.JobWaitForMethod(jobUInt, new System.IntPtr(Timeout));
			CheckJobReturnCode(res, jobUInt);
			return true;
		}

		public bool JobInitDevModeProperty(int JobID, DevModeProperty InitWith, ref DevModeProperty InitFrom)
		{
			IntPtr res = IntPtr.Zero;
			IntPtr initFrom = IntPtr.Zero;
			IntPtr jobUInt = new System.IntPtr(JobID);
			
			// InitWith is sent as its integer value, and the native side returns another value
			// through initFrom.
			res = _moduleInterface.JobInitDevModePropertyMethod(jobUInt, new System.IntPtr((int)InitWith), ref initFrom);
			// InitFrom is assigned before the result is checked, so the caller's variable changes
			// even when the check then rejects the result. Enum.ToObject does not validate, so an
			// undefined number still becomes a DevModeProperty value.
			InitFrom = (DevModeProperty)Enum.ToObject(typeof(DevModeProperty), (int)initFrom);
			CheckJobReturnCode(res, jobUInt);
			return true;
		}

		public bool JobShowDevModeProperty(int JobID, ref DevModeProperty Result)
		{
			IntPtr res = IntPtr.Zero;
			IntPtr pResult = IntPtr.Zero;
			IntPtr jobUInt = new System.IntPtr(JobID);
			
			res = _moduleInterface.JobShowDevModePropertyMethod(jobUInt, ref pResult);
			// As in JobInitDevModeProperty, Result is converted without validation and before the
			// check.
			Result = (DevModeProperty)Enum.ToObject(typeof(DevModeProperty), (int)pResult);
			CheckJobReturnCode(res, jobUInt);
			return true;
		}

		public bool JobSaveDevModeProperty(int JobID, int SaveAs)
		{
			IntPtr res = IntPtr.Zero;
			IntPtr jobUInt = new System.IntPtr(JobID);
			// SaveAs is passed as a plain integer widened to IntPtr.
			res = _moduleInterface.JobSaveDevModePropertyMethod(jobUInt, new System.IntPtr(SaveAs));
			CheckJobReturnCode(res, jobUInt);
			return true;
		}

		public static bool IsPrintAvailable(String Filename)
		{
			// Static: it takes the interface object from AlvavexTiffBrewerAPIInterface.Interface
			// directly, without building a wrapper.
			AlvavexTiffBrewerAPIInterface ComodInterface = AlvavexTiffBrewerAPIInterface.Interface;
			// The native function is invoked by its name with Filename as the only argument. The
			// boxed return is unboxed to IntPtr, and any non-zero value means true.
			IntPtr res = (IntPtr)ComodInterface.StaticFunctionCall("IsPrintAvailableMethod", new object[] { Filename });
			if (res != IntPtr.Zero)
			{
				return true;
			}
			return false;
		}

		public static bool IsPrintAvailable(String ModulePathAndName, String Filename)
		{
			AlvavexTiffBrewerAPIInterface ComodInterface = AlvavexTiffBrewerAPIInterface.Interface;
			// The module path is set on the interface object before the call, and nothing here
			// restores the previous value afterwards.
			ComodInterface.CustomModulePathAndName = ModulePathAndName;
			IntPtr res = (IntPtr)ComodInterface.StaticFunctionCall("IsPrintAvailableMethod", new object[] { Filename });
			if (res != IntPtr.Zero)
			{
				return true;
			}
			return false;
		}
		#endregion // Public methods

		#region Public internal method calls (native calls are done by using ComodBase members)
		protected internal override IntPtr SetPropertyIntern(string propertyName, IntPtr propertyValue)
		{
			// Only the job-bound property and error functions are forwarded; the module-wide
			// property and error hooks all throw.
			throw new System.NotSupportedException();
		}

		protected internal override IntPtr GetPropertyIntern(string propertyName, IntPtr propertyValue, IntPtr propertyValueBufferLength)
		{
			throw new System.NotSupportedException();
		}

		protected internal override IntPtr GetLastErrorIntern(ref IntPtr error)
		{
			throw new System.NotSupportedException();
		}

		protected internal override IntPtr GetLastErrorTextIntern(System.Text.StringBuilder textBuffer, IntPtr bufferLength)
		{
			throw new System.NotSupportedException();
		}

		protected internal override IntPtr GetErrorTextIntern(IntPtr error, System.Text.StringBuilder textBuffer, IntPtr bufferLength)
		{
			throw new System.NotSupportedException();
		}

		protected internal override IntPtr GetVersionIntern(ref UIntPtr version)
		{
			// Version queries need no job and go straight to the module.
			return _moduleInterface.GetVersionMethod(ref version);
		}

		protected internal override IntPtr GetVersionTextIntern(System.Text.StringBuilder text, IntPtr maxLength)
		{
			return _moduleInterface.GetVersionTextMethod(text, maxLength);
		}
		#endregion // Public internal method calls

		#region Public native Job method calls

		protected internal override IntPtr JobCreateIntern(ref IntPtr job, IntPtr reserved)
		{
			// Each Job* override forwards its handle and arguments unchanged to the matching
			// native function and returns the raw result; checking is left to the caller.
			return _moduleInterface.JobCreateMethod(ref job, reserved);
		}

		/// <summary>
		/// Marked obsolete; it makes the same native call as JobCreateIntern.
		/// </summary>
		[System.Obsolete]
		protected internal override IntPtr JobCreatePtrIntern(ref IntPtr job, IntPtr reserved)
		{
			return _moduleInterface.JobCreateMethod(ref job, reserved);
		}

		protected internal override IntPtr JobFreeIntern(ref IntPtr job)
		{
			return _moduleInterface.JobFreeMethod(ref job);
		}

		protected internal override IntPtr JobGetPropertyIntern(IntPtr job, String name, IntPtr value, IntPtr maxLength)
		{
			return _moduleInterface.JobGetPropertyMethod(job, name, value, maxLength);
		}

		protected internal override IntPtr JobSetPropertyIntern(IntPtr job, String name, IntPtr value, IntPtr length)
		{
			return _moduleInterface.JobSetPropertyMethod(job, name, value, length);
		}

		protected internal override IntPtr JobGetErrorIntern(IntPtr job, ref IntPtr errorCode)
		{
			return _moduleInterface.JobGetErrorMethod(job, ref errorCode);
		}

		protected internal override IntPtr JobGetErrorTextIntern(IntPtr job, System.Text.StringBuilder text, IntPtr maxLength)
		{
			return _moduleInterface.JobGetErrorTextMethod(job, text, maxLength);
		}
		#endregion // Public native Job method calls

		#region Unsupported interface calls

		//********************************************************************************
		/// <summary>
		/// Common version of property setting method. 
		/// This method is not supported by this module! Calling it will raise a 
		/// NotSupportedException.
		/// </summary>
		/// <param name="name">
		/// Property name.
		/// </param>
		/// <param name="value">
		/// Pointer to value.
		/// </param>
		/// <param name="length">
		/// Length to use from value.
		/// </param>
		/// <returns>
		/// Value.
		/// </returns>
		//********************************************************************************
		protected internal override IntPtr SetPropertyIntern(string name, IntPtr value, IntPtr length)
		{
			// This overload throws as well; the job-bound JobSetPropertyIntern is the forwarded
			// setter.
			throw new System.NotSupportedException();
		}
		#endregion // Unsupported interface calls

		#region ThrowException methods

		//********************************************************************************
		/// <summary>
		/// Throws a module specific exception.
		/// </summary>
		/// <param name="errorCode">
		/// see comod native api
		/// </param>
		/// <param name="errorText">
		/// see comod native api
		/// </param>
		//********************************************************************************
		protected internal override void ThrowExceptionIntern(int errorCode, String errorText)
		{
		    // Errors surface as TiffBrewerAPIException, with or without a native code.
		    throw new TiffBrewerAPIException(errorCode, errorText);
		}

		//********************************************************************************
		/// <summary>
		/// Throws a module specific exception.
		/// </summary>
		/// <param name="errorText">
		/// see comod native api
		/// </param>
		//********************************************************************************
		protected internal override void ThrowExceptionIntern(string errorText)
		{
			throw new TiffBrewerAPIException(errorText);
		}
		#endregion // ThrowException methods

		#region Get property type

		//********************************************************************************
		/// <summary>
		/// Gets the property type.
		/// </summary>
		/// <param name="s">
		/// Property name.
		/// </param>
		/// <returns>
		/// Property type.
		/// </returns>
		//********************************************************************************
		protected override ComodBase.PropertyTypes GetPropertyType(string s)
		{
			// Every property name is reported as a string property, whatever s contains.
			return ComodBase.PropertyTypes.PropertyIsString;
		}
		#endregion // Get property type

		#region Members

		/// <summary>
		/// Typed view of _nativeInterface, set by commonConstructing. It is null if the shared
		/// interface is not an AlvavexTiffBrewerAPIInterface.
		/// </summary>
		private AlvavexTiffBrewerAPIInterface _moduleInterface = null;
		#endregion // Members
	}
}
