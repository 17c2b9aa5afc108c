/*
 * Renders a PDF, taken from a file path or from an in-memory byte array, through a native toolbox
 * job that calls back into managed code for each page it reports. Convert registers the instance
 * under its thread ID in a static table guarded by a mutex and hands that ID to the native side as
 * ANSI user data. The static Callback uses the ID to find the instance and raise PageCompleted.
 * When the job fails with the password error code, Convert asks PasswordRequest listeners for a
 * password, tries it as the user password and then as the owner password, and stores an accepted
 * one in PasswordManager. The finally block notifies FileCompleted subscribers, removes the table
 * entry, unpins the byte array and unhooks from the viewer.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Alvavex.EvteVia.Converter
{

	public class PDF2EMF : IFileConverter
	{

        public event FileConverterEventHandler PageCompleted;
		public event FileConverterEventHandler FileCompleted;
		public event FileConverterEventHandler OnConvertError;
        internal event PasswordRequestEventHandler PasswordRequest;

        /// <summary>
        /// This code does not abort the conversion; unlike other error codes, it leads into the
        /// password prompt loop in Convert.
        /// </summary>
        private const int PasswordErrorPdf = 324;
        /// <summary>
        /// Errors with this code end the conversion without an OnConvertError notification.
        /// </summary>
        private const int CanceledByUser = 1000;

		private Stream m_sourceFile;
		private Stream m_destFile;
		private string m_sourceFileName;
		private string m_destFileName;


        private string _encryptionLevel = "";
        private string _encryptionAlgorithm = "";
		
		private string m_comodErrText = "";

		private object _data;
		/// <summary>
		/// Set by _viewer_Disposed while Convert is hooked to the viewer. Callback checks it before
		/// raising PageCompleted or showing a message box.
		/// </summary>
		private bool _viewerDisposed = false;

        public string EncryptionAlgorithm
        {
            get { return _encryptionAlgorithm; }
        }

        public string EncryptionLevel
        {
            get { return _encryptionLevel; }
        }


        #region Constructors
                
        public PDF2EMF()
		{
		}

        #endregion Constructors

        #region Properties

        internal RenderMode RenderMode
        {
            get { return _renderMode; }
            set { _renderMode = value; }
        }

        internal de.alvavex.comod.AlvavexPdfToolbox AlvavexPdfToolbox
        {
            get { return _alvavexPdfToolbox; }
        }
        
        public System.IO.Stream SourceFile
		{
			get {return m_sourceFile;}
			set {m_sourceFile=value;}
		}

        
        public System.IO.Stream DestFile
		{
			get {return m_destFile;}
			set {m_destFile=value;}
		}

        /// <summary>
        /// Writes to either MIME type are ignored, so this converter always reports PDF in and EMF
        /// out.
        /// </summary>
        public MimeType SourceMimeType
        {
            get { return Alvavex.EvteVia.MimeType.PDF; }
            set { return; }
        }

        internal Viewer Viewer
        {
            get { return this._viewer; }
            set { this._viewer = value; }
        }

        public MimeType DestMimeType
        {
            get { return Alvavex.EvteVia.MimeType.EMF; }
            set { return; }
        }

        public string RequestedPages
        {
            get { return _requestedPage; }
            set { _requestedPage = value; }
        }
        public string SourceFileName
        {
            get { return m_sourceFileName; }
            set { m_sourceFileName = value; }
        }
        public string DestFileName
        {
            get { return m_destFileName; }
            set { m_destFileName = value; }
        }
        public int ComodErrNr
        {
            get { return m_ComodErrNo; }
        }
        public string ComodErrText
        {
            get { return m_comodErrText; }
        }
        public byte[] DocumentData
		{
			set {_documentData = value;}
			get {return _documentData;}
		}


		public object Data
		{
			get { return _data; }
			set { _data = value; }
		}


		public bool IsStopped
		{
			get {return m_IsStopped;}
			// Setting true clears all four event lists, including PasswordRequest. Callback also
			// returns 0 for a stopped instance.
			set 
			{
				m_IsStopped=value;
				if (m_IsStopped)
				{
                    PageCompleted = null;
					FileCompleted=null;
					OnConvertError=null;
                    PasswordRequest = null;
				}
			}
		}

		public string NativeDllPath
		{
			get {return nativeDllPath;}
			set {nativeDllPath=value;}
		}

		/// <summary>
		/// When non-empty, the value is prefixed in braces to the input specification: "1-3"
		/// produces "{1-3};" followed by the path or memory reference.
		/// </summary>
		public string PagesToConvert
		{
			get
			{
				return _pagesToConvert;
			}
			set
			{
				_pagesToConvert = value;
			}
		}


		/// <summary>
		/// Defaults to -1, and in that case Convert sets UseStartPage on the job.
		/// </summary>
		public int InsertAtPageNr
		{
			get {return insertAtPageNr;}
			set {insertAtPageNr=value;}
		}

        #endregion Properties

        internal bool ViewerDisposed
        {
            get { return _viewerDisposed; }
        }


        internal int JobHandle
        {
            get { return m_JobHandle; }
        }

        #region INTERNAL
        internal int CurrentPageNumber
        {
            get { return _currentPageNumber; }
            set { _currentPageNumber = value; }
        }

        internal string AnnotsXfdf
        {
            get { return _annotsXfdf; }
            set { _annotsXfdf = value; }
        }


        /// <summary>
        /// Incremented by Callback only when a PageCompleted subscriber exists, and not reset at
        /// the start of Convert.
        /// </summary>
        internal int NumGeneratedPages;
        #endregion INTERNAL


        /// <summary>
        /// Kann über das PasswordRequest Event von außen beeinflusst werden.
        /// </summary>
        /// <returns></returns>
        private string GetPassword()
        {
            // Invoking a multicast delegate returns the last subscriber's result. Null is returned
            // when nobody subscribes, and Convert treats that like an empty answer and gives up.
            if (PasswordRequest != null)
            {
                return PasswordRequest.Invoke(this);
            }
            return null;
        }


		public bool Convert()
		{
			bool returnValue = true; 
			
			// The managed thread ID is both the key in the static table and the user data the
			// native callback receives. A thread can therefore run only one conversion at a time,
			// since a second Convert on the same thread would overwrite the entry.
			string threadID = Thread.CurrentThread.ManagedThreadId.ToString();
			_alvavexPdfToolbox = null;
			// Records whether pinnedHandle really holds an allocation, because calling Free on an
			// unallocated GCHandle throws InvalidOperationException.
			bool dataHasPinnedAllocated = false;
			GCHandle pinnedHandle = new GCHandle();
			try
			{
                if (_viewer != null)
                {
                    // Subscribed only for the duration of Convert. The finally block removes it
                    // with a new delegate, which works because delegates to the same method and
                    // target compare equal.
                    _viewer.Disposed += new EventHandler(_viewer_Disposed);
                }

                // An empty module name is passed when NativeDllPath is unset.
                _alvavexPdfToolbox = new de.alvavex.comod.AlvavexPdfToolbox(_moduleName());


				// Registration must happen before JobJoin so that Callback can find this instance.
				// The mutex guards the Hashtable that every converter instance shares.
				m_Mutex.WaitOne();  
				m_ThreadIDToFileConverter[threadID] = this;
				m_Mutex.ReleaseMutex();

				this.CurrentPageNumber = 0;

				m_JobHandle=_alvavexPdfToolbox.JobCreate();

                // Any other RenderMode sets neither an OutputFormat nor, further down, an output
                // target.
                if (this.RenderMode == RenderMode.View)
                {
                    _alvavexPdfToolbox.JobSetProperty(m_JobHandle, "OutputFormat", "FormatView");
                }
                else if (this.RenderMode == Alvavex.EvteVia.RenderMode.WebView)
                {
                    _alvavexPdfToolbox.JobSetProperty(m_JobHandle, "OutputFormat", "FormatWebview");
                }
				
				string inputFilenameProperty = "";
                string pdfFilename = "";

				if (_documentData!=null)
				{
					// entsprechender Dateiname muss kategorieabhängig erzeugt werden
					// Problem: InputStreamProperty wird nur kurz gemerkt.
					pinnedHandle = GCHandle.Alloc(_documentData, GCHandleType.Pinned);
					dataHasPinnedAllocated = true;
					// The array stays pinned until the finally block, so this address stays valid
					// for the whole job. The specification has the form "#;" + address + "#" +
					// length; for example, a 2048-byte array at address 1234 gives "#;1234#2048".
					IntPtr cAddr = Marshal.UnsafeAddrOfPinnedArrayElement(_documentData, 0);
					inputFilenameProperty = "#;"+cAddr.ToString()+"#"+_documentData.Length;
                    // For in-memory data, ToString yields the type name System.Byte[], and that
                    // name later serves as the password Id.
                    pdfFilename = _documentData.ToString();
				}
				else
				{
                    pdfFilename = this.m_sourceFileName;
					// Backslashes are doubled and semicolons escaped, because ';' separates parts
					// of the specification. For example, C:\a;b.pdf becomes C:\\a\;b.pdf.
					inputFilenameProperty = this.m_sourceFileName.Replace(@"\", @"\\");
					inputFilenameProperty = inputFilenameProperty.Replace(";", "\\;");
				}

				if (!string.IsNullOrEmpty(this._pagesToConvert))
				{
					inputFilenameProperty = "{"+_pagesToConvert+"};" + inputFilenameProperty;
				}
                _alvavexPdfToolbox.JobSetProperty(m_JobHandle, "InputFilename", inputFilenameProperty);

				_alvavexPdfToolbox.JobSetProperty(m_JobHandle,"LicenseCompany", "ALVAVEX - views - toolbox");
				_alvavexPdfToolbox.JobSetProperty(m_JobHandle,"LicenseKey","<LICENSE-KEY>");
				
				// ab Comod 1.3 Methode Field Info holen um calc-script ausführen zu können
				_alvavexPdfToolbox.JobSetProperty(m_JobHandle,"GetFieldInfo","1");
				// Only the default value -1 requests the start page.
				if (this.InsertAtPageNr == -1)
				{
					_alvavexPdfToolbox.JobSetProperty(m_JobHandle,"UseStartPage","1");
				}

				_alvavexPdfToolbox.JobSetProperty(m_JobHandle,"CallerApplicationname","ALVAVEX Image Viewer");
    
                if (this.RenderMode == RenderMode.View)
                {
                    _alvavexPdfToolbox.JobSetProperty(m_JobHandle, "MetaFilename", m_destFileName);
                }
                else if (this.RenderMode == Alvavex.EvteVia.RenderMode.WebView)
                {
                    _alvavexPdfToolbox.JobSetProperty(m_JobHandle, "OutputFilename", m_destFileName);
                }


                // Held in the del field so the delegate stays reachable while native code can
                // still call it.
                del = new ViewPrt_PdfPageCallbackProc(Callback);

                _alvavexPdfToolbox.JobSetProperty(m_JobHandle, "ViewCallback", del);

                // hier die Methode setzen
                IntPtr ptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(threadID);
				// This unmanaged ANSI copy of the thread ID arrives in Callback as a_Userdata,
				// where it is read back to look up the instance.
				_alvavexPdfToolbox.JobSetPropertyIntPtr(m_JobHandle,"CallbackPointer", ptr );

				//  xfdf hinzufügen...
				if (_annotsXfdf != "")
				{
					// UTF-8 String als Übergabe
					System.Text.UTF8Encoding UTF8Encod = new System.Text.UTF8Encoding();						
					// The XFDF annotations are passed by memory reference, in the same
					// "#;address#length" form as in-memory PDF data, and redaction is switched on
					// alongside.
					byte[] bt = UTF8Encod.GetBytes(this._annotsXfdf);
					IntPtr  iptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(bt.Length);
					System.Runtime.InteropServices.Marshal.Copy(bt, 0, iptr, bt.Length);
					string prop = string.Format("#;{0}#{1}", iptr, bt.Length);
					_alvavexPdfToolbox.JobSetProperty(m_JobHandle, "AnnotationsFilename", prop);
					_alvavexPdfToolbox.JobSetProperty(m_JobHandle, "ApplyRedactAnnotations", "1");
					_alvavexPdfToolbox.JobSetProperty(m_JobHandle, "RedactAnnotationCharWidthOverlapPercent", "1");
					_alvavexPdfToolbox.JobSetProperty(m_JobHandle, "RedactAnnotationCharHeightOverlapPercent", "1");
				}

                // Reset so that the check after JobJoin sees only an error from this run.
                m_ComodErrNo = 0;
				try
				{
					_alvavexPdfToolbox.JobJoin(m_JobHandle);
				}
				catch (de.alvavex.comod.AlvavexPdfToolboxException ex)
				{
					// Any nonzero code other than the password error frees the job, drops the
					// toolbox reference and returns false, and the finally block still runs. The
					// password error falls through to the prompt loop with the job still
					// allocated.
					m_ComodErrNo = ex.ErrorCode;
					m_comodErrText = ex.ErrorText;
					if (m_ComodErrNo!=0 && m_ComodErrNo != PasswordErrorPdf)
					{
						_alvavexPdfToolbox.JobFree(ref this.m_JobHandle);
						_alvavexPdfToolbox = null;
						this.m_JobHandle = 0;
						if (OnConvertError != null && ex.ErrorCode != CanceledByUser)
						{
							FileConverterEventArgs e = new FileConverterEventArgs();
							e.IsConvertStoppedByError = true;
							e.Filename = this.m_sourceFileName;
							e.Text = m_comodErrText;
							OnConvertError(this, e);

						}
						return false;
					}
				}
				// Repeats until a password opens the document. A rejected answer triggers a
				// warning dialog and another prompt when a viewer exists; without one, the
				// rejection is rethrown to the outer handler. An empty or null answer raises
				// OnConvertError with IsConvertStoppedByError false and returns false.
				if (m_ComodErrNo == PasswordErrorPdf)
				{				
					//  nachfragen
					bool done = false;
					string pass = null;
                    PasswordType passType = PasswordType.User;
					while (!done)
					{
						pass = GetPassword();
						if (string.IsNullOrEmpty(pass))
						{
							if (OnConvertError != null)
							{
								FileConverterEventArgs e = new FileConverterEventArgs();
								e.IsConvertStoppedByError = false;
								e.Filename = this.m_sourceFileName;
								e.Text = "";
								OnConvertError(this, e);

							}
							return false;
						}

						// wir probieren erst mal als, userpasswd...
                        _alvavexPdfToolbox.JobSetProperty(m_JobHandle, "EncryptUserPassword", pass);
						_alvavexPdfToolbox.JobSetProperty(m_JobHandle, "EncryptOwnerPassword", "");
                        this.m_ComodErrNo = 0;
                        try
                        {
                            _alvavexPdfToolbox.JobJoin(m_JobHandle);
                            done = true;
                        }
                        catch (de.alvavex.comod.AlvavexPdfToolboxException exa)
                        {
                            if (exa.ErrorCode == PasswordErrorPdf)
                            {
                                //  oder es war der password...
                                _alvavexPdfToolbox.JobSetProperty(m_JobHandle, "EncryptOwnerPassword", pass);
                                _alvavexPdfToolbox.JobSetProperty(m_JobHandle, "EncryptUserPassword", "");
                                try
                                {
                                    _alvavexPdfToolbox.JobJoin(m_JobHandle);
                                    done = true;
                                    passType = PasswordType.Owner;
                                }
                                catch (de.alvavex.comod.AlvavexPdfToolboxException exb)
                                {
                                    if (exb.ErrorCode == PasswordErrorPdf && _viewer != null)
                                    {
                                        _viewer.ShowMessageBox(MessageBoxId.PdfPasswordNotOKError, Alvavex.EvteVia.Properties.Resources.PasswordNotOk, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                    }
                                    else
                                    {
                                        throw exb;
                                    }
                                }
                            }
                        }

                        // Passwort darf nicht mehr probiert werden, muss daher ausgetragen werden.
                        if (done)
                        {
                            // The accepted password is stored with its user or owner type, keyed
                            // by pdfFilename.
                            PasswordManager.SetPassword(new Password()
                            {
                                Id = pdfFilename,
                                PasswordString = pass,
                                Type = passType
                            });
                        }

					}
				}

				// Verschlüsselunsinformation holen
                _encryptionLevel = _alvavexPdfToolbox.JobGetProperty(m_JobHandle, "PdfEncryptionLevel");
                _encryptionAlgorithm = _alvavexPdfToolbox.JobGetProperty(m_JobHandle, "PdfEncryptionAlgorithm");
                // The encryption details must be read before JobFree. Zeroing m_JobHandle
                // afterwards keeps JobHandle from exposing the freed value.
                _alvavexPdfToolbox.JobFree(ref this.m_JobHandle);
				m_JobHandle = 0;
			}
			catch (de.alvavex.comod.AlvavexPdfToolboxException ex)
			{
				// Also reached through the rethrow in the password loop. The error code and text
				// are kept for ComodErrNr and ComodErrText.
				Logger.GetNativeLogger().Error("PDF2EMF.Convert: " + m_sourceFileName, ex);
				m_ComodErrNo = ex.ErrorCode;
				m_comodErrText = ex.ErrorText;
				if (OnConvertError != null && ex.ErrorCode != CanceledByUser)
				{
					FileConverterEventArgs e = new FileConverterEventArgs();
					e.IsConvertStoppedByError = true;
					e.Filename = this.m_sourceFileName;
					e.Text = "Error " + ex.ErrorCode + ": " + ex.Message;
					OnConvertError(this, e);
				}
				returnValue=false;
			}
			catch (ThreadAbortException ex)
			{
                Logger.GetNativeLogger().Error("PDF2EMF.Convert ThreadAbortException: " + m_sourceFileName, ex);
                try
				{
                    // If JobFree throws a toolbox exception, the notification is skipped and
                    // returnValue is set to false.
                    _alvavexPdfToolbox.JobFree(ref this.m_JobHandle);
					if (OnConvertError != null)
					{
						FileConverterEventArgs e = new FileConverterEventArgs();
						e.IsConvertStoppedByError = true;
						e.Filename = this.m_sourceFileName;
						e.Text = "Error : " + ex.Message;
						OnConvertError(this, e);
					}
					return returnValue;
				}
				catch (de.alvavex.comod.AlvavexPdfToolboxException){}
				returnValue=false;
			}
			catch (DllNotFoundException ex)
			{
				// Raised when the native library cannot be loaded, for example because
				// NativeDllPath points to the wrong folder.
				if (OnConvertError != null)
				{
					FileConverterEventArgs e = new FileConverterEventArgs();
					e.IsConvertStoppedByError = true;
					e.Filename = this.m_sourceFileName;
					e.Text = ex.Message;
					OnConvertError(this, e);
				}
				returnValue = false;
			}
			finally
			{
				// Fires after success and failure alike, including the early returns. The last
				// page number recorded by Callback is used both as the current page and as the
				// page count.
				if (FileCompleted != null)
				{
					FileConverterEventArgs e=new FileConverterEventArgs();
					e.CurrentPageNr=this.CurrentPageNumber;
					e.PageCount=this.CurrentPageNumber;
					e.Filename=this.SourceFileName;
					e.OrigFilename=this.SourceFileName;
					e.InsertAtPageNr=insertAtPageNr;
					FileCompleted(this,e);
				}

				m_Mutex.WaitOne();  
				// Removing the entry stops the static table from keeping this instance alive after
				// the run.
				m_ThreadIDToFileConverter.Remove(threadID);
				m_Mutex.ReleaseMutex();

				if (dataHasPinnedAllocated)
				{
					// nur pinned handle wenn auch alloc, sondern absturz!
					pinnedHandle.Free();
				}

				if (_viewer != null)
				{
					_viewer.Disposed -= new EventHandler(_viewer_Disposed);
				}
			}
			return returnValue;
        }

        void _viewer_Disposed(object sender, EventArgs e)
        {
            _viewerDisposed = true;
        }

        /// <summary>
        /// Called by native code with a pointer to a STARTPAGEOBJECT and the thread-ID string
        /// registered in Convert. It returns 0 for a stopped instance or on any exception.
        /// </summary>
        private static int Callback(IntPtr a_StartPageObject, System.IntPtr a_Userdata)
        {
            PDF2EMF pdfEmfConverter = null;
            try
            {
                string threadID = Marshal.PtrToStringAnsi(a_Userdata);
                // The instance is found through the thread-ID string, so this only works while the
                // entry added in Convert still exists.
                pdfEmfConverter = (PDF2EMF)m_ThreadIDToFileConverter[threadID];
                if (pdfEmfConverter.IsStopped)
                {
                    return 0;
                }


                STARTPAGEOBJECT pageobject = (STARTPAGEOBJECT)Marshal.PtrToStructure(a_StartPageObject, typeof(STARTPAGEOBJECT));
                // The current page is recorded even without PageCompleted subscribers, and
                // FileCompleted later reports this value.
                pdfEmfConverter.CurrentPageNumber = (int)pageobject.m_CurrentPageNumber;
                if (null != pdfEmfConverter)
                {
                    if (null != pdfEmfConverter.PageCompleted)
                    {
                        FileConverterEventArgs e = new FileConverterEventArgs();
                        e.CurrentPageNr = (int)pageobject.m_CurrentPageNumber;
                        e.PageCount = (int)pageobject.m_NumberOfPages;
                        e.Filename = pdfEmfConverter.SourceFileName;
                        // The paper size arrives in twips, and 1440 is passed as the number of
                        // twips per inch before the result is rounded to a whole number.
                        e.ImageHeight = (int)Math.Round(Global.CalcYFromTwips(pageobject.m_PaperHeight, 1440), 0);
                        e.ImageWidth = (int)Math.Round(Global.CalcXFromTwips(pageobject.m_PaperWidth, 1440), 0);
                        e.Data = pdfEmfConverter._data;
                        e.Flags = pageobject.m_Flags;
                        e.Hidden = pageobject.Hidden != 0;
                        pdfEmfConverter.NumGeneratedPages = pdfEmfConverter.NumGeneratedPages + 1;
                        e.NumGeneratedPages = pdfEmfConverter.NumGeneratedPages;
                        // PageCompleted is skipped once the viewer is disposed, but the counter
                        // above still advances.
                        if (!pdfEmfConverter.ViewerDisposed)
                        {
                            pdfEmfConverter.PageCompleted(pdfEmfConverter, e);
                        }
                        // angeforderte Seiten reduzieren
                        if (!string.IsNullOrEmpty(pdfEmfConverter.RequestedPages))
                        {
                            // RequestedPages is written to the job after each page, so a value
                            // changed by a PageCompleted handler reaches the running job.
                            pdfEmfConverter.AlvavexPdfToolbox.JobSetProperty(pdfEmfConverter.JobHandle, "RequestedPages", pdfEmfConverter.RequestedPages);
                        }
                    }
                }

                //		return 1 if success
                //		return 0 if failed
            }
            catch (ThreadAbortException)
            {
                return 0;
            }
            catch (Exception ex)
            {
                Logger.GetNativeLogger().Error("PDF2EMF.Callback", ex);
                // A message box appears only while the viewer exists and is not disposed. Either
                // way the exception is caught here and 0 is returned to the native caller.
                if (pdfEmfConverter != null && pdfEmfConverter.Viewer != null && !pdfEmfConverter.ViewerDisposed)
                {
                    pdfEmfConverter.Viewer.ShowMessageBox(MessageBoxId.OpenError, Alvavex.EvteVia.Properties.Resources.PDF2EMFCallbackException + ex.Message, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                return 0;
            }

            return 1;
        }

		/// <summary>
		/// AsyncCallback form that ends an asynchronous PageCompleted invocation, and skips
		/// EndInvoke when no subscriber remains.
		/// </summary>
		private void PageCompletedCompleted(IAsyncResult ar)
		{
			if (this.PageCompleted == null)
				return;
			PageCompleted.EndInvoke(ar);
		}


		/// <summary>
		/// Chooses the 32-bit or 64-bit library by pointer size (4 or 8 bytes), and any other size
		/// falls back to the 32-bit file. Without a NativeDllPath, an empty string goes to the
		/// toolbox constructor.
		/// </summary>
		private String _moduleName()
		{
			if (!(string.IsNullOrEmpty(this.nativeDllPath)))
			{
				switch (IntPtr.Size)
				{
					case 4:
						return Path.Combine(this.nativeDllPath, "cibpdf32.dll");
					case 8:
						return Path.Combine(this.nativeDllPath, "cibpdf64.dll");
					default:
                        return Path.Combine(this.nativeDllPath, "cibpdf32.dll");
				}
			}
			return string.Empty;
		}


		private string nativeDllPath = string.Empty;

		/// <summary>
		/// Shared by all instances, it maps a managed thread-ID string to the converter running on
		/// that thread so the static Callback can find it.
		/// </summary>
		private static Hashtable m_ThreadIDToFileConverter = new Hashtable();
		private static Mutex m_Mutex = new Mutex();


		private string _pagesToConvert = string.Empty;
		/// <summary>
		/// The -1 default makes Convert request the start page unless a caller sets another value.
		/// </summary>
		private int insertAtPageNr = -1;

		private string _annotsXfdf = "";

        private int m_JobHandle;
		private int m_ComodErrNo;
		private bool m_IsStopped;
		private byte[] _documentData;
		private int _currentPageNumber;

		private string _requestedPage = string.Empty;


        private RenderMode _renderMode;        
        private de.alvavex.comod.AlvavexPdfToolbox _alvavexPdfToolbox;
		private Viewer _viewer;
		private ViewPrt_PdfPageCallbackProc del;
	}
}
