/*
 * Wraps a native PDF toolbox module for managed callers. The constructor gets the native
 * interface, initializes it with an optional module path, and checks whether the module reports a
 * job interface. If it does, the constructor creates a job id, and every later job-scoped call
 * passes that id. Each operation (merge, join, print dialog, property access, error and version
 * queries) uses either a job-scoped or a module-wide native method, depending on that flag. The
 * base-class hooks are overridden to raise AlvavexPdfToolboxJobException and to map property names
 * to value types through a lookup table that is filled on first use.
 */
using System;
using System.Text;

using de.alvavex.comod.common;
using de.alvavex.comod.native;

namespace de.alvavex.comod
{
    /// <summary>
    /// The job or module-wide mode is chosen once, during construction. No member of this class
    /// changes _jobInterfaceAvailable afterwards, so every call made through one instance takes the
    /// same branch.
    /// </summary>
    public class AlvavexPdfToolboxJob : ComodBase
    {
        /// <summary>
        /// Assigned only at the very end of commonConstructing, so it is still null while
        /// Initialize and JobCreateMethod run. GetErrorTextIntern always goes through it, because
        /// it has no job-scoped variant.
        /// </summary>
        private AlvavexPdfToolboxInterface _moduleInterface;
        /// <summary>
        /// Passes string.Empty to Initialize as the module path, instead of a caller-supplied one.
        /// </summary>
        public AlvavexPdfToolboxJob()
            : base()
        {
            _jobInterfaceAvailable = false;
            _customModulePathAndName = string.Empty;
            commonConstructing();
        }
        /// <summary>
        /// The path is stored and handed to Initialize unchanged. Nothing here checks it, so a null
        /// or empty value reaches the native side as given.
        /// </summary>
        public AlvavexPdfToolboxJob(string CustomModulePathAndName)
            : base()
        {
            _jobInterfaceAvailable = false;
            _customModulePathAndName = CustomModulePathAndName;
            commonConstructing();
        }
        ~AlvavexPdfToolboxJob()
        {
        }
        /// <summary>
        /// The order is required: Initialize must fill _jobInterfaceAvailable before the flag can
        /// decide whether a job is created. If no job is created, _jobId is never read, because
        /// every use of it in this class sits inside a branch guarded by that flag.
        /// </summary>
        private void commonConstructing()
        {
            _nativeInterface = AlvavexPdfToolboxInterface.Interface;
            // The out argument decides the mode for the object's whole lifetime; false sends every
            // later call to the module-wide methods.
            _nativeInterface.Initialize(_customModulePathAndName, out _jobInterfaceAvailable);
            // JobCreateMethod writes the new job id through the ref argument into _jobId, which
            // the Job* calls then pass back.
            if (_jobInterfaceAvailable)
                _nativeInterface.JobCreateMethod(ref _jobId, IntPtr.Zero);
            // The same singleton is also kept under its concrete type so that Merge, Join and the
            // print dialog can reach members that belong only to the toolbox. This cast relies on
            // AlvavexPdfToolboxInterface.Interface returning that type.
            _moduleInterface = (AlvavexPdfToolboxInterface)_nativeInterface;
        }
        /// <summary>
        /// Merges through the job when one exists, otherwise through the module-wide method. The
        /// method has no failure result of its own: it returns true whenever CheckReturnCode
        /// returns normally, so any error reporting depends on what CheckReturnCode does with rc.
        /// </summary>
        public bool Merge()
        {
            IntPtr rc = IntPtr.Zero;
            if (_jobInterfaceAvailable)
                rc = _moduleInterface.JobMergeMethod(_jobId);
            else
                rc = _moduleInterface.MergeMethod();
            CheckReturnCode(rc);
            return true;
        }
        /// <summary>
        /// Same pattern as Merge, calling the join entry points instead.
        /// </summary>
        public bool Join()
        {
            IntPtr rc = IntPtr.Zero;
            if (_jobInterfaceAvailable)
                rc = _moduleInterface.JobJoinMethod(_jobId);
            else
                rc = _moduleInterface.JoinMethod();
            CheckReturnCode(rc);
            return true;
        }
        /// <summary>
        /// The native call writes the dialog result into val, which starts at IntPtr.Zero. That
        /// value is handed back only after rc has gone through CheckReturnCode.
        /// </summary>
        public Int32 ShowPrintDialog()
        {
            IntPtr rc = IntPtr.Zero;
            IntPtr val = IntPtr.Zero;
            if (_jobInterfaceAvailable)
                rc = _moduleInterface.JobShowPrintDialogMethod(_jobId, ref val);
            else
                rc = _moduleInterface.ShowPrintDialogMethod(ref val);
            CheckReturnCode(rc);
            // The explicit IntPtr-to-Int32 conversion throws OverflowException in a 64-bit process
            // when the value lies outside the Int32 range. For example, 1 converts to 1, but a
            // value above 2147483647 throws.
            return (Int32)val;
        }
        /// <summary>
        /// Whenever the base class raises an error through these hooks, the error surfaces as
        /// AlvavexPdfToolboxJobException. One overload keeps the numeric code with the text; the
        /// other carries only the text.
        /// </summary>
        protected internal override void ThrowExceptionIntern(int errorCode, string errorText)
        {
            throw new AlvavexPdfToolboxJobException(errorCode, errorText);
        }
        protected internal override void ThrowExceptionIntern(string errorText)
        {
            throw new AlvavexPdfToolboxJobException(errorText);
        }
        /// <summary>
        /// Only module-wide mode accepts this two-argument setter; in job mode it throws
        /// NotSupportedException. The three-argument overload below does the reverse, so each mode
        /// supports exactly one setter signature.
        /// </summary>
        protected internal override IntPtr SetPropertyIntern(string name, IntPtr value)
        {
            if (_jobInterfaceAvailable)
                throw new NotSupportedException();
            else
                return _nativeInterface.SetPropertyMethod(name, value);
        }
        /// <summary>
        /// The buffer pointer and its length are passed through unchanged; the native side is
        /// responsible for filling value within valueBufferLength.
        /// </summary>
        protected internal override IntPtr GetPropertyIntern(string name, IntPtr value, IntPtr valueBufferLength)
        {
            if (_jobInterfaceAvailable)
                return _nativeInterface.JobGetPropertyMethod(_jobId, name, value, valueBufferLength);
            else
                return _nativeInterface.GetPropertyMethod(name, value, valueBufferLength);
        }
        /// <summary>
        /// Follows the same mode switch as the operations. After a failed JobMergeMethod, for
        /// example, the error is looked up under the same _jobId instead of in module-wide state.
        /// </summary>
        protected internal override IntPtr GetLastErrorIntern(ref IntPtr error)
        {
            if (_jobInterfaceAvailable)
                return _nativeInterface.JobGetErrorMethod(_jobId, ref error);
            else
                return _nativeInterface.GetLastErrorMethod(ref error);
        }
        /// <summary>
        /// Reads the text of the last error in the same scope as GetLastErrorIntern, writing at
        /// most bufferLength into textBuffer.
        /// </summary>
        protected internal override IntPtr GetLastErrorTextIntern(StringBuilder textBuffer, IntPtr bufferLength)
        {
            if (_jobInterfaceAvailable)
                return _nativeInterface.JobGetErrorTextMethod(_jobId, textBuffer, bufferLength);
            else
                return _nativeInterface.GetLastErrorTextMethod(textBuffer, bufferLength);
        }
        /// <summary>
        /// Translates an error value that the caller already holds. No job context is needed, so
        /// this always uses the module-wide method, even in job mode.
        /// </summary>
        protected internal override IntPtr GetErrorTextIntern(IntPtr error, StringBuilder textBuffer, IntPtr bufferLength)
        {
            return _moduleInterface.GetErrorTextMethod(error, textBuffer, bufferLength);
        }
        /// <summary>
        /// Version information is queried module-wide in both modes, with no job id.
        /// </summary>
        protected internal override IntPtr GetVersionIntern(ref UIntPtr version)
        {
            return _nativeInterface.GetVersionMethod(ref version);
        }
        protected internal override IntPtr GetVersionTextIntern(StringBuilder text, IntPtr maxLength)
        {
            return _nativeInterface.GetVersionTextMethod(text, maxLength);
        }
        /// <summary>
        /// Job mode only: in module-wide mode this throws NotSupportedException. The explicit
        /// length lets the native side read a value whose size the name alone does not give.
        /// </summary>
        protected internal override IntPtr SetPropertyIntern(string name, IntPtr value, IntPtr length)
        {
            if (_jobInterfaceAvailable)
                return _nativeInterface.JobSetPropertyMethod(_jobId, name, value, length);
            else
                throw new NotSupportedException();
        }
        /// <summary>
        /// Maps a property name to the value type the base class should use for it. Names missing
        /// from the table fall back to PropertyIsString. For example, "PageStart" yields
        /// PropertyIsInt32, "DuplexPrint" yields PropertyIsBool, and an unlisted name such as "Foo"
        /// yields PropertyIsString.
        /// </summary>
        protected override PropertyTypes GetPropertyType(string s)
        {
            // This default is returned for any name that is not in the table.
            PropertyTypes pt = PropertyTypes.PropertyIsString;

            // try to get type from derived class property tables
            lock (dict)
            {
                // The lock makes the emptiness check and the filling one step. A second thread
                // that waits on the lock finds Count above zero and skips the block.
                try
                {
                    // The table is filled only while it is empty. Once it holds any entry, later
                    // calls skip the whole block and go straight to the lookup.
                    if (dict.Count == 0)
                    {
                        dict.Add("IncludeText", PropertyTypes.PropertyIsBool);
                        // Internal entries mark values such as window handles and device
                        // structures that the base class treats separately from plain numbers and
                        // strings.
                        dict.Add("ParentHwnd", PropertyTypes.PropertyIsInternal);
                        dict.Add("AbortDlg", PropertyTypes.PropertyIsBool);
                        dict.Add("ShowDriverDialog", PropertyTypes.PropertyIsBool);
                        dict.Add("PageStart", PropertyTypes.PropertyIsInt32);
                        dict.Add("PageEnd", PropertyTypes.PropertyIsInt32);
                        dict.Add("PageCurrent", PropertyTypes.PropertyIsInt32);
                        dict.Add("PrintDialogDisableSelection", PropertyTypes.PropertyIsBool);
                        dict.Add("PrintDialogDisableToFile", PropertyTypes.PropertyIsBool);
                        dict.Add("PrintSelectionDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("PrintCopies", PropertyTypes.PropertyIsInt32);
                        dict.Add("DuplexPrint", PropertyTypes.PropertyIsBool);
                        dict.Add("PrintToFile", PropertyTypes.PropertyIsBool);
                        dict.Add("YResolution", PropertyTypes.PropertyIsInt32);
                        dict.Add("XResolution", PropertyTypes.PropertyIsInt32);
                        dict.Add("DevMode", PropertyTypes.PropertyIsInternal);
                        dict.Add("FirstPageNumber", PropertyTypes.PropertyIsInt32);
                        dict.Add("ReverseOrder", PropertyTypes.PropertyIsBool);
                        dict.Add("YHeight", PropertyTypes.PropertyIsInt32);
                        dict.Add("XHeight", PropertyTypes.PropertyIsInt32);
                        dict.Add("PrintedPageCount", PropertyTypes.PropertyIsInt32);
                        dict.Add("RemoveFile", PropertyTypes.PropertyIsBool);
                        dict.Add("DeleteEmptyLines", PropertyTypes.PropertyIsBool);
                        dict.Add("MaxSpaces", PropertyTypes.PropertyIsInt32);
                        dict.Add("TableConversion", PropertyTypes.PropertyIsBool);
                        // These EncryptEnable entries, like the Tiff entries further down, are
                        // listed as PropertyIsString. That gives the same result as the default,
                        // but fixes their type explicitly.
                        dict.Add("EncryptEnablePrinting", PropertyTypes.PropertyIsString);
                        dict.Add("EncryptEnableModifying", PropertyTypes.PropertyIsString);
                        dict.Add("EncryptEnableNotes", PropertyTypes.PropertyIsString);
                        dict.Add("EncryptEnableClipboard", PropertyTypes.PropertyIsString);
                        dict.Add("EncryptEnableForms", PropertyTypes.PropertyIsString);
                        dict.Add("EncryptEnableAssembling", PropertyTypes.PropertyIsString);
                        dict.Add("EncryptEnableExtract", PropertyTypes.PropertyIsString);
                        dict.Add("FontsEmbedded", PropertyTypes.PropertyIsBool);
                        dict.Add("GraphicResolution", PropertyTypes.PropertyIsInt32);
                        dict.Add("GraphicJpegQuality", PropertyTypes.PropertyIsInt32);
                        dict.Add("OpenPageIndex", PropertyTypes.PropertyIsInt32);
                        dict.Add("ShowFormfields", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldCheckboxBackColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("FormfieldCheckboxBorderColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("FormfieldDropdownBackColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("FormfieldDropdownBorderColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("FormfieldInternalCharCount", PropertyTypes.PropertyIsInt32);
                        dict.Add("FormfieldTextfieldBackColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("FormfieldTextfieldBorderColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("FormfieldUseCheckboxBackColor", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseCheckboxBorder", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseDefaultTextMaxChars", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseDefaultTextWidth", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseDropdownBackColor", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseDropdownBorder", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseInternalCharCount", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseInternalCharCountMaxChars", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseTextfieldBackColor", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseTextfieldBorder", PropertyTypes.PropertyIsBool);
                        dict.Add("UseSoftfonts", PropertyTypes.PropertyIsBool);
                        dict.Add("PdfCompression", PropertyTypes.PropertyIsInt32);
                        dict.Add("PclCompression", PropertyTypes.PropertyIsBool);
                        dict.Add("ActFontSize", PropertyTypes.PropertyIsInt32);
                        dict.Add("MinFontSize", PropertyTypes.PropertyIsInt32);
                        dict.Add("MinSpaceBefore", PropertyTypes.PropertyIsInt32);
                        dict.Add("MinSpaceAfter", PropertyTypes.PropertyIsInt32);
                        dict.Add("PaperWidth", PropertyTypes.PropertyIsInt32);
                        dict.Add("PaperHeight", PropertyTypes.PropertyIsInt32);
                        dict.Add("MarginLeft", PropertyTypes.PropertyIsInt32);
                        dict.Add("MarginRight", PropertyTypes.PropertyIsInt32);
                        dict.Add("MarginTop", PropertyTypes.PropertyIsInt32);
                        dict.Add("MarginBottom", PropertyTypes.PropertyIsInt32);
                        dict.Add("UserCallback", PropertyTypes.PropertyIsInternal);
                        dict.Add("UserCallbackPointer", PropertyTypes.PropertyIsInternal);
                        dict.Add("BackgroundCallback", PropertyTypes.PropertyIsInternal);
                        dict.Add("PrintDlgHwnd", PropertyTypes.PropertyIsInternal);
                        dict.Add("BlockSize", PropertyTypes.PropertyIsInt32);
                        dict.Add("InitialOutputLength", PropertyTypes.PropertyIsInt32);
                        dict.Add("LookaheadBufferSize", PropertyTypes.PropertyIsInt32);
                        dict.Add("ProductLicense", PropertyTypes.PropertyIsInt32);
                        dict.Add("BackgroundColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("TextColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("IgnorePapersize", PropertyTypes.PropertyIsBool);
                        dict.Add("ParagraphBorderToTable", PropertyTypes.PropertyIsBool);
                        dict.Add("ShowHiddenText", PropertyTypes.PropertyIsBool);
                        dict.Add("TextboxFontsize", PropertyTypes.PropertyIsInt32);
                        dict.Add("TableBorder", PropertyTypes.PropertyIsInt32);
                        dict.Add("TableReferenceRow", PropertyTypes.PropertyIsBool);
                        dict.Add("TableWidthInPercent", PropertyTypes.PropertyIsBool);
                        dict.Add("MailDialog", PropertyTypes.PropertyIsBool);
                        dict.Add("MailLogonDialog", PropertyTypes.PropertyIsBool);
                        dict.Add("MailResolveName", PropertyTypes.PropertyIsBool);
                        dict.Add("SortedPrint", PropertyTypes.PropertyIsBool);
                        dict.Add("TiffResolution", PropertyTypes.PropertyIsString);
                        dict.Add("TiffStripSize", PropertyTypes.PropertyIsString);
                        dict.Add("TiffJpegQuality", PropertyTypes.PropertyIsString);
                        dict.Add("TiffSinglePage", PropertyTypes.PropertyIsString);
                        dict.Add("MultiRtfSingleOutput", PropertyTypes.PropertyIsBool);
                        dict.Add("MultiRtfNumPaging", PropertyTypes.PropertyIsBool);
                        dict.Add("ShowTableBorders", PropertyTypes.PropertyIsBool);
                        dict.Add("ShowPageBorders", PropertyTypes.PropertyIsBool);
                        dict.Add("ShowColumnBorders", PropertyTypes.PropertyIsBool);
                        dict.Add("UseCharwidthOpt", PropertyTypes.PropertyIsBool);
                        dict.Add("ComparableMode", PropertyTypes.PropertyIsBool);
                        dict.Add("FaxOnly", PropertyTypes.PropertyIsBool);
                        dict.Add("FormFeed", PropertyTypes.PropertyIsBool);
                        dict.Add("HtmlShapeObjects", PropertyTypes.PropertyIsBool);
                        dict.Add("ShowNonprintableCharacters", PropertyTypes.PropertyIsBool);
                        dict.Add("ShowFields", PropertyTypes.PropertyIsBool);
                        dict.Add("Zoomfactor", PropertyTypes.PropertyIsInt32);
                        dict.Add("Showborders", PropertyTypes.PropertyIsBool);
                        dict.Add("ColorReadonly", PropertyTypes.PropertyIsInt32);
                        dict.Add("ColorDisabled", PropertyTypes.PropertyIsInt32);
                        dict.Add("ColorBackground", PropertyTypes.PropertyIsInt32);
                        dict.Add("ColorFocus", PropertyTypes.PropertyIsInt32);
                        dict.Add("Readonly", PropertyTypes.PropertyIsBool);
                        dict.Add("WindowStyle", PropertyTypes.PropertyIsInt32);
                        dict.Add("MultiData", PropertyTypes.PropertyIsBool);
                        dict.Add("MultiOutput", PropertyTypes.PropertyIsBool);
                        dict.Add("PdfLinearized", PropertyTypes.PropertyIsBool);
                        dict.Add("TestFileId", PropertyTypes.PropertyIsBool);
                        dict.Add("LeaveEnhancedPdfReplacements", PropertyTypes.PropertyIsBool);
                        dict.Add("IsEnhancedPdf", PropertyTypes.PropertyIsBool);
                        dict.Add("IsCryptedEnhancedPdf", PropertyTypes.PropertyIsBool);
                        // The callback properties are the only entries typed PropertyIsPointer.
                        // The other callback entries above (UserCallback, UserCallbackPointer,
                        // BackgroundCallback) are PropertyIsInternal instead.
                        dict.Add("ViewCallback", PropertyTypes.PropertyIsPointer);
                        dict.Add("AbortDocCallback", PropertyTypes.PropertyIsPointer);
                        dict.Add("SearchCallback", PropertyTypes.PropertyIsPointer);
                    }
                }
                catch (Exception)
                {
                    // ignore exception if properties are already created from other threads...
                }
            }
            // The lookup runs after the lock is released. Names are matched with the dictionary's
            // own key comparison, so a spelling that differs from the table falls back to
            // PropertyIsString.
            if (dict.ContainsKey(s))
                pt = dict[s];
            return pt;
        }
    }
}
