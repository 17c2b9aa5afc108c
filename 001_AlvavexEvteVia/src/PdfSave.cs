/*
 * Saves a PDF through a native PDF toolbox job. Save copies the instance's settings (input, output
 * file or memory stream, rotation, passwords, split, background, hidden pages, start page,
 * overlay, XFDF annotations) into job properties and runs the job. If none of the transforming
 * options is set, it copies the input bytes to the output instead. Form values are then merged in
 * a further pass that reads the previous result. Memory output arrives through the static
 * Callback, which finds the right instance in a static table keyed by managed thread id and
 * guarded by a static mutex; Save fills that entry before the job starts and removes it in its
 * finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Alvavex.EvteVia.Converter;
using System.Threading;
using Alvavex.EvteVia.Properties;
using de.alvavex.comod;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// Holds the settings for one save operation; callers set the properties and then call Save,
    /// which reports failure through its return value and the ComodErr properties.
    /// </summary>
    public class PdfSave
    {
        public PdfSave()
        {
        }

        /// <summary>
        /// Passed to the job unchanged. Save compares it with OutputFileName, after collapsing
        /// doubled backslashes, to decide whether a plain copy is needed.
        /// </summary>
        internal string InputFileName { get => m_InputFileName; set => m_InputFileName = value; }
        /// <summary>
        /// Save strips one trailing semicolon before use and stores the stripped value back, so
        /// reading this property afterwards returns the shortened string.
        /// </summary>
        internal string UserPassword
        {
            get => _userPassword;
            set => _userPassword = value;
        }
        /// <summary>
        /// Defaults to -1. Only values above zero are sent as StartPage, and they also force the
        /// job to run.
        /// </summary>
        internal int OpenPage
        {
            get => _openPage;
            set => _openPage = value;
        }
        internal string OwnerPassword
        {
            get => _ownerPassword;
            set => _ownerPassword = value;
        }
        internal bool HasRedact
        {
            get => _hasRedact;
            set => _hasRedact = value;
        }

        /// <summary>
        /// In Save its only effect is to force the job to run instead of a byte copy.
        /// </summary>
        internal bool ComposedPdf
        {
            get => composedPdf;
            set => composedPdf = value;
        }

        /// <summary>
        /// When no transform runs, these bytes are written instead of the input file. If it is
        /// null, Save reads the input file into it, so it stays filled after the call.
        /// </summary>
        internal byte[] DocumentData
        {
            get => _documentData;
            set => _documentData = value;
        }
        /// <summary>
        /// Joined with semicolons for the job; for example [2, 5, 7] becomes "2;5;7".
        /// </summary>
        internal List<int> HiddenPages
        {
            get => _hiddenPages;
            set => _hiddenPages = value;
        }

        internal Password Passwords
        {
            get => _password;
            set => _password = value;
        }

        /// <summary>
        /// Used as the job output only when DestMemory is null; the later passes also read it back
        /// as their input.
        /// </summary>
        internal string OutputFileName { get => m_OutputFileName; set => m_OutputFileName = value; }
        /// <summary>
        /// The string options default to "" and count as set whenever they differ from "", so null
        /// also counts as set.
        /// </summary>
        internal string BackgroundFilename { get => backgroundFileName; set => backgroundFileName = value; }
        internal string Overlay { get => overlay; set => overlay = value; }
        internal string AnnotsXfdf { get => annotsXfdf; set => annotsXfdf = value; }

        /// <summary>
        /// Takes precedence over AnnotsXfdf for the first run, which applies its redactions. When
        /// both are set, a second run applies AnnotsXfdf to the result without redaction.
        /// </summary>
        public string AnnotsXfdf2 { get =>annotsXfdf2; set => annotsXfdf2 = value;}
        /// <summary>
        /// Folder of the native library. When it is empty, _moduleName returns an empty module
        /// name.
        /// </summary>
        internal string NativeDllPath { get => nativeDllPath; set => nativeDllPath = value; }
        /// <summary>
        /// Only used by Callback, to show an error box when writing memory output throws.
        /// </summary>
        internal Viewer Viewer { get => _viewer; set => _viewer = value; }
        internal bool SplitPages { get => splitPages; set => splitPages = value; }
        /// <summary>
        /// Write-only. Entries that are not Pseudo and have non-null Data become
        /// FieldValue.&lt;Name&gt; properties in the form merge pass.
        /// </summary>
        internal FormData[] FormData
        {

            set => m_FormData = value;
        }

        /// <summary>
        /// Filled from the toolbox exception in Save's catch blocks and never reset at the start of
        /// Save, so after a success it still holds the previous error.
        /// </summary>
        internal int ComodErrNr => m_comodErrNr;

        internal string ComodErrText => m_comodErrText;

        /// <summary>
        /// Write-only rotation string, passed to the job as-is when it is non-empty.
        /// </summary>
        internal string PageRotation
        {
            set => rotationInfo = value;
        }

        /// <summary>
        /// When set, output goes into this stream through Callback instead of a file. Writes start
        /// at the stream's current position.
        /// </summary>
        internal Stream DestMemory { get => _destMemory; set => _destMemory = value; }

        /// <summary>
        /// Returns true when every step completed. On any failure it returns false, and after
        /// toolbox errors it frees the job before returning.
        /// </summary>
        internal bool Save()
        {
            // The thread id string is both the key in the shared table and the userdata handed to
            // the native callback.
            int threadID = Thread.CurrentThread.ManagedThreadId;
            string threadIdString = threadID.ToString();

            // Starts at zero so the catch blocks can tell whether a job exists that must be freed.
            m_JobHandle = 0;
            de.alvavex.comod.AlvavexPdfToolbox alvavex_pdftoolbox = null;
            try
            {
                // The instance is registered before any job runs so that Callback can find it. The
                // mutex guards the static table shared by all threads.
                m_Mutex.WaitOne();
                m_ThreadIDToFileConverter[threadIdString] = this;
                m_Mutex.ReleaseMutex();

                alvavex_pdftoolbox = new de.alvavex.comod.AlvavexPdfToolbox(_moduleName());
                m_JobHandle = alvavex_pdftoolbox.JobCreate();

                alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "InputFilename", m_InputFileName);


                // OutputFilename and MemoryOutputCallback probably cant be used at the same time. So the first which is not null will be used
                if (_destMemory != null)
                {
                    // The delegate is kept in a field so it stays reachable while native code
                    // holds the function pointer made from it.
                    del = Callback;
                    // The function pointer is passed as its decimal string form.
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "MemoryOutputCallback",
                        Marshal.GetFunctionPointerForDelegate(del).ToString());
                    // Unmanaged ANSI copy of the thread id; Callback turns it back into a string
                    // with PtrToStringAnsi.
                    IntPtr data = Marshal.StringToHGlobalAnsi(threadIdString);
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "MemoryOutputUserdata",
                        data.ToString());
                }
                else
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "OutputFilename", m_OutputFileName);

                if (rotationInfo != "")
                {
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "PageRotation",
                        rotationInfo);
                }

                if (!string.IsNullOrEmpty(_userPassword))
                {
                    // Only one trailing semicolon is removed; for example "abc;" becomes "abc".
                    if (_userPassword[_userPassword.Length - 1] == ';')
                        _userPassword = _userPassword.Remove(_userPassword.Length - 1);
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "EncryptUserPassword",
                        _userPassword);
                }

                if (!string.IsNullOrEmpty(_ownerPassword))
                {
                    if (_ownerPassword[_ownerPassword.Length - 1] == ';')
                        _ownerPassword = _ownerPassword.Remove(_ownerPassword.Length - 1);
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "EncryptOwnerPassword",
                        _ownerPassword);
                }

                if (splitPages)
                {
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "SplitPages",
                        "1");
                }

                alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "LicenseCompany",
                    "ALVAVEX - views - toolbox");
                alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "LicenseKey",
                    "YOUR-LICENSE-KEY");

                // GetFieldInfo is set to "1" on every job.
                alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "GetFieldInfo",
                    "1");

                if (backgroundFileName != "")
                {
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "BackgroundFilename",
                        backgroundFileName);
                }

                if (_hiddenPages != null && _hiddenPages.Count > 0)
                {
                    string _hidden = "";

                    // A separator goes before every entry except the first.
                    for (int _pageNumber = 0; _pageNumber < _hiddenPages.Count; _pageNumber++)
                    {
                        if (_pageNumber != 0)
                            _hidden += ";";
                        _hidden += _hiddenPages[_pageNumber].ToString();

                    }
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "HiddenPages", _hidden);
                }

                if (_openPage > 0)
                {
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "StartPage",
                        _openPage.ToString());
                }

                if (overlay != "")
                {
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "Overlay",
                        overlay);
                }

                // The XFDF is passed in memory: its UTF-8 bytes are copied to an unmanaged block
                // described as "#;<address>#<length>". For example, a 120-byte text at address
                // 123456 gives "#;123456#120".
                if (annotsXfdf2 != "")
                {
                    UTF8Encoding encoding = new UTF8Encoding();
                    byte[] data = encoding.GetBytes(annotsXfdf2);
                    IntPtr mem = Marshal.AllocHGlobal(data.Length);
                    Marshal.Copy(data, 0, mem, data.Length);

                    string value = string.Format("#;{0}#{1}", mem, data.Length);
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "AnnotationsFilename",
                        value);
                    // Redaction annotations are applied, with both character overlap percentages
                    // set to "1".
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "ApplyRedactAnnotations",
                        "1");

                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "RedactAnnotationCharWidthOverlapPercent",
                        "1");
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "RedactAnnotationCharHeightOverlapPercent",
                        "1");
                }
                else if (annotsXfdf != "")
                {
                    UTF8Encoding encoding = new UTF8Encoding();
                    byte[] data = encoding.GetBytes(annotsXfdf);
                    IntPtr mem = Marshal.AllocHGlobal(data.Length);
                    Marshal.Copy(data, 0, mem, data.Length);

                    string value = String.Format("#;{0}#{1}", mem, data.Length);
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "AnnotationsFilename",
                        value);
                }

                // This condition must list every option set above. An option missing here would be
                // configured on the job but never run, and the code would fall through to the
                // plain copy.
                if (_openPage > 0 || (_hiddenPages != null && _hiddenPages.Count > 0) ||
                    rotationInfo != "" || splitPages || composedPdf || backgroundFileName != "" || annotsXfdf != "" || annotsXfdf2 != "" || overlay != "")
                {
                    try
                    {
                        // JobJoin runs the configured job.
                        alvavex_pdftoolbox.JobJoin(m_JobHandle);
                    }
                    catch (AlvavexPdfToolboxException e)
                    {
                        // On failure the error is recorded, the job is freed and false is
                        // returned. The finally block still unregisters the thread.
                        Logger.GetNativeLogger().Error("PdfSave.Save: " + m_InputFileName, e);

                        m_comodErrText = e.ErrorText;
                        m_comodErrNr = e.ErrorCode;
                        if (m_JobHandle != 0 && alvavex_pdftoolbox != null)
                        {
                            alvavex_pdftoolbox.JobFree(ref m_JobHandle);
                            m_JobHandle = 0;
                            alvavex_pdftoolbox = null;
                        }
                        return false;
                    }

                    // Calc again with AnnotsXfdf but without applying the redaction annotations
                    if (annotsXfdf != "" && annotsXfdf2 != "")
                    {
                        // The second run reads the first run's output as its input.
                        if (_destMemory == null)
                        {

                            // The path is escaped for InputFilename: backslashes are doubled and
                            // semicolons escaped. For example, C:\a;b.pdf becomes C:\\a\;b.pdf.
                            // OutputFilename keeps the plain path.
                            string inputFileName = m_OutputFileName.Replace("\\", "\\\\");
                            inputFileName = inputFileName.Replace(";", "\\;");
                            alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "InputFilename",
                                inputFileName);
                            alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "OutputFilename",
                                m_OutputFileName);

                            // Empty values turn redaction off for this run, so AnnotsXfdf
                            // annotations are only added.
                            alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "ApplyRedactAnnotations",
                                "");

                            alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "RedactAnnotationCharWidthOverlapPercent",
                                "");
                            alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "RedactAnnotationCharHeightOverlapPercent",
                                "");

                            UTF8Encoding encoding = new UTF8Encoding();
                            byte[] data = encoding.GetBytes(annotsXfdf);
                            IntPtr mem = Marshal.AllocHGlobal(data.Length);
                            Marshal.Copy(data, 0, mem, data.Length);

                            string value = string.Format("#;{0}#{1}", mem, data.Length);
                            alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "AnnotationsFilename",
                                value);
                        }
                        else
                        {
                            // The whole first result is read back and used as memory input, then
                            // the stream is truncated so the second run's output replaces it. A
                            // short read returns false without setting the error fields.
                            _destMemory.Seek(0, SeekOrigin.Begin);
                            _tmpData = new byte[_destMemory.Length];
                            if (_destMemory.Read(_tmpData, 0, (int)_destMemory.Length) != (int)_destMemory.Length)
                            {
                                return false;
                            }

                            string inputFileName = Global.GetMemoryInputFilename(_tmpData);
                            alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "InputFilename",
                                inputFileName);
                            _destMemory.SetLength(0);
                        }

                        try
                        {
                            // Failures in the second run are handled the same way as in the first.
                            alvavex_pdftoolbox.JobJoin(m_JobHandle);
                        }
                        catch (AlvavexPdfToolboxException e)
                        {
                            Logger.GetNativeLogger().Error("PdfSave.Save: " + m_InputFileName, e);

                            m_comodErrText = e.ErrorText;
                            m_comodErrNr = e.ErrorCode;
                            if (m_JobHandle != 0 && alvavex_pdftoolbox != null)
                            {
                                alvavex_pdftoolbox.JobFree(ref m_JobHandle);
                                m_JobHandle = 0;
                                alvavex_pdftoolbox = null;
                            }
                            return false;
                        }
                    }
                }
                else if (m_InputFileName.Replace("\\\\", "\\") != m_OutputFileName || _destMemory != null || _documentData != null)
                {

                    if (_documentData == null)
                    {
                        // FileMode.Open throws if the file is missing; the general catch below
                        // then returns false.
                        FileStream fs_read = File.Open(m_InputFileName,
                                System.IO.FileMode.Open);
                        _documentData = new byte[fs_read.Length];
                        fs_read.Read(_documentData, 0, (int)fs_read.Length);
                        fs_read.Close();
                        fs_read.Dispose();
                    }
                    if (_destMemory != null)
                    {
                        _destMemory.Write(_documentData, 0, _documentData.Length);
                    }
                    else
                    {
                        // FileMode.Create truncates an existing output file.
                        FileStream fs_write = File.Open(m_OutputFileName,
                                System.IO.FileMode.Create);
                        fs_write.Write(_documentData, 0, _documentData.Length);
                        fs_write.Close();
                        fs_write.Dispose();
                    }
                }

                // The form merge reuses the same job and reads whatever the previous step
                // produced, either the output file or the memory stream.
                if (m_FormData != null && m_FormData.Length > 0)
                {
                    // OutputFormat is cleared while the field values are being set.
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "OutputFormat", "");

                    foreach (var __element in m_FormData)
                    {
                        if (__element.Pseudo == false && __element.Data != null)
                        {
                            string val = __element.Data;
                            string key = "FieldValue.";
                            key += __element.Name;
                            byte[] encodedBytes = Encoding.UTF8.GetBytes(val);


                            // Equal byte and character counts mean every character is ASCII, so
                            // the system default encoding is used. For example, "Müller" has 6
                            // characters but 7 UTF-8 bytes, so it is sent as UTF-8.
                            if (encodedBytes.Length != val.Length)
                            {
                                alvavex_pdftoolbox.JobSetProperty(m_JobHandle, key, val,
                                    System.Text.Encoding.UTF8);
                            }
                            else
                            {
                                alvavex_pdftoolbox.JobSetProperty(m_JobHandle, key, val,
                                    System.Text.Encoding.Default);
                            }
                        }
                    }
                    // Same input escaping as in the second annotation run.
                    if (_destMemory == null)
                    {
                        string inputFileName = m_OutputFileName.Replace("\\", "\\\\");
                        inputFileName = inputFileName.Replace(";", "\\;");
                        alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "InputFilename",
                            inputFileName);
                        alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "OutputFilename",
                            m_OutputFileName);
                    }
                    else
                    {
                        _destMemory.Seek(0, SeekOrigin.Begin);
                        _tmpData = new byte[_destMemory.Length];
                        if (_destMemory.Read(_tmpData, 0, (int)_destMemory.Length) != (int)_destMemory.Length)
                        {
                            return false;
                        }

                        string inputFileName = Global.GetMemoryInputFilename(_tmpData);
                        alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "InputFilename",
                            inputFileName);
                        _destMemory.SetLength(0);
                    }
                    // Output format PDF and Data "PROPERTY" configure the merge that JobMerge then
                    // performs.
                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "OutputFormat",
                        "FormatPdf");

                    alvavex_pdftoolbox.JobSetProperty(m_JobHandle, "Data",
                          "PROPERTY");
                    alvavex_pdftoolbox.JobMerge(m_JobHandle);
                }

                // The job is freed on the success path as well.
                alvavex_pdftoolbox.JobFree(ref m_JobHandle);
                alvavex_pdftoolbox = null;
                m_JobHandle = 0;
                
            }
            catch (AlvavexPdfToolboxException e)
            {
                // Toolbox errors in any step outside the inner try blocks end here with the same
                // recording and cleanup.
                Logger.GetNativeLogger().Error("PdfSave.Save: " + m_InputFileName, e);

                m_comodErrText = e.ErrorText;
                m_comodErrNr = e.ErrorCode;
                if (m_JobHandle != 0 && alvavex_pdftoolbox != null)
                {
                    alvavex_pdftoolbox.JobFree(ref m_JobHandle);
                    m_JobHandle = 0;
                    alvavex_pdftoolbox = null;
                }
                return false;
            }
            catch (Exception e)
            {
                // Other exceptions are only logged; ComodErrNr and ComodErrText keep their earlier
                // values.
                Logger.GetNativeLogger().Error("PdfSave.Save: " + m_InputFileName, e);

                return false;
            }
            finally
            {
                // The registration is removed on every exit path, including the early returns.
                m_Mutex.WaitOne();
                m_ThreadIDToFileConverter.Remove(threadIdString);
                m_Mutex.ReleaseMutex();
            }

            return true;
        }

        /// <summary>
        /// Picks the library by pointer size: 4 selects the 32-bit file, 8 the 64-bit file, and any
        /// other size falls back to the 32-bit file.
        /// </summary>
        private string _moduleName()
        {
            if (!string.IsNullOrEmpty(nativeDllPath))
            {
                switch (IntPtr.Size)
                {
                    case 4:
                        return Path.Combine(nativeDllPath, "cibpdf32.dll");
                    case 8:
                        return Path.Combine(nativeDllPath, "cibpdf64.dll");
                    default:
                        return Path.Combine(nativeDllPath, "cibpdf32.dll");
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Called by the native toolbox with chunks of memory output. It returns 0 when the toolbox
        /// reports an error or the thread is aborted, and 1 otherwise, even after a logged
        /// exception.
        /// </summary>
        private static int Callback(MyMemoryOutputCallbackParameter param)
        {
            PdfSave fileConverter = null;

            try
            {
                string threadIdString = Marshal.PtrToStringAnsi(param.userdata);
                // Uses the thread id that Save placed in userdata to find the instance registered
                // in the table.
                fileConverter = (PdfSave)m_ThreadIDToFileConverter[threadIdString];

                if ((int)param.error != 0)
                {
                    // On a reported error, the output gathered so far is discarded.
                    fileConverter.DestMemory.SetLength(0);
                    return 0;
                }


                if ((uint)param.length == 0)
                {
                    return 1;
                }
                // The length is read as unsigned and then narrowed to int for the copy.
                var length = (int)(uint)param.length;
                byte[] destination = new byte[length];
                Marshal.Copy(param.textOutput, destination, 0, length);
                // Each chunk is appended to DestMemory in call order.
                fileConverter.DestMemory.Write(destination, 0, length);
            }
            catch (ThreadAbortException) 
            {
                return 0;
            }
            catch (Exception ce)
            {
                Logger.GetNativeLogger().Error("PdfSave.Callback", ce);
                // The message box appears only when a Viewer is attached.
                if (fileConverter != null && fileConverter.Viewer != null)
                    fileConverter.Viewer.ShowMessageBox(
                        MessageBoxId.OpenError,
                        Resources.PDF2EMFCallbackException + ce.Message, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
            }

            return 1;
        }

        private string m_InputFileName = "";
        private string m_OutputFileName = "";
        private string annotsXfdf = "";
        private string annotsXfdf2 = "";
        private string m_comodErrText = "";
        private string rotationInfo = "";
        private string backgroundFileName = "";
        private string overlay = "";
        private string nativeDllPath = string.Empty;

        private int m_JobHandle;
        private int m_comodErrNr;
        /// <summary>
        /// -1 means no start page is sent.
        /// </summary>
        private int _openPage = -1;
        private bool splitPages = false;
        private bool composedPdf = false;
        /// <summary>
        /// Shared by every instance; it maps a thread id string to the PdfSave whose Save is
        /// running on that thread.
        /// </summary>
        private static Hashtable m_ThreadIDToFileConverter = new Hashtable();
        private static Mutex m_Mutex = new Mutex();
        private Password _password;
        private byte[] _documentData;
        /// <summary>
        /// Holds the callback delegate for as long as the instance lives.
        /// </summary>
        private MemoryOutputCallback del;
        private Stream _destMemory;
        private Viewer _viewer;
        /// <summary>
        /// Copy of the memory output taken between passes and used as input for the next pass.
        /// </summary>
        private byte[] _tmpData;
        private string _userPassword;
        private string _ownerPassword;
        private bool _hasRedact = false;
        private List<int> _hiddenPages;
        private FormData[] m_FormData;
    }
}
