/*
 * Wraps the native PDF brewer module in the ComodJobBase job model. Each constructor stores an
 * optional module path and calls commonConstructing, which fetches the module interface,
 * initializes it with that path and keeps a typed reference for the module-specific calls. The
 * public Job methods turn an int job ID back into an IntPtr, call the matching native method, and
 * pass the raw result and the handle to CheckJobReturnCode. The int returned by JobCreate is the
 * ID that the other Job methods take. Module-level property and last-error overrides throw
 * NotSupportedException, while version, job and job-error requests are forwarded to the native
 * module.
 */
using System.Text;
using de.alvavex.comod.common;
using de.alvavex.comod.native;

namespace de.alvavex.comod
{
	public class AlvavexPdfBrewerAPI : ComodJobBase
	{
		/// <summary>
		/// Typed view of the same object held in _nativeInterface, assigned once in
		/// commonConstructing; every module-specific native call in this class goes through it.
		/// </summary>
		private AlvavexPdfBrewerAPIInterface _moduleInterface;

		#region Constructor/Destructor

		/// <summary>
		/// Constructor AlvavexPdfBrewerAPI
		/// </summary>
		public AlvavexPdfBrewerAPI()
			: base()
		{
			// Cleared first; Initialize later sets it through its out parameter.
			_jobInterfaceAvailable = false;
			_customModulePathAndName = string.Empty;

			this.commonConstructing();
		}
        
    /// <summary>
    /// Constructor AlvavexPdfBrewerAPI
    /// </summary>
    public AlvavexPdfBrewerAPI(string CustomModulePathAndName)
      : base()
    {
        _jobInterfaceAvailable = false;
        // Stored before commonConstructing runs, because Initialize is called with
        // _customModulePathAndName.
        _customModulePathAndName = CustomModulePathAndName;

        this.commonConstructing();
    }

		/// <summary>
		/// Destructor AlvavexPdfBrewerAPI
		/// </summary>
		~AlvavexPdfBrewerAPI()
		{ }

		/// <summary>
		/// Constructor helper method
		/// </summary>
		private void commonConstructing()
		{
			// The interface comes from the static Interface property and is initialized with the
			// path stored by the constructor; the out argument writes _jobInterfaceAvailable
			// directly.
			_nativeInterface = AlvavexPdfBrewerAPIInterface.Interface;
			_nativeInterface.Initialize(_customModulePathAndName, out _jobInterfaceAvailable);

			// The cast holds only because Interface yields an AlvavexPdfBrewerAPIInterface; the
			// typed field exposes methods that the base type lacks.
			_moduleInterface = (AlvavexPdfBrewerAPIInterface) _nativeInterface;
		}

	  #endregion

    /// <summary>
    /// Creates a native job and returns its handle as an int. The flag reaches the native call as
    /// IntPtr 1 for true and 0 for false.
    /// </summary>
    public int JobCreate(bool DoNotUseApplicationMapping)
    {
      System.IntPtr job = System.IntPtr.Zero;
      System.IntPtr result;
      result = _moduleInterface.JobCreateMethod(ref job, new System.IntPtr(DoNotUseApplicationMapping ? 1 : 0));
			// The handle is returned only after CheckJobReturnCode has returned.
			this.CheckJobReturnCode(result, job);
			return (int)job;
    }
  
    /// <summary>
    /// Behaves as JobCreate(false): the flag is fixed, so the native call always gets IntPtr 0 as
    /// its second argument.
    /// </summary>
    public override int JobCreate()
    {
      bool DoNotUseApplicationMapping = false;
      System.IntPtr job = System.IntPtr.Zero;
      System.IntPtr result;
      result = _moduleInterface.JobCreateMethod(ref job, new System.IntPtr(DoNotUseApplicationMapping ? 1 : 0));
			this.CheckJobReturnCode(result, job);
			return(int)job;
    }
    
    /// <summary>
    /// Returns true whenever CheckJobReturnCode returns, so the bool reports nothing beyond
    /// completion; JobPrint, JobWaitFor and the DevMode methods follow the same pattern.
    /// </summary>
    public bool JobStart(int JobID)
    {
      System.IntPtr result = System.IntPtr.Zero;
      System.IntPtr job = new System.IntPtr(JobID);

      result = _moduleInterface.JobStartMethod(job);
      this.CheckJobReturnCode(result, job);

      return true;
    }
    
    public bool JobPrint(int JobID)
    {
      System.IntPtr result = System.IntPtr.Zero;
      System.IntPtr job = new System.IntPtr(JobID);
      result = _moduleInterface.JobPrintMethod(job);
      this.CheckJobReturnCode(result, job);

      return true;
    }
    
    public bool JobWaitFor(int JobID, int Timeout)
    {
      System.IntPtr result = System.IntPtr.Zero;
      System.IntPtr job = new System.IntPtr(JobID);

      // Timeout is wrapped in an IntPtr unchanged; its unit and any special values are decided by
      // the native method.
      result = _moduleInterface.JobWaitForMethod(job, new System.IntPtr(Timeout));
      this.CheckJobReturnCode(result, job);

      return true;
    }
    
    public bool JobInitDevModeProperty(int JobID, DevModeProperty InitWith, ref DevModeProperty InitFrom)
    {
      System.IntPtr result = System.IntPtr.Zero;
      System.IntPtr initFrom = System.IntPtr.Zero;
      System.IntPtr job = new System.IntPtr(JobID);
      
      result = _moduleInterface.JobInitDevModePropertyMethod(job, new System.IntPtr((int)InitWith), ref initFrom);
      // The native out value is converted to DevModeProperty before the return code is checked, so
      // InitFrom is overwritten even if the check does not return normally. Enum.ToObject accepts
      // an int that matches no member without throwing.
      InitFrom = (de.alvavex.comod.DevModeProperty)System.Enum.ToObject(typeof(de.alvavex.comod.DevModeProperty), (int)initFrom);

      this.CheckJobReturnCode(result, job);

      return true;
    }
    
    public bool JobShowDevModeProperty(int JobID, ref DevModeProperty Result)
    {
      System.IntPtr result = System.IntPtr.Zero;
      System.IntPtr ret = System.IntPtr.Zero;
      System.IntPtr job = new System.IntPtr(JobID);
      
      result = _moduleInterface.JobShowDevModePropertyMethod(job, ref ret);
      // As in JobInitDevModeProperty, Result is assigned before CheckJobReturnCode runs.
      Result = (de.alvavex.comod.DevModeProperty)System.Enum.ToObject(typeof(de.alvavex.comod.DevModeProperty), (int)ret);
 
      this.CheckJobReturnCode(result, job);

      return true;      
    }
    
    public bool JobSaveDevModeProperty(int JobID, int SaveAs)
    {
      System.IntPtr result = System.IntPtr.Zero;
      System.IntPtr job = new System.IntPtr(JobID);

      result = _moduleInterface.JobSaveDevModePropertyMethod(job, new System.IntPtr(SaveAs));
      this.CheckJobReturnCode(result, job);

      return true;
    }
    
    /// <summary>
    /// Works without an instance by invoking IsPrintAvailableMethod by name through
    /// StaticFunctionCall; any nonzero native result counts as true, zero as false.
    /// </summary>
    public static bool IsPrintAvailable(string Filename)
    {
      System.IntPtr ret = (System.IntPtr)de.alvavex.comod.native.AlvavexPdfBrewerAPIInterface.Interface.StaticFunctionCall("IsPrintAvailableMethod", new object[] { Filename });

      if (ret != System.IntPtr.Zero)
        return true;

      return false;
    }

    public static bool IsPrintAvailable(string ModulePathAndName, string Filename)
    {
      var ifc = de.alvavex.comod.native.AlvavexPdfBrewerAPIInterface.Interface;
      // The module path is assigned on the object Interface returns before the call, instead of
      // going through Initialize as the constructors do.
      ifc.CustomModulePathAndName = ModulePathAndName;
      System.IntPtr ret = ifc.IsPrintAvailableMethod(Filename);
      
      if (ret != System.IntPtr.Zero)
        return true;

      return false;
    }

		#region ComodBase Interface

		/// <summary>
		/// The module-level property and last-error entry points are not supported here; property
		/// and error access goes through the job-specific overrides below.
		/// </summary>
		protected internal override nint SetPropertyIntern(string propertyName, nint propertyValue)
		{
			throw new System.NotSupportedException();
		}

		protected internal override nint GetPropertyIntern(string propertyName, nint propertyValue, nint propertyValueBufferLength)
		{
			throw new System.NotSupportedException();
		}

		protected internal override nint GetLastErrorIntern(ref nint error)
		{
			throw new System.NotSupportedException();
		}

		protected internal override nint GetLastErrorTextIntern(StringBuilder textBuffer, nint bufferLength)
		{
			throw new System.NotSupportedException();
		}

		protected internal override nint GetErrorTextIntern(nint error, StringBuilder textBuffer, nint bufferLength)
		{
			throw new System.NotSupportedException();
		}

		protected internal override nint GetVersionIntern(ref nuint version)
		{
			nint result = System.IntPtr.Zero;

			result = _moduleInterface.GetVersionMethod(ref version);

			return result;
		}

		protected internal override nint GetVersionTextIntern(StringBuilder text, nint maxLength)
		{
			return _moduleInterface.GetVersionTextMethod(text, maxLength);
		}

		protected internal override nint JobCreateIntern(ref nint job, nint reserved)
		{
			nint result = System.IntPtr.Zero;

			result = _moduleInterface.JobCreateMethod(ref job, reserved);

			return result;
		}

		/// <summary>
		/// Marked obsolete, yet it forwards to the same native JobCreateMethod as JobCreateIntern,
		/// with the caller's reserved value.
		/// </summary>
		[System.Obsolete()]
		protected internal override nint JobCreatePtrIntern(ref nint job, nint reserved)
		{
			nint result = System.IntPtr.Zero;

			result = _moduleInterface.JobCreateMethod(ref job, reserved);

			return result;
		}

		protected internal override nint JobFreeIntern(ref nint job)
		{
			nint result = System.IntPtr.Zero;

			result = _moduleInterface.JobFreeMethod(ref job);

			return result;
		}

		protected internal override nint JobGetPropertyIntern(nint job, string name, nint value, nint maxLength)
		{
			nint result = System.IntPtr.Zero;

			result = _moduleInterface.JobGetPropertyMethod(job, name, value, maxLength);

			return result;
		}

		protected internal override nint JobSetPropertyIntern(nint job, string name, nint value, nint length)
		{
			nint result = System.IntPtr.Zero;

			result = _moduleInterface.JobSetPropertyMethod(job, name, value, length);

			return result;
		}

		protected internal override nint JobGetErrorIntern(nint job, ref nint errorCode)
		{
			nint result = System.IntPtr.Zero;

			result = _moduleInterface.JobGetErrorMethod(job, ref errorCode);

			return result;
		}

		protected internal override nint JobGetErrorTextIntern(nint job, StringBuilder text, nint maxLength)
		{
			return _moduleInterface.JobGetErrorTextMethod(job, text, maxLength);
		}

		protected internal override nint SetPropertyIntern(string name, nint value, nint length)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Exception generation
		/// </summary>
		/// <param name="errorCode"></param>
		/// <param name="errorText"></param>
		protected internal override void ThrowExceptionIntern(int errorCode, 
			string errorText)
		{
			// Both overloads raise PdfBrewerAPIException; this one carries the numeric code along
			// with the text.
			throw new PdfBrewerAPIException(errorCode, errorText);
		}
		
		protected internal override void ThrowExceptionIntern(string errorText)
		{
			throw new PdfBrewerAPIException(errorText);
		}

		/// <summary>
		/// No per-name table is kept: every property name is typed as a string, whatever its name.
		/// </summary>
		protected override ComodBase.PropertyTypes GetPropertyType(string s)
		{
			return ComodBase.PropertyTypes.PropertyIsString;
		}

		#endregion
	}
}
