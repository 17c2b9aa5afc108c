/*
 * Wraps a native dialog module behind a singleton interface object. It exposes browser handles as
 * Int32 and turns native error codes into AlvavexDialogException. Construction fetches the
 * singleton, initializes it with an optional custom module path, creates a job when the native
 * side asks for one, and casts the singleton to the dialog interface that every public call goes
 * through. Most public methods convert the handle to IntPtr, call the native method, then call
 * CheckErrorOccured. That method reads the handle's last error and throws with its text when the
 * error is positive. Property reads use an unmanaged buffer owned by this class, which grows on a
 * specific error code.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace de.alvavex.comod {

 public class AlvavexDialog {
  protected bool   _useJobInterface;
  protected string _customModulePathAndName;
  /// <summary>
  /// Filled through ref by JobCreateMethod only when Initialize sets _useJobInterface; otherwise it
  /// stays zero.
  /// </summary>
  protected IntPtr _jobId;
  /// <summary>
  /// Holds the same singleton as _moduleInterface, but typed as the base interface; it is used only
  /// for Initialize and job creation.
  /// </summary>
  internal de.alvavex.comod.native.ComodBaseInterface           _nativeInterface;
  private de.alvavex.comod.native.AlvavexDialogInterface _moduleInterface;

  #region Public Helper Functions

  /// <summary>
  /// Only a last error above zero throws, carrying both the code and the text fetched for it; a
  /// zero or negative code returns silently.
  /// </summary>
  public void CheckErrorOccured(IntPtr browser) {
   IntPtr lastError     = GetLastErrorIntern(browser);
   if (0 < (Int32) lastError) {
    string lastErrorText = GetErrorText((Int32) browser, (Int32) lastError);
    ThrowExceptionIntern((Int32) lastError, lastErrorText);
   }
  }

  #endregion

  #region Properties

  /// <summary>
  /// The value is copied into unmanaged ANSI memory, and the finally frees it even when
  /// CheckErrorOccured throws. The method returns true whenever it returns at all, because failures
  /// surface only as exceptions.
  /// </summary>
  public bool SetProperty(Int32  handle,
                                string propertyName,
                                string propertyValue) {
   IntPtr result        = IntPtr.Zero;
   IntPtr pPropertyValue = new IntPtr(0);

   try {
    pPropertyValue = Marshal.StringToHGlobalAnsi(propertyValue);
    IntPtr pHandle = new IntPtr(handle);
    SetPropertyIntern(pHandle, propertyName, pPropertyValue);
    CheckErrorOccured(pHandle);
   } finally {
    if (pPropertyValue != IntPtr.Zero) {
     Marshal.FreeHGlobal(pPropertyValue);
    }
   }
   return true;
  }

  /// <summary>
  /// A zero result from the native call means failure. For example, repeated error 47 grows the
  /// buffer 1024, 2048, 4096 bytes until the call succeeds.
  /// </summary>
  public String GetProperty(Int32 handle,
                                  String propertyName) {
   IntPtr  result = IntPtr.Zero;
   IntPtr  pValue = IntPtr.Zero;
   IntPtr  pHandle = new IntPtr(handle);
   int   valueBufferSize = 1024;
   string value          = "";

    try {
     pValue = Marshal.AllocHGlobal(valueBufferSize);
     // The loop ends only on a nonzero result, since each failure either grows the buffer or
     // throws.
     while (result == IntPtr.Zero) {
      result = GetPropertyIntern(pHandle, propertyName, pValue, (IntPtr)  valueBufferSize);
      if (result == IntPtr.Zero) {
       IntPtr lastError = GetLastErrorIntern(pHandle);
       // Error 47 makes the loop free the buffer, double it and call again. Any other
       // error throws.
       if (47 == (Int32) lastError) {
        Marshal.FreeHGlobal(pValue);
        valueBufferSize += valueBufferSize;
        pValue = Marshal.AllocHGlobal(valueBufferSize);
       } else {
        // If no positive last error is recorded, CheckErrorOccured returns and the generic
        // exception on the next line is thrown instead.
        CheckErrorOccured(pHandle);
        ThrowExceptionIntern("Error occurred while executing \"GetProperty\"");
       }
      }
     }
     // Reads the buffer as an ANSI string up to its first null byte.
     value = Marshal.PtrToStringAnsi(pValue);
    } finally {
     // pValue always holds the most recently allocated buffer, because the grow step reassigns it
     // right after freeing the old one.
     if (pValue.ToInt32() != 0) {
      Marshal.FreeHGlobal(pValue);
     }
    }
    return  value;
   }

  /// <summary>
  /// The native UIntPtr version is narrowed to uint.
  /// </summary>
  public uint GetVersion() {
   uint result = 0;
   
   result = (uint) GetVersionIntern();

   return result;
  }

  #endregion

  #region Other Helper Functions

  /// <summary>
  /// Returns the raw code without throwing, unlike CheckErrorOccured.
  /// </summary>
  public int GetLastError(Int32 handle) {
   int result = (Int32) GetLastErrorIntern((IntPtr) handle);

   return result;
  }

  /// <summary>
  /// Uses a 256-character buffer and passes its capacity as the length. A zero native result throws
  /// a generic exception that carries no error code.
  /// </summary>
  public string GetErrorText(Int32 handle, Int32 errorCode) {
   IntPtr        errorText     = IntPtr.Zero;
   StringBuilder errorTextBuffer = new StringBuilder(256);

   errorText = GetErrorTextIntern((IntPtr) handle, (IntPtr) errorCode, errorTextBuffer, (IntPtr) errorTextBuffer.Capacity);

   if (errorText == IntPtr.Zero) {
    ThrowExceptionIntern("Error occurred while executing \"GetErrorText\"");
   }

   return errorTextBuffer.ToString();
  }

  #endregion

	#region Constructor/Destructor

	/// <summary>
	/// An empty module path is passed to Initialize.
	/// </summary>
	public AlvavexDialog() {
	 this._useJobInterface         = false;
	 this._customModulePathAndName = String.Empty;

	 this.commonConstructing();
	}

	public AlvavexDialog(string CustomModulePathAndName) {
	 this._useJobInterface         = false;
	 this._customModulePathAndName = CustomModulePathAndName;

	 this.commonConstructing();
	}

	~AlvavexDialog() {
	}

	/// <summary>
	/// Initialize must run first, because it sets _useJobInterface through its out parameter, and
	/// the job step depends on that value.
	/// </summary>
	private void commonConstructing() {
	 this._nativeInterface    = de.alvavex.comod.native.AlvavexDialogInterface.Interface;   // singleton object
	 this._nativeInterface.Initialize(this._customModulePathAndName, out _useJobInterface);

	 //we use one job per AlvavexDialog instance
	 if (this._useJobInterface) {
		  this._nativeInterface.JobCreateMethod(ref _jobId, IntPtr.Zero);
	 }

	 // The cast requires the singleton to be a AlvavexDialogInterface. Otherwise an
	 // InvalidCastException ends construction.
	 this._moduleInterface = (de.alvavex.comod.native.AlvavexDialogInterface) this._nativeInterface;
	}

 #endregion

	#region Public Methods

	/// <summary>
	/// The returned pointer serves both as the new handle and as the handle whose last error is
	/// checked.
	/// </summary>
	public Int32 NewBrowser() {
		IntPtr ptrResult = _moduleInterface.NewBrowserMethod();

		CheckErrorOccured(ptrResult);

		return (Int32) ptrResult;
	}

	public bool RemoveBrowser(Int32 handle) {
		IntPtr ptrHandle = new IntPtr(handle);
		_moduleInterface.RemoveBrowserMethod(ptrHandle);

		CheckErrorOccured(ptrHandle);

		return true;
	}

	public bool PosHTMLWindow(Int32 handle, Int32 x, Int32 y, Int32 w, Int32 h) {
 	IntPtr ptrHandle = new IntPtr(handle);
		_moduleInterface.PosHTMLWindowMethod(ptrHandle, new IntPtr(x), new IntPtr(y), new IntPtr(w), new IntPtr(h));

		CheckErrorOccured(ptrHandle);

		return true;
	}

	public bool LoadHtml(Int32 handle, Int32 hWnd, string htmlFile, string rulesFile, Int32 hInstance, Int32 hPrevInstance) {
		IntPtr ptrHandle = new IntPtr(handle);
		_moduleInterface.LoadHtmlMethod(ptrHandle, new IntPtr(hWnd), htmlFile, rulesFile, new IntPtr(hInstance), new IntPtr(hPrevInstance));

		CheckErrorOccured(ptrHandle);

		return true;
	}

	public bool ReloadHtml(Int32 handle) {
		IntPtr ptrHandle = new IntPtr(handle);
		_moduleInterface.ReloadHtmlMethod(ptrHandle);

		CheckErrorOccured(ptrHandle);

		return true;
	}

	public bool CloseHtml(Int32 handle) {
		IntPtr ptrHandle = new IntPtr(handle);
		_moduleInterface.CloseHtmlMethod(ptrHandle);

		CheckErrorOccured(ptrHandle);

		return true;
	}

	public bool LoadCSV(Int32 handle, string csvFile, Int32 isMultiCsv, string codePage) {
		IntPtr ptrHandle = new IntPtr(handle);
		_moduleInterface.LoadCSVMethod(ptrHandle, csvFile, new IntPtr(isMultiCsv), codePage);

		CheckErrorOccured(ptrHandle);

		return true;
	}

	public bool SaveCSV(Int32 handle, string csvFile, string codePage) {
		IntPtr ptrHandle = new IntPtr(handle);
		_moduleInterface.SaveCSVMethod(ptrHandle, csvFile, codePage);

		CheckErrorOccured(ptrHandle);

		return true;
	}

	/// <summary>
	/// The caller sizes controlName and passes its length separately; the two values are not
	/// compared here.
	/// </summary>
	public bool DoModal(Int32 handle, StringBuilder controlName, Int32 controlNameLength) {
		IntPtr ptrHandle =  new IntPtr(handle);
		_moduleInterface.DoModalMethod(ptrHandle, controlName, new IntPtr(controlNameLength));

		CheckErrorOccured(ptrHandle);

		return true;
	}

	/// <summary>
	/// Unlike its neighbours, this method neither checks for errors nor returns a value.
	/// </summary>
	public void RemoveData(Int32 handle) {
		_moduleInterface.RemoveDataMethod(new IntPtr(handle));
	}

	public bool SetDGWorkSpace(Int32 handle, string workSpace) {
		IntPtr ptrHandle = new IntPtr(handle);
		_moduleInterface.SetDGWorkSpaceMethod(ptrHandle, workSpace);

		CheckErrorOccured(ptrHandle);

		return true;
	}

 [System.Obsolete]
	public bool SetDGOption(Int32 handle, string optionName, string optionValue) {
	 IntPtr ptrHandle = new IntPtr(handle);
	 _moduleInterface.SetDGOptionMethod(ptrHandle, optionName, optionValue);

	 CheckErrorOccured(ptrHandle);

	 return true;
	}

	/// <summary>
	/// Errors are checked before the result is tested. A zero result gives false and any other
	/// result gives true.
	/// </summary>
	public bool DoPlausiCheck(Int32 handle) {
	 IntPtr ptrHandle   = new IntPtr(handle);
	 IntPtr ptrResult   = _moduleInterface.DoPlausiCheckMethod(ptrHandle);
	 CheckErrorOccured(ptrHandle);
	 IntPtr nullVal     = IntPtr.Zero;
	 if (nullVal.Equals(ptrResult)) {
	  return false;
	 } else {
	  return true;
	 }
	}

	/// <summary>
	/// Calls the native version method directly rather than through GetVersion, and prefixes the
	/// number with fixed text.
	/// </summary>
	public string GetVersionText() {
	 return "Version number of AlvavexDialog: " + _moduleInterface.GetDialogVersionMethod().ToString();
	}

	/// <summary>
	/// A zero result returns false before any error check, so errors are raised only on the nonzero
	/// path.
	/// </summary>
	public bool ChangedValues(Int32 Handle) {
	 IntPtr ptrHandle = new IntPtr(Handle);
	 IntPtr retVal    = _moduleInterface.ChangedValuesMethod(ptrHandle);

	 IntPtr nullVal   = IntPtr.Zero;

	 if (nullVal.Equals(retVal)) {
	  return false;
	 }

	 CheckErrorOccured(ptrHandle);
	 return true;
	}

	public delegate void AlvavexDialogDoModelessStopCallBack(Int16 a_retval, string a_pControlName, Int32 a_pHook);

	/// <summary>
	/// A null callback, or any failure while converting it, sends a zero pointer to the native
	/// side. The caller must keep the delegate referenced while native code may call it.
	/// </summary>
	public bool DoModeless(Int32 handle, AlvavexDialogDoModelessStopCallBack callback, Int32 hook) {
	 IntPtr cb = IntPtr.Zero;
	 try {
	  if (callback != null) {
	   cb = Marshal.GetFunctionPointerForDelegate(callback);
	  }
	 } catch (Exception) {
	  cb = IntPtr.Zero;
	 }
	 IntPtr ptrHandle = new IntPtr(handle);
	 _moduleInterface.DoModelessMethod(ptrHandle, cb, new IntPtr(hook));
	 CheckErrorOccured(ptrHandle);
	 return true;
	}

	public bool ExecuteAction(Int32 Handle, string RulAction) {
	 IntPtr ptrHandle = new IntPtr(Handle);
	 
	 _moduleInterface.ExecuteActionMethod(ptrHandle, RulAction);
	 
	 CheckErrorOccured(ptrHandle);
	 return true;
	}

 /// <summary>
 /// The option value is read into a 256-character buffer and copied to OptionValue only after the
 /// error check passes.
 /// </summary>
 [System.Obsolete]
	public bool GetDGOption(Int32 Handle, string OptionName, ref string OptionValue) {

	 Int32 OptionValueLength = 256;

	 StringBuilder optionValueSB = new StringBuilder(OptionValueLength);

	 IntPtr ptrHandle = new IntPtr(Handle);

	 _moduleInterface.GetDGOptionMethod(ptrHandle, OptionName, optionValueSB, new IntPtr(OptionValueLength));

	 CheckErrorOccured(ptrHandle);

	 OptionValue = optionValueSB.ToString();

	 return true;
	}

	/// <summary>
	/// Passes CDUP_DOWN (1) to the same native method that PageUp calls with CDUP_UP (0).
	/// </summary>
	public bool PageDown(Int32 Handle) {
	 IntPtr ptrHandle = new System.IntPtr(Handle);
	 _moduleInterface.PageMethod(ptrHandle, new IntPtr((Int32) AlvavexDialogUpDown.CDUP_DOWN));
	 CheckErrorOccured(ptrHandle);
	 return true;
	}

	public bool PageUp(Int32 Handle) {
	 IntPtr ptrHandle = new System.IntPtr(Handle);
	 _moduleInterface.PageMethod(ptrHandle, new IntPtr((Int32) AlvavexDialogUpDown.CDUP_UP));
	 CheckErrorOccured(ptrHandle);
	 return true;
	}

	/// <summary>
	/// Takes no handle and runs no error check. A nonzero native result gives false and zero gives
	/// true, the opposite of DoPlausiCheck.
	/// </summary>
	public bool SetBrowser(AlvavexDialogBrowsers browser, string ExePath, string Arguments) {
	 IntPtr retVal = IntPtr.Zero;
	 retVal        = _moduleInterface.SetBrowserMethod(new IntPtr((Int32) browser), ExePath, Arguments);
	 if (retVal != IntPtr.Zero) {
	  return false;
	 } else {
	  return true;
	 }
	}

	/// <summary>
	/// Sends the delegate's function pointer through the same native setter that the string
	/// overload uses for its unmanaged value pointer. The delegate must stay referenced while
	/// native code may call it.
	/// </summary>
	public bool SetProperty(Int32 Handle, string PropertyName, Delegate Method) {
	 
	 IntPtr MethodPointer = Marshal.GetFunctionPointerForDelegate(Method);

	 IntPtr ptrHandle = new System.IntPtr(Handle);
	 
	 _moduleInterface.SetDialogPropertyMethod(ptrHandle, PropertyName, MethodPointer);
	 
	 CheckErrorOccured(ptrHandle);
	 
	 return true;
	}

	#endregion

	#region Interface Methods

 /// <summary>
 /// Thin pass-throughs to the native interface, shared by the public helpers above.
 /// </summary>
 protected internal IntPtr SetPropertyIntern(IntPtr handle, string propertyName, IntPtr propertyValue) {
  return _moduleInterface.SetDialogPropertyMethod(handle, propertyName, propertyValue);
 }

 protected internal IntPtr GetPropertyIntern(IntPtr handle, string propertyName, IntPtr propertyValue, IntPtr propertyValueBufferLength) {
  return _moduleInterface.GetDialogPropertyMethod(handle, propertyName, propertyValue, propertyValueBufferLength);
 }

 protected internal IntPtr GetLastErrorIntern(IntPtr handle) {
  return _moduleInterface.GetDialogLastErrorMethod(handle);
 }

 protected internal IntPtr GetErrorTextIntern(IntPtr handle, IntPtr errorCode, StringBuilder textBuffer, IntPtr bufferLength) {
  return _moduleInterface.GetErrorTextMethod(handle, errorCode, textBuffer, bufferLength);
 }

 protected internal UIntPtr GetVersionIntern() {
  return _moduleInterface.GetDialogVersionMethod();
 }

 /// <summary>
 /// Always throws, so callers never run code placed after it.
 /// </summary>
 protected internal void ThrowExceptionIntern(Int32 errorCode, string errorText) {
  throw new AlvavexDialogException(errorCode, errorText);
 }

 protected internal void ThrowExceptionIntern(string errorText) {
  throw new AlvavexDialogException(errorText);
 }

	#endregion
 
	#region Event declarations

	/// <summary>
	/// Callback signatures offered to callers; none of them is referenced inside this class.
	/// </summary>
	public delegate int AlvavexDialogAfterOnTableCallBack(IntPtr UserData, string[] ControlNames, int Copy, int Insert);
 public delegate int AlvavexDialogOnTableCallBack(IntPtr UserData, string[] ControlNames, Int32 Copy, Int32 Insert);
 public delegate int AlvavexDialogOnTextBoxPopupCallBack(IntPtr UserData, string ControlName, out string PopupEntries);
 public delegate int AlvavexDialogOnTextBoxEntryCallBack(IntPtr UserData, string controlName, string SelectedPopupEntry, out string SelectedText);
 public delegate int AlvavexDialogOnInitCallBack(IntPtr UserData, string ControlType, string ControlName, Int32 Copy, string ControlValue);
 public delegate int AlvavexDialogOnValueCallBack(IntPtr UserData, string ControlName, Int32 Copy, string ControlValue);
 public delegate int AlvavexDialogOnEnterCallBack(IntPtr UserData, string ControlName, Int32 Copy, string ControlValue, Int32 TabDirection);
 public delegate int AlvavexDialogOnLeaveCallBack(IntPtr UserData, string ControlName, Int32 Copy, string ControlValue, string NextControlName, Int32 NextCopy);
 public delegate int AlvavexDialogOnAttributeChangeCallBack(IntPtr UserData, string ControlName, Int32 Copy, Int32 OldState, Int32 NewState);
 public delegate int AlvavexDialogOnDefaultCallBack(IntPtr UserData);

	#endregion
	
	#region Enums

	/// <summary>
	/// Integer values sent to PageMethod by PageUp and PageDown.
	/// </summary>
	private enum AlvavexDialogUpDown {
		CDUP_UP = 0, CDUP_DOWN = 1
	}

 /// <summary>
 /// Cast to an integer pointer and passed to SetBrowserMethod.
 /// </summary>
 public enum AlvavexDialogBrowsers {CDB_CIBBROWSER = 0, CDB_EXEC = 1}

 #endregion
 }
}
