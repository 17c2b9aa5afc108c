/*
 * Construction obtains the native toolbox interface, initializes it with an optional module path
 * and keeps a typed reference that every later call uses. Public operations wrap an int job ID
 * back into an IntPtr where needed. Each native result goes to CheckReturnCode for module-wide
 * calls, or to CheckJobReturnCode together with the handle for job calls. The Intern overrides
 * forward the base class's property, error, version and job requests to the native module; only
 * the three-argument setter refuses. GetPropertyType fills the inherited dict once with a fixed
 * name-to-type table and answers later lookups from it, falling back to string for unknown names.
 */
using System.Text;
using de.alvavex.comod.common;
using de.alvavex.comod.native;

namespace de.alvavex.comod
{
	/// <summary>
	/// Wraps the native PDF toolbox module: merge, join and print dialog, either on the module
	/// itself or on a job created through the base class. Errors surface as
	/// AlvavexPdfToolboxException via ThrowExceptionIntern.
	/// </summary>
	public class AlvavexPdfToolbox : ComodJobBase
	{
    /// <summary>
    /// Typed reference to the same object as _nativeInterface, assigned in commonConstructing only
    /// after Initialize has run.
    /// </summary>
    private AlvavexPdfToolboxInterface _moduleInterface;

		#region Constructor/Destructor
		
		/// <summary>
		/// Constructor AlvavexPdfToolbox
		/// </summary>
		public AlvavexPdfToolbox()
			: base()
		{
			// Cleared first; Initialize sets it through its out parameter during
			// commonConstructing.
			_jobInterfaceAvailable = false;
			_customModulePathAndName = string.Empty;

			this.commonConstructing();
		}

		/// <summary>
		/// Constructor AlvavexPdfToolbox
		/// </summary>
		public AlvavexPdfToolbox(string CustomModulePathAndName)
			: base()
		{
			_jobInterfaceAvailable = false;
			// Stored before commonConstructing, because Initialize is called with
			// _customModulePathAndName.
			_customModulePathAndName = CustomModulePathAndName;

			this.commonConstructing();
		}
				
		/// <summary>
		/// Destructor AlvavexPdfToolbox
		/// </summary>
		~AlvavexPdfToolbox()
		{ }
		
		/// <summary>
		/// Constructor helper method
		/// </summary>
		private void commonConstructing()
		{
			// Each construction calls Initialize with its own stored path; the out argument writes
			// _jobInterfaceAvailable directly.
			_nativeInterface = AlvavexPdfToolboxInterface.Interface;
			_nativeInterface.Initialize(_customModulePathAndName, out _jobInterfaceAvailable);

			// The cast only holds because Interface above yields a AlvavexPdfToolboxInterface; it
			// keeps a typed reference so the module-specific methods can be called.
			_moduleInterface = (AlvavexPdfToolboxInterface) _nativeInterface;
		}

		#endregion

    /// <summary>
    /// Takes no job, so the native result goes to CheckReturnCode without a handle; true is
    /// returned whenever that check returns.
    /// </summary>
    public bool Merge()
    {
      System.IntPtr result = System.IntPtr.Zero;

      result = _moduleInterface.MergeMethod();
      this.CheckReturnCode(result);

      return true;
    }
      
    /// <summary>
    /// Same pattern as Merge, using the native join call.
    /// </summary>
    public bool Join()
    {
      System.IntPtr result = System.IntPtr.Zero;

      result = _moduleInterface.JoinMethod();
      this.CheckReturnCode(result);

      return true;
    }
      
    /// <summary>
    /// buttonID starts at zero and is filled by the native dialog call. It is cast to int and
    /// returned only after CheckReturnCode has returned.
    /// </summary>
    public int ShowPrintDialog()
    {
      System.IntPtr result = System.IntPtr.Zero;
      System.IntPtr buttonID = System.IntPtr.Zero;

      result = _moduleInterface.ShowPrintDialogMethod(ref buttonID);
      this.CheckReturnCode(result);

      return (int) buttonID;
    }

    /// <summary>
    /// Job counterpart of Merge: the int jobID is turned back into an IntPtr handle and passed both
    /// to the native call and to CheckJobReturnCode.
    /// </summary>
    public bool JobMerge(int jobID)
    {
      System.IntPtr result = System.IntPtr.Zero;
      System.IntPtr job = new System.IntPtr(jobID);

      result = _moduleInterface.JobMergeMethod(job);
      this.CheckJobReturnCode(result, job);

      return true;
    }

    public bool JobJoin(int jobID)
    {
      System.IntPtr result = System.IntPtr.Zero;
      System.IntPtr job = new System.IntPtr(jobID);

      result = _moduleInterface.JobJoinMethod(job);
      this.CheckJobReturnCode(result, job);

      return true;
    }

    /// <summary>
    /// Like ShowPrintDialog, but for one job; the button ID is returned as the native call wrote
    /// it, after the job-level check.
    /// </summary>
    public int JobShowPrintDialog(int jobID)
    {
      System.IntPtr result = System.IntPtr.Zero;
      System.IntPtr job = new System.IntPtr(jobID);
      System.IntPtr buttonID = System.IntPtr.Zero;

      result = _moduleInterface.JobShowPrintDialogMethod(job, ref buttonID);
      this.CheckJobReturnCode(result, job);
      return (int) buttonID;
    }

		#region ComodBase Interface

		/// <summary>
		/// Unlike the brewer wrapper, module-level property reads and writes are forwarded to the
		/// native module here, not rejected.
		/// </summary>
		protected internal override nint SetPropertyIntern(string propertyName, nint propertyValue)
		{
			return _moduleInterface.SetPropertyMethod(propertyName, propertyValue);
		}

		protected internal override nint GetPropertyIntern(string propertyName, nint propertyValue, nint propertyValueBufferLength)
		{
			return _moduleInterface.GetPropertyMethod(propertyName, propertyValue,
				propertyValueBufferLength);
		}

		/// <summary>
		/// The last-error code and its text come straight from the native module;
		/// GetErrorTextIntern instead looks up the text for a code supplied by the caller.
		/// </summary>
		protected internal override nint GetLastErrorIntern(ref nint error)
		{
			return _moduleInterface.GetLastErrorMethod(ref error);
		}

		protected internal override nint GetLastErrorTextIntern(StringBuilder textBuffer, nint bufferLength)
		{
			return _moduleInterface.GetLastErrorTextMethod(textBuffer, bufferLength);
		}

		protected internal override nint GetErrorTextIntern(nint error, StringBuilder textBuffer, nint bufferLength)
		{
			return _moduleInterface.GetErrorTextMethod(error, textBuffer, bufferLength);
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

		/// <summary>
		/// JobCreateIntern and the obsolete JobCreatePtrIntern both call the same native
		/// JobCreateMethod with the caller's reserved value.
		/// </summary>
		protected internal override nint JobCreateIntern(ref nint job, nint reserved)
		{
			nint result = System.IntPtr.Zero;

			result = _moduleInterface.JobCreateMethod(ref job, reserved);

			return result;
		}

		[System.Obsolete()]
		protected internal override nint JobCreatePtrIntern(ref nint job, nint reserved)
		{
			nint result = System.IntPtr.Zero;

			result = _moduleInterface.JobCreateMethod(ref job, reserved);

			return result;
		}

		/// <summary>
		/// job is passed by ref, so the native call can write back into the caller's handle
		/// variable.
		/// </summary>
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

      /// <summary>
      /// Not an override: a direct pass-through to the native dialog call that skips
      /// CheckJobReturnCode, leaving the raw result for the caller to check.
      /// </summary>
      protected internal nint JobShowPrintDialogIntern(nint job, ref nint buttonID)
      {
        return _moduleInterface.JobShowPrintDialogMethod(job, ref buttonID);
      }

		/// <summary>
		/// Exception generation
		/// </summary>
		/// <param name="errorCode"></param>
		/// <param name="errorText"></param>
		protected internal override void ThrowExceptionIntern(int errorCode, 
			string errorText)
		{
			// Both overloads raise AlvavexPdfToolboxException; this one carries the numeric code
			// along with the text.
			throw new AlvavexPdfToolboxException(errorCode, errorText);
		}
		
		protected internal override void ThrowExceptionIntern(string errorText)
		{
			throw new AlvavexPdfToolboxException(errorText);
		}

		/// <summary>
		/// The three-argument module-level setter throws NotSupportedException, unlike the
		/// two-argument SetPropertyIntern, which forwards.
		/// </summary>
		protected internal override nint SetPropertyIntern(string name, nint value, nint length)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Maps a property name to its type. For example, "PageStart" yields PropertyIsInt32 and
		/// "DuplexPrint" yields PropertyIsBool, while a name missing from the table, such as "Foo",
		/// keeps the default PropertyIsString.
		/// </summary>
		protected override ComodBase.PropertyTypes GetPropertyType(string s)
		{
			// Default returned for any name the table does not contain.
			ComodBase.PropertyTypes propType = ComodBase.PropertyTypes.PropertyIsString;
			// Filling under a lock on dict means two concurrent first calls cannot both see Count
			// 0 and add the same keys.
			lock (dict)
			{
				// Any exception from the Add calls, such as ArgumentException for a key already
				// present, is swallowed. The entries after the failing one are then never added,
				// and those names fall back to PropertyIsString.
				try
				{
					// add the strings to the dict
					if (dict.Count == 0)
					{
						// The table is built only while dict is empty, so it is filled once and
						// later calls go straight to the lookup.
						dict.Add("IncludeText", ComodBase.PropertyTypes.PropertyIsBool);
						// Window handles such as ParentHwnd and PrintDlgHwnd, the DevMode block
						// and the user and background callbacks are typed PropertyIsInternal.
						// These are distinct from the PropertyIsPointer entries at the end of the
						// table.
						dict.Add("ParentHwnd", ComodBase.PropertyTypes.PropertyIsInternal);
						dict.Add("AbortDlg", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("ShowDriverDialog", ComodBase.PropertyTypes.PropertyIsBool);
						// Page numbers, counts, sizes, colours and resolutions are registered as
						// PropertyIsInt32; on/off switches are registered as PropertyIsBool.
						dict.Add("PageStart", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("PageEnd", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("PageCurrent", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("PrintDialogDisableSelection", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("PrintDialogDisableToFile", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("PrintSelectionDisable", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("PrintCopies", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("DuplexPrint", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("PrintToFile", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("YResolution", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("XResolution", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("DevMode", ComodBase.PropertyTypes.PropertyIsInternal);
						dict.Add("FirstPageNumber", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("ReverseOrder", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("YHeight", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("XHeight", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("PrintedPageCount", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("RemoveFile", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("DeleteEmptyLines", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("MaxSpaces", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("TableConversion", ComodBase.PropertyTypes.PropertyIsBool);
						// The Encrypt entries are registered explicitly as PropertyIsString, the
						// same as the default. Removing them would therefore not change what a
						// lookup of these names returns.
						dict.Add("EncryptEnablePrinting", ComodBase.PropertyTypes.PropertyIsString);
						dict.Add("EncryptEnableModifying", ComodBase.PropertyTypes.PropertyIsString);
						dict.Add("EncryptEnableNotes", ComodBase.PropertyTypes.PropertyIsString);
						dict.Add("EncryptEnableClipboard", ComodBase.PropertyTypes.PropertyIsString);
						dict.Add("EncryptEnableForms", ComodBase.PropertyTypes.PropertyIsString);
						dict.Add("EncryptEnableAssembling", ComodBase.PropertyTypes.PropertyIsString);
						dict.Add("EncryptEnableExtract", ComodBase.PropertyTypes.PropertyIsString);
						dict.Add("FontsEmbedded", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("GraphicResolution", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("GraphicJpegQuality", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("OpenPageIndex", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("ShowFormfields", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("FormfieldCheckboxBackColor", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("FormfieldCheckboxBorderColor", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("FormfieldDropdownBackColor", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("FormfieldDropdownBorderColor", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("FormfieldInternalCharCount", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("FormfieldTextfieldBackColor", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("FormfieldTextfieldBorderColor", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("FormfieldUseCheckboxBackColor", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("FormfieldUseCheckboxBorder", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("FormfieldUseDefaultTextMaxChars", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("FormfieldUseDefaultTextWidth", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("FormfieldUseDropdownBackColor", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("FormfieldUseDropdownBorder", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("FormfieldUseInternalCharCount", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("FormfieldUseInternalCharCountMaxChars", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("FormfieldUseTextfieldBackColor", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("FormfieldUseTextfieldBorder", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("UseSoftfonts", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("PdfCompression", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("PclCompression", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("ActFontSize", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("MinFontSize", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("MinSpaceBefore", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("MinSpaceAfter", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("PaperWidth", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("PaperHeight", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("MarginLeft", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("MarginRight", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("MarginTop", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("MarginBottom", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("UserCallback", ComodBase.PropertyTypes.PropertyIsInternal);
						dict.Add("UserCallbackPointer", ComodBase.PropertyTypes.PropertyIsInternal);
						dict.Add("BackgroundCallback", ComodBase.PropertyTypes.PropertyIsInternal);
						dict.Add("PrintDlgHwnd", ComodBase.PropertyTypes.PropertyIsInternal);
						dict.Add("BlockSize", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("InitialOutputLength", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("LookaheadBufferSize", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("ProductLicense", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("BackgroundColor", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("TextColor", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("IgnorePapersize", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("ParagraphBorderToTable", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("ShowHiddenText", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("TextboxFontsize", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("TableBorder", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("TableReferenceRow", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("TableWidthInPercent", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("MailDialog", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("MailLogonDialog", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("MailResolveName", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("SortedPrint", ComodBase.PropertyTypes.PropertyIsBool);
						// The Tiff settings are typed PropertyIsString even where the name
						// suggests a number, such as TiffJpegQuality, whereas GraphicJpegQuality
						// above is PropertyIsInt32.
						dict.Add("TiffResolution", ComodBase.PropertyTypes.PropertyIsString);
						dict.Add("TiffStripSize", ComodBase.PropertyTypes.PropertyIsString);
						dict.Add("TiffJpegQuality", ComodBase.PropertyTypes.PropertyIsString);
						dict.Add("TiffSinglePage", ComodBase.PropertyTypes.PropertyIsString);
						dict.Add("MultiRtfSingleOutput", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("MultiRtfNumPaging", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("ShowTableBorders", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("ShowPageBorders", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("ShowColumnBorders", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("UseCharwidthOpt", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("ComparableMode", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("FaxOnly", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("FormFeed", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("HtmlShapeObjects", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("ShowNonprintableCharacters", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("ShowFields", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("Zoomfactor", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("Showborders", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("ColorReadonly", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("ColorDisabled", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("ColorBackground", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("ColorFocus", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("Readonly", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("WindowStyle", ComodBase.PropertyTypes.PropertyIsInt32);
						dict.Add("MultiData", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("MultiOutput", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("PdfLinearized", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("TestFileId", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("LeaveEnhancedPdfReplacements", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("IsEnhancedPdf", ComodBase.PropertyTypes.PropertyIsBool);
						dict.Add("IsCryptedEnhancedPdf", ComodBase.PropertyTypes.PropertyIsBool);
						// Only these three callbacks use PropertyIsPointer; UserCallback,
						// UserCallbackPointer and BackgroundCallback are registered as
						// PropertyIsInternal instead.
						dict.Add("ViewCallback", ComodBase.PropertyTypes.PropertyIsPointer);
						dict.Add("AbortDocCallback", ComodBase.PropertyTypes.PropertyIsPointer);
						dict.Add("SearchCallback", ComodBase.PropertyTypes.PropertyIsPointer);
					}
				}
				catch (System.Exception)
				{
				}
			}

			// check if the property string is in the dict or not
			if (dict.ContainsKey(s))
			{
				// The lookup runs after the lock is released; a hit replaces the default, so
				// "Zoomfactor" yields PropertyIsInt32.
				propType = dict[s];
			}
			return propType;
		}

		#endregion
	}
}
