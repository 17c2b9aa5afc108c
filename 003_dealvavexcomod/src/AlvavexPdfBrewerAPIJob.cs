using System;
using System.Text;
using de.alvavex.comod.common;
using de.alvavex.comod.native;

namespace de.alvavex.comod
{
	/// <summary>
	/// Zusammenfassung für AlvavexPdfBrewerAPIJob.
	/// </summary>
	public class AlvavexPdfBrewerAPIJob : ComodBase
	{
		AlvavexPdfBrewerAPIInterface moduleInterface;
		/// <summary>
		/// Passed to the native job as 1 or 0 when the job is created, and only if the job
		/// interface exists.
		/// </summary>
		bool doNotUseApplicationMapping;


		/// <summary>
		/// Erzeugt eine neu Instanz von AlvavexPdfBrewerAPIJob
		/// </summary>
		public AlvavexPdfBrewerAPIJob()
		{
			_jobInterfaceAvailable = false;
			doNotUseApplicationMapping = false;
			_customModulePathAndName = string.Empty;

			commonConstructing();
		}


		/// <summary>
		/// Erzeugt eine neu Instanz von AlvavexPdfBrewerAPIJob
		/// </summary>
		/// <param name="DoNotUseApplicationMapping">wird beim Erzeugen des Jobs übergeben</param>
		public AlvavexPdfBrewerAPIJob(bool DoNotUseApplicationMapping)
		{
			_jobInterfaceAvailable = false;
			doNotUseApplicationMapping = DoNotUseApplicationMapping;
			_customModulePathAndName = string.Empty;

			commonConstructing();
		}


		/// <summary>
		/// Erzeugt eine neu Instanz von AlvavexPdfBrewerAPIJob
		/// </summary>
		/// <param name="CustomModulePathAndName">Pfad und Dateiname des zu verwendenden Komponenten</param>
		public AlvavexPdfBrewerAPIJob(string CustomModulePathAndName)
		{
			_jobInterfaceAvailable = false;
			doNotUseApplicationMapping = false;
			_customModulePathAndName = CustomModulePathAndName;

			commonConstructing();
		}


		/// <summary>
		/// Erzeugt eine neu Instanz von AlvavexPdfBrewerAPIJob
		/// </summary>
		/// <param name="DoNotUseApplicationMapping">wird beim Erzeugen des Jobs übergeben</param>
		/// <param name="CustomModulePathAndName">Pfad und Dateiname des zu verwendenden Komponenten</param>
		public AlvavexPdfBrewerAPIJob(bool DoNotUseApplicationMapping, string CustomModulePathAndName)
		{
			_jobInterfaceAvailable = false;
			doNotUseApplicationMapping = DoNotUseApplicationMapping;
			_customModulePathAndName = CustomModulePathAndName;

			commonConstructing();
		}


		/// <summary>
		/// Destrucktor von AlvavexPdfBrewerAPIJob
		/// </summary>
		~AlvavexPdfBrewerAPIJob()
		{
		}


		#region Interne Methoden

		/// <summary>
		/// The job id is created only after Initialize reports that the job interface exists.
		/// Without it, every public call below except the version queries throws
		/// NotSupportedException.
		/// </summary>
		private void commonConstructing()
		{
			_nativeInterface = AlvavexPdfBrewerAPIInterface.Interface;
			_nativeInterface.Initialize(_customModulePathAndName, out _jobInterfaceAvailable);
			// The mapping flag travels in the pointer-sized second argument of JobCreateMethod, as
			// 1 or 0.
			if(_jobInterfaceAvailable) _nativeInterface.JobCreateMethod(ref _jobId, (IntPtr)(doNotUseApplicationMapping ? 1 : 0));

			// Referenz auf den Typ von nativeInterface für den Zugriff auf AlvavexPdfBrewerAPIInterface-Methoden,
			// die in AlvavexModuleInterface, dem Typ von nativeInterface, nicht existieren	
			moduleInterface = (AlvavexPdfBrewerAPIInterface)_nativeInterface;
		}

		protected internal override void ThrowExceptionIntern(int errorCode, string errorText)
		{
			throw new PdfBrewerAPIJobException(errorCode, errorText);
		}

		protected internal override void ThrowExceptionIntern(string errorText)
		{
			throw new PdfBrewerAPIJobException(errorText);
		}

		/// <summary>
		/// The two-argument setter is never supported in either mode; use the overload with a
		/// length.
		/// </summary>
		protected internal override System.IntPtr SetPropertyIntern(string name, System.IntPtr value)
		{
			if(_jobInterfaceAvailable) throw new NotSupportedException();
			throw new NotSupportedException();
		}

		protected internal override System.IntPtr GetPropertyIntern(string name, System.IntPtr value, System.IntPtr valueBufferLength)
		{
			if(_jobInterfaceAvailable) return _nativeInterface.JobGetPropertyMethod(_jobId, name, value, valueBufferLength);
			throw new NotSupportedException();
		}

		protected internal override System.IntPtr GetLastErrorIntern(ref System.IntPtr error)
		{
			if(_jobInterfaceAvailable) return _nativeInterface.JobGetErrorMethod(_jobId, ref error);
			throw new NotSupportedException();
		}

		protected internal override System.IntPtr GetLastErrorTextIntern(StringBuilder textBuffer, System.IntPtr bufferLength)
		{
			if(_jobInterfaceAvailable) return _nativeInterface.JobGetErrorTextMethod(_jobId, textBuffer, bufferLength);
			throw new NotSupportedException();
		}

		protected internal override IntPtr GetErrorTextIntern(IntPtr error, StringBuilder textBuffer, IntPtr bufferLength)
		{
			// This module has no lookup of error text by code, so it throws in both modes.
			throw new NotSupportedException();
		}

		protected internal override IntPtr SetPropertyIntern(string name, IntPtr value, IntPtr length)
		{
			if(_jobInterfaceAvailable) return _nativeInterface.JobSetPropertyMethod(_jobId, name, value, length);
			throw new NotSupportedException();
		}

		protected internal override IntPtr GetVersionIntern(ref UIntPtr version)
		{
			return _nativeInterface.GetVersionMethod(ref version);
		}

		protected internal override IntPtr GetVersionTextIntern(StringBuilder text, IntPtr maxLength)
		{
			return _nativeInterface.GetVersionTextMethod(text, maxLength);
		}

		protected override PropertyTypes GetPropertyType(string s)
		{
			// Every property of this module is treated as a string.
			return PropertyTypes.PropertyIsString;
		}

		#endregion


		/// <summary>
		/// Starten des Jobs
		/// </summary>
		/// <returns>true bei Erfolg</returns>
		public bool Start()
		{
			IntPtr resultCode = IntPtr.Zero;
			if(_jobInterfaceAvailable) resultCode = moduleInterface.JobStartMethod(_jobId);
			else throw new NotSupportedException();
			
			CheckReturnCode(resultCode);
			return true;
		}


		/// <summary>
		/// Starten des Druckauftrags
		/// </summary>
		/// <returns>true bei Erfolg</returns>
		public bool Print()
		{
			IntPtr resultCode = IntPtr.Zero;
			if(_jobInterfaceAvailable) resultCode = moduleInterface.JobPrintMethod(_jobId);
			else throw new NotSupportedException();

			CheckReturnCode(resultCode);
			return true;
		}


		/// <summary>
		/// wartet einen gewissen Zeit auf Beendigung des Ausdruckens
		/// muss vorher mit einem StartJob gestartet worden ein
		/// </summary>
		/// <param name="Timeout">maximale Wartezeit</param>
		/// <returns>true bei Erfolg</returns>
		public bool WaitFor(int Timeout)
		{
			IntPtr resultCode = IntPtr.Zero;
			if(_jobInterfaceAvailable) resultCode = moduleInterface.JobWaitForMethod(_jobId, (IntPtr)Timeout);
			else throw new NotSupportedException();

			CheckReturnCode(resultCode);
			return true;
		}


		/// <summary>
		/// initialisiert den Druckertreiber mit einem gegebenen Wert
		/// </summary>
		/// <param name="InitWith">Der zu übergebende Wert</param>
		/// <param name="InitFrom">Der Ursprüngliche Wert</param>
		/// <returns>true bei Erfolg</returns>
		public bool InitDevModeProperty(DevModeProperty InitWith, ref DevModeProperty InitFrom)
		{
			IntPtr resultCode = IntPtr.Zero;
			IntPtr InitFromTemp = IntPtr.Zero;
			// The enum is passed to the native call as its int value. The previous setting comes
			// back as a pointer-sized integer and is narrowed to int.
			if(_jobInterfaceAvailable) resultCode = moduleInterface.JobInitDevModePropertyMethod(_jobId, (IntPtr)(int)InitWith, ref InitFromTemp);
			else throw new NotSupportedException();

			// InitFrom is assigned before the return code is checked, so on failure the caller's
			// variable may already hold whatever the native side left in it.
			InitFrom = (DevModeProperty)Enum.ToObject(typeof(DevModeProperty), (int)InitFromTemp);

			CheckReturnCode(resultCode);
			return true;
		}


		/// <summary>
		/// zeigt den Standarddialog zum Einstellen der Druckereinstellungen an
		/// </summary>
		/// <param name="Result">Das Ergebnis</param>
		/// <returns>true bei Erfolg</returns>
		public bool ShowDevModeProperty(ref DevModeProperty Result)
		{
			IntPtr resultCode = IntPtr.Zero;
			IntPtr pResultTemp = IntPtr.Zero;
			if(_jobInterfaceAvailable) resultCode = moduleInterface.JobShowDevModePropertyMethod(_jobId, ref pResultTemp);
			else throw new NotSupportedException();

			// As in InitDevModeProperty, Result is written before CheckReturnCode can throw.
			Result = (DevModeProperty)Enum.ToObject(typeof(DevModeProperty), (int)pResultTemp);

			CheckReturnCode(resultCode);
			return true;
		}


		/// <summary>
		/// hier muss als Parameter PORTRAIT oder LANDSCAPE übergeben werden
		/// </summary>
		/// <param name="SaveAs">PORTRAIT oder LANDSCAPE</param>
		/// <returns>true bei Erfolg</returns>
		public bool SaveDevModeProperty(int SaveAs)
		{
			IntPtr resultCode = IntPtr.Zero;
			// The orientation value is passed on as is; no check is made here that it is one of
			// the two allowed values.
			if(_jobInterfaceAvailable) resultCode = moduleInterface.JobSaveDevModePropertyMethod(_jobId, (IntPtr)SaveAs);
			else throw new NotSupportedException();

			CheckReturnCode(resultCode);
			return true;
		}
		

		/// <summary>
		/// testet ob der Print ausführbar ist
		/// </summary>
		public static bool IsPrintAvailable(string Filename)
		{
			// This is static, so it goes through the shared Interface instance and needs no job. A
			// nonzero result means printing is possible.
			IntPtr resultCode = (IntPtr)AlvavexPdfBrewerAPIInterface.Interface.StaticFunctionCall("IsPrintAvailableMethod", new object[] { Filename });
			return resultCode != IntPtr.Zero;
		}


		/// <summary>
		/// testet ob der Print ausführbar ist
		/// </summary>
		public static bool IsPrintAvailable(string ModulePathAndName, string Filename)
		{
			AlvavexPdfBrewerAPIInterface cbi = AlvavexPdfBrewerAPIInterface.Interface;
			// This sets the module path on the shared Interface instance, so it also affects later
			// uses of that instance.
			cbi.CustomModulePathAndName = ModulePathAndName;
			IntPtr resultCode = (IntPtr)cbi.StaticFunctionCall("IsPrintAvailableMethod", new object[] { Filename });
			return resultCode != IntPtr.Zero;
		}
	}
}
