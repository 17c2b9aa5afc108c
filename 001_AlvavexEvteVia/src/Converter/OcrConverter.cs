/*
 * Runs OCR on a document through a native OCR job and streams the resulting hOCR text into the
 * caller's DestFile stream. Convert configures the job with language, license, engine, output
 * format, page selection and the input as memory or file. It also passes a native callback pointer
 * and the calling thread's id as user data. A static table, keyed by thread id and guarded by a
 * mutex, lets the static OcrCallback find the converter that started the job, so it can append
 * each output chunk or truncate the stream on error. When Convert ends it raises FileCompleted and
 * marks itself stopped, which makes the instance single-use.
 */
namespace Alvavex.EvteVia.Converter
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Collections;

    using de.alvavex.comod;
    using de.alvavex.comod.attributes.ocr;

    using log4net;

    class OcrConverter: IFileConverter
    {
        /// <summary>
        /// Backing delegates for the three events, and the delegates that Convert and IsStopped
        /// invoke or clear directly.
        /// </summary>
        private FileConverterEventHandler eventHandlerConversionFileCompleted;
        private FileConverterEventHandler eventHandlerOnConvertError;
        private FileConverterEventHandler eventHandlerOnPageCompleted;

        private string _sourceFileName = "";
        private string _destFileName = "";
        /// <summary>
        /// Zero means no error. The finally block in Convert reads it to decide whether
        /// FileCompleted reports a failure.
        /// </summary>
        private int _comodErrNo;
        private string _comodErrText = "";
        private bool _isStopped;
        private string _nativeDllPath = "";
        private int _insertAtPageNr = -1;

        private byte[] _documentData;
        private MimeType _sourceMimeType;

        private object _data;

        private string _requestedPages = "";

        private string _requestedPage = "";
        private string _ocrText = "";
        private string _licenseCompany = "";
        private string _licenseKey = "";
        private OcrDictionaryLanguage _language = OcrDictionaryLanguage.German;

        /// <summary>
        /// Shared by every instance: it maps a managed thread id string to the converter running
        /// Convert on that thread. An entry exists only while that Convert call is in progress.
        /// </summary>
        private static Hashtable _threadIDToFileConverter = new Hashtable();
        private static Mutex _mutex = new Mutex();
        private PageCanvas _targetPageCanvas;
        private Stream _destFile;
        /// <summary>
        /// Held in a field so the delegate is not garbage collected while native code still holds
        /// the function pointer made from it.
        /// </summary>
        private MemoryOutputCallbackOcr del;

        public event FileConverterEventHandler PageCompleted
        {
            // Synchronized on an instance accessor locks this object, so adding and removing
            // handlers cannot interleave with each other.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.eventHandlerOnPageCompleted += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.eventHandlerOnPageCompleted -= value;
            }
        }

        public event FileConverterEventHandler FileCompleted
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.eventHandlerConversionFileCompleted += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.eventHandlerConversionFileCompleted -= value;
            }
        }

        public event FileConverterEventHandler OnConvertError
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.eventHandlerOnConvertError += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.eventHandlerOnConvertError -= value;
            }
        }

        /// <summary>
        /// This property stores into a different field from PagesToConvert, and only PagesToConvert
        /// is handed to the job as the page selection.
        /// </summary>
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

        public Stream DestFile
        {
            get
            {
                return this._destFile;
            }
            set
            {
                this._destFile = value;
            }
        }

        public PageCanvas TargetPageCanvas
        {
            get
            {
                return this._targetPageCanvas;
            }
            set
            {
                this._targetPageCanvas = value;
            }
        }

        public OcrDictionaryLanguage Language
        {
            get
            {
                return this._language;
            }
            set
            {
                this._language = value;
            }
        }

        public string LicenseKey
        {
            get
            {
                return this._licenseKey;
            }
            set
            {
                this._licenseKey = value;
            }
        }

        public string LicenseCompany
        {
            get
            {
                return this._licenseCompany;
            }
            set
            {
                this._licenseCompany = value;
            }
        }

        public string OcrText
        {
            get
            {
                return this._ocrText;
            }
        }

        public MimeType SourceMimeType
        {
            get
            {
                return this._sourceMimeType;
            }
            set
            {
                _sourceMimeType = value;
            }
        }

        /// <summary>
        /// Always throws, because Convert fixes the output format to hOCR.
        /// </summary>
        public MimeType DestMimeType
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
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

        /// <summary>
        /// Setting true also drops every event subscriber, and setting false does not bring them
        /// back. OcrCallback reads this flag to stop writing output.
        /// </summary>
        public bool IsStopped 
        {
            get
            {
                return _isStopped;
            }
            set
            {
                _isStopped = value;

                if(_isStopped)
                { // after stopping an OcrConverter it wont work again
                    this.eventHandlerConversionFileCompleted = null;
                    this.eventHandlerOnConvertError = null;
                    this.eventHandlerOnPageCompleted = null;
                }
            }
        }

        /// <summary>
        /// When non-null, this buffer is used as input and SourceFileName is ignored.
        /// </summary>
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

        /// <summary>
        /// Used both to pick the native module and to find the tessdata folder one directory above
        /// it.
        /// </summary>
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

        /// <summary>
        /// Always throws, because OCR output is not inserted into an existing document.
        /// </summary>
        public int InsertAtPageNr
        {
            get
            {
                throw new NotSupportedException();
            }

            set
            {
                throw new NotSupportedException();
            }
        }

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

        /// <summary>
        /// Returns true on success and false when the job throws, leaving the code and text in
        /// ComodErrNr and ComodErrText. FileCompleted is raised from the finally block in both
        /// cases.
        /// </summary>
        public bool Convert()
        {
            AlvavexOcrJob ocrJob = null;
            // The same string is the table key and the user data given to native code, which hands
            // it back to OcrCallback.
            string threadId = Thread.CurrentThread.ManagedThreadId.ToString();

            try
            {
                ocrJob = new AlvavexOcrJob(_moduleName());
                // The mutex guards the static table because conversions can run on several threads
                // at once.
                _mutex.WaitOne();
				_threadIDToFileConverter[threadId] = this;
                _mutex.ReleaseMutex();

                switch(_language)
                {
                    case OcrDictionaryLanguage.German:
                        ocrJob.SetProperty("Language", "de");
                        break;
                    case OcrDictionaryLanguage.English:
                        ocrJob.SetProperty("Language", "en");
                        break;
                    // ViewerLanguage and any unlisted value follow the UI culture: a German UI
                    // gives "de", and anything else, such as fr-FR, gives "en".
                    case OcrDictionaryLanguage.ViewerLanguage:
                    default:
                        if(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "de")
                        {
                            ocrJob.SetProperty("Language", "de");
                        }
                        else
                        {
                            ocrJob.SetProperty("Language", "en");
                        }
                        break;
                }

                ocrJob.SetProperty("LicenseCompany", _licenseCompany);
                ocrJob.SetProperty("LicenseKey", _licenseKey);
                ocrJob.SetProperty("OCRLibraryName", "Tesseract");
                ocrJob.SetProperty("OutputFormat", "FormatHocr");
                ocrJob.SetProperty("PageSelection", PagesToConvert);

                if(_documentData != null)
                {
                    ocrJob.SetProperty("InputMemoryAddress", Global.GetMemoryInputMemoryAddress(_documentData));
                }
                else
                {
                    ocrJob.SetProperty("InputFilename", _sourceFileName);
                }

                this.del = new MemoryOutputCallbackOcr(OcrCallback);
                // The callback address goes to the job as a decimal string.
                ocrJob.SetProperty("MemoryOutputCallback", Marshal.GetFunctionPointerForDelegate(this.del).ToString());
                ocrJob.SetProperty("MemoryOutputUserdata", threadId);
                // For a NativeDllPath of C:\app\bin this becomes C:\app\bin\..\tessdata, a sibling
                // folder of bin.
                ocrJob.SetProperty("Datapath", Path.Combine(this.NativeDllPath,@"..\tessdata"));

                // The table entry and the delegate must stay in place until this returns, because
                // the callback finds this converter through them.
                ocrJob.Execute();
                ocrJob.GetLastErrorText();

                ocrJob.Dispose();
                ocrJob = null;
            }
            catch (AlvavexOcrJobException ex)
            {
                _comodErrNo = ex.ErrorCode;
                _comodErrText = ex.ErrorText;

                if(ocrJob != null)
                {
                    ocrJob.Dispose();
                    ocrJob = null;
                }

                return false;
            }
            catch(Exception ex)
            {
                Logger.GetNativeLogger().Debug("Exception during ocr", ex);

                _comodErrNo = 1;
                _comodErrText = "unknown error" + "\n";

                if(ocrJob != null)
                {
                    ocrJob.Dispose();
                    ocrJob = null;
                }

                return false;
            }
            finally
            {
                // This runs only when the converter is not already stopped and someone is
                // subscribed. On error the args carry the numeric code as text, for example "1"
                // for an unknown error.
                if(!_isStopped
                    && this.eventHandlerConversionFileCompleted != null)
                {
                    FileConverterEventArgs args = new FileConverterEventArgs();

                    if(_comodErrNo != 0)
                    {
                        args.IsConvertStoppedByError = true;
                        args.Text = _comodErrNo.ToString();
                    }

                    // Set through the field rather than the property, so the handlers survive this
                    // invocation. A later Convert on this instance finds it stopped, though.
                    _isStopped = true;
                    this.eventHandlerConversionFileCompleted(this, args);
                }

                // Removed on success and on failure alike, so a later Convert on this thread
                // registers afresh.
                _mutex.WaitOne();
				_threadIDToFileConverter.Remove(threadId);
                _mutex.ReleaseMutex();
            }

            return true;
        }

        /// <summary>
        /// Chooses the 32-bit or 64-bit module by pointer size, and falls back to the 32-bit one
        /// for any other size. An empty NativeDllPath yields an empty module name for the job.
        /// </summary>
        private string _moduleName()
        {
			if(!String.IsNullOrEmpty(_nativeDllPath))
			{
				switch(IntPtr.Size)
				{
					case 4:
						return Path.Combine(_nativeDllPath, @"alvavexOcr32.dll");

					case 8:
						return Path.Combine(_nativeDllPath, @"alvavexOcr64.dll");

					default:
						return Path.Combine(_nativeDllPath, @"alvavexOcr32.dll");
				}
			}
			else
			{
				return String.Empty;
			}
        }

        /// <summary>
        /// Native code calls this with one output chunk at a time. It returns 0 when the converter
        /// is stopped or an error is reported, and 1 otherwise, including after a logged managed
        /// exception.
        /// </summary>
        private static Int32 OcrCallback(IntPtr textOutput, UIntPtr length, IntPtr userdata, IntPtr error)
        {
            OcrConverter ocrConverter = null;

            try
            {
                // The user data is the ANSI thread id string that Convert set, which maps back to
                // the converter instance.
                string threadId = Marshal.PtrToStringAnsi(userdata);
                ocrConverter = (OcrConverter)_threadIDToFileConverter[threadId];

                if(ocrConverter.IsStopped)
                {
                    return 0;
                }

                // Truncating the stream to zero discards every chunk already written, so partial
                // OCR text is not kept.
                if(error != IntPtr.Zero)
                { // on error -> dont publish the result
                    ocrConverter.DestFile.SetLength(0);

                    return 0;
                }

                // A zero-length chunk writes nothing and returns 1, unless the converter was
                // stopped in between.
                if(length == new UIntPtr(0))
                {
                    if(ocrConverter.IsStopped)
                    { // on error -> dont publish the result
                        ocrConverter.DestFile.SetLength(0);

                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }

                // The native buffer is copied into a managed array before being written, for
                // example 120 bytes in, 120 bytes appended to DestFile.
                Byte[] bytes = new Byte[length.ToUInt32()];
                Marshal.Copy(textOutput, bytes, 0, (int)length.ToUInt32());

                ocrConverter.DestFile.Write(bytes, 0, (int)length.ToUInt32());

                return 1;
            }
            catch (ThreadAbortException)
            {
                return 0;
            }
            catch(Exception ex)
            {
                // Other failures are only logged, and control falls through to return 1.
                Logger.GetNativeLogger().Error("OcrConverter.Callback", ex);
            }

            return 1;
        }
    }
}
