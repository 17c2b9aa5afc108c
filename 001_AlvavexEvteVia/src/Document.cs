using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Attachments;
using Alvavex.EvteVia.Converter;
using Alvavex.EvteVia.Globals_and_Helpers;
using Alvavex.EvteVia.Pdf;
using Alvavex.EvteVia.Properties;
using Alvavex.EvteVia.SearchDll;
using Alvavex.EvteVia.src.Logging;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// ConvianceOffice document that can be opened and displayed using the Document.Open() function.
    /// To display the Document the Document must be attached to a Viewer object
    /// using Viewer.Document.Attach()
    /// This class is not supposed to create manually. Use viewer.Document instead
    /// </summary>
    public partial class Document : IDocument
    {
        internal const string DEFAULT_EMF_FILENAME = "EvteVia_mf_";

        private List<string> _tmpFilesToDelete = new List<string>();
        private List<PageCanvas> _pageCanvasList = new List<PageCanvas>();
        private List<PageCanvas> _pageCanvasListCommentsOnly = new List<PageCanvas>();

        #region Events_For_Document

        /// <summary>
        /// This event handler will informe that a search text has been found.
        /// </summary>
        private SearchEventHandler _onSearchFinishedFound;

        /// <summary>
        /// This event handler is informed when the search text has been set or reseted.
        /// </summary>
        private SearchEventHandler _onSearchFinishedNotFound;

        /// <summary>
        /// This event handler will informe that the search text has been mismatching the search text.
        /// </summary>
        private SearchEventHandler _onSearchFinishedButWrong;

        /// <summary>
        /// This event will be informed if a page is rotated.
        /// </summary>
        private ViewerEventHandler _onPageRotate;

        /// <summary>
        /// This event will be informed if a page is deleted.
        /// </summary>
        private ViewerEventHandler _onPageDeleted;

        /// <summary>
        /// This event will be informed if pages are inserted.
        /// </summary>
        private ViewerEventHandler _onInsertPages;

        /// <summary>
        /// This event will be informed if pages are drag and droped into the selected position.
        /// </summary>
        private ViewerEventHandler _onMoveDraggedPages;

        /// <summary>
        /// This event will be informed if pages are copyed into the selected position.
        /// </summary>
        private ViewerEventHandler _onCopyDraggedPages;

        /// <summary>
        /// This event will be informed if pages are split by a page rasterization.
        /// </summary>
        private ViewerEventHandler _onRasterizePages;

        /// <summary>
        /// This event will be informed if pages are split.
        /// </summary>
        private ViewerEventHandler _onSplitMergePages;

        /// <summary>
        /// This event will be informed if pages are moved.
        /// </summary>
        private ViewerEventHandler _onMovePages;

        /// <summary>
        /// This event will be informed if pages need to be hidden.
        /// </summary>
        private ViewerEventHandler _onHidePages;

        /// <summary>
        /// This event will be informed if the clearCut deletes the saved clipboard.
        /// </summary>
        private ViewerEventHandler _onClearCut;

        /// <summary>
        /// This event will be informed if pages are cut.
        /// </summary>
        private ViewerEventHandler _onCutPages;

        /// <summary>
        /// The on thumbnail created.
        /// </summary>
        private ThumbnailCreatedEventHandler _onThumbnailCreated;

        /// <summary>
        /// This event will be informed if the page selection changed.
        /// </summary>
        private Document.SelectionEventHandler _onSelectionChanged;

        /// <summary>
        /// This event will be informed if the rotation changed.
        /// </summary>
        private Document.RotationEventHandler _onRotationChanged;
        #endregion

        // if we load a xps document, we have a link to it
        // A System.Windows.Documents.FixedDocumentSequence; typed object so the class also loads where WPF is missing (Mono).
        private object _docSeqXps = null;
        private Viewer _viewer;
        private string _xfdfFile = null;
        private ChangedType _changed = ChangedType.UnChanged;
        private bool _open = false;

        // This stream will be locked if the document is opened.
        // In this way the file cannot be deleted while viewing it.
        private Stream _fileStreamLock;
        private string _filename;

        // contains a unique identifier for a pagecanvas - position in document is not unique
        // for pages with internal annotations this will be set in pagecanvas constructor
        private int _pageIdentifier = 0;

        private MimeType _mimeTyppe = MimeType.UNKNOWN;

        private int _baseRotation = 0;
        private bool _baseFlipX = false;
        private bool _baseFlipY = false;
        private int _pageCount = 0;

        // Is set to true if documents can be edited.
        private bool _editable = true;

        // Is set to true if annotations can be set and edited.
        private bool _editableAnnotations = true;

        // initial page count of document
        private int _originPageCount = 1;

        // search new or continue searching
        private Search _search = null;

        // highlight current search hit
        private SearchHit _currentSearchHit = null;

        // list of layers
        private List<AnnotationLayer> _annotationLayers = new List<AnnotationLayer>();

        // list (opened) search hits contained in this document
        private int _searchHits = 0;

        // only used, if set to true printpage will be printed in differnect font color
        private int _printpageNo = 0;

        private object lockThis = new object();
        #region PrintSupport

        // data which may be transfered from non-xps to pdf destination
        private byte[] _documentData = null;
        private ConvertionState _convertionState = ConvertionState.None;
        private DateTime _converterTime = DateTime.Now;
        #endregion

        private DocPermissions _docPermissions;

        // form filter for in pdf enabled pdf forms
        private ViewerForm _viewerForm;

        // This layer contains annotations that do not belong to pages.
        private AnnotationLayer _standAloneAnnotationLayer;

        // contains the layer that is active all the time for each page
        private AnnotationLayer _activeAnnotationLayer;

        // the cache that contains the embedded font files
        private FontCache _fontCache;

        private DateTime _openTime = DateTime.Now;

        // maximal width/height of all pages (except header and footer)
        private int _maxPageWidth, _maxPageHeight;

        // height of the page information, e.g. number of current page
        private int _pageInfoHeight;

        // printing and other operations
        private System.Diagnostics.Stopwatch _stopWatch = new System.Diagnostics.Stopwatch();
        private bool _formfieldsFillingInEnabled = true;

        // recent opened page (page no or left top corner)
        public int _openPage = 1;

        // vertical scroll position in unscaled mode
        private Point _scrollingPosUnscaled = new Point(0, 0);

        private int _currentPage;
        private int _currentPageStart = 0;
        private int _currentPageEnd = 0;

        private ScrollingState _scrollingState;
        private OcrJobManager _ocrJobManager;

        // start page of a range selection
        private int _selectionStart;

        // text for begin search before document is finished loading
        private string _startSearchText = string.Empty;

        private string _pdfEncryptionLevel = "";
        private string _pdfEncryptionAlgorithm = "";

        // clipboard functions for pages
        private List<PageCanvas> _selectedPages = new List<PageCanvas>();
        private List<PageCanvas> _cutPages = new List<PageCanvas>();
        private List<PageCanvas> _hiddenPages = new List<PageCanvas>();
        private List<PageCanvas> _copiedPages = new List<PageCanvas>();

        // attachments of the document
        private List<AttachmentInfo> _attachmentInfos = new List<AttachmentInfo>();

        internal Document(Viewer viewer)
        {
            this._viewer = viewer;
            _filename = "";
            _mimeTyppe = MimeType.UNKNOWN;
            _open = false;

            _scrollingState = new ScrollingState(this);
            _ocrJobManager = new OcrJobManager(this);
            _ocrJobManager.OnPageCompleted += _ocrJobManager_OnPageCompleted;
            _ocrJobManager.OnDocumentStarted += _ocrJobManager_OnDocumentStarted;
            _ocrJobManager.OnDocumentCompleted += _ocrJobManager_OnDocumentCompleted;
        }

        /// <summary>
        /// The finalizer thread may not ask, save or touch the viewer's controls, so it only
        /// deletes the temporary files of a document that was never closed.
        /// </summary>
        ~Document()
        {
            DeleteTmpFiles();
        }

        /// <summary>
        /// The open.
        /// </summary>
        /// <param name="filename">
        /// The filename.
        /// </param>
        /// <param name="mimeType">
        /// The mime type.
        /// </param>
        /// <param name="stream">
        /// The stream.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        internal bool Open(string filename, MimeType mimeType, Stream stream)
        {
            // A document can be opened only once; Close must run first.
            if (_open)
            {
                return false;
            }

            _openTime = DateTime.Now;
            
            bool success = true;

            this._pageIdentifier = 0;
            _mimeTyppe = mimeType;
            _filename = filename;
            this._renderMode = _viewer.RenderMode;
            this._editable = !_viewer.ReadOnly;

            if (_viewer.PageScaleModeStart == PageScaleMode.FixedZoom)
            {
                this._scrollingState.InitZoomFaktor(_viewer.ZoomFactorStart);
            }

            // some covnersion functions does not work
            if ((mimeType != MimeType.PDF) && (mimeType != Alvavex.EvteVia.MimeType.TIF))
            {
                _editable = false;
            }

            this._editableAnnotations = !_viewer.ReadOnlyAnnotations;

            // lock input stream
            if (!string.IsNullOrEmpty(_filename) && (stream == null))
            {
                success = LockViewerInputFile();
            }

            // Read data from stream.
            success &= ReadDocumentDataFromStream(stream);

            _open = success;

            if (success)
            {
                if (_viewer.IsStandAlone)
                {
                    CreateOrRemoveStandAloneAnnotationLayer();
                }

                _fontCache = new FontCache(_viewer);

                try
                {
                    // If ViewerForm cannot be created, the message is shown but _viewerForm stays
                    // null and the next line throws.
                    _viewerForm = new ViewerForm(this);
                }
                catch (FileNotFoundException)
                {
                    _viewer.ShowMessageBox(MessageBoxId.OpenError, Resources.NoComodError, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }

                _viewerForm.FormChanged += this.Document_FormChanged;
                _viewerForm.FormFieldStateChanged += _viewer.m_ViewerForm_FormFieldStateChanged;
                _viewerForm.SignatureFieldSigned += _viewer.m_ViewerForm_SignatureFieldSigned;
                _viewerForm.EmbeddedFontCollection = _fontCache.PrivateFontCollection;

            }
            
            if (success)
            {
                _viewer.ThumbnailContainer.AttachDocument(this, _viewer);
                _viewer.AttachmentList.AttachDocument(this);
            }
            return success;
        }

        // contains selected texts from a settext action
        #region Selected_Annotations
        private List<AnnotationElement> _selectedAnnoList = new List<AnnotationElement>();
        #endregion

        private DocumentPropertiesData _documentPropertiesData = new DocumentPropertiesData();

        private RenderMode _renderMode;

        #region Opened_Document_Closing
        
        /// <summary>
        /// The close.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool Close()
        {
            return Close(true);
        }
        
        /// <summary>
        /// Close the document.
        /// </summary>
        /// <param name="sendSignals">
        /// The send Signals.
        /// </param>
        /// <returns>
        /// returns true operation was successfull.
        /// </returns>
        private bool Close(bool sendSignals)
        {
            if (!_open)
            {
                return true;
            }

            DateTime timeStart = DateTime.Now;
                      
            // cutted and copyed data is global, has nothing to do with current opened and closed document
            // this is not okay in gui.. save document, end dialog you have copyed a page from other doc and closed the other one 
            _selectedPages.Clear();
            _copiedPages.Clear();
            _cutPages.Clear();
            _attachmentInfos.Clear();

            if (this.Changed != ChangedType.UnChanged)
            {
                // Automatic save takes precedence over the question; if neither is set, unsaved
                // changes are dropped without asking.
                if (_viewer.AutomaticSaveIfChanged)
                {
                    // automatic save
                    Save();
                }
                else if (_viewer.ShowSaveQuestion)
                {
                    DialogResult result = _viewer.ShowMessageBox(MessageBoxId.ChangedDocumentSaveQuestion, Resources.ChangedDocumentSaveQuestion, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
                    if (result == DialogResult.Yes)
                    {
                        Save();
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        // Cancel keeps the document open; Close returns false and nothing further
                        // is torn down.
                        return false;
                    }
                    else if (result == DialogResult.No)
                    {
                        this.Changed = ChangedType.UnChanged;
                    }
                }
            }

            // first stop all concurrent threads
            _viewer.FileConverterThread.StopAll(this);
            StopSearch();

            if (sendSignals)
            {
                _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.Closed, UIAction.Document));
                _viewer.SendOnNewFile(new ViewerEventArgs(UIEvent.Unknown, "", MimeType.UNKNOWN.ToString()));
                _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.DisableAction, UIAction.Blackening));
                _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.DisableAction, UIAction.AnnotationExport));
                _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.EndAction, UIAction.OcrConversion));
            }

            _viewer.ResetLeftSide(this);

            // raise suspendlayout of scrollingarea and raise by layoutresumed result in mono runtime
            _viewer.ScrollingArea.SuspendLayout();

            if (_viewerForm != null)
            {
                _viewerForm.Clear();
            }

            _viewer.ClearAllPages(this);
            UnlockViewerInputFile();

            _open = false;

            _documentData = null;
            DeleteTmpFiles();
  
            ClearAnnotation();
            CreateOrRemoveStandAloneAnnotationLayer();

            for (int i = _pageCanvasList.Count - 1; i >= 0; i--)
            {
                _pageCanvasList[i].ClearRessource();
                _pageCanvasList[i].CleanUp();
            }

            for (int i = 0; i < _pageCanvasListCommentsOnly.Count; ++i)
            {
                _pageCanvasListCommentsOnly[i].ClearRessource();
                _pageCanvasListCommentsOnly[i].CleanUp();
            }

            _pageCanvasList.Clear();
            _pageCanvasListCommentsOnly.Clear();

            _viewer.ScrollingArea.ResumeLayout();
            this.ScrollingState.Update(true);
            _baseRotation = 0;
            _baseFlipX = false;
            _baseFlipY = false;
            this.Changed = ChangedType.UnChanged;
            
            this._currentPage = 0;
            this._currentPageEnd = 0;
            this._currentPageStart = 0;
            _convertionState = ConvertionState.None;

            // protokoll file with xfdf for silent modus
            this._xfdfFile = null;
            if (_fontCache != null)
            {
                _fontCache.Clear();
                _fontCache = null;
            }

            // _documentData was set to null above, so this always uses Filename as the key.
            PasswordManager.RemovePassword(_documentData != null ? _documentData.ToString() : Filename);

            GC.Collect();

            if (_viewer.Statistics != null)
            {
                TimeSpan stopPaintTime = DateTime.Now - timeStart;
                // Only seconds and milliseconds are shown, so closings longer than a minute lose
                // the minutes.
                _viewer.Statistics.SetProperty(string.Format("{0}: document closing time", Filename), string.Format("{0}.{1:D3} ms", stopPaintTime.Seconds, stopPaintTime.Milliseconds));
                this._converterTime = DateTime.Now;
            }
            return true;
        }
        #endregion

        // hande event which is fired when a new file has been converted
        #region PageManipulation
        /// <summary>
        /// insert file after converting
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The EventArgs.
        /// </param>
        private void InsertFileAfterConverting(object sender, FileConverterEventArgs e)
        {
            InsertFile(e.InsertAtPageNr, e.Filename, MimeType.PDF, false, false);

            // additional tempfile
            if (e.FileNameToDelete != string.Empty)
            {
                // The converted temp PDF is registered for deletion when the document is closed.
                AddTmpFileToDelete(e.FileNameToDelete);
            }
        }
        #endregion

        void _ocrJobManager_OnDocumentCompleted(object sender, EventArgs e)
        {
            this.Viewer.SendUIEvent(new ViewerEventArgs(UIEvent.EndAction, UIAction.OcrConversion));
            //fire search, it is possible that a search is waiting for the completion of the converion
            DoStartSearch();
        }

        /// <summary>
        /// A search requested before text recognition finished is kept in _startSearchText and run
        /// once here; the text is cleared so it runs only once.
        /// </summary>
        private void DoStartSearch() 
        {
            if (!string.IsNullOrEmpty(this._startSearchText))
            {
                SearchStart(this._startSearchText, false, true, true);
                _viewer.SearchUIVisible = true;
                this._startSearchText = string.Empty;
            }
        }

        void _ocrJobManager_OnDocumentStarted(object sender, EventArgs e)
        {
            this.Viewer.SendUIEvent(new ViewerEventArgs(UIEvent.StartAction, UIAction.OcrConversion));
        }

        void _ocrJobManager_OnPageCompleted(object sender, ViewerEventArgs e)
        {
            this.Viewer.SendUIEvent(e);
        }

        /// <summary>
        /// The in drag n drop event all 500 kb you need an confirmation handhelds seemes to have em problems with large drag n drop data
        /// </summary>
        /// <param name="filename">
        /// The filename.
        /// </param>
        /// <returns>
        /// Returns false if user canceled action.
        /// </returns>
        private bool CheckFileSize(string filename)
        {
            try
            {
                FileInfo fileSizeCheck = new FileInfo(filename);
                if (fileSizeCheck.Length > 512000)
                {
                    return true;
                }
                
                return false;
            }
            catch (Exception)
            {
            }

            return true;
        }

        #region PageManipultionMenu
        /// <summary>
        /// insert page
        /// </summary>
        /// <param name="pageNo">
        /// page number.
        /// </param>
        /// <param name="filename">
        /// file name.
        /// </param>
        /// <param name="docFileName">
        /// The doc file name.
        /// </param>
        /// <param name="docFilePagNo">
        /// The doc file pag no.
        /// </param>
        /// <param name="docMimeType">
        /// The doc mime type.
        /// </param>
        /// <param name="dragBefore">
        /// The drag before.
        /// </param>
        /// <returns>
        /// returns false if operation fails.
        /// </returns>
        internal bool InsertPage(int pageNo, string filename, string docFileName, int docFilePagNo, MimeType docMimeType, bool dragBefore)
        {
            string s;
            if (dragBefore)
            {
                s = string.Format(Resources.AddPageQuestionBefore, docFileName, pageNo);
            }
            else
            {
                s = string.Format(Resources.AddPageQuestionAfter, docFileName, pageNo);
            }

            DialogResult dialogResult = DialogResult.OK;

            // drag n drop
            if (CheckFileSize(docFileName))
            {
                dialogResult = _viewer.ShowMessageBox(MessageBoxId.InsertQuestion, s, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }

            if (dialogResult == DialogResult.Cancel)
            {
                return false;
            }

            // Only TIF into TIF and PDF into PDF are handled here; any other combination returns
            // false without inserting.
            if (this.MimeType == MimeType.TIF && docMimeType == MimeType.TIF)
            {
                // For TIF the insertion index is the page after which to insert, so "before page
                // n" becomes "after page n - 1".
                return this.InsertExternTiff(dragBefore ? pageNo - 1 : pageNo, docFileName);
            }

            if (this.MimeType == MimeType.PDF && docMimeType == MimeType.PDF)
            {
                return InsertExternPdf(pageNo, dragBefore, "", true, docFileName, 0, docMimeType);
            }

            return false;
        }

        /// <summary>
        /// page dragging pdf and tiff extern
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool CanPagesDragging()
        {
            return _mimeTyppe == MimeType.PDF || _mimeTyppe == MimeType.TIF;
        }

        /// <summary>
        /// insert file after selected page
        /// </summary>
        /// <param name="pageNo">
        /// page number.
        /// </param>
        /// <param name="docFileName">
        /// The doc File Name.
        /// </param>
        /// <param name="mimetype">
        /// The filename is.
        /// </param>
        /// <param name="dragBefore">
        /// The drag Before.
        /// </param>
        /// <returns>
        /// returns false if operation fails.
        /// </returns>
        public bool InsertFile(int pageNo, string docFileName, MimeType mimetype, bool dragBefore)
        {
            return InsertFile(pageNo, docFileName, mimetype, CheckFileSize(docFileName), dragBefore);
        }

        /// <summary>
        /// insert file after selected page
        /// </summary>
        /// <param name="pageNo">
        /// page number.
        /// </param>
        /// <param name="docFileName">
        /// the file name.
        /// </param>
        /// <param name="mimetype">
        /// The mimetype is.
        /// </param>
        /// <param name="showPdfQuestion">
        /// The show Pdf Question.
        /// </param>
        /// <param name="dragBefore">
        /// The drag Before.
        /// </param>
        /// <returns>
        /// returns true if operation was performed.
        /// </returns>
        public bool InsertFile(int pageNo, string docFileName, MimeType mimetype, bool showPdfQuestion, bool dragBefore)
        {
            if (docFileName.Length == 0)
            {
                return false;
            }

            // A pending cut is discarded because inserting pages changes the page numbers it
            // refers to.
            ClearCut();

            try
            {
                // Into a PDF, foreign files are converted on the converter thread first and
                // inserted later by InsertFileAfterConverting; true here only means the conversion
                // was queued.
                if (this.MimeType == MimeType.PDF && mimetype != MimeType.PDF)
                {
                    switch (mimetype)
                    {
                        case MimeType.TIF:
                        case MimeType.JPEG:
                        case MimeType.PNG:
                        case MimeType.GIF:
                        case MimeType.BMP:
                            {
                                string s;
                                string filename = docFileName;
                                if (dragBefore)
                                {
                                    s = string.Format(Resources.AddPageQuestionBefore, filename, pageNo);
                                }
                                else
                                {
                                    s = string.Format(Resources.AddPageQuestionAfter, filename, pageNo);
                                }

                                if (showPdfQuestion)
                                {
                                    DialogResult dialogResult = _viewer.ShowMessageBox(MessageBoxId.InsertQuestion, s, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                                    if (dialogResult == DialogResult.Cancel)
                                    {
                                        return false;
                                    }
                                }

                                RTF2PDF rtf2Pdf = new RTF2PDF();
                                rtf2Pdf.Viewer = this.Viewer;
                                rtf2Pdf.SourceFileName = docFileName;
                                try
                                {
                                    // Building the temp name can throw if the viewer's temp
                                    // directory is not set; that is reported as a temp file error.
                                    string destfilename = _viewer.TmpDirectory + "\\" + Guid.NewGuid().ToString() + ".pdf";
                                    rtf2Pdf.DestFileName = destfilename;
                                }
                                catch (Exception)
                                {
                                    Viewer.ShowMessageBox(MessageBoxId.TmpFileCreationError, Resources.TmpFileCreationError, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                    return false;
                                }
                                rtf2Pdf.SourceMimeType = Global.GetFileExtension(docFileName);
                                rtf2Pdf.InsertAtPageNr = dragBefore ? pageNo - 1 : pageNo;
                                rtf2Pdf.NativeDllPath = Viewer.NativeDllsPath;

                                // Wait until new file is converted to insert it.
                                // Because we would do two pdf conversion we have to
                                // wait the first conversion to end.
                                rtf2Pdf.FileCompleted += this.InsertFileAfterConverting;
                                // Images are queued with priority 100, other file types with 50.
                                Viewer.FileConverterThread.Add(rtf2Pdf, this, 100);
                                return true;
                            }

                        default:
                            if (showPdfQuestion)
                            {
                                string s;
                                string filename = docFileName;

                                if (dragBefore)
                                {
                                    s = string.Format(Resources.AddPageQuestionBeforeBrewer, filename, pageNo);
                                }
                                else
                                {
                                    s = string.Format(Resources.AddPageQuestionAfterBrewer, filename, pageNo);
                                }

                                DialogResult dialogResult = _viewer.ShowMessageBox(MessageBoxId.InsertQuestion, s, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                                if (dialogResult == DialogResult.Cancel)
                                {
                                    return false;
                                }
                            }

                            // raise low priority thread
                            Anything2PDF any2pdf = null;
                            any2pdf = new Anything2PDF();
                            any2pdf.Viewer = this.Viewer;
                            any2pdf.SourceFileName = docFileName;
                            any2pdf.InsertAtPageNr = dragBefore ? pageNo - 1 : pageNo;
                            any2pdf.NativeDllPath = Viewer.NativeDllsPath;
                            
                            // Wait until new file is converted to insert it.
                            // Because we would do two pdf converison we have to
                            // wait the first converison to end.
                            any2pdf.FileCompleted += this.InsertFileAfterConverting;
                            _viewer.FileConverterThread.Add(any2pdf, this, 50);
                            return true;
                    }
                }

                // "After page 0" is turned into "before page 1" so the insertion target is a real
                // page.
                if (pageNo == 0 && !dragBefore)
                {
                    pageNo = 1;
                    dragBefore = true;
                }

                if (showPdfQuestion)
                {
                    string s;
                    string filename = docFileName;
                    if (dragBefore)
                    {
                        s = string.Format(Resources.AddPageQuestionBefore, filename, pageNo);
                    }
                    else
                    {
                        s = string.Format(Resources.AddPageQuestionAfter, filename, pageNo);
                    }

                    DialogResult dialogResult = _viewer.ShowMessageBox(MessageBoxId.InsertQuestion, s, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    if (dialogResult == DialogResult.Cancel)
                    {
                        return false;
                    }
                }

                if (this.MimeType == MimeType.TIF && mimetype == MimeType.TIF)
                {
                    return this.InsertExternTiff(dragBefore ? pageNo - 1 : pageNo, docFileName);
                }

                // Any remaining combination, including a TIF file into a PDF document, goes
                // through PDF insertion; a TIF file into a TIF document has already been handled
                // above.
                return InsertExternPdf(pageNo, dragBefore, "", true, docFileName, 0, MimeType.PDF);
            }
            catch (Exception)
            {
            }

            return false;
        }

        #endregion

        // list of selected pages, graphical selected by user
        #region PageSelection
        /// <summary>
        /// The select page
        /// </summary>
        /// <param name="page">
        /// The page no.
        /// </param>
        /// <param name="select">
        /// The select.
        /// </param>
        /// <returns>
        /// Returns true if page has be selected
        /// </returns>
        public bool Select(int page, bool select)
        {
            return Select(page, SelectType.Normal, select);
        }

        /// <summary>
        /// Pre-increment: the first identifier handed out after Open is 1, and identifiers are
        /// never reused within one opened document.
        /// </summary>
        internal int GetPageIdentifier()
        {
            return ++_pageIdentifier;
        }

        /// <summary>
        /// The select page
        /// </summary>
        /// <param name="page">
        /// The page no.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="select">
        /// The select.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool Select(int page, SelectType type, bool select)
        {
            List<int> pages = new List<int>();
            pages.Add(page);
            return Select(pages, type, select);
        }

        /// <summary>
        /// select page(s)
        /// </summary>
        /// <param name="pages">
        /// The page list.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="select">
        /// The select.
        /// </param>
        /// <returns>
        /// Returns true if page has be selected
        /// </returns>
        public bool Select(List<int> pages, SelectType type, bool select)
        {
            if (pages.Count == 0)
            {
                return false;
            }

            for (int i = 0; i < pages.Count; i++)
            {
                // Page numbers are one-based, so Count itself is valid and 0 is out of range. Any
                // out-of-range number clears the whole selection and returns false.
                if (pages[i] < 1 || pages[i] > _pageCanvasList.Count)
                {
                    if (_selectedPages.Count > 0)
                    {
                        for (int j = 0; j < _selectedPages.Count; j++)
                        {
                            _selectedPages[j].Selected = false;
                        }

                        _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.SelectionChanged, null));
                    }

                    return false;
                }
            }

            if (type == SelectType.Shift && pages.Count > 1)
            {
                return false;
            }

            // something changed
            bool changed = false;

            // select all
            if (type == SelectType.All)
            {
                for (int i = 0; i < _pageCanvasList.Count; i++)
                {
                    if (_pageCanvasList[i].Selected != select)
                    {
                        _pageCanvasList[i].Selected = select;
                        changed = true;
                    }
                }
            }

            // use ctrl key
            else if (type == SelectType.Control)
            {
                for (int i = 0; i < pages.Count; i++)
                {
                    if (_pageCanvasList[pages[i] - 1].Selected != select)
                    {
                        _pageCanvasList[pages[i] - 1].Selected = select;
                        changed = true;
                    }
                }
            }
            
            // use shift (range selection)
            else if (type == SelectType.Shift)
            {
                if (pages.Count > 1)
                {
                    return false;
                }

                // Shift selection anchors on the first Shift click: the anchor is the last page in
                // _selectedPages, which is the most recently selected page because selected pages
                // are moved to the end below, or the clicked page if nothing was selected before.
                int selectionStart = 0;
                if (_selectionStart == 0)
                {
                    // no selection before - a new selection will be started
                    selectionStart = _selectedPages.Count > 0 ? _selectedPages[_selectedPages.Count - 1].PageNr : pages[0];
                    _selectionStart = selectionStart;
                }
                else
                {
                    selectionStart = _selectionStart;
                }
                
                int selectionEnd = pages[0];
                // The range is made ascending so clicking above the anchor works too. Example:
                // anchor 8, click 3 selects pages 3 to 8 and deselects all others.
                if (selectionEnd < selectionStart)
                {
                    int temp = selectionStart;
                    selectionStart = selectionEnd;
                    selectionEnd = temp;
                }

                for (int i=0;i<_pageCanvasList.Count;i++)
                {
                    if ((i >= selectionStart - 1) && (i <= selectionEnd - 1))
                    {
                        if (_pageCanvasList[i].Selected != select)
                        {
                            _pageCanvasList[i].Selected = select;
                            changed = true;
                        }
                    }
                    else
                    {
                        if (_pageCanvasList[i].Selected == select) 
                        {
                            _pageCanvasList[i].Selected = !select;
                            changed = true;
                        }
                    }
                }
            }
            else if (type == SelectType.Normal)
            {
                for (int i = 0; i < _pageCanvasList.Count; i++)
                {
                    if (pages.Contains(i + 1))
                    {
                        if (_pageCanvasList[i].Selected != select)
                        {
                            _pageCanvasList[i].Selected = select;
                            changed = true;
                        }
                    }
                    else if (_pageCanvasList[i].Selected == select)
                    {
                        _pageCanvasList[i].Selected = !select;
                        changed = true;
                    }
                }
            }
            
            // Repeated Shift clicks keep the same anchor; any other selection type starts a new
            // anchor next time.
            if (type != SelectType.Shift)
            {
                // after shift selection the selection start will be reset
                _selectionStart = 0;
            }


            if (changed)
            {
                // _selectedPages is rebuilt in page order, then the page just clicked is moved to
                // the end, so "last selected" (used by Shift and ProcessInsert) is that page and
                // not the highest page number.
                _selectedPages.Clear();
                for (int i = 0; i < _pageCanvasList.Count; i++)
                {
                    if (_pageCanvasList[i].Selected)
                    {
                        _selectedPages.Add(_pageCanvasList[i]);
                    }
                }

                // when selecting a page, we move it to the list end
                // this way we can mark a range of pages in a loop - e.g. 3 to 8 and select page 1 will merege 1,3,4,5,6,7,8
                if (select)
                {
                    if (_selectedPages.Count > 0 && _selectedPages.Contains(_pageCanvasList[pages[pages.Count - 1] - 1]))
                    {
                        // remove the page from list and add it again (it's the ..one page is selected - message
                        _selectedPages.Remove(_pageCanvasList[pages[pages.Count - 1] - 1]);
                        _selectedPages.Add(_pageCanvasList[pages[pages.Count - 1] - 1]);
                    }
                }

                _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.SelectionChanged, null));
                if (_onSelectionChanged != null)
                {
                    _onSelectionChanged(this, null);
                }
            }

            return true;
        }

        /// <summary>
        /// The copy selected.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool CopySelected()
        {
            return ProcessCopy();
        }

        /// <summary>
        /// The process copy.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool ProcessCopy()
        {
            if (_selectedPages.Count == 0)
            {
                return true;
            }

            // the pagecanvas itself is very big and contains many resources, we save only the minimal information
            ClipboardData clipboardData = new ClipboardData();
            for (int i = 0; i < _selectedPages.Count; i++)
            {
                // get pagenr list in correct order
                PageCanvasData pagedata = _selectedPages[i].Data;
                pagedata.Layers = _selectedPages[i].GetAnnotationsForThisPage();
                clipboardData.PageCanvasDataList.Add(pagedata);
            }

            clipboardData.BaseRotation = BaseRotation;
            clipboardData.Type = ClipboardDataType.CopyPages;
            // Copying replaces any pending cut, so a later paste is a copy, not a move.
            Clipboard.SetData("EvteViaData", clipboardData);
            ClearCut();
            return true;
        }

        /// <summary>
        /// hide/unhide selected page
        /// </summary>
        /// <param name="page">
        /// page number.
        /// </param>
        /// <returns>
        /// returns true if hide successfull.
        /// </returns>
        public bool HideSelected(int page)
        {
            return HideSelected(_selectedPages, page, false, false);
        }

        /// <summary>
        /// The hide selected.
        /// </summary>
        /// <param name="pages">
        /// page list.
        /// </param>
        /// <param name="page">
        /// The page.
        /// </param>
        /// <param name="doneInternal">
        /// The done internal.
        /// </param>
        /// <param name="clearHide">
        /// The clear hide.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool HideSelected(List<PageCanvas> pages, int page, bool doneInternal, bool clearHide)
        {
            if (!Editable)
            {
                return true;
            }
        
            bool changed = false;
         
            bool hide = false;

            // clearHide replaces the hidden set: pages not in the given list are shown again, and
            // all pages in the list are hidden. It is used by the HiddenPages setter.
            if (clearHide)
            {
                // clear hide = hide pages 
                hide = true;

                // clear hide deletes the currently performed hide function
                if (!doneInternal)
                {
                    List<int> hiddenPageNrs = HiddenPages;
                    List<int> pageNrs = new List<int>();
                    for (int i = 0; i < pages.Count; ++i)
                    {
                        pageNrs.Add(pages[i].PageNr);
                    }

                    for (int i = 0; i < hiddenPageNrs.Count; ++i)
                    {
                        if (!pageNrs.Contains(hiddenPageNrs[i]))
                        {
                            _pageCanvasList[hiddenPageNrs[i] - 1].Hidden = false;
                            changed = true;
                        }
                    }
                }
            }
            else
            {
                // only check - are all pages hidden or not
                for (int i = 0; i < pages.Count; ++i)
                {
                    if (!pages[i].Hidden)
                    {
                        hide = true;
                        break;
                    }
                }
            }

            for (int i = 0; i < pages.Count; ++i)
            {
                if (pages[i].Hidden != hide)
                {
                    pages[i].Hidden = hide;
                    changed = true;
                }
            }
            
            if (changed && _onHidePages != null)
            {
                _onHidePages(this, null);
            }

            // doneInternal suppresses marking the document as changed and the relayout, for
            // callers that do this themselves.
            if (changed && !doneInternal)
            {
                Changed |= ChangedType.HidePages;
                UpdatePageCanvasLocations(1, ZoomFactor);
                // After showing pages again the view jumps to the requested page; when hiding only
                // the layout is refreshed at the current position.
                if (!hide && page > 0)
                {
                    // invalidate scrollingarea and syncronizes scrollingarea - scrolling state - and pagecanvas locations
                    this.GotoPage(page);
                }
                else
                {
                    // just invalidate and syncronizes pagecanvas locations
                    this.ScrollingState.UpdateScaled(CurrentPage, this.ScrollingState.ScaledPosition);
                }
            }
            return true;
        }

        /// <summary>
        /// delete saved pages - copy and paste
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool ClearCut()
        {
            if (_cutPages.Count > 0)
            {
                _cutPages.Clear();

                if (_onClearCut != null)
                {
                    _onClearCut(this, null);
                }
            }

            return true; 
        }


        #region ProcessPaste
        private PageCanvas _insertAtPagecanvas;

        /// <summary>
        /// insert pages
        /// </summary>
        /// <param name="beforeTarget">
        /// The before Target.
        /// </param>
        public void ProcessInsert(bool beforeTarget)
        {
            if (_selectedPages.Count > 0)
            {
                ProcessInsert(_selectedPages[_selectedPages.Count - 1].PageNr, beforeTarget);
            }
        }

        public void ProcessInsert(int page, bool beforeTarget)
        {
            if (Clipboard.ContainsData("EvteViaData"))
            {
                ClipboardData clipboardData = Clipboard.GetData("EvteViaData") as ClipboardData;

                // Only pages of the same type as this document can be inserted; other entries are
                // removed in place, and the index is stepped back so the element moved into the
                // freed slot is not skipped.
                if (MimeType == MimeType.PDF || MimeType == MimeType.TIF)
                {
                    //remove the non PDF/TIF
                    for (int i = 0; i < clipboardData.PageCanvasDataList.Count; i++)
                    {
                        if (clipboardData.PageCanvasDataList[i].MimeType != MimeType)
                        {
                            clipboardData.PageCanvasDataList.RemoveAt(i);
                            i--;
                        }
                    }
                }
                ProcessInsert(page, beforeTarget, clipboardData);
            }
        }

        internal void ProcessInsert(int page, bool beforeTarget, ClipboardData clipboardData)
        {
            if (clipboardData.PageCanvasDataList.Count > 0)
            {
                // Clipboard page rotations are stored relative to the source document's base
                // rotation; the difference is added so the page looks the same under this
                // document's base rotation. Example: source base 90, this base 0, page rotation 0
                // becomes 90.
                if (clipboardData.BaseRotation > 0 || this.BaseRotation > 0)
                {
                    for (int i = 0; i < clipboardData.PageCanvasDataList.Count; i++)
                    {
                        clipboardData.PageCanvasDataList[i].Rotation += (clipboardData.BaseRotation - this.BaseRotation);
                        clipboardData.PageCanvasDataList[i].Rotation = Global.NormalizeRotation(clipboardData.PageCanvasDataList[i].Rotation);
                    }
                }
                InsertPages(clipboardData.PageCanvasDataList, page, beforeTarget, false);
            }

            // drag n drop copy began in this application - in the same document and pages are added to this document - no the source document again
            if (clipboardData.Handle != IntPtr.Zero)
            {
                // A non-zero handle means the drag started in a window of this application; the
                // message tells that window the pages were taken over here.
                User32Library.SendMessage(clipboardData.Handle, PageCanvas.CI_CUT_MESSAGE, IntPtr.Zero, IntPtr.Zero);
            }
        }

        private static int SortPageCanvasDataByPageNr(PageCanvasData obj1, PageCanvasData obj2)
        {
            if (obj1.PageNr < obj2.PageNr)
            {
                return -1;
            }
            if (obj1.PageNr == obj2.PageNr)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// insert pages
        /// </summary>
        /// <param name="sourcesList">
        /// source pages.
        /// </param>
        /// <param name="pageTarget">
        /// target page.
        /// </param>
        /// <param name="beforeTarget">
        /// The before target.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool InsertPages(List<PageCanvasData> sourcesList, int pageTarget, bool beforeTarget, bool manageThumbs)
        {
            // pageTarget is one-based; zero is rejected here because it would index -1 below.
            // Sources are sorted by PageNr so the inserted pages keep their original order.
            if (sourcesList == null || pageTarget == 0 || sourcesList.Count == 0)
            {
                return false;
            }

            sourcesList.Sort(SortPageCanvasDataByPageNr);
            PageCanvas targetpagecanvas = _pageCanvasList[pageTarget - 1];
            // When inserting before the target each page goes in front of the same target page, so
            // ascending order keeps the sequence; when inserting after, pages are added in reverse
            // so the last added ends up directly behind the target. Example: sources 2,5 after
            // page 7 gives 7,2,5.
            if (beforeTarget == true)
            {
                for (int i = 0; i < sourcesList.Count; i++)
                {
                    // suppress events for each page, to start movegenerate and create thumbnail passing source pages only once
                    CopyPage(sourcesList[i], 0, targetpagecanvas.PageNr, beforeTarget, false);
                }
            }
            else
            {
                for (int i = sourcesList.Count - 1; i >= 0; i--)
                {
                    // suppress events for each page, to start movegenerate and create thumbnail passing source pages only once
                    CopyPage(sourcesList[i], 0, targetpagecanvas.PageNr, beforeTarget, false);
                }
            }

            if (_onInsertPages != null)
            {
                _onInsertPages(this, null);
            }

            // activate one page for annotation editing
            GotoPage(targetpagecanvas.PageNr);

            return true;
        }
        #endregion
        #endregion

        /// <summary>
        /// Stop the search thread.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool StopSearch()
        {
            if (_search != null)
            {
                _search.Stop();
            }
            return true;
        }

        #region PageSelection+Clear_Cut
        /// <summary>
        /// Gets the selected pages.
        /// </summary>
        internal List<PageCanvas> SelectedPageCanvas
        {
            get { return _selectedPages; }
        }

        /// <summary>
        /// Gets the selected pages.
        /// </summary>
        public List<int> SelectedPages
        {
            get
            {
                List<int> pages = new List<int>();

                for (int i = 0; i < _pageCanvasList.Count; i++)
                {
                    if (_pageCanvasList[i].Data.Selected)
                    {
                        pages.Add(_pageCanvasList[i].PageNr);
                    }
                }

                return pages;
            }
        }

        /// <summary>
        /// Gets the copyed pages.
        /// </summary>
        public List<int> CopiedPages
        {
            get
            {
                List<int> pages = new List<int>();

                for (int i = 0; i < _pageCanvasList.Count; i++)
                {
                    if (_pageCanvasList[i].Data.Copied)
                    {
                        pages.Add(_pageCanvasList[i].PageNr);
                    }
                }

                return pages;
            }
        }

        /// <summary>
        /// Gets the cutted pages.
        /// </summary>
        public List<int> CutPages
        {
            get
            {
                List<int> pages = new List<int>();

                for (int i = 0; i < _cutPages.Count; i++)
                {
                    pages.Add(_cutPages[i].PageNr);
                }

                return pages;
            }
        }

        /// <summary>
        /// Gets or sets the hidden pages.
        /// </summary>
        public List<int> HiddenPages
        {
            get
            {
                List<int> pages = new List<int>();

                for (int i = 0; i < _pageCanvasList.Count; i++)
                {
                    if (_pageCanvasList[i].Hidden)
                    {
                        pages.Add(_pageCanvasList[i].PageNr);
                    }
                }

                return pages;
            }
            set
            {
                List<PageCanvas> hiddenPages = new List<PageCanvas>();
                if (value != null)
                {
                    for (int i = 0; i < value.Count; ++i)
                    {
                        // Out-of-range page numbers are ignored; a null value hides nothing and
                        // shows all hidden pages again.
                        if ((value[i] > 0) && (value[i] <= _pageCanvasList.Count))
                        {
                            hiddenPages.Add(_pageCanvasList[value[i] - 1]);
                        }
                    }
                }
                HideSelected(hiddenPages, 0, false, true);
                
            }
        }
        #endregion

        #region PastePage(3xDragNDrop)
        /// <summary>
        /// start cut pages procedure, save pagecanvas objects list of pages to cut - a pagecanvasdata object is not possible,
        /// because of rendering backpropage property
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool Cut()
        {
            // Cut deletes the pages recorded in _cutPages and clears the system clipboard; with no
            // recorded pages nothing happens.
            if (_cutPages.Count == 0)
            {
                return true;
            }

            DeletePages(CutPages, true, true);
            Clipboard.Clear();
            return true;
        }

        #endregion

        #region PDF_Document_Handling
        #region Get_Dispose_File_Operations

        /// <summary>
        /// Reads the document data from the stream.
        /// </summary>
        /// <returns>
        /// Returns success if no stream is given or the stream was read completely.
        /// </returns>
        private bool ReadDocumentDataFromStream(Stream stream)
        {
            bool success = true;
            if (stream != null)
            {
                // An empty or unreadable stream fails the open; no stream at all counts as
                // success.
                if (!stream.CanRead || stream.Length == 0)
                {
                    return false;
                }

                // read file stream into buffer
                _documentData = new byte[stream.Length];
                try
                {
                    // The whole stream is read with a single Read call; a short read is treated as
                    // failure rather than looping, and the cast limits streams to int.MaxValue
                    // bytes.
                    int readData = stream.Read(_documentData, 0, (int)stream.Length);
                    if (readData != stream.Length)
                    {
                        Logger.GetGUILogger().Error("Open");
                        _documentData = null;
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    Logger.GetGUILogger().Error("Open", e);
                    _documentData = null;
                    success = false;
                }
            }
            return success;
        }
        #endregion
        #endregion
    }
}
