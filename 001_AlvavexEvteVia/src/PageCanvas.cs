/*
 * Shows one page of a loaded document as a WinForms control and handles the work done on it:
 * painting, thumbnails, text search, text selection, annotations, form fields, redaction and
 * clipboard exchange. A page is drawn either from a metafile played through ViewMetafile or from a
 * raster image read from the first entry of the page's file list, with an optional stationery page
 * underneath. Selected text, annotations, search highlights and form fields are then drawn over
 * it. Page geometry comes from one matrix, CalcPageRotation: the paint handler applies it, and the
 * mouse handlers invert it and divide by the zoom to turn surface pixels into page units. Per-page
 * state lives in a PageCanvasData object, while layers, selections, the form, the font cache and
 * the current search hit belong to the Document and Viewer passed in. A canvas built unconverted
 * becomes usable only once Converted is set to true, which runs Init; until then painting, search
 * and thumbnails return early.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using log4net;
using Alvavex.EvteVia.Globals_and_Helpers;
using Alvavex.EvteVia.Archive;
using Alvavex.EvteVia.Geometry;
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Converter;
using Alvavex.EvteVia.AlvavexMetafile;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Summary description for PageCanvas.
	/// </summary>	
	public class PageCanvas: UserControl
	{
        /// <summary>
        /// Private window message id. Paste sends it to the window handle that Cut stored with the
        /// clipboard data, and WndProc on the cutting canvas then removes the cut annotation, so a
        /// cut element disappears only once it has been pasted.
        /// </summary>
        internal const int CI_CUT_MESSAGE = 41251;

		/// <summary>
		/// Own copy of the page state. The first constructor copies fields into it one by one
		/// instead of keeping the caller's object, and most properties below read and write it.
		/// </summary>
		private PageCanvasData _data = new PageCanvasData();

		/// <summary>
		/// Set by DrawSelectedText on each paint to whether any text run drew a selection; the
		/// context menu uses it to enable Copy when no annotation was clicked.
		/// </summary>
		internal bool HasSelections = false;
		private int _locationY;
        

        /// <summary>
        /// All four mouse events pass the raw surface coordinates e.X and e.Y, not the unrotated,
        /// unscaled page point the canvas itself works with.
        /// </summary>
        public event PageCanvasEventHandler OnPageCanvasMouseDoubleClick;
        public event PageCanvasEventHandler OnPageCanvasMouseDown;
        public event PageCanvasEventHandler OnPageCanvasMouseMove;
        public event PageCanvasEventHandler OnPageCanvasMouseUp;

		private Viewer             m_Viewer;
		private Document           _document;
		/// <summary>
		/// Raw bytes of the source document when it was loaded from memory; BlackeningApply hands
		/// them to the converter in place of a file name.
		/// </summary>
		private byte[]             _documentData;

		/// <summary>
		/// Tooltip for hyperlink annotations, created on the first hover in surface_MouseMove and
		/// released in ClearRessource.
		/// </summary>
		private ToolTip            _tp = null;

		/// <summary>
		/// Annotation under the pointer at mouse down; mouse move drags it and mouse up applies the
		/// move and clears it again.
		/// </summary>
		Alvavex.EvteVia.Annotation.AnnotationElement  clickedElement = null;
		/// <summary>
		/// Last annotation the pointer was over, kept so MouseEnter and MouseLeave events are sent
		/// once per crossing rather than on every move.
		/// </summary>
		Alvavex.EvteVia.Annotation.AnnotationElement  m_MouseAnnotationElement = null;
		
		/// <summary>
		/// Annotation taken by Cut. It stays on the page until a paste sends CI_CUT_MESSAGE back;
		/// Copy or a failed Cut forget it.
		/// </summary>
		Alvavex.EvteVia.Annotation.AnnotationElement  _cutElement    = null;

        /// <summary>
        /// Form field the cursor was last set for, so ChangeCursor(IFormField) only touches the
        /// viewer cursor when the field under the pointer changes.
        /// </summary>
        private IFormField	m_CursorField = null;

        /// <summary>
        /// False until the page's source has been converted. While it is false, paint draws white,
        /// Search reports success without searching and thumbnails are deferred.
        /// </summary>
        private bool _converted;

		// A System.Windows.Documents.DocumentPage; typed object so the class also loads where WPF is missing (Mono).
		private object _docPageXps;

        /// <summary>
        /// Cache of scaled page images matched by destination rectangle, guarded by lock(this) in
        /// the methods that read or change it.
        /// </summary>
        List<BufferedElement> _bufferedElementList = new List<BufferedElement>();

        List<TextView> textViewList = new List<TextView>();
        /// <summary>
        /// Text runs of the page. Search, text hit testing, selection painting and text extraction
        /// all walk this list, and when it is empty, paint queues a raster page for OCR.
        /// </summary>
        List<TextViewBase> textViewBaseList = new List<TextViewBase>();

        /// <summary>
        /// Whether the page number label is shown; InfoHeight adds the label's height to the
        /// control size only while this is set.
        /// </summary>
        private bool m_ShowInfoPanel;

        private bool _ocrStarted = false;

		// Search parameters
		private List<SearchPosition> m_SearchPositions = new List<SearchPosition>();

		/// <summary>
		/// Polling timer used while the page is not converted yet. StartThumbGeneration creates it
		/// and disposes it once a thumbnail can be made, and Dispose stops it too.
		/// </summary>
		private System.Threading.Timer _timer = null;

		/// <summary>
		/// Serialises drawing from the raster image between the paint handler and thumbnail
		/// creation.
		/// </summary>
		private Mutex m_Mutex = new Mutex();
		/// <summary>
		/// Times the last thumbnail, read through ThumbnailCreationTime; m_StopWatch2 times each
		/// paint for the viewer's statistics.
		/// </summary>
		private Stopwatch m_StopWatch = new Stopwatch();
		private Stopwatch m_StopWatch2 = new Stopwatch();

		// The metafile
		private Bitmap              m_Image = null;
		/// <summary>
		/// Page metafile. It is null for raster pages and for WebView pages, which is what
		/// IsMetaFile tests.
		/// </summary>
		private ViewMetafile        m_ViewMetaFile = null;
		/// <summary>
		/// Stationery page drawn under the page content, and the comments-only stationery metafile
		/// that CreateStationeryMetafile builds with it.
		/// </summary>
		private ViewMetafile        m_StationeryMetafile = null;
		private ViewMetafile        m_StationeryMetafileBasic = null;
        /// <summary>
        /// Pixel size of the source image or metafile; 0 means not known yet, and ImageWidth and
        /// ImageHeight then read it lazily.
        /// </summary>
        private int                 m_ImageHeight = 0;
        private int                 m_ImageWidth = 0;

		// Data for managed buffer
		private bool                m_BitmapMode = false;
		/// <summary>
		/// Bitmap the back-buffer path tests to decide whether to rebuild; set from outside through
		/// EmfImage and released by FreeMemory and ClearRessource.
		/// </summary>
		private Bitmap				m_Bitmap = null;
		/// <summary>
		/// Zoom the back buffer was built for; CreateManagedBackBuffer rebuilds when the viewer
		/// zoom differs from it.
		/// </summary>
		private float               m_BufferScale = 0;

		// Objects required to create a managed buffer
		private BufferedGraphicsContext m_GraphicManager; 
		/// <summary>
		/// Buffered copy of the rendered page, used only in bitmap mode.
		/// </summary>
		private BufferedGraphics        m_ManagedBackBuffer = null;


		/// <summary>
		/// Brushes for the current search hit and for the other hits, built in Init from the
		/// viewer's colours and disposed in ClearRessource.
		/// </summary>
		private Brush _searchHitBackgroundColorBrush = null;
		private Brush _searchHitFontColorBrush = null;
		private Brush _searchHitAllBackgroundColorBrush = null;
		private Brush _searchHitAllFontColorBrush = null;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label labelText;
		private PageSurfaceControl surface;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripAnno;
		private System.Windows.Forms.ToolStripMenuItem menuDelete;
		private System.Windows.Forms.ToolStripMenuItem menuCopy;
		private System.Windows.Forms.ToolStripMenuItem menuCut;
		private System.Windows.Forms.ToolStripMenuItem menuPaste;
		private System.Windows.Forms.ToolStripMenuItem menuComplete;
		
		/// <summary>
		/// Builds a canvas from saved page state. The listed fields are copied into a fresh
		/// PageCanvasData, Selected, Hidden and Flags keep their defaults, and Identifier is taken
		/// anew from the document. The canvas counts as converted at once but Init is not run, so
		/// the caller has to call Init before the page can paint from its files.
		/// </summary>
		internal PageCanvas(Viewer viewer, Document document, PageCanvasData data)
		{
			InitializeComponent();
			
			// UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer lets the control paint
			// itself through a buffer without a separate background erase.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			this._data.MimeType = data.MimeType;
			this._data.Filename = data.Filename;
			this._data.PageNr = data.PageNr;
			this._data.OriginPageNr = data.OriginPageNr;
			this._data.NonScaledPageHeight = data.NonScaledPageHeight;
			this._data.NonScaledPageWidth = data.NonScaledPageWidth;
			this._data.FlipX = data.FlipX;
			this._data.FlipY = data.FlipY;
			this._data.DocumentFileName = data.DocumentFileName;
			this._data.OriginPageNr = data.OriginPageNr;
			this._data.Rotation = data.Rotation;
			this._data.RotationOffset = data.RotationOffset;
			this._data.StationeryPaperFilename = data.StationeryPaperFilename;
			this._data.StationeryMetafileString = data.StationeryMetafileString;
			this._data.StationeryPaperPage= data.StationeryPaperPage;

			// private copy
			m_Viewer   = viewer;
			// Page margins come from the viewer; the WithMargins size helpers add them to the
			// scaled page.
			this.Margin = viewer.PageMargins;

			_document = document;
			_converted = true;

			_data.Identifier = _document.GetPageIdentifier();
		}

		/// <summary>
		/// Builds a canvas for a page of a document being loaded or converted. Setting Converted at
		/// the end runs Init when converted is true; when it is false the page waits, and Init runs
		/// later once Converted is set to true.
		/// </summary>
		internal PageCanvas(Viewer viewer, Document document, bool converted, string[] p_FileName, byte[]	documentData, MimeType p_Mime, int p_PageNr, int originPageNr, int p_Width, int p_Height)
		{
			InitializeComponent();

			// m_ShowInfoPanel is still false here, so the page label starts hidden.
			labelText.Visible = m_ShowInfoPanel;
			this._data.MimeType = p_Mime;
			this._data.Filename = p_FileName;
			this._data.PageNr = p_PageNr;
			this._data.OriginPageNr = originPageNr;
			this._data.NonScaledPageHeight = p_Height;
			this._data.NonScaledPageWidth = p_Width;

			// private copy
			m_Viewer   = viewer;
			this.Margin = viewer.PageMargins;

			_document = document;
			_documentData = documentData;
			Converted = converted;

			_data.Identifier = _document.GetPageIdentifier();
		}
		~PageCanvas()
		{
		}

		/// <summary>
		/// The thumbnail polling timer is disposed before the components so that no new
		/// timer_Elapsed callback starts. A callback that gets through after disposal stops at the
		/// IsDisposed check in StartThumbGeneration.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (_timer != null )
			{
				_timer.Dispose();
				_timer = null;
			}

			if (disposing && (components != null))
			{				
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Designer-built layout: the surface child does the painting and receives the mouse, the
		/// label shows the page number, and the context menu's five items route to the Popup_
		/// handlers. MouseEnter on both the canvas and the surface gives the canvas focus, so its
		/// KeyDown handler receives keys.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageCanvas));
			this.labelText = new System.Windows.Forms.Label();
			this.contextMenuStripAnno = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuCut = new System.Windows.Forms.ToolStripMenuItem();
			this.menuCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.menuPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuComplete = new System.Windows.Forms.ToolStripMenuItem();
			this.surface = new PageSurfaceControl();
			this.contextMenuStripAnno.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelText
			// 
			resources.ApplyResources(this.labelText, "labelText");
			this.labelText.Name = "labelText";
			// 
			// contextMenuStripAnno
			// 
			this.contextMenuStripAnno.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuCut,
			this.menuCopy,
			this.menuPaste,
			this.menuDelete,
			this.menuComplete});
			this.contextMenuStripAnno.Name = "contextMenuStripAnno";
			resources.ApplyResources(this.contextMenuStripAnno, "contextMenuStripAnno");
			// 
			// menuCut
			// 
			this.menuCut.Name = "menuCut";
			resources.ApplyResources(this.menuCut, "menuCut");
			this.menuCut.Click += new System.EventHandler(this.Popup_Cut);
			// 
			// menuCopy
			// 
			this.menuCopy.Name = "menuCopy";
			resources.ApplyResources(this.menuCopy, "menuCopy");
			this.menuCopy.Click += new System.EventHandler(this.Popup_Copy);
			// 
			// menuPaste
			// 
			this.menuPaste.Name = "menuPaste";
			resources.ApplyResources(this.menuPaste, "menuPaste");
			this.menuPaste.Click += new System.EventHandler(this.Popup_Paste);
			// 
			// menuDelete
			// 
			this.menuDelete.Name = "menuDelete";
			resources.ApplyResources(this.menuDelete, "menuDelete");
			this.menuDelete.Click += new System.EventHandler(this.Popup_Delete);
			// 
			// menuComplete
			// 
			this.menuComplete.Name = "menuComplete";
			resources.ApplyResources(this.menuComplete, "menuComplete");
			this.menuComplete.Click += new System.EventHandler(this.Popup_FreehandComplete);
			// 
			// surface
			// 
			this.surface.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.surface, "surface");
			this.surface.ForeColor = System.Drawing.Color.White;
			this.surface.Name = "surface";
			this.surface.Paint += new System.Windows.Forms.PaintEventHandler(this.surface_Paint);
			this.surface.MouseMove += new System.Windows.Forms.MouseEventHandler(this.surface_MouseMove);
			this.surface.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.surface_MouseDoubleClick);
			this.surface.MouseDown += new System.Windows.Forms.MouseEventHandler(this.surface_MouseDown);
			this.surface.MouseUp += new System.Windows.Forms.MouseEventHandler(this.surface_MouseUp);
			// 
			// PageCanvas
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.surface);
			this.Controls.Add(this.labelText);
			this.DoubleBuffered = true;
			resources.ApplyResources(this, "$this");
			this.Name = "PageCanvas";
			this.MouseEnter += new System.EventHandler(this.PageCanvas_MouseEnter);
			this.surface.MouseEnter += new System.EventHandler(this.PageCanvas_MouseEnter);
			this.contextMenuStripAnno.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
		/// <summary>
		/// Loads what the page needs to paint; it runs once the source is converted. In GDI mode a
		/// metafile page builds a ViewMetafile. In WebView mode it reads the second file's meta
		/// objects straight into the document instead. A raster page loads its image when its size
		/// is unknown. A comments-only metafile (origin page 0) hides the canvas and is played once
		/// through HandlePage0 instead of being sized. Exceptions in the metafile branch are
		/// logged, not rethrown.
		/// </summary>
		internal void Init()
		{
			// Sets the temp file list from the page files; the setter also decides whether they
			// are to be deleted.
			ConversionTmpFileString = _data.Filename;
            m_ImageHeight = _data.NonScaledPageHeight;
            m_ImageWidth = _data.NonScaledPageWidth;
			TabStop = false;
			labelText.Visible = m_ShowInfoPanel;
            // Keys reach this handler when the canvas has focus, which PageCanvas_MouseEnter gives
            // it.
            this.KeyDown += new KeyEventHandler(PageCanvas_OnKeyDown);
            
            if (Global.IsEMFConverted(_data.MimeType))
    		{
                try
                {
                    // Bitmap mode needs the shared BufferedGraphicsManager context that
                    // CreateManagedBackBuffer allocates from.
                    if (m_BitmapMode)
                    {
                        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                        m_GraphicManager = BufferedGraphicsManager.Current;
                    }

                    if (_document.RenderMode == RenderMode.GDI)
                    {
                        m_ViewMetaFile = new ViewMetafile(_data.Filename[0], _data.PageNr, m_Viewer, _document.RenderMode);
                        // Origin page 0 makes the metafile comments-only; such a canvas is hidden
                        // below and never sized.
                        m_ViewMetaFile.CommentsOnly = (_data.OriginPageNr == 0);
                        // Each record the metafile hands back goes to ViewMetafile_OnHandleRecord,
                        // which passes its meta object on to the document.
                        m_ViewMetaFile.handleRecordDelegate += new ViewMetafileRecordEventHandler(ViewMetafile_OnHandleRecord);
                    }
                    else if (_document.RenderMode == RenderMode.WebView)
                    {
                        // WebView pages have no ViewMetafile: the whole second file is read into
                        // memory and parsed. Each meta object is then handed to the document with
                        // the same call the GDI record handler uses.
                        var parser = new AlvavexMetafile.Io.MetaFileParser();
                        var fName = new FileInfo(_data.Filename[1]);
                        FileStream fsm = new FileStream(_data.Filename[1], FileMode.Open, FileAccess.Read, FileShare.Read);
                        byte[] ba1 = new byte[fName.Length];
                        fsm.Read(ba1, 0, (int)fName.Length);
                        fsm.Dispose();
                        var list1 = parser.GetNewMetaObjects(ref ba1, 0);
                        for (var i = 0; i < list1.Count; i++)
                        {
                            _document.HandleMetaObjectFromCommentRecord(list1[i], this);
                        }
                    }
                    // Only the GDI branch can produce a comments-only page; WebView leaves
                    // m_ViewMetaFile null and goes on to ResizeCanvas.
                    if (m_ViewMetaFile != null && m_ViewMetaFile.CommentsOnly)
                    {
                        this.Hide();
                        HandlePage0();
                    }
                    else
                    {
                        ResizeCanvas(m_Viewer.ZoomFactor);
                    }
                }
                catch (Exception exp)
                {
                    Logger.GetGUILogger().Error("PageCanvas: Constructor throws exception. ", exp);
                }
    		}
			else if (Global.IsSupportedImage(_data.MimeType))
			{
                // The image is read when either stored dimension is 0 or nothing is loaded yet;
                // its pixel size then replaces the size copied from the data.
                if ((_data.NonScaledPageWidth == 0 ) || (_data.NonScaledPageHeight == 0) || (m_Image == null))
                {
                    m_Image = CreateImage();
                    m_ImageWidth = m_Image.Width;
                    m_ImageHeight = m_Image.Height;
                }
				ResizeCanvas(m_Viewer.ZoomFactor);
			}

            // Brushes are rebuilt on every Init from the viewer's current colours.
            _searchHitBackgroundColorBrush = new SolidBrush(m_Viewer.SearchHitBackgroundColor);
            _searchHitFontColorBrush = new SolidBrush(m_Viewer.SearchHitFontColor);

            _searchHitAllBackgroundColorBrush = new SolidBrush(m_Viewer.SearchHitAllBackgroundColor);
			_searchHitAllFontColorBrush = new SolidBrush(m_Viewer.SearchHitAllFontColor);
		}
		
		#region Public Methods
        /// <summary>
        /// Builds a canvas on the same files, bytes and origin page under a new page number, then
        /// carries over rotation, document file name and flips. Init runs either way: through the
        /// Converted setter when this page is converted, otherwise explicitly. Rotation is copied
        /// after Init, so any sizing done there used the default rotation.
        /// </summary>
        internal PageCanvas Copy(int newPageNr)
        {
            PageCanvas page = new PageCanvas(this.m_Viewer, this._document,
                                   _converted, _data.Filename, this._documentData, this._data.MimeType,
                                   newPageNr, _data.OriginPageNr, _data.NonScaledPageWidth, _data.NonScaledPageHeight);

            if (!page.Converted)
                page.Init();
            page.Rotation = this._data.Rotation;
            page.DocumentFilename = this._data.DocumentFileName;
            page.Data.FlipX = _data.FlipX;
            page.Data.FlipY = _data.FlipY;
            return page;
        }

		internal bool Selected
		{
			get { return _data.Selected; }
			set { _data.Selected = value; }
		}

        /// <summary>
        /// Flags bit 0 marks a page with text and bit 1 a page with an image; Flags 3 answers true
        /// to both.
        /// </summary>
        internal bool HasText()
        {
            return ((Data.Flags & 1) > 0);
        }

        internal bool HasImage()
        {
            return ((Data.Flags & 2) > 0);
        }

        /// <summary>
        /// Plays a comments-only metafile once into a throwaway 100×100 bitmap. The bitmap is only
        /// a target for the playback and is disposed unused.
        /// </summary>
        private void HandlePage0()
        {
            var bitmap = new Bitmap(100, 100, PixelFormat.Format24bppRgb);

            using (var g = Graphics.FromImage(bitmap))
            {
                if (IsMetaFile())
                {
                    m_ViewMetaFile.DrawImage(
                        g,
                        new Rectangle(0, 0, 100, 100),
                        null,
                        false,
                        _document.FontCache,
                        this,
                        false);
                }
            }
            bitmap.Dispose();
        }
		#endregion

		#region Internal Properties
        internal List<TextView> TextViewList
        {
            get { return textViewList; }
        }

        internal List<TextViewBase> TextViewBaseList
        {
            get { return textViewBaseList; }
        }

		/// <summary>
		/// Builds a key from document file, page, rotation, flips and mime type joined by '?'. For
		/// example, file a.pdf, page 3, rotation 90, FlipX false and FlipY true give
		/// a.pdf?3?90?False?True? followed by the mime type's integer value. A change to any of
		/// these fields gives a different key.
		/// </summary>
		internal static string GetIdString(PageCanvasData data)
		{
			return data.DocumentFileName + "?" + data.PageNr + "?" + data.Rotation + "?" + data.FlipX + "?" + data.FlipY + "?" + ((int)data.MimeType);
		}
		internal byte[] DocumentData
		{
			get { return _documentData; }
		}
        internal int Rotation
        {
            get { return _data.Rotation;   }
            set { _data.Rotation = value;   }
        }
        /// <summary>
        /// The offset is normalized on write; RotationWithOffset normalizes the sum again, since
        /// Rotation itself is stored as given.
        /// </summary>
        internal int RotationOffset
        {
            get { return _data.RotationOffset;   }
            set { _data.RotationOffset = Global.NormalizeRotation(value);   }
        }
        internal int RotationWithOffset
        {
            get { return Global.NormalizeRotation(_data.Rotation + _data.RotationOffset);   }
        }
        /// <summary>
        /// Landscape means the total of page rotation, rotation offset and document base rotation
        /// is a quarter turn; for example, 90 + 0 + 180 = 270. NonScaledPageWidth and
        /// NonScaledPageHeight swap on it, so every size helper follows the turned page. A canvas
        /// without a document counts base rotation as 0.
        /// </summary>
        private bool IsLandscape()
        {
            int baserot = 0;
            if(_document != null)
                baserot = _document.BaseRotation;
            int angle = Global.NormalizeRotation(_data.Rotation + _data.RotationOffset + baserot);
            return ((angle == 90) || (angle == 270));
        }
		#endregion

		/// <summary>
		/// Steps the rotation by a quarter turn and wraps 270 + 90 back to 0 by hand instead of
		/// through NormalizeRotation.
		/// </summary>
		internal void Rotate90()
		{
			_data.Rotation += 90;
			if (_data.Rotation > 270)
			{
				_data.Rotation = 0;
			}
		}

		/// <summary>
		/// Flip flags are stored in unrotated page terms. On a quarter-turned page the screen's
		/// horizontal axis is the page's vertical one, so a horizontal mirror toggles FlipY
		/// instead.
		/// </summary>
		internal void FlipX()
		{
			if(IsLandscape())
                _data.FlipY = !_data.FlipY;
            else
                _data.FlipX = !_data.FlipX;
		}
		/// <summary>
		/// Counterpart of FlipX: on a landscape page a vertical mirror toggles FlipX.
		/// </summary>
		internal void FlipY()
		{
            if (IsLandscape())
                _data.FlipX = !_data.FlipX;
            else
                _data.FlipY = !_data.FlipY;
		}

		internal void Rotate180()
		{
			_data.Rotation = Global.NormalizeRotation(_data.Rotation + 180);

		}

		/// <summary>
		/// A turn back by 90 degrees; NormalizeRotation has to map a sum like 0 - 90 back onto one
		/// of the angles the rotation switches test.
		/// </summary>
		internal void Rotate270()
		{
            _data.Rotation = Global.NormalizeRotation(_data.Rotation - 90);
		}

		private bool IsMetaFile()
		{
			return (m_ViewMetaFile != null);
		}

        /// <summary>
        /// Marshals to the UI thread first. For a metafile page still waiting for its first paint,
        /// it then plays the page once at thumbnail scale into a 1×1 bitmap with fast, low-quality
        /// settings, before Search reads the page's text runs. ZoomFactor is set back to 0
        /// afterwards, as the paint handler does.
        /// </summary>
        private void LoadTextinformationForPage()
        {
            if (this.InvokeRequired)
            {
                // We are from another thread, have to call it via this.Invoke
                NoParamDelegate myDelegate = new NoParamDelegate(LoadTextinformationForPage);
                this.Invoke(myDelegate, null);
                return;
            }
            if (IsMetaFile() && (m_ViewMetaFile != null) && (m_ViewMetaFile.FirstPaint == true))
            {
                Bitmap bitmapTemp = new Bitmap(1, 1);
                using (Graphics graphicsTemp = Graphics.FromImage(bitmapTemp))
                {
                    graphicsTemp.InterpolationMode = InterpolationMode.Low;
                    graphicsTemp.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
                    graphicsTemp.SmoothingMode = SmoothingMode.HighSpeed;
                    graphicsTemp.TextContrast = 0;

                    m_ViewMetaFile.ZoomFactor = m_Viewer.ThumbnailScale;
					m_ViewMetaFile.DrawImage(graphicsTemp, new Rectangle(0, 0, NonScaledPageWidth, NonScaledPageHeight), m_Viewer.GetGraphics(), false, _document.FontCache, this, true);
                    m_ViewMetaFile.ZoomFactor = 0.0f;
                }
                bitmapTemp.Dispose();
            }

        }

		

		/// <summary>
		/// Finds every occurrence of search in the page's text runs, adds a SearchPosition for each
		/// hit and reports it to the document. It returns false only when SendSearchHit asks to
		/// stop. A match may span runs: each run's own Search advances localIndex (pattern
		/// characters matched so far), globalIndex and minus by ref. With isStartPoint the search
		/// starts at startEndPoint; otherwise it stops before the runs at or below that point.
		/// </summary>
		internal bool Search(string search, bool matchCase, int pagesSearched, ref int hits, PointF startEndPoint, bool isStartPoint)
		{
			// An unconverted page has nothing to search yet; true lets the caller go on to the
			// next page.
			if (!_converted) return true;

            LoadTextinformationForPage();

			// WebView pages have no metafile; their runs come from the page's TextRect record.
			if (m_ViewMetaFile != null || textViewBaseList.Count > 0)
			{
				// Earlier hits are dropped when searching from a start point or without one (Y of
				// 0); a search up to an end point adds to the list.
				if (isStartPoint || startEndPoint.Y == 0)
				{
					m_SearchPositions.Clear();
				}

				if (!string.IsNullOrEmpty(search))
				{
					List<RectangleF> rects = new List<RectangleF>();
					// Without matchCase the pattern is upper-cased here; the runs also receive
					// matchCase for their side of the comparison.
					if (!matchCase) search = search.ToUpper();

                    // globalIndex carries over between start runs; it is reset to 0 whenever a
                    // match attempt fails or completes across runs.
                    int globalIndex = 0;
                    for (int c = 0 ; c < textViewBaseList.Count ; c++)
                    {
                        if (isStartPoint)
                        {
                            // With a start point, runs above it, or on the same line ending left of
                            // it, are skipped; the run holding it is searched.
                            if (startEndPoint.Y > textViewBaseList[c].Pos.Y) continue;
                            // On the start point's line, a run ending at or left of it is skipped.
                            // For example, a start at X 120 skips a run from 40 to 120 but
                            // searches one from 100 to 180.
                            if (startEndPoint.Y == textViewBaseList[c].Pos.Y && startEndPoint.X >= textViewBaseList[c].Pos.Right)
                                continue;
                        }
                        else
                        {
                            // Searching up to an end point, the first run at or below its Y ends
                            // the scan, so only runs above it are searched.
                            if (startEndPoint.Y <= textViewBaseList[c].Pos.Y) break;
                            if (startEndPoint.Y == textViewBaseList[c].Pos.Y && startEndPoint.X >= textViewBaseList[c].Pos.X) break;
                        }

                        // Per start run: localIndex counts matched pattern characters, textOffset
                        // is where the hit starts inside run c, and minus counts pattern spaces
                        // that no run text supplied.
                        int localIndex = 0;
                        int textOffset = 0;
                        int minus = 0;

                        // Extends the attempt run by run from c until the pattern is complete or a
                        // run breaks it.
                        for (int n = c ; n < textViewBaseList.Count ; n++)
                        {
                            RectangleF rect = textViewBaseList[n].Search(search, ref localIndex, ref globalIndex, matchCase, ref minus);

                            // A localIndex of 0 after the call means the run did not continue the
                            // match; the partial rectangles are dropped and the next start run is
                            // tried.
                            if (localIndex == 0)
                            {
                                globalIndex = 0;
                                minus = 0;
                                rects.Clear();
                                break;
                            }

                            // Runs split at spaces may not hold the space itself. While the
                            // pattern wants a space and the next run does not begin with one, the
                            // space counts as matched and is recorded in minus. For example,
                            // pattern "foo bar" over runs "foo" and "bar": after "foo", localIndex
                            // 3 points at the space, which is stepped to 4 with minus 1.
                            while (n < textViewBaseList.Count - 1 &&
                                localIndex != search.Length &&
                                !textViewBaseList[n + 1].StartsWithSpace() &&
                                search[localIndex] == ' ')
                            {
                                localIndex += 1;
                                minus += 1;
                            }

                            // Only the first run fixes textOffset: globalIndex less the matched
                            // characters, plus the skipped spaces, gives the hit's start inside
                            // run c.
                            if (c == n) textOffset = globalIndex - localIndex + minus;

                            if (localIndex == search.Length)
                            {
                                // The new rectangle is merged with the last one kept when that
                                // one's right edge plus the previous run's font size reaches the
                                // new run's X and its bottom lies below the new run's top. Both
                                // are then on one line, so a hit split over runs is highlighted as
                                // one block.
                                if (rects.Count > 0 && ((rects[rects.Count - 1].Right + textViewBaseList[n - 1].FontSize) > textViewBaseList[n].Pos.X) && (rects[rects.Count - 1].Bottom > textViewBaseList[n].Pos.Y))
                                {
                                    RectangleF rect2 = rects[rects.Count - 1];
                                    rects.RemoveAt(rects.Count - 1);
                                    rect = new RectangleF(rect2.X, Math.Min(rect2.Y, rect.Y), Math.Max(rect.Right, rect2.Right) - rect2.Left, Math.Max(rect.Bottom, rect2.Bottom) - Math.Min(rect2.Y, rect.Y));
                                }

                                rects.Add(rect);

                                // The hit records every run from c to n and the text offset, which
                                // the paint handler uses to recolour the hit's characters.
                                SearchPosition searchPos = new SearchPosition();
                                for (int i = c ; i <= n ; i++)
                                {
                                    searchPos.Texts.Add(textViewBaseList[i]);
                                }
                                searchPos.Rects = rects;
                                searchPos.TextOffset = textOffset;

                                m_SearchPositions.Add(searchPos);
                                hits += 1;

                                // A false answer from the document stops the whole search at once;
                                // the hit is already counted in hits and stored.
                                if (!_document.SendSearchHit(pagesSearched, rects, PageNr))
                                    return false;

                                // A new list is needed per hit, because the stored SearchPosition
                                // keeps a reference to the old one.
                                rects = new List<RectangleF>();

                                // A hit spanning runs ends the work on start run c. A hit inside
                                // one run retries the same run with n-- and globalIndex one
                                // further, so several hits in one run are all found.
                                if (n != c)
                                {
                                    globalIndex = 0;
                                    localIndex = 0;
                                    minus = 0;
                                    break;
                                }
                                else
                                {
                                    n--;
                                    globalIndex += 1;
                                    localIndex = 0;
                                }
                            }
                            else
                            {
                                // Partial match reaching the end of run n: its rectangle is kept,
                                // merged with the previous one when on the same line, and
                                // globalIndex is reset so the next run is searched from its start.
                                if (rects.Count > 0)
                                {
                                    if (((rects[rects.Count - 1].Right + textViewBaseList[n - 1].FontSize) > textViewBaseList[n].Pos.X))
                                    {
                                        if (rects[rects.Count - 1].Bottom > textViewBaseList[n].Pos.Y)
                                        {
                                            RectangleF rect2 = rects[rects.Count - 1];
                                            rects.RemoveAt(rects.Count - 1);
                                            rect = new RectangleF(rect2.X, Math.Min(rect2.Y, rect.Y), Math.Max(rect.Right, rect2.Right) - rect2.Left, Math.Max(rect.Bottom, rect2.Bottom) - Math.Min(rect2.Y, rect.Y));
                                        }
                                    }
                                }
                                                                    
                                rects.Add(rect);
                                globalIndex = 0;
                            }
                        }
                    }
				}
			}
			return true;
		}

		/// <summary>
		/// Finds the hit after oldHit in m_SearchPositions, in stored order; hits are identified by
		/// their first rectangle. From another page, the first hit here is returned. On this page
		/// with after set, the hit following oldHit is returned, or null when oldHit is the last or
		/// not found. Without after, the first hit is returned unless it is oldHit itself.
		/// </summary>
		internal SearchHit SearchNext(SearchHit oldHit, bool after, string searchText)
		{
			if (oldHit.Page != PageNr)
			{
				if (m_SearchPositions.Count > 0)
				{
					return new SearchHit(m_SearchPositions[0].Rects, PageNr, searchText);
				}
			}
			else
			{
				if (after)
				{
					// The loop ends one short of the count so that i + 1 is always valid; the last
					// hit has no successor here.
					for (int i = 0; i < m_SearchPositions.Count - 1; i++)
					{
						if (m_SearchPositions[i].Rects[0] == oldHit.List[0])
						{
							return new SearchHit(m_SearchPositions[i + 1].Rects, PageNr, searchText);
						}
					}
				}
				else
				{
					if (m_SearchPositions.Count > 0 && m_SearchPositions[0].Rects[0] != oldHit.List[0])
					{
						return new SearchHit(m_SearchPositions[0].Rects, PageNr, searchText);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Mirror of SearchNext. From another page it returns the last hit, on this page the hit
		/// before oldHit, and without after the last hit unless that is oldHit.
		/// </summary>
		internal SearchHit SearchPrevious(SearchHit oldHit, bool after, string searchText)
		{
			if (oldHit.Page != PageNr)
			{
				if (m_SearchPositions.Count > 0)
				{
					return new SearchHit(m_SearchPositions[m_SearchPositions.Count - 1].Rects, PageNr, searchText);
				}
			}
			else
			{
				if (after)
				{
					for (int i = 1; i < m_SearchPositions.Count; i++)
					{
						if (m_SearchPositions[i].Rects[0] == oldHit.List[0])
						{
							return new SearchHit(m_SearchPositions[i - 1].Rects, PageNr, searchText);
						}
					}
				}
				else
				{
					if (m_SearchPositions.Count > 0 && m_SearchPositions[m_SearchPositions.Count - 1].Rects[0] != oldHit.List[0])
					{
						return new SearchHit(m_SearchPositions[m_SearchPositions.Count - 1].Rects, PageNr, searchText);
					}
				}
			}
			return null;
		}

		internal long ThumbnailCreationTime
		{
			get { return m_StopWatch.ElapsedMilliseconds; }
		}

		#region private properties (TMP files)
        /// <summary>
        /// Temp files the page is drawn from, each flagged whether it is to be deleted.
        /// </summary>
        private List<ConversionTmpFile> _conversionTmpFileList = new List<ConversionTmpFile>();

        /// <summary>
        /// Replaces the whole list with one entry per path; null clears it. Files of
        /// metafile-converted pages and TIFs are marked for deletion; any other mime type keeps
        /// them.
        /// </summary>
        internal string[] ConversionTmpFileString
        {
            set
            {
                _conversionTmpFileList.RemoveRange(0, _conversionTmpFileList.Count);
                if (value != null)
                    for (int i = 0; i < value.GetLength(0); i++)
                        _conversionTmpFileList.Add(new ConversionTmpFile(value[i]));

                if (Global.IsEMFConverted(_data.MimeType) || (_data.MimeType == MimeType.TIF))
                {
                    for (int i = 0; i < _conversionTmpFileList.Count; i++)
                        _conversionTmpFileList[i].HaveToDelete = true;
                }
                else
                {
                    for (int i = 0; i < _conversionTmpFileList.Count; i++)
                        _conversionTmpFileList[i].HaveToDelete = false;
                }
            }
        }

        internal List<ConversionTmpFile> ConversionTmpFileList
        {
            get { return _conversionTmpFileList; }
        }
		#endregion

        /// <summary>
        /// Reads the first page file fully into memory and decodes it from there, so the file is
        /// not held open while the bitmap lives. Copying through new Bitmap(decoded) lets the
        /// stream and the decoded image be disposed at once, with the resolution carried over. An
        /// empty file returns null.
        /// </summary>
        private Bitmap CreateImage()
        {
            Bitmap bmp = null;
            using (FileStream fi = new FileStream(_data.Filename[0], FileMode.Open, FileAccess.Read))
            {
                BinaryReader bi = new BinaryReader(fi);
                if (fi.Length != 0)
                {
                    byte[] ba = new byte[fi.Length];
                    bi.Read(ba, 0, (int)fi.Length);
                    bi.Close();
                    fi.Close();
                    fi.Dispose();
                    using (MemoryStream stream = new MemoryStream(ba))
                    using (Bitmap decoded = new Bitmap(stream))
                    {
                        // Mono: libgdiplus draws an image without alpha (a 24-bit page PNG) into the double-buffered
                        // surface at a height scale of 1 (the page at 100 %) as nothing, and nothing after it in that
                        // paint; a 32-bit copy is drawn
                        bmp = new Bitmap(decoded);
                        // Mono: libgdiplus reads 0 dpi where GDI+ reads 96 for a JPEG or BMP without a resolution
                        if (decoded.HorizontalResolution == 0)
                            bmp.SetResolution(96, 96);
                        else
                            bmp.SetResolution(decoded.HorizontalResolution, decoded.VerticalResolution);
                    }
                }
            }
            return bmp;
        }

        internal void ResizeCanvas()
        {
            ResizeCanvas(m_Viewer.ZoomFactor);
        }
        /// <summary>
        /// Sizes the control to the page at p_Scale plus padding and, when shown, the label height,
        /// and returns whether the size changed. For example, a 595×842 page at zoom 1.5 gives 892
        /// (892.5 truncated) by 1263 before padding.
        /// </summary>
        internal bool ResizeCanvas(float p_Scale)
        {
            int newWidth = ScaledWidth(p_Scale) + this.Padding.Left + this.Padding.Right;
            int newHeight = ScaledHeight(p_Scale) + this.Padding.Top + this.Padding.Bottom + InfoHeight;
            if (newWidth != Width || newHeight != Height)
            {
                this.Size = new Size(newWidth, newHeight);
                return true;
            }
            return false;
        }

		/// <summary>
		/// Like ResizeCanvas but also moves the control; one Bounds assignment changes position and
		/// size together, and true means something changed.
		/// </summary>
		internal bool SetBounds(float zoomFactor, Point location)
		{
			int newWidth = ScaledWidth(zoomFactor) + this.Padding.Left + this.Padding.Right;
			int newHeight = ScaledHeight(zoomFactor) + this.Padding.Top + this.Padding.Bottom + InfoHeight;
			if (newWidth != Width || newHeight != Height || location != Location)
			{
				this.Bounds = new Rectangle(location.X, location.Y, newWidth, newHeight);
				return true;
			}
			return false;
		}

        /// <summary>
        /// Adds an annotation to the document's active layer. A null element or a missing active
        /// layer returns false; the missing layer is also logged.
        /// </summary>
        internal bool AddNewAnnoToActiveLayer(AnnotationElement p_NewAnno)
        {
            if (p_NewAnno == null) return false;

            if (ActiveLayer == null)
            {
                Logger.GetGUILogger().Error(Properties.Resources.CreateAnnoErrorInvalidAnnoLayer);
                return false;
            }
            ActiveLayer.AddAnnotation(p_NewAnno);
            return true;
        }

        /// <summary>
        /// Draws the form fields of this page. Fields not yet inited are drawn whatever the clip;
        /// the others only when they cross it. Each field is drawn between Save and Restore so its
        /// settings do not reach the next one. Nothing is drawn when the document has no form.
        /// </summary>
        internal void DrawFormFields(Rectangle p_ClippingRect, Graphics g, bool bHighlight, float zoom)
        {
            if (_document.ViewerForm == null) return;

            List<IFormField> formfields = _document.ViewerForm.GetPageFields(_data.PageNr);
            foreach (IFormField formfield in formfields)
            {
                GraphicsState gs = g.Save();
                if (!formfield.IsInited || (Global.Intersects(formfield.Pos, p_ClippingRect)))
                {
                    formfield.Highlight = bHighlight;
                    ((FormField)formfield).Render(this.Surface, zoom, g, _document.FontCache);
                }
                g.Restore(gs);
            }
        }

		#region clear memory routines
		/// <summary>
		/// Drops the page's references and GDI objects. Viewer and document are nulled first, so
		/// afterwards nothing that reads them, such as painting or searching, can run on this
		/// canvas.
		/// </summary>
		internal void ClearRessource()
		{
			m_Viewer = null;
			_document = null;

			_conversionTmpFileList.RemoveRange(0, _conversionTmpFileList.Count);

			if (m_Image != null)
			{
				m_Image.Dispose();
				m_Image = null;
			}

			if (IsMetaFile())
			{
				m_ViewMetaFile.ClearRessource();
				m_ViewMetaFile = null;
			}

			if (m_Bitmap != null)
			{
				m_Bitmap.Dispose();
				m_Bitmap = null;
			}

			if (m_ManagedBackBuffer != null)
			{
				m_ManagedBackBuffer.Dispose();
				m_ManagedBackBuffer = null;
			}

			if (_searchHitBackgroundColorBrush != null)
			{
				_searchHitBackgroundColorBrush.Dispose();
				_searchHitBackgroundColorBrush = null;
			}

			if (_searchHitAllBackgroundColorBrush != null)
			{
				_searchHitAllBackgroundColorBrush.Dispose();
				_searchHitAllBackgroundColorBrush = null;
			}
			
			if (_searchHitFontColorBrush != null)
			{
				_searchHitFontColorBrush.Dispose();
				_searchHitFontColorBrush = null;
			}

			if (_searchHitAllFontColorBrush != null)
			{
				_searchHitAllFontColorBrush.Dispose();
				_searchHitAllFontColorBrush = null;
			}

			if(_tp != null)
			{
				_tp.Dispose();
				_tp = null;
			}
		}

		#endregion
		/// <summary>
		/// Starts a background conversion of this page with the given redaction data, through the
		/// viewer's converter thread. PDF pages go to PDF2EMF with the redactions as annotation
		/// XFDF and finish in PageCanvas_FileCompleted. TIF pages go to TIFF2TIFF and finish in
		/// PageCanvas_FileCompleted_Tif. Other mime types start nothing.
		/// </summary>
		internal void BlackeningApply(string redactXfdf)
		{
            string tempName = "";
            IFileConverter converter = null;
			if (this.MimeType == MimeType.PDF)
			{
                tempName = Document.CreateResultFileName(MimeType.PDF, m_Viewer.TmpDirectory);
			    converter = new PDF2EMF();

			    // A document loaded from memory is converted from its bytes, a file-based one from
			    // its path.
			    if(this._documentData != null) {
                    converter.DocumentData = this._documentData;
                } else {
                    converter.SourceFileName = DocumentFilename;
			    }
                ((PDF2EMF)converter).Viewer = m_Viewer;
                // The target is the fresh name from CreateResultFileName in the viewer's temp
                // directory with .emf appended; only this page is converted.
                converter.DestFileName = m_Viewer.TmpDirectory + tempName + ".emf";
                converter.NativeDllPath = m_Viewer.NativeDllsPath;
                converter.PagesToConvert = PageNr.ToString();
                ((PDF2EMF)converter).AnnotsXfdf = redactXfdf;
                converter.FileCompleted += new FileConverterEventHandler(PageCanvas_FileCompleted);
                ((PDF2EMF)converter).PasswordRequest += new PasswordRequestEventHandler(_document.PasswordRequest);
                m_Viewer.FileConverterThread.Add(converter, _document, 100);  
			} 

			if (this.MimeType == MimeType.TIF)
			{
                tempName = Document.CreateResultFileName(MimeType.TIF, m_Viewer.TmpDirectory);
                converter = new TIFF2TIFF();

			    if(this._documentData != null) {
                    converter.DocumentData = this._documentData;
                } else {
                    converter.SourceFileName = DocumentFilename;
			    }
                converter.SourceFileName = _conversionTmpFileList[0].Filename;
                // Keeps the tail of the current temp file name after the _mf_ marker and appends
                // it to the new name; for example, x_mf_3.tif gives 3.tif.
                string endStr = _conversionTmpFileList[0].Filename.Substring(_conversionTmpFileList[0].Filename.LastIndexOf("_mf_") + 4);
                converter.DestFileName = m_Viewer.TmpDirectory + tempName + endStr;
                converter.NativeDllPath = m_Viewer.NativeDllsPath;
                ((TIFF2TIFF)converter).RedactionData = redactXfdf;
                converter.PagesToConvert = PageNr.ToString();
                converter.FileCompleted += new FileConverterEventHandler(PageCanvas_FileCompleted_Tif);
                m_Viewer.FileConverterThread.Add(converter, _document, 100);    
			}
		}

		/// <summary>
		/// Runs when the redacted PDF page has been converted, and replaces the page's file list
		/// with the new result. A metafile page switches its file; a WebView page frees its images
		/// so the next paint reads them again. In GDI mode a comments-only companion canvas (page
		/// 0) is built from the result's comment file and added to the document. Each unapplied,
		/// undeleted blackening on this page is then hidden and marked applied, since the new page
		/// file was made with them, and the page repaints.
		/// </summary>
		private void PageCanvas_FileCompleted(object sender, EventArgs e)
		{
            // Result index 1 is taken as the page file list; index 0, used below, as the comment
            // file.
            this._data.Filename = Document.GetCurrentFileResult(((PDF2EMF)sender).DestFileName, ((PDF2EMF)sender).SourceMimeType, 1, _document.RenderMode);

            ConversionTmpFileString = this._data.Filename;
            // A WebView page (no metafile) reloads its image from the new file on the next paint.
            if (IsMetaFile())
                m_ViewMetaFile.ChangeFilename(this._data.Filename[0]);
            else
                FreeMemory();
            if (this._document.RenderMode == RenderMode.GDI)
            {
                string[] commentFile =  Document.GetCurrentFileResult(((PDF2EMF)sender).DestFileName, ((PDF2EMF)sender).SourceMimeType, 0, _document.RenderMode);
                PageCanvas pc = new PageCanvas(m_Viewer, this.Document, true, commentFile, this.Document.Data, MimeType.PDF, 0, 0, 30,30);
                _document.ViewerForm.ReInitLogicalFormfields();
                pc.Init();
                this.Document.PageCanvasListCommentsOnly.Add(pc);
            }
            
            SuspendLayout();
            foreach (Alvavex.EvteVia.Annotation.AnnotationLayer layer in Layers)
            {
                foreach (Alvavex.EvteVia.Annotation.AnnotationElement anno in layer.Annotations)
                {
                    if ((anno.Page == PageNr) && anno.Type == AnnotationType.Blackening && anno.Status != ArchiveStatus.Deleted && anno.RedactType != Alvavex.EvteVia.Annotation.AnnotationRedactType.Applied)
                    {
                        anno.Visible = false;
                        anno.RedactType = Alvavex.EvteVia.Annotation.AnnotationRedactType.Applied;
                    }
                }
            }
            ResumeLayout();
            
            Refresh();    		
		}

        /// <summary>
        /// TIF counterpart: the first page file becomes the converter's output, and the image is
        /// reloaded, with the old one disposed only after the new one exists. Blackenings are
        /// marked applied, then the text runs are cleared and the page is queued for OCR again,
        /// since the pixels changed.
        /// </summary>
        private void PageCanvas_FileCompleted_Tif(object sender, EventArgs e)
		{
			this._data.Filename[0] = ((IFileConverter)sender).DestFileName;
			ConversionTmpFileString = this._data.Filename;
			if (_document.ViewerForm != null)
				_document.ViewerForm.ReInitLogicalFormfields();

			Image oldImage = m_Image;
			m_Image = CreateImage();
			if (oldImage != null)
				oldImage.Dispose();

            SuspendLayout();
		    foreach (Alvavex.EvteVia.Annotation.AnnotationLayer layer in this.Layers)
		    {
			    foreach (Alvavex.EvteVia.Annotation.AnnotationElement anno in layer.Annotations)
			    {
                    if ((anno.Page == this.PageNr) && anno.Type == AnnotationType.Blackening && anno.Status != ArchiveStatus.Deleted && anno.RedactType != Alvavex.EvteVia.Annotation.AnnotationRedactType.Applied)
				    {
					    anno.Visible = false;
					    anno.RedactType = Alvavex.EvteVia.Annotation.AnnotationRedactType.Applied;
				    }
			    }
		    }
            ResumeLayout();
		    this.TextViewBaseList.Clear();
            this._document.OcrJobManager.Add(this);
		    Refresh();
        }

		delegate void ThumbDisposeDelegate(Thumbnail thumb);

        private void ThumbDispose(Thumbnail thumb)
        {
            thumb.Dispose();
        }

        /// <summary>
        /// Timer callback on a thread-pool thread. The container carries the canvas and the
        /// requested scale, and StartThumbGeneration decides again whether the page is ready.
        /// </summary>
        private static void timer_Elapsed(object obj)
		{
            ((PageCanvasContainer)obj).PageCanvas.StartThumbGeneration(((PageCanvasContainer)obj).ThumbnailScale);
		}

		/// <summary>
		/// Makes the thumbnail now when the page is converted. Otherwise it starts, at most once, a
		/// timer that retries every 100 ms with the same scale; the first attempt that finds the
		/// page converted disposes it. Returns false only for a disposed canvas.
		/// </summary>
		internal bool StartThumbGeneration(float scale)
		{
			if (IsDisposed) return false;
			if (!_converted)
			{
				if (_timer == null)
				{
					_timer = new System.Threading.Timer(new TimerCallback(timer_Elapsed), new PageCanvasContainer(this, scale), 100, 100); 
				}
				return true;
			}

			if (_timer != null)
			{
                _timer.Dispose();
                _timer = null;
			}

			CreateThumbnail(scale);
			return true;
		}

		/// <summary>
		/// A plain white bitmap of the page's scaled size; the fill runs one pixel past each edge
		/// so no unpainted border remains.
		/// </summary>
		internal Bitmap CreateThumbnailDefault(float scale)
		{
			int height = ScaledHeight(scale);
			int width = ScaledWidth(scale);

			Bitmap bitmap = new Bitmap(width, height);

			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.FillRectangle(Brushes.White, 0, 0, width + 1, height + 1);
			}
			return bitmap;
		}

		delegate Bitmap CreateThumbnail1Delegate(float scale);
		/// <summary>
		/// Renders a thumbnail on the UI thread, invoking itself there when called from elsewhere,
		/// and hands it to the document. The size comes from GetThumbnailSize, which may lower
		/// scale. Page 0, an unconverted page and any error give null; errors are logged.
		/// </summary>
		private Bitmap CreateThumbnail(float scale)
		{
		
			if (this.InvokeRequired)
			{
				// We are from another thread, have to call it via this.Invoke
				CreateThumbnail1Delegate del = new CreateThumbnail1Delegate(this.CreateThumbnail);
				return (Bitmap)this.Invoke(del, new object[] { scale });
			}
            if (!_converted) return null;

            Size thumbnailSize = GetThumbnailSize(ref scale);

            Bitmap thumbnailImage = null;
            try
            {
                // Page number 0 marks a comments-only canvas, like the one
                // PageCanvas_FileCompleted builds; it gets no thumbnail.
                if (_data.PageNr == 0) return null;

                if (IsDisposed) return null;
                int thumbnailWidth = thumbnailSize.Width;
                int thumbnailHeight = thumbnailSize.Height;
                if (IsLandscape())
                {
                    int tmp = thumbnailWidth;
                    thumbnailWidth = thumbnailHeight;
                    thumbnailHeight = tmp;
                }
                var imageWidth = ImageWidth;
                var imageHeight = ImageHeight;
                m_StopWatch.Reset();
                m_StopWatch.Start();
                thumbnailImage = new Bitmap(thumbnailWidth, thumbnailHeight);
                using (Graphics thumbnailGraphics = Graphics.FromImage(thumbnailImage))
                {
                    thumbnailGraphics.InterpolationMode = InterpolationMode.Low;
                    thumbnailGraphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
                    thumbnailGraphics.SmoothingMode = SmoothingMode.HighSpeed;
                    thumbnailGraphics.TextContrast = 0;
                    
                    if (IsMetaFile())
                    {
                        // ZoomFactor is set only for this draw and reset to 0 afterwards, the same
                        // rule the paint handler states for the metafile's offset caching.
                        m_ViewMetaFile.ZoomFactor = scale;
                        var measureGraphics = Graphics.FromImage(thumbnailImage);
                        m_ViewMetaFile.DrawImage(thumbnailGraphics, new Rectangle(0, 0, NonScaledPageWidth, NonScaledPageHeight), measureGraphics, false, _document.FontCache, this, false);
                        measureGraphics.Dispose();
                        m_ViewMetaFile.ZoomFactor = 0.0f;
                    }
                    else
                    {
                        // Raster thumbnails read their own copy of the image under the mutex and
                        // scale it into the thumbnail box; the copy is disposed when done.
                        m_Mutex.WaitOne();
                        using (var measureImage = CreateImage())
                        {
                            try
                            {
                                thumbnailGraphics.DrawImage(measureImage, new Rectangle(0, 0, thumbnailWidth, thumbnailHeight), new Rectangle(0, 0, imageWidth, imageHeight), GraphicsUnit.Pixel);
                            }
                            catch (Exception exp)
                            {
                                Logger.GetGUILogger().Error("PageCanvas.CreateThumbnail:", exp);
                            }
                            finally
                            {
                                m_Mutex.ReleaseMutex();
                            }
                        }
                    }
                }
                // The stopwatch stops before the thumbnail is handed on, so ThumbnailCreationTime
                // counts rendering only.
                m_StopWatch.Stop();
                _document.SendThumbnailCreated(thumbnailImage, this.Data.OriginPageNr, this.Data.DocumentFileName);
                return thumbnailImage;
            }
            catch (Exception exp)
            {
                m_StopWatch.Stop();
                Logger.GetGUILogger().Error("CreateThumbnail", exp);
                return null;
            }
		}

		/// <summary>
		/// Scales the page to fit a box 250 pixels wide and about 500 high, and writes the scale
		/// used back through ref. For example, 595×842 at scale 1: height 842 &gt; 490 gives scale
		/// 499.5/842 ≈ 0.593 and 352×499. Width 352 &gt; 250 then gives 249.5/595 ≈ 0.419 and
		/// 249×353.
		/// </summary>
		internal Size GetThumbnailSize(ref float scale)
		{
			Size thumbnailSize = new Size(ScaledWidth(scale), ScaledHeight(scale));

			if (thumbnailSize.Height > 490)
			{
				scale = 499.5f / NonScaledPageHeight;
				thumbnailSize = new Size(ScaledWidth(scale), ScaledHeight(scale));
			}

			if (thumbnailSize.Width > 250)
			{
				scale = 249.5f / NonScaledPageWidth;
				thumbnailSize = new Size(ScaledWidth(scale), ScaledHeight(scale));
			}
			return thumbnailSize;
		}

		
        /// <summary>
        /// Frees the page's buffers and loaded image while the metafile stays; the next paint reads
        /// the image again.
        /// </summary>
        internal void FreeMemory()
        {
            if (m_Bitmap != null)
            {
                m_Bitmap.Dispose();
                m_Bitmap = null;
            }

            if (m_ManagedBackBuffer != null)
            {
                m_ManagedBackBuffer.Dispose();
                m_ManagedBackBuffer = null;
            }

            if (m_Image != null)
            {
                m_Image.Dispose();
                m_Image = null;
            }
        }

		/// <summary>
		/// Bitmap mode only: renders the whole page into a buffered graphics object matching the
		/// surface, which paint then blits. A rebuild happens when the zoom differs from
		/// m_BufferScale or m_Bitmap is null, and the old buffer and bitmap are disposed first.
		/// </summary>
		private void CreateManagedBackBuffer()
		{

			// We'll recreate only when zoom factor was changed.
			// For this it is enough to create once the copy of the current zoom factor and after it'll be compared to this variable.

			if (m_BufferScale != m_Viewer.ZoomFactor || m_Bitmap == null)
			{

				// Do necessary clean-ups
				if (m_ManagedBackBuffer != null)
				{
					m_ManagedBackBuffer.Dispose();
					m_ManagedBackBuffer = null;
				}

				if (m_Bitmap != null)
				{
					m_Bitmap.Dispose();
					m_Bitmap = null;
				}

				// Create the Buffer

				// We are using backbuffer technique, which allows to render current frame on buffered graphics device.
				// This provides users with seamless scrolling experience
				// Create render frame only once at first drawing attempt, and not when it is not required

				// Set new buffer size for current zoom factor
				m_GraphicManager.MaximumBuffer = new Size(Surface.Width + 1, Surface.Height + 1);

				// Allocate buffer graphics. It requires us to pass graphics object to received graphics context
				Graphics mainGraphics = CreateGraphics();
				// Allocate needs a Graphics of this control to create a compatible buffer; the
				// buffer covers the surface's bounds.
				m_ManagedBackBuffer = m_GraphicManager.Allocate(mainGraphics, Surface.Bounds);

				// Use the similar approach for the measuring device like in the DrawImage(...) method
				m_ViewMetaFile.ZoomFactor = m_Viewer.ZoomFactor;
				
				Rectangle clippingRect;
				clippingRect = new Rectangle();

				m_ManagedBackBuffer.Graphics.Clear(Color.White);
				
				Rectangle destRect = new Rectangle(0, 0, NonScaledPageWidth, NonScaledPageHeight);

				// This is our frame rendering call
				m_ViewMetaFile.DrawImageUsingClipping(m_ManagedBackBuffer.Graphics, destRect, clippingRect, m_Viewer.GetGraphics(), false, _document.FontCache, this, false);

				// Cleanup
				m_ViewMetaFile.ZoomFactor = 0.0f;
			}
		}

		/// <summary>
		/// Scales a model rectangle to the current zoom, rounding each value; for example, (10, 20,
		/// 101, 50) at zoom 1.5 gives (15, 30, 152, 75).
		/// </summary>
		internal Rectangle ScaledRect(Rectangle p_Rect)
		{
			Rectangle scaledRect = new Rectangle((int)Math.Round(p_Rect.X * m_Viewer.ZoomFactor, 0),
												 (int)Math.Round(p_Rect.Y * m_Viewer.ZoomFactor, 0),
												 (int)Math.Round(p_Rect.Width * m_Viewer.ZoomFactor, 0),
                                                 (int)Math.Round(p_Rect.Height * m_Viewer.ZoomFactor, 0));
			return scaledRect;
		}

		
		#region private graphics calculation routines

		/// <summary>
		/// After a rotation about the origin the page lies partly at negative X; this returns the
		/// shift that brings it back. At 90 degrees GDI+ maps (x, y) to (-y, x), so X spans from
		/// minus the displayed width to 0. ScaledWidth already reports the displayed width for a
		/// turned page. 180 needs the same shift; 0 and 270 need none.
		/// </summary>
		private int CalcXOffset(int rot)
		{
			int offset = 0;
			rot = Global.NormalizeRotation(rot);

			switch (rot)
			{
                case 90:
                    offset += ScaledWidth(Viewer.ZoomFactor);
                    break;
                case 180:
                    offset += ScaledWidth(Viewer.ZoomFactor);
                    break;

			}
			return offset;
		}

		/// <summary>
		/// Y counterpart: 180 maps y to -y and 270 maps (x, y) to (y, -x), so both need the
		/// displayed height added; 0 and 90 need none.
		/// </summary>
		private int CalcYOffset(int rot)
		{
			int offset = 0;
			rot = Global.NormalizeRotation(rot);

			switch (rot)
			{
                case 180:
                    offset += ScaledHeight(Viewer.ZoomFactor);
                    break;
                case 270:
                    offset += ScaledHeight(Viewer.ZoomFactor);
                    break;
			}
			return offset;
		}

		internal float ImageXDpi
		{
			get 
			{ 
				if (m_ViewMetaFile == null) return 0;
				return m_ViewMetaFile.HorizontalResolution;
			}
		}

		internal float ImageYDpi
		{
			get
			{ 
				if (m_ViewMetaFile == null) return 0;
				return m_ViewMetaFile.VerticalResolution;
			}
		}

		/// <summary>
		/// Model-to-surface transform: the page rotation without offset, plus the zoom. Scale is
		/// prepended, so points are zoomed before being turned, and the offsets, already in scaled
		/// pixels, still line up.
		/// </summary>
		internal Matrix CalcPageTrsf()
		{
			Matrix matrix = CalcPageRotation(0);

			matrix.Scale(this.ZoomFactor, this.ZoomFactor);

			return matrix;

		}

		/// <summary>
		/// Builds the page turn as a matrix: rotate by page rotation plus document base rotation
		/// plus offsetRotation, then translate back into view. A flip applies when exactly one of
		/// the page flag and the document flag is set, since XOR cancels a double flip. Each flip
		/// negates one matrix element and moves the offset by the scaled width or height. The
		/// element and sign depend on the angle, because after a turn the page's axis lands on a
		/// different screen axis.
		/// </summary>
		internal Matrix CalcPageRotation(int offsetRotation)
		{
			Matrix matrix = new Matrix();
			int angle = _data.Rotation + _document.BaseRotation + offsetRotation;
			angle = Global.NormalizeRotation(angle);
			matrix.Rotate(angle, MatrixOrder.Append);
			matrix.Translate(CalcXOffset(angle), CalcYOffset(angle), MatrixOrder.Append);

			if (_data.FlipX ^ _document.BaseFlipX)
			{
				switch (angle)
				{
					case 0:
					{
						// At 0 degrees x becomes -x and adding the scaled width puts it back, so a
						// point at x 100 on a 600-wide page lands at 500.
						Matrix mtxFliper = new Matrix(-matrix.Elements[0], matrix.Elements[1], matrix.Elements[2], matrix.Elements[3], matrix.Elements[4] + ScaledWidth(Viewer.ZoomFactor), matrix.Elements[5]);
						matrix = mtxFliper;
					}
						break;
					case 90:
					{
						Matrix mtxFliper = new Matrix(matrix.Elements[0], -matrix.Elements[1], matrix.Elements[2], matrix.Elements[3], matrix.Elements[4], matrix.Elements[5] + ScaledHeight(Viewer.ZoomFactor));
						matrix = mtxFliper;
					}
						break;
					case 180:
					{
						Matrix mtxFliper = new Matrix(-matrix.Elements[0], matrix.Elements[1], matrix.Elements[2], matrix.Elements[3], matrix.Elements[4] - ScaledWidth(Viewer.ZoomFactor), matrix.Elements[5]);
						matrix = mtxFliper;
					}
						break;
					case 270:
					{
						Matrix mtxFliper = new Matrix(matrix.Elements[0], -matrix.Elements[1], matrix.Elements[2], matrix.Elements[3], matrix.Elements[4], matrix.Elements[5] - ScaledHeight(Viewer.ZoomFactor));
						matrix = mtxFliper;
					}
						break;
				}
			}

			// Vertical flip: at 0 and 180 the page's Y lies on screen Y, at 90 and 270 on screen
			// X, which is why the negated element and the offset change with the angle.
			if (_data.FlipY ^ _document.BaseFlipY)
			{
				switch (angle)
				{
					case 0:
						{
							Matrix mtxFliper = new Matrix(matrix.Elements[0], matrix.Elements[1], matrix.Elements[2], -matrix.Elements[3], matrix.Elements[4], matrix.Elements[5] + ScaledHeight(Viewer.ZoomFactor));
							matrix = mtxFliper;
						}
						break;
					case 90:
						{
							Matrix mtxFliper = new Matrix(matrix.Elements[0], matrix.Elements[1], -matrix.Elements[2], matrix.Elements[3], matrix.Elements[4] - ScaledWidth(Viewer.ZoomFactor), matrix.Elements[5]);
							matrix = mtxFliper;
						}
						break;
					case 180:
						{
							Matrix mtxFliper = new Matrix(matrix.Elements[0], matrix.Elements[1], matrix.Elements[2], -matrix.Elements[3], matrix.Elements[4], matrix.Elements[5] - ScaledHeight(Viewer.ZoomFactor));
							matrix = mtxFliper;
						}
						break;
					case 270:
						{
							Matrix mtxFliper = new Matrix(matrix.Elements[0], matrix.Elements[1], -matrix.Elements[2], matrix.Elements[3], matrix.Elements[4] + ScaledWidth(Viewer.ZoomFactor), matrix.Elements[5]);
							matrix = mtxFliper;
						}
						break;
				}
			}

			return matrix;
		}
		#endregion

		#region PAINT event handler
        /// <summary>
        /// Printing reuses the paint code; surface_Paint recognises the PrintDocument sender and
        /// switches to the print scale and settings.
        /// </summary>
        internal void surface_Print(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {
            surface_Paint(sender, new PaintEventArgs(ev.Graphics, ev.PageBounds));
        }

		/// <summary>
		/// Every run gets to paint its selection; HasSelections ends up true if any did.
		/// </summary>
		private void DrawSelectedText(System.Drawing.Graphics g)
		{
			bool paint = false;
			foreach (TextViewBase tvb in TextViewBaseList)
			{
				paint |= tvb.PaintSelection(g, this);
			}
			HasSelections = paint;
		}

		/// <summary>
		/// Paints the page in layers: white background, page content under the page transform, text
		/// selection, annotations, search highlights, then form fields after the transform is
		/// restored. The same code prints, with the scale fixed at printScale and without the page
		/// transform set at the start. Each part catches and logs its own exceptions so one failing
		/// step does not stop the rest, and the paint time goes to the viewer's statistics.
		/// </summary>
		private void surface_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		    try
		    {
		        m_StopWatch2.Reset();
		        m_StopWatch2.Start();
		        bool bPrinting = (sender is PrintDocument);
		        // 15 / 14.4 is about 1.0417; it is used as the scale wherever the zoom factor is
		        // used on screen.
		        float printScale = 15.0f/14.4f;
		        float scale = bPrinting ? printScale : m_Viewer.ZoomFactor;

		        var g = e.Graphics;
		        // An unconverted page shows white only.
		        if(!_converted) {
		            g.FillRectangle(Brushes.White, e.ClipRectangle);
		            return;
		        }

		        g.FillRectangle(Brushes.White, e.ClipRectangle);
		        var state = g.Save();

		        // Page 0 gets only the white fill and form fields; its content is never drawn.
		        if (_data.PageNr > 0)
		        {
		            m_Viewer.OptimizeMemory(_data.PageNr);

                    if (!bPrinting)
                        g.Transform = this.CalcPageRotation(this.RotationOffset);

                    g.TextContrast = 4;
			        g.PixelOffsetMode = PixelOffsetMode.Half;
			        g.InterpolationMode = InterpolationMode.NearestNeighbor;
			        g.SmoothingMode = SmoothingMode.None;
			        g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                
					// The mime type is tested before the metafile, so XPS pages always take their
					// own path; DrawXpsPage keeps the WPF types out of this method.
					if (MimeType == MimeType.XPS)
					{
						DrawXpsPage(g);
					}
					else if (IsMetaFile())
			        {
			            // Bitmap mode blits the prebuilt buffer, clipped to the invalid area on
			            // screen or scaled for print.
			            if (m_BitmapMode)
			            {
			                if (bPrinting)
			                {
			                    g.ScaleTransform(printScale, printScale);
			                }
			                else
			                {
			                    g.Clip = new Region(e.ClipRectangle);
			                }

			                CreateManagedBackBuffer();
			                m_ManagedBackBuffer.Render(g);

			            }
			            else
			            {
			                // The metafile is given the orientation and scale just for this draw,
			                // and the clip is turned back into page units; for example, (300, 150,
			                // 600, 300) at zoom 1.5 becomes (200, 100, 400, 200).
			                m_ViewMetaFile.LandScape = IsLandscape();
							m_ViewMetaFile.ZoomFactor = ((bPrinting) ? printScale : m_Viewer.ZoomFactor);
			                Rectangle clippingRect = UnscaledRect(e.ClipRectangle, ((bPrinting) ? printScale : m_Viewer.ZoomFactor));
                            if (m_StationeryMetafile != null)
                            {
                                var gs = g.Save();
                                // Compares the height-to-width ratios of stationery and page. When
                                // they differ by more than 0.15, the stationery has the other
                                // orientation and is drawn turned by an extra 90 degrees. For
                                // example, a portrait stationery at 1.41 against a landscape page
                                // at 0.71 differ by 0.70.
                                float ar1 = m_StationeryMetafile.Size.Height / (float)m_StationeryMetafile.Size.Width;
                                float ar2 = m_ViewMetaFile.Size.Height / (float)m_ViewMetaFile.Size.Width;
                                Rectangle destRect;
                                if (Math.Abs(ar1 - ar2) > 0.15f)
                                {
                                    g.Transform = this.CalcPageRotation(90);
                                    if (IsLandscape())
                                        destRect = new Rectangle(0, 0, NonScaledPageWidth, NonScaledPageHeight);
                                    else
                                        destRect = new Rectangle(0, 0, NonScaledPageHeight, NonScaledPageWidth);
                                }
                                else
                                {
                                    if (IsLandscape())
                                        destRect = new Rectangle(0, 0, NonScaledPageHeight, NonScaledPageWidth);
                                    else
                                        destRect = new Rectangle(0, 0, NonScaledPageWidth, NonScaledPageHeight);
                                }


                                m_StationeryMetafile.ZoomFactor = ((bPrinting) ? printScale : m_Viewer.ZoomFactor);
                                // When printing, the clip rectangle also serves as the target; on
                                // screen the target is the full page rectangle for the chosen
                                // orientation.
                                m_StationeryMetafile.DrawImageUsingClipping(g, ((bPrinting) ? clippingRect : destRect), clippingRect, m_Viewer.GetGraphics(), false, _document.FontCache, null, false);
                                m_StationeryMetafile.ZoomFactor = 0.0f;
                                // The saved state is restored so the extra stationery turn does
                                // not reach the page content.
                                g.Restore(gs);
                            }

							// The target is one pixel larger than the page each way, with sides
							// swapped for landscape; print draws into the clip rectangle instead.
							Rectangle destRect2 = ((bPrinting) ? clippingRect : ((IsLandscape()) ? new Rectangle(0, 0, NonScaledPageHeight + 1, NonScaledPageWidth + 1) : new Rectangle(0, 0, NonScaledPageWidth + 1, NonScaledPageHeight + 1)));
							m_ViewMetaFile.DrawImageUsingClipping(g, destRect2, clippingRect, m_Viewer.GetGraphics(), true, _document.FontCache, this, true);

							// Because we could have directly changed the zoom factor of the reused measuring
							// device we need to reset it to the default value for repeated use,
							// otherwise it'll do caching of the metarecord offsets based on the wrong zoom factor,
							// and we'll try to playback wrong record (See Playback method with IHMetafile interface)
							m_ViewMetaFile.ZoomFactor = 0.0f;
			            }
			        }
			        else
			        {
			            // A page whose image was freed by FreeMemory reads it again here and
			            // refreshes the cached pixel size.
			            if (m_Image == null)
			            {
							m_Image = CreateImage();
			                m_ImageWidth = m_Image.Width;
			                m_ImageHeight = m_Image.Height;
			            }

			            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

			            m_Mutex.WaitOne();
			            try
			            {
			                int width;
			                int height;
			                // For print the image is sized in hundredths of an inch from its
			                // resolution, so 2480 pixels at 300 dpi give 826; on screen it fills
			                // the surface.
			                if (bPrinting)
			                {
			                    width = (int) ((ImageWidth/m_Image.HorizontalResolution)*100);
			                    height = (int) ((ImageHeight/m_Image.VerticalResolution)*100);
			                }
			                else
			                {
			                    width = Surface.Width;
			                    height = Surface.Height;
			                }
			                // Landscape swaps the target sides, since the page transform turns the
			                // drawing.
			                Rectangle destRect = (IsLandscape() ? new Rectangle(0, 0, height, width) : new Rectangle(0, 0, width, height));
			                if (m_StationeryMetafile == null)
			                    g.DrawImage(m_Image, destRect, new Rectangle(0, 0, ImageWidth, ImageHeight), GraphicsUnit.Pixel);
			                else
			                {
			                    // A WebView page (its PNG) lies on the stationery's PNG as the page metafile does on the stationery
			                    // metafile: the page's white lets the paper through (libgdiplus keys colours of 32-bit images only,
			                    // which CreateImage's copy is).
			                    using (Bitmap paper = new Bitmap(_data.StationeryMetafileString))
			                        g.DrawImage(paper, destRect);
			                    // The colour key makes every pixel from (250, 250, 250) up to
			                    // white transparent, so near-white page areas let the stationery
			                    // image show through.
			                    using (ImageAttributes paperThrough = new ImageAttributes())
			                    {
			                        paperThrough.SetColorKey(Color.FromArgb(250, 250, 250), Color.White);
			                        g.DrawImage(m_Image, destRect, 0, 0, ImageWidth, ImageHeight, GraphicsUnit.Pixel, paperThrough);
			                    }
			                }
			                // A page without text gets the OCR's hidden text layer (doOCR of the metafile pages).
			                if (!bPrinting && TextViewBaseList.Count == 0)
			                    _document.OcrJobManager.Add(this);
			                g.ScaleTransform(scale, scale);
			            }
			            catch (Exception exp)
			            {
			                Logger.GetGUILogger().Error("PageCanvas.surface_Paint:", exp);
			            }
			            finally
			            {
			                m_Mutex.ReleaseMutex();
			            }
			        }

		            // Text selection is drawn over the content but under annotations and search
		            // marks.
		            DrawSelectedText(g);

		            try
		            {
		                // Annotations are drawn on screen whenever enabled. In print they are
		                // drawn unless PrintAnnotations is None, and with All also from hidden
		                // layers.
		                if (m_Viewer.AnnotationEnabled)
		                {
		                    if (!bPrinting || (m_Viewer.PrintAnnotations != PrintAnnotations.None))
		                    {
		                        Rectangle clippingRect2 = UnscaledRect(e.ClipRectangle, ((bPrinting) ? printScale : m_Viewer.ZoomFactor));
		                        try
		                        {
		                            if (Layers != null)
		                            {
		                                foreach (var layer in Layers)
		                                {
		                                    if (layer.Visible || (bPrinting && (m_Viewer.PrintAnnotations == PrintAnnotations.All)))
		                                    {
		                                        foreach (AnnotationElement anno in layer.Annotations)
		                                        {
                                                    if (anno == null) continue;
		                                            try
		                                            {
		                                                if (!((anno.Page == _data.PageNr) && anno.Visible && anno.Status != ArchiveStatus.Deleted))
		                                                    continue;

		                                                // For print the selection is cleared for the draw
		                                                // and restored afterwards, so the selected look is
		                                                // not printed.
		                                                bool orgSelection = anno.Selected;
		                                                if (bPrinting)
		                                                    anno.Selected = false;
		                                                try
		                                                {
		                                                    SetPageCanvasToAnnotationElement(anno);
		                                                }
		                                                catch (Exception exp)
		                                                {
		                                                    Logger.GetGUILogger().Error("PageCanvas.surface_Paint2:", exp);
		                                                }
		                                                try
		                                                {
		                                                    // In bitmap mode the renderer gets the clip in page
		                                                    // units, otherwise an empty rectangle.
		                                                    anno.Renderer.Render(g, false, m_BitmapMode ? clippingRect2 : new Rectangle());
		                                                }
		                                                catch (Exception exp)
		                                                {
		                                                    Logger.GetGUILogger().Error("PageCanvas.surface_Paint2:", exp);
		                                                }
		                                                if (bPrinting)
		                                                    anno.Selected = orgSelection;
		                                            }
		                                            catch (Exception exp)
		                                            {
		                                                Logger.GetGUILogger().Error("PageCanvas.surface_Paint2:", exp);
		                                            }
		                                        }
		                                    }
		                                }
		                            }
		                        }
		                        catch (Exception exp)
		                        {
		                            Logger.GetGUILogger().Error("PageCanvas.surface_Paint2:", exp);
		                        }
		                    }
		                }
		                try
		                {
	                        // Search marks need results shown, hits on this page and a current hit
	                        // in the document; a position is the current hit when its first
	                        // rectangle and page match it.
	                        if (m_Viewer.SearchShowResults && (m_SearchPositions.Count > 0) && (_document.CurrentSearchHit != null))
	                        {
	                            SmoothingMode sm = g.SmoothingMode;
	                            g.SmoothingMode = SmoothingMode.None;
	                            bool searchHiglightAll = m_Viewer.SearchHighlightAll;
	                            string searchText = _document.CurrentSearchHit.SearchText;

                                foreach (SearchPosition searchPositions in m_SearchPositions)
                                {
                                    g.SmoothingMode = SmoothingMode.None;
                                    // searchTextIndex starts at the pattern length and is passed
                                    // by ref through each run's DrawSearchText, so a hit spanning
                                    // runs continues where the previous run stopped.
                                    int searchTextIndex = searchText.Length;

                                    // Check if current search hit is on actual page
                                    bool currentHit = _document.CurrentSearchHit.List[0] == searchPositions.Rects[0] && _document.CurrentSearchHit.Page == PageNr;

                                    foreach (RectangleF rect in searchPositions.Rects)
                                    {
                                        // Create rectangle => Rectangle to calculate graphics exactly
                                        Rectangle orgRectangle = new Rectangle((int)rect.X, (int)rect.Y, (int)(rect.Width + 0.5), (int)(rect.Height + 0.5));

                                        // The current hit gets its own colour; other hits are
                                        // filled only with highlight-all on.
                                        if (currentHit)
                                        {
                                            g.FillRectangle(_searchHitBackgroundColorBrush, orgRectangle);
                                        }
                                        else if (searchHiglightAll)
                                        {
                                            g.FillRectangle(_searchHitAllBackgroundColorBrush, orgRectangle);
                                        }
                                    }

                                    g.SmoothingMode = SmoothingMode.AntiAlias;
                                    if (currentHit || searchHiglightAll)
                                    {
                                        int textOffset = searchPositions.TextOffset;

                                        for (int m = 0; m < searchPositions.Texts.Count; m++)
                                        {
                                            searchPositions.Texts[m].DrawSearchText(g, textOffset, currentHit ? _searchHitFontColorBrush : _searchHitAllFontColorBrush, ref searchTextIndex);
                                         
                                            if (searchText[searchTextIndex] != '-' && searchPositions.Texts[m].StartsWithMinus())
                                            {
                                                searchTextIndex++;
                                            }

                                            // Mirrors the space skip in Search: with the pattern
                                            // position taken as length minus the remaining count,
                                            // a space that the next run does not begin with is
                                            // counted off here too.
                                            while (m < searchPositions.Texts.Count - 1 &&
                                                searchTextIndex > 0 &&
                                                !searchPositions.Texts[m + 1].StartsWithSpace() &&
                                                _document.CurrentSearchHit.SearchText[_document.CurrentSearchHit.SearchText.Length - searchTextIndex] == ' ')
                                            {
                                                searchTextIndex--;
                                            }

                                            // Only the first run starts at an offset; later runs
                                            // start at their first character.
                                            textOffset = 0;
                                        }
                                    }
                                }
		                        g.SmoothingMode = sm;
	                        }
					
		                }
		                catch (Exception exp)
		                {
		                    Logger.GetGUILogger().Error("PageCanvas.surface_Paint2:", exp);
		                }
		            }
		            catch (Exception exp)
		            {
		                Logger.GetGUILogger().Error("PageCanvas.surface_Paint2:", exp);
		            }
		        }

		        // Form fields are drawn after the page transform is restored, and DrawFormFields
		        // gets the scale itself.
		        g.Restore(state);
		        DrawFormFields(UnscaledRect(e.ClipRectangle, ((bPrinting) ? printScale : m_Viewer.ZoomFactor)), g,
		                       (!bPrinting && m_Viewer.HighlightFormFields), ((bPrinting) ? printScale : m_Viewer.ZoomFactor));

		        // Time used for rendering
		        m_StopWatch2.Stop();
		        // The paint time is stored under one key per page, for example page3 painttime.
		        if (m_Viewer.Statistics != null)
		        {
		            string key = $"page{PageNr} painttime";
		            string value = $"{m_StopWatch2.ElapsedMilliseconds} ms";
		            m_Viewer.Statistics.SetProperty(key, value);
		        }
		    }
		    catch (Exception exp)
		    {
		        Logger.GetGUILogger().Error("PageCanvas.surface_Paint end:", exp);
		    }
		}
		#endregion
		
		/// <summary>
		/// Returns the cached image whose destination rectangle equals elem's. Otherwise, with
		/// canGenerate set, it loads the page image, shared through loadImageBuffer when that last
		/// held this canvas's image. The image is used as is when sizes match, or drawn scaled into
		/// reuseBuffer's bitmap or a new one. Without canGenerate an uncached element returns
		/// whatever image it already had. The element is not added to the cache here;
		/// BufferedElementAdd does that.
		/// </summary>
		internal System.Drawing.Image RequestBufferedElement(BufferedElement elem, bool canGenerate, BufferedElement reuseBuffer, LoadImageBuffer loadImageBuffer)
		{
		    // Only the lookup is locked; loading and scaling run outside the lock.
		    lock(this) {
                for (int i = 0; i < _bufferedElementList.Count; i++)
                {
                    if (elem.DestRect == _bufferedElementList[i].DestRect)
                    {
                        return _bufferedElementList[i].Image;
                    }
                }
		    }
            var stopWatch1 = new Stopwatch();
            var stopWatch2 = new Stopwatch();
            var stopWatch3 = new Stopwatch();
            stopWatch1.Start();
            if (canGenerate)
            {
                stopWatch2.Start();
                Bitmap sourceImage = null;
                // Several elements of one page can share one decoded file: loadImageBuffer keeps
                // the last image read and the canvas it came from.
                if (loadImageBuffer != null && loadImageBuffer.PageCanvas == this)
                    sourceImage = loadImageBuffer.ImageTmp;

                if (sourceImage == null)
                {
                    sourceImage = new Bitmap(this._data.Filename[0]);
                    if (loadImageBuffer != null)
                    {
                        loadImageBuffer.PageCanvas = this;
                        loadImageBuffer.ImageTmp = sourceImage;
                    }
                }

                var m_ImageWidth = sourceImage.Width;
                var m_ImageHeight = sourceImage.Height;
                
                stopWatch2.Stop();
                
                Rectangle sourceRect = new Rectangle(0, 0, m_ImageWidth, m_ImageHeight);
                elem.SourceRect = sourceRect;
                // When the sizes match, the source image itself becomes elem's image, so it is
                // also shared with loadImageBuffer.
                if (sourceRect == elem.DestRect)
                {
                    elem.Image = sourceImage;
                }
                else
                {
                    Bitmap destImage = null;
                    // A buffer being given up lends its bitmap: the image is taken out of it
                    // before Dispose so the bitmap survives.
                    if (reuseBuffer != null)
                    {
                        destImage = (Bitmap)reuseBuffer.Image;
                        reuseBuffer.RemoveImageWithoutDisposing();
                        reuseBuffer.Dispose();
                    }
                    else
                    {
                        Rectangle destRect = elem.DestRect;
                        destImage = new Bitmap(destRect.Width, elem.DestRect.Height);
                    }

                    Graphics gdest = Graphics.FromImage(destImage);
                    gdest.InterpolationMode = InterpolationMode.Low;
                    stopWatch3.Start();
                    gdest.DrawImage(sourceImage, elem.DestRect, elem.SourceRect, GraphicsUnit.Pixel);
                    gdest.Dispose();
                    stopWatch3.Stop();

                    elem.Image = destImage;
                }
            }
            stopWatch1.Stop();
            // Writes the times in milliseconds of the whole call, the load and the scaling to the
            // console.
            Console.WriteLine("RequestBufferedElement used millisecondsa are = {0} {1} {2}", stopWatch1.ElapsedMilliseconds, stopWatch2.ElapsedMilliseconds, stopWatch3.ElapsedMilliseconds);
			return elem.Image;
		}

		
        #region AnnotationMouseHandling

		private void SetPageCanvasToAnnotationElement(AnnotationElement p_elem)
		{
		    p_elem.Renderer.PageCanvas = this;
		}

		/// <summary>
		/// Closes a pending freetext edit first. In pan and hand mode, a left double click on a
		/// note or freetext opens its editor. On empty space over text it resets the selection: the
		/// clicked point becomes the hot spot and start and end are set to (-1, -1).
		/// </summary>
		private void surface_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		    if (m_Viewer.AnnoEngine.FreetextEditor != null)
		    {
		        m_Viewer.AnnoEngine.AnnoElement = null;
		        m_Viewer.AnnoEngine.HandleFreetextLostFocus();
		    }

		    // Surface pixels are turned back through the page rotation, then divided by the zoom
		    // to give page units.
		    Point pt = Unrotate(new Point(e.X, e.Y));

		    int x = Unscaled(pt.X);
		    int y = Unscaled(pt.Y);


		    if (OnPageCanvasMouseDoubleClick != null)
		    {
		        OnPageCanvasMouseDoubleClick(this, new PageCanvasEventArgs(e.X, e.Y));
		    }

		    if ((m_Viewer.ViewerMode == ViewerMode.PanZoom) || (m_Viewer.ViewerMode == ViewerMode.Hand))
		    {
		        bool dummy = false;
		        clickedElement = HitTest(x, y, ref dummy);
		        if (clickedElement != null)
		        {
		            if (e.Button == MouseButtons.Left)
		            {
		                // select current element
		                clickedElement.Selected = true;

		                switch (clickedElement.Type)
		                {
		                    case AnnotationType.Note:
		                    case AnnotationType.Freetext:
                                m_Viewer.AnnoEngine.PageCanvas = this;
		                        m_Viewer.AnnoEngine.EditNote(clickedElement);
		                        break;
		                    default:
		                        break;
		                }
		            }
		        }
		        else
		        {
		            if (MouseButtons.Left == e.Button)
		            {
		                if (m_Viewer.OverText)
		                {
		                    m_Viewer.TextSelectionEndPage = this.PageNr;
		                    m_Viewer.TextSelectionStartPage = this.PageNr;
		                    m_Viewer.TextSelectionEndPoint = new Point(-1, -1);
		                    m_Viewer.TextSelectionStartPoint = new Point(-1, -1);
		                    m_Viewer.TextHotSpot = new Point(x, y);
		                    Refresh();
		                }
		            }
		        }
		    }
		    return;
		}

        private Point Unrotate1(Point pt)
        {
            if (_data.Rotation == 0)
            {
                return pt;
            }
            else if (_data.Rotation == 90)
            {
                return new Point(pt.Y, surface.Width - pt.X);
            }
            else if (_data.Rotation == 180)
            {
                return new Point(surface.Width - pt.X, surface.Height - pt.Y);
            }
            else if (_data.Rotation == 270)
            {
                return new Point(surface.Height - pt.Y, pt.X);
            }
            return pt;
        }

		/// <summary>
		/// Inverts the page rotation matrix to map a surface point into unturned page orientation,
		/// still at screen scale; callers divide by the zoom afterwards. The point is returned
		/// unchanged when the matrix cannot be inverted.
		/// </summary>
		private Point Unrotate(Point pt)
		{
			Matrix m = this.CalcPageRotation(0);

			if (m.IsInvertible)
			{
				m.Invert();
				Point[] p = new Point[] { pt };
				m.TransformPoints(p);
				return p[0];
			}

			return pt;
		}

		/// <summary>
		/// Full inverse of CalcPageTrsf, rotation and zoom together; for example, at zoom 2 with no
		/// turn, surface (200, 100) gives page (100, 50).
		/// </summary>
		internal Point PageToModelTrsf(Point pt)
		{
			Matrix m = this.CalcPageTrsf();

			if (m.IsInvertible)
			{
				m.Invert();
				Point[] p = new Point[] { pt };
				
				m.TransformPoints(p);

				return p[0];
			}

			return pt;
		}

		internal Point ModelToPageTrsf(Point pt)
		{
			Matrix m = this.CalcPageTrsf();
			Point[] p = new Point[] { pt };
			m.TransformPoints(p);
			return p[0];
		}

		/// <summary>
		/// Mouse down, in page units. With no annotation hit it clears the selected annotations,
		/// then either starts creating the chosen annotation type (left button, no form field
		/// below) or starts or clears a text selection. With a hit it selects the element, sets the
		/// cursor and sends click events, or runs a hyperlink and stops. The right button opens the
		/// context menu. Form fields get the click last, unless a live blackening covers the point.
		/// </summary>
		private void surface_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		    Point pt = new Point(e.X, e.Y);
		    pt = Unrotate(pt);

		    int x = Unscaled(pt.X);
		    int y = Unscaled(pt.Y);

		    // Any armed annotation tool is pointed at this page, whatever the viewer mode.
		    if (m_Viewer.AnnotationTypeId != AnnotationType.None)
		    {
                m_Viewer.AnnoEngine.PageCanvas = this;
		    }
		    // The form field is looked up once here; it decides below whether a click creates an
		    // annotation and whether the field gets the click.
		    IFormField field = ((_document.ViewerForm != null) ? _document.ViewerForm.HitTest(x, y, _data.PageNr) : null);
		    if ((m_Viewer.ViewerMode == ViewerMode.PanZoom) || (m_Viewer.ViewerMode == ViewerMode.Hand))
		    {
		        bool dummy = false;
		        clickedElement = HitTest(x, y, ref dummy);
		        if (clickedElement == null)
		        {
		            // A click on empty space drops every annotation selection.
		            m_Viewer.RemoveAllSelectedAnnotation(true);
		            if ((m_Viewer.AnnotationTypeId != AnnotationType.None) && (e.Button == MouseButtons.Left) && (field == null))
		            {
                        m_Viewer.AnnoEngine.PageCanvas = this;
		                m_Viewer.AnnoEngine.OnMouseDown(new PageCanvasEventArgs(x, y));
		            }
		            else
		            {
		                if (MouseButtons.Left == e.Button)
		                {
		                    // An existing selection (start X other than -1) is cleared before a
		                    // new one starts at this point.
		                    Point sp = m_Viewer.TextSelectionStartPoint;
		                    if (sp.X != -1)
		                    {
                                m_Viewer.ClearTextSelections();
		                    }

		                    m_Viewer.DuringTextSelection = true;
		                    m_Viewer.TextSelectionStartPoint = new Point(x, y);
		                    m_Viewer.TextSelectionStartPage = PageNr;
		                    m_Viewer.TextSelectionEndPoint = new Point(x, y);
		                    m_Viewer.TextSelectionEndPage = PageNr;
		                }
		                else
		                {
		                    Point tsp = m_Viewer.TextSelectionStartPoint;
		                    if (tsp.X != -1 || m_Viewer.TextHotSpot.Y != -1)
		                    {
		                        if (e.Button == MouseButtons.Left)
		                        {
		                            m_Viewer.ClearTextSelections();
		                        }
		                    }
		                }
		            }
		        }
		        else
		        {
		            // BackupPath runs before any drag or resize can change the element.
		            clickedElement.Renderer.BackupPath();

		            // Clicking an element ends a freehand drawing in progress.
		            if (m_Viewer.AnnoEngine.AnnoElement != null && m_Viewer.AnnotationTypeId == AnnotationType.Freehand)
		                m_Viewer.AnnoEngine.AnnoElement = null;
				
                    if ((e.Button == MouseButtons.Left) && (m_Viewer.AnnoEngine.FreetextEditor != null))
		            {
		                m_Viewer.AnnoEngine.AnnoElement = null;
		                m_Viewer.AnnoEngine.HandleFreetextLostFocus();
		            }

		            // ClickDownPoint is where a later drag is measured from; mouse up sets it back
		            // to (-1, -1) after a move.
		            clickedElement.Renderer.ClickDownPoint = new Point(x, y);
		            // Hyperlinks act on mouse down and are neither selected nor dragged;
		            // clickedElement is cleared so mouse move and mouse up leave it alone.
		            if (clickedElement.Type == AnnotationType.Hyperlink)
		            {
		                ((AnnotationHyperlinkRenderer) clickedElement.Renderer).DoAction();
		                clickedElement = null;
		                return;
		            }
		            else
		            {
		                // With nothing selected yet, the renderer draws its selection directly.
		                if (_document.SelectedAnnotations.Count == 0)
		                {
		                    clickedElement.Renderer.DrawSelection();
		                }

		                m_Viewer.AddSelectedAnnotation(clickedElement, true);

                        ChangeCursor(ref clickedElement, e.Button == MouseButtons.Left);

		                // One click sends Clicked and two send DoubleClicked; the right button
		                // also sends RightMouseClicked.
		                if (e.Clicks == 1)
		                {
		                    this.Viewer.SendAnnoElementEvent(AnnoEvent.Clicked, clickedElement);
		                }
		                else if (e.Clicks == 2)
		                {
		                    this.Viewer.SendAnnoElementEvent(AnnoEvent.DoubleClicked, clickedElement);
		                }
		                if (e.Button == MouseButtons.Right)
		                {
		                    this.Viewer.SendAnnoElementEvent(AnnoEvent.RightMouseClicked, clickedElement);
		                }
		            }
		        }

		        if (e.Button == MouseButtons.Right)
		        {
					// The context menu opens for an unfinished freehand shape and for any click on
					// empty space. For a clicked element it opens only when the viewer allows an
					// annotation right-click menu.
					if((m_Viewer.AnnotationTypeId == AnnotationType.Freehand) && (m_Viewer.AnnoEngine.AnnoElement != null))
					{
                        ShowAnnoContextMenu(new Point(x, y));
					}
		            else if (clickedElement != null)
		            {
		                if (this.Viewer.AnnotationsRightClickMenuEnabled)
		                {
                            ShowAnnoContextMenu(new Point(x, y));
		                }
		            }
		            else
		            {
                        ShowAnnoContextMenu(new Point(x, y));
		            }
		        }

		        if (_document.ViewerForm != null)
		        {
		            if (field != null)
		            {
		                // A form field under a live blackening is not opened from the covered
		                // part; the click ends here without raising OnPageCanvasMouseDown.
		                for (int il = 0; il < Layers.Count; ++il)
		                {
		                    for (int i = 0; i < Layers[il].Annotations.Count; ++i)
		                    {
		                        AnnotationElement annoTest = Layers[il].Annotations[i];
		                        if (annoTest.Type == AnnotationType.Blackening && annoTest.Status != ArchiveStatus.Deleted && annoTest.RedactType != AnnotationRedactType.Applied)
		                        {
		                            if (annoTest.Renderer.GetBoundingBox().Contains(x, y))
		                            {
		                                // Don't edit formfield, because it can have a blackening anno above it.
		                                // Open it with a click on the rest of the form field space.
		                                return;
		                            }
		                        }
		                    }
		                }
		            }

                    // Clicking a signature field in a changed document asks to save first. Cancel
                    // stops here; OK marks the field changed and saves.
                    if ((field != null) && field.IsSignature && _document.Changed != ChangedType.UnChanged)
		            {
                        if(m_Viewer.ShowMessageBox(MessageBoxId.BeforeSignSaveChangedDocumentQuestion, Properties.Resources.BeforeSignSaveChangedDocumentQuestion, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
						{
							return;
						}
		                field.Changed = true;
                        m_Viewer.Save();
		            }

		            // Focus is taken so that keys go to this canvas.
		            this.Focus();
		            if (m_Viewer.Formular.Editable && this.Document.IsFormfieldsFillingInEnabled)
		            {
		                if (_document.ViewerForm != null)
		                {
		                    _document.ViewerForm.HandleFieldClick(field, x, y);
		                    // HandleFieldClick can require a reload; after it, the method returns
		                    // without the field event or OnPageCanvasMouseDown.
		                    if (m_Viewer.NeedReload)
		                    {
		                        m_Viewer.ReloadAndRestoreScrollPositions();
		                        return;
		                    }
		                }
		                if (field != null)
		                {
		                    m_Viewer.SendFormElementEvent(FieldEvent.Clicked, field);
		                    field.OnMouseDown(x, y);
		                }
		            }
		        }
		    }

		    // Raised in any mode, unless a hyperlink, a blackened form field, a cancelled
		    // signature save or a reload returned earlier.
		    if (OnPageCanvasMouseDown != null)
		    {
		        OnPageCanvasMouseDown(this, new PageCanvasEventArgs(e.X, e.Y));
		    }
		    return;
		}

        /// <summary>
        /// Sets the menu item states for this click. Complete is enabled for an unfinished freehand
        /// shape, and Copy for a clicked element or selected text. Delete and Cut need a deletable
        /// element in a deletable layer of a document with editable annotations. Paste needs an
        /// annotation on the clipboard. The click point in page units goes into the Paste item's
        /// Tag for Popup_Paste.
        /// </summary>
        private void ShowAnnoContextMenu(Point point)
        {
            contextMenuStripAnno.Items["menuComplete"].Enabled = m_Viewer.AnnotationTypeId == AnnotationType.Freehand && m_Viewer.AnnoEngine.AnnoElement != null;
            contextMenuStripAnno.Items["menuCopy"].Enabled = clickedElement != null;
            if (contextMenuStripAnno.Items["menuCopy"].Enabled == false)
            {
                contextMenuStripAnno.Items["menuCopy"].Enabled = HasSelections;
            }
            contextMenuStripAnno.Items["menuDelete"].Enabled = clickedElement != null && clickedElement.Layer.DeleteEnabled && clickedElement.DeleteEnabled && _document.EditableAnnotations;
            contextMenuStripAnno.Items["menuCut"].Enabled = contextMenuStripAnno.Items["menuDelete"].Enabled;
            contextMenuStripAnno.Items["menuPaste"].Enabled = Clipboard.ContainsData("EvteViaAnno") && _document.EditableAnnotations;
            contextMenuStripAnno.Items["menuPaste"].Tag = point;
            contextMenuStripAnno.Show(Cursor.Position); 
        }

        /// <summary>
        /// Converts page units to surface pixels, rounded. Unscaled is the inverse; for example,
        /// 100 pixels at zoom 1.5 give 67 page units.
        /// </summary>
        private int Scaled(int p_Value)
        {
            return (int)Math.Round(p_Value * m_Viewer.ZoomFactor);
        }

        private int Unscaled(int p_Value)
        {
            return (int)Math.Round(p_Value / m_Viewer.ZoomFactor, 0);
        }

		internal Rectangle UnscaledRect(Rectangle p_Rect, float scale)
        {
			Rectangle unscaledRect = new Rectangle((int)Math.Round(p_Rect.X / scale, 0),
													(int)Math.Round(p_Rect.Y / scale, 0),
													(int)Math.Round(p_Rect.Width / scale, 0),
													(int)Math.Round(p_Rect.Height / scale, 0));
			return unscaledRect;
		}
        internal Rectangle UnscaledRect(Rectangle p_Rect) {
            return UnscaledRect(p_Rect, (float)this.ZoomFactor);
        }

        /// <summary>
        /// The rectangle versions of the transforms go through Global.TransformRect; when the
        /// matrix cannot be inverted, the rectangle comes back unchanged.
        /// </summary>
        internal Rectangle ModelToPageTrsf(Rectangle p_Rect)
        {
            return Global.TransformRect(p_Rect, CalcPageTrsf());
        }

        internal Rectangle PageToModelTrsf(Rectangle p_Rect)
        {
            Matrix m2 = CalcPageTrsf();
            if (m2.IsInvertible)
            {
                m2.Invert();
                return Global.TransformRect(p_Rect, m2);
            }

            return p_Rect;
        }

        /// <summary>
        /// Marshals to the UI thread when needed, so converter and timer callbacks can call
        /// Refresh.
        /// </summary>
        public override void Refresh()
        {
            if (this.InvokeRequired)
            {
                // We are from another thread, have to call it via this.Invoke
                RefreshDelegate myDelegate = new RefreshDelegate(this.Refresh);
                this.Invoke(myDelegate, null);
                return;
            }
            base.Refresh();
        }

		delegate void NoParamDelegate();

		/// <summary>
		/// Mouse move. When the pointer has left this canvas while it keeps receiving the events,
		/// as during a drag, the event is converted to the coordinates of the sibling page under
		/// the pointer and handled there, so a text selection can run across pages. Otherwise the
		/// handler drags the clicked element or tracks hovering. Hovering covers enter and leave
		/// events, the cursor, hyperlink tooltips, the text selection end, the form-field cursor
		/// and the text I-beam.
		/// </summary>
		internal void surface_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		    if (!this.ClientRectangle.Contains(new Point(e.X, e.Y)))
		    {
		        Point methodePosition = this.PointToScreen(new Point(e.X, e.Y));
		        Point inScrollingAreaPosition = m_Viewer.ScrollingArea.PointToClient(methodePosition);
		        Control controlToSend = m_Viewer.ScrollingArea.GetChildAtPoint(inScrollingAreaPosition);
		        // Only another PageCanvas gets the forwarded event; the type check compares full
		        // type names.
		        if (controlToSend != null && controlToSend.GetType().FullName == this.GetType().FullName && controlToSend != this)
		        {
		            Point inControlPos = controlToSend.PointToClient(methodePosition);
		            MouseEventArgs evToSend = new MouseEventArgs(e.Button, e.Clicks, inControlPos.X, inControlPos.Y, e.Delta);
		            ((PageCanvas) controlToSend).surface_MouseMove(sender, evToSend);
		            return;
		        }
		    }

		    // A canvas not yet placed in the viewer ignores moves.
		    if (this.Parent == null) return;

		    Point pt = new Point(e.X, e.Y);
		    pt = Unrotate(pt);

		    int x = Unscaled(pt.X);
		    int y = Unscaled(pt.Y);

		    if (OnPageCanvasMouseMove != null)
		    {
		        OnPageCanvasMouseMove(this, new PageCanvasEventArgs(e.X, e.Y));
		    }
		    if ((m_Viewer.ViewerMode == ViewerMode.PanZoom) || ((m_Viewer.ViewerMode == ViewerMode.Hand) && (!m_Viewer.IsPanning())))
		    {
		        // Dragging needs a movable element in an editable layer and document, the left
		        // button on a hit part, and either permission to modify annotations, the owner
		        // password or no permissions object at all.
		        if ((clickedElement != null) && clickedElement.Layer.EditEnabled && clickedElement.MoveEnabled && _document.EditableAnnotations)
		        {
		            if ((e.Button == MouseButtons.Left) && (clickedElement.AnnoHit != AnnotationHit.None) && clickedElement.MoveEnabled)
		            {
		                if ((_document.DocPermissions == null) || _document.DocPermissions.ModifyAnnotations || _document.HasOwnerPassword)
		                {
                            ChangeCursor(ref clickedElement, e.Button == MouseButtons.Left);
		                    // The ribbon shows the drag outline; the move itself is applied on
		                    // mouse up.
		                    clickedElement.Renderer.DrawRibbonRectangle(new Point(x, y));
		                    return;
		                }
		            }
		        }
		        else
		        {
		            bool canChangeDocumentCursor = true;

		            // Only when left mouse button is pressed, form fields are transparent
		            if (clickedElement == null)
		            {
                        // Hover tracking runs only while nothing is clicked.
                        bool resize = false;
                        AnnotationElement overElement = HitTest(x, y, ref resize);
				        if(overElement != null) 
                        {
                            if(m_MouseAnnotationElement != overElement) {
                                this.Viewer.SendAnnoElementEvent(AnnoEvent.MouseEnter, overElement);
                                m_MouseAnnotationElement = overElement;
                            }
                        } else if(m_MouseAnnotationElement != null) {
                            this.Viewer.SendAnnoElementEvent(AnnoEvent.MouseLeave, m_MouseAnnotationElement);
                            m_MouseAnnotationElement = null;
                        
                        }

                        if (overElement != null)
				        {
                            if (overElement.Visible)
                            {
                                ChangeCursor(ref overElement, e.Button == MouseButtons.Left);
                                canChangeDocumentCursor = false;
                            }
					        // Hyperlinks get a tooltip shown at once and kept up; once the pointer
					        // is over no annotation, it is turned off.
					        if (overElement.Type == AnnotationType.Hyperlink)
					        {
						        // show tooltip
						        if(_tp == null) {
							        _tp = new ToolTip();
							        _tp.AutoPopDelay = 0;
							        _tp.InitialDelay = 0;
							        _tp.ReshowDelay = 0;
							        _tp.UseAnimation = false;
							        _tp.ShowAlways = true;
						        }
						        _tp.Active = true;
						        ((AnnotationHyperlinkRenderer)overElement.Renderer).ShowToolTip(_tp);
					        }
				        }
				        else
				        {
                            if(_tp != null && _tp.Active)
                                _tp.Active = false;
                        }

				        // A text selection in progress follows the pointer.
				        if (m_Viewer.DuringTextSelection)
				        {	
					        UpdateSelectionPoints(x, y);
				        }
                    }

		            // A form field under the pointer takes the cursor over text and tools.
		            if (m_Viewer.Formular.Editable && this.Document.IsFormfieldsFillingInEnabled)
		            {
		                if (_document.ViewerForm != null)
		                {
		                    IFormField field = _document.ViewerForm.HitTest(x, y, _data.PageNr);
		                    if (field != null)
		                    {
		                        canChangeDocumentCursor = false;
		                        ChangeCursor(field);
		                    }
		                    else
		                    {
		                        m_CursorField = null;
		                    }
		                }
		            }

		            // When no annotation or field claims the cursor, it follows the annotation
		            // tool or, without one, whether text is under the pointer.
		            if (canChangeDocumentCursor)
		            {
		                if (m_Viewer.AnnotationTypeId != AnnotationType.None)
		                    m_Viewer.SetAnnoCursor(m_Viewer.AnnotationTypeId);
		                else
		                {
		                    m_Viewer.OverText = CheckOverText(x, y);
		                    if (m_Viewer.OverText)
		                    {
		                        if (m_Viewer.Cursor != Cursors.IBeam)
		                        {
		                            m_Viewer.SetDefaultCursor();
		                        }
		                    }
		                    else
		                    {
		                        if (m_Viewer.Cursor == Cursors.IBeam)
		                            m_Viewer.SetDefaultCursor();
		                    }
		                }
		            }
		        }
		    }
		}

		/// <summary>
		/// Clamps the end point to the page: x of -15 becomes 0, and 900 becomes 595 on a 595-wide
		/// page. It then sets the point as the selection end and repaints only when the last text
		/// run asks for it.
		/// </summary>
		private void UpdateSelectionPoints(int x, int y)
		{
			x = Math.Max(0, x);
			x = Math.Min(NonScaledPageWidth, x);
			y = Math.Max(0, y);
			y = Math.Min(NonScaledPageHeight, y);

			m_Viewer.TextSelectionEndPage = PageNr;
			m_Viewer.TextSelectionEndPoint = new Point(x, y);

			if (m_Viewer.lastOverText != null && m_Viewer.lastOverText.NeedToRedraw(m_Viewer, PageNr))
			{						
				Refresh();
			}
		}
		
			
		/// <summary>
		/// Checks the run found last first, then scans the page's runs and caches the first hit on
		/// the viewer. Errors count as not over text.
		/// </summary>
		private bool CheckOverText(int x, int y)
		{
			try
			{
				if ((m_Viewer.lastOverText != null) && (m_Viewer.lastOverText.Pos.Contains(x, y)))
				{
					return true;
				}
				else
				{
					foreach (TextViewBase tvb in textViewBaseList)
					{
						if (tvb.Pos.Contains(x, y))
						{
							m_Viewer.lastOverText = tvb;
							return true;
						}
					}
					return false;
				}
			}
			catch (Exception ex)
			{
				Logger.GetGUILogger().Error("CheckOverText", ex);
				return false;
			}
		}
			

		/// <summary>
		/// Mouse up. It finishes annotation creation, applies a drag or resize of the clicked
		/// element, ends a text selection, releases the clicked element and passes the release to a
		/// form field. A freetext is only changed from its inner part; a drag from its border is
		/// not applied here.
		/// </summary>
		private void surface_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		    Point pt = new Point(e.X, e.Y);
		    pt = Unrotate(pt);

		    int x = Unscaled(pt.X);
		    int y = Unscaled(pt.Y);
			// Annotation creation does not get the release while a form field is being edited.
			bool formFieldEdited = m_Viewer.ViewerForm.CurrentEditField != null;
			if(OnPageCanvasMouseUp != null)
			{
				OnPageCanvasMouseUp(this, new PageCanvasEventArgs(e.X, e.Y));
			}

			if ((m_Viewer.AnnotationTypeId != AnnotationType.None) && (e.Button == MouseButtons.Left) && !formFieldEdited)
			{
                m_Viewer.AnnoEngine.PageCanvas = this;
                m_Viewer.AnnoEngine.OnMouseUp(new PageCanvasEventArgs(x, y));
			}

			if ((m_Viewer.ViewerMode == ViewerMode.PanZoom) || ((m_Viewer.ViewerMode == ViewerMode.Hand) && (!m_Viewer.IsPanning())))
			{
				if ((clickedElement != null) && clickedElement.Layer.EditEnabled && clickedElement.MoveEnabled && (clickedElement.AnnoHit != AnnotationHit.None) && _document.EditableAnnotations
					&& ((_document.DocPermissions == null) || _document.DocPermissions.ModifyAnnotations || _document.HasOwnerPassword))
				{
					if (e.Button == MouseButtons.Left)
					{
						if (clickedElement.Type != AnnotationType.Freetext || (clickedElement.Type == AnnotationType.Freetext && clickedElement.AnnoHit == AnnotationHit.InnerHit))
						{
							// Resize returns whether anything changed; only then is the document
							// marked changed, the page repainted and Moved sent.
							bool ok = clickedElement.Renderer.Resize(new Point(x , y));
							if (ok)
							{
								_document.Changed |= ChangedType.Annotations;
								Refresh();
								clickedElement.Renderer.ClickDownPoint = new Point(-1, -1);
								this.Viewer.SendAnnoElementEvent(AnnoEvent.Moved, clickedElement);
                                clickedElement.GotModified();
							}
						}
					}
					// The view scrolls to the element after every drag attempt, whether or not it
					// changed.
					_document.ScrollToAnnotation(clickedElement);
				}
				else
				{
					if (m_Viewer.DuringTextSelection)
					{
						m_Viewer.DuringTextSelection = false;
					}					
				}
			}

			// The clicked element is released on every mouse up so that later moves do not drag
			// it.
			if (clickedElement != null)
			{
				clickedElement.AnnoHit = AnnotationHit.None;
				clickedElement = null;
			}

			if (_document.ViewerForm != null)
			{
				IFormField field = _document.ViewerForm.HitTest(x, y, _data.PageNr);
				if (field != null)
				{
					field.OnMouseUp(x, y);
				}
			}

			m_Viewer.SetDefaultCursor();
        }

        /// <summary>
        /// Chooses the cursor for the part of the element under the pointer. Hyperlinks get a hand,
        /// corners and vertices diagonal arrows, borders horizontal or vertical arrows (not for
        /// stamps and lines), and the inside four-way arrows. A freetext only changes the cursor
        /// for its inner part, and an immovable element never does. An arrow is used while a
        /// freehand shape is being drawn with the left button down. Any other part leaves the
        /// cursor as it is.
        /// </summary>
        private void ChangeCursor(ref AnnotationElement p_AnnoElement, bool mouseLeftButtonPressed)
        {
            if (p_AnnoElement.Type == AnnotationType.Freetext && p_AnnoElement.AnnoHit != AnnotationHit.InnerHit)
            {
                return;
            }
            if (p_AnnoElement == null || !p_AnnoElement.MoveEnabled)
                return;
            
            if (mouseLeftButtonPressed && m_Viewer.AnnoEngine.FreeHandAnnotationDuringCreation())
            {
                m_Viewer.Cursor = Cursors.Arrow;
                return;
            }

            if (p_AnnoElement.Type == AnnotationType.Hyperlink)
            {
                m_Viewer.Cursor = Cursors.Hand;
                return;
            }

            if (p_AnnoElement.AnnoHit == AnnotationHit.LeftCornerHit ||
                p_AnnoElement.AnnoHit == AnnotationHit.RightCornerHit ||
                p_AnnoElement.AnnoHit == AnnotationHit.VertexHit)
            {
                m_Viewer.Cursor = Cursors.SizeNESW;
                return;
            }

            if ((p_AnnoElement.Type != AnnotationType.Stamp && p_AnnoElement.Type != AnnotationType.Line) &&
                (p_AnnoElement.AnnoHit == AnnotationHit.LeftBorderHit || p_AnnoElement.AnnoHit == AnnotationHit.RightBorderHit)
               ) 
            {
                m_Viewer.Cursor = Cursors.SizeWE;
                return;
            }

            if ((p_AnnoElement.Type != AnnotationType.Stamp && p_AnnoElement.Type != AnnotationType.Line) &&
                (p_AnnoElement.AnnoHit == AnnotationHit.LowerBorderHit || p_AnnoElement.AnnoHit == AnnotationHit.UpperBorderHit)
               )
            {
                m_Viewer.Cursor = Cursors.SizeNS;
                return;
            }

            if ( p_AnnoElement.AnnoHit == AnnotationHit.InnerHit ) 
            {
                m_Viewer.Cursor = Cursors.SizeAll;
            }

            return;
        }


		private void ChangeCursor(IFormField p_Field)
		{
			if (m_CursorField != p_Field)
			{
				Viewer.Cursor = Cursors.Hand;
				m_CursorField = p_Field;
			}
		}

        /// <summary>
        /// Hands meta objects found in metafile records to the document together with this canvas;
        /// events without one are ignored.
        /// </summary>
        private void ViewMetafile_OnHandleRecord(object sender, ViewMetafileRecordEventArgs pe)
        {
            if (pe == null)
                return;
            if (pe.MetaObject != null)
            {
                _document.HandleMetaObjectFromCommentRecord(pe.MetaObject, this);
            }
        }

        // only test in active layer the first time
        // -> give priority to active layer
        private AnnotationElement HitTest(int p_x, int p_y, ref bool p_doResize)
        {
            // The active layer is searched first, so its elements win over overlapping ones in
            // other layers. Within a layer the list is walked backwards, so the element painted
            // last, on top, is found first. Hidden layers and elements, deleted ones and those on
            // other pages are skipped. p_doResize is set by each renderer's Contains call.
            p_doResize = false;
            if (ActiveLayer == null)
                return null;

            if (ActiveLayer.Visible)
            {
                for (int i = ActiveLayer.Annotations.Count - 1; i >= 0; --i)
                {
                    if (ActiveLayer.Annotations[i] != null && ActiveLayer.Annotations[i].Page == PageNr
                        && ActiveLayer.Annotations[i].Status != ArchiveStatus.Deleted
                        && ActiveLayer.Annotations[i].Renderer.Contains(p_x, p_y, ref p_doResize)
                        && ActiveLayer.Annotations[i].Visible)
                    {
                        return ActiveLayer.Annotations[i];
                    }
                }
            }
			if (Layers != null)
			{
				for (int il = Layers.Count - 1; il >= 0; il--)
				{
					if((Layers[il] != ActiveLayer)  && Layers[il].Visible)
					{
						for (int i = Layers[il].Annotations.Count - 1; i >= 0; --i)
						{
							if ((Layers[il].Annotations[i].Page == PageNr)  && Layers[il].Annotations[i].Renderer.Contains(p_x, p_y, ref p_doResize) && Layers[il].Annotations[i].Visible && Layers[il].Annotations[i].Status != ArchiveStatus.Deleted)
							{
								return Layers[il].Annotations[i];
							}
						}
					}
				}
			}
            return null;
		}
		#endregion

		#region Internal Properties

		internal string LabelText
		{
			set { labelText.Text = value; }
		}

		internal bool	InfoPanelVisible
		{
			get { return m_ShowInfoPanel; }
			set	{ m_ShowInfoPanel = value; labelText.Visible = m_ShowInfoPanel; }
		}

		internal bool	OcrStarted
		{
			get {return _ocrStarted; }
			set {_ocrStarted = value; }
		}

		/// <summary>
		/// Only a change from false to true does anything: it sets the flag and runs Init. Setting
		/// false, or true again, is ignored.
		/// </summary>
		internal bool Converted
		{
			set
				{
					if (!_converted)
					{ 
						if (value)
						{
							_converted = value;
							Init();
						}
					}
				}
			get { return _converted; }
		}

		internal int ScaledWidth()
        {
            return ScaledWidth(m_Viewer.ZoomFactor);
		}
		internal int ScaledHeight()
        {
            return ScaledHeight(m_Viewer.ZoomFactor);
		}

		/// <summary>
		/// Page width in pixels at p_Scale, truncated; a landscape page reports its turned width
		/// through NonScaledPageWidth.
		/// </summary>
		internal int ScaledWidth(float p_Scale)
		{
		    return (int)(NonScaledPageWidth * p_Scale);
		}
		internal int ScaledWidthWithMargins(float p_Scale)
		{
			return (int)(NonScaledPageWidth * p_Scale)  + this.Margin.Left + this.Margin.Right;
		}

		internal int ScaledHeight(float p_Scale)
		{
		    return (int)(NonScaledPageHeight * p_Scale);
		}
		internal int ScaledHeightWithMargins(float p_Scale)
		{
			return (int)(NonScaledPageHeight * p_Scale) + this.Margin.Top + this.Margin.Bottom;
		}


		internal int LocationY
		{
			get { return _locationY; }
			set
				{
					_locationY = value;
				}
		}

		/// <summary>
		/// Displayed width, which on a landscape page is the stored height.
		/// </summary>
		internal int NonScaledPageWidth
		{
			get
				{
				    if (!IsLandscape())
				        return _NonScaledPageWidth;
				    return _NonScaledPageHeight;
				}
			set { _NonScaledPageWidth = value; }
		}

		/// <summary>
		/// Copies every annotation on this page into new layers, one per source layer that has any.
		/// Layers with none are left out, and the copies sit in fresh AnnotationLayer objects, not
		/// the document's.
		/// </summary>
		internal List<AnnotationLayer> GetAnnotationsForThisPage()
		{
			List<AnnotationLayer> annolayersWithoutAnnosOfThisPage = new List<AnnotationLayer>();

			foreach (AnnotationLayer layer in Layers)
			{
				AnnotationLayer annoLayer = null;
				foreach (AnnotationElement elem in layer.Annotations)
				{
					if (elem.Page == PageNr)
					{
						if (annoLayer == null)
							annoLayer = new AnnotationLayer();

						annoLayer.Annotations.Add(elem.Copy());
					}
				}
				if (annoLayer != null)
					annolayersWithoutAnnosOfThisPage.Add(annoLayer);
			}

			return annolayersWithoutAnnosOfThisPage;

		}

		/// <summary>
		/// Resolution of the metafile or of the loaded image; 0 while a raster page has no image
		/// loaded.
		/// </summary>
		internal float SourceFileHorizontalResolution
		{
			get
			{
				if (!IsMetaFile())
				{
					if (m_Image == null)
						return 0;
					return m_Image.HorizontalResolution;
				}
				else
					return m_ViewMetaFile.HorizontalResolution;
			}
		}

		internal float SourceFileVerticalResolution
		{
			get
			{
				if (!IsMetaFile())
				{
					if (m_Image == null)
						return 0;
					return m_Image.VerticalResolution;
				}
				else
					return m_ViewMetaFile.VerticalResolution;
			}
		}

		internal int NonScaledPageHeight
		{
			get
				{
				    if (!IsLandscape())
				        return _NonScaledPageHeight;
				    return _NonScaledPageWidth;
				}
			set { _NonScaledPageHeight = value; }
		}

	
	   
		/// <summary>
		/// Stored width; when it is 0, the width is derived from the image or metafile width and
		/// resolution through Global.CalcXFromTwips and written into the data. It stays 0 while
		/// neither is loaded.
		/// </summary>
		private int _NonScaledPageWidth
		{
			get 
			{
				if (_data.NonScaledPageWidth != 0)
					return _data.NonScaledPageWidth;
				if (IsMetaFile())
				{
					_data.NonScaledPageWidth = (int)Math.Round(Global.CalcXFromTwips(ImageWidth, m_ViewMetaFile.HorizontalResolution), 0);
				}
				else if (m_Image != null)
				{
					_data.NonScaledPageWidth = (int)Math.Round(Global.CalcXFromTwips(ImageWidth, m_Image.HorizontalResolution), 0);
				}
                return _data.NonScaledPageWidth;
			}
			set { _data.NonScaledPageWidth = value; }
		}

		/// <summary>
		/// Same for the height, except that a PDF page returns the stored value even when it is 0.
		/// </summary>
		private int _NonScaledPageHeight
		{
			get 
			{
				if ((_data.NonScaledPageHeight != 0) || MimeType == MimeType.PDF)
					return _data.NonScaledPageHeight;
				if (IsMetaFile())
				{
					_data.NonScaledPageHeight = (int)Math.Round(Global.CalcYFromTwips(ImageHeight, m_ViewMetaFile.VerticalResolution), 0);
				}
				else if (m_Image != null)
				{
					_data.NonScaledPageHeight = (int)Math.Round(Global.CalcYFromTwips(ImageHeight, m_Image.VerticalResolution), 0);
				}
                return _data.NonScaledPageHeight;
			}
			set { _data.NonScaledPageHeight = value; }
		}

		internal MimeType MimeType
		{
			get { return _data.MimeType; }
		}

		internal int NonScaledPageWidthWithPadding
		{
			get { return NonScaledPageWidth + (this.Padding.Left + this.Padding.Right); }
		}

		internal int NonScaledPageHeightWithPadding
		{
			get { return NonScaledPageHeight + (this.Padding.Top + this.Padding.Bottom);}
		}

		/// <summary>
		/// The label height counts only while the panel is shown; ResizeCanvas and SetBounds add it
		/// to the page height.
		/// </summary>
		internal int InfoHeight
		{
			get 
			{
				if (!m_ShowInfoPanel)
					return 0;

				return labelText.Height;
			}
		}

		internal Control Surface
		{
			get { return surface; }
		}

		// Mono's Invalidate(true) reaches only the direct children, so the viewer's repaint of
		// its page canvases did not reach the surface that draws the page and its annotations.
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			base.OnInvalidated(e);
			surface.Invalidate();
		}

		internal List<AnnotationLayer> Layers
		{
			get { return _document.Layers; }
		}

		internal AnnotationLayer ActiveLayer
		{
			get { return _document.ActiveLayer; }
		}

		internal IAnnotationElement ActiveElement
		{
			get { return _document.SelectedAnnotations[0]; }
		}

		internal int PageNr
		{
			get { return _data.PageNr; }
			set 
			{ 
				_data.PageNr = value;
				LabelText = "(" + _data.PageNr + ")";
			
			}
		}

		internal bool Hidden
		{
			get { return _data.Hidden; }
			set { _data.Hidden = value; }
		}
		
		internal float ZoomFactor
		{
			get {return m_Viewer.ZoomFactor; }
		}

		internal Viewer Viewer
		{
			get {return m_Viewer; }
		}

		internal Document Document
		{
			get { return _document; }
		}



		/// <summary>
		/// Pixel height of the source, read lazily from the metafile or image and cached; 0 while
		/// neither is available. The setter can override it.
		/// </summary>
		internal int ImageHeight
		{
            get
            {
                if (m_ImageHeight != 0)
                    return m_ImageHeight;
                if (IsMetaFile())
                {
                    m_ImageHeight = m_ViewMetaFile.Size.Height;
                }
                else if (m_Image != null)
                {
                    m_ImageHeight = m_Image.Height;
                }
                return m_ImageHeight;
            }
			set { m_ImageHeight = value; }
		}

		internal int ImageWidth
		{
            get
            {
                if (m_ImageWidth != 0)
                    return m_ImageWidth;
                if (IsMetaFile())
                {
                    m_ImageWidth = m_ViewMetaFile.Size.Width;
                }
                else if (m_Image != null)
                {
                    m_ImageWidth = m_Image.Width;
                }
                return m_ImageWidth;
            }
			set { m_ImageWidth = value; }
		}

		internal ViewMetafile Metafile
		{
			get { return m_ViewMetaFile; }
			set { m_ViewMetaFile = value; }
		}

		internal Bitmap  Image
		{
			get { return m_Image; }
			set { m_Image = value; }
		}

		/// <summary>
		/// Takes stationery metafiles that are already built, tells the document and repaints; it
		/// always returns true.
		/// </summary>
		internal bool ApplyStationery(ViewMetafile stationery, ViewMetafile basic)
		{
		    m_StationeryMetafile = stationery;
            m_StationeryMetafileBasic = basic;
            _document.StationeryChanged();
            Refresh();
            return true;
		}

        /// <summary>
        /// Clears both stationery metafiles and the page's stationery page and file; no repaint is
        /// made here.
        /// </summary>
        internal bool RemoveStationery()
        {
            m_StationeryMetafile = null;
            m_StationeryMetafileBasic = null;
            Data.StationeryPaperPage = 0;
            Data.StationeryPaperFilename = "";
            return true;
        }

		internal ViewMetafile StationeryMetafile
		{
		    get { return m_StationeryMetafile; }
		}

        internal ViewMetafile StationeryMetafileBasic
        {
            get { return m_StationeryMetafileBasic; }
        }

		internal Bitmap  EmfImage
		{
			get { return m_Bitmap; }
			set { m_Bitmap = value; }
		}

		public float BufferScale
		{
			get { return m_BufferScale; }
			set { m_BufferScale = value; }
		}

		internal BufferedGraphics  ManagedBackBuffer
		{
			get { return m_ManagedBackBuffer; }
			set { m_ManagedBackBuffer = value; }
		}

		internal string DocumentFilename
		{
			get { return _data.DocumentFileName; }
			set { _data.DocumentFileName = value; }
		}

		internal int OriginPageNr
		{
			get { return _data.OriginPageNr; }
			set { _data.OriginPageNr = value; }
		}

		internal PageCanvasData Data
		{
			get { return _data; }
		}

		/// <summary>
		/// Deletes through the viewer, which hands back the removed elements, and disposes them;
		/// with annotations not editable it does nothing. Called from the menu and the Delete key.
		/// </summary>
		private void Popup_Delete(object sender, EventArgs e)
		{
			if (!_document.EditableAnnotations)
			{
				return;
			}

            List<AnnotationElement> copyList;
			m_Viewer.DeleteSelectedAnnotation(out copyList);

            foreach (AnnotationElement anno in copyList)
            {
                anno.Dispose();
            }
			
		}

        /// <summary>
        /// Builds the stationery from the page data; an empty file string or a page number below 1
        /// removes it instead. The basic file becomes a comments-only metafile played once into a
        /// small throwaway bitmap, then the stationery page itself is opened for drawing. Errors
        /// are logged and give false.
        /// </summary>
        internal bool CreateStationeryMetafile()
        {
            bool result = true;
            try
            {
                if (String.IsNullOrEmpty(_data.StationeryMetafileString) || _data.StationeryPaperPage < 1)
                {
                    RemoveStationery();
                }
                else
                {
                    m_StationeryMetafileBasic = new ViewMetafile(_data.StationeryMetafileBasicString, 0, m_Viewer, m_Viewer.RenderMode);
                    StationeryMetafileBasic.CommentsOnly = true;
                    StationeryMetafileBasic.handleRecordDelegate += new ViewMetafileRecordEventHandler(ViewMetafile_OnHandleRecord);
                    
                    var bitmapTemp = new Bitmap(10, 10, PixelFormat.Format24bppRgb);

                    using (var graphicsTemp = Graphics.FromImage(bitmapTemp))
                    {
                        StationeryMetafileBasic.DrawImage(
                            graphicsTemp,
                            new Rectangle(0, 0, 100, 100),
                            null,
                            false,
                            _document.FontCache,
                            this,
                            false);
                    }
                    bitmapTemp.Dispose();

                    m_StationeryMetafile = new ViewMetafile(_data.StationeryMetafileString, _data.StationeryPaperPage, m_Viewer, m_Viewer.RenderMode);
                    StationeryMetafile.CommentsOnly = false;
                    StationeryMetafile.handleRecordDelegate += new ViewMetafileRecordEventHandler(ViewMetafile_OnHandleRecord);
                   
                }
            }
            catch(Exception exp)
            {
                result = false;
                Logger.GetGUILogger().Error("HandleMetaObject: ", exp);
            }
            return result;
        }

		#endregion

        private void Popup_Copy(object sender, EventArgs e)
        {
            Copy();
        }

        private void Popup_Cut(object sender, EventArgs e)
        {
            Cut();
        }

        /// <summary>
        /// Writes the active element as XML to the clipboard together with this canvas's window
        /// handle, and remembers the element. The element stays until a paste sends CI_CUT_MESSAGE
        /// back. Empty XML clears the clipboard entry and forgets the element. Requires editable
        /// annotations and a selection.
        /// </summary>
        internal bool Cut()
        {
            if (!_document.EditableAnnotations || _document.SelectedAnnotations.Count == 0)
            {
				return false;
			}

			string text = m_Viewer.AnnoEngine.CreateXmlFromAnnotation(ActiveElement as AnnotationElement);
		
			if (!String.IsNullOrEmpty(text) && text.Length > 0)
			{
				// Store (temporarily) the AnnotationElement that was cut.
                _cutElement = ActiveElement as AnnotationElement;
				Refresh();

				// Save the Xml-String in clipboard.
				AnnoClipboardData cbData = new AnnoClipboardData();
                cbData.Handle = this.Handle;
				cbData.xml = text;
				Clipboard.SetData("EvteViaAnno", cbData);
			}
			else
			{
				_cutElement = null;
				if (Clipboard.ContainsData("EvteViaAnno"))
				{
					Clipboard.Clear();
				}
				return false;
			}

			return true;
        }

        /// <summary>
        /// Writes the active element's XML without a handle, so pasting leaves the original in
        /// place; elements that cannot be deleted are not copied. Without a selected annotation,
        /// the viewer copies the selected text instead.
        /// </summary>
        internal bool Copy()
        {
            if (m_Viewer.SelectedAnnotations.Count > 0)
            {
                _cutElement = null;
                if (!ActiveElement.DeleteEnabled)
                {
                    return false;
                }

                string text = m_Viewer.AnnoEngine.CreateXmlFromAnnotation(ActiveElement as AnnotationElement);
        
                if (!String.IsNullOrEmpty(text)) 
                {
                    // Save the Xml-String into clipboard.
                    AnnoClipboardData cbData = new AnnoClipboardData();
                    cbData.xml = text;
                    Clipboard.SetData("EvteViaAnno", cbData);
                }
                else
                {
                    if (Clipboard.ContainsData("EvteViaAnno"))
                    {
                        Clipboard.Clear();
                    }
                    return false;
                }
            }
			else
			{
				return m_Viewer.CopySelectedText();
			}

			return true;
        }

		/// <summary>
		/// Each run that yields text hands its selection rectangle to the next, starting from an
		/// empty one; the result is true when any run yielded text.
		/// </summary>
		internal bool ExtractSelectedText(ref string text, ref string textHTML)
		{
			bool ret = false;
			Rectangle copyRect = new Rectangle(0, 0, 0, 0);
			for(int i = 0; i < textViewBaseList.Count; i ++)
			{
				if(textViewBaseList[i].ExtractText(copyRect, ref text, ref textHTML, m_Viewer, PageNr))
				{
					copyRect = textViewBaseList[i].SelectionRect;
					ret = true;
				}
			}
			return ret;
		}

        /// <summary>
        /// Delete and Ctrl+C, X, V and A are handled here. Arrow keys move every selected
        /// annotation by one page unit, or go to the viewer when none is selected; all other keys
        /// go to the viewer.
        /// </summary>
        private void PageCanvas_OnKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Delete:
                    Popup_Delete(null, null);
                    e.Handled = true;
                    break;
                case Keys.Up:
                    if (m_Viewer.SelectedAnnotations.Count > 0)
                    {
                        foreach (Alvavex.EvteVia.Annotation.AnnotationElement anno in m_Viewer.SelectedAnnotations)
                        {
                            anno.Renderer.Move(0, -1);
                        }
                        e.Handled = true;
                        break;
                    }
                    m_Viewer.HandleKeyEvent(e);
                    break;
                case Keys.Down:
                    if (m_Viewer.SelectedAnnotations.Count > 0)
                    {
                        foreach (Alvavex.EvteVia.Annotation.AnnotationElement anno in m_Viewer.SelectedAnnotations)
                        {
                            anno.Renderer.Move(0, 1);
                        }
                        e.Handled = true;
                        break;
                    }
                    m_Viewer.HandleKeyEvent(e);
                    break;
                case Keys.Left:
                    if (m_Viewer.SelectedAnnotations.Count > 0)
                    {
                        foreach (Alvavex.EvteVia.Annotation.AnnotationElement anno in m_Viewer.SelectedAnnotations)
                        {
                            anno.Renderer.Move(-1, 0);
                        }
                        e.Handled = true;
                        break;
                    }
                    m_Viewer.HandleKeyEvent(e);
                    break;
                case Keys.Right:
                    if (m_Viewer.SelectedAnnotations.Count > 0)
                    {
                        foreach (Alvavex.EvteVia.Annotation.AnnotationElement anno in m_Viewer.SelectedAnnotations)
                        {
                            anno.Renderer.Move(1, 0);
                        }
                        e.Handled = true;
                        break;
                    }
                    m_Viewer.HandleKeyEvent(e);
                    break;
				case (Keys.C | Keys.Control):
                    Copy();
                    e.Handled = true;
                    break;
                case (Keys.X | Keys.Control):
                    Cut();
                    e.Handled = true;
                    break;
                case (Keys.V | Keys.Control):
                    Paste();
                    e.Handled = true;
                    break;
                case (Keys.A | Keys.Control):
                    m_Viewer.SelectAllText();
                    e.Handled = true;
					break;
                default:
                    m_Viewer.HandleKeyEvent(e);
                    break;
            }
        }

        /// <summary>
        /// The menu stored the point in page units, and Paste divides by the zoom, so the point is
        /// scaled back to surface pixels first. For example, (50, 40) at zoom 2 goes in as (100,
        /// 80) and comes out as (50, 40).
        /// </summary>
        private void Popup_Paste(object sender, EventArgs e)
        {
            Point oldPos = (Point)((ToolStripItem)sender).Tag;
            // the menu keeps the model point; Paste takes a point on the surface
            Paste(new Point(Scaled(oldPos.X), Scaled(oldPos.Y)));
        }

		/// <summary>
		/// Pastes at the mouse position, taken relative to the canvas.
		/// </summary>
		internal bool Paste()
		{
            return Paste(this.PointToClient(System.Windows.Forms.Cursor.Position));
		}

		/// <summary>
		/// Reads an annotation from the clipboard XML, gives it a free ID, adds it to the active
		/// layer and moves it to the given point, which is in surface pixels and divided by the
		/// zoom first. Returns true whenever clipboard data was found, even if no annotation came
		/// out of it.
		/// </summary>
		internal bool Paste(Point positionUnzoomed)
		{
            Point oldPos = new Point((int)(positionUnzoomed.X / this.ZoomFactor), (int)(positionUnzoomed.Y / this.ZoomFactor));
			if (Clipboard.ContainsData("EvteViaAnno"))
			{
				if (!_document.EditableAnnotations)
				{
					return false;
				}

                var cbData = Clipboard.GetData("EvteViaAnno") as AnnoClipboardData;
				if (cbData != null)
				{
					AnnotationElement newAnno;
                    m_Viewer.AnnoEngine.ReadAnnoFromXML(cbData.xml, out newAnno);

                    if (newAnno != null)
					{
						// Loading status while the element is placed; it is set to New at the end.
						newAnno.Status = ArchiveStatus.Loading;
						newAnno.Renderer.PageCanvas = this;
                        newAnno.AnnoHit = AnnotationHit.InnerHit;
						// On an ID clash, A1 becomes A1_COPY; when that exists too, the first free
						// one of A1_COPY0, A1_COPY1 and so on is taken.
						if (_document.HasAnnotationWithId(newAnno.ID))
						{
							if (_document.HasAnnotationWithId(newAnno.ID + "_COPY"))
							{
								int index = 0;
								while (_document.HasAnnotationWithId(newAnno.ID + "_COPY" + index))
								{
									index++;
								}
								newAnno.ID = newAnno.ID + "_COPY" + index;
							}
							else
							{
								newAnno.ID = newAnno.ID + "_COPY";
							}
						}

						AddNewAnnoToActiveLayer(newAnno);

						// Two-point shapes are rendered once on a surface Graphics with the page
						// rotation, then moved from their first point to the target. AnnoHit
						// InnerHit, set above, is the state a whole-element drag has.
						if ((newAnno.Type == AnnotationType.Note || newAnno.Type == AnnotationType.Marker || newAnno.Type == AnnotationType.Freetext || newAnno.Type == AnnotationType.Rectangle || newAnno.Type == AnnotationType.Ellipse)
							&& newAnno.Path.Count == 2) 
						{
							newAnno.Renderer.ClickDownPoint = newAnno.Path[0];

                            Graphics surfaceGraphics = Surface.CreateGraphics();
                            surfaceGraphics.Transform = this.CalcPageRotation(0);
							newAnno.Renderer.Render(surfaceGraphics, true, new Rectangle());
                            surfaceGraphics.Dispose();
							newAnno.Renderer.Resize(oldPos);
						}
						else if(newAnno.Type == AnnotationType.Freehand)
						{
							// A freehand shape moves from its bounding box corner, a stamp is
							// centred on the point, and everything else moves from its first path
							// point.
							newAnno.Renderer.ClickDownPoint = newAnno.Renderer.GetBoundingBox().Location;
							newAnno.Renderer.Resize(oldPos);
						}
						else if (newAnno.Type == AnnotationType.Stamp)
						{
							((AnnotationStampRenderer)newAnno.Renderer).CenterPoint = oldPos;
						}
						else
						{
							newAnno.Renderer.ClickDownPoint = newAnno.Path[0];
							newAnno.Renderer.Resize(oldPos);
						}
						newAnno.SetVisible = true;
						newAnno.Page = PageNr;
						newAnno.Status = ArchiveStatus.New;
                        Surface.Invalidate(true);

					}

                    // After a cut, the paste tells the cutting canvas to remove its element; a
                    // copy carries no handle.
                    if (cbData.Handle != IntPtr.Zero)
                        User32Library.SendMessage(cbData.Handle, CI_CUT_MESSAGE, IntPtr.Zero, IntPtr.Zero);
					
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Windows message handling function for the PageCanvas class.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message message)
		{
			// Sent by Paste after a cut: the remembered element is removed from its layer when
			// deleting is allowed, and the clipboard is emptied so the same cut cannot be pasted
			// twice.
			if (message.Msg == CI_CUT_MESSAGE)
			{
			    if ((_cutElement != null) && _cutElement.Layer.DeleteEnabled && _cutElement.DeleteEnabled)
			    {
			        _cutElement.Layer.RemoveAnnotation(_cutElement);
					_cutElement.Dispose();
				}
				_cutElement = null;
				Clipboard.Clear();
				return;
			}

			// Let the base class handle all other messages
			base.WndProc(ref message);
		}
	
		private void Popup_FreehandComplete(object sender, EventArgs e)
		{
            m_Viewer.AnnoEngine.AnnoElement = null;
		}

        /// <summary>
        /// Removes an element from the cache if it is there and disposes it in any case.
        /// </summary>
        internal void BufferedElementClean(BufferedElement elem)
        {
            lock (this)
            {
                if (_bufferedElementList.Contains(elem))
                {
                    _bufferedElementList.Remove(elem);
                }
                elem.Dispose();
            }
        }

        /// <summary>
        /// Every cached element loses one priority before the new one joins, so older entries rank
        /// lower.
        /// </summary>
        internal void BufferedElementAdd(BufferedElement elem)
        {
            lock (this)
            {
                for (int i = 0; i < _bufferedElementList.Count; ++i)
                {
                    BufferedElement b = _bufferedElementList[i];
                    b.Priority--;
                }
                _bufferedElementList.Add(elem);
            }
        }

		delegate void RefreshDelegate();

        /// <summary>
        /// Runs on the UI thread; the surface's children are removed before the control is
        /// disposed.
        /// </summary>
        internal void CleanUp()
        {
            if (this.InvokeRequired)
            {
                // We are from another thread, have to call it via this.Invoke
                NoParamDelegate myDelegate = new NoParamDelegate(this.CleanUp);
                this.Invoke(myDelegate, null);
                return;
            }

            surface.Controls.Clear();
            base.Dispose();

        }

		/// <summary>
		/// Hovering gives the canvas focus so that arrow keys and shortcuts reach
		/// PageCanvas_OnKeyDown.
		/// </summary>
		private void PageCanvas_MouseEnter(object sender, EventArgs e)
		{
			if(!this.Focused) {
				this.Focus();
			}
		}

		/// <summary>
		/// Draws the XPS page; the WPF types stay in this method, so painting other pages also runs
		/// where WPF is missing (Mono).
		/// </summary>
		private void DrawXpsPage(Graphics g)
		{
			// The stored DocumentPage is rendered at its own size and 96 dpi, encoded to BMP in
			// memory and read back as a GDI+ bitmap. It is drawn unscaled when its width is within
			// 5 pixels of the target width, otherwise stretched; landscape swaps the target sides.
			var docPage = (System.Windows.Documents.DocumentPage)_docPageXps;
                        int width = Width;
                        int height = Height;
                        if (IsLandscape())
                        {
                           width = Height;
                           height = Width;
                        }
                        var target = new System.Windows.Media.Imaging.RenderTargetBitmap((int)docPage.Size.Width, (int)docPage.Size.Height, 96, 96, System.Windows.Media.PixelFormats.Default);
						target.Render(docPage.Visual);
						using (var stream = new System.IO.MemoryStream())
						{
							System.Windows.Media.Imaging.BmpBitmapEncoder encoder = new System.Windows.Media.Imaging.BmpBitmapEncoder();
							encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(target));
							encoder.Save(stream);

							var bitmap = new Bitmap(stream);
                            if (Math.Abs(bitmap.Width - width) < 5)
                                g.DrawImageUnscaled(bitmap, 0, 0);
                            else
                                g.DrawImage(bitmap, 0, 0, width, height);
							bitmap.Dispose();
						}
							}

		/// <summary>
		/// Stored as object so callers need no WPF types; only DrawXpsPage casts it.
		/// </summary>
		internal void SetDocumentPage(object docPage)
		{	
			_docPageXps = docPage;
		}
	}
}
