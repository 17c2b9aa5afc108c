/*
 * Converts a PDF file to TIFF, PNG or JPEG image data by driving the native PDF toolbox through a
 * job: Convert creates the job, sets the input name with its page selection, license, output
 * format and password, then runs it with JobJoin. The toolbox streams output through the static
 * ToolboxCallback, which finds the owning converter in a mutex-guarded table keyed by the managed
 * ID of the thread that called Convert, passed as the job's user data, and appends each chunk to
 * DestFile. Passwords come first from PasswordManager, then from the PasswordRequest event.
 * Outcomes reach the caller through FileCompleted or OnConvertError.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using Alvavex.EvteVia;
using Alvavex.EvteVia.Converter;

using de.alvavex.comod;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace Alvavex.EvteVia.Converter
{
  internal class PDF2Image : IFileConverter
  {
    private MimeType _sourceMimeType = MimeType.PDF;
    private string _sourceFileName = "";
    private string _destFileName = "";
    private string _comodErrText = "";
    private string _nativeDllPath = "";
    private int _insertAtPageNr = -1;
    private string _requestedPages = "";
    private string _requestedPage = "";


    public event FileConverterEventHandler PageCompleted;
    public event FileConverterEventHandler FileCompleted;
    public event FileConverterEventHandler OnConvertError;
    private string _licenseCompany = "";
    private string _licenseKey = "";
    /// <summary>
    /// -1 means no resolution is sent to the toolbox; any other value becomes the TiffResolution
    /// job property.
    /// </summary>
    private int _targetResolution = -1;

    public Viewer Viewer
    {
      get
      {
        return _viewer;
      }
      set
      {
        _viewer = value;
      }
    }
    public int TargetResolution
    {
      get
      {
        return _targetResolution;
      }
      set
      {
        _targetResolution = value;
      }
    }
    public event PasswordRequestEventHandler PasswordRequest;
    private MimeType _destMimeType;

    public Stream DestFile
    {
      get
      {
        return _destFile;
      }
      set
      {
        _destFile = value;
      }
    }

    public PageCanvas DestCanvas
    {
      get
      {
        return _destCanvas;
      }
      set
      {
        _destCanvas = value;
      }
    }

    public string LicenseKey
    {
      get
      {
        return _licenseKey;
      }
      set
      {
        _licenseKey = value;
      }
    }
    public string LicenseCompany
    {
      get
      {
        return _licenseCompany;
      }
      set
      {
        _licenseCompany = value;
      }
    }

    public MimeType SourceMimeType
    {
      get
      {
        return _sourceMimeType;
      }
      set
      {
        // Always throws, so the source type stays PDF.
        throw new NotSupportedException();
      }
    }
    public MimeType DestMimeType
    {
      get
      {
        return _destMimeType;
      }
      set
      {
        // Accepts only the three types that Convert maps to an OutputFormat; anything else throws
        // ArgumentException before a conversion starts.
        switch (value)
        {
          case MimeType.TIF:
          case MimeType.JPEG:
          case MimeType.PNG:
            _destMimeType = value;
            break;
          default:
            throw new ArgumentException("Supported Mimtypes: PNG, JPEG, TIF");
        }
      }
    }
    public string SourceFileName
    {
      get
      {
        return _sourceFileName;
      }
      set
      {
        _sourceFileName = value;
      }
    }

    public string DestFileName
    {
      get
      {
        return _destFileName;
      }
      set
      {
        _destFileName = value;
      }
    }
    private const int ComodOk = 0;
    /// <summary>
    /// Toolbox error code that Convert answers by asking for a password instead of treating it as a
    /// failure.
    /// </summary>
    private const int ComodPdfPasswordRequest = 324;
    private int _comodErrNo = 0;
    public int ComodErrNr
    {
      get
      {
        return _comodErrNo;
      }
    }
    public string ComodErrText
    {
      get
      {
        return _comodErrText;
      }
    }

    private bool _isStopped = false;
    public bool IsStopped
    {
      get
      {
        return _isStopped;
      }
      set
      {
        // Setting true also removes every event subscriber, so no further events reach the caller.
        // Convert sets the field directly instead, which keeps subscribers in place, and the
        // callback reads the flag to cancel output.
        _isStopped = value;
        if (_isStopped)
        {
          FileCompleted = null;
          OnConvertError = null;
          PageCompleted = null;
          PasswordRequest = null;
        }
      }
    }
    private byte[] _documentData;

    public byte[] DocumentData
    {
      get
      {
        return _documentData;
      }
      set
      {
        _documentData = value;
      }
    }
    public string NativeDllPath
    {
      get
      {
        return _nativeDllPath;
      }
      set
      {
        _nativeDllPath = value;
      }
    }
    public int InsertAtPageNr
    {
      get
      {
        return _insertAtPageNr;
      }
      set
      {
        _insertAtPageNr = value;
      }
    }
    public string RequestedPages
    {
      get
      {
        return _requestedPage;
      }
      set
      {
        _requestedPage = value;
      }
    }
    private object _data = null;

    public object Data
    {
      get
      {
        return _data;
      }
      set
      {
        _data = value;
      }
    }

    /// <summary>
    /// Page selection that Convert puts in braces in front of the input file name.
    /// </summary>
    public string PagesToConvert
    {
      get
      {
        return _requestedPages;
      }
      set
      {
        _requestedPages = value;
      }
    }
    PageCanvas _destCanvas = null;
    Stream _destFile = null;
    Viewer _viewer;

    /// <summary>
    /// Lets the static callback find its instance: each running Convert stores itself under its
    /// thread ID string, and entries are added and removed only while holding _mutex.
    /// </summary>
    private static Hashtable _threadIDToFileConverter = new Hashtable();
    private static Mutex _mutex = new Mutex();
    private MemoryOutputCallbackToolbox del;  //to keep it alive, so that is not garbage collected


    /// <summary>
    /// Returns the PasswordRequest subscriber's answer, or null when no subscriber is attached.
    /// </summary>
    string GetPassword()
    {
      if (PasswordRequest != null)
      {
        return PasswordRequest(this);
      }
      return null;
    }

    /// <summary>
    /// Returns false when a toolbox error, a refused password, a thread abort or a missing native
    /// DLL ends the job, and true otherwise. On every path the finally block frees the job and
    /// removes this thread's table entry.
    /// </summary>
    public bool Convert()
    {
      AlvavexPdfToolbox comodPdfToolbox = null;
      String threadID = Thread.CurrentThread.ManagedThreadId.ToString();
      int jobref = 0;
      try
      {
        comodPdfToolbox = new AlvavexPdfToolbox(_moduleName());
        jobref = comodPdfToolbox.JobCreate();
        // Registers this instance before the job runs, because the callback looks it up by the
        // same threadID that is passed below as MemoryOutputUserdata.
        _mutex.WaitOne();
        _threadIDToFileConverter[threadID] = this;
        _mutex.ReleaseMutex();
        string filename = _sourceFileName;
        // Backslashes are doubled and semicolons escaped, then the page selection is put in front,
        // e.g. pages 1-3 and C:\a;b.pdf give {1-3};C:\\a\;b.pdf.
        filename = filename.Replace("\\", "\\\\");
        filename = filename.Replace(";", "\\;");
        filename = "{" + _requestedPages + "};" + filename;
        comodPdfToolbox.JobSetProperty(jobref, "InputFilename",
                        filename);
        comodPdfToolbox.JobSetProperty(jobref, "LicenseCompany", _licenseCompany);
        comodPdfToolbox.JobSetProperty(jobref, "LicenseKey", _licenseKey);
        comodPdfToolbox.JobSetProperty(jobref, "CallerApplicationname", "Contoso Image Viewer");

        if (_targetResolution != -1)
        {
          comodPdfToolbox.JobSetProperty(jobref, "TiffResolution", _targetResolution.ToString());
        }

        // A destination type outside these three cases sets no OutputFormat.
        switch (_destMimeType)
        {
          case MimeType.TIF:
            comodPdfToolbox.JobSetProperty(jobref, "OutputFormat",
                                   "FormatTiff");
            break;
          case MimeType.PNG:
            comodPdfToolbox.JobSetProperty(jobref, "OutputFormat",
                                   "FormatPng");
            break;
          case MimeType.JPEG:
            comodPdfToolbox.JobSetProperty(jobref, "OutputFormat",
                                   "FormatJpeg");
            break;
        }

        // The delegate becomes a native function pointer, and its numeric value is passed to the
        // toolbox as a string property.
        this.del = new MemoryOutputCallbackToolbox(PDF2Image.ToolboxCallback);
        String functionPointer = Marshal.GetFunctionPointerForDelegate(this.del).ToString();
        comodPdfToolbox.JobSetProperty(jobref, "MemoryOutputCallback", functionPointer);
        comodPdfToolbox.JobSetProperty(jobref, "MemoryOutputUserdata", threadID);

        // A password stored for this file by an earlier conversion is applied before the first
        // run, as the user or owner password according to its type.
        Password pw = PasswordManager.GetPassword(_sourceFileName);
        if (pw != null)
        {
          if (pw.Type == PasswordType.User)
          {
            comodPdfToolbox.JobSetProperty(jobref, "EncryptUserPassword", pw.PasswordString);
          }
          else
          {
            comodPdfToolbox.JobSetProperty(jobref, "EncryptOwnerPassword", pw.PasswordString);
          }
        }

        try
        {
          // First run; a password request or any other toolbox error arrives as an exception.
          comodPdfToolbox.JobJoin(jobref);
        }
        catch (AlvavexPdfToolboxException comodEx)
        {
          _comodErrNo = comodEx.ErrorCode;
          // Any error other than a password request ends the conversion here: it is logged,
          // FileCompleted receives args flagged as an error with the code as text, and false is
          // returned.
          if (_comodErrNo != ComodOk &&
              _comodErrNo != ComodPdfPasswordRequest)//the password request should only happen once, if at all
          {
            Logger.GetNativeLogger().Error("PDF2Image.Convert: " + _sourceFileName, comodEx);
            var args = new FileConverterEventArgs();
            if (_comodErrNo != ComodOk)
            {
              args.IsConvertStoppedByError = true; //stop this conversation
              args.Text = _comodErrNo.ToString();  //the error text is not set here
            }
            _isStopped = true; //stop all ongoing conversations
            if (FileCompleted != null)
            {
              FileCompleted(this, args);
            }

            return false; //signifies that renderer should not continue and not display the result
          }

          bool isSuccessful = false;
          var pwType = PasswordType.User;
          string userPw = null;
          if (_comodErrNo == ComodPdfPasswordRequest)
          {
            // An empty or null answer is reported the same way as the error above.
            userPw = GetPassword();
            if (String.IsNullOrEmpty(userPw))
            {
              Logger.GetNativeLogger().Error("PDF2Image.Convert: " + _sourceFileName, comodEx);
              var args = new FileConverterEventArgs();
              if (_comodErrNo != ComodOk)
              {
                args.IsConvertStoppedByError = true; //stop this conversation
                args.Text = _comodErrNo.ToString();  //the error text is not set here
              }
              _isStopped = true; //stop all ongoing conversations
              if (FileCompleted != null)
              {
                FileCompleted(this, args);
              }

              return false; //signifies that renderer should not continue and not display the result
            }

            // The answer is first tried as the user password with the owner password cleared. If
            // the toolbox asks again, the same text is tried as the owner password. Any other
            // error, or a failure of the owner attempt, goes to the outer catch.
            comodPdfToolbox.JobSetProperty(jobref, "EncryptUserPassword", userPw);
            comodPdfToolbox.JobSetProperty(jobref, "EncryptOwnerPassword", "");
            _comodErrNo = ComodOk;
            try
            {
              comodPdfToolbox.JobJoin(jobref);
              isSuccessful = true;
            }
            catch (AlvavexPdfToolboxException userException)
            {
              if (userException.ErrorCode == ComodPdfPasswordRequest)
              {
                comodPdfToolbox.JobSetProperty(jobref, "EncryptOwnerPassword", userPw);
                comodPdfToolbox.JobSetProperty(jobref, "EncryptUserPassword", "");

                comodPdfToolbox.JobJoin(jobref);
                isSuccessful = true;
                pwType = PasswordType.Owner;
              }
              else
              {
                throw;
              }
            }
          }
          // Only a password that let the job finish is stored, keyed by the source file name with
          // the type that worked, so the next conversion of that file applies it before the first
          // run.
          if (isSuccessful)
          {
            PasswordManager.SetPassword(new Password()
            {
              PasswordString = userPw,
              Type = pwType,
              Id = _sourceFileName
            });
          }
        }
        // Normal completion: unless the flag is already set, FileCompleted fires once, and its
        // args are marked as an error when _comodErrNo holds a nonzero code, for example one
        // recorded by ErrorDuringCallback.
        if (!_isStopped && FileCompleted != null)
        {
          FileConverterEventArgs args = new FileConverterEventArgs();
          if (_comodErrNo != ComodOk)
          {
            args.IsConvertStoppedByError = true; //stop this conversation
            args.Text = _comodErrNo.ToString();  //the error text is not set here
          }
          _isStopped = true; //stop all ongoing conversations
          FileCompleted(this, args);
        }
      }
      catch (AlvavexPdfToolboxException comodEx)
      {
        // Errors from the job setup and from the password retries land here; code and text are
        // kept for ComodErrNr and ComodErrText before OnConvertError is raised.
        Logger.GetNativeLogger().Error("PDF2Image.Convert: " + _sourceFileName, comodEx);
        _comodErrNo = comodEx.ErrorCode;
        _comodErrText = comodEx.ErrorText;
        // A password-request code that reaches this point means the password retries failed and
        // is reported like any other error.
        if (_comodErrNo != ComodOk)
        {
          if (OnConvertError != null)
          {
            var args = new FileConverterEventArgs();
            args.IsConvertStoppedByError = true; //stop this conversation
            args.Filename = _sourceFileName;
            args.Text = _comodErrText;
            OnConvertError(this, args);
          }
          return false; //signifies that renderer should not continue and not display the result
        }
      }
      catch (ThreadAbortException)
      {
        // A thread abort returns false without raising any event.
        return false;
      }
      catch (DllNotFoundException ex)
      {
        // A missing native library is reported with the exception message as text.
        if (OnConvertError != null)
        {
          var comodArgs = new FileConverterEventArgs();
          comodArgs.IsConvertStoppedByError = true; //stop this conversation
          comodArgs.Filename = _sourceFileName;
          comodArgs.Text = ex.Message;
          OnConvertError(this, comodArgs);
        }
        return false;
      }
      finally
      {
        // jobref stays 0 when creating the toolbox or the job failed, so JobFree runs only for a
        // job that exists.
        if (jobref != 0)
          comodPdfToolbox.JobFree(ref jobref);
        comodPdfToolbox = null;
        // The entry is removed under the mutex on every exit path, so later callbacks with this
        // thread ID no longer resolve to this instance.
        _mutex.WaitOne();
        _threadIDToFileConverter.Remove(threadID);
        _mutex.ReleaseMutex();
      }
      return true;

    }

    /// <summary>
    /// Called from the callback when the toolbox signals an error: records the code and raises
    /// OnConvertError; it always returns true.
    /// </summary>
    internal bool ErrorDuringCallback(int error)
    {
      _comodErrNo = error;
      if (OnConvertError != null)
      {
        var args = new FileConverterEventArgs();
        args.IsConvertStoppedByError = true; //stop this conversation
        args.Filename = _sourceFileName;
        args.Text = "Error " + _comodErrNo.ToString() + "occured";
        OnConvertError(this, args);
      }
      return true;
    }



    /// <summary>
    /// Native output callback: returning 1 lets the toolbox continue and 0 cancels it. userdata
    /// carries the thread ID string set as MemoryOutputUserdata, which selects the converter
    /// instance from the table.
    /// </summary>
    private static int ToolboxCallback(IntPtr textOutput, UIntPtr length, IntPtr userdata, IntPtr error)
    {
      PDF2Image pdfConverter = null;
      try
      {
        string threadID = userdata.ToString();
        pdfConverter = (PDF2Image)_threadIDToFileConverter[threadID];
        if (pdfConverter.IsStopped)  //This is necessary to ensure that Convert does not write to an invalid stream
        {
          return 0; //Cancel immediately
        }
        else if (error != IntPtr.Zero)
        {
          // The error is reported, and DestFile is truncated to zero length, dropping any pages
          // already written.
          Logger.GetNativeLogger().Error("Error " + error + " occured during ALVAVEX pdf toolbox image generation");
          pdfConverter.ErrorDuringCallback((int)error); //The jobJoin will throw care of user alert via exception
          pdfConverter.DestFile.SetLength(0);//Discard previous written pages
          return 0; //Cancel immediately
        }
        else if (length == UIntPtr.Zero)//last call, a zero length value is a legal lengthvalue
        {
          if (pdfConverter.IsStopped)  //This is necessary to ensure that Convert does not write to an invalid stream
          {
            pdfConverter.DestFile.SetLength(0); //Discard written pages
            return 0; //Cancel
          }
          else
          {
            return 1; //Line finished, do not write a zero length value
          }
        }
        // Copies length bytes from native memory into a managed buffer and appends them to
        // DestFile, e.g. a length of 4096 writes 4096 bytes at the stream's current position.
        byte[] ByteArray = new Byte[(int)(uint)length];
        Marshal.Copy(textOutput, ByteArray, 0, (int)(uint)length);
        pdfConverter.DestFile.Write(ByteArray, 0, (int)(uint)length);
      }
      catch (ThreadAbortException)
      {
        return 0;
      }
      catch (Exception ex)
      {
        // Other exceptions are logged and, when a viewer is attached, shown in a message box; the
        // method then still returns 1.
        Logger.GetNativeLogger().Error("PDF2Image.Callback", ex);
        if (pdfConverter != null && pdfConverter.Viewer != null)
        {
          pdfConverter.Viewer.ShowMessageBox(MessageBoxId.OpenError, Alvavex.EvteVia.Properties.Resources.PDF2EMFCallbackException + ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }
      }
      return 1;
    }


    /// <summary>
    /// Builds the toolbox module path from NativeDllPath, choosing the 64-bit DLL name when
    /// pointers are 8 bytes and the 32-bit name otherwise; an empty path gives an empty string.
    /// </summary>
    string _moduleName()
    {
      if (!string.IsNullOrEmpty(_nativeDllPath))
      {
        int sizeOfPtr = IntPtr.Size;
        if (sizeOfPtr == 8)
          return Path.Combine(_nativeDllPath, "cibpdf64.dll");
        else
          return Path.Combine(_nativeDllPath, "cibpdf32.dll");
      }
      else
      {
        return string.Empty;
      }
    }
  }
}
