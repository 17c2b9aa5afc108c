/*
 * Renders a metafile page into a Graphics by enumerating its records through a GDI+ callback,
 * which replays each record and collects text layout along the way. During the first paint the
 * callback rebuilds fonts from EMF+ font object records, turns DrawDriverString records into
 * TextViewBase entries, and decodes comment records tagged with ALVAVEX_METAFILE_COMMENT (possibly
 * split over several comment blocks) into MetaObjects that supply LOGFONT state, text colour and
 * TextView instances. These text objects go to the PageCanvas lists when a canvas is given,
 * otherwise to the instance's own lists, and are painted over the replayed metafile, optionally
 * limited to a clip rectangle and followed by selection highlighting. MetaObjects the class does
 * not consume are forwarded to handleRecordDelegate subscribers. A mutex around each draw call
 * keeps two enumerations from working on the callback's field state at the same time.
 */
namespace Alvavex.EvteVia
{
    using Alvavex.EvteVia.AlvavexMetafile.Io;
    using Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Signature for subscribers that receive the MetaObjects the callback does not consume itself,
    /// meaning anything other than LOGFONT, EXTTEXTOUT2 and TEXTCOLOR objects.
    /// </summary>
    internal delegate void ViewMetafileRecordEventHandler(Object sender, ViewMetafileRecordEventArgs e);

    internal class ViewMetafile
    {
        internal const String ALVAVEX_METAFILE_COMMENT = "ALVAVEX:METAFILE:";

        /// <summary>
        /// Explicit accessors combine handlers into dy. A non-null dy also keeps comment records
        /// being parsed after the first paint, until a draw call with a PageCanvas clears
        /// firstHandleRecordCall.
        /// </summary>
        internal event ViewMetafileRecordEventHandler handleRecordDelegate
        {
            add
            {
                dy += value;
            }
            remove
            {
                dy -= value;
            }
        }

        /// <summary>
        /// Backing multicast delegate for handleRecordDelegate; MustRenderComments and
        /// DrawImageUsingClipping test it for null to decide whether forwarding is still wanted.
        /// </summary>
        private ViewMetafileRecordEventHandler dy;

        /// <summary>
        /// Held for the whole of DrawImageUsingClipping. A Mutex is owned by the thread that
        /// acquired it, so the release in the finally block has to run on that same thread.
        /// </summary>
        private System.Threading.Mutex mutex = new Mutex();

        /// <summary>
        /// SkipText is an error information. Sometimes the metafile seems to be corrupt. In this cases the text
        /// records of the metafile will be skipped.
        /// </summary>
        private bool skipTextRecords;

        private int m_Page;

        private bool m_IsLandScape;

        /// <summary>
        /// Replaced on every draw call. HandleMetaObject(CmoExtTextOut2) needs it to build the GDI
        /// font and returns without creating a TextView when it is null.
        /// </summary>
        private FontCache _fontCache;

        private Viewer _viewer;

        /// <summary>
        /// Used instead of the PageCanvas lists when no canvas is passed; created on demand in
        /// DrawImageUsingClipping.
        /// </summary>
        private List<TextView> textViewList;

        /// <summary>
        /// Receives both TextViews and the TextViewBase entries built from DrawDriverString
        /// records, while textViewList only receives TextViews.
        /// </summary>
        private List<TextViewBase> textViewBaseList;

        private PageCanvas _pageCanvas;

        /// <summary>
        /// When true and no PageCanvas is given, the instance's own lists are the destination for
        /// harvested text.
        /// </summary>
        private bool _useOwnTextViewBase = true;
        
        /// <summary>
        /// Maps an EMF+ object index (low byte of the record flags) to the Font built for it;
        /// unused indexes hold null. DrawDriverString handling looks fonts up here by index.
        /// </summary>
        private List<Font> _nonEmbeddedFontList = new List<Font>();
        
        /// <summary>
        /// Pool of every Font this instance creates, searched before a new Font is made so equal
        /// fonts are shared; the finalizer disposes everything in it.
        /// </summary>
        private List<Font> _nonEmbeddedFontListAll = new List<Font>();

        /// <summary>
        /// Size of Metafile
        /// </summary>
        private Size m_FileSize = new Size();

        /// <summary>
        /// True until a draw call with a PageCanvas has run the callback. While true, the callback
        /// harvests fonts and text; setting FirstPaint to true clears the canvas lists and arms
        /// harvesting again.
        /// </summary>
        private bool firstPaint = true;
        
        /// <summary>
        /// Cleared only after a draw call with a PageCanvas and a subscriber; once false,
        /// MetaObjects are no longer forwarded to dy.
        /// </summary>
        private bool firstHandleRecordCall = true;
        
        /// <summary>
        /// Starts at -1 and is replaced by each TEXTCOLOR object; the current value is captured by
        /// every TextView created afterwards.
        /// </summary>
        private int m_TextColor = -1;

        /// <summary>
        /// Dummy for call where no clipping is needed
        /// </summary>
        private Rectangle dummyRect = new Rectangle();
        
        /// <summary>
        /// Set by LOGFONT handling and cleared for every record that gets past the comment branch,
        /// so only the next non-comment record can see it. If that record is an EMF+ font object,
        /// its style and face name are overwritten from m_FontData.
        /// </summary>
        private bool lastRecordWasALogfont = false;
        
        /// <summary>
        /// The metafile for display.
        /// </summary>
        private Metafile m_File;
        
        private String m_FileName;

        /// <summary>
        /// Rendering-Mode for: Moving = Draw in main thread; not Moving = Draw in background thread.
        /// </summary>
        private RenderMode _renderMode;

        /// <summary>
        /// The callback delegate for aMetafile.
        /// </summary>
        private Graphics.EnumerateMetafileProc m_EnumerationCallbackDelegate;

        /// <summary>
        /// When true, enumeration uses the origin without destination rectangle or zoom, and the
        /// callback still parses comments and harvests fonts but never plays a record.
        /// </summary>
        private Boolean commentsOnly = false;

        /// <summary>
        /// Holds data belonging to a comment. Used to handle long comments. 
        /// </summary>
        private byte[] m_CommentData = null;

        /// <summary>
        /// Created on the first tagged comment and closed and dropped by ClearRessource; the next
        /// tagged comment creates a new one.
        /// </summary>
        private MetaFileParser m_MetafileParser;

        /// <summary>
        /// Set by the callback and reset only by Init; DrawImageUsingClipping checks it to confirm
        /// that enumeration actually reached the callback before clearing firstPaint.
        /// </summary>
        private bool isInCallBack = false;

        /// <summary>
        /// Rounded in Init and used for every twips-to-pixel conversion of positions and font
        /// sizes.
        /// </summary>
        private float m_FileHorizontalResolution;

        private float m_FileVerticalResolution;

        /// <summary>
        /// Both 0 and 1 mean no scaling in DrawImageUsingClipping.
        /// </summary>
        private float zoomFactor;

        // for handling of a TextView [[
        private LOGFONT m_FontData = null;

        /// <summary>
        /// Taken from the last LOGFONT object and handed unchanged to every TextView.
        /// </summary>
        private double m_HalfPointSizeDouble;

        private String m_Text;
        // ]] for handling of a TextView

        /// <summary>
        /// Preinitialized Graphics object (the whole view). This adds a very small improvement
        /// for rendering quality.
        /// </summary>
        private Graphics _graphicsMeasureString;

        /// <summary>
        /// Initialisation of the client.
        /// </summary>
        /// <param name="p_FileName">Name of the file</param>
        /// <param name="page">The page number</param>
        /// <param name="viewer">The Viewer</param>
        internal ViewMetafile(String p_FileName, int page, Viewer viewer, RenderMode renderMode)
        {
            _viewer = viewer;
            _renderMode = renderMode;
            // Only Normal render mode opens the metafile. In other modes m_File stays null, so
            // Size returns an empty size and both resolutions return 0.
            if (_renderMode == RenderMode.Normal)
            {
                m_File = new Metafile(p_FileName);
            }
            m_FileName = p_FileName;
            m_Page = page;
            // Init reads m_File, so it must run after the metafile has been opened.
            Init();
        }

        /// <summary>
        /// Initialisation of the client.
        /// </summary>
        internal ViewMetafile(MemoryStream a_Stream, Viewer viewer, RenderMode renderMode)
        {
            _viewer = viewer;
            _renderMode = renderMode;
            if (_renderMode == RenderMode.Normal)
            {
                m_File = new Metafile(a_Stream);
            }

            // The stream constructor sets neither m_FileName nor m_Page.
            Init();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ViewMetafile()
        {
            // Releases every pooled font, empties the instance's own text lists, then disposes the
            // metafile through Dispose.
            foreach (Font f in _nonEmbeddedFontListAll)
            {
                if (f != null)
                {
                    f.Dispose();
                }
            }
            if (textViewBaseList != null)
            {
                textViewBaseList.Clear();
            }

            if (textViewList != null)
            {
                textViewList.Clear();
            }
            Dispose();
        }

        internal void ChangeFilename(string newName)
        {
            m_FileName = newName;
            // Through the FirstPaint setter, the canvas text lists are cleared so the next paint
            // rebuilds them for the new file. The setter only takes effect once a PageCanvas has
            // been seen.
            m_File = new Metafile(newName);
            FirstPaint = true;
        }

        private void Init()
        {
            if (m_File != null)
            {
                m_FileSize = m_File.Size;
            }
            // Resets the per-enumeration flags. The callback delegate is kept in a field, so it
            // stays reachable for as long as this instance is used for enumeration.
            firstPaint = true;
            firstHandleRecordCall = true;
            isInCallBack = false;
            if (m_File != null)
            {
                // round is needed: to have clear multiplications of 3,2 and stuff like that
                m_FileHorizontalResolution = (float)Math.Round(m_File.HorizontalResolution);
                m_FileVerticalResolution = (float)Math.Round(m_File.VerticalResolution);
            }

            m_EnumerationCallbackDelegate = new Graphics.EnumerateMetafileProc(MetafileCallback);

        }

        /// <summary>
        /// Get the horizontal resolution of the bitmap.
        /// </summary>
        internal float HorizontalResolution
        {
            get
            {
                // Returns 0 instead of the cached value once the metafile has been disposed or was
                // never opened.
                if (m_File == null)
                {
                    return 0;
                }
                return m_FileHorizontalResolution;
            }
        }

        /// <summary>
        /// Get the vertical resolution of the bitmap.
        /// </summary>
        internal float VerticalResolution
        {
            get
            {
                if (m_File == null)
                {
                    return 0;
                }
                return m_FileVerticalResolution;
            }
        }

        /// <summary>
        /// Get the size of the Metafile.
        /// </summary>
        internal Size Size
        {
            get
            {
                // An empty Size is returned when no metafile is loaded, regardless of the size
                // cached by Init.
                if (m_File == null)
                {
                    return new Size();
                }
                return m_FileSize;
            }
        }

        internal Boolean CommentsOnly
        {
            set
            {
                commentsOnly = value;
            }
            get
            {
                return commentsOnly;
            }
        }

        internal Boolean SkipText
        {
            set
            {
                skipTextRecords = value;
            }
        }

        internal Boolean LandScape
        {
            set
            {
                m_IsLandScape = value;
            }
        }

        /// <summary>
        /// Zooms the metafile
        /// </summary>
        internal float ZoomFactor
        {
            get
            {
                return zoomFactor;
            }
            set
            {
                zoomFactor = value;
            }
        }

        /// <summary>
        /// Returns the metafile.
        /// </summary>
        internal Metafile MF
        {
            get
            {
                return m_File;
            }
        }

        /// <summary>
        /// Zeichnet den Container in das angegebene Graphics Objekt
        /// </summary>
        /// <param name="destRect">Zielrechteck</param>
        /// <param name="graphics">Ziel Graphics</param>
        /// <param name="doOCR">Do an OCR on every blank page?</param>
        internal void DrawImage(Graphics graphics, Rectangle destRect, Graphics measureStrings, Boolean drawSelection, FontCache fc, PageCanvas pageCanvas, bool doOCR)
        {
            // Passes dummyRect as the clip rectangle, which DrawImageUsingClipping recognises by
            // value equality as "paint all text".
            DrawImageUsingClipping(graphics, destRect, dummyRect, measureStrings, drawSelection, fc, pageCanvas, doOCR);
        }

        internal void DrawImageUsingClipping(Graphics graphics, Rectangle destRect, Rectangle clipRectangle, Graphics measureStrings, Boolean drawSelection, FontCache fc, PageCanvas pageCanvas, Boolean doOCR)
        {
            // Both are stored in fields because the callback and HandleMetaObject read them during
            // enumeration rather than receiving them as parameters.
            _fontCache = fc;
            _pageCanvas = pageCanvas;
            if (_pageCanvas == null)
            {
                _useOwnTextViewBase = true;
                if (textViewList == null)
                {
                    textViewList = new List<TextView>();

                }

                if (textViewBaseList == null)
                {
                    textViewBaseList = new List<TextViewBase>();
                }
            }

            bool tookTheMutex = false;
            // On the first paint the file's source resolution is published to the viewer form
            // before the mutex is taken.
            if (firstPaint && pageCanvas != null)
            {
                if (pageCanvas.Document != null)
                {
                    if (pageCanvas.Document.ViewerForm != null)
                    {
                        pageCanvas.Document.ViewerForm.SourceDpiX = HorizontalResolution;
                        pageCanvas.Document.ViewerForm.SourceDpiY = VerticalResolution;
                    }
                }
            }
            try
            {
                // Blocks until no other draw call holds the mutex; the flag ensures finally only
                // releases what was acquired.
                tookTheMutex = mutex.WaitOne();
                // Comments-only mode enumerates at the origin, and any exception is logged as
                // fatal without aborting the call.
                if (commentsOnly)
                {
                    try
                    {
                        graphics.EnumerateMetafile(m_File, new Point(0, 0), m_EnumerationCallbackDelegate);
                    }
                    catch (Exception ex)
                    {
                        Logger.GetNativeLogger().Fatal("Error in EMF File: " + ex.Message);
                    }

                }
                else
                {
                    // ScaleTransform multiplies into the caller's world transform and stays in
                    // effect for the text painted below.
                    if (zoomFactor != 0 && zoomFactor != 1)
                    {
                        graphics.ScaleTransform(zoomFactor, zoomFactor);
                    }

                    // The measuring Graphics is exposed only while enumeration runs;
                    // DrawDriverString harvesting reads it and skips measurement whenever it is
                    // null.
                    _graphicsMeasureString = measureStrings;
                    graphics.EnumerateMetafile(m_File, destRect, m_EnumerationCallbackDelegate);
                    _graphicsMeasureString = null;

                    if (pageCanvas != null || _useOwnTextViewBase)
                    {
                        // Skip texts of the metafile?
                        if (!skipTextRecords)
                        {
                            // To accelerate the rendering process of large scaled pages, there's a "clipping", where
                            // not all characters will be painted.
                            if (pageCanvas != null)
                            {
                                foreach (TextView tv in pageCanvas.TextViewList)
                                {
                                    // Value equality with dummyRect means any empty Rectangle the
                                    // caller passes also disables clipping. Example: a clip of
                                    // (0,0,0,0) paints every TextView, while (0,0,100,100) paints
                                    // only those whose Pos intersects it.
                                    if ((clipRectangle== dummyRect) || (Global.Intersects(tv.Pos, clipRectangle)))
                                    {
                                        tv.Paint(graphics, pageCanvas, _viewer.TextQuality);
                                    }
                                }
                            }
                            else
                            {
                                foreach (TextView tv in textViewList)
                                {
                                    if ((clipRectangle == dummyRect) || (Global.Intersects(tv.Pos, clipRectangle)))
                                    {
                                        tv.Paint(graphics, pageCanvas, _viewer.TextQuality);
                                    }
                                }
                            }
                            
                            if (pageCanvas != null)
                            {
                                if (drawSelection)
                                {
                                    // Each entry reports whether it painted a selection, and the
                                    // results are OR-ed together so a single selection marks the
                                    // canvas.
                                    Boolean hasSelections = false;
                                    foreach (TextViewBase tvb in pageCanvas.TextViewBaseList)
                                    {
                                        hasSelections |= tvb.PaintSelection(graphics, pageCanvas);
                                    }
                                    if (pageCanvas != null)
                                    {
                                        pageCanvas.HasSelections = hasSelections;
                                    }
                                }
                            }
                        }
                    }
                    if (pageCanvas != null)
                    {
                        if (firstPaint)
                        {
                            // The list is sorted once, right after the first paint has filled it,
                            // so later paints reuse the sorted order.
                            pageCanvas.TextViewBaseList.Sort(new Comparison<TextViewBase>(TextViewBase.SortTextViewBase));
                        }
                    }
                }
                
                // firstPaint is cleared only when the callback ran and a canvas exists. Without a
                // canvas it stays true, so every paint runs the harvesting again.
                if (isInCallBack && firstPaint && pageCanvas != null)
                {
                    firstPaint = false;
                }
                
                // After this, HandleAlvavexMetaObject stops forwarding MetaObjects, and
                // MustRenderComments becomes false once firstPaint is also false.
                if (isInCallBack && firstHandleRecordCall)
                {
                    if (dy != null)
                    {
                        if (pageCanvas != null)
                        {
                            firstHandleRecordCall = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged rather than rethrown, so callers never see exceptions from
                // drawing.
                Logger.GetGUILogger().Error("ViewMetafile.DrawImage", ex);
            }
            finally
            {
                if (tookTheMutex)
                {
                    mutex.ReleaseMutex();
                }
            }
        }

        internal void Dispose()
        {
            // The null guard makes repeated calls harmless, including the call the finalizer
            // makes.
            if (m_File != null)
            {
                m_File.Dispose();
                m_File = null;
            }

        }

        internal void ClearRessource()
        {
            if (m_File != null)
            {
                m_File.Dispose();
                m_File = null;
            }

            // Closing the parser here means the next tagged comment creates a fresh
            // MetaFileParser.
            if (m_MetafileParser != null)
            {
                m_MetafileParser.Close();
                m_MetafileParser = null;
            }
        }

        private Boolean IsAlvavexMetafileCommentRecord(ref byte[] p_ByteArray) {

            // Arrays shorter than the 17-character tag are rejected before decoding. Otherwise the
            // first 17 bytes are read as ASCII and compared with the tag.
            if (p_ByteArray.Length < ALVAVEX_METAFILE_COMMENT.Length)
            {
                return false;
            }
            string str = Encoding.ASCII.GetString(p_ByteArray, 0, ALVAVEX_METAFILE_COMMENT.Length);
            bool ret = (str == ALVAVEX_METAFILE_COMMENT);
            return ret;
        }

        private MetaObject ExtractAlvavexMetaObject(ref byte[] p_bytearr)
        {
            // Returns null when no parser exists; the parser reads the object that starts
            // immediately after the tag.
            if (m_MetafileParser == null)
            {
                return null;
            }
            return m_MetafileParser.GetNewMetaObject(ref p_bytearr, ALVAVEX_METAFILE_COMMENT.Length);
        }

        private int TextQuality2RenderingHint()
        {
            // Maps the viewer's text quality onto the value substituted for SetTextRenderingHint
            // records; an unrecognised quality gets the same value as Medium.
            switch (_viewer.TextQuality)
            {
                case RenderQuality.Low:
                    return 2;
                case RenderQuality.Medium:
                    return 3;
                case RenderQuality.High:
                    return 5;
                default:
                    return 3;
            }
        }

        private Boolean MustRenderComments()
        {
            // Comments are parsed during the first paint, or while a subscriber still waits for
            // forwarded MetaObjects.
            return (firstPaint || (firstHandleRecordCall && dy != null));
        }

        private Boolean ExpectingCommentData()
        {
            return m_CommentData != null && m_CommentData.Length > 0;
        }

        private Boolean CommentStreamStart(ref byte[] dataArray)
        {
            // A block of exactly 65000 bytes while no stream is open starts a multi-block comment
            // stream.
            return dataArray.Length == 65000 && m_CommentData == null;
        }

        private Boolean CommentStreamEnd(ref byte[] dataArray)
        {
            // A block shorter than 65000 bytes while a stream is open is the final block of that
            // stream.
            return dataArray.Length < 65000 && m_CommentData != null;
        }

        private void StartCommentStream(ref byte[] dataArray)
        {
            m_CommentData = dataArray;
        }


        private void AppendCommentStreamBlock(ref byte[] dataArray)
        {
            // Builds a new array holding the existing data followed by the new block. Example:
            // 65000 buffered bytes plus a 1200-byte block give 66200 bytes.
            byte[] newCommentData = new byte[m_CommentData.Length + dataArray.Length];
            System.Array.Copy(m_CommentData, newCommentData, m_CommentData.Length);
            System.Array.Copy(dataArray, 0, newCommentData, m_CommentData.Length, dataArray.Length);
            m_CommentData = newCommentData;
        }
        
        private Boolean CommentBlockFollowing(ref byte[] dataArray)
        {
            // A full 65000-byte block means more data follows, so the callback returns early
            // instead of parsing.
            return dataArray.Length == 65000;
        }

        private int RemapFlags(EmfPlusRecordType recordType, int flags)
        {
            // Overrides the flags of several quality-setting records with fixed values, and text
            // rendering hints with the viewer's choice, so playback uses these rather than the
            // file's settings. SetAntiAliasMode and all other records keep their flags.
            switch (recordType)
            {
                case EmfPlusRecordType.SetTextContrast:
                    return 4;
                case EmfPlusRecordType.SetAntiAliasMode:
                    return flags;
                case EmfPlusRecordType.SetCompositingQuality:
                    return 2;
                case EmfPlusRecordType.SetInterpolationMode:
                    return 7;
                case EmfPlusRecordType.SetTextRenderingHint:
                    return TextQuality2RenderingHint();
                default:
                    return flags;
            }
        }

        private Boolean IsTextRecord(EmfPlusRecordType recordType)
        {
            // Covers EMF+ string records as well as embedded EMF and WMF text records. All of them
            // are dropped when skipTextRecords is set, but only DrawDriverString is harvested.
            return (recordType == EmfPlusRecordType.DrawDriverString ||
                recordType == EmfPlusRecordType.DrawString ||
                recordType == EmfPlusRecordType.EmfExtTextOutA ||
                recordType == EmfPlusRecordType.EmfExtTextOutW ||
                recordType == EmfPlusRecordType.WmfTextOut);
        }

        private void AppendText(String s)
        {
            // String concatenation treats a null m_Text as empty, so the first call simply stores
            // s.
            m_Text += s;
        }

        /// <summary>
        /// Copies a range of bytes.
        /// </summary>
        private byte[] GetBytes(ref byte[] p_Src, int p_Start, int p_Count)
        {
            // Copies p_Count bytes from p_Start; a range past the end of p_Src throws
            // IndexOutOfRangeException once the loop reaches it.
            byte[] result = new byte[p_Count];
            for (int i = p_Start; i < p_Start + p_Count; i++)
            {
                result[i - p_Start] = p_Src[i];
            }
            return result;
        }

        /// <summary>
        /// Callback function, called by the system during drawing.
        /// Create TextView's from text records.
        /// </summary>
        private bool MetafileCallback(EmfPlusRecordType p_RecordType, int p_Flags, int p_MemDataSize, IntPtr p_MemData, PlayRecordCallback callbackData)
        {
            try
            {
                // Marks that enumeration reached the callback at least once, which
                // DrawImageUsingClipping requires before clearing firstPaint.
                isInCallBack = true;

                // The remapped flags are what PlayRecord receives below. Object records are not
                // remapped, so the font index and type bits read later are the originals.
                p_Flags = RemapFlags(p_RecordType, p_Flags);
                byte[] dataArray = null;
                // Record data is copied into a managed array because PlayRecord takes a byte array
                // and the parsing below indexes into it; records without data leave dataArray
                // null.
                if (p_MemData != IntPtr.Zero)
                {
                    dataArray = new byte[p_MemDataSize];
                    Marshal.Copy(p_MemData, dataArray, 0, p_MemDataSize);
                }
                // While comments must be rendered, every comment record returns here without being
                // played. Once parsing is no longer needed, comments fall through and are played
                // normally.
                if (p_RecordType == EmfPlusRecordType.Comment && MustRenderComments())
                {
                    // Continuation blocks carry no tag, so an open stream alone is enough to route
                    // them here.
                    if (IsAlvavexMetafileCommentRecord(ref dataArray) || ExpectingCommentData())
                    {
                        // Example: blocks of 65000, 65000 and 300 bytes. The first opens the
                        // stream and returns, the second is appended to 130000 bytes and returns,
                        // and the third is appended to 130300 bytes, closes the stream and is
                        // parsed as one object. A single tagged block under 65000 bytes with no
                        // open stream goes straight to the parser.
                        if (CommentStreamStart(ref dataArray))
                        {
                            StartCommentStream(ref dataArray);
                        }
                        else if (ExpectingCommentData())
                        {
                            AppendCommentStreamBlock(ref dataArray);
                        }
                        if (CommentBlockFollowing(ref dataArray))
                        {
                            return true;
                        }
                        if (CommentStreamEnd(ref dataArray))
                        {
                            dataArray = m_CommentData;
                            m_CommentData = null;
                        }

                        if (m_MetafileParser == null)
                        {
                            m_MetafileParser = new MetaFileParser();
                        }
                        // Decoding or handling errors are swallowed so one bad object does not
                        // stop enumeration; HandleAlvavexMetaObject has already logged them before
                        // rethrowing.
                        try
                        {
                            HandleAlvavexMetaObject(ExtractAlvavexMetaObject(ref dataArray));
                        }
                        catch (Exception)
                        {
                        }
                    }
                    return true;
                }

                // Fonts are collected only during the first paint. Later paints rely on the index
                // list built then.
                if (firstPaint)
                {
                    // create a non-embedded font
                    if (p_RecordType == EmfPlusRecordType.Object)
                    {
                        // object type: font
                        if ((p_Flags & 0xFF00) == 0x0600)
                        {
                            // A LOGFONT comment just before this font record overrides the
                            // record's style byte at offset 12 and its name length and face name
                            // at offsets 20 and 24. The modified buffer is both parsed below and
                            // passed to PlayRecord.
                            if (lastRecordWasALogfont)
                            {

                                dataArray[12] = 0;
                                // The style bits set here are the same ones decoded into FontStyle
                                // below: 1 bold, 2 italic, 4 underline, 8 strikeout.
                                if (m_FontData.lfWeight >= FontWeight.FW_SEMIBOLD)
                                {
                                    dataArray[12] |= 1;
                                }

                                if (m_FontData.lfUnderline == true)
                                {
                                    dataArray[12] |= 4;
                                }
                            
                                if (m_FontData.lfStrikeOut == true)
                                {
                                    dataArray[12] |= 8;
                                }

                                if (m_FontData.lfItalic == true)
                                {
                                    dataArray[12] |= 2;
                                }

                                // The name length is written as a little-endian 32-bit character
                                // count with the upper three bytes zeroed.
                                dataArray[23] = 0;
                                dataArray[22] = 0;
                                dataArray[21] = 0;
                                dataArray[20] = (byte)m_FontData.lfFaceName.Length;

                                byte[] n=Encoding.Unicode.GetBytes(m_FontData.lfFaceName);

                                // The name bytes are copied only as far as the record buffer
                                // reaches, so a longer face name is cut at the end of the buffer.
                                for (int i = 0; i < n.Length && (i < dataArray.Length - 24); i++)
                                {
                                    dataArray[i + 24] = n[i];
                                }
                            }


                            int nIndex = p_Flags & 0xff;

                            // The size float at offset 4 is replaced by 10 when it is zero, then
                            // converted with the file's vertical resolution.
                            float emSizeInTwips = (float)BitConverter.ToSingle(dataArray, 4);
                            if (emSizeInTwips == 0)
                            {
                                emSizeInTwips = 10;
                            }
                            float emSize = (float)Global.CalcYFromTwips(emSizeInTwips, m_FileVerticalResolution);


                            // The unit comes from the byte at offset 8, cast directly to
                            // GraphicsUnit.
                            GraphicsUnit unit = (GraphicsUnit)dataArray[8];
                            FontStyle fsty = FontStyle.Regular;
                            int fstyle = dataArray[12];
                            if ((fstyle & 8) > 0)
                            {
                                fsty |= FontStyle.Strikeout;
                            }
                            if ((fstyle & 4) > 0)
                            {
                                fsty |= FontStyle.Underline;
                            }
                            if ((fstyle & 2) > 0)
                            {
                                fsty |= FontStyle.Italic;
                            }
                            if ((fstyle & 1) > 0)
                            {
                                fsty |= FontStyle.Bold;
                            }
                            
                            // Assembles the little-endian character count from bytes 20 to 23.
                            // Example: bytes 5,0,0,0 give 5 characters, so 10 bytes are read from
                            // offset 24, capped by what remains of the record.
                            int slen = dataArray[23];
                            slen <<= 8;
                            slen += dataArray[22];
                            slen <<= 8;
                            slen += dataArray[21];
                            slen <<= 8;
                            slen += dataArray[20];
                            String fname = System.Text.Encoding.Unicode.GetString(dataArray, 24, Math.Min(dataArray.Length - 24, slen * 2));
                            
                            Font newFont = null;
                            
                            // An existing font is reused only when family name, size, style and
                            // unit all match.
                            for (int i = 0; i < _nonEmbeddedFontListAll.Count; i++)
                            {
                                if (_nonEmbeddedFontListAll[i].FontFamily.Name == fname && _nonEmbeddedFontListAll[i].Size == emSize && _nonEmbeddedFontListAll[i].Style == fsty && _nonEmbeddedFontListAll[i].Unit == unit)
                                {
                                    newFont = _nonEmbeddedFontListAll[i];
                                    break;
                                }
                            }
                            if (newFont == null)
                            {
                                newFont = new Font(fname, emSize, fsty, unit);
                                _nonEmbeddedFontListAll.Add(newFont);
                            }
                            
                            // The index list is padded with nulls up to the index. Example: with 2
                            // entries and nIndex 5, nulls go into slots 2, 3 and 4, and the font
                            // goes into slot 5.
                            if (nIndex >= _nonEmbeddedFontList.Count)
                            {
                                while (nIndex > _nonEmbeddedFontList.Count)
                                {
                                    _nonEmbeddedFontList.Add(null);
                                }
                                _nonEmbeddedFontList.Add(newFont);
                            }
                            else
                            {
                                _nonEmbeddedFontList[nIndex] = newFont;
                            }
                        }
                    }
                }

                // This is for paintin strings, to get a clipping area of the strings.
                // Necessary for the "Find" function, to present the founds strings in the
                // viewer.
                if (IsTextRecord(p_RecordType))
                {
                    // Returning here also skips PlayRecord, so the metafile itself draws none of
                    // these texts.
                    if (skipTextRecords)
                    {
                        return true;
                    }
                    // Only DrawDriverString records are harvested, only during the first paint,
                    // and only while a measuring Graphics is available.
                    if (firstPaint && p_RecordType == EmfPlusRecordType.DrawDriverString)
                    {
                        if (_graphicsMeasureString != null)
                        {
                            int fontIndex = p_Flags & 0xff;
                            // Sometimes there is a font index which refers to an unknown font (could it be the result
                            // of an error?).
                            if (fontIndex > 63)
                            {
                                // This early return also skips PlayRecord for the record.
                                return true;
                            }
                            Font font = _nonEmbeddedFontList[fontIndex];

                            double y;
                            // The glyph count is little-endian at bytes 12 to 15, the UTF-16 text
                            // starts at offset 16, and one X/Y float pair per glyph follows.
                            // Example: a count of 3 puts the text at bytes 16 to 21 and the
                            // positions at 22, 30 and 38, and pos gets 4 slots so the loop fills
                            // three.
                            int yy = dataArray[15];
                            yy <<= 8;
                            yy += dataArray[14];
                            yy <<= 8;
                            yy += dataArray[13];
                            yy <<= 8;
                            yy += dataArray[12];
                            String s = System.Text.Encoding.Unicode.GetString(dataArray, 16, yy * 2);
                            PointF[] pos = new PointF[yy + 1];
                            int cntPos = 0;
                            y = yy;
                            for (int ii = 16 + yy * 2; ii < 16 + yy * 2 + y * 8; ii += 8)
                            {
                                pos[cntPos].X = (float)Global.CalcXFromTwips((double)System.BitConverter.ToSingle(dataArray, ii), m_FileHorizontalResolution);
                                pos[cntPos].Y = (float)Global.CalcYFromTwips((double)System.BitConverter.ToSingle(dataArray, ii + 4), m_FileVerticalResolution);
                                cntPos++;
                            }
                            // set end position = start position of n-th character + width of n-th character

                            StringFormat sf = new StringFormat(StringFormat.GenericTypographic);
                            sf.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
                            
                            // The typographic format with MeasureTrailingSpaces gives a trailing
                            // space a real width instead of zero.
                            SizeF size = _graphicsMeasureString.MeasureString(s.Substring(s.Length - 1, 1), font, 10000, sf);
                        
                            // The extra end point keeps the baseline of the last glyph.
                            pos[cntPos].X = (float)(pos[cntPos - 1].X + size.Width);
                            pos[cntPos].Y = (float)pos[cntPos - 1].Y;

                            // The canvas list takes precedence; the instance's own list is used
                            // only when no canvas is set.
                            if (_pageCanvas != null)
                            {
                                TextViewBase tvb = new TextViewBase ();
                                tvb.Init(s, font, pos);

                                _pageCanvas.TextViewBaseList.Add(tvb);
                            }
                            else if (_useOwnTextViewBase)
                            {
                                TextViewBase tvb = new TextViewBase();
                                tvb.Init(s, font, pos);

                                textViewBaseList.Add(tvb);
                            }
                        }
                    }
                }

                // Cleared here so a LOGFONT override applies only to the very next non-comment
                // record.
                lastRecordWasALogfont = false;

                // In comments-only mode the records have been inspected but are never drawn.
                if (commentsOnly)
                {
                    return true;
                }

                // Plays the record with remapped flags and with any font fields rewritten above.
                m_File.PlayRecord(p_RecordType, p_Flags, p_MemDataSize, dataArray);
            }
            catch (Exception ex)
            {
                // The callback always returns true, so enumeration continues even after a failing
                // record.
                Logger.GetNativeLogger().Error("ViewMetaFile.Metafilecallback: id: " + ex);
            }
            return true;
        }

        internal void HandleAlvavexMetaObject(MetaObject p_obj)
        {
            // A null object, for example when no parser exists, is ignored.
            if (p_obj == null)
            {
                return;
            }

            try
            {
                // Font, text and colour objects are consumed only during the first paint and are
                // otherwise dropped rather than forwarded. Any other id is forwarded only while
                // firstHandleRecordCall is set and a subscriber exists.
                if (p_obj.GetId() == MetaObject.METAID.LOGFONT)
                {
                    if (firstPaint)
                        HandleMetaObject((CmoLogFont)p_obj);
                }
                else if (p_obj.GetId() == MetaObject.METAID.EXTTEXTOUT2)
                {
                    if (firstPaint)
                        HandleMetaObject((CmoExtTextOut2)p_obj);
                }
                else if (p_obj.GetId() == MetaObject.METAID.TEXTCOLOR)
                {
                    if (firstPaint)
                        HandleMetaObject((CmoTextColor)p_obj);
                }
                else if(firstHandleRecordCall)
                {
                    if (dy != null)
                        dy(this, new ViewMetafileRecordEventArgs(p_obj));
                }

            }
            catch (Exception ex)
            {
                // Logs the id and type, then rethrows; the callback's empty catch absorbs the
                // exception.
                Logger.GetNativeLogger().Error("ViewMetaFile.HandleMetaObject: " + "id: " + p_obj.GetId() + ", type:" + p_obj.GetType(), ex);
                throw;
            }
        }

        private void HandleMetaObject(CmoLogFont p_Meta)
        {
            if (p_Meta == null)
            {
                return;
            }
            // Assigning a new LOGFONT instance, rather than overwriting fields, leaves the objects
            // already given to earlier TextViews untouched by this method.
            m_HalfPointSizeDouble = p_Meta.m_HalfPointSizeDouble;

            m_FontData = new LOGFONT();

            m_FontData.lfHeight = p_Meta.m_Height;
            m_FontData.lfWidth = p_Meta.m_Width;
            m_FontData.lfEscapement = p_Meta.m_EscapementX;
            m_FontData.lfOrientation = p_Meta.m_Orientation;
            m_FontData.lfWeight = (FontWeight)p_Meta.m_Weight;
            m_FontData.lfItalic = p_Meta.m_Italic;
            m_FontData.lfUnderline = p_Meta.m_Underline;
            m_FontData.lfStrikeOut = p_Meta.m_StrikeOut;
            m_FontData.lfCharSet = (FontCharSet)(byte)p_Meta.m_CharSet;
            m_FontData.lfOutPrecision = (FontPrecision)(byte)p_Meta.m_OutPrecision;
            m_FontData.lfClipPrecision = (FontClipPrecision)(byte)p_Meta.m_ClipPrecision;
            // Quality is always set to ClearType, whatever the comment specified.
            m_FontData.lfQuality = FontQuality.CLEARTYPE_QUALITY;
            m_FontData.lfPitchAndFamily = (FontPitchAndFamily)(byte)p_Meta.m_PitchAndFamily;
            m_FontData.lfFaceName = p_Meta.m_FaceName;

            // Arms the override of the next EMF+ font object record in the callback.
            lastRecordWasALogfont = true;

        }

        private void HandleMetaObject(CmoTextColor p_Meta)
        {
            m_TextColor = p_Meta.m_Color;
        }


        private void HandleMetaObject(CmoExtTextOut2 p_Meta)
        {
            // We would need a _pageCanvas, because TextView needs a TextViewList which stores
            // the new created TextView...
            if (p_Meta == null)
            {
                return;
            }
            // Without a canvas and without the instance's own lists, a new TextView would have
            // nowhere to go.
            if ((_pageCanvas == null) && (!_useOwnTextViewBase))
            {
                return;
            }

            String text = null;
            // The colour in effect now is captured, so a later TEXTCOLOR does not change this
            // TextView.
            int color = m_TextColor;

            try
            {
                // Little-endian pairs, low byte first. Example: bytes 0x41, 0x00 give code 0x0041,
                // 'A'. A trailing odd byte is ignored.
                if (p_Meta.m_Encoding == FontEncoding.UNICODE_LITTLE)
                {
                    text = "";
                    int charCount = p_Meta.m_Text.Length / 2;
                    for (int i = 0; i < charCount; i++)
                    {
                        int code = ((0xff & p_Meta.m_Text[(i << 1) + 1]) << 8) | (0xff & p_Meta.m_Text[i << 1]);
                        text += Convert.ToChar(code);
                    }
                }
                else if (p_Meta.m_Encoding == FontEncoding.GLYPH_INDEX)
                {
                    // Glyph-index bytes are decoded as UTF-16LE text.
                    text = Encoding.Unicode.GetString(p_Meta.m_Text);
                }
                else
                {
                    // no encoding
                    if (m_FontData.lfCharSet == FontCharSet.DEFAULT_CHARSET)
                    {
                        text = Encoding.Default.GetString(p_Meta.m_Text);
                    }
                    else if (m_FontData.lfCharSet == 0)
                    {
                        text = Encoding.GetEncoding("Windows-1252").GetString(p_Meta.m_Text);
                    }
                    else if (m_FontData.lfCharSet == FontCharSet.SYMBOL_CHARSET)
                    {
                        // therefore I take the byte array and convert it to UTF-16

                        byte[] resultSet = new byte[p_Meta.m_Text.Length * 2];

                        // Each byte becomes a big-endian UTF-16 unit with a fixed high byte.
                        // Example: byte 0x41 with a face name other than the one compared below
                        // gives bytes F0 41, the character U+F041.
                        for (int i = 0; i < p_Meta.m_Text.Length; i++)
                        {
                            // to get strike-trough the first byte has to be 0x27
                            // to get exclusion mark: first byte has to be 0xf0
                            if (m_FontData.lfFaceName.Equals("WingDings"))
                            {
                                resultSet[i * 2] = 0x27;
                            }
                            else
                            {
                                resultSet[i * 2] = 0xf0;
                            }
                            resultSet[(i * 2) + 1] = p_Meta.m_Text[i];
                        }
                        text = Encoding.GetEncoding("UTF-16BE").GetString(resultSet);
                    }
                }
            }
            catch (IOException ex)
            {
                // Only IOException is logged here before rethrowing; other exceptions propagate
                // unlogged to HandleAlvavexMetaObject.
                Logger.GetNativeLogger().Error("ViewMetaFile.HandleMetaObject: CmoExtTextOut2, " + p_Meta.m_Encoding, ex);
                throw;
            }

            // create a new logical font from viewport- and font infos.
            LOGFONT font = (LOGFONT)m_FontData.Clone();
            // Werte sollen in Pixel umgewandelt werden
            font.lfHeight = (int)Global.CalcYFromTwips(m_FontData.lfHeight, m_FileVerticalResolution);
            font.lfWidth = (int)Global.CalcXFromTwips(m_FontData.lfWidth, m_FileHorizontalResolution);
            
            Font gdiFont = null;
            // Without a font cache, the error is logged and no TextView is created.
            if (_fontCache != null)
            {
                gdiFont = _fontCache.CreateFontFromLogFont(font);
            }
            else
            {
                Logger.GetNativeLogger().Error("ViewMetaFile.HandleMetaObject: Fontcache not there!");
                return;
            }

            // The TextView receives the unconverted LOGFONT, the raw text bytes, the file
            // resolution and the pixel-sized GDI font.
            TextView tv = new TextView(p_Meta.m_X, p_Meta.m_Y, p_Meta.m_Option, p_Meta.m_Rect, text, p_Meta.m_Encoding, p_Meta.m_Kernings, color, m_FontData, m_HalfPointSizeDouble, new SizeF(m_FileHorizontalResolution, m_FileVerticalResolution), p_Meta.m_Text, gdiFont);

            // Each TextView goes into both the text list and the base list, so it is painted and
            // also available for selection and sorting.
            if (_pageCanvas != null)
            {
                _pageCanvas.TextViewList.Add(tv);
                _pageCanvas.TextViewBaseList.Add(tv);
            }
            else
            {
                textViewList.Add(tv);
                textViewBaseList.Add(tv);
            }
        }

        internal bool FirstPaint
        {
            get
            {
                return firstPaint;
            }
            set
            {
                // Only true with a known canvas has an effect: the canvas text lists are cleared
                // so the next paint rebuilds them without duplicates. False is ignored.
                if (value)
                {
                    if (_pageCanvas != null)
                    {
                        _pageCanvas.TextViewBaseList.Clear();
                        _pageCanvas.TextViewList.Clear();
                        firstPaint = value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Carries the MetaObject forwarded to handleRecordDelegate subscribers.
    /// </summary>
    internal class ViewMetafileRecordEventArgs : System.EventArgs
    {
        private MetaObject m_MetaObject;

        internal ViewMetafileRecordEventArgs(MetaObject a_pMetaObject)
        {
            m_MetaObject = a_pMetaObject;
        }

        internal MetaObject MetaObject
        {
            get
            {
                return m_MetaObject;
            }
        }
    }
}
