/*
 * Holds the state and control references of the main ribbon window. The class declares a custom
 * event whose add and remove accessors are thread-synchronized, a set of private state fields with
 * their starting values, and references to the ribbon tabs, application menu, status bar,
 * annotation, stationery, signing, OCR and PDF-conversion controls. Both constructors route into
 * InitViewer, and only a boolean flag differs between them. InitScreenTips fills in the hover-tip
 * caption and text of many of those controls from the strongly typed Resources class, so the
 * control fields must already hold their objects before it runs.
 */
namespace Alvavex.EvteVia {
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using Elegant.Ui;
    using System.Net.Mail;
    using Alvavex.EvteVia.Dialogs;
    using Alvavex.EvteVia.Annotation;
    using Alvavex.EvteVia.Controls;
    using Alvavex.EvteVia.Printing;
    using Alvavex.EvteVia.Util;
    using Alvavex.EvteVia.Properties;
    using Elegant.Ui.Visuals;
    using Alvavex.EvteVia.Controls.Web;
    using Alvavex.EvteVia.Controls.Web.Html;

    public partial class ViewerFrame : System.Windows.Forms.Form {
        #region Events

        /// <summary>
        /// Backing delegate for OnViewerFrameHelper; outside code can only attach or detach through
        /// the accessors, so any raising must go through this field. It is null while no handler is
        /// attached, so an invocation needs a null check first, and because delegates are immutable
        /// a copied reference can be invoked without holding the lock.
        /// </summary>
        private ViewerFrameHelperEventHandler viewerFrameHelperHandler;

        /// <summary> Eventhandler for ViewerFrameHelperEvents</summary>
        public event ViewerFrameHelperEventHandler OnViewerFrameHelper {
            // Synchronized on an instance accessor locks the ViewerFrame object for the call, so
            // two threads adding handlers at once cannot lose one. Without it, both could read
            // null, thread A write A and thread B write B, and A's subscription would vanish.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { viewerFrameHelperHandler += value; }

            // Removal takes the same lock as add, so the read-combine-write on the field stays
            // atomic. Removing a handler that is not attached leaves the delegate unchanged. If
            // the same handler was attached twice, one removal leaves one copy. Removing the last
            // handler sets the field back to null.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { viewerFrameHelperHandler -= value; }
        }

        #endregion

        /// <summary>
        /// Fields with an initializer start at that value; the rest start at their type default (0,
        /// false or null) until other members of the partial class assign them.
        /// </summary>
        private bool enableStampEditor = true;
        private string lastSearch = "";
        private Elegant.Ui.RecentDocumentsControl recentDocumentsControl;
        private int flipflop;
        private int maxStatusFileName = 80;
        private int fitWidthIndex;
        private int singlePageIndex;
        private int dualPageIndex;
        /// <summary>
        /// Starts true, so this flag is set before any other code assigns it.
        /// </summary>
        private bool _bringToFrontOnOpen = true;
        private Alvavex.EvteVia.Dialogs.StationeryHoover _statHooverWindow;
        private object currentPopupGalleryItem;
        private Elegant.Ui.Button buttonRemoveStationeryRightPopup;
        private int _selectedFilterIndex;
        /// <summary>
        /// Starts true, unlike the other bool fields here without an initializer, which start
        /// false.
        /// </summary>
        private bool _ignoreChangesSharedMemory = true;
        private uint _messageFromOtherEvteVia;
        private bool _forceNewInstance;
        private bool _ignoreAnnoConfigChanges;
        /// <summary>
        /// Given an explicit start of AnnotationType.Note rather than the enum's zero value, so a
        /// read before any assignment yields Note.
        /// </summary>
        private AnnotationType _lastSelectedAnnoTypeOnAnnotationsTab = AnnotationType.Note;

        #region Controls

        /// <summary>
        /// Component container typed as the System.ComponentModel interface; it is separate from
        /// the Elegant.Ui control fields listed after it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Elegant.Ui.RibbonTabPage ribbonTabPageView;
        private Elegant.Ui.FormFrameSkinner formFrameSkinner;
        /// <summary>
        /// The open-file dialog is the standard Windows Forms one, not an Elegant.Ui control like
        /// most fields in this region.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog m_OpenFileDialog;
        private Elegant.Ui.RibbonTabPage ribbonTabPageAnnotation;
        private Elegant.Ui.ButtonGroup buttonGroupLineThickness;
        private Elegant.Ui.RibbonGroup ribbonGroupAnnoSettings;
        private Elegant.Ui.ToggleButton toggleButtonLineSmall;
        private Elegant.Ui.ToggleButton toggleButtonLineNormal;
        private Elegant.Ui.ToggleButton toggleButtonLineBig;
        private Elegant.Ui.ToggleButton toggleButtonLineBiggest;
        private Elegant.Ui.ComboBox cmbNoteFontName;
        private Elegant.Ui.ComboBox cmbNoteFontSize;
        private Elegant.Ui.RibbonGroup ribbonGroupStamps;
        private Alvavex.EvteVia.Controls.SplitButtonToggle annoSelectToogleStamp;
        private Elegant.Ui.PopupMenu popupMenu3;
        private Elegant.Ui.RibbonGroup ribbonGroupSearch;
        private Elegant.Ui.RibbonGroup ribbonGroupZoom;
        private Elegant.Ui.Button btnZoomPlus;
        private Elegant.Ui.Button btnZoomMinus;
        private Elegant.Ui.ToggleButton toggleButtonZoomSelect;
        private Elegant.Ui.ComboBox cmbZoomFactor;
        private Elegant.Ui.RibbonGroup ribbonGroupView;
        private Elegant.Ui.ToggleButton toggleButtonFitHeight;
        private Elegant.Ui.ToggleButton toggleButtonFitWidth;
        private Elegant.Ui.RibbonGroup ribbonGroupMouse;
        private Elegant.Ui.ToggleButton toggleButtonMouseCommandMode;
        private Elegant.Ui.ToggleButton toggleButtonMousePanMode;
        /// <summary>
        /// The ribbon also carries the application button tip, which InitScreenTips sets through
        /// this field rather than through the application menu.
        /// </summary>
        private Elegant.Ui.Ribbon ApplicationRibbon;
        private Elegant.Ui.ApplicationMenu applicationMenu;
        private Elegant.Ui.Button menuOpenFile;
        private Elegant.Ui.Button menuSaveFile;
        private Elegant.Ui.Button menuSaveFileAs;
        private Elegant.Ui.Button menuPrint;
        private Elegant.Ui.Separator separator1;
        private Elegant.Ui.Separator separator4;
        private Elegant.Ui.Separator separator5;
        private Elegant.Ui.Button menuAbout;
        private Elegant.Ui.Button menuSendEMail;
        private Elegant.Ui.Button menuClose;
        private Elegant.Ui.Button button1;
        private Elegant.Ui.Button btnGotoPage;
        private Elegant.Ui.Separator separator7;
        private Elegant.Ui.RibbonGroup ribbonGroupDocument;
        private Elegant.Ui.Button menuResizeThumbs1;
        private Elegant.Ui.ToggleButton btnAttachments;
        private Elegant.Ui.ToggleButton btnDocInfo;
        private Elegant.Ui.ToggleButton btnOutlines;
        private Elegant.Ui.Button button3;
        private Elegant.Ui.StatusBar statusBar1;
        private Elegant.Ui.StatusBarNotificationsArea statusBarNotificationsArea1;
        private Elegant.Ui.StatusBarControlsArea statusBarControlsArea1;
        private Elegant.Ui.StatusBarPane statusBarPane6;
        private Elegant.Ui.Label m_Status;
        private Elegant.Ui.Label m_Format;
        private Elegant.Ui.Label m_PageInfo;
        private Elegant.Ui.StatusBarPane statusBarPanePageRendering;
        private Elegant.Ui.ProgressBar m_ProgressBar;
        private Elegant.Ui.ToggleButton tbtnSinglePage;
        private Elegant.Ui.StatusBarPane statusBarPane9;
        private Elegant.Ui.StatusBarPane statusBarPane15;
        private Elegant.Ui.ToggleButton tbtnSinglePageCont;
        private Elegant.Ui.ToggleButton tbtnDualPage;
        private Elegant.Ui.ToggleButton tbtnDualPageCont;
        private Elegant.Ui.Button btNextPage;
        private Elegant.Ui.Button btLastPage;
        private Elegant.Ui.Button btFirstPage;
        private Elegant.Ui.Button btPrevPage;
        private Elegant.Ui.Label lblPageInfo;
        private Elegant.Ui.ButtonGroup buttonGroup4;
        private Elegant.Ui.StatusBarPane statusBarPane2;
        private Elegant.Ui.StatusBarPane statusBarPane4;
        /// <summary>
        /// Kept alongside the ribbon controls so handlers in the partial class can reach the viewer
        /// control directly.
        /// </summary>
        private Viewer _viewer;
        private Alvavex.EvteVia.Controls.ColorButton colorButtonFill;
        private Alvavex.EvteVia.Controls.ColorButton colorButtonLine;
        private Elegant.Ui.StatusBarPane statusBarPane1;
        private Elegant.Ui.RibbonTabPage ribbonTabEdit;
        private Elegant.Ui.RibbonGroup ribbonGroupStationeryPaper;
        private Elegant.Ui.PopupMenu popupMenu4;
        private Elegant.Ui.RibbonGroup ribbonGroupPageEdit;
        private Elegant.Ui.Button btnDelPage;
        private Elegant.Ui.Button btnInsertPage;
        private Elegant.Ui.RibbonGroup ribbonGroupSign;
        private Alvavex.EvteVia.Controls.SplitButtonToggle btnAdHocSign;
        private Elegant.Ui.RibbonGroup ribbonGroupOCR;
        private Elegant.Ui.Button btnOCRSelection;
        private Elegant.Ui.Button btnOCRPage;
        private Elegant.Ui.Button btnOCRAllPages;
        private Elegant.Ui.RibbonGroup ribbonGroupForm;
        private Elegant.Ui.CheckBox btnHighlightFormFields;
        private Alvavex.EvteVia.Controls.ColorButton colorButtonHighlightFF;
        private Elegant.Ui.Button button4;
        private Elegant.Ui.Button button5;
        private Elegant.Ui.Button btnOriginal;
        private Elegant.Ui.Button btnSplitAllPages;
        private Elegant.Ui.TextBox textPageInfo;
        private Elegant.Ui.ToggleButton btnLayers;
        private Elegant.Ui.Button buttonDocIdent;
        private Elegant.Ui.Button buttonStampEditor;
        private Elegant.Ui.ToggleButton btnBold;
        private Elegant.Ui.ToggleButton btnItalic;
        private Elegant.Ui.ToggleButton btnUnderline;
        private Elegant.Ui.ToggleButton btnStrickOut;
        private Elegant.Ui.DropDown ddLineBegining;
        private Elegant.Ui.PopupMenu popupMenu5;
        private Elegant.Ui.Button btnLNone;
        private Elegant.Ui.Button btnLCircle;
        private Elegant.Ui.Button btnLDiamond;
        private Elegant.Ui.Button btnLOpenArrow;
        private Elegant.Ui.Button btnLClosedArrow;
        private Elegant.Ui.Button btnLButt;
        private Elegant.Ui.Button btnLROpenArrow;
        private Elegant.Ui.Button btnLRClosedArrow;
        private Elegant.Ui.DropDown ddLineEnding;
        private Elegant.Ui.PopupMenu popupMenu6;
        private Elegant.Ui.Button btnRNone;
        private Elegant.Ui.Button btnRSquare;
        private Elegant.Ui.Button btnRCircle;
        private Elegant.Ui.Button btnRDiamond;
        private Elegant.Ui.Button btnROpenArrow;
        private Elegant.Ui.Button btnRClosedArrow;
        private Elegant.Ui.Button btnRButt;
        private Elegant.Ui.Button btnRROpenArrow;
        private Elegant.Ui.Button btnRRClosedArrow;
        private Elegant.Ui.Button btnLSquare;
        private Elegant.Ui.ButtonGroup buttonGroupLineStyles;
        private Alvavex.EvteVia.Controls.ColorButton colorButtonArrowFillColor;
        private Alvavex.EvteVia.Controls.ColorButton colorButton12;
        private Alvavex.EvteVia.Controls.ColorButton colorButton1;
        private Elegant.Ui.RibbonGroup ribbonGroupSelectAnno;
        private Elegant.Ui.Panel panel2;
        private Elegant.Ui.ToggleButton annoSelectToogleLine;
        private Elegant.Ui.ToggleButton annoSelectToogleEllipse;
        private Elegant.Ui.ToggleButton annoSelectToogleFreehand;
        private Elegant.Ui.ToggleButton annoSelectToogleRectangle;
        private Elegant.Ui.ToggleButton annoSelectToogleMarker;
        private Elegant.Ui.ButtonGroup buttonGroupFontOptions;
        private Elegant.Ui.ButtonGroup buttonGroupColors;
        private Elegant.Ui.ButtonGroup buttonGroupFontSelection;
        private Elegant.Ui.Panel panel1;
        private Elegant.Ui.ButtonGroup buttonGroup3Colors;
        private Alvavex.EvteVia.Controls.ColorButton colorButtonFillMarker1;
        private Alvavex.EvteVia.Controls.ColorButton colorButtonFillMarker2;
        private Alvavex.EvteVia.Controls.ColorButton colorButtonFillMarker3;
        private Elegant.Ui.RibbonGroup ribbonGroup1;
        private Elegant.Ui.Button importAnnots;
        private Elegant.Ui.Button exportAnnots;
        private Elegant.Ui.RibbonGroup ribbonGroupBlackening;
        private Elegant.Ui.ToggleButton buttonEditBlackening;
        private Elegant.Ui.Button BtnAddStationery;
        private Elegant.Ui.Gallery galleryStationeryPaper;
        private Elegant.Ui.Panel panelStationery;
        private Elegant.Ui.ButtonGroup buttonGroupBlackening;
        private Alvavex.EvteVia.Controls.ColorButton colorButtonBlackening;
        private Elegant.Ui.ContextMenuExtenderProvider contextMenuExtenderProvider1;
        private Elegant.Ui.DropDown dropDownTransparency;
        private Elegant.Ui.PopupMenu popupMenu7;
        private Elegant.Ui.ToggleButton toggleButtonTransparency100;
        private Elegant.Ui.ToggleButton toggleButtonTransparency80;
        private Elegant.Ui.ToggleButton toggleButtonTransparency60;
        private Elegant.Ui.ToggleButton toggleButtonTransparency40;
        private Elegant.Ui.ToggleButton toggleButtonTransparency20;
        private Elegant.Ui.ToggleButton toggleButtonTransparency0;
        private Elegant.Ui.PopupMenu popupMenu9;
        private Elegant.Ui.Button button8;
        private Elegant.Ui.Button button9;
        private Elegant.Ui.SplitButton btnRotate;
        private Elegant.Ui.PopupMenu popupMenu8;
        private Elegant.Ui.Button button2;
        private Elegant.Ui.Button button7;
        private Elegant.Ui.SplitButton btnRotate270;
        private Elegant.Ui.Button buttonRemoveStationeryPaper;
        private Alvavex.EvteVia.Controls.ColorButton colorButtonFont;
        private Elegant.Ui.Panel panelOverGallery;
        private Elegant.Ui.Label label1;
        private Elegant.Ui.Button BtnRemoveStationery;
        private Elegant.Ui.PopupMenu popupMenu10;
        private Elegant.Ui.ToggleButton toggleButtonDIGSIG;
        private Elegant.Ui.ToggleButton toggleButtonCIBSIG;
        private Elegant.Ui.ToggleButton btnSignatures;
        private Elegant.Ui.ToggleButton toggleButtonSearch;
        private Alvavex.EvteVia.Controls.SplitButtonToggle annoSelectToggleNote;
        private Elegant.Ui.PopupMenu popupMenu2;
        private Elegant.Ui.ToggleButton toggleButtonFixNote;
        private Elegant.Ui.ToggleButton toggleButtonFreetextNote;
        private Elegant.Ui.Button btnApplyBlackening;
        private Elegant.Ui.RibbonTabPage ribbonTabPageConversion;
        private Elegant.Ui.RibbonGroup convert2PDFRibbonGroupConvert;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private Elegant.Ui.Button convert2PDFButtonSecurity;
        private Elegant.Ui.RibbonGroup convert2PDFRibbonGroupSettings;
        private Elegant.Ui.DropDown convert2PDFDropDownVersion;
        private Elegant.Ui.PopupMenu popupMenu13;
        private Elegant.Ui.Separator convert2PDFVersionSeparator;
        private Elegant.Ui.ToggleButton convert2PDFToggleFormat1;
        private Elegant.Ui.ToggleButton convert2PDFToggleFormat2;
        private Elegant.Ui.ToggleButton convert2PDFToggleFormat3;
        private Elegant.Ui.ToggleButton convert2PDFToggleFormat4;
        private Elegant.Ui.ToggleButton convert2PDFToggleFormat5;
        private Elegant.Ui.ToggleButton convert2PDFToggleFormat6;
        private Elegant.Ui.ToggleButton convert2PDFToggleFormat7;
        private Elegant.Ui.DropDown convert2PDFDropDownFontEmbed;
        private Elegant.Ui.PopupMenu popupMenu14;
        private Elegant.Ui.ToggleButton convert2PDFToggleFontEmbed1;
        private Elegant.Ui.ToggleButton convert2PDFToggleFontEmbed2;
        private Elegant.Ui.ToggleButton convert2PDFToggleFontEmbed3;
        private Elegant.Ui.Button convert2PDFbutton;
        private Elegant.Ui.StatusBarPane statusBarPaneOcr;
        private Elegant.Ui.Label ocrLabel;
        private Elegant.Ui.PictureBox ocrPictureBox1;
        private Elegant.Ui.ToggleButton splitButtonThumbnails;
        private Elegant.Ui.ToggleButton btnSameInstance;
        private Elegant.Ui.ToggleButton annoSelectToogleLink;
        private Elegant.Ui.ToggleButton toggleButtonNoLine;
        private Elegant.Ui.DropDown dropDownLinkType;
        private Elegant.Ui.PopupMenu popupMenu1;
        private Elegant.Ui.ToggleButton linkbuttonhyperlink;
        private Elegant.Ui.ToggleButton linkbuttongoto;
        private Elegant.Ui.ToggleButton linkbuttongotor;
        private Elegant.Ui.ToggleButton linkbuttonlaunch;
        private Elegant.Ui.Button button6;

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// The explicit base() call is what C# would insert anyway; the only work here is
        /// InitViewer with the flag fixed to true.
        /// </summary>
        public ViewerFrame() : base() {
            this.InitViewer(true);
        }

        /// <summary>
        /// Lets callers choose the flag that the default constructor fixes to true. Even without a
        /// written base() call, C# still runs the base Form's parameterless constructor before
        /// InitViewer.
        /// </summary>
        public ViewerFrame(bool show) {
            this.InitViewer(show);
        }

        /// <summary>
        /// Each assignment reads a Resources property at call time, and a strongly typed resource
        /// class looks strings up for its set culture or, when none is set, the current UI culture.
        /// The tips therefore match the culture active when this runs and do not change afterwards
        /// unless it is called again. Every line dereferences a control field and its tip object,
        /// so calling this before those fields are assigned throws NullReferenceException at the
        /// first null one.
        /// </summary>
        private void InitScreenTips() {
            // View-mode, fit, zoom, mouse-mode and page-navigation tips below each set a caption
            // and a body text from a matching pair of resource entries.
            this.splitButtonThumbnails.ScreenTip.Caption = Resources.ShowThumbs;
            this.splitButtonThumbnails.ScreenTip.Text = Resources.ShowThumbsTipText;
            this.tbtnSinglePage.ScreenTip.Caption = Resources.SinglePage;
            this.tbtnSinglePage.ScreenTip.Text = Resources.SinglePageText;
            this.tbtnSinglePageCont.ScreenTip.Caption = Resources.SinglePageContinuous;
            this.tbtnSinglePageCont.ScreenTip.Text = Resources.SinglePageContinuousText;
            this.tbtnDualPage.ScreenTip.Caption = Resources.DoublePage;
            this.tbtnDualPage.ScreenTip.Text = Resources.DoublePageText;
            this.tbtnDualPageCont.ScreenTip.Caption = Resources.DoublePageContinuous;
            this.tbtnDualPageCont.ScreenTip.Text = Resources.DoublePageContinuousText;
            this.toggleButtonFitHeight.ScreenTip.Caption = Resources.Height;
            this.toggleButtonFitHeight.ScreenTip.Text = Resources.HeightText;
            this.toggleButtonFitWidth.ScreenTip.Caption = Resources.Width;
            this.toggleButtonFitWidth.ScreenTip.Text = Resources.WidthText;
            this.btnZoomPlus.ScreenTip.Caption = Resources.ZoomIn;
            this.btnZoomPlus.ScreenTip.Text = Resources.ZoomInText;
            this.btnZoomMinus.ScreenTip.Caption = Resources.ZoomOut;
            this.btnZoomMinus.ScreenTip.Text = Resources.ZoomOutText;
            this.toggleButtonZoomSelect.ScreenTip.Caption = Resources.ZoomSelection;
            this.toggleButtonZoomSelect.ScreenTip.Text = Resources.ZoomSelectionText;
            this.toggleButtonMouseCommandMode.ScreenTip.Caption = Resources.MouseArrow;
            this.toggleButtonMouseCommandMode.ScreenTip.Text = Resources.MouseArrowTipText;
            this.toggleButtonMousePanMode.ScreenTip.Caption = Resources.MousePan;
            this.toggleButtonMousePanMode.ScreenTip.Text = Resources.MousePanTipText;
            this.btFirstPage.ScreenTip.Caption = Resources.GotoFirstPage;
            this.btFirstPage.ScreenTip.Text = Resources.GotoFirstPageTipText;
            this.btPrevPage.ScreenTip.Caption = Resources.GotoPrevPage;
            this.btPrevPage.ScreenTip.Text = Resources.GotoPrevPageTipText;
            this.btNextPage.ScreenTip.Caption = Resources.GotoNextPage;
            this.btNextPage.ScreenTip.Text = Resources.GotoNextPageTipText;
            this.btLastPage.ScreenTip.Caption = Resources.GotoLastPage;
            this.btLastPage.ScreenTip.Text = Resources.GotoLastPageTipText;
            this.btnAttachments.ScreenTip.Caption = Resources.EmbeddedObjects;
            this.btnAttachments.ScreenTip.Text = Resources.EmbeddedObjectsTipText;
            // The group and all four line-thickness toggles share one caption and text pair, so
            // hovering any of them shows the same tip; giving one toggle its own wording needs its
            // own resource entry.
            ribbonGroupAnnoSettings.ScreenTip.Caption = Resources.Line;
            ribbonGroupAnnoSettings.ScreenTip.Text = Resources.LineTipText;
            toggleButtonLineSmall.ScreenTip.Caption = Resources.Line;
            toggleButtonLineSmall.ScreenTip.Text = Resources.LineTipText;
            toggleButtonLineNormal.ScreenTip.Caption = Resources.Line;
            toggleButtonLineNormal.ScreenTip.Text = Resources.LineTipText;
            toggleButtonLineBig.ScreenTip.Caption = Resources.Line;
            toggleButtonLineBig.ScreenTip.Text = Resources.LineTipText;
            toggleButtonLineBiggest.ScreenTip.Caption = Resources.Line;
            toggleButtonLineBiggest.ScreenTip.Text = Resources.LineTipText;
            cmbNoteFontName.ScreenTip.Caption = Resources.Font;
            cmbNoteFontName.ScreenTip.Text = Resources.FontTipText;
            cmbNoteFontSize.ScreenTip.Caption = Resources.FontSize;
            cmbNoteFontSize.ScreenTip.Text = Resources.FontSizeTipText;
            // This split toggle sets ButtonScreenTip, while the note split toggle further down
            // sets ScreenTip on the same control type, so the two target different tip properties.
            annoSelectToogleStamp.ButtonScreenTip.Caption = Resources.Stamp;
            annoSelectToogleStamp.ButtonScreenTip.Text = Resources.StampTipText;
            // The application button tip belongs to the ribbon itself, whereas the exit and
            // options button tips below are members of the application menu.
            ApplicationRibbon.ApplicationButtonScreenTipData.Caption = Resources.Systemmenu;
            ApplicationRibbon.ApplicationButtonScreenTipData.Text = Resources.SystemMenuTipText;
            this.applicationMenu.ExitButtonScreenTip.Caption = Resources.Exit;
            this.applicationMenu.ExitButtonScreenTip.Text = Resources.ExitTipText;
            // Beyond the tip, the exit and options buttons also get their visible labels from the
            // same resource entries as their tip captions, so label and caption stay identical.
            this.applicationMenu.ExitButtonText = Resources.Exit;
            this.applicationMenu.OptionsButtonScreenTip.Caption = Resources.Setup;
            this.applicationMenu.OptionsButtonScreenTip.Text = Resources.SetupTipText;
            this.applicationMenu.OptionsButtonText = Resources.Setup;
            this.menuOpenFile.ScreenTip.Caption = Resources.Open;
            this.menuOpenFile.ScreenTip.Text = Resources.OpenTipText;
            this.menuSaveFile.ScreenTip.Caption = Resources.Save;
            this.menuSaveFile.ScreenTip.Text = Resources.SaveTipText;
            this.menuSaveFileAs.ScreenTip.Caption = Resources.SaveAs;
            this.menuSaveFileAs.ScreenTip.Text = Resources.SaveAsTipText;
            this.menuPrint.ScreenTip.Caption = Resources.Print;
            this.menuPrint.ScreenTip.Text = Resources.PrintTipText;
            this.btnOutlines.ScreenTip.Caption = Resources.Outline;
            this.btnOutlines.ScreenTip.Text = Resources.OutlineTipText;
            this.btnLayers.ScreenTip.Caption = Resources.Layers;
            this.btnLayers.ScreenTip.Text = Resources.LayersTipText;
            this.btnSignatures.ScreenTip.Caption = Resources.Signatures;
            this.btnSignatures.ScreenTip.Text = Resources.SignaturesTipText;
            // These two strings are literal German text rather than resource lookups, so this
            // button's tip stays the same whatever culture the Resources class resolves.
            this.btnSplitAllPages.ScreenTip.Text = "Zerlegt das Dokument in einzelne Seiten";
            this.btnSplitAllPages.ScreenTip.Caption = "Alle Seiten aufdröseln";
            this.btnBold.ScreenTip.Text = Alvavex.EvteVia.Properties.Resources.BoldTipText;
            this.btnBold.ScreenTip.Caption = Alvavex.EvteVia.Properties.Resources.BoldCaption;
            this.btnItalic.ScreenTip.Text = Alvavex.EvteVia.Properties.Resources.ItalicTipText;
            this.btnItalic.ScreenTip.Caption = Alvavex.EvteVia.Properties.Resources.ItalicCaption;
            this.btnUnderline.ScreenTip.Text = Alvavex.EvteVia.Properties.Resources.UnderlineTipText;
            this.btnUnderline.ScreenTip.Caption = Alvavex.EvteVia.Properties.Resources.UnderlineCaption;
            this.btnStrickOut.ScreenTip.Text = Alvavex.EvteVia.Properties.Resources.StrickOutTipText;
            this.btnStrickOut.ScreenTip.Caption = Alvavex.EvteVia.Properties.Resources.StrickOutCaption;

            // Anmerkungen
            annoSelectToggleNote.ScreenTip.Caption = Resources.Note;
            // The note toggle's caption is set just above, under the existing heading comment;
            // text markers and freehand drawing follow with their own resource pairs.
            annoSelectToggleNote.ScreenTip.Text = Resources.NoteTipText;
            this.annoSelectToogleMarker.ScreenTip.Caption = Resources.Textmarker;
            this.annoSelectToogleMarker.ScreenTip.Text = Resources.TextMarkerTipText;
            this.annoSelectToogleFreehand.ScreenTip.Caption = Resources.FreehandCaption;
            this.annoSelectToogleFreehand.ScreenTip.Text = Resources.LineColorTipText;

            // PDF Conversion
            convert2PDFbutton.ScreenTip.Caption = Resources.PDFConvertScreentipCreateButtonCaption;
            // Each conversion control gets a caption and a text resource pair. The settings group
            // gets its tip through its dialog launcher button rather than on the group.
            convert2PDFbutton.ScreenTip.Text = Resources.PDFConvertScreentipCreateButtonText;
            convert2PDFButtonSecurity.ScreenTip.Caption = Resources.PDFConvertScreentipSecurityButtonCaption;
            convert2PDFButtonSecurity.ScreenTip.Text = Resources.PDFConvertScreentipSecurityButtonText;
            convert2PDFDropDownVersion.ScreenTip.Caption = Resources.PDFConvertScreentipVersionButtonCaption;
            convert2PDFDropDownVersion.ScreenTip.Text = Resources.PDFConvertScreentipVersionButtonText;
            convert2PDFDropDownFontEmbed.ScreenTip.Caption = Resources.PDFConvertScreentipFontButtonCaption;
            convert2PDFDropDownFontEmbed.ScreenTip.Text = Resources.PDFConvertScreentipFontButtonText;
            // The only tip in this method that also receives an Image, taken from the resource
            // class like its strings.
            convert2PDFRibbonGroupSettings.DialogLauncherButtonScreenTip.Image = Resources.PdfConversionSettingsDialogSmall;
            convert2PDFRibbonGroupSettings.DialogLauncherButtonScreenTip.Caption = Resources.PDFConvertScreentipSettingsDialogCaption;
            convert2PDFRibbonGroupSettings.DialogLauncherButtonScreenTip.Text = Resources.PDFConvertScreentipSettingsDialogText;
        }
        #endregion
    }
}
