namespace Alvavex.EvteVia
{
    /// <summary>
    /// Field Event types
    /// </summary>
    public enum FieldEvent
    {
        /// <summary>
        /// Clicked
        /// </summary>
        Clicked = 0,
        /// <summary>
        /// Entered
        /// </summary>
        Enter = 1,
        /// <summary>
        /// Leaving
        /// </summary>
        Leave = 2,
        /// <summary>
        /// Changed
        /// </summary>
        Changed = 3,
        /// <summary>
        /// Signed
        /// </summary>
        Signed = 4,
    }

    /// <summary>
    /// Delegate definition for various UIEvents.
    /// </summary>
    public delegate void ViewerEventHandler(object sender,ViewerEventArgs e);

    /// <summary>
    /// Delegate definition for ThumbnailEvent.
    /// </summary>
    public delegate void ThumbnailEventHandler(object sender,ThumbnailEventArgs e);

    /// <summary>
    /// Delegate definition for FormEvents.
    /// </summary>
    public delegate void FormEventHandler(object sender,FormEventArgs e);

    /// <summary>
    /// Delegate definition for FieldEvents.
    /// </summary>
    public delegate void FieldEventHandler(object sender,FieldEventArgs e);

    /// <summary>
    /// Types of Form fields.
    /// </summary>
    public enum FormFieldType
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Text field
        /// </summary>
        EditField = 1,
        /// <summary>
        /// Password field
        /// </summary>
        PdfEditField = 2,
        /// <summary>
        /// Check/Checked box
        /// </summary>
        CheckField = 3,
        /// <summary>
        /// Combo box
        /// </summary>
        ComboBox = 4,
        /// <summary>
        /// Space for signature
        /// </summary>
        SignatureField = 5,
        /// <summary>
        /// Radio box
        /// </summary>
        RadioBox = 6,
        /// <summary>
        /// Radio/Checked box
        /// </summary>
        RadioCheckField = 7,
        /// <summary>
        /// Button
        /// </summary>
        PushButton = 8,
        /// <summary>
        /// ListBox
        /// </summary>
        ListBox = 9
    }

    /// <summary>
    /// Numbered independently of FormFieldType. Check is 1 here while CheckField is 3 there, and
    /// Push is 5 while PushButton is 8. Casting from one enum to the other yields the wrong kind of
    /// field, so map them member by member.
    /// </summary>
    public enum LogicalFormfieldType
    {
        None = 0,
        Check = 1,
        Radio = 2,
        TextField = 3,
        Text = 4,
        Push = 5,
        List = 6,
        Combo = 7,
        Signature = 8,
        AlvavexSignature = 9
    }

    public enum FormFieldFileType
    {
        // Default is standard XFDF format.
        XFDF = 0,
        // Standard SAP Import format for Document Data.
        CSV = 1
    }

    /// <summary>
    /// Left is 0, so an uninitialized justification is Left.
    /// </summary>
    public enum FormFieldJustification
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    /// <summary>
    /// None is 0, so an uninitialized border style draws no border.
    /// </summary>
    public enum FormFieldBorderStyle
    {
        None = 0,
        Dotted = 1,
        Dashed = 2,
        Solid = 3,
        Inset = 4,
        Outset = 5
    }

    /// <summary>
    /// Formfield mode
    /// </summary>
    public enum FormFieldMode
    {
        /// <summary>
        /// Readonly
        /// </summary>
        Display = 0,
        /// <summary>
        /// Editable
        /// </summary>
        Edit = 1,
        /// <summary>
        /// Names of the display mode (not editing) that the fields use.
        /// </summary>
        None = Display,
        ReadOnly = Display,
        Preview = Display,
        View = Display
    }

    /// <summary>
    /// Declared internal, so no public member can take or return a RenderMode.
    /// </summary>
    internal enum RenderMode
    {
        EvteVia = 0,
        // Other names the code uses for the EvteVia (EMF metafile) mode
        GDI = EvteVia,
        View = EvteVia,
        Normal = EvteVia,
        Embedded = EvteVia,
        VECTOR = EvteVia,
        VectorGraphics = EvteVia,
        Progressive = EvteVia,
        WebView = 1
    }

    /// <summary>
    /// .Different re-draw qualities with impact on performance.
    /// </summary>
    public enum RenderQuality
    {
        /// <summary>
        /// .. quicker update of the view but it's not the best output.
        /// </summary>
        Low = 0,
        /// <summary>
        /// .. slower update of the view but better output.
        /// </summary>
        Medium = 1,
        /// <summary>
        /// .. slower update of the view but the best output.
        /// </summary>
        High = 2
    }

    /// <summary>
    /// .Different ThumbnailViewcell display modes
    /// </summary>
    public enum ThumbnailModes
    {
        /// <summary>
        /// .. standard display mode, where ThumbnailView.CellHeight and ThumbnailView.CellWidth
        /// define the layout. Default setting.
        /// </summary>
        UserDefined = 0,
        /// <summary>
        /// .. renders one thumbnail per row.
        /// </summary>
        OneColumn = 1,
        /// <summary>
        /// .. renders two thumbnails per row.
        /// </summary>
        TwoColumns = 2
    }

    /// <summary>
    /// . Defines if the ThumbnailView is rendered when starting an application.
    /// </summary>
    public enum ThumbListView
    {
        /// <summary>
        /// .. thumbnail view is not rendered when a new file is loaded into the viewer.
        /// </summary>
        ThumbListNotOnStart = 0,
        /// <summary>
        /// .. render thumbnail view when a new file is loaded into the viewer
        /// </summary>
        ThumbListOnStart = 1,
        /// <summary>
        /// .. rend the thumbnail view with the same state as before. 
        /// </summary>
        ThumbListLastState = 2
    }

    /// <summary>
    /// Search event delegate.
    /// </summary>
    public delegate bool SearchEventHandler(object sender, SearchEventArgs e);

    //
    // current document interface
    //
    /// <summary>
    /// EvteVia document
    /// </summary>
    public interface IDocument
    {
        /// <summary>
        /// Asynchronous closing and opening of a new file.
        /// </summary>
        bool Close();
        ChangedType Changed { get; }
        /// <summary>
        /// MimeType of the input file. 
        /// </summary>
        MimeType MimeType { get; }
        /// <summary>
        /// Name of the inputfile
        /// </summary>
        string Filename { get; }
        bool IsOpen { get; }
        bool IsPrintEnabled { get; }
        bool IsFormfieldsFillingInEnabled { get; }
        int BaseRotation { get; set; }
        bool BaseFlipX { get; set; }
        bool BaseFlipY { get; set; }
        System.Collections.Generic.List<Attachments.AttachmentInfo> AttachmentInfo { get; }
        bool Editable { get; set; }
        bool EditableAnnotations { get; set; }

        /// <summary>
        /// Returns the actual page number where the center of the view is located at. Recommended starting index
        /// is zero. For the last page the correct page number computing might take a longer time in case of large documents.
        /// </summary>
        int CurrentPage { get; }

        /// <summary>
        /// Returns a list of all page numbers that are currently selected. The recommended starting index is zero.
        /// </summary>
        System.Collections.Generic.List<int> SelectedPages { get; }
        DocumentPropertiesData DocumentPropertiesData { get; set; }
        int PageCount { get; }
        System.Collections.Generic.List<int> HiddenPages { get; set; }
        bool HasAnnotations { get; }
        bool HasFormFields { get; }
        System.Collections.Generic.List<Annotation.AnnotationElement> SelectedAnnotations { get; }
        Annotation.AnnotationLayer ActiveLayer { get; set; }
        DocPermissions DocPermissions { get; }
        System.Drawing.PointF UnscaledPosition { get; }
        /// <summary>
        /// start page number for display. Recommended index starts at zero.
        /// </summary>
        int PageStart { get; }
        /// <summary>
        /// end page number for display. Recommended index starts at zero.
        /// </summary>
        int PageEnd { get; }
        float ZoomFactor { get; set; }
        bool FlipX();
        bool FlipY(int pageNo);
        bool FlipY();
        bool FlipX(int pageNo);
        /// <summary>
        /// Renders a document with its pages and annotations consecutively until one page is completed.
        /// </summary>
        /// <page>The page number where the view is scrolled to.
        ///       For page num ranges in multipage mode, the first page of the page range.
        ///</page>
        bool GotoPage(int page);
        bool GotoPage(int page, bool up);
        bool Rotate90Selected();
        bool Rotate90(int pageNo);
        bool Rotate90All();
        bool Rotate180Selected();
        bool Rotate180(int pageNo);
        bool Rotate180All();
        bool Rotate270Selected();
        bool Rotate270(int pageNo);
        bool ScrollUnscaled(int page, System.Drawing.PointF unscaledPosition);
        /// <summary>
        /// A method to scroll to a specific location in unscaled coordinates,
        /// using the zoom factor from the parameter list.
        /// </summary>
        /// <param name="page">Page to be scrolled to.</param>
        /// <param name="zoomfactor">The zoom factor to be used.</param>
        /// <param name="unscaledPosition">The unscaled target position. Note that position depends on the zoom factor specified at the settings.</param>
        /// <returns></returns>
        bool ScrollUnscaled(int page, float zoomfactor, System.Drawing.PointF unscaledPosition);
        bool ScrollScaled(int page, System.Drawing.Point scaledPosition);
        bool ScrollToAnnotation(Annotation.IAnnotationElement anno);
        bool FormFieldsExist();
        bool Rotate270All();

        //
        // Text search
        //
        /// <summary>
        /// Initial search, restarts the document with the selected search parameters and fires the SearchHit event
        /// </summary>
        bool SearchStart();
        bool SearchStart(string searchString, bool matchCase, bool wrap, bool scrollToResult);
        /// <summary>
        /// Starts a search iteration and fires the SearchHit event
        /// </summary>
        bool SearchNext();
        bool SearchNext(bool wrapSearch, bool scrollToResult);
        /// <summary>
        /// Starts a search iteration in opposite direction and fires the SearchHit event
        /// </summary>
        bool SearchPrevious();
        bool PrintUI(bool a_DisplayDialog);
        bool PrintUI(bool a_DisplayDialog, string a_PrinterName);
        bool SearchPrevious(bool wrapSearch, bool scrollToResult);
        /// <summary>
        /// Returns the actual SearchHit. Useful for event OnSearchHit.
        /// </summary>
        SearchHit CurrentSearchHit { get; }
        /// <summary>
        /// Returns how many hits are contained in the actual document.
        /// </summary>
        int SearchHits { get; }

        //
        // Form fields
        //
        bool LoadFormFromFile(string formfilename, FormFieldFileType type);
        bool SaveFormToFile(string formfilename, FormFieldFileType type);
        bool FormFieldHasFocus();

        //
        // PAGE OPERATIONS
        //
        /// <summary>
        /// Moves a page with its annotations and form elements to a new position.
        /// The principle of EvteVia is that pages are counted from 0 to index max (number of pages-1).
        /// So when source page gets a new index equal to target page (p_SourcePageNr=0, p_TargetPageNr=0) page 0 is moved to the location of new page 0.
        /// When using OnPageChanged and moving pages in different threats prior moves will not affect the new moves because they are queued.
        /// </summary>
        /// <param name="p_SourcePageNr"></param>
        /// <param name="p_TargetPageNr"></param>
        /// <returns></returns>
        bool MovePage(int p_SourcePageNr, int p_TargetPageNr, bool beforeTarget);
        /// <summary>
        /// Deletes one or more pages with its annotations and form fields.
        /// </summary>
        /// <param name="p_PageNr"> 0 &lt;= p_PageNr &lt;= pagesize-1</param>
        /// <param name="doDispose">Removes/Disposes the page with all annotations.</param>
        bool DeletePages(System.Collections.Generic.List<int> deletePageNrs, bool doDispose, bool displayDialog);
        /// <summary>
        /// Changes the page order by swapping two pages with their annotations and form fields
        /// The principle of EvteVia is that pages are counted from 0 to index max (number of pages-1).
        /// 
        /// </summary>
        /// <param name="p_PageNr"> 0 &lt;= p_PageNr &lt;= pagesize-1</param>
        bool SwapPage(int p_SourcePageNr, int p_TargetPageNr);
        bool AddPage(int p_PageNr, bool p_IsAddBeforePage);
        /// <summary>
        /// Deletes the specific page with its annotations and form elements.
        /// </summary>
        /// <param name="p_PageNr"> 0 &lt;= p_PageNr &lt;= pagesize-1</param>
        /// <param name="doDispose">Removes/Disposes the page with all annotations.</param>
        bool DeletePage(int pageNr, bool doDispose);

        //
        // Annotations
        //
        bool ReadFromXml(string xml, int pageOffset);
        bool AddSelectedAnnotation(Annotation.AnnotationElement anno, bool removeOldSelectedFirst);
        /// <summary>
        /// Passed by ref, so the implementation may replace the caller's variable with a different
        /// layer object. The argument must be a variable, not a property or other expression.
        /// </summary>
        bool AddLayer(ref Annotation.AnnotationLayer layer);
        bool RemoveLayer(string layerId);
        bool AddAnnotation(System.Collections.Generic.List<Annotation.AnnotationElement> annotationList);
        bool IsAnnotationSelected(Annotation.AnnotationElement anno);
        bool SaveAnnoToFile(string annofilename);
        /// <summary>
        /// An out parameter: every implementation must assign the list before returning, including
        /// when it returns false.
        /// </summary>
        bool DeleteSelectedAnnotation(out System.Collections.Generic.List<Annotation.AnnotationElement> deletedAnnotation);
        bool Save();
        bool SaveAs(string saveAsFileName);
        bool SaveAs(System.IO.Stream stream, MimeType mimyType);
        bool SaveAs(string filename, MimeType mimyType);
        bool SaveUI(string filename, MimeType mimyType);
        bool RemoveSelectedAnnotation(Annotation.AnnotationElement anno);
        bool RemoveAllSelectedAnnotation(bool refreshDisplay);
        string GetXml(int saveFromBehindPageNr, int maxPageNr);
        string GetXml();
        bool HasSelectedAnnotations();
        bool BlackeningApply();
        bool ConvertToPDF();
        bool HasOwnerPassword { get; }
        /// <summary>Fires after search has ended.</summary>
        event SearchEventHandler OnSearchEnd;
        /// <summary>Fires after search has hit a page.</summary>
        event SearchEventHandler OnSearchHit;
        /// <summary>Fires after search searched a page.</summary>
        event SearchEventHandler OnSearchPageFinished;
        event ViewerEventHandler OnFileCompleted;
        event ViewerEventHandler OnPageChanged;
    }

    /// <summary>
    /// Has no access modifier, so it is internal: visible only inside this assembly, and no public
    /// member can expose it in its signature.
    /// </summary>
    interface IFileTools
    {
        void DoOCR(string filename);
        void SplitPages(string baseFileName);
    }

    //
    // EvteVia Formular
    //
    /// <summary>
    /// Formuler
    /// </summary>
    public interface IFormular
    {
        bool Editable
        {
            get;
            set;
        }
    }
    public interface IFormDataReader
    {
        string GetFieldName(int i);
        LogicalFormfieldType GetFieldType(int i);
        string GetFieldStates(int i);
        string GetFieldValue(int i);
        void SetFieldValue(int i, string s);
    }
    //
    // Form field
    //
    /// <summary>
    /// Formfield
    /// </summary>
    public interface IFormField
    {
        /// <summary>Fires after formfield value has changed.</summary>
        event FieldEventHandler FieldValueChanged;
        /// <summary>Fires after formfield has been entered.</summary>
        event FieldEventHandler FieldEnter;
        /// <summary>Fires after formfield has been left.</summary>
        event FieldEventHandler FieldLeave;
        /// <summary>Fires after formfield state has changed.</summary>
        event FieldEventHandler FieldStateChanged;

        int Page { get; set; }
        System.Drawing.Rectangle Pos { get; set; }
        System.Drawing.Rectangle OriginalPos { get; set; }
        FormFieldMode Mode { get; set; }
        FormFieldStyle Style { get; set; }
        int ID { get; set; }
        /// <summary>
        /// FormFieldId is typed as FormFieldType, while ID is a plain int; the two members hold
        /// different kinds of value.
        /// </summary>
        FormFieldType FormFieldId { get; set; }
        bool TabStop { get; set; }
        float CurrentScale { get; set; }
        string Name { get; set; }
        string GroupName { get; set; }
        bool Checked { get; set; }
        bool Changed { get; set; }
        bool IsSignature { get; }
        bool IsInited { get; set; }
        bool IsButton { get; set; }
        bool Highlight { get; set; }
        string FormattedValue { get; set; }
        string DataType { get; set; }
        LogicalFormField LogicalFormField { get; set; }

        /// <summary>
        /// Mouse Down event handler.
        /// </summary>
        bool OnMouseDown(int x, int y);
        bool OnMouseUp(int x, int y);
        bool OnMouseEnter();
        bool OnMouseExit();
        bool OnKeyPressed(System.Windows.Forms.Keys key);

        void InitValue();
        void SetValue(string a_Value);
        string GetValue();

        bool Contains(int x, int y);
        IFormField Copy();
        bool Intersects(System.Drawing.Rectangle rect);
        void DrawFocusRect(bool draw);
        void AddAppearance(byte[] m_EMFData, string Name);
        void AddAction(ActionTriggerType trigger, ActionType type);
        void AddMap(string[] optionName, string[] optionValue);
        bool ChangeState(FormFieldMode State);
    }
    //
    // Viewer
    //
    /// <summary>
    /// Viewer
    /// </summary>
    public interface IViewer
    {
        /// <summary>Fires after view mode has changed.</summary>
        event ViewerEventHandler OnPageViewModeChanged;
        /// <summary>Fires after pagescale mode has changed.</summary>
        event ViewerEventHandler OnScaleChanged;
        /// <summary>Fires after pagescale mode has changed.</summary>
        event ViewerEventHandler OnPageScaleModeChanged;
        /// <summary>Fires after a page has been completed.</summary>
        event ViewerEventHandler OnPageCompleted;
        /// <summary>Fires after a file has been completed.</summary>
        event ViewerEventHandler OnFileCompleted;
        /// <summary>Fires after a new file has been completed.</summary>
        event ViewerEventHandler OnNewFile;
        /// <summary>Fires after annotation stamp list has been generated.</summary>
        event ViewerEventHandler OnAnnotationStampList;
        /// <summary>Fires after a page has been viewed..</summary>
        event ViewerEventHandler OnPageViewed;
        event ViewerEventHandler OnUIEvent;

        string FileName
        {
            get;
        }
        /// <summary>
        /// Name or path of the input file. Must be set before call Render.
        /// </summary>
        string InputFileName
        {
            get;
            set;
        }
        string NativeDllsPath
        {
            get;
            set;
        }
        MimeType MimeType
        {
            get;
            set;
        }
        string PrinterName
        {
            get;
            set;
        }
        bool IsMimeTypeSupported(MimeType mt);
        float ZoomFactor
        {
            get;
            set;
        }
        RenderQuality TextQuality
        {
            get;
            set;
        }
        RenderQuality ImageQuality
        {
            get;
            set;
        }
        PageViewMode PageViewMode
        {
            get;
            set;
        }
        bool UseDragDrop
        {
            get;
            set;
        }
        int PageCount
        {
            get;
        }
        bool IsStandAlone
        {
            get;
            set;
        }
        bool DocInfoVisible
        {
            get;
            set;
        }
        bool HighlightFormFields
        {
            get;
            set;
        }
        bool ReadOnly
        {
            get;
            set;
        }
        bool AutoSave
        {
            get;
            set;
        }
        bool IsAutoSaveAnnoAndForm
        {
            get;
            set;
        }
        bool SaveAnnotationsStampsAsPng
        {
            get;
            set;
        }

        IDocument CurrentDocument
        {
            get;
        }
        PageScaleMode PageScaleMode { get; set; }
        System.Collections.Generic.List<Archive.IStampData> Stamps { get; set; }
        Archive.StampData CurrentStamp { get; set; }
        bool BlackeningUseOnlySaveAs
        {
            get;
            set;
        }
        System.Drawing.Color FillColorBlackening
        {
            get;
            set;
        }
        SaveBehavior PdfConvertSaveOver
        {
            get;
            set;
        }
        PDFFontEmbedding PdfConvertEmbedFonts
        {
            get;
            set;
        }
        PDFVersion PdfConvertPDFVersion
        {
            get;
            set;
        }
        bool PdfConvertSaveOverVisible
        {
            get;
            set;
        }
        string PdfConvertOwnerPassword
        {
            get;
            set;
        }
        string PdfConvertUserPassword
        {
            get;
            set;
        }
        bool PdfConvertPasswordsShow
        {
            get;
            set;
        }
        bool PdfConvertAllowPrinting
        {
            get;
            set;
        }
        bool PdfConvertAllowAssembling
        {
            get;
            set;
        }
        bool PdfConvertAllowNotes
        {
            get;
            set;
        }
        bool PdfConvertAllowClipboard
        {
            get;
            set;
        }
        bool PdfConvertAllowExtract
        {
            get;
            set;
        }
        bool PdfConvertAllowForms
        {
            get;
            set;
        }
        bool PdfConvertAllowModifying
        {
            get;
            set;
        }
        bool PdfConvertOwnerPasswordActive
        {
            get;
            set;
        }
        bool PdfConvertUserPasswordActive
        {
            get;
            set;
        }
        string LicenseCompany
        {
            get;
            set;
        }
        string LicenseKey
        {
            get;
            set;
        }

        void ShowPdfConvertSecurityDialog();
        void ShowPdfConvertSettingsDialog();
        bool BlackeningApply();

        /// <summary>
        /// Render the document in the selected view mode.
        /// </summary>
        void Render();
        bool Save();
        bool SaveAs(string filename);
        bool SaveAs(string filename, MimeType mime);

        void ScrollUp();
        void ScrollDown();
        void ScrollPageUp();
        void ScrollPageDown();

        void GotoFirstPage();
        void GotoLastPage();
        void GotoPreviousPage();
        void GotoNextPage();
        bool GotoPage(int page);
        void GotoPageUI();
        int SearchUI();
        int Search(string search);
        void ChangeSettingsUI(int tab);
        bool SaveUI(string filename, MimeType mime);

        void SetBestFit();
    }
    /// <summary>
    /// Different types of scaling modes.
    /// </summary>
    public enum PageScaleMode
    {
        /// <summary>No scaling.</summary>
        None = 0,
        /// <summary>Zoom factor is set implicit so that page fits into height.</summary>
        FitHeight = 1,
        /// <summary>Zoom factor is set implicit so that page fits into width.</summary>
        FitWidth = 2,
        /// <summary>Zoom factor is static and not computed.</summary>
        FixedZoom = 3,
        /// <summary>Zoom factor is set implicit so that page fits optimal into the viewer frame.</summary>
        Automatic = 4
    }

    /// <summary>
    /// Different types of Scroll behavior.
    /// </summary>
    public enum PageViewMode
    {
        /// <summary>Only one page gets displayed at a time.</summary>
        SinglePage = 0,
        /// <summary>Two pages get displayed at a time.</summary>
        OpposedPages = 1,
        /// <summary>Only one page gets displayed at a time. Next page is shown after scrolling to the bottom of the old page.</summary>
        SinglePageScrolling = 2,
        /// <summary>Two pages get displayed at a time. Next page pair is shown after scrolling to the bottom of the old pages.</summary>
        OpposedPagesScrolling = 3
    }

    /// <summary>
    /// Direction types for scrolling.
    /// </summary>
    public enum ScrollType
    {
        /// <summary>
        /// Values pair up as a large step followed by a small step for each direction. Even values
        /// are large changes and odd values are small ones. Integer division by 2 gives the
        /// direction: up (0), down (1), left (2), right (3). Reordering the members breaks this
        /// pattern.
        /// </summary>
        LargeChangeUp = 0,
        SmallChangeUp = 1,
        LargeChangeDown = 2,
        SmallChangeDown = 3,
        LargeChangeLeft = 4,
        SmallChangeLeft = 5,
        LargeChangeRight = 6,
        SmallChangeRight = 7
    }

    /// <summary>
    /// These values are not bits. Control | Shift evaluates to 3, which is All, so a combination of
    /// modifiers cannot be expressed; exactly one member describes the selection.
    /// </summary>
    public enum SelectType
    {
        Normal = 0,
        Control = 1,
        Shift = 2,
        All = 3
    }

    /// <summary>
    /// Viewer modes.
    /// </summary>
    public enum ViewerMode
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,
        /// <summary>
        /// Zoom.
        /// </summary>
        Zoom = 1,
        /// <summary>
        /// Annotations.
        /// </summary>
        Annotation = 2,
        /// <summary>
        /// Mouse/Handcursor.
        /// </summary>
        Hand = 3,
        /// <summary>
        /// The plain mouse mode (None), in which annotations are picked and moved.
        /// </summary>
        PanZoom = None
    }

    public delegate void PageCanvasEventHandler(object sender, PageCanvasEventArgs e);

    /// <summary>
    /// A larger value means a higher priority, so priorities can be compared with &lt; and &gt;.
    /// Lowest is 0 and is therefore also the value of an uninitialized field.
    /// </summary>
    internal enum Priority
    {
        Highest = 3,
        High = 2,
        Lower = 1,
        Lowest = 0
    }

    /// <summary>
    /// Starts at 1, so 0, the value of an uninitialized field, matches none of the actions.
    /// </summary>
    public enum UIAction
    {
        Save = 1,
        SaveAs = 2,
        Print = 3,
        Send = 4,
        Search = 5,
        Goto = 6,
        Form = 7,
        Rotate = 8,
        Annotation = 9,
        DataEntry = 10,
        View = 11,
        Sign = 12,
        GotoNext = 13,
        GotoPrev = 14,
        GotoLast = 15,
        GotoFirst = 16,
        Blackening = 17,
        AnnotationExport = 18,
        PDFConversion = 19,
        OcrConversion = 20,
        OcrPageConversion = 21,
        Document = 22,
        OptionsDialog = 23,
        SameInstance = 24
    }

    /// <summary>
    /// These are plain sequential codes, not bit flags, and the enum is not marked Flags. After
    /// 0x04 come 0x05, 0x06 and onward, and 0x03 is unassigned. Compare values only for equality:
    /// DocumentLoading | DocumentLoaded gives 0x03, which names no member.
    /// </summary>
    public enum UIEvent
    {
        Unknown = 0x00,
        DocumentLoading = 0x01,
        DocumentLoaded = 0x02,
        DocumentPages = 0x04,
        DisableAction = 0x05,
        EnableAction = 0x06,
        StartAction = 0x07,
        EndAction = 0x08,
        LetterPaperProfileEdited = 0x09,
        SelectionChanged = 0x0A,
        FilenameChanged = 0x0B,
        ThemeChanged = 0x0C,
        VisibleChanged = 0x0D,
        AnnotationSettingsChanged = 0x0E,
        CurrentPageChanged = 0x0F,
        CurrentPageStartChanged = 0x10,
        CurrentPageEndChanged = 0x11,
        Success = 0x12,
        Failure = 0x13,
        Closed = 0x14
    }

    /// <summary>
    /// None is the last member (8), not 0. An uninitialized NavBarMode field, or
    /// default(NavBarMode), is therefore Properties, not None.
    /// </summary>
    public enum NavBarMode
    {
        Properties = 0,
        Fonts = 1,
        Thumbnails = 2,
        Outlines = 3,
        Security = 4,
        Layers = 5,
        Signatures = 6,
        Attachments = 7,
        None = 8
    }

    /// <summary>
    /// Unlike the other handlers here, it takes no sender argument. A handler cannot learn from its
    /// parameters which object raised the event.
    /// </summary>
    public delegate void SignaturesListEventHandler(SignaturesListEventArgs e);

    /// <summary>
    /// Returns a DialogResult. When several handlers are attached to one event of this type,
    /// invoking it returns only the result of the last handler; earlier results are discarded.
    /// </summary>
    public delegate System.Windows.Forms.DialogResult MessageBoxShowEventHandler(object sender, MessageBoxShowEventArgs e);

    public enum MessageBoxId
    {
        Unknown = 0,
        AnnotationUrlOpenQuestion = 1,
        PdfPasswordNotOKError = 2,
        EqualFileOpenQuestion = 3,
        ChangedDocumentSaveQuestion = 4,
        FontError = 5,
        PageDeleteQuestion = 6,
        PrintError = 7,
        InsertQuestion = 8,
        BusyError = 9,
        FormDataExportOKInformation = 10,
        FormDataExportError = 11,
        LanguageChangedInformation = 12,
        MailNotConfiguredInformation = 13,
        ProofFileAssociationError = 14,
        RemoveFileAssociationFromEvteViaQuestion = 15,
        AddFileAssociationFromEvteViaQuestion = 16,
        OpenError = 17,
        OpenWriteAccessError = 18,
        LastPageDeleteError = 19,
        MailError = 20,
        GotoPageError = 21,
        BeforeSignSaveChangedDocumentQuestion = 22,
        ALVAVEXPadError = 23,
        FormFieldError = 24,
        ApplyBlackeningQuestion = 25,
        PDFConvertSaveQuestion = 26,
        PDFConvertSaveFailNotice = 27,
        PDFConvertSaveOverNotice = 28,
        PDFConvertPasswordInvalid = 29,
        PDFConvertPDFA_Activated = 30,
        PDFPermissionsError = 31,
        TmpFileCreationError = 32,
        PagesOrCompleteFileInsertion = 33
    }

    /// <summary>
    /// current document mime types
    /// </summary>
    public enum MimeType
    {
        /// <summary>
        /// unknown type of document
        /// </summary>
        UNKNOWN,
        /// <summary>
        /// TIF document
        /// </summary>
        TIF,
        /// <summary>
        /// PDF document
        /// </summary>
        PDF,
        /// <summary>
        /// Enhanced Metafile Format
        /// </summary>
        EMF,
        /// <summary>
        /// RTF document
        /// </summary>
        RTF,
        /// <summary>
        /// BMP document
        /// </summary>
        BMP,
        /// <summary>
        /// JPEG document
        /// </summary>
        JPEG,
        /// <summary>
        /// PNG document
        /// </summary>
        PNG,
        /// <summary>
        /// GIF document
        /// </summary>
        GIF,
        /// <summary>
        /// Windows Metafile Format
        /// </summary>
        WMF,
        /// <summary>
        /// Microsoft Outlook Message Format
        /// </summary>
        MSG,
        /// <summary>
        /// Text file
        /// </summary>
        TEXT,
        /// <summary>
        /// XML file
        /// </summary>
        XML,
        /// <summary>
        /// XFDF file
        /// </summary>
        XFDF,
        /// <summary>
        /// Microsoft XPS document
        /// </summary>
        XPS,
        /// <summary>
        /// Microsoft Word document
        /// </summary>
        WORD,
        /// <summary>
        /// Microsoft Powerpoint document
        /// </summary>
        POWERPOINT,
        /// <summary>
        /// Microsoft Excel document
        /// </summary>
        EXCEL
    }

    /// <summary>
    /// All is 0, so an uninitialized PrintAnnotations value prints every annotation.
    /// </summary>
    public enum PrintAnnotations
    {
        All = 0,
        VisibleOnly = 1,
        None = 2
    }

    /// <summary>
    /// Returns bool, so with several handlers attached only the last handler's result reaches the
    /// caller. Being internal, this delegate cannot appear in the signature of a public member.
    /// </summary>
    internal delegate bool ThumbnailCreatedEventHandler(object sender, ThumbnailCreatedEventArgs e);

    /// <summary>
    /// Starts at 1, so default(OcrDictionaryLanguage) is 0 and names no language.
    /// </summary>
    public enum OcrDictionaryLanguage
    {
        ViewerLanguage = 1,
        German = 2,
        English = 3
    }

    /// <summary>
    /// Unknown is 0 and is the value of an uninitialized SearchEventType.
    /// </summary>
    public enum SearchEventType
    {
        Unknown = 0,
        Ended = 1,
        PageSearched = 2,
        Hit = 3
    }

    /// <summary>
    /// Each member is a single bit of a uint, so values combine with OR, e.g. NoEdit | NoRemove =
    /// 0x18. A new member needs a bit no other member uses; 0x4000 and 0x80000 are not taken by any
    /// member here.
    /// </summary>
    [System.FlagsAttribute()]
    public enum EditFlags : uint
    {
        None = 0,
        Exclude = 0x01,
        Show = 0x02,
        HasExtension = 0x04,
        NoEdit = 0x08,
        NoRemove = 0x10,
        NoNewVerb = 0x20,
        NoEditVerb = 0x40,
        NoRemoveVerb = 0x80,
        NoEditDesc = 0x100,
        NoEditIcon = 0x200,
        NoEditDflt = 0x400,
        NoEditVerbCmd = 0x800,
        NoEditVerbExe = 0x1000,
        NoDDE = 0x2000,
        NoEditMIME = 0x8000,
        OpenIsSafe = 0x10000,
        AlwaysUnsafe = 0x20000,
        AlwaysShowExtension = 0x40000,
        NoRecentDocuments = 0x100000
    }

    /// <summary>
    /// Starts at 1, so an uninitialized value of 0 names no event type.
    /// </summary>
    public enum ViewerFrameHelperEventType
    {
        SetToggleButtonPressed = 1,
        SetComboBoxText = 2,
        SetComboBoxSelectedIndex = 3,
        ComboBoxAddString = 4,
        AddFileToLRUList = 5,
        IsToggleButtonPressed = 6,
        GetComboBoxText = 7,
        SetAnnotationStampMenu = 8
    }

    public delegate void ViewerFrameHelperEventHandler(object sender, ViewerFrameHelperEventArgs e);

    [System.FlagsAttribute]
    public enum ETOOptions : uint
    {
        ETO_CLIPPED = 0x0004,
        ETO_GLYPH_INDEX = 0x0010,
        ETO_IGNORELANGUAGE = 0x1000,
        ETO_NUMERICSLATIN = 0x0800,
        ETO_NUMERICSLOCAL = 0x0400,
        ETO_OPAQUE = 0x0002,
        ETO_PDY = 0x2000,
        ETO_RTLREADING = 0x0080
    }

    /// <summary>
    /// Implicit values BottomLeft = 0 and TopLeft = 1, so an uninitialized XfdfOrientation is
    /// BottomLeft.
    /// </summary>
    public enum XfdfOrientation
    {
        BottomLeft,
        TopLeft
    }

    /// <summary>
    /// Starts at 1, so an uninitialized field or default(SaveBehavior) holds 0, which names no
    /// member. A switch that lists only the three named modes does not match it.
    /// </summary>
    public enum SaveBehavior
    {
        Warning = 1,
        Overwrite = 2,
        AutoNumbering = 3
    }

    /// <summary>
    /// Embedding of the used font type in the PDF file
    /// </summary>
    public enum PDFFontEmbedding
    {
        /// <summary>
        /// No embedding at all
        /// </summary>
        NoFonts = 1,
        /// <summary>
        /// All used fonts are embedded including standard fonts
        /// </summary>
        AllUsedFonts = 2,
        /// <summary>
        /// Only non-standard fonts are embedded
        /// </summary>
        NoStandardFonts = 3
    }

    /// <summary>
    /// PDF version
    /// </summary>
    public enum PDFVersion
    {
        /// <summary>
        /// PDF version 1.3
        /// </summary>
        PDFv1_3 = 1,
        /// <summary>
        /// PDF version 1.4
        /// </summary>
        PDFv1_4 = 2,
        /// <summary>
        /// PDF version 1.5
        /// </summary>
        PDFv1_5 = 3,
        /// <summary>
        /// PDF version 1.6
        /// </summary>
        PDFv1_6 = 4,
        /// <summary>
        /// PDF version 1.7
        /// </summary>
        PDFv1_7 = 5,
        /// <summary>
        /// PDF version 1.7 with PDF/A for full text compliance
        /// </summary>
        PDFv1_7_EL3 = 6,
        /// <summary>
        /// PDF version 1.4 with PDF/A for no text compliance
        /// </summary>
        PDF_A = 7
    }

    /// <summary>
    /// Values are implicit, from Office = 0 to System = 7, so default(ThemeType) is Office.
    /// Inserting a member shifts the values of all members after it.
    /// </summary>
    public enum ThemeType
    {
        Office,
        Blue,
        Silver,
        Black,
        Blue2010,
        Silver2010,
        Black2010,
        System
    }

    /// <summary>
    /// Six floats in the Win32 XFORM order. A C# struct is laid out sequentially by default, so
    /// reordering or adding fields changes what native code reads. A point maps as x' = x*eM11 +
    /// y*eM21 + eDx and y' = x*eM12 + y*eM22 + eDy. For example, with eM11 = eM22 = 2, eM12 = eM21
    /// = 0, eDx = 10 and eDy = 0, the point (5, 3) becomes (20, 6).
    /// </summary>
    public struct XFORM
    {
        public float eM11;
        public float eM12;
        public float eM21;
        public float eM22;
        public float eDx;
        public float eDy;
    }

    /// <summary>
    /// Members are listed out of numeric order and every value is set explicitly, so their order in
    /// the source carries no meaning. The values 0 and 2 name no member. A cast from such a raw
    /// number yields an unnamed MetaFontType, not NOT_SUPPORTED.
    /// </summary>
    public enum MetaFontType
    {
        NOT_SUPPORTED = -1,
        TRUETYPE_CID_FONT = 4,
        TYPE1_CID_FONT = 5,
        TYPE1_FONT = 1,
        TYPE3_FONT = 3,
        TRUETYPE_FONT = 6,
        OTF_FONT = 7
    }

    /// <summary>
    /// Implicit values User = 0 and Owner = 1, so an uninitialized PasswordType is User.
    /// </summary>
    internal enum PasswordType
    {
        User,
        Owner
    }

    /// <summary>
    /// Shape of a Win32 hook callback that returns an int. If an instance is handed to native code,
    /// the delegate object must stay referenced from managed code for as long as the hook is
    /// installed. Otherwise the garbage collector may free it while native code still calls it.
    /// </summary>
    internal delegate int HookProc(int code, System.IntPtr wParam, System.IntPtr lParam);

    /// <summary>
    /// A struct, so assignment copies it and changing the copy leaves the original untouched. A
    /// default instance has Name and Data null and Pseudo false.
    /// </summary>
    public struct FormData
    {
        public string Name;
        public string Data;
        public bool Pseudo;
    }

    /// <summary>Perceived types for mime types</summary>
    public enum PerceivedTypes
    {
        /// <summary>
        /// Only None has an explicit value; the other members count up from it, Image = 1 through
        /// System = 6. Inserting a member in the middle shifts every later value, which matters
        /// wherever the number is stored or passed on.
        /// </summary>
        None = 0,
        Image,
        Text,
        Audio,
        Video,
        Compressed,
        System
    }

}
