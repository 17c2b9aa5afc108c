/*
 * Queues document pages for text recognition and follows each one until its recognized text is
 * attached to the page. Add runs the installation check once, marks a page as started, queues it
 * and counts it as open, and it starts the queued pages itself only once the document's conversion
 * has finished. StartJobs sends image pages straight to an OcrConverter, while PDF pages are first
 * rendered to a TIF image in memory whose completion handler then starts the OcrConverter. The
 * completion handlers run on the viewer's thread, attach the results and call RemoveJob, which
 * lowers the open count and raises the events; _backlog serves as the lock for the queue, the
 * running list and the count.
 */
using System;
using System.Collections.Generic;
using Alvavex.EvteVia.Converter;
using System.IO;

namespace Alvavex.EvteVia
{
    internal class OcrJobManager
    {
        /// <summary>
        /// Counts pages from queuing until RemoveJob; OnDocumentCompleted fires when it drops back
        /// to 0.
        /// </summary>
        private int _openJobCounter = 0;
        List<PageCanvas> _runningJobs = new List<PageCanvas>();
        Queue<PageCanvas> _backlog = new Queue<PageCanvas>();
        Document _document;       
                
        internal OcrJobManager(Document doc)
        {
            _document = doc;
        }

        public void Add(PageCanvas pc)
        {
            // The installation check runs once per viewer, and OcrFirstCheck and OcrInstalled keep
            // its result.
            if (!_document.Viewer.OcrFirstCheck)
            {
                OcrDoInstallCheck();
            }

            if (_document.Viewer.OcrInstalled && _document.Viewer.OcrEnabled)
            {
                lock (_backlog)
                {
                    // Testing and setting OcrStarted under the lock means a page added twice, or
                    // from two threads, is queued only once.
                    if (pc.OcrStarted == true)
                    {
                        return;
                    }
                    else
                    {
                        pc.OcrStarted = true;
                    }

                    _backlog.Enqueue(pc);
                    _openJobCounter++;
                }
                // Before conversion has finished, the page waits in the backlog until StartJobs is
                // called.
                if (_document.ConvertionState == ConvertionState.ConvertionFinished)
                {
                    StartJobs();
                }
            }
        }

        internal void StartJobs()
        {
            bool started;
            PageCanvas pc;
            lock (_backlog)
            {
                // OnDocumentStarted is raised only when there is something to start; like the
                // other events here, it runs while _backlog is locked.
                if (_backlog.Count > 0 && OnDocumentStarted != null)
                {
                    OnDocumentStarted(this, new EventArgs());
                }
                // started is true when the backlog was empty on entry, and then
                // OnDocumentCompleted is raised at once, so a call with nothing queued still
                // reports completion.
                started = _backlog.Count == 0;
                while (_backlog.Count > 0)
                {
                    pc = _backlog.Dequeue();
                    _runningJobs.Add(pc);

                    // Image pages are recognized directly, while PDF pages are first rendered to
                    // an image.
                    switch (pc.MimeType)
                    {
                        case MimeType.TIF:
                        case MimeType.JPEG:
                        case MimeType.PNG:
                            OcrStartConverter(pc);
                            break;
                        case MimeType.PDF:
                            GenerateImageForOcr(pc);
                            break;
                    }
                }
                if (OnDocumentCompleted != null)
                {
                    if (started)
                    {
                        OnDocumentCompleted(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Renders the page's OriginPageNr from the source file into a TIF held in memory on the
        /// viewer's FileConverterThread; the completion handler then passes the image on to
        /// recognition.
        /// </summary>
        private void GenerateImageForOcr(PageCanvas pc)
        {
            PDF2Image pdfConvert = new PDF2Image();
            pdfConvert.LicenseCompany = _document.Viewer.LicenseCompany;
            pdfConvert.LicenseKey = _document.Viewer.LicenseKey;
            pdfConvert.SourceFileName = pc.DocumentFilename;
            pdfConvert.DestMimeType = MimeType.TIF;
            pdfConvert.DestFile = new MemoryStream();
            pdfConvert.DestCanvas = pc;
            pdfConvert.PagesToConvert = pc.OriginPageNr.ToString();
            pdfConvert.FileCompleted += new FileConverterEventHandler(GenerateImageForOcr_FileCompleted);
            pdfConvert.PasswordRequest += new PasswordRequestEventHandler(_document.PasswordRequest);
            _document.Viewer.FileConverterThread.Add(pdfConvert, _document, 20);
        }

        /// <summary>
        /// Runs recognition on the page's first data file, selecting the page by PageNr, with the
        /// document's MIME type and the viewer's language; the output goes into a MemoryStream that
        /// OcrConverter_FileCompleted reads as hOCR.
        /// </summary>
        private bool OcrStartConverter(PageCanvas newPage)
        {
            OcrConverter ocrConvert = new OcrConverter();
            ocrConvert.SourceFileName = newPage.Data.Filename[0];
            ocrConvert.SourceMimeType = _document.MimeType;
            ocrConvert.NativeDllPath = _document.Viewer.NativeDllsPath;
            ocrConvert.LicenseCompany = _document.Viewer.LicenseCompany;
            ocrConvert.LicenseKey = _document.Viewer.LicenseKey;
            ocrConvert.TargetPageCanvas = newPage;
            ocrConvert.DestFile = new MemoryStream();
            ocrConvert.PagesToConvert = newPage.PageNr.ToString();
            ocrConvert.Language = _document.Viewer.OcrLanguage;
            ocrConvert.FileCompleted += new FileConverterEventHandler(OcrConverter_FileCompleted);
            _document.Viewer.FileConverterThread.Add(ocrConvert, _document, 20);
            return true;
        }

        private void OcrDoInstallCheck()
        {
            string moduleName;
            //If its installed
            int size = IntPtr.Size;
            // IntPtr.Size is 8 in a 64-bit process, which selects the 64-bit library; OCR counts
            // as installed only if that library, the tessdata folder and both the deu and eng
            // language files exist.
            if (size == 8)
                moduleName = "alvavexOcr64.dll";
            else
                moduleName = "alvavexOcr32.dll";
            FileInfo ocrDllInfo = new FileInfo(Path.Combine(_document.Viewer.NativeDllsPath, moduleName));
            //if tesseract language file is installed
            string tessDirPath = Path.Combine(_document.Viewer.NativeDllsPath, "tessdata");
            DirectoryInfo tessDirInfo = new DirectoryInfo(tessDirPath);
            FileInfo langInfo = new FileInfo(Path.Combine(tessDirPath, "deu.traineddata"));
            FileInfo engInfo = new FileInfo(Path.Combine(tessDirPath, "eng.traineddata"));
            if (ocrDllInfo.Exists && tessDirInfo.Exists && langInfo.Exists && engInfo.Exists)
            {
                _document.Viewer.OcrInstalled = true;
            }
            else
            {
                _document.Viewer.OcrInstalled = false;
            }
            _document.Viewer.OcrFirstCheck = true;
        }

        public void OcrConverter_FileCompleted(object sender, EventArgs e)
        {
            // When called off the viewer's thread, the handler posts itself back with BeginInvoke
            // and returns, so this class changes the page's text list only on that thread.
            if (_document.Viewer.InvokeRequired)
            {
                EventArgsDel ed = new EventArgsDel(OcrConverter_FileCompleted);
                _document.Viewer.BeginInvoke(ed, new object[2] { sender, e });
                return;
            }

            FileConverterEventArgs ceArgs = (FileConverterEventArgs)e;
            OcrConverter ocrConv = (OcrConverter)sender;
            // On a conversion error no text is added, but the job is still removed so the open
            // count falls.
            if (!ceArgs.IsConvertStoppedByError)
            {
                HocrReader hocrReader = new HocrReader();
                hocrReader.LoadHocrFile_SingleElement(ocrConv.DestFile, ocrConv.TargetPageCanvas.NonScaledPageWidth, ocrConv.TargetPageCanvas.NonScaledPageHeight, _document.Viewer.GetGraphics());
                ocrConv.DestFile.Close();
                foreach (TextViewBase tvb in hocrReader.TextViewBaseList)
                {
                    ocrConv.TargetPageCanvas.TextViewBaseList.Add(tvb);
                }
            }
            RemoveJob(ocrConv.TargetPageCanvas);
        }

        /// <summary>
        /// Reports the lowest PageNr among the finished page and the pages still running; finishing
        /// page 5 while pages 3 and 8 run reports 3.
        /// </summary>
        private bool RemoveJob(PageCanvas pg)
        {
            int lowestPage;
            lock (_backlog)
            {
                lowestPage = 0;
                _runningJobs.Remove(pg);
                lowestPage = pg.PageNr;
                for (int i = 0; i < _runningJobs.Count; i++)
                {
                    if (_runningJobs[i].PageNr < lowestPage)
                    {
                        lowestPage = _runningJobs[i].PageNr;
                    }
                }

                if (OnPageCompleted != null)
                {
                    OnPageCompleted(this, new ViewerEventArgs(UIEvent.EndAction, UIAction.OcrPageConversion, lowestPage));
                }

                // When the count reaches 0, the whole document is reported as completed.
                _openJobCounter--;
                if (_openJobCounter == 0)
                {
                    if (OnDocumentCompleted != null)
                    {
                        OnDocumentCompleted(this, new EventArgs());
                    }
                }
            }
            return true;
        }

        private void GenerateImageForOcr_FileCompleted(object sender, EventArgs e)
        {
            // Uses the same hand-off to the viewer's thread as OcrConverter_FileCompleted.
            if (_document.Viewer.InvokeRequired)
            {
                EventArgsDel ed = new EventArgsDel(GenerateImageForOcr_FileCompleted);
                _document.Viewer.BeginInvoke(ed, new object[2] { sender, e });
                return;
            }
            FileConverterEventArgs ceArgs = (FileConverterEventArgs)e;
            if (!ceArgs.IsConvertStoppedByError)
            {
                OcrConverter ocrConvert = new OcrConverter();
                PDF2Image pdfConvert = (PDF2Image)sender;
                // An empty image removes the job without recognition, so the open-job count still
                // falls for this page.
                if (pdfConvert.DestFile.Length <= 0)
                {
                    Logger.GetNativeLogger().Error("Image with Length 0 was created, error!");
                    RemoveJob(pdfConvert.DestCanvas);
                    return;
                }
                // The whole image is copied into a byte array after the stream is rewound to its
                // start.
                byte[] _image = new byte[pdfConvert.DestFile.Length];
                pdfConvert.DestFile.Seek(0, SeekOrigin.Begin);
                int size = pdfConvert.DestFile.Read(_image, 0, (int)pdfConvert.DestFile.Length);

                ocrConvert.DocumentData = _image;
                // The source type is the rendered TIF, not the document's PDF type.
                ocrConvert.SourceMimeType = pdfConvert.DestMimeType;
                ocrConvert.NativeDllPath = _document.Viewer.NativeDllsPath;
                ocrConvert.LicenseCompany = _document.Viewer.LicenseCompany;
                ocrConvert.LicenseKey = _document.Viewer.LicenseKey;
                ocrConvert.TargetPageCanvas = pdfConvert.DestCanvas;
                ocrConvert.DestFile = new MemoryStream();
                ocrConvert.PagesToConvert = pdfConvert.DestCanvas.PageNr.ToString();
                ocrConvert.Language = _document.Viewer.OcrLanguage;
                ocrConvert.FileCompleted += new FileConverterEventHandler(OcrConverter_FileCompleted);
                _document.Viewer.FileConverterThread.Add(ocrConvert, _document, 20);
            }
            else
            {
                // A failed render also removes the job, so the open count still falls.
                RemoveJob(((PDF2Image)sender).DestCanvas);
            }
        }


        /// <summary>
        /// Returns the path of the 64- or 32-bit PDF library to match the process bitness, or an
        /// empty string when no native path is set.
        /// </summary>
        private string _moduleName()
        {
            if (!string.IsNullOrEmpty(_document.Viewer.NativeDllsPath))
            {
                int size = IntPtr.Size;
                if (size == 8)
                    return Path.Combine(_document.Viewer.NativeDllsPath, "cibpdf64.dll");
                else
                    return Path.Combine(_document.Viewer.NativeDllsPath, "cibpdf32.dll");
            }
            else
                return string.Empty;
        }

        internal event ViewerEventHandler OnPageCompleted;
        internal event EventHandler OnDocumentCompleted;
        internal event EventHandler OnDocumentStarted;

        /// <summary>
        /// Matches the handler signature so the completion handlers can post themselves through
        /// BeginInvoke.
        /// </summary>
        private delegate void EventArgsDel(object sender, EventArgs e);
    }
}
