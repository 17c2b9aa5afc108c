using System;
using System.Runtime.InteropServices;
using System.Text;
using de.alvavex.comod.common;
using de.alvavex.comod.native;

namespace de.alvavex.comod
{
	/// <summary>
	/// Zusammenfassung für AlvavexPadJob.
	/// </summary>
	public class AlvavexPadJob : ComodBase
	{
		/// <summary>
		/// Typed view of _nativeInterface, set at the end of commonConstructing, for native entry
		/// points that only the pad interface declares.
		/// </summary>
		AlvavexPadInterface moduleInterface;

		public AlvavexPadJob()
		{
			_jobInterfaceAvailable = false;
			_customModulePathAndName = string.Empty;

			commonConstructing();
		}

		public AlvavexPadJob(string CustomModulePathAndName)
		{
			_jobInterfaceAvailable = false;
			_customModulePathAndName = CustomModulePathAndName;

			commonConstructing();
		}

		~AlvavexPadJob()
		{
		}


		#region Interne Methoden

		/// <summary>
		/// Order matters: Initialize reports whether the per-job entry points exist, and only then
		/// is a job id created. When they are missing, _jobId stays untouched and every call below
		/// takes the module-wide, non-job path.
		/// </summary>
		private void commonConstructing()
		{
			_nativeInterface = AlvavexPadInterface.Interface;
			_nativeInterface.Initialize(_customModulePathAndName, out _jobInterfaceAvailable);
			// The pad job is always created with IntPtr.Zero as its second argument; the printer
			// jobs pass their mapping flag here instead.
			if(_jobInterfaceAvailable) _nativeInterface.JobCreateMethod(ref _jobId, IntPtr.Zero);
			
			// Referenz auf den Typ von nativeInterface für den Zugriff auf AlvavexPadInterface-Methoden,
			// die in AlvavexModuleInterface, dem Typ von nativeInterface, nicht existieren	
			moduleInterface = (AlvavexPadInterface)_nativeInterface;
		}

		protected internal override void ThrowExceptionIntern(int errorCode, string errorText)
		{
			throw new AlvavexPadJobException(errorCode, errorText);
		}

		protected internal override void ThrowExceptionIntern(string errorText)
		{
			throw new AlvavexPadJobException(errorText);
		}

		protected internal override System.IntPtr SetPropertyIntern(string name, System.IntPtr value)
		{
			// Here the two-argument property setter only reaches the native module when no job
			// interface exists. With a job interface, properties go through the three-argument
			// overload, which takes a length.
			if(_jobInterfaceAvailable) throw new NotSupportedException();
			return _nativeInterface.SetPropertyMethod(name, value);
		}

		protected internal override System.IntPtr GetPropertyIntern(string name, System.IntPtr value, System.IntPtr valueBufferLength)
		{
			// Every override picks the job variant keyed by _jobId when the job interface exists,
			// and the module-wide variant otherwise, so errors and properties are read from the
			// same scope the calls were made in.
			return _jobInterfaceAvailable ? _nativeInterface.JobGetPropertyMethod(_jobId, name, value, valueBufferLength) : _nativeInterface.GetPropertyMethod(name, value, valueBufferLength);
		}

		protected internal override System.IntPtr GetLastErrorIntern(ref System.IntPtr error)
		{
			return _jobInterfaceAvailable ? _nativeInterface.JobGetErrorMethod(_jobId, ref error) : _nativeInterface.GetLastErrorMethod(ref error);
		}

		protected internal override System.IntPtr GetLastErrorTextIntern(StringBuilder textBuffer, System.IntPtr bufferLength)
		{
			return _jobInterfaceAvailable ? _nativeInterface.JobGetErrorTextMethod(_jobId, textBuffer, bufferLength) : _nativeInterface.GetLastErrorTextMethod(textBuffer, bufferLength);
		}

		protected internal override IntPtr GetErrorTextIntern(IntPtr error, StringBuilder textBuffer, IntPtr bufferLength)
		{
			// Error texts for a given code always come from the module-wide function, with or
			// without a job interface.
			return moduleInterface.GetErrorTextMethod(error, textBuffer, bufferLength);
		}

		protected internal override IntPtr GetVersionIntern(ref UIntPtr version)
		{
			return _nativeInterface.GetVersionMethod(ref version);
		}

		/// <summary>
		/// The version number is formatted as decimal text and appended to the caller's buffer, so
		/// any existing content in text is kept in front. maxLength is a by-value parameter, so the
		/// length written to it never reaches the caller.
		/// </summary>
		protected internal override IntPtr GetVersionTextIntern(StringBuilder text, IntPtr maxLength)
		{
			UIntPtr version = UIntPtr.Zero;
			IntPtr ret = moduleInterface.GetVersionMethod(ref version);
			string sVersion = version.ToString();
			text.Append(sVersion);
			maxLength = (IntPtr)sVersion.Length;
			return ret;
		}

		protected internal override IntPtr SetPropertyIntern(string name, IntPtr value, IntPtr length)
		{
			// Only the job interface can set a property with an explicit length; without it this
			// throws.
			if(_jobInterfaceAvailable) return _nativeInterface.JobSetPropertyMethod(_jobId, name, value, length);
			throw new NotSupportedException();
		}

		#endregion


		/// <summary>
		/// Initialisiert die API. Die Methode Init muß vor allen anderen Methoden aufgerufen werden.
		/// </summary>
		/// <param name="pad">Name des COM-Objektes</param>
		/// <returns>true bei Erfolg, false im Fehlerfall</returns>
		public bool Init([MarshalAs(UnmanagedType.LPStr)] string pad)
		{
			// The value of CheckReturnCode decides success; the true below is only returned when
			// that check has not thrown.
			IntPtr resultCode = IntPtr.Zero;
			if(_jobInterfaceAvailable) resultCode = moduleInterface.JobInitMethod(_jobId, pad);
			else resultCode = moduleInterface.InitMethod(pad);
			CheckReturnCode(resultCode);
			return true;
		}


		/// <summary>
		/// Deinitialisiert die API. Die Methode DeInit muß vor dem Entladen der DLL aufgerufen
		/// werden.
		/// </summary>
		/// <returns>true bei Erfolg, false im Fehlerfall</returns>
		public bool DeInit()
		{
			// Call this before the native library is unloaded; it uses the same job or module path
			// as Init.
			IntPtr resultCode = IntPtr.Zero;
			if(_jobInterfaceAvailable)
				resultCode = moduleInterface.JobDeInitMethod(_jobId);
			else
				resultCode = moduleInterface.DeInitMethod();
			CheckReturnCode(resultCode);
			return true;
		}


		/// <summary>
		/// Testet, ob ein Pad verfügbar ist
		/// </summary>
		/// <returns>true bei Erfolg, false im Fehlerfall</returns>
		public bool IsPadAvailable()
		{
			// Unlike the other calls, the native result code is also the answer. After
			// CheckReturnCode accepts it, zero means no pad is available and any other value means
			// one is.
			IntPtr resultCode = IntPtr.Zero;
			if(_jobInterfaceAvailable) resultCode = moduleInterface.JobIsPadAvailableMethod(_jobId);
			else resultCode = moduleInterface.IsPadAvailableMethod();
			CheckReturnCode(resultCode);
			return resultCode.Equals(IntPtr.Zero) ? false : true;
		}

		
		/// <summary>
		/// Meldet ein Window für eine Unterschriftenleiste an
		/// </summary>
		/// <param name="hwnd">Fensterhandle</param>
		/// <param name="x">x-Koordinate</param>
		/// <param name="y">y-Koordinate</param>
		/// <param name="width">x-Weite</param>
		/// <param name="height">y-Weite</param>
		/// <returns>true bei Erfolg</returns>
		public bool RegisterWindow(IntPtr hwnd, int x, int y, int width, int height)
		{
			// Coordinates and sizes are widened to IntPtr to match the native signature, so
			// negative values keep their sign.
			IntPtr resultCode = IntPtr.Zero;
			if(_jobInterfaceAvailable)
				resultCode = moduleInterface.JobRegisterWindowMethod(_jobId, hwnd, (IntPtr)x, (IntPtr)y, (IntPtr)width, (IntPtr)height);
			else
				resultCode = moduleInterface.RegisterWindowMethod(hwnd, (IntPtr)x, (IntPtr)y, (IntPtr)width, (IntPtr)height);
			CheckReturnCode(resultCode);

			return true;
		}


		/// <summary>
		/// Meldet ein Window für eine Unterschriftenleiste wieder ab
		/// </summary>
		/// <param name="hwnd">Fensterhandle</param>
		/// <returns>true bei Erfolg</returns>
		public bool UnregisterWindow(IntPtr hwnd)
		{
			IntPtr resultCode = IntPtr.Zero;
			if(_jobInterfaceAvailable)
				resultCode = moduleInterface.JobUnRegisterWindowMethod(_jobId, hwnd);
			else
				resultCode = moduleInterface.UnRegisterWindowMethod(hwnd);
			CheckReturnCode(resultCode);

			return true;
		}


		/// <summary>
		/// Startet Unterschrift
		/// </summary>
		/// <param name="hwnd">Fensterhandle</param>
		/// <param name="x">x-Koordinate</param>
		/// <param name="y">y-Koordinate</param>
		/// <param name="width">x-Weite</param>
		/// <param name="height">y-Weite</param>
		/// <returns>true bei Erfolg</returns>
		public bool StartSignature(IntPtr hwnd, int x, int y, int width, int height)
		{
			// The region is passed the same way as in RegisterWindow: the window handle plus x, y,
			// width and height as IntPtr.
			IntPtr resultCode = IntPtr.Zero;
			if(_jobInterfaceAvailable)
				resultCode = moduleInterface.JobStartSignatureMethod(_jobId, hwnd, (IntPtr)x, (IntPtr)y, (IntPtr)width, (IntPtr)height);
			else
				resultCode = moduleInterface.StartSignatureMethod(hwnd, (IntPtr)x, (IntPtr)y, (IntPtr)width, (IntPtr)height);
			CheckReturnCode(resultCode);

			return true;
		}


		/// <summary>
		/// Stoppt Unterschrift
		/// </summary>
		/// <param name="hwnd">Fensterhandle</param>
		/// <returns>true bei Erfolg</returns>
		public bool StopSignature(IntPtr hwnd)
		{
			IntPtr resultCode = IntPtr.Zero;
			if(_jobInterfaceAvailable)
				resultCode = moduleInterface.JobStopSignatureMethod(_jobId, hwnd);
			else
				resultCode = moduleInterface.StopSignatureMethod(hwnd);
			CheckReturnCode(resultCode);

			return true;
		}


		/// <summary>
		/// Speichert das Dokument in eine Datei
		/// Parameter
		/// tiffFilename: Der Dateiname des TIFF-files
		/// </summary>
		public bool SaveTiffToFile([MarshalAs(UnmanagedType.LPStr)] string tiffFilename)
		{
			IntPtr resultCode = IntPtr.Zero;
			if(_jobInterfaceAvailable)
				resultCode = moduleInterface.JobSaveTiffToFileMethod(_jobId, tiffFilename);
			else
				resultCode = moduleInterface.SaveTiffToFileMethod(tiffFilename);

			CheckReturnCode(resultCode);
			return true;
		}
		

		/// <summary>
		/// Speichert das Dokument in eine Datei
		/// Parameter
		/// dibFilename: Der Dateiname des Bitmap-Files
		/// </summary>
		public bool SaveDibToFile([MarshalAs(UnmanagedType.LPStr)] string dibFilename)
		{
			IntPtr resultCode = IntPtr.Zero;
			if(_jobInterfaceAvailable)
				resultCode = moduleInterface.JobSaveDibToFileMethod(_jobId, dibFilename);
			else
				resultCode = moduleInterface.SaveDibToFileMethod(dibFilename);

			CheckReturnCode(resultCode);
			return true;
		}

		/// <summary>
		/// fragt die Bio-Data Länge ab
		/// </summary>
		public int GetBioDataLen()
		{
			// The native side writes the length into a pointer-sized slot, so the slot is
			// IntPtr.Size bytes. A null buffer asks only for the length.
			IntPtr pLen = System.Runtime.InteropServices.Marshal.AllocHGlobal(IntPtr.Size);
			IntPtr resultCode = _jobInterfaceAvailable ? moduleInterface.JobGetBioDataMethod(_jobId, IntPtr.Zero, pLen) : moduleInterface.GetBioDataMethod(IntPtr.Zero, pLen);
			CheckReturnCode(resultCode);

			int len;
			// The slot is read with the width of the process. On 64-bit the value is truncated to
			// int, so lengths above int.MaxValue do not fit. If CheckReturnCode throws above, pLen
			// is not freed.
			switch (IntPtr.Size)
			{
				case 4: len = Marshal.ReadInt32(pLen); break;
				case 8: len = (int)Marshal.ReadInt64(pLen); break;
				default: len = Marshal.ReadInt32(pLen); break;
			}

			System.Runtime.InteropServices.Marshal.FreeHGlobal(pLen);
			return len;
		}


		/// <summary>
		/// holt die Bio-Data (Öffentlicher Schlüssel und verschlüsselte Signatur)
		/// </summary>
		/// <param name="buffer">Referenz auf einen Ergebnisstring mit Bio-Daten</param>
		/// <param name="len">Länge des Puffers</param>
		public bool GetBioData(ref string buffer, int len)
		{
			// len bytes are allocated for the data and also passed in the length slot.
			// PtrToStringAnsi then reads up to the first zero byte, so the data must be
			// NUL-terminated within len bytes. Pass the value from GetBioDataLen.
			IntPtr pBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(len);
			IntPtr pLen = System.Runtime.InteropServices.Marshal.AllocHGlobal(IntPtr.Size);
            switch (IntPtr.Size)
            {
				// The buffer length is written with the pointer width, to match the slot
				// GetBioDataLen reads back.
				case 4: Marshal.WriteInt32(pLen, len); break;
                case 8: Marshal.WriteInt64(pLen, len); break;
				default: Marshal.WriteInt32(pLen, len); break;
			}
			IntPtr resultCode = _jobInterfaceAvailable ? moduleInterface.JobGetBioDataMethod(_jobId, pBuffer, pLen) : moduleInterface.GetBioDataMethod(pBuffer, pLen);
			// If this throws, neither pBuffer nor pLen is freed.
			CheckReturnCode(resultCode);

			buffer = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(pBuffer);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(pBuffer);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(pLen);

			return true;
		}


		/// <summary>
		/// Ruft die Signaturinformationen für die angegebene Signatur ab (aus einer Datei)
		/// </summary>
		public bool GetSignData(string fileName, ref AlvavexPadSignatureInfoStruct info, System.Int32 signNum, System.Int32 signCount)
		{
			IntPtr resultCode;

			// The signature number and count are passed as pointers to pointer-sized integers,
			// sign-extended to 8 bytes on 64-bit.
			IntPtr pSignNum = System.Runtime.InteropServices.Marshal.AllocHGlobal(IntPtr.Size);
			IntPtr pSignCount = System.Runtime.InteropServices.Marshal.AllocHGlobal(IntPtr.Size);
			switch (IntPtr.Size)
            {
				case 4: Marshal.WriteInt32(pSignNum, signNum); Marshal.WriteInt32(pSignCount, signCount); break;
				case 8: Marshal.WriteInt64(pSignNum, signNum); Marshal.WriteInt64(pSignCount, signCount); break;
				default: Marshal.WriteInt32(pSignNum, signNum); Marshal.WriteInt32(pSignCount, signCount); break;
			}
			// The unmanaged block is sized from the marshalled layout of the structure, not from
			// its managed size.
			int size = System.Runtime.InteropServices.Marshal.SizeOf(info);
			IntPtr pInfo = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
			if(_jobInterfaceAvailable)
				resultCode = moduleInterface.JobGetSignDataMethod(_jobId, fileName, pInfo, pSignNum, pSignCount);
			else
				resultCode = moduleInterface.GetSignDataMethod(fileName, pInfo, pSignNum, pSignCount);
			CheckReturnCode(resultCode);

			// PtrToStructure(IntPtr, object) fills the object it is given. The result reaches the
			// caller only if the structure type is a reference type; the value in info itself is
			// not replaced.
			System.Runtime.InteropServices.Marshal.PtrToStructure(pInfo, info);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(pSignNum);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(pSignCount);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(pInfo);

			return true;
		}


		/// <summary>
		/// Ruft die Anzahl der vorhandenen Signaturen ab (aus einer Datei)
		/// </summary>
		public bool GetSignDataCount(string fileName, out int num)
		{
			IntPtr pNum = System.Runtime.InteropServices.Marshal.AllocHGlobal(IntPtr.Size);
			IntPtr resultCode = _jobInterfaceAvailable ? moduleInterface.JobGetNumberOfSignaturesMethod(_jobId, fileName, pNum) : moduleInterface.GetNumberOfSignaturesMethod(fileName, pNum);
			// num is set before the check so the out parameter is assigned even if CheckReturnCode
			// throws; pNum is then not freed.
			num = 0;
			CheckReturnCode(resultCode);
			switch (IntPtr.Size)
			{
				case 4: num = Marshal.ReadInt32(pNum); break;
				case 8: num = (int)Marshal.ReadInt64(pNum); break;
				default: num = Marshal.ReadInt32(pNum); break;
			}
			System.Runtime.InteropServices.Marshal.FreeHGlobal(pNum);

			return true;
		}


		/// <summary>
		/// Fügt einer Unterschrift die Bio-Daten hinzu. In diesem Fall wird ein Bitmap daraus generiert
		/// </summary>
		public bool AddSignature(AlvavexPadSignatureInfoStruct info)
		{
			// This always calls the module-wide function, even when a job interface exists.
			IntPtr resultCode = moduleInterface.AddSignatureMethod(info);
				
			CheckReturnCode(resultCode);
			return true;
		}


		/// <summary>
		/// zeichnet die Unterschrift gegeben als base64 Datei in das entsprechende Window
		/// </summary>
		/// <param name="hwnd">Fensterhandle</param>
		/// <param name="filename">Dateiname</param>
		/// <param name="signum">Signaturen-ID</param>
		/// <param name="inRealTime">Im Echtzeitmodus zeichnen</param>
		/// <param name="x">x-Koordinate</param>
		/// <param name="y">y-Koordinate</param>
		/// <param name="w">x-Weite</param>
		/// <param name="h">y-Weite</param>
		public bool DrawSignature(IntPtr hwnd, string filename, int signum, bool inRealTime, int x, int y, int w, int h)
		{
			IntPtr resultCode = IntPtr.Zero;
			// signum selects which stored signature in the file is drawn; inRealTime is passed to
			// the native call unchanged.
			if(_jobInterfaceAvailable)
				resultCode = moduleInterface.JobDrawSignatureMethod(_jobId, hwnd, filename, (IntPtr)signum, inRealTime, (IntPtr)x, (IntPtr)y, (IntPtr)w, (IntPtr)h);
			else
				resultCode = moduleInterface.DrawSignatureMethod(hwnd, filename, (IntPtr)signum, inRealTime, (IntPtr)x, (IntPtr)y, (IntPtr)w, (IntPtr)h);
			CheckReturnCode(resultCode);

			return true;
		}
	}
}
