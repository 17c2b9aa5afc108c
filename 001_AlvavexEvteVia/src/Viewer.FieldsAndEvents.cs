/*
 * Keeps the viewer control's state and wiring. The constructor reads screen DPI, places two
 * independent scroll bars in the table, and creates the annotation engine, formular, the single
 * Document and the stationery manager. Public events keep handlers in private delegate fields
 * through explicit accessors, so raisers read a field and test it for null. Most settings are
 * plain stored values; some setters also redraw the page panel or forward to the converter thread.
 * Search results and message boxes may be requested off the UI thread and are marshalled with
 * Invoke, and callbacks from a Document other than currentDocument are dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Archive;
using Alvavex.EvteVia.Controls;
using Alvavex.EvteVia.Converter;
using Alvavex.EvteVia.Globals_and_Helpers;
using Alvavex.EvteVia.Stationery;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// Fields, constructor, events and the remaining IViewer/IArchive members of the viewer
    /// control that the other parts of the class use.
    /// </summary>
    public partial class Viewer : UserControl, IViewer, IAnnotation, IFormDataReader, IArchive
    {
        #region Constants

        private const string EVTEVIA_PROGID = "EvteVia.Document";
        private const float MIN_THUMBNAIL_SCALE = 0.05f;
        private const float MAX_THUMBNAIL_SCALE = 0.5f;
        // smallest note transparency; one LargeChange of the transparency slider
        private const int SMALLCHANGE_TO_LARGECHANGE = 10;

        #endregion

        #region Designer fields

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Panel1 holds the navigation bar: resizing it rescales the thumbnails, and moving the
        /// splitter while Panel1 is shown stores the distance in settings.
        /// </summary>
        internal System.Windows.Forms.SplitContainer viewerSplitContainer;
        internal Alvavex.EvteVia.Controls.OutlookNavBar outlookNavBar;
        /// <summary>
        /// The constructor puts the vertical scroll bar in column 1, row 0 and the horizontal one
        /// in column 0, row 1.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        /// <summary>
        /// Page area: UpdateBackgroundColor sets its color, and DocumentPanelScreenArea maps its
        /// client rectangle to the screen.
        /// </summary>
        private Alvavex.EvteVia.Controls.DoubleBufferedPanel panelTableParent;
        private System.Windows.Forms.ImageList m_ImageListOkError;
        private Elegant.Ui.ContextMenuExtenderProvider contextMenuExtenderProvider1;
        private System.Windows.Forms.TableLayoutPanel tableMain;
        /// <summary>
        /// Search bar, hidden by the constructor and shown only through SearchUIVisible.
        /// </summary>
        private Elegant.Ui.Panel panelFind;
        /// <summary>
        /// Mirrors toggleButtonHighlightAll: each control's handler writes the other.
        /// </summary>
        private Elegant.Ui.CheckBox checkBoxHighlight;
        private Elegant.Ui.ButtonGroup buttonGroup1;
        private Elegant.Ui.Button buttonSearchNext;
        private Elegant.Ui.Button buttonSearchPrevious;
        private Elegant.Ui.ToggleButton toggleButtonHighlightAll;
        private Elegant.Ui.CheckBox checkBoxMatchCase;
        /// <summary>
        /// Its text is SearchText; each change restarts the search, and SetSearchResult colors it
        /// red when nothing is found.
        /// </summary>
        private System.Windows.Forms.MaskedTextBox maskedTextBoxSearch;
        private Elegant.Ui.Label label1;
        private Elegant.Ui.Button buttonSearchCancel;

        #endregion

        #region Fields

        /// <summary>
        /// The one Document of this viewer, created in the constructor and reused by Reload; search
        /// results and completion events carrying any other Document are ignored.
        /// </summary>
        private Document currentDocument;
        private Formular _formular;
        private AnnotationEngine annoEngine;
        /// <summary>
        /// Created with the field so the constructor can hook its start and stop events;
        /// MulticoreUsage forwards to it.
        /// </summary>
        private FileConverterThread _fileConverterThread = new FileConverterThread();
        private StationeryManager _stationeryManager;
        private MemoryManager _memoryManager;
        /// <summary>
        /// Exists only while ArchiveObject is non-null, and every non-null assignment replaces it.
        /// </summary>
        private ArchiveDocumentManager _archiveDocManager;
        private IArchiveObject _archiveObject;
        private List<IAuthorisation> _authorisations;
        /// <summary>
        /// Starts as a UserInfo, so User stays non-null until a caller sets null.
        /// </summary>
        private IUserInfo _user = new UserInfo();
        private List<IStampData> stamps;
        private string _stampDirectory = string.Empty;
        /// <summary>
        /// Null until TmpDirectory is first read, which creates the folder and caches the path.
        /// </summary>
        private string _tmpDirectory;
        private List<Thread> _workerThreads = new List<Thread>();
        private Hashtable _brewerFileEndings = new Hashtable();
        private BrewerAvailable pdfBrewerAvailable = BrewerAvailable.Unknown;

        /// <summary>
        /// Created in the constructor with the chosen UI style and added to the table beside the
        /// page area.
        /// </summary>
        private IndependentScrollBarV _independentScrollbarV;
        private IndependentScrollBarH _independentScrollbarH;
        /// <summary>
        /// System scroll bar thicknesses, read once in the constructor.
        /// </summary>
        private int _independentScrollbarVWidth;
        private int _independentScrollbarHHeight;
        private bool _ignoreChangeEvents = false;

        private Statistics _formStatstics;
        internal List<long> pageStatistic = new List<long>();
        private List<long> thumbnailStatistic = new List<long>();
        private Dialogs.PdfDocumentProperties _documentPropertiesForm;
        private PageInfoForm pageInfoForm = new PageInfoForm();
        private PadConfiguration _padConfiguration;
        private SignaturesListEventArgs m_SignaturesListEventToFinish;
        private Graphics _graphicsMeasureString;
        private Cursor _handOverCursor = Cursors.Hand;

        private ViewerMode viewerMode = ViewerMode.None;
        private PageViewMode _pageViewMode = PageViewMode.SinglePageScrolling;
        private PageScaleMode _pageScaleMode = PageScaleMode.None;
        private PageScaleMode _pageScaleModeStart = PageScaleMode.Automatic;
        private float _zoomFactorStart = 1.0f;
        private CenterMode _centerMode = CenterMode.Middle;
        private Padding _pageMargins = new Padding(10);
        private NavBarMode _navbarMode = NavBarMode.None;
        /// <summary>
        /// Passed to the navigation bar whenever Panel1 is resized; the default 0.2 lies between
        /// MIN_THUMBNAIL_SCALE and MAX_THUMBNAIL_SCALE.
        /// </summary>
        private float _thumbnailScale = 0.2f;
        private RenderQuality textQuality = RenderQuality.High;
        private RenderQuality imageQuality = RenderQuality.High;
        /// <summary>
        /// Used only while _useFixedBackgroundColor is true; otherwise UpdateBackgroundColor makes
        /// the page area transparent.
        /// </summary>
        private Color _fixedBackgroundColor = SystemColors.AppWorkspace;
        private bool _useFixedBackgroundColor = false;
        /// <summary>
        /// Set from the constructor argument before anything is built.
        /// </summary>
        private bool _useElegantUI = true;
        private string _defaultPrinterName = string.Empty;
        private string nativeDllsPath = string.Empty;
        private XfdfOrientation _xfdfOrientation = XfdfOrientation.BottomLeft;
        private AnnotationSaveType _saveAnnotationsType = AnnotationSaveType.SaveIntoAnno;
        private Color _fieldHighlightColor = Color.FromArgb(204, 215, 255);
        private ThemeType _currentTheme = ThemeType.Office;

        private bool readOnly = false;
        private bool readOnlyAnnotations = false;
        private bool isStandAloneApplication = true;
        private bool _sameInstance = false;
        private bool _sameInstanceNeedToSafe = false;
        private bool _useNativePrinting = false;
        private PrintAnnotations m_PrintAnno = PrintAnnotations.All;
        private bool m_AnnotationEnabled = true;
        private object m_AnnotationTag;
        private int m_NoteTransparent = 100;
        /// <summary>
        /// Cleared by Reload whether or not the reopen succeeds.
        /// </summary>
        private bool _documentHasBeenChangedOnDisk = false;
        private bool loadFileCursorVisible = false;
        private string _startSearchText = string.Empty;

        /// <summary>
        /// Changing it through HighlightFormFields redraws the page panel.
        /// </summary>
        private bool _highlightFormFields = false;
        /// <summary>
        /// Either this flag or _isAutoSaveAnnoAndForm turns on AutomaticSaveIfChanged.
        /// </summary>
        private bool _autoSave = false;
        private bool _isAutoSaveAnnoAndForm = false;
        private bool _showSaveQuestion = true;
        private bool _saveAnnotationsStampsAsPng = false;
        private bool _blackeningUseOnlySaveAs = false;
        private bool _annotationsRightClickMenuEnabled = true;
        /// <summary>
        /// Every set through MulticoreUsage is copied to the converter thread.
        /// </summary>
        private bool _multicoreUsage = false;
        private bool _useAlvavexPad = false;
        private bool _ocrEnabled = false;
        private bool _ocrInstalled = false;
        private bool _ocrFirstCheck = false;
        private OcrDictionaryLanguage _ocrLanguage = OcrDictionaryLanguage.German;
        private string _licenseCompany = string.Empty;
        private string _licenseKey = string.Empty;

        /// <summary>
        /// PDF conversion options, only stored and returned by the PdfConvert properties.
        /// </summary>
        private SaveBehavior _pdfConvertSaveOver = SaveBehavior.Warning;
        private bool _pdfConvertSaveOverVisible = true;
        private PDFFontEmbedding _pdfConvertEmbedFonts = PDFFontEmbedding.AllUsedFonts;
        private PDFVersion _pdfConvertPDFVersion = PDFVersion.PDFv1_4;
        private string _pdfConvertOwnerPassword = string.Empty;
        private string _pdfConvertUserPassword = string.Empty;
        private bool _pdfConvertOwnerPasswordActive = false;
        private bool _pdfConvertUserPasswordActive = false;
        private bool _pdfConvertPasswordsShow = false;
        private bool _pdfConvertAllowPrinting = true;
        private bool _pdfConvertAllowAssembling = true;
        private bool _pdfConvertAllowNotes = true;
        private bool _pdfConvertAllowClipboard = true;
        private bool _pdfConvertAllowExtract = true;
        private bool _pdfConvertAllowForms = true;
        private bool _pdfConvertAllowModifying = true;

        /// <summary>
        /// Kept equal to panelFind.Visible by SearchUIVisible.
        /// </summary>
        private bool _searchUIVisible = false;
        private bool _searchShowResults = true;
        private bool _searchWrap = true;
        private bool _searchScrollToResult = true;

        // mouse handling on the pages
        private bool mouseZooming = false;
        private bool mousePanning = false;
        /// <summary>
        /// Emptied when ZoomToSelection runs.
        /// </summary>
        private Rectangle zoomRect = Rectangle.Empty;
        /// <summary>
        /// Drag start and end points with their page numbers; ZoomToSelection orders the two ends
        /// before zooming.
        /// </summary>
        private Point _mouseDownPoint;
        private Point _mouseDownScreenPoint;
        private Point _mouseDownScaledPosition;
        private int _mouseDownPage;
        private Point _mouseUpPoint;
        private int _mouseUpPage;

        // text selection
        private bool _overText = false;
        private bool _duringTextSelection = false;
        internal TextViewBase lastOverText;
        private Point textHotSpot = new Point(-1, -1);
        private Point textSelectionStartPoint;
        private Point textSelectionEndPoint;
        private Point textSelectionPointUpLeft;
        private Point textSelectionPointDownRight;
        private int textSelectionStartPage;
        private int textSelectionEndPage;
        internal int textSelectionPageUpLeft;
        private int textSelectionPageDownRight;
        /// <summary>
        /// Alpha 80 of 255 over the system highlight color, so text under a selection stays
        /// readable; the brush below is built from the same color.
        /// </summary>
        private Color textSelectionColor = Color.FromArgb(80, SystemColors.Highlight);
        internal Brush textSelectionBrush = new SolidBrush(Color.FromArgb(80, SystemColors.Highlight));

        #endregion

        #region Events

        // IViewer events and the other viewer events, each kept in the field its raisers use.
        private ViewerEventHandler PageViewModeChanged;
        /// <summary>
        /// Backs OnScaleChanged; likewise z backs OnZoomChanged, ac OnPageScaleModeChanged, ad
        /// OnNewFile, af OnPageViewed, ag OnUIEvent, q OnAnnotationTypeChanged and al
        /// OnPageCanvasMouseDown.
        /// </summary>
        private ViewerEventHandler v;
        private ViewerEventHandler z;
        private ViewerEventHandler ac;
        private ViewerEventHandler ad;
        private ViewerEventHandler af;
        private ViewerEventHandler ag;
        private ViewerEventHandler q;
        private ViewerEventHandler StampListChanged;
        private ViewerEventHandler NavBarModeChanged;
        private ViewerEventHandler ViewerModeChanged;
        private ViewerEventHandler _onPageCompleted;
        private ViewerEventHandler _onFileCompleted;
        private ViewerEventHandler _onThemeChanged;
        private ViewerEventHandler _onSearchUIVisibleChanged;
        private ViewerEventHandler _onDocumentPropertiesClosed;
        private EventHandler al;

        /// <summary>
        /// Explicit accessors keep the handlers in the private fields above, which stay null until
        /// a handler is added, so every raiser tests for null first.
        /// </summary>
        public event ViewerEventHandler OnPageViewModeChanged { add { PageViewModeChanged += value; } remove { PageViewModeChanged -= value; } }
        public event ViewerEventHandler OnScaleChanged { add { v += value; } remove { v -= value; } }
        public event ViewerEventHandler OnZoomChanged { add { z += value; } remove { z -= value; } }
        public event ViewerEventHandler OnPageScaleModeChanged { add { ac += value; } remove { ac -= value; } }
        public event ViewerEventHandler OnPageCompleted { add { _onPageCompleted += value; } remove { _onPageCompleted -= value; } }
        public event ViewerEventHandler OnFileCompleted { add { _onFileCompleted += value; } remove { _onFileCompleted -= value; } }
        public event ViewerEventHandler OnNewFile { add { ad += value; } remove { ad -= value; } }
        public event ViewerEventHandler OnAnnotationStampList { add { StampListChanged += value; } remove { StampListChanged -= value; } }
        public event ViewerEventHandler OnPageViewed { add { af += value; } remove { af -= value; } }
        public event ViewerEventHandler OnUIEvent { add { ag += value; } remove { ag -= value; } }
        public event ViewerEventHandler OnAnnotationTypeChanged { add { q += value; } remove { q -= value; } }
        public event ViewerEventHandler OnNavbarModeChanged { add { NavBarModeChanged += value; } remove { NavBarModeChanged -= value; } }
        public event ViewerEventHandler OnViewerModeChanged { add { ViewerModeChanged += value; } remove { ViewerModeChanged -= value; } }
        public event ViewerEventHandler OnThemeChanged { add { _onThemeChanged += value; } remove { _onThemeChanged -= value; } }
        public event ViewerEventHandler OnSearchUIVisibleChanged { add { _onSearchUIVisibleChanged += value; } remove { _onSearchUIVisibleChanged -= value; } }
        public event ViewerEventHandler OnDocumentPropertiesClosed { add { _onDocumentPropertiesClosed += value; } remove { _onDocumentPropertiesClosed -= value; } }
        public event EventHandler OnPageCanvasMouseDown { add { al += value; } remove { al -= value; } }
        /// <summary>
        /// ShowMessageBox uses the handler's return value; with several handlers attached, only the
        /// last one's result counts.
        /// </summary>
        public event MessageBoxShowEventHandler OnMessageBoxShow;
        public event FormEventHandler FormFieldChanged;

        // same-instance and options-dialog changes reach the host as UI events
        private ViewerEventHandler SameInstanceChanged { get { return ag; } }
        /// <summary>
        /// Both return ag, so raising either reaches the OnUIEvent handlers; being read-only, they
        /// cannot be used to subscribe.
        /// </summary>
        private ViewerEventHandler UIStateChanged { get { return ag; } }

        // the annotation events of Viewer.Designer.cs under the names their raisers use
        private AnnotationEventHandler ao { get { return AnnotationElementClicked; } }
        /// <summary>
        /// Each getter reads its event's delegate at call time, so a raiser sees handlers added
        /// after construction, and null when there are none.
        /// </summary>
        private AnnotationEventHandler ap { get { return AnnotationElementDoubleClicked; } }
        private AnnotationEventHandler aq { get { return AnnotationElementRightMouseClicked; } }
        private AnnotationEventHandler at { get { return AnnotationElementBeforeCreating; } }
        private AnnotationEventHandler au { get { return AnnotationElementCreated; } }
        private AnnotationEventHandler av { get { return AnnotationElementBeforeDeleting; } }
        private AnnotationEventHandler aw { get { return AnnotationElementDeleted; } }
        private AnnotationEventHandler ax { get { return AnnotationElementBeforeMoving; } }
        private AnnotationEventHandler ay { get { return AnnotationElementMoved; } }
        private AnnotationEventHandler az { get { return AnnotationElementBeforeEditing; } }
        private AnnotationEventHandler ba { get { return AnnotationElementEdited; } }
        private AnnotationEventHandler bb { get { return AnnotationElementMouseEnter; } }
        private AnnotationEventHandler bc { get { return AnnotationElementMouseLeave; } }
        private AnnotationEventHandler bh { get { return OnAnnotationSelected; } }
        private AnnotationEventHandler bi { get { return OnAnnotationUnSelected; } }
        private AnnotationEventHandler bj { get { return AnnotationElementSelected; } }
        private AnnotationEventHandler bk { get { return AnnotationElementUnSelected; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the Elegant UI variant.
        /// </summary>
        public Viewer() : this(true)
        {
        }

        /// <summary>
        /// useElegantUI false builds the scroll bars and dialogs from Windows Forms controls
        /// only, as a host without the ribbon library needs.
        /// </summary>
        public Viewer(bool useElegantUI)
        {
            // Stored before anything is built, since the scroll bars below are created with this
            // choice.
            _useElegantUI = useElegantUI;
            // Creates the designer controls the rest of the constructor uses, such as
            // tableLayoutPanel and panelFind.
            InitializeComponent();
            // Pages are sized in screen pixels from twips (Global.CalcXFromTwips), so the screen
            // resolution is needed before the first page arrives.
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                // Global holds these values statically, so every viewer that is constructed
                // overwrites them for the whole process.
                Global.X_DPI = g.DpiX;
                Global.Y_DPI = g.DpiY;
            }

            // Each bar gets the same ValueChanged, GotFocus and KeyDown handlers as the other, so
            // each handler serves either bar.
            _independentScrollbarV = new IndependentScrollBarV(_useElegantUI);
            _independentScrollbarH = new IndependentScrollBarH(_useElegantUI);
            _independentScrollbarVWidth = SystemInformation.VerticalScrollBarWidth;
            _independentScrollbarHHeight = SystemInformation.HorizontalScrollBarHeight;
            _independentScrollbarV.DockStyle = DockStyle.Fill;
            _independentScrollbarH.DockStyle = DockStyle.Fill;
            tableLayoutPanel.Controls.Add(_independentScrollbarV.Control, 1, 0);
            tableLayoutPanel.Controls.Add(_independentScrollbarH.Control, 0, 1);
            _independentScrollbarV.ValueChanged += new EventHandler(independentScrollbar_Changed);
            _independentScrollbarH.ValueChanged += new EventHandler(independentScrollbar_Changed);
            _independentScrollbarV.GotFocus += new EventHandler(independentScrollbar_GotFocus);
            _independentScrollbarH.GotFocus += new EventHandler(independentScrollbar_GotFocus);
            _independentScrollbarV.KeyDown += new KeyEventHandler(independentScrollbar_KeyDown);
            _independentScrollbarH.KeyDown += new KeyEventHandler(independentScrollbar_KeyDown);

            // Each helper receives this viewer. currentDocument is assigned here and never
            // reassigned, so members below use it without null checks, except where they can run
            // earlier.
            annoEngine = new AnnotationEngine(this);
            _formular = new Formular(this);
            currentDocument = new Document(this);
            _stationeryManager = new StationeryManager(this);
            // Converter thread start and stop are reported to WorkingThreadStarted and
            // WorkingThreadStopped.
            _fileConverterThread.ThreadStarted += new ThreadEventHandler(WorkingThreadStarted);
            _fileConverterThread.ThreadStopped += new ThreadEventHandler(WorkingThreadStopped);

            // Hidden to match _searchUIVisible being false, so the first SearchUIVisible = true
            // passes its equality check and shows the bar.
            panelFind.Visible = false;
            this.KeyDown += new KeyEventHandler(Viewer_OnKeyDown);
        }

        #endregion

        #region IViewer

        /// <summary>
        /// Hidden from designer serialization, so a designer never writes this run-time object into
        /// form code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Document CurrentDocument
        {
            get { return currentDocument; }
        }

        /// <summary>
        /// The same object, seen through IViewer as an IDocument.
        /// </summary>
        IDocument IViewer.CurrentDocument
        {
            get { return currentDocument; }
        }

        public bool HighlightFormFields
        {
            get { return _highlightFormFields; }
            set
            {
                // Redraws only when the value actually changes.
                if (_highlightFormFields != value)
                {
                    _highlightFormFields = value;
                    currentDocument.RefreshDisplayPanel();
                }
            }
        }

        public bool AutoSave { get { return _autoSave; } set { _autoSave = value; } }

        public bool IsAutoSaveAnnoAndForm { get { return _isAutoSaveAnnoAndForm; } set { _isAutoSaveAnnoAndForm = value; } }

        public bool SaveAnnotationsStampsAsPng { get { return _saveAnnotationsStampsAsPng; } set { _saveAnnotationsStampsAsPng = value; } }

        public bool BlackeningUseOnlySaveAs { get { return _blackeningUseOnlySaveAs; } set { _blackeningUseOnlySaveAs = value; } }

        public string LicenseCompany { get { return _licenseCompany; } set { _licenseCompany = value; } }

        public string LicenseKey { get { return _licenseKey; } set { _licenseKey = value; } }

        public SaveBehavior PdfConvertSaveOver { get { return _pdfConvertSaveOver; } set { _pdfConvertSaveOver = value; } }

        public bool PdfConvertSaveOverVisible { get { return _pdfConvertSaveOverVisible; } set { _pdfConvertSaveOverVisible = value; } }

        public PDFFontEmbedding PdfConvertEmbedFonts { get { return _pdfConvertEmbedFonts; } set { _pdfConvertEmbedFonts = value; } }

        public PDFVersion PdfConvertPDFVersion { get { return _pdfConvertPDFVersion; } set { _pdfConvertPDFVersion = value; } }

        public string PdfConvertOwnerPassword { get { return _pdfConvertOwnerPassword; } set { _pdfConvertOwnerPassword = value; } }

        public string PdfConvertUserPassword { get { return _pdfConvertUserPassword; } set { _pdfConvertUserPassword = value; } }

        public bool PdfConvertOwnerPasswordActive { get { return _pdfConvertOwnerPasswordActive; } set { _pdfConvertOwnerPasswordActive = value; } }

        public bool PdfConvertUserPasswordActive { get { return _pdfConvertUserPasswordActive; } set { _pdfConvertUserPasswordActive = value; } }

        public bool PdfConvertPasswordsShow { get { return _pdfConvertPasswordsShow; } set { _pdfConvertPasswordsShow = value; } }

        public bool PdfConvertAllowPrinting { get { return _pdfConvertAllowPrinting; } set { _pdfConvertAllowPrinting = value; } }

        public bool PdfConvertAllowAssembling { get { return _pdfConvertAllowAssembling; } set { _pdfConvertAllowAssembling = value; } }

        public bool PdfConvertAllowNotes { get { return _pdfConvertAllowNotes; } set { _pdfConvertAllowNotes = value; } }

        public bool PdfConvertAllowClipboard { get { return _pdfConvertAllowClipboard; } set { _pdfConvertAllowClipboard = value; } }

        public bool PdfConvertAllowExtract { get { return _pdfConvertAllowExtract; } set { _pdfConvertAllowExtract = value; } }

        public bool PdfConvertAllowForms { get { return _pdfConvertAllowForms; } set { _pdfConvertAllowForms = value; } }

        public bool PdfConvertAllowModifying { get { return _pdfConvertAllowModifying; } set { _pdfConvertAllowModifying = value; } }

        /// <summary>
        /// Redraws the pages of the current document.
        /// </summary>
        public void Render()
        {
            // The scrolling state is updated only for an open document; Refresh repaints the
            // control either way.
            if (currentDocument.IsOpen)
            {
                currentDocument.ScrollingState.Update(true);
            }
            Refresh();
        }

        /// <summary>
        /// These four are thin entries into Scroll, which does nothing without an open document.
        /// </summary>
        public void ScrollUp()
        {
            Scroll(ScrollType.SmallChangeUp);
        }

        public void ScrollDown()
        {
            Scroll(ScrollType.SmallChangeDown);
        }

        public void ScrollPageUp()
        {
            Scroll(ScrollType.LargeChangeUp);
        }

        public void ScrollPageDown()
        {
            Scroll(ScrollType.LargeChangeDown);
        }

        public void GotoFirstPage()
        {
            // Guarded so an empty document is never asked for page 1.
            if (PageCount > 0)
                currentDocument.GotoPage(1, true);
        }

        public void GotoLastPage()
        {
            if (PageCount > 0)
                currentDocument.GotoPage(PageCount, false);
        }

        /// <summary>
        /// In opposed-page view a step moves by a page pair.
        /// </summary>
        public void GotoPreviousPage()
        {
            // For example, from page 5 with opposed pages the step of 2 leads to page 3; from page
            // 2, Math.Max keeps the target at 1.
            int step = OpposingPages() ? 2 : 1;
            if (currentDocument.CurrentPage > 1)
                currentDocument.GotoPage(Math.Max(currentDocument.CurrentPage - step, 1), true);
        }

        public void GotoNextPage()
        {
            int step = OpposingPages() ? 2 : 1;
            // For example, from page 9 of 10 with opposed pages, 9 + 2 = 11 is clamped to 10.
            if (currentDocument.CurrentPage < PageCount)
                currentDocument.GotoPage(Math.Min(currentDocument.CurrentPage + step, PageCount), false);
        }

        #endregion

        #region IArchive

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IArchiveObject ArchiveObject
        {
            get { return _archiveObject; }
            set
            {
                // An archive object makes the viewer work on archive documents.
                _archiveObject = value;
                // Each non-null assignment builds a new manager, even for the object already set;
                // null drops the manager.
                _archiveDocManager = (value != null) ? new ArchiveDocumentManager(this) : null;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IAuthorisation> Authorisations { get { return _authorisations; } set { _authorisations = value; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IUserInfo User { get { return _user; } set { _user = value; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IStampData> Stamps { get { return stamps; } set { stamps = value; } }

        internal ArchiveDocumentManager ArchiveDocManager
        {
            get { return _archiveDocManager; }
        }

        #endregion

        #region Properties used by documents, pages and converters

        /// <summary>
        /// Internal accessors give documents, pages and converters the helpers created in the
        /// constructor.
        /// </summary>
        internal AnnotationEngine AnnoEngine
        {
            get { return annoEngine; }
        }

        internal FileConverterThread FileConverterThread
        {
            get { return _fileConverterThread; }
        }

        internal StationeryManager StationeryManager
        {
            get { return _stationeryManager; }
        }

        internal Statistics Statistics
        {
            get { return _formStatstics; }
        }

        /// <summary>
        /// Mono cannot enumerate EMF records, so pages are always produced and drawn as WebView
        /// pages (a PNG plus a record file).
        /// </summary>
        internal RenderMode RenderMode
        {
            get { return RenderMode.WebView; }
        }

        /// <summary>
        /// Folder for the converters' temporary files, ending with a separator.
        /// </summary>
        internal string TmpDirectory
        {
            get
            {
                // Built once from GetTempPath's folder plus EvteVia and a trailing separator, so
                // callers append file names directly; CreateDirectory does nothing if the folder
                // already exists.
                if (_tmpDirectory == null)
                {
                    _tmpDirectory = Path.Combine(Path.GetTempPath(), "EvteVia") + Path.DirectorySeparatorChar;
                    Directory.CreateDirectory(_tmpDirectory);
                }
                return _tmpDirectory;
            }
        }

        public bool ShowSaveQuestion { get { return _showSaveQuestion; } set { _showSaveQuestion = value; } }

        /// <summary>
        /// A changed document is saved without asking when auto save is on.
        /// </summary>
        internal bool AutomaticSaveIfChanged
        {
            // True when either auto-save flag is set.
            get { return _autoSave || _isAutoSaveAnnoAndForm; }
        }

        public string StartSearchText { get { return _startSearchText; } set { _startSearchText = value; } }

        public bool AnnotationsRightClickMenuEnabled { get { return _annotationsRightClickMenuEnabled; } set { _annotationsRightClickMenuEnabled = value; } }

        internal FormField AdhocSignatureField { get; set; }

        internal bool OverText { get { return _overText; } set { _overText = value; } }

        internal bool DuringTextSelection { get { return _duringTextSelection; } set { _duringTextSelection = value; } }

        /// <summary>
        /// The visible document area in screen coordinates.
        /// </summary>
        internal Rectangle DocumentPanelScreenArea
        {
            // The page panel's client rectangle, converted to screen coordinates at each read.
            get { return panelTableParent.RectangleToScreen(panelTableParent.ClientRectangle); }
        }

        public Formular Formular
        {
            get { return _formular; }
        }

        public bool UseAlvavexPad { get { return _useAlvavexPad; } set { _useAlvavexPad = value; } }

        public bool MulticoreUsage
        {
            get { return _multicoreUsage; }
            set
            {
                // Stored and forwarded on every set, even when the value is unchanged.
                _multicoreUsage = value;
                _fileConverterThread.MulticoreUsage = value;
            }
        }

        public bool OcrEnabled { get { return _ocrEnabled; } set { _ocrEnabled = value; } }

        public bool OcrInstalled { get { return _ocrInstalled; } set { _ocrInstalled = value; } }

        public bool OcrFirstCheck { get { return _ocrFirstCheck; } set { _ocrFirstCheck = value; } }

        public OcrDictionaryLanguage OcrLanguage { get { return _ocrLanguage; } set { _ocrLanguage = value; } }

        public ThemeType CurrentTheme
        {
            get { return _currentTheme; }
            set
            {
                // Applies the theme and raises OnThemeChanged on every set, even with the same
                // value, then repaints this control and its children.
                _currentTheme = value;
                Theme.SetTheme(value);
                if (_onThemeChanged != null)
                    _onThemeChanged(this, new ViewerEventArgs(UIEvent.ThemeChanged, value));
                Invalidate(true);
            }
        }

        public ThemeType CurrentThemeUsed
        {
            get { return Theme.GetCurrentUsedTheme(); }
        }

        public bool HasOutlines()
        {
            return outlookNavBar.DocOutline.Nodes.Count > 0;
        }

        public void DoFieldClick()
        {
            // Space acts on the field in edit mode as a click does: a check box toggles.
            if (currentDocument.IsOpen && currentDocument.FormFieldHasFocus() && Formular.Editable && currentDocument.IsFormfieldsFillingInEnabled)
                ViewerForm.CurrentEditField.OnKeyPressed(Keys.Space);
        }

        #endregion

        #region Search

        public bool SearchUIVisible
        {
            get { return _searchUIVisible; }
            set
            {
                // The guard keeps a repeated set from refocusing the box or raising
                // OnSearchUIVisibleChanged again.
                if (_searchUIVisible == value)
                    return;
                _searchUIVisible = value;
                panelFind.Visible = value;
                // Focus follows making the panel visible, since a hidden control cannot take
                // focus.
                if (value)
                    maskedTextBoxSearch.Focus();
                if (_onSearchUIVisibleChanged != null)
                    _onSearchUIVisibleChanged(this, new ViewerEventArgs(UIEvent.VisibleChanged, value));
            }
        }

        public bool SearchShowResults
        {
            get { return _searchShowResults; }
            set
            {
                // Redraws on every set, so hits appear or vanish at once.
                _searchShowResults = value;
                currentDocument.RefreshDisplayPanel();
            }
        }

        public string SearchText
        {
            get { return maskedTextBoxSearch.Text; }
            set { maskedTextBoxSearch.Text = value; }
        }

        /// <summary>
        /// Backed by the check boxes themselves; setting them raises their CheckedChanged handlers
        /// below.
        /// </summary>
        public bool SearchMatchCase { get { return checkBoxMatchCase.Checked; } set { checkBoxMatchCase.Checked = value; } }

        public bool SearchHighlightAll { get { return checkBoxHighlight.Checked; } set { checkBoxHighlight.Checked = value; } }

        public bool SearchWrap { get { return _searchWrap; } set { _searchWrap = value; } }

        public bool SearchScrollToResult { get { return _searchScrollToResult; } set { _searchScrollToResult = value; } }

        /// <summary>
        /// The four hit colors are plain auto-properties with these defaults.
        /// </summary>
        public Color SearchHitFontColor { get; set; } = Color.White;

        public Color SearchHitBackgroundColor { get; set; } = Color.FromArgb(51, 153, 255);

        public Color SearchHitAllFontColor { get; set; } = Color.Black;

        public Color SearchHitAllBackgroundColor { get; set; } = Color.Yellow;

        /// <summary>
        /// The search box turns red when the text was not found.
        /// </summary>
        internal void SetSearchResult(Document sender, bool success)
        {
            // Search may report from a worker thread; Invoke runs this on the UI thread and waits
            // for it.
            if (InvokeRequired)
            {
                Invoke(new SetSearchResultDelegate(SetSearchResult), new object[] { sender, success });
                return;
            }
            // Results from a Document other than currentDocument are ignored.
            if (sender != currentDocument)
                return;
            maskedTextBoxSearch.BackColor = success ? SystemColors.Window : Color.FromArgb(255, 102, 102);
            // A miss disables Next and Previous; a hit leaves them as they are.
            if (!success)
                SearchEnabledButtons(false);
        }

        internal void SearchEnabledButtons(bool enable)
        {
            // Like SetSearchResult, marshalled to the UI thread when called from another thread;
            // Next and Previous are always switched together.
            if (InvokeRequired)
            {
                Invoke(new SearchEnabledButtonsDelegate(SearchEnabledButtons), new object[] { enable });
                return;
            }
            buttonSearchNext.Enabled = enable;
            buttonSearchPrevious.Enabled = enable;
        }

        private void maskedTextBoxSearch_TextChanged(object sender, EventArgs e)
        {
            // Every change of the text restarts the search on an open document.
            if (currentDocument.IsOpen)
                currentDocument.SearchStart();
        }

        private void maskedTextBoxSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter searches forward and Shift+Enter backward; Handled stops further processing of
            // the key.
            if (e.KeyCode == Keys.Enter)
            {
                if (e.Shift)
                    currentDocument.SearchPrevious();
                else
                    currentDocument.SearchNext();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // Escape closes the bar and clears the hit highlighting, as the cancel button
                // does.
                SearchUIVisible = false;
                SearchShowResults = false;
                e.Handled = true;
            }
        }

        private void buttonSearchNext_Click(object sender, EventArgs e)
        {
            // Same as Enter in the search box; the Previous button matches Shift+Enter.
            currentDocument.SearchNext();
        }

        private void buttonSearchPrevious_Click(object sender, EventArgs e)
        {
            currentDocument.SearchPrevious();
        }

        private void buttonSearchCancel_Click(object sender, EventArgs e)
        {
            // Same as Escape in the search box.
            SearchUIVisible = false;
            SearchShowResults = false;
        }

        private void checkBoxMatchCase_CheckedChanged(object sender, EventArgs e)
        {
            // Restarts only when there is text to search.
            if (currentDocument.IsOpen && SearchText.Length > 0)
                currentDocument.SearchStart();
        }

        private void checkBoxHighlight_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the toggle button in step with the check box, then redraws the highlights.
            toggleButtonHighlightAll.Pressed = checkBoxHighlight.Checked;
            currentDocument.RefreshDisplayPanel();
        }

        private void toggleButtonHighlightAll_Click(object sender, EventArgs e)
        {
            // Writes the check box, whose handler then redraws.
            SearchHighlightAll = toggleButtonHighlightAll.Pressed;
        }

        #endregion

        #region Messages and events

        public DialogResult ShowMessageBox(MessageBoxId id, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Uses the first button as the default.
            return ShowMessageBox(id, text, buttons, icon, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// A handler of OnMessageBoxShow may answer in place of the box; DialogResult.None lets
        /// the box be shown.
        /// </summary>
        public DialogResult ShowMessageBox(MessageBoxId id, string text, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            if (InvokeRequired)
            {
                // Called from another thread, this runs on the UI thread and returns the result
                // unboxed.
                return (DialogResult)Invoke(new ShowMessageBoxDelegate(ShowMessageBox), new object[] { id, text, buttons, icon, defaultButton });
            }
            string caption = Application.ProductName;
            if (OnMessageBoxShow != null)
            {
                // The host may answer in place of the box; when several handlers are attached,
                // only the last handler's result counts.
                DialogResult result = OnMessageBoxShow(this, new MessageBoxShowEventArgs(id, text, caption, buttons, icon, defaultButton));
                if (result != DialogResult.None)
                    return result;
            }
            // Owned by the viewer, so the box is modal to the viewer's window.
            return MessageBox.Show(this, text, caption, buttons, icon, defaultButton);
        }

        public DialogResult ShowMessageBoxError(MessageBoxId id, string text)
        {
            // An OK-only error box that still goes through OnMessageBoxShow.
            return ShowMessageBox(id, text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        internal void SendUIEvent(ViewerEventArgs args)
        {
            // ag holds the OnUIEvent handlers.
            if (ag != null)
                ag(this, args);
        }

        internal void SendOnPageCompleted(Document document, ViewerEventArgs args)
        {
            // Dropped when sent by a Document other than currentDocument.
            if (document == currentDocument && _onPageCompleted != null)
                _onPageCompleted(this, args);
        }

        internal void SendOnFileCompleted(Document document, ViewerEventArgs args)
        {
            if (document == currentDocument && _onFileCompleted != null)
                _onFileCompleted(this, args);
        }

        private void _documentPropertiesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The properties window is marked hidden before the host is told that it closed.
            DocInfoVisible = false;
            if (_onDocumentPropertiesClosed != null)
                _onDocumentPropertiesClosed(this, new ViewerEventArgs(UIEvent.Closed, UIAction.Document));
        }

        #endregion

        #region Display

        /// <summary>
        /// Scroll keys are left to a form field or note editor that is being edited.
        /// </summary>
        internal bool SupressScrollKeys()
        {
            // True while a note editor is open or a form field of the open document has focus.
            return annoEngine.NoteEditor != null || (currentDocument.IsOpen && currentDocument.FormFieldHasFocus());
        }

        /// <summary>
        /// Moves the scroll bars by a small or large step; even ScrollType values are large steps,
        /// and value / 2 gives the direction up, down, left, right.
        /// </summary>
        private void Scroll(ScrollType type)
        {
            if (!currentDocument.IsOpen)
                return;
            // Worked example: a type value of 5 is odd, so a small step; 5 / 2 = 2 selects the
            // horizontal bar and negates the step. A value of 2 gives a large, positive step on
            // the vertical bar.
            bool large = ((int)type % 2) == 0;
            // Values below 4 give value / 2 of 0 or 1 and pick the vertical bar; the rest pick the
            // horizontal bar.
            IndependentScrollBar bar = ((int)type / 2 < 2) ? _independentScrollbarV : _independentScrollbarH;
            int step = large ? bar.LargeChange : bar.SmallChange;
            // Halves 0 and 2 are up and left, so the step is negated.
            if ((int)type / 2 == 0 || (int)type / 2 == 2)
                step = -step;
            // the scroll bar keeps its value within its range
            bar.Value = bar.Value + step;
        }

        /// <summary>
        /// Starts converting the current document and shows the page area.
        /// </summary>
        private void RenderDocument()
        {
            // The page area is shown and the loading cursor set before conversion starts.
            viewerSplitContainer.Show();
            SetLoadingCursor();
            currentDocument.ConvertStart();
        }

        /// <summary>
        /// Opens the current file again after it was changed on disk, into the same document
        /// (its scrolling state belongs to it: ReloadAndRestoreScrollPositions puts it back).
        /// </summary>
        internal void Reload()
        {
            // Cleared before the attempt, so it stays false even if the reopen fails.
            _documentHasBeenChangedOnDisk = false;
            // Short-circuits: if Close or Open returns false, OnNewFile is not raised and nothing
            // is rendered.
            if (currentDocument.IsOpen && currentDocument.Close() && currentDocument.Open(currentDocument.Filename, currentDocument.MimeType, null))
            {
                SendOnNewFile(new ViewerEventArgs(UIEvent.Unknown, currentDocument.Filename, currentDocument.MimeType.ToString()));
                RenderDocument();
            }
        }

        /// <summary>
        /// Fits the rectangle dragged in zoom mode into the view.
        /// </summary>
        private void ZoomToSelection()
        {
            // Cleared first; the stored drag points and pages carry the selection.
            zoomRect = Rectangle.Empty;
            int pageStart = _mouseDownPage, pageEnd = _mouseUpPage;
            Point p1 = _mouseDownPoint, p2 = _mouseUpPoint;
            // Orders the ends top to bottom: a drag from page 3 at Y 400 up to page 2 at Y 100
            // swaps them, so the zoom runs from page 2 to page 3.
            if (pageStart > pageEnd || (pageStart == pageEnd && p1.Y > p2.Y))
            {
                pageStart = _mouseUpPage; pageEnd = _mouseDownPage;
                p1 = _mouseUpPoint; p2 = _mouseDownPoint;
            }
            // X takes the smaller and larger value regardless of the pages, while Y comes from the
            // ordered ends.
            PointF topLeft = new PointF(Math.Min(p1.X, p2.X), p1.Y);
            PointF bottomRight = new PointF(Math.Max(p1.X, p2.X), p2.Y);
            // as a zoom set by hand: fit width or height would put its own zoom back
            PageScaleMode = PageScaleMode.None;
            currentDocument.ScrollingState.ScrollToScaledRect(pageStart, topLeft, pageEnd, bottomRight, 0, true);
        }

        private void UpdateBackgroundColor()
        {
            // Transparent lets the parent's background show through.
            panelTableParent.BackColor = _useFixedBackgroundColor ? _fixedBackgroundColor : Color.Transparent;
            panelTableParent.Invalidate(true);
        }

        private void m_ViewerSplitContainer_Panel1_SizeChanged(object sender, EventArgs e)
        {
            // The null check covers size changes raised while InitializeComponent runs, before the
            // constructor creates currentDocument.
            if (currentDocument != null && currentDocument.IsOpen)
                outlookNavBar.SetThumbnailScale(_thumbnailScale);
        }

        private void viewerSplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Saved only while Panel1 is shown, so collapsing it keeps the last stored distance.
            if (!viewerSplitContainer.Panel1Collapsed)
                Alvavex.EvteVia.Properties.Settings.Default.SplitterDistance = viewerSplitContainer.SplitterDistance;
        }

        #endregion

        /// <summary>
        /// Small borderless window showing the page number while pages are not scrolled.
        /// </summary>
        private class PageInfoForm : Form
        {
            private System.Windows.Forms.Label _label = new System.Windows.Forms.Label();

            internal PageInfoForm()
            {
                // No border or taskbar entry; the label fills the 80 by 24 window, with its text
                // centered.
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                Size = new Size(80, 24);
                _label.Dock = DockStyle.Fill;
                _label.TextAlign = ContentAlignment.MiddleCenter;
                Controls.Add(_label);
            }

            internal void SetPageInfoText(string page, string count)
            {
                // For example, page 3 of 12 shows "3 / 12".
                _label.Text = page + " / " + count;
            }
        }
    }
}
