/*
 * Converts an RTF or text source into metafile or web-view output by driving a native job through
 * AlvavexFormat. Convert creates a job, sets the input format, the input source (memory or file),
 * a page callback and a callback pointer, then either prints the job (Embedded) or loads and saves
 * it (WebView), and finally frees it. Because Callback is static, it finds the converter through a
 * thread-id string passed as user data and a static table shared by all instances and guarded by a
 * mutex. Convert registers itself in that table before the job runs and removes itself in its
 * finally block, so Callback can only find an instance while its Convert is running. Results go
 * out through the PageCompleted, FileCompleted and OnConvertError events; setting IsStopped clears
 * those handlers and makes Callback return 0.
 */
using System;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections;

using APIMemoryFunctions;
using de.alvavex.comod;
using de.alvavex.comod.common;
using Alvavex.EvteVia.Converter;
using EMFLibApi;
using Alvavex.EvteVia.Properties;

namespace Alvavex.EvteVia.Converter
{  
  public class RTF2EMF : IFileConverter
  {    
    /// <summary>
    /// Maps a managed thread id string to the RTF2EMF whose Convert runs on that thread; it is
    /// static because Callback receives only the id.
    /// </summary>
    private static Hashtable m_ThreadIDToFileConverter = new Hashtable();

    /// <summary>used for synchronizing multithread access to m_ThreadIDToFileConverter.</summary>
    private static Mutex m_Mutex = new Mutex();

    private System.IO.Stream m_sourceFile;
    private System.IO.Stream m_destFile;

    /// <summary>
    /// Backs PagesToConvert; RequestedPages uses _requestedPage instead, so the two properties hold
    /// separate values.
    /// </summary>
    private string requestedPages = string.Empty;
    private string _requestedPage = "";
    private string m_sourceFileName;
    private string m_destFileName;
    private string m_comodErrText = "";
    /// <summary>
    /// Zero means no live job; the catch blocks free the job only when this is nonzero.
    /// </summary>
    private int m_JobHandle;
    private int m_comodErrNr;
    private bool m_IsStopped;

    private string nativeDllPath = string.Empty;

    private int _currentPageNumber;
    private Viewer _viewer;
    private byte[] _documentData;
    private RenderMode _renderMode;

    private MimeType sourceMimetype = MimeType.RTF;

    /// <summary>
    /// Keeps the callback delegate referenced by the converter after it has been handed to the
    /// native job, so the garbage collector cannot collect it while native code may still call it.
    /// </summary>
    private ViewPrt_PdfPageCallbackProc del;

    #region Events       
    public event FileConverterEventHandler PageCompleted;
    public event FileConverterEventHandler FileCompleted;    
    public event FileConverterEventHandler OnConvertError;
    #endregion    
    
    #region Properties
    /// <summary>
    /// Source as a stream
    /// </summary>
    public System.IO.Stream SourceFile
    {
      set { m_sourceFile = value; }
      get { return m_sourceFile; }
    }

    /// <summary>
    /// Destination as a stream
    /// </summary>
    public System.IO.Stream DestFile
    {
      set { m_destFile = value; }
      get { return m_destFile; }
    }
			
    /// <summary>
    /// Pages that should be converted.
    /// </summary>
    /// <example>(1,2,20-24,44, n110) </example>
    public string RequestedPages
    {
      get { return _requestedPage;}
      set { _requestedPage = value;}
    }

    /// <summary>
    /// The MimeType of the source file.
    /// Can be Ignored by the converter. Auto detection of sourcetype is then used.
    /// </summary>
    public MimeType SourceMimeType
    {
      set { sourceMimetype = value; }
      get { return sourceMimetype; }
    }

    internal RenderMode RenderMode
    {
      get { return _renderMode; }
      set { _renderMode = value; }
    }

    public object Data
    {      
      // The setter discards the value and the getter always returns null.
      set {}
      get { return null;}
    }

    internal Viewer Viewer
    {
      get { return _viewer; }
      set { _viewer = value; }
    }

    public byte[] DocumentData
    {
      get { return _documentData; }
      set { _documentData = value; }
    }

    public MimeType DestMimeType
    {
      // The destination type is fixed to EMF; assignments are ignored.
      set {  }
      get { return MimeType.EMF;}
    }
				
    public string SourceFileName
    {
      set { m_sourceFileName = value; }
      get { return m_sourceFileName; }
    }

    /// <summary>
    /// Name of the destination file.
    /// </summary>
    public string DestFileName
    {
      set { m_destFileName = value; }
      get { return m_destFileName; }
    }

    public int ComodErrNr
    {      
      set { m_comodErrNr = value; }
      get { return m_comodErrNr; }
    }

    /// <summary>
    /// Error text on convert error. Is only set on event OnConvertError.
    /// </summary>
    public string ComodErrText
    {
      set { m_comodErrText = value; }
      get { return m_comodErrText; }
    }

    public bool IsStopped
    {
      // Setting true removes every subscriber from all three events, so later raises are skipped;
      // setting false again does not restore them.
      set 
      {          
        m_IsStopped = value;

        if (m_IsStopped == true)
        {          
          PageCompleted = null;
          FileCompleted = null;
          OnConvertError = null;
        }
      }

      get
      {
        return m_IsStopped;       
      }
    }

    public string NativeDllPath 
    { 
      get { return nativeDllPath; }
      set { nativeDllPath = value; }
    }

    public int InsertAtPageNr
    {
      // Always reports -1; assignments are ignored.
      set { }
      get { return -1; }
    }

    public string PagesToConvert
    {
      set { requestedPages = value; }
      get { return requestedPages; }
    }

    internal int CurrentPageNumber
    {
      get { return _currentPageNumber; }
      set { _currentPageNumber = value; }
    }

    #endregion

    /// <summary>
    /// Convert the file.The eventhandlers FileCompleted, PageCompleted and OnConvertError are fired.
    /// </summary>
    /// <returns>true if succeceded, else false</returns>
    public bool Convert()
    {      
      AlvavexFormat comodObject = null;
      // This id string is both the key into the shared table and the user data that Callback later
      // receives back from the native side.
      string threadId = Thread.CurrentThread.ManagedThreadId.ToString();
      try //finally for calling fileconversion event
      {
        try //catch for exceptions
        {
          comodObject = new AlvavexFormat(_moduleName());
          m_JobHandle = 0;                  
          // The table is shared by all converters, so every write and removal is done while
          // holding the mutex.
          m_Mutex.WaitOne();
          m_ThreadIDToFileConverter[threadId] = this;
          m_Mutex.ReleaseMutex();

          // Reset so FileCompleted reports only the pages reached in this run.
          CurrentPageNumber = 0;

            m_JobHandle = comodObject.JobCreate();
            string str = MapMimeType2ComodType(sourceMimetype);
            comodObject.JobSetProperty(m_JobHandle, "InputFormat", str);

            // In-memory document data takes priority over the source file name when both are set.
            if (_documentData != null)
              comodObject.JobSetProperty(m_JobHandle, "InputMemoryAddress", Global.GetMemoryInputMemoryAddress(_documentData));
            else
              comodObject.JobSetProperty(m_JobHandle, "InputFilename", m_sourceFileName);

            del = new ViewPrt_PdfPageCallbackProc(Callback);
            comodObject.JobSetProperty(m_JobHandle, "ViewCallback", del);
            
            // An unmanaged ANSI copy of the thread id is handed over as user data; Callback turns
            // it back into a string with PtrToStringAnsi.
            IntPtr p_Threadid = Marshal.StringToHGlobalAnsi(threadId);
            comodObject.JobSetPropertyIntPtr(m_JobHandle, "CallbackPointer", p_Threadid);

            // Embedded prints to the metafile named by m_destFileName, while WebView loads and
            // saves to an output file; any other render mode does neither, but the job is still
            // freed and Convert returns true.
            if (_renderMode == RenderMode.Embedded)
            {
              // set meta file name
              comodObject.JobSetProperty(m_JobHandle, "MetaFilename", m_destFileName);

              comodObject.JobSetProperty(m_JobHandle, "CallerApplicationname", "EvteVia Viewer");
              comodObject.JobSetProperty(m_JobHandle, "OutputFormat", "FormatView");
              comodObject.JobPrint(m_JobHandle);
            }
            else if (_renderMode == RenderMode.WebView)
            {
              // set web view file name
              comodObject.JobSetProperty(m_JobHandle, "OutputFilename", m_destFileName);
              comodObject.JobSetProperty(m_JobHandle, "OutputFormat", "FormatWebview");
              comodObject.JobLoad(m_JobHandle);
              comodObject.JobSave(m_JobHandle);
            }

            comodObject.JobFree(ref m_JobHandle);
            m_JobHandle = 0;
          // Clearing the reference after JobFree keeps the catch blocks from freeing the job a
          // second time.
          comodObject = null;
        }
        catch (System.Threading.ThreadAbortException thread_abort)
        {                    
          // On thread abort the job is freed first, then the error event is raised, and false is
          // returned; the finally block still runs.
          if ((m_JobHandle != 0) && (comodObject != null))
          {            
            comodObject.JobFree(ref m_JobHandle);
            m_JobHandle = 0;
            comodObject = null;
          }

          if (OnConvertError != null)
          {
            FileConverterEventArgs e = new FileConverterEventArgs();
            e.IsConvertStoppedByError = true;
            e.Filename = m_sourceFileName;            
            e.Text = "Error : " + thread_abort.Message;
            OnConvertError(this, e);
          }
          return false;
        }
        catch (de.alvavex.comod.AlvavexFormatException e)
        {
          Logger.GetNativeLogger().Error("RTF2EMF.Convert: ", e);
          // Stored so callers can read them through ComodErrText and ComodErrNr after
          // OnConvertError has fired.
          m_comodErrText = e.ErrorText;
          m_comodErrNr = e.ErrorCode;
            
          if (OnConvertError != null)
          {
            FileConverterEventArgs arg = new FileConverterEventArgs();
            arg.IsConvertStoppedByError = true;
            arg.Filename = m_sourceFileName;            
            arg.Text = "Error "+e.ErrorCode+": " + e.ErrorText;
            OnConvertError(this, arg);
          }            
          if ((m_JobHandle != 0) && (comodObject != null))
          {            
            comodObject.JobFree(ref m_JobHandle);
            m_JobHandle = 0;
            comodObject = null;
          }
          return false;
        }        
        catch (DllNotFoundException e)
        {          
          // The exception message is passed through without the "Error : " prefix used by the
          // other handlers.
          if (OnConvertError != null)
          {
            FileConverterEventArgs arg = new FileConverterEventArgs();
            arg.IsConvertStoppedByError = true;
            arg.Filename = m_sourceFileName;
            arg.Text = e.Message;            
            OnConvertError(this, arg);         
          }
          return false;
        }
        catch(Exception e)
        {          
          if (OnConvertError != null)
          {
            FileConverterEventArgs arg = new FileConverterEventArgs();
            arg.IsConvertStoppedByError = true;
            arg.Filename = m_sourceFileName;
            arg.Text = "Error : " + e.Message;
            OnConvertError(this, arg);
          }
          return false;
        }
      }
      finally 
      {
        // Runs after success and after every handled error, so FileCompleted fires either way.
        // Example: if the last page callback reported page 3, both CurrentPageNr and PageCount are
        // 3.
        if (FileCompleted != null)
        {
          FileConverterEventArgs b = new FileConverterEventArgs();
          b.CurrentPageNr = CurrentPageNumber;
          b.PageCount = CurrentPageNumber;
          b.Filename = m_sourceFileName;          
          FileCompleted(this, b);
        }

        m_Mutex.WaitOne();
        m_ThreadIDToFileConverter.Remove(threadId);
        m_Mutex.ReleaseMutex();
      }
      // Reached only when no catch block has already returned false.
      return true;
    }

    /// <summary>
    /// Called by COMOD API on page completed.
    /// </summary>
    private static int Callback(System.IntPtr a_StartPageObject, System.IntPtr a_Userdata)
    { 
      RTF2EMF me = null;
      try
      {
        // Recovers the key that Convert stored under its own thread id, so this lookup finds the
        // converter that started the job.
        string threadId = Marshal.PtrToStringAnsi(a_Userdata);
        me = (RTF2EMF)m_ThreadIDToFileConverter[threadId];

        // Returning 0 here, like in the error paths, signals the native side; 1 is returned only
        // after a page was handled without an exception.
        if (me.IsStopped == true)  // set by cancel
        {
          return 0;
        }
        STARTPAGEOBJECT startpageobject = (STARTPAGEOBJECT)Marshal.PtrToStructure(a_StartPageObject, typeof(STARTPAGEOBJECT));
        // The page number is written under the same mutex that guards the shared table.
        m_Mutex.WaitOne();
        me.CurrentPageNumber = (int)startpageobject.m_CurrentPageNumber;
        m_Mutex.ReleaseMutex();

          if (me != null && me.PageCompleted != null)
          {
            FileConverterEventArgs imageargs = new FileConverterEventArgs();
            //default values
            imageargs.CurrentPageNr = (int)startpageobject.m_CurrentPageNumber;            
            // Page events always carry 0 here; the page count is only reported later by
            // FileCompleted, as the last page number seen.
            imageargs.PageCount = 0;            
            imageargs.Filename = me.SourceFileName;

            // Paper height and width arrive in twips and are converted through Global with 1440 as
            // the second argument, then rounded to whole numbers.
            imageargs.ImageHeight = (int)Math.Round(Global.CalcYFromTwips(startpageobject.m_PaperHeight, 1440d), 0);            
            imageargs.ImageWidth = (int)Math.Round(Global.CalcXFromTwips(startpageobject.m_PaperWidth, 1440d), 0);
            me.PageCompleted(me, imageargs);
          }
      }
      catch (System.Threading.ThreadAbortException)
      {
        // A thread abort ends the callback quietly, without logging or a message box.
        return 0;
      }
      catch (Exception e)
      {        
        // Other failures are logged and, when a Viewer is attached, also shown to the user.
        Logger.GetNativeLogger().Error("RTF2EMF.Callback", e);
        if (me != null && me.Viewer != null)
        {
          me.Viewer.ShowMessageBox (MessageBoxId.OpenError, Resources.RTF2EMFCallbackException + e.Message, MessageBoxButtons.OK, MessageBoxIcon.Hand);         
        }
        return 0; //error
      }
      return 1; //no error
    }

    private string MapMimeType2ComodType(MimeType mt)
		{
      // XML and TEXT both map to FormatText; RTF and every other type map to FormatRtf.
      switch(mt)
			{
        case MimeType.XML:
          return "FormatText";			

        case MimeType.TEXT:
          return "FormatText";
        
        case MimeType.RTF:
          return "FormatRtf";
   
        default:
          return "FormatRtf";
      }
    }
		
    private void PageCompletedCompleted(IAsyncResult ar)
    {
      if(PageCompleted == null) return;
      
      PageCompleted.EndInvoke(ar);
    }

    private string _moduleName()
    {
      // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, which selects the matching
      // native module; any other size falls back to the 32-bit name. Without a path, an empty
      // string goes to the AlvavexFormat constructor.
      if (!string.IsNullOrEmpty(nativeDllPath))
      {
        switch(IntPtr.Size)
        {
            case 4:
                return Path.Combine(nativeDllPath, "cibprt32.dll");

            case 8:
                return Path.Combine(nativeDllPath, "cibprt64.dll");

            default:
                return Path.Combine(nativeDllPath, "cibprt32.dll");
        }
      }
      else
      {
        return string.Empty;
      }
    }
  }
}
