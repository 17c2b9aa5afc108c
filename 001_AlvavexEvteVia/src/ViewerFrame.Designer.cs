using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elegant.Ui;
using Alvavex.EvteVia.Controls;

namespace Alvavex.EvteVia
{
	public partial class ViewerFrame : System.Windows.Forms.Form
	{
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewerFrame));
            this.ribbonGroupDocument = new Elegant.Ui.RibbonGroup();
            this.splitButtonThumbnails = new Elegant.Ui.ToggleButton();
            this.btnDocInfo = new Elegant.Ui.ToggleButton();
            this.btnAttachments = new Elegant.Ui.ToggleButton();
            this.btnOutlines = new Elegant.Ui.ToggleButton();
            this.btnLayers = new Elegant.Ui.ToggleButton();
            this.btnSignatures = new Elegant.Ui.ToggleButton();
            this.ribbonTabPageView = new Elegant.Ui.RibbonTabPage();
            this.ribbonGroupView = new Elegant.Ui.RibbonGroup();
            this.toggleButtonFitWidth = new Elegant.Ui.ToggleButton();
            this.toggleButtonFitHeight = new Elegant.Ui.ToggleButton();
            this.btnOriginal = new Elegant.Ui.Button();
            this.btnRotate270 = new Elegant.Ui.SplitButton();
            this.popupMenu9 = new Elegant.Ui.PopupMenu();
            this.button8 = new Elegant.Ui.Button();
            this.button9 = new Elegant.Ui.Button();
            this.btnRotate = new Elegant.Ui.SplitButton();
            this.popupMenu8 = new Elegant.Ui.PopupMenu();
            this.button2 = new Elegant.Ui.Button();
            this.button7 = new Elegant.Ui.Button();
            this.ribbonGroupZoom = new Elegant.Ui.RibbonGroup();
            this.btnZoomPlus = new Elegant.Ui.Button();
            this.btnZoomMinus = new Elegant.Ui.Button();
            this.cmbZoomFactor = new Elegant.Ui.ComboBox();
            this.ribbonGroupSearch = new Elegant.Ui.RibbonGroup();
            this.toggleButtonSearch = new Elegant.Ui.ToggleButton();
            this.btnGotoPage = new Elegant.Ui.Button();
            this.ribbonGroupMouse = new Elegant.Ui.RibbonGroup();
            this.toggleButtonMouseCommandMode = new Elegant.Ui.ToggleButton();
            this.toggleButtonMousePanMode = new Elegant.Ui.ToggleButton();
            this.toggleButtonZoomSelect = new Elegant.Ui.ToggleButton();
            this.ribbonGroupForm = new Elegant.Ui.RibbonGroup();
            this.btnHighlightFormFields = new Elegant.Ui.CheckBox();
            this.button4 = new Elegant.Ui.Button();
            this.button5 = new Elegant.Ui.Button();
            this.colorButtonHighlightFF = new Alvavex.EvteVia.Controls.ColorButton();
            this.ribbonTabPageAnnotation = new Elegant.Ui.RibbonTabPage();
            this.ribbonGroupSelectAnno = new Elegant.Ui.RibbonGroup();
            this.annoSelectToogleStamp = new Alvavex.EvteVia.Controls.SplitButtonToggle();
            this.popupMenu3 = new Elegant.Ui.PopupMenu();
            this.button1 = new Elegant.Ui.Button();
            this.annoSelectToggleNote = new Alvavex.EvteVia.Controls.SplitButtonToggle();
            this.popupMenu2 = new Elegant.Ui.PopupMenu();
            this.toggleButtonFreetextNote = new Elegant.Ui.ToggleButton();
            this.toggleButtonFixNote = new Elegant.Ui.ToggleButton();
            this.annoSelectToogleEllipse = new Elegant.Ui.ToggleButton();
            this.annoSelectToogleRectangle = new Elegant.Ui.ToggleButton();
            this.annoSelectToogleMarker = new Elegant.Ui.ToggleButton();
            this.annoSelectToogleFreehand = new Elegant.Ui.ToggleButton();
            this.annoSelectToogleLine = new Elegant.Ui.ToggleButton();
            this.annoSelectToogleLink = new Elegant.Ui.ToggleButton();
            this.ribbonGroupAnnoSettings = new Elegant.Ui.RibbonGroup();
            this.dropDownLinkType = new Elegant.Ui.DropDown();
            this.popupMenu1 = new Elegant.Ui.PopupMenu();
            this.linkbuttonhyperlink = new Elegant.Ui.ToggleButton();
            this.linkbuttongoto = new Elegant.Ui.ToggleButton();
            this.linkbuttongotor = new Elegant.Ui.ToggleButton();
            this.linkbuttonlaunch = new Elegant.Ui.ToggleButton();
            this.buttonGroupLineThickness = new Elegant.Ui.ButtonGroup();
            this.toggleButtonNoLine = new Elegant.Ui.ToggleButton();
            this.toggleButtonLineSmall = new Elegant.Ui.ToggleButton();
            this.toggleButtonLineNormal = new Elegant.Ui.ToggleButton();
            this.toggleButtonLineBig = new Elegant.Ui.ToggleButton();
            this.toggleButtonLineBiggest = new Elegant.Ui.ToggleButton();
            this.colorButtonLine = new Alvavex.EvteVia.Controls.ColorButton();
            this.buttonGroupFontSelection = new Elegant.Ui.ButtonGroup();
            this.panel1 = new Elegant.Ui.Panel();
            this.cmbNoteFontName = new Elegant.Ui.ComboBox();
            this.cmbNoteFontSize = new Elegant.Ui.ComboBox();
            this.colorButtonFont = new Alvavex.EvteVia.Controls.ColorButton();
            this.buttonGroupFontOptions = new Elegant.Ui.ButtonGroup();
            this.btnBold = new Elegant.Ui.ToggleButton();
            this.btnItalic = new Elegant.Ui.ToggleButton();
            this.btnUnderline = new Elegant.Ui.ToggleButton();
            this.btnStrickOut = new Elegant.Ui.ToggleButton();
            this.buttonGroupLineStyles = new Elegant.Ui.ButtonGroup();
            this.ddLineBegining = new Elegant.Ui.DropDown();
            this.popupMenu5 = new Elegant.Ui.PopupMenu();
            this.btnLNone = new Elegant.Ui.Button();
            this.btnLSquare = new Elegant.Ui.Button();
            this.btnLCircle = new Elegant.Ui.Button();
            this.btnLDiamond = new Elegant.Ui.Button();
            this.btnLOpenArrow = new Elegant.Ui.Button();
            this.btnLClosedArrow = new Elegant.Ui.Button();
            this.btnLButt = new Elegant.Ui.Button();
            this.btnLROpenArrow = new Elegant.Ui.Button();
            this.btnLRClosedArrow = new Elegant.Ui.Button();
            this.ddLineEnding = new Elegant.Ui.DropDown();
            this.popupMenu6 = new Elegant.Ui.PopupMenu();
            this.btnRNone = new Elegant.Ui.Button();
            this.btnRSquare = new Elegant.Ui.Button();
            this.btnRCircle = new Elegant.Ui.Button();
            this.btnRDiamond = new Elegant.Ui.Button();
            this.btnROpenArrow = new Elegant.Ui.Button();
            this.btnRClosedArrow = new Elegant.Ui.Button();
            this.btnRButt = new Elegant.Ui.Button();
            this.btnRROpenArrow = new Elegant.Ui.Button();
            this.btnRRClosedArrow = new Elegant.Ui.Button();
            this.colorButtonArrowFillColor = new Alvavex.EvteVia.Controls.ColorButton();
            this.buttonGroupColors = new Elegant.Ui.ButtonGroup();
            this.colorButtonFill = new Alvavex.EvteVia.Controls.ColorButton();
            this.dropDownTransparency = new Elegant.Ui.DropDown();
            this.popupMenu7 = new Elegant.Ui.PopupMenu();
            this.toggleButtonTransparency100 = new Elegant.Ui.ToggleButton();
            this.toggleButtonTransparency80 = new Elegant.Ui.ToggleButton();
            this.toggleButtonTransparency60 = new Elegant.Ui.ToggleButton();
            this.toggleButtonTransparency40 = new Elegant.Ui.ToggleButton();
            this.toggleButtonTransparency20 = new Elegant.Ui.ToggleButton();
            this.toggleButtonTransparency0 = new Elegant.Ui.ToggleButton();
            this.buttonGroup3Colors = new Elegant.Ui.ButtonGroup();
            this.colorButtonFillMarker1 = new Alvavex.EvteVia.Controls.ColorButton();
            this.colorButtonFillMarker2 = new Alvavex.EvteVia.Controls.ColorButton();
            this.colorButtonFillMarker3 = new Alvavex.EvteVia.Controls.ColorButton();
            this.button6 = new Elegant.Ui.Button();
            this.ribbonGroupStamps = new Elegant.Ui.RibbonGroup();
            this.buttonDocIdent = new Elegant.Ui.Button();
            this.buttonStampEditor = new Elegant.Ui.Button();
            this.ribbonGroup1 = new Elegant.Ui.RibbonGroup();
            this.importAnnots = new Elegant.Ui.Button();
            this.exportAnnots = new Elegant.Ui.Button();
            this.formFrameSkinner = new Elegant.Ui.FormFrameSkinner();
            this.m_OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.ApplicationRibbon = new Elegant.Ui.Ribbon();
            this.applicationMenu = new Elegant.Ui.ApplicationMenu();
            this.menuOpenFile = new Elegant.Ui.Button();
            this.separator1 = new Elegant.Ui.Separator();
            this.menuSaveFile = new Elegant.Ui.Button();
            this.menuSaveFileAs = new Elegant.Ui.Button();
            this.separator7 = new Elegant.Ui.Separator();
            this.menuClose = new Elegant.Ui.Button();
            this.separator4 = new Elegant.Ui.Separator();
            this.menuPrint = new Elegant.Ui.Button();
            this.menuSendEMail = new Elegant.Ui.Button();
            this.separator5 = new Elegant.Ui.Separator();
            this.menuAbout = new Elegant.Ui.Button();
            this.ribbonTabEdit = new Elegant.Ui.RibbonTabPage();
            this.ribbonGroupStationeryPaper = new Elegant.Ui.RibbonGroup();
            this.panelStationery = new Elegant.Ui.Panel();
            this.panelOverGallery = new Elegant.Ui.Panel();
            this.label1 = new Elegant.Ui.Label();
            this.galleryStationeryPaper = new Elegant.Ui.Gallery();
            this.buttonRemoveStationeryPaper = new Elegant.Ui.Button();
            this.BtnAddStationery = new Elegant.Ui.Button();
            this.BtnRemoveStationery = new Elegant.Ui.Button();
            this.ribbonGroupPageEdit = new Elegant.Ui.RibbonGroup();
            this.btnSplitAllPages = new Elegant.Ui.Button();
            this.btnDelPage = new Elegant.Ui.Button();
            this.btnInsertPage = new Elegant.Ui.Button();
            this.ribbonGroupOCR = new Elegant.Ui.RibbonGroup();
            this.btnOCRAllPages = new Elegant.Ui.Button();
            this.btnOCRPage = new Elegant.Ui.Button();
            this.btnOCRSelection = new Elegant.Ui.Button();
            this.ribbonGroupSign = new Elegant.Ui.RibbonGroup();
            this.btnAdHocSign = new Alvavex.EvteVia.Controls.SplitButtonToggle();
            this.popupMenu10 = new Elegant.Ui.PopupMenu();
            this.toggleButtonDIGSIG = new Elegant.Ui.ToggleButton();
            this.toggleButtonCIBSIG = new Elegant.Ui.ToggleButton();
            this.ribbonGroupBlackening = new Elegant.Ui.RibbonGroup();
            this.buttonEditBlackening = new Elegant.Ui.ToggleButton();
            this.buttonGroupBlackening = new Elegant.Ui.ButtonGroup();
            this.colorButtonBlackening = new Alvavex.EvteVia.Controls.ColorButton();
            this.btnApplyBlackening = new Elegant.Ui.Button();
            this.ribbonTabPageConversion = new Elegant.Ui.RibbonTabPage();
            this.convert2PDFRibbonGroupConvert = new Elegant.Ui.RibbonGroup();
            this.convert2PDFbutton = new Elegant.Ui.Button();
            this.convert2PDFRibbonGroupSettings = new Elegant.Ui.RibbonGroup();
            this.convert2PDFButtonSecurity = new Elegant.Ui.Button();
            this.convert2PDFDropDownVersion = new Elegant.Ui.DropDown();
            this.popupMenu13 = new Elegant.Ui.PopupMenu();
            this.convert2PDFVersionSeparator = new Elegant.Ui.Separator();
            this.convert2PDFToggleFormat1 = new Elegant.Ui.ToggleButton();
            this.convert2PDFToggleFormat2 = new Elegant.Ui.ToggleButton();
            this.convert2PDFToggleFormat3 = new Elegant.Ui.ToggleButton();
            this.convert2PDFToggleFormat4 = new Elegant.Ui.ToggleButton();
            this.convert2PDFToggleFormat5 = new Elegant.Ui.ToggleButton();
            this.convert2PDFToggleFormat6 = new Elegant.Ui.ToggleButton();
            this.convert2PDFToggleFormat7 = new Elegant.Ui.ToggleButton();
            this.convert2PDFDropDownFontEmbed = new Elegant.Ui.DropDown();
            this.popupMenu14 = new Elegant.Ui.PopupMenu();
            this.convert2PDFToggleFontEmbed1 = new Elegant.Ui.ToggleButton();
            this.convert2PDFToggleFontEmbed2 = new Elegant.Ui.ToggleButton();
            this.convert2PDFToggleFontEmbed3 = new Elegant.Ui.ToggleButton();
            this.menuResizeThumbs1 = new Elegant.Ui.Button();
            this.button3 = new Elegant.Ui.Button();
            this.statusBar1 = new Elegant.Ui.StatusBar();
            this.statusBarNotificationsArea1 = new Elegant.Ui.StatusBarNotificationsArea();
            this.statusBarPane6 = new Elegant.Ui.StatusBarPane();
            this.m_Status = new Elegant.Ui.Label();
            this.statusBarPanePageRendering = new Elegant.Ui.StatusBarPane();
            this.m_ProgressBar = new Elegant.Ui.ProgressBar();
            this.m_PageInfo = new Elegant.Ui.Label();
            this.statusBarPane2 = new Elegant.Ui.StatusBarPane();
            this.statusBarPane4 = new Elegant.Ui.StatusBarPane();
            this.m_Format = new Elegant.Ui.Label();
            this.statusBarPaneOcr = new Elegant.Ui.StatusBarPane();
            this.ocrLabel = new Elegant.Ui.Label();
            this.ocrPictureBox1 = new Elegant.Ui.PictureBox();
            this.statusBarControlsArea1 = new Elegant.Ui.StatusBarControlsArea();
            this.statusBarPane1 = new Elegant.Ui.StatusBarPane();
            this.statusBarPane9 = new Elegant.Ui.StatusBarPane();
            this.btnSameInstance = new Elegant.Ui.ToggleButton();
            this.btFirstPage = new Elegant.Ui.Button();
            this.btPrevPage = new Elegant.Ui.Button();
            this.panel2 = new Elegant.Ui.Panel();
            this.textPageInfo = new Elegant.Ui.TextBox();
            this.lblPageInfo = new Elegant.Ui.Label();
            this.btNextPage = new Elegant.Ui.Button();
            this.btLastPage = new Elegant.Ui.Button();
            this.statusBarPane15 = new Elegant.Ui.StatusBarPane();
            this.buttonGroup4 = new Elegant.Ui.ButtonGroup();
            this.tbtnSinglePage = new Elegant.Ui.ToggleButton();
            this.tbtnSinglePageCont = new Elegant.Ui.ToggleButton();
            this.tbtnDualPage = new Elegant.Ui.ToggleButton();
            this.tbtnDualPageCont = new Elegant.Ui.ToggleButton();
            this.popupMenu4 = new Elegant.Ui.PopupMenu();
            this.contextMenuExtenderProvider1 = new Elegant.Ui.ContextMenuExtenderProvider();
            this._viewer = new Viewer();
            this.colorButton12 = new Alvavex.EvteVia.Controls.ColorButton();
            this.colorButton1 = new Alvavex.EvteVia.Controls.ColorButton();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupDocument)).BeginInit();
            this.ribbonGroupDocument.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonTabPageView)).BeginInit();
            this.ribbonTabPageView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupView)).BeginInit();
            this.ribbonGroupView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupZoom)).BeginInit();
            this.ribbonGroupZoom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupSearch)).BeginInit();
            this.ribbonGroupSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupMouse)).BeginInit();
            this.ribbonGroupMouse.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupForm)).BeginInit();
            this.ribbonGroupForm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonTabPageAnnotation)).BeginInit();
            this.ribbonTabPageAnnotation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupSelectAnno)).BeginInit();
            this.ribbonGroupSelectAnno.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupAnnoSettings)).BeginInit();
            this.ribbonGroupAnnoSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            this.buttonGroupLineThickness.SuspendLayout();
            this.buttonGroupFontSelection.SuspendLayout();
            this.panel1.SuspendLayout();
            this.buttonGroupFontOptions.SuspendLayout();
            this.buttonGroupLineStyles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu6)).BeginInit();
            this.buttonGroupColors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu7)).BeginInit();
            this.buttonGroup3Colors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupStamps)).BeginInit();
            this.ribbonGroupStamps.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroup1)).BeginInit();
            this.ribbonGroup1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ApplicationRibbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonTabEdit)).BeginInit();
            this.ribbonTabEdit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupStationeryPaper)).BeginInit();
            this.ribbonGroupStationeryPaper.SuspendLayout();
            this.panelStationery.SuspendLayout();
            this.panelOverGallery.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryStationeryPaper.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryStationeryPaper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupPageEdit)).BeginInit();
            this.ribbonGroupPageEdit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupOCR)).BeginInit();
            this.ribbonGroupOCR.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupSign)).BeginInit();
            this.ribbonGroupSign.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupBlackening)).BeginInit();
            this.ribbonGroupBlackening.SuspendLayout();
            this.buttonGroupBlackening.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonTabPageConversion)).BeginInit();
            this.ribbonTabPageConversion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.convert2PDFRibbonGroupConvert)).BeginInit();
            this.convert2PDFRibbonGroupConvert.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.convert2PDFRibbonGroupSettings)).BeginInit();
            this.convert2PDFRibbonGroupSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu14)).BeginInit();
            this.statusBar1.SuspendLayout();
            this.statusBarNotificationsArea1.SuspendLayout();
            this.statusBarPane6.SuspendLayout();
            this.statusBarPanePageRendering.SuspendLayout();
            this.statusBarPane4.SuspendLayout();
            this.statusBarPaneOcr.SuspendLayout();
            this.statusBarControlsArea1.SuspendLayout();
            this.statusBarPane9.SuspendLayout();
            this.panel2.SuspendLayout();
            this.statusBarPane15.SuspendLayout();
            this.buttonGroup4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu4)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbonGroupDocument
            // 
            this.ribbonGroupDocument.Controls.Add(this.splitButtonThumbnails);
            this.ribbonGroupDocument.Controls.Add(this.btnDocInfo);
            this.ribbonGroupDocument.Controls.Add(this.btnAttachments);
            this.ribbonGroupDocument.Controls.Add(this.btnOutlines);
            this.ribbonGroupDocument.Controls.Add(this.btnLayers);
            this.ribbonGroupDocument.Controls.Add(this.btnSignatures);
            this.ribbonGroupDocument.Id = "b43c4448-3405-4a05-822d-41d9e3d686b1";
            this.ribbonGroupDocument.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ribbonGroupDocument.LargeImages.Images")))),
            new Elegant.Ui.ControlImage("Selected", ((System.Drawing.Image)(resources.GetObject("ribbonGroupDocument.LargeImages.Images"))))});
            resources.ApplyResources(this.ribbonGroupDocument, "ribbonGroupDocument");
            this.ribbonGroupDocument.Name = "ribbonGroupDocument";
            this.ribbonGroupDocument.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ribbonGroupDocument.SmallImages.Images")))),
            new Elegant.Ui.ControlImage("Selected", ((System.Drawing.Image)(resources.GetObject("ribbonGroupDocument.SmallImages.Images"))))});
            this.ribbonGroupDocument.DialogLauncherButtonClick += new System.EventHandler(this.ribbonGroupLeftPanel_DialogLauncherButtonClick);
            // 
            // splitButtonThumbnails
            // 
            this.splitButtonThumbnails.CommandName = "ShowThumbs";
            this.splitButtonThumbnails.Id = "5f16ee90-e65e-40de-a164-2dda6735f135";
            this.splitButtonThumbnails.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.ALVAVEX_ShowThumbsLarge)});
            resources.ApplyResources(this.splitButtonThumbnails, "splitButtonThumbnails");
            this.splitButtonThumbnails.Name = "splitButtonThumbnails";
            this.splitButtonThumbnails.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("splitButtonThumbnails.SmallImages.Images")))),
            new Elegant.Ui.ControlImage("Selected", ((System.Drawing.Image)(resources.GetObject("splitButtonThumbnails.SmallImages.Images"))))});
            this.splitButtonThumbnails.Click += new System.EventHandler(this.NavbarMode_MouseClick);
            // 
            // btnDocInfo
            // 
            this.btnDocInfo.CommandName = "ShowDocInfo";
            this.btnDocInfo.Id = "4273a380-1fa1-428b-9136-49334ae81e1f";
            this.btnDocInfo.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.btnDocInfo.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.ALVAVEX_DocInfo)});
            resources.ApplyResources(this.btnDocInfo, "btnDocInfo");
            this.btnDocInfo.Name = "btnDocInfo";
            this.btnDocInfo.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.ALVAVEX_DocInfo)});
            this.btnDocInfo.PressedChanged += new System.EventHandler(this.btnDocInfo_PressedChanged);
            // 
            // btnAttachments
            // 
            this.btnAttachments.CommandName = "ShowAttachments";
            this.btnAttachments.Id = "08f6998d-4c34-4cfe-890e-981a30c615ec";
            this.btnAttachments.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.btnAttachments.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.ALVAVEX_Attachments)});
            resources.ApplyResources(this.btnAttachments, "btnAttachments");
            this.btnAttachments.Name = "btnAttachments";
            this.btnAttachments.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.ALVAVEX_Attachments)});
            this.btnAttachments.Click += new System.EventHandler(this.NavbarMode_MouseClick);
            // 
            // btnOutlines
            // 
            this.btnOutlines.CommandName = "ShowOutlines";
            this.btnOutlines.Id = "af3274ba-f75d-4d21-a38c-53dd85122c9c";
            this.btnOutlines.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.btnOutlines.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.ALVAVEX_Outlines)});
            resources.ApplyResources(this.btnOutlines, "btnOutlines");
            this.btnOutlines.Name = "btnOutlines";
            this.btnOutlines.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.ALVAVEX_Outlines)});
            this.btnOutlines.Click += new System.EventHandler(this.NavbarMode_MouseClick);
            // 
            // btnLayers
            // 
            this.btnLayers.CommandName = "ShowLayers";
            this.btnLayers.Id = "4f108ef7-d25c-4b58-9b99-e95cf7b889f7";
            this.btnLayers.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.btnLayers.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.ALVAVEX_Layers)});
            resources.ApplyResources(this.btnLayers, "btnLayers");
            this.btnLayers.Name = "btnLayers";
            this.btnLayers.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.ALVAVEX_Layers)});
            this.btnLayers.Click += new System.EventHandler(this.NavbarMode_MouseClick);
            // 
            // btnSignatures
            // 
            this.btnSignatures.Id = "ec8201c9-6c34-430d-ac1a-9492b5675a91";
            this.btnSignatures.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.btnSignatures.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.signature_16)});
            resources.ApplyResources(this.btnSignatures, "btnSignatures");
            this.btnSignatures.Name = "btnSignatures";
            this.btnSignatures.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.signature_16)});
            this.btnSignatures.Click += new System.EventHandler(this.NavbarMode_MouseClick);
            // 
            // ribbonTabPageView
            // 
            this.ribbonTabPageView.AllowDrop = true;
            this.ribbonTabPageView.Controls.Add(this.ribbonGroupDocument);
            this.ribbonTabPageView.Controls.Add(this.ribbonGroupView);
            this.ribbonTabPageView.Controls.Add(this.ribbonGroupZoom);
            this.ribbonTabPageView.Controls.Add(this.ribbonGroupSearch);
            this.ribbonTabPageView.Controls.Add(this.ribbonGroupMouse);
            this.ribbonTabPageView.Controls.Add(this.ribbonGroupForm);
            resources.ApplyResources(this.ribbonTabPageView, "ribbonTabPageView");
            this.ribbonTabPageView.Id = "bd2880ce-17de-48be-ba5a-1ce3000259ff";
            this.ribbonTabPageView.KeyTip = null;
            this.ribbonTabPageView.Name = "ribbonTabPageView";
            // 
            // ribbonGroupView
            // 
            this.ribbonGroupView.Controls.Add(this.toggleButtonFitWidth);
            this.ribbonGroupView.Controls.Add(this.toggleButtonFitHeight);
            this.ribbonGroupView.Controls.Add(this.btnOriginal);
            this.ribbonGroupView.Controls.Add(this.btnRotate270);
            this.ribbonGroupView.Controls.Add(this.btnRotate);
            this.ribbonGroupView.DialogLauncherButtonVisible = false;
            this.ribbonGroupView.Id = "4ca37c9f-ad48-47d3-b10e-2c40328fbd35";
            this.ribbonGroupView.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ribbonGroupView.LargeImages.Images"))))});
            resources.ApplyResources(this.ribbonGroupView, "ribbonGroupView");
            this.ribbonGroupView.Name = "ribbonGroupView";
            this.ribbonGroupView.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ribbonGroupView.SmallImages.Images"))))});
            // 
            // toggleButtonFitWidth
            // 
            this.toggleButtonFitWidth.Id = "82450884-e7e3-4e40-a14b-78072960571d";
            this.toggleButtonFitWidth.KeyTip = "B";
            this.toggleButtonFitWidth.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnFitWidthLarge)});
            resources.ApplyResources(this.toggleButtonFitWidth, "toggleButtonFitWidth");
            this.toggleButtonFitWidth.Name = "toggleButtonFitWidth";
            this.toggleButtonFitWidth.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnFitWidthSmall)});
            this.toggleButtonFitWidth.Click += new System.EventHandler(this.toggleButtonFitWidth_Click);
            // 
            // toggleButtonFitHeight
            // 
            this.toggleButtonFitHeight.Id = "bf0550b2-a853-496e-8363-a4c95c757419";
            this.toggleButtonFitHeight.KeyTip = "H";
            this.toggleButtonFitHeight.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnFitHeightLarge)});
            resources.ApplyResources(this.toggleButtonFitHeight, "toggleButtonFitHeight");
            this.toggleButtonFitHeight.Name = "toggleButtonFitHeight";
            this.toggleButtonFitHeight.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnFitHeightSmall)});
            this.toggleButtonFitHeight.Click += new System.EventHandler(this.toggleButtonFitHeight_Click);
            // 
            // btnOriginal
            // 
            this.btnOriginal.CommandName = "OriginalSize";
            this.btnOriginal.Id = "c30a661b-67c2-4418-a653-27648b48f668";
            this.btnOriginal.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnOriginalLarge)});
            resources.ApplyResources(this.btnOriginal, "btnOriginal");
            this.btnOriginal.Name = "btnOriginal";
            this.btnOriginal.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnOriginalSmall)});
            // 
            // btnRotate270
            // 
            this.btnRotate270.CommandName = "Rotate270";
            this.btnRotate270.Id = "f29ebd3a-e1dc-4914-bc9f-3abba49b8188";
            this.btnRotate270.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnRotate270Large)});
            resources.ApplyResources(this.btnRotate270, "btnRotate270");
            this.btnRotate270.Name = "btnRotate270";
            this.btnRotate270.Popup = this.popupMenu9;
            this.btnRotate270.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnRotate270Small)});
            // 
            // popupMenu9
            // 
            this.popupMenu9.Items.AddRange(new System.Windows.Forms.Control[] {
            this.button8,
            this.button9});
            this.popupMenu9.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomOverlappingLeft;
            this.popupMenu9.Size = new System.Drawing.Size(100, 100);
            // 
            // button8
            // 
            this.button8.CommandName = "Rotate270";
            this.button8.Id = "50a2f542-a8fe-4da8-8b91-fb8ef5e7865b";
            resources.ApplyResources(this.button8, "button8");
            this.button8.Name = "button8";
            // 
            // button9
            // 
            this.button9.CommandName = "Rotate270All";
            this.button9.Id = "8d5cc334-895f-4074-bfae-08a3fc031c1e";
            resources.ApplyResources(this.button9, "button9");
            this.button9.Name = "button9";
            // 
            // btnRotate
            // 
            this.btnRotate.CommandName = "Rotate90";
            this.btnRotate.Id = "cce899e4-7dca-49a8-8a50-c40adda805e7";
            this.btnRotate.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnRotate90Large)});
            resources.ApplyResources(this.btnRotate, "btnRotate");
            this.btnRotate.Name = "btnRotate";
            this.btnRotate.Popup = this.popupMenu8;
            this.btnRotate.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnRotate90Large)});
            // 
            // popupMenu8
            // 
            this.popupMenu8.Items.AddRange(new System.Windows.Forms.Control[] {
            this.button2,
            this.button7});
            this.popupMenu8.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomOverlappingLeft;
            this.popupMenu8.Size = new System.Drawing.Size(100, 100);
            // 
            // button2
            // 
            this.button2.CommandName = "Rotate90";
            this.button2.Id = "dd4dafee-b7a4-437a-b7ad-ae65858b4150";
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            // 
            // button7
            // 
            this.button7.CommandName = "Rotate90All";
            this.button7.Id = "55ce5a60-df42-4afe-8685-27cd2c04e792";
            resources.ApplyResources(this.button7, "button7");
            this.button7.Name = "button7";
            // 
            // ribbonGroupZoom
            // 
            this.ribbonGroupZoom.Controls.Add(this.btnZoomPlus);
            this.ribbonGroupZoom.Controls.Add(this.btnZoomMinus);
            this.ribbonGroupZoom.Controls.Add(this.cmbZoomFactor);
            this.ribbonGroupZoom.DialogLauncherButtonVisible = false;
            this.ribbonGroupZoom.Id = "1d45ba7f-6043-471e-952d-0bcc011f60d5";
            this.ribbonGroupZoom.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ribbonGroupZoom.LargeImages.Images"))))});
            resources.ApplyResources(this.ribbonGroupZoom, "ribbonGroupZoom");
            this.ribbonGroupZoom.Name = "ribbonGroupZoom";
            this.ribbonGroupZoom.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ribbonGroupZoom.SmallImages.Images"))))});
            // 
            // btnZoomPlus
            // 
            this.btnZoomPlus.Id = "15668855-8ddc-497a-b7c7-839ac41d62fd";
            this.btnZoomPlus.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.btnZoomPlus.KeyTip = "+";
            this.btnZoomPlus.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("btnZoomPlus.LargeImages.Images")))),
            new Elegant.Ui.ControlImage("Disabled", ((System.Drawing.Image)(resources.GetObject("btnZoomPlus.LargeImages.Images"))))});
            resources.ApplyResources(this.btnZoomPlus, "btnZoomPlus");
            this.btnZoomPlus.Name = "btnZoomPlus";
            this.btnZoomPlus.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("btnZoomPlus.SmallImages.Images")))),
            new Elegant.Ui.ControlImage("Disabled", ((System.Drawing.Image)(resources.GetObject("btnZoomPlus.SmallImages.Images"))))});
            this.btnZoomPlus.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // btnZoomMinus
            // 
            this.btnZoomMinus.Id = "1791ad75-df99-432a-bf56-fdfdea78e9f1";
            this.btnZoomMinus.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.btnZoomMinus.KeyTip = "-";
            this.btnZoomMinus.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("btnZoomMinus.LargeImages.Images")))),
            new Elegant.Ui.ControlImage("Disabled", ((System.Drawing.Image)(resources.GetObject("btnZoomMinus.LargeImages.Images"))))});
            resources.ApplyResources(this.btnZoomMinus, "btnZoomMinus");
            this.btnZoomMinus.Name = "btnZoomMinus";
            this.btnZoomMinus.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("btnZoomMinus.SmallImages.Images")))),
            new Elegant.Ui.ControlImage("Disabled", ((System.Drawing.Image)(resources.GetObject("btnZoomMinus.SmallImages.Images"))))});
            this.btnZoomMinus.Click += new System.EventHandler(this.btnZoomOut_Click);
            // 
            // cmbZoomFactor
            // 
            this.cmbZoomFactor.BackColor = System.Drawing.SystemColors.Control;
            this.cmbZoomFactor.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.cmbZoomFactor.DroppedDown = false;
            this.cmbZoomFactor.FormatInfo = null;
            this.cmbZoomFactor.FormatString = global::Alvavex.EvteVia.Properties.Resources.Search;
            this.cmbZoomFactor.FormattingEnabled = false;
            this.cmbZoomFactor.Id = "4c9b632b-6ea1-4d23-9840-8710f60a42f5";
            resources.ApplyResources(this.cmbZoomFactor, "cmbZoomFactor");
            this.cmbZoomFactor.Name = "cmbZoomFactor";
            this.cmbZoomFactor.Sorted = false;
            this.cmbZoomFactor.TextEditorWidth = 63;
            this.cmbZoomFactor.SelectionChangeCommitted += new System.EventHandler(this.cmbZoomFactor_SelectionChangeCommitted);
            this.cmbZoomFactor.KeyDown += new KeyEventHandler(this.cmbZoomFactor_KeyDown);
            // 
            // ribbonGroupSearch
            // 
            this.ribbonGroupSearch.Controls.Add(this.toggleButtonSearch);
            this.ribbonGroupSearch.Controls.Add(this.btnGotoPage);
            this.ribbonGroupSearch.DialogLauncherButtonVisible = false;
            this.ribbonGroupSearch.Id = "335b3228-a13d-4f21-b4ab-49f1eb8bb12a";
            this.ribbonGroupSearch.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ribbonGroupSearch.LargeImages.Images"))))});
            resources.ApplyResources(this.ribbonGroupSearch, "ribbonGroupSearch");
            this.ribbonGroupSearch.Name = "ribbonGroupSearch";
            this.ribbonGroupSearch.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ribbonGroupSearch.SmallImages.Images"))))});
            // 
            // toggleButtonSearch
            // 
            this.toggleButtonSearch.Id = "ae3a93b0-dd42-4784-a33b-f623429a79db";
            this.toggleButtonSearch.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnSearch_Large),
            new Elegant.Ui.ControlImage("Disabled", global::Alvavex.EvteVia.Properties.Resources.btnSearch_Large)});
            resources.ApplyResources(this.toggleButtonSearch, "toggleButtonSearch");
            this.toggleButtonSearch.Name = "toggleButtonSearch";
            this.toggleButtonSearch.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnSearch_Small),
            new Elegant.Ui.ControlImage("Disabled", global::Alvavex.EvteVia.Properties.Resources.btnSearch_Small)});
            this.toggleButtonSearch.PressedChanged += new System.EventHandler(this.toggleButtonSearch_PressedChanged);
            // 
            // btnGotoPage
            // 
            this.btnGotoPage.CommandName = "GoToPage";
            this.btnGotoPage.Id = "e4b1a564-7827-4b9c-b88f-26033166d730";
            this.btnGotoPage.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.ribbonGroupSearch.SetLayoutGroupName(this.btnGotoPage, "SearchNavigation");
            resources.ApplyResources(this.btnGotoPage, "btnGotoPage");
            this.btnGotoPage.Name = "btnGotoPage";
            // 
            // ribbonGroupMouse
            // 
            this.ribbonGroupMouse.Controls.Add(this.toggleButtonMouseCommandMode);
            this.ribbonGroupMouse.Controls.Add(this.toggleButtonMousePanMode);
            this.ribbonGroupMouse.Controls.Add(this.toggleButtonZoomSelect);
            this.ribbonGroupMouse.DialogLauncherButtonVisible = false;
            this.ribbonGroupMouse.Id = "455da29a-471e-4513-9004-0b4d2d5263e5";
            this.ribbonGroupMouse.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ribbonGroupMouse.LargeImages.Images"))))});
            resources.ApplyResources(this.ribbonGroupMouse, "ribbonGroupMouse");
            this.ribbonGroupMouse.Name = "ribbonGroupMouse";
            this.ribbonGroupMouse.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ribbonGroupMouse.SmallImages.Images"))))});
            // 
            // toggleButtonMouseCommandMode
            // 
            this.toggleButtonMouseCommandMode.Id = "0a9391f7-3a3f-4a81-a87e-8ac7e17e9e36";
            this.toggleButtonMouseCommandMode.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.toggleButtonMouseCommandMode.KeyTip = "MZ";
            this.toggleButtonMouseCommandMode.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("toggleButtonMouseCommandMode.LargeImages.Images")))),
            new Elegant.Ui.ControlImage("Disabled", ((System.Drawing.Image)(resources.GetObject("toggleButtonMouseCommandMode.LargeImages.Images"))))});
            resources.ApplyResources(this.toggleButtonMouseCommandMode, "toggleButtonMouseCommandMode");
            this.toggleButtonMouseCommandMode.Name = "toggleButtonMouseCommandMode";
            this.toggleButtonMouseCommandMode.RadioGroupName = "MouseMode";
            this.toggleButtonMouseCommandMode.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("toggleButtonMouseCommandMode.SmallImages.Images")))),
            new Elegant.Ui.ControlImage("Disabled", ((System.Drawing.Image)(resources.GetObject("toggleButtonMouseCommandMode.SmallImages.Images"))))});
            this.toggleButtonMouseCommandMode.Click += new System.EventHandler(this.toggleButtonMouseCommandMode_Click);
            // 
            // toggleButtonMousePanMode
            // 
            this.toggleButtonMousePanMode.Id = "2113e961-ab41-4296-91f0-dd2178c57290";
            this.toggleButtonMousePanMode.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.toggleButtonMousePanMode.KeyTip = "MH";
            this.toggleButtonMousePanMode.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("toggleButtonMousePanMode.LargeImages.Images")))),
            new Elegant.Ui.ControlImage("Disabled", ((System.Drawing.Image)(resources.GetObject("toggleButtonMousePanMode.LargeImages.Images"))))});
            resources.ApplyResources(this.toggleButtonMousePanMode, "toggleButtonMousePanMode");
            this.toggleButtonMousePanMode.Name = "toggleButtonMousePanMode";
            this.toggleButtonMousePanMode.RadioGroupName = "MouseMode";
            this.toggleButtonMousePanMode.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("toggleButtonMousePanMode.SmallImages.Images")))),
            new Elegant.Ui.ControlImage("Disabled", ((System.Drawing.Image)(resources.GetObject("toggleButtonMousePanMode.SmallImages.Images"))))});
            this.ribbonGroupMouse.SetVerticallyDistributed(this.toggleButtonMousePanMode, true);
            this.toggleButtonMousePanMode.Click += new System.EventHandler(this.toggleButtonMousePanMode_Click);
            // 
            // toggleButtonZoomSelect
            // 
            this.toggleButtonZoomSelect.Id = "136dff58-e1b0-470a-be0e-72dd4923c197";
            this.toggleButtonZoomSelect.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.toggleButtonZoomSelect.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("toggleButtonZoomSelect.LargeImages.Images")))),
            new Elegant.Ui.ControlImage("Disabled", ((System.Drawing.Image)(resources.GetObject("toggleButtonZoomSelect.LargeImages.Images"))))});
            resources.ApplyResources(this.toggleButtonZoomSelect, "toggleButtonZoomSelect");
            this.toggleButtonZoomSelect.Name = "toggleButtonZoomSelect";
            this.toggleButtonZoomSelect.RadioGroupName = "MouseMode";
            this.toggleButtonZoomSelect.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("toggleButtonZoomSelect.SmallImages.Images")))),
            new Elegant.Ui.ControlImage("Disabled", ((System.Drawing.Image)(resources.GetObject("toggleButtonZoomSelect.SmallImages.Images"))))});
            this.toggleButtonZoomSelect.Click += new System.EventHandler(this.toggleButtonZoomSelect_Click);
            // 
            // ribbonGroupForm
            // 
            this.ribbonGroupForm.Controls.Add(this.btnHighlightFormFields);
            this.ribbonGroupForm.Controls.Add(this.button4);
            this.ribbonGroupForm.Controls.Add(this.button5);
            this.ribbonGroupForm.Controls.Add(this.colorButtonHighlightFF);
            this.ribbonGroupForm.DialogLauncherButtonVisible = false;
            this.ribbonGroupForm.Id = "660b04de-df6f-4e5e-bc0f-b3d6b4114235";
            resources.ApplyResources(this.ribbonGroupForm, "ribbonGroupForm");
            this.ribbonGroupForm.Name = "ribbonGroupForm";
            // 
            // btnHighlightFormFields
            // 
            this.btnHighlightFormFields.CommandName = "HighlightFF";
            this.btnHighlightFormFields.Id = "da1c49f6-32f1-4974-bc69-f945e82a59bb";
            resources.ApplyResources(this.btnHighlightFormFields, "btnHighlightFormFields");
            this.btnHighlightFormFields.Name = "btnHighlightFormFields";
            // 
            // button4
            // 
            this.button4.CommandName = "ImportFields";
            this.button4.Id = "9ae024bc-d31d-4e86-8ef7-882b9f4f2ef9";
            this.button4.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.button4.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnImportLarge)});
            resources.ApplyResources(this.button4, "button4");
            this.button4.Name = "button4";
            this.button4.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnImportSmall)});
            // 
            // button5
            // 
            this.button5.CommandName = "ExportFields";
            this.button5.Id = "181888dd-ffc6-4e26-a3ac-5963adaa88ed";
            this.button5.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.button5.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnExportLarge)});
            resources.ApplyResources(this.button5, "button5");
            this.button5.Name = "button5";
            this.button5.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnExportSmall)});
            // 
            // colorButtonHighlightFF
            // 
            this.colorButtonHighlightFF.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(245)))), ((int)(((byte)(240)))));
            this.colorButtonHighlightFF.CommandName = "HighlightFFColor";
            this.colorButtonHighlightFF.Id = "69e8b428-8a4a-4c60-a552-0688f4b7d049";
            this.colorButtonHighlightFF.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImage";
            resources.ApplyResources(this.colorButtonHighlightFF, "colorButtonHighlightFF");
            this.colorButtonHighlightFF.Name = "colorButtonHighlightFF";
            // 
            // ribbonTabPageAnnotation
            // 
            this.ribbonTabPageAnnotation.Controls.Add(this.ribbonGroupSelectAnno);
            this.ribbonTabPageAnnotation.Controls.Add(this.ribbonGroupAnnoSettings);
            this.ribbonTabPageAnnotation.Controls.Add(this.ribbonGroupStamps);
            this.ribbonTabPageAnnotation.Controls.Add(this.ribbonGroup1);
            resources.ApplyResources(this.ribbonTabPageAnnotation, "ribbonTabPageAnnotation");
            this.ribbonTabPageAnnotation.Id = "c5455f86-2495-4622-927f-dc0b8445f952";
            this.ribbonTabPageAnnotation.KeyTip = null;
            this.ribbonTabPageAnnotation.Name = "ribbonTabPageAnnotation";
            // 
            // ribbonGroupSelectAnno
            // 
            this.ribbonGroupSelectAnno.Controls.Add(this.annoSelectToogleStamp);
            this.ribbonGroupSelectAnno.Controls.Add(this.annoSelectToggleNote);
            this.ribbonGroupSelectAnno.Controls.Add(this.annoSelectToogleEllipse);
            this.ribbonGroupSelectAnno.Controls.Add(this.annoSelectToogleRectangle);
            this.ribbonGroupSelectAnno.Controls.Add(this.annoSelectToogleMarker);
            this.ribbonGroupSelectAnno.Controls.Add(this.annoSelectToogleFreehand);
            this.ribbonGroupSelectAnno.Controls.Add(this.annoSelectToogleLine);
            this.ribbonGroupSelectAnno.Controls.Add(this.annoSelectToogleLink);
            this.ribbonGroupSelectAnno.DialogLauncherButtonVisible = false;
            this.ribbonGroupSelectAnno.Id = "b843eabe-ee33-4ed3-9eb3-3942ae3f220e";
            this.ribbonGroupSelectAnno.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ribbonGroupSelectAnno.LargeImages.Images"))))});
            resources.ApplyResources(this.ribbonGroupSelectAnno, "ribbonGroupSelectAnno");
            this.ribbonGroupSelectAnno.Name = "ribbonGroupSelectAnno";
            this.ribbonGroupSelectAnno.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ribbonGroupSelectAnno.SmallImages.Images"))))});
            // 
            // annoSelectToogleStamp
            // 
            this.annoSelectToogleStamp.Id = "2a616b67-7d43-49a0-8a29-2ebdb743a063";
            this.annoSelectToogleStamp.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnStampLarge)});
            resources.ApplyResources(this.annoSelectToogleStamp, "annoSelectToogleStamp");
            this.annoSelectToogleStamp.Name = "annoSelectToogleStamp";
            this.annoSelectToogleStamp.Popup = this.popupMenu3;
            this.annoSelectToogleStamp.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnStampSmall)});
            this.annoSelectToogleStamp.PreviewMouseUp += new Elegant.Ui.PreviewMouseEventHandler(this.annoSelectToogleStamp_PreviewMouseUp);
            // 
            // popupMenu3
            // 
            this.popupMenu3.Items.AddRange(new System.Windows.Forms.Control[] {
            this.button1});
            this.popupMenu3.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomOverlappingLeft;
            this.popupMenu3.Size = new System.Drawing.Size(100, 100);
            // 
            // button1
            // 
            this.button1.Id = "4a6bd931-65b0-4c81-bf5d-2ec8169f0d49";
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            // 
            // annoSelectToggleNote
            // 
            this.annoSelectToggleNote.Id = "cd7e61b7-8152-4d5e-96b4-baaa7d53e9b5";
            this.annoSelectToggleNote.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnTextLarge)});
            resources.ApplyResources(this.annoSelectToggleNote, "annoSelectToggleNote");
            this.annoSelectToggleNote.Name = "annoSelectToggleNote";
            this.annoSelectToggleNote.Popup = this.popupMenu2;
            this.annoSelectToggleNote.PreviewMouseUp += new Elegant.Ui.PreviewMouseEventHandler(this.annoSelectToggleNote_PreviewMouseUp);
            // 
            // popupMenu2
            // 
            this.popupMenu2.Items.AddRange(new System.Windows.Forms.Control[] {
            this.toggleButtonFreetextNote,
            this.toggleButtonFixNote});
            this.popupMenu2.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomOverlappingLeft;
            this.popupMenu2.Size = new System.Drawing.Size(100, 100);
            // 
            // toggleButtonFreetextNote
            // 
            resources.ApplyResources(this.toggleButtonFreetextNote, "toggleButtonFreetextNote");
            this.toggleButtonFreetextNote.Id = "8f9611af-9ecd-4d97-8bd1-ae6214b3a4b7";
            this.toggleButtonFreetextNote.Name = "toggleButtonFreetextNote";
            this.toggleButtonFreetextNote.Click += new System.EventHandler(this.toggleButtonNote_PressedChanged);
            this.toggleButtonFreetextNote.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnTextLarge),
            new Elegant.Ui.ControlImage("Selected", global::Alvavex.EvteVia.Properties.Resources.BtnTextLarge)});
            // 
            // toggleButtonFixNote
            // 
            this.toggleButtonFixNote.Id = "aac6b5f3-4fce-4941-925f-c15d2fcf3a16";
            resources.ApplyResources(this.toggleButtonFixNote, "toggleButtonFixNote");
            this.toggleButtonFixNote.Name = "toggleButtonFixNote";
            this.toggleButtonFixNote.Click += new System.EventHandler(this.toggleButtonNote_PressedChanged);
            this.toggleButtonFixNote.Pressed = true;
            this.toggleButtonFixNote.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnTextLargeFixed),
            new Elegant.Ui.ControlImage("Selected", global::Alvavex.EvteVia.Properties.Resources.BtnTextLargeFixed)});
            // 
            // annoSelectToogleEllipse
            // 
            this.annoSelectToogleEllipse.Id = "7d6bc62a-94f0-4b05-9e79-7b86476596ec";
            this.annoSelectToogleEllipse.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnEllipseLarge)});
            resources.ApplyResources(this.annoSelectToogleEllipse, "annoSelectToogleEllipse");
            this.annoSelectToogleEllipse.Name = "annoSelectToogleEllipse";
            this.annoSelectToogleEllipse.Click += new System.EventHandler(this.AnnotationSelection_MouseClick);
            this.annoSelectToogleEllipse.PressedChanged += new System.EventHandler(this.annoSelectToogle_PressedChanged);
            // 
            // annoSelectToogleRectangle
            // 
            this.annoSelectToogleRectangle.BackColor = System.Drawing.SystemColors.Control;
            this.annoSelectToogleRectangle.Id = "61142c0c-a40f-4f27-81ba-5c877f7ade93";
            this.annoSelectToogleRectangle.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnRectangleLarge)});
            resources.ApplyResources(this.annoSelectToogleRectangle, "annoSelectToogleRectangle");
            this.annoSelectToogleRectangle.Name = "annoSelectToogleRectangle";
            this.annoSelectToogleRectangle.Click += new System.EventHandler(this.AnnotationSelection_MouseClick);
            this.annoSelectToogleRectangle.PressedChanged += new System.EventHandler(this.annoSelectToogle_PressedChanged);
            // 
            // annoSelectToogleMarker
            // 
            this.annoSelectToogleMarker.Id = "04053347-209d-4ac4-a2ec-cde57746a8f8";
            this.annoSelectToogleMarker.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnMarkerLarge)});
            resources.ApplyResources(this.annoSelectToogleMarker, "annoSelectToogleMarker");
            this.annoSelectToogleMarker.Name = "annoSelectToogleMarker";
            this.annoSelectToogleMarker.Click += new System.EventHandler(this.AnnotationSelection_MouseClick);
            this.annoSelectToogleMarker.PressedChanged += new System.EventHandler(this.annoSelectToogle_PressedChanged);
            // 
            // annoSelectToogleFreehand
            // 
            this.annoSelectToogleFreehand.Id = "0b87b771-0f70-4551-a42a-bf2453d50bf0";
            this.annoSelectToogleFreehand.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnFreehandLarge)});
            resources.ApplyResources(this.annoSelectToogleFreehand, "annoSelectToogleFreehand");
            this.annoSelectToogleFreehand.Name = "annoSelectToogleFreehand";
            this.annoSelectToogleFreehand.Click += new System.EventHandler(this.AnnotationSelection_MouseClick);
            this.annoSelectToogleFreehand.PressedChanged += new System.EventHandler(this.annoSelectToogle_PressedChanged);
            // 
            // annoSelectToogleLine
            // 
            this.annoSelectToogleLine.Id = "0fa4de4b-857c-4599-9f84-b48f58837d69";
            this.annoSelectToogleLine.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnLineLarge)});
            resources.ApplyResources(this.annoSelectToogleLine, "annoSelectToogleLine");
            this.annoSelectToogleLine.Name = "annoSelectToogleLine";
            this.annoSelectToogleLine.Click += new System.EventHandler(this.AnnotationSelection_MouseClick);
            this.annoSelectToogleLine.PressedChanged += new System.EventHandler(this.annoSelectToogle_PressedChanged);
            // 
            // annoSelectToogleLink
            // 
            this.annoSelectToogleLink.Id = "d7c27880-ed87-4cce-bb33-3c4335619cb3";
            this.annoSelectToogleLink.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnLinkAnno32)});
            resources.ApplyResources(this.annoSelectToogleLink, "annoSelectToogleLink");
            this.annoSelectToogleLink.Name = "annoSelectToogleLink";
            this.annoSelectToogleLink.Click += new System.EventHandler(this.AnnotationSelection_MouseClick);
            this.annoSelectToogleLink.PressedChanged += new System.EventHandler(this.annoSelectToogle_PressedChanged);
            // 
            // ribbonGroupAnnoSettings
            // 
            this.ribbonGroupAnnoSettings.Controls.Add(this.dropDownLinkType);
            this.ribbonGroupAnnoSettings.Controls.Add(this.buttonGroupLineThickness);
            this.ribbonGroupAnnoSettings.Controls.Add(this.buttonGroupFontSelection);
            this.ribbonGroupAnnoSettings.Controls.Add(this.buttonGroupFontOptions);
            this.ribbonGroupAnnoSettings.Controls.Add(this.buttonGroupLineStyles);
            this.ribbonGroupAnnoSettings.Controls.Add(this.buttonGroupColors);
            this.ribbonGroupAnnoSettings.Controls.Add(this.buttonGroup3Colors);
            this.ribbonGroupAnnoSettings.Controls.Add(this.button6);
            this.ribbonGroupAnnoSettings.DialogLauncherButtonVisible = false;
            this.ribbonGroupAnnoSettings.Id = "af90fe1c-73d1-4507-86cb-5f28b43f3293";
            this.ribbonGroupAnnoSettings.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ribbonGroupAnnoSettings.LargeImages.Images"))))});
            resources.ApplyResources(this.ribbonGroupAnnoSettings, "ribbonGroupAnnoSettings");
            this.ribbonGroupAnnoSettings.Name = "ribbonGroupAnnoSettings";
            this.ribbonGroupAnnoSettings.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ribbonGroupAnnoSettings.SmallImages.Images"))))});
            // 
            // dropDownLinkType
            // 
            this.dropDownLinkType.Id = "01506ee9-045f-4eed-a39b-aade46f02129";
            resources.ApplyResources(this.dropDownLinkType, "dropDownLinkType");
            this.dropDownLinkType.Name = "dropDownLinkType";
            this.dropDownLinkType.Popup = this.popupMenu1;
            // 
            // popupMenu1
            // 
            this.popupMenu1.Items.AddRange(new System.Windows.Forms.Control[] {
            this.linkbuttonhyperlink,
            this.linkbuttongoto,
            this.linkbuttongotor,
            this.linkbuttonlaunch});
            this.popupMenu1.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomOverlappingLeft;
            this.popupMenu1.Size = new System.Drawing.Size(100, 100);
            // 
            // linkbuttonhyperlink
            // 
            this.linkbuttonhyperlink.Id = "b8f77bf7-294a-4463-9eed-72dfbdf45f1c";
            resources.ApplyResources(this.linkbuttonhyperlink, "linkbuttonhyperlink");
            this.linkbuttonhyperlink.Name = "linkbuttonhyperlink";
            this.linkbuttonhyperlink.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.Hyperlink)});
            this.linkbuttonhyperlink.Click += new System.EventHandler(this.linkbuttonhyperlink_Click);
            // 
            // linkbuttongoto
            // 
            this.linkbuttongoto.Id = "00bfd597-f7c8-4a17-9671-4c5c8c283e14";
            this.linkbuttongoto.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.JumpToSameDocument32)});
            resources.ApplyResources(this.linkbuttongoto, "linkbuttongoto");
            this.linkbuttongoto.Name = "linkbuttongoto";
            this.linkbuttongoto.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.JumpToSameDocument32)});
            this.linkbuttongoto.Click += new System.EventHandler(this.linkbuttonhyperlink_Click);
            // 
            // linkbuttongotor
            // 
            this.linkbuttongotor.Id = "8827ca38-6103-488b-aee5-710d836c741b";
            resources.ApplyResources(this.linkbuttongotor, "linkbuttongotor");
            this.linkbuttongotor.Name = "linkbuttongotor";
            this.linkbuttongotor.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.JumpToOtherDocument32)});
            this.linkbuttongotor.Click += new System.EventHandler(this.linkbuttonhyperlink_Click);
            // 
            // linkbuttonlaunch
            // 
            this.linkbuttonlaunch.Id = "53977f5a-84cf-4ea2-a940-036328001ebb";
            resources.ApplyResources(this.linkbuttonlaunch, "linkbuttonlaunch");
            this.linkbuttonlaunch.Name = "linkbuttonlaunch";
            this.linkbuttonlaunch.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.Launch)});
            this.linkbuttonlaunch.Click += new System.EventHandler(this.linkbuttonhyperlink_Click);
            // 
            // buttonGroupLineThickness
            // 
            resources.ApplyResources(this.buttonGroupLineThickness, "buttonGroupLineThickness");
            this.buttonGroupLineThickness.Controls.Add(this.toggleButtonNoLine);
            this.buttonGroupLineThickness.Controls.Add(this.toggleButtonLineSmall);
            this.buttonGroupLineThickness.Controls.Add(this.toggleButtonLineNormal);
            this.buttonGroupLineThickness.Controls.Add(this.toggleButtonLineBig);
            this.buttonGroupLineThickness.Controls.Add(this.toggleButtonLineBiggest);
            this.buttonGroupLineThickness.Controls.Add(this.colorButtonLine);
            this.buttonGroupLineThickness.Id = "7ec4d894-c837-4db5-b17b-e08e2b283c7b";
            this.buttonGroupLineThickness.Name = "buttonGroupLineThickness";
            // 
            // toggleButtonNoLine
            // 
            this.toggleButtonNoLine.Id = "7655b2df-7b23-468d-9c6a-504a826e2181";
            resources.ApplyResources(this.toggleButtonNoLine, "toggleButtonNoLine");
            this.toggleButtonNoLine.Name = "toggleButtonNoLine";
            this.toggleButtonNoLine.Click += new System.EventHandler(this.toggleButtonNoLine_Click);
            // 
            // toggleButtonLineSmall
            // 
            this.toggleButtonLineSmall.Id = "5ed219f3-8ff6-4f50-824d-e5f416c2bc2a";
            resources.ApplyResources(this.toggleButtonLineSmall, "toggleButtonLineSmall");
            this.toggleButtonLineSmall.Name = "toggleButtonLineSmall";
            this.toggleButtonLineSmall.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.LineSmall)});
            this.toggleButtonLineSmall.Click += new System.EventHandler(this.toggleButtonLineSmall_Click);
            // 
            // toggleButtonLineNormal
            // 
            this.toggleButtonLineNormal.Id = "b62f1ea9-5c0e-4bf5-9e56-877cd7f0e7f9";
            resources.ApplyResources(this.toggleButtonLineNormal, "toggleButtonLineNormal");
            this.toggleButtonLineNormal.Name = "toggleButtonLineNormal";
            this.toggleButtonLineNormal.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.LineNormal)});
            this.toggleButtonLineNormal.Click += new System.EventHandler(this.toggleButtonLineNormal_Click);
            // 
            // toggleButtonLineBig
            // 
            this.toggleButtonLineBig.Id = "03dbfd1a-e71b-4235-b82a-c04922011222";
            resources.ApplyResources(this.toggleButtonLineBig, "toggleButtonLineBig");
            this.toggleButtonLineBig.Name = "toggleButtonLineBig";
            this.toggleButtonLineBig.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.LineBig)});
            this.toggleButtonLineBig.Click += new System.EventHandler(this.toggleButtonLineBig_Click);
            // 
            // toggleButtonLineBiggest
            // 
            this.toggleButtonLineBiggest.Id = "f41b940b-9ebe-487b-aceb-0780a9f9daf0";
            resources.ApplyResources(this.toggleButtonLineBiggest, "toggleButtonLineBiggest");
            this.toggleButtonLineBiggest.Name = "toggleButtonLineBiggest";
            this.toggleButtonLineBiggest.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.LineBiggest)});
            this.toggleButtonLineBiggest.Click += new System.EventHandler(this.toggleButtonLineBiggest_Click);
            // 
            // colorButtonLine
            // 
            this.colorButtonLine.ButtonColor = System.Drawing.Color.Red;
            this.colorButtonLine.CommandName = "TextMarker";
            this.colorButtonLine.Id = "c98b70de-ab0c-4022-ad71-d18df93fd642";
            resources.ApplyResources(this.colorButtonLine, "colorButtonLine");
            this.colorButtonLine.Name = "colorButtonLine";
            // 
            // buttonGroupFontSelection
            // 
            resources.ApplyResources(this.buttonGroupFontSelection, "buttonGroupFontSelection");
            this.buttonGroupFontSelection.Controls.Add(this.panel1);
            this.buttonGroupFontSelection.Controls.Add(this.cmbNoteFontSize);
            this.buttonGroupFontSelection.Controls.Add(this.colorButtonFont);
            this.buttonGroupFontSelection.Id = "202f8c27-9656-4efa-aeb9-0053c3deaf02";
            this.buttonGroupFontSelection.Name = "buttonGroupFontSelection";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cmbNoteFontName);
            this.panel1.Id = "cb28d31a-d49c-4bdc-b58c-19bbe046e4ba";
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // cmbNoteFontName
            // 
            resources.ApplyResources(this.cmbNoteFontName, "cmbNoteFontName");
            this.cmbNoteFontName.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.cmbNoteFontName.DroppedDown = false;
            this.cmbNoteFontName.Editable = false;
            this.cmbNoteFontName.FormatInfo = null;
            this.cmbNoteFontName.FormatString = global::Alvavex.EvteVia.Properties.Resources.Search;
            this.cmbNoteFontName.FormattingEnabled = false;
            this.cmbNoteFontName.Id = "d17761a7-7fee-463a-84da-18b8d2dbbe3d";
            this.cmbNoteFontName.Name = "cmbNoteFontName";
            this.cmbNoteFontName.Sorted = true;
            this.cmbNoteFontName.TextEditorWidth = 143;
            this.cmbNoteFontName.SelectionChangeCommitted += new System.EventHandler(this.cmbNoteFontName_SelectionChangeCommitted);
            // 
            // cmbNoteFontSize
            // 
            this.cmbNoteFontSize.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.cmbNoteFontSize.DroppedDown = false;
            this.cmbNoteFontSize.FormatInfo = null;
            this.cmbNoteFontSize.FormatString = global::Alvavex.EvteVia.Properties.Resources.Search;
            this.cmbNoteFontSize.FormattingEnabled = false;
            this.cmbNoteFontSize.Id = "f9e3a8dc-7ec5-4a58-9f29-056b7c1d88fa";
            this.cmbNoteFontSize.Items.AddRange(new object[] {
            "8 pt",
            "9 pt",
            "10 pt",
            "11 pt",
            "12 pt",
            "14 pt",
            "16 pt",
            "18 pt",
            "20 pt",
            "22 pt",
            "24 pt",
            "26 pt",
            "28 pt",
            "36 pt",
            "48 pt",
            "72 pt"});
            resources.ApplyResources(this.cmbNoteFontSize, "cmbNoteFontSize");
            this.cmbNoteFontSize.Name = "cmbNoteFontSize";
            this.cmbNoteFontSize.Sorted = false;
            this.cmbNoteFontSize.TextEditorWidth = 28;
            this.cmbNoteFontSize.SelectionChangeCommitted += new System.EventHandler(this.cmbNoteFontSize_SelectionChangeCommitted);
            // 
            // colorButtonFont
            // 
            this.colorButtonFont.ButtonColor = System.Drawing.Color.Red;
            this.colorButtonFont.CommandName = "TextMarker";
            this.colorButtonFont.Id = "3be75216-785b-4284-9168-2f18c79433bb";
            resources.ApplyResources(this.colorButtonFont, "colorButtonFont");
            this.colorButtonFont.Name = "colorButtonFont";
            // 
            // buttonGroupFontOptions
            // 
            resources.ApplyResources(this.buttonGroupFontOptions, "buttonGroupFontOptions");
            this.buttonGroupFontOptions.Controls.Add(this.btnBold);
            this.buttonGroupFontOptions.Controls.Add(this.btnItalic);
            this.buttonGroupFontOptions.Controls.Add(this.btnUnderline);
            this.buttonGroupFontOptions.Controls.Add(this.btnStrickOut);
            this.buttonGroupFontOptions.Id = "65a2137c-48c3-43eb-a5b4-803df51f0624";
            this.buttonGroupFontOptions.Name = "buttonGroupFontOptions";
            // 
            // btnBold
            // 
            resources.ApplyResources(this.btnBold, "btnBold");
            this.btnBold.Id = "e988e6d7-abbe-4f18-8014-cc5664bd26be";
            this.btnBold.Name = "btnBold";
            this.btnBold.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnBold)});
            this.btnBold.PressedChanged += new System.EventHandler(this.btnBold_PressedChanged);
            // 
            // btnItalic
            // 
            this.buttonGroupFontOptions.SetFlowBreak(this.btnItalic, true);
            resources.ApplyResources(this.btnItalic, "btnItalic");
            this.btnItalic.Id = "f74049d0-7875-4f2b-a13e-feb840283bce";
            this.btnItalic.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.btnItalic.Name = "btnItalic";
            this.btnItalic.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnItalic)});
            this.btnItalic.PressedChanged += new System.EventHandler(this.btnItalic_PressedChanged);
            // 
            // btnUnderline
            // 
            resources.ApplyResources(this.btnUnderline, "btnUnderline");
            this.btnUnderline.Id = "882ccc51-f6cb-4e60-909a-c5a20dbbdd18";
            this.btnUnderline.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.btnUnderline.Name = "btnUnderline";
            this.btnUnderline.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnUnderline)});
            this.btnUnderline.PressedChanged += new System.EventHandler(this.btnUnderline_PressedChanged);
            // 
            // btnStrickOut
            // 
            this.btnStrickOut.Id = "8d22f942-762d-46c3-911d-fb0d80abda69";
            this.btnStrickOut.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            resources.ApplyResources(this.btnStrickOut, "btnStrickOut");
            this.btnStrickOut.Name = "btnStrickOut";
            this.btnStrickOut.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnStrike)});
            this.btnStrickOut.PressedChanged += new System.EventHandler(this.btnStrickOut_PressedChanged);
            // 
            // buttonGroupLineStyles
            // 
            resources.ApplyResources(this.buttonGroupLineStyles, "buttonGroupLineStyles");
            this.buttonGroupLineStyles.Controls.Add(this.ddLineBegining);
            this.buttonGroupLineStyles.Controls.Add(this.ddLineEnding);
            this.buttonGroupLineStyles.Controls.Add(this.colorButtonArrowFillColor);
            this.buttonGroupLineStyles.Id = "b1f864d8-050d-4c79-9572-0be0495d2a69";
            this.buttonGroupLineStyles.Name = "buttonGroupLineStyles";
            // 
            // ddLineBegining
            // 
            this.ddLineBegining.Id = "080e4ad3-3627-4bb2-b1de-5d7144b2e827";
            resources.ApplyResources(this.ddLineBegining, "ddLineBegining");
            this.ddLineBegining.Name = "ddLineBegining";
            this.ddLineBegining.Popup = this.popupMenu5;
            this.ddLineBegining.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ddLineBegining.SmallImages.Images"))))});
            // 
            // popupMenu5
            // 
            this.popupMenu5.Items.AddRange(new System.Windows.Forms.Control[] {
            this.btnLNone,
            this.btnLSquare,
            this.btnLCircle,
            this.btnLDiamond,
            this.btnLOpenArrow,
            this.btnLClosedArrow,
            this.btnLButt,
            this.btnLROpenArrow,
            this.btnLRClosedArrow});
            this.popupMenu5.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomOverlappingLeft;
            this.popupMenu5.Size = new System.Drawing.Size(100, 100);
            // 
            // btnLNone
            // 
            this.btnLNone.Id = "0a53184f-693b-41be-8ae1-221016f7e13d";
            resources.ApplyResources(this.btnLNone, "btnLNone");
            this.btnLNone.Name = "btnLNone";
            this.btnLNone.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.None_16)});
            this.btnLNone.Tag = "LineEndingType.None";
            this.btnLNone.Click += new System.EventHandler(this.ddLineBegining_Click);
            // 
            // btnLSquare
            // 
            this.btnLSquare.Id = "2cce4104-52ea-4e12-8a54-76a85e1c1b9a";
            resources.ApplyResources(this.btnLSquare, "btnLSquare");
            this.btnLSquare.Name = "btnLSquare";
            this.btnLSquare.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.L_Square_16)});
            this.btnLSquare.Click += new System.EventHandler(this.ddLineBegining_Click);
            // 
            // btnLCircle
            // 
            this.btnLCircle.Id = "06f090c5-25ad-4ec0-bb9e-e27fd160e84f";
            resources.ApplyResources(this.btnLCircle, "btnLCircle");
            this.btnLCircle.Name = "btnLCircle";
            this.btnLCircle.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.L_Circle_16)});
            this.btnLCircle.Tag = "LineEndingType.Circle";
            this.btnLCircle.Click += new System.EventHandler(this.ddLineBegining_Click);
            // 
            // btnLDiamond
            // 
            this.btnLDiamond.Id = "d3408cdb-fa7f-48f0-a0ff-02d7136247d7";
            resources.ApplyResources(this.btnLDiamond, "btnLDiamond");
            this.btnLDiamond.Name = "btnLDiamond";
            this.btnLDiamond.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.L_Diamond_16)});
            this.btnLDiamond.Tag = "LineEndingType.Diamond";
            this.btnLDiamond.Click += new System.EventHandler(this.ddLineBegining_Click);
            // 
            // btnLOpenArrow
            // 
            this.btnLOpenArrow.Id = "3e3da98b-6a0b-4db6-bbfb-9369db6bc9a6";
            resources.ApplyResources(this.btnLOpenArrow, "btnLOpenArrow");
            this.btnLOpenArrow.Name = "btnLOpenArrow";
            this.btnLOpenArrow.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.L_OpenArrow_16)});
            this.btnLOpenArrow.Click += new System.EventHandler(this.ddLineBegining_Click);
            // 
            // btnLClosedArrow
            // 
            this.btnLClosedArrow.Id = "65715228-8d66-4261-9ec6-d97ab54cd396";
            resources.ApplyResources(this.btnLClosedArrow, "btnLClosedArrow");
            this.btnLClosedArrow.Name = "btnLClosedArrow";
            this.btnLClosedArrow.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.L_ClosedArrow_16)});
            this.btnLClosedArrow.Click += new System.EventHandler(this.ddLineBegining_Click);
            // 
            // btnLButt
            // 
            this.btnLButt.Id = "0d739483-a949-4be1-ac15-a5d2bc6de3c4";
            resources.ApplyResources(this.btnLButt, "btnLButt");
            this.btnLButt.Name = "btnLButt";
            this.btnLButt.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.L_Butt_16)});
            this.btnLButt.Click += new System.EventHandler(this.ddLineBegining_Click);
            // 
            // btnLROpenArrow
            // 
            this.btnLROpenArrow.Id = "65947c05-3814-44db-a95a-dde73dc1f35f";
            resources.ApplyResources(this.btnLROpenArrow, "btnLROpenArrow");
            this.btnLROpenArrow.Name = "btnLROpenArrow";
            this.btnLROpenArrow.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.L_ROpenArrow_16)});
            this.btnLROpenArrow.Click += new System.EventHandler(this.ddLineBegining_Click);
            // 
            // btnLRClosedArrow
            // 
            this.btnLRClosedArrow.Id = "47504e05-b6eb-4201-81c9-a8aa6f9c3098";
            resources.ApplyResources(this.btnLRClosedArrow, "btnLRClosedArrow");
            this.btnLRClosedArrow.Name = "btnLRClosedArrow";
            this.btnLRClosedArrow.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.L_RClosedArrow_16)});
            this.btnLRClosedArrow.Click += new System.EventHandler(this.ddLineBegining_Click);
            // 
            // ddLineEnding
            // 
            this.ddLineEnding.Id = "15799d0a-c8b3-40c2-8ca8-b2e7c2971f91";
            resources.ApplyResources(this.ddLineEnding, "ddLineEnding");
            this.ddLineEnding.Name = "ddLineEnding";
            this.ddLineEnding.Popup = this.popupMenu6;
            this.ddLineEnding.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.None_16)});
            // 
            // popupMenu6
            // 
            this.popupMenu6.Items.AddRange(new System.Windows.Forms.Control[] {
            this.btnRNone,
            this.btnRSquare,
            this.btnRCircle,
            this.btnRDiamond,
            this.btnROpenArrow,
            this.btnRClosedArrow,
            this.btnRButt,
            this.btnRROpenArrow,
            this.btnRRClosedArrow});
            this.popupMenu6.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomOverlappingLeft;
            this.popupMenu6.Size = new System.Drawing.Size(100, 100);
            // 
            // btnRNone
            // 
            this.btnRNone.Id = "2531b0b9-f13a-45f1-afa4-54d3c2a23192";
            resources.ApplyResources(this.btnRNone, "btnRNone");
            this.btnRNone.Name = "btnRNone";
            this.btnRNone.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("btnRNone.SmallImages.Images"))))});
            this.btnRNone.Click += new System.EventHandler(this.ddLineEnding_Click);
            // 
            // btnRSquare
            // 
            this.btnRSquare.Id = "450ca312-0a6a-4feb-b84c-137439a25ae8";
            resources.ApplyResources(this.btnRSquare, "btnRSquare");
            this.btnRSquare.Name = "btnRSquare";
            this.btnRSquare.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.R_Square_16)});
            this.btnRSquare.Click += new System.EventHandler(this.ddLineEnding_Click);
            // 
            // btnRCircle
            // 
            this.btnRCircle.Id = "6f9d7bd3-7cf7-4886-8aa3-84696ecf60ed";
            resources.ApplyResources(this.btnRCircle, "btnRCircle");
            this.btnRCircle.Name = "btnRCircle";
            this.btnRCircle.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.R_Circle_16)});
            this.btnRCircle.Click += new System.EventHandler(this.ddLineEnding_Click);
            // 
            // btnRDiamond
            // 
            this.btnRDiamond.Id = "f715f01a-2a32-4c32-ac4c-6df76fea0a8c";
            resources.ApplyResources(this.btnRDiamond, "btnRDiamond");
            this.btnRDiamond.Name = "btnRDiamond";
            this.btnRDiamond.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.R_Diamond_16)});
            this.btnRDiamond.Click += new System.EventHandler(this.ddLineEnding_Click);
            // 
            // btnROpenArrow
            // 
            this.btnROpenArrow.Id = "e5b9cd04-b595-4032-ad3a-a4023597ecb1";
            resources.ApplyResources(this.btnROpenArrow, "btnROpenArrow");
            this.btnROpenArrow.Name = "btnROpenArrow";
            this.btnROpenArrow.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.R_OpenArrow_16)});
            this.btnROpenArrow.Click += new System.EventHandler(this.ddLineEnding_Click);
            // 
            // btnRClosedArrow
            // 
            this.btnRClosedArrow.Id = "ae819b04-1ad5-47cb-956f-507fe5cfa644";
            resources.ApplyResources(this.btnRClosedArrow, "btnRClosedArrow");
            this.btnRClosedArrow.Name = "btnRClosedArrow";
            this.btnRClosedArrow.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.R_ClosedArrow_16)});
            this.btnRClosedArrow.Click += new System.EventHandler(this.ddLineEnding_Click);
            // 
            // btnRButt
            // 
            this.btnRButt.Id = "9fdd43e0-b1f2-4868-b0bf-0cb8e2651ca4";
            resources.ApplyResources(this.btnRButt, "btnRButt");
            this.btnRButt.Name = "btnRButt";
            this.btnRButt.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.R_Butt_16)});
            this.btnRButt.Click += new System.EventHandler(this.ddLineEnding_Click);
            // 
            // btnRROpenArrow
            // 
            this.btnRROpenArrow.Id = "775ffa98-6ebf-482f-8813-37823b77e6d7";
            resources.ApplyResources(this.btnRROpenArrow, "btnRROpenArrow");
            this.btnRROpenArrow.Name = "btnRROpenArrow";
            this.btnRROpenArrow.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.R_ROpenArrow_16)});
            this.btnRROpenArrow.Click += new System.EventHandler(this.ddLineEnding_Click);
            // 
            // btnRRClosedArrow
            // 
            this.btnRRClosedArrow.Id = "98c5d9c9-cb14-4c01-a3f4-b2c380dcc8fe";
            resources.ApplyResources(this.btnRRClosedArrow, "btnRRClosedArrow");
            this.btnRRClosedArrow.Name = "btnRRClosedArrow";
            this.btnRRClosedArrow.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.R_RClosedArrow_16)});
            this.btnRRClosedArrow.Click += new System.EventHandler(this.ddLineEnding_Click);
            // 
            // colorButtonArrowFillColor
            // 
            this.colorButtonArrowFillColor.ButtonColor = System.Drawing.Color.Red;
            this.colorButtonArrowFillColor.CommandName = "TextMarker";
            this.colorButtonArrowFillColor.Id = "2c1fc29f-41a0-4543-895a-aea5d4b5d97a";
            resources.ApplyResources(this.colorButtonArrowFillColor, "colorButtonArrowFillColor");
            this.colorButtonArrowFillColor.Name = "colorButtonArrowFillColor";
            // 
            // buttonGroupColors
            // 
            resources.ApplyResources(this.buttonGroupColors, "buttonGroupColors");
            this.buttonGroupColors.Controls.Add(this.colorButtonFill);
            this.buttonGroupColors.Controls.Add(this.dropDownTransparency);
            this.buttonGroupColors.Id = "83e3e54e-1dcd-46f6-af45-9f0065a72b9c";
            this.buttonGroupColors.Name = "buttonGroupColors";
            // 
            // colorButtonFill
            // 
            this.colorButtonFill.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.colorButtonFill.CommandName = "TextMarker";
            this.colorButtonFill.Id = "5d7e1abf-a241-410b-8234-7e49e0ddcd3f";
            resources.ApplyResources(this.colorButtonFill, "colorButtonFill");
            this.colorButtonFill.Name = "colorButtonFill";
            // 
            // dropDownTransparency
            // 
            this.dropDownTransparency.Id = "00409938-bb3e-4ce1-9f4f-6fe2f7ce7026";
            resources.ApplyResources(this.dropDownTransparency, "dropDownTransparency");
            this.dropDownTransparency.Name = "dropDownTransparency";
            this.dropDownTransparency.Popup = this.popupMenu7;
            this.dropDownTransparency.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnTransparency100)});
            // 
            // popupMenu7
            // 
            this.popupMenu7.Items.AddRange(new System.Windows.Forms.Control[] {
            this.toggleButtonTransparency100,
            this.toggleButtonTransparency80,
            this.toggleButtonTransparency60,
            this.toggleButtonTransparency40,
            this.toggleButtonTransparency20,
            this.toggleButtonTransparency0});
            this.popupMenu7.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomOverlappingLeft;
            this.popupMenu7.Size = new System.Drawing.Size(100, 100);
            // 
            // toggleButtonTransparency100
            // 
            resources.ApplyResources(this.toggleButtonTransparency100, "toggleButtonTransparency100");
            this.toggleButtonTransparency100.Id = "2aada791-f666-43f4-aa1e-e867b1255ad2";
            this.toggleButtonTransparency100.Name = "toggleButtonTransparency100";
            this.toggleButtonTransparency100.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnTransparency100)});
            this.toggleButtonTransparency100.Click += new System.EventHandler(this.toggleButtonTransparency_Click);
            // 
            // toggleButtonTransparency80
            // 
            resources.ApplyResources(this.toggleButtonTransparency80, "toggleButtonTransparency80");
            this.toggleButtonTransparency80.Id = "6116cffb-4188-4c32-889f-8ab8a771b834";
            this.toggleButtonTransparency80.Name = "toggleButtonTransparency80";
            this.toggleButtonTransparency80.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnTransparency80)});
            this.toggleButtonTransparency80.Click += new System.EventHandler(this.toggleButtonTransparency_Click);
            // 
            // toggleButtonTransparency60
            // 
            resources.ApplyResources(this.toggleButtonTransparency60, "toggleButtonTransparency60");
            this.toggleButtonTransparency60.Id = "d91e1aba-f217-4f9b-a1f5-53985ea520c5";
            this.toggleButtonTransparency60.Name = "toggleButtonTransparency60";
            this.toggleButtonTransparency60.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnTransparency60)});
            this.toggleButtonTransparency60.Click += new System.EventHandler(this.toggleButtonTransparency_Click);
            // 
            // toggleButtonTransparency40
            // 
            resources.ApplyResources(this.toggleButtonTransparency40, "toggleButtonTransparency40");
            this.toggleButtonTransparency40.Id = "51069451-8e00-4a36-b685-5943e345b300";
            this.toggleButtonTransparency40.Name = "toggleButtonTransparency40";
            this.toggleButtonTransparency40.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnTransparency40)});
            this.toggleButtonTransparency40.Click += new System.EventHandler(this.toggleButtonTransparency_Click);
            // 
            // toggleButtonTransparency20
            // 
            resources.ApplyResources(this.toggleButtonTransparency20, "toggleButtonTransparency20");
            this.toggleButtonTransparency20.Id = "f18f5af1-34f4-4773-8203-8fe21f830c16";
            this.toggleButtonTransparency20.Name = "toggleButtonTransparency20";
            this.toggleButtonTransparency20.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnTransparency20)});
            this.toggleButtonTransparency20.Click += new System.EventHandler(this.toggleButtonTransparency_Click);
            // 
            // toggleButtonTransparency0
            // 
            resources.ApplyResources(this.toggleButtonTransparency0, "toggleButtonTransparency0");
            this.toggleButtonTransparency0.Id = "a259f63c-fc1c-4b17-9800-8b72b5a75468";
            this.toggleButtonTransparency0.Name = "toggleButtonTransparency0";
            this.toggleButtonTransparency0.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnTransparency0)});
            this.toggleButtonTransparency0.Click += new System.EventHandler(this.toggleButtonTransparency_Click);
            // 
            // buttonGroup3Colors
            // 
            resources.ApplyResources(this.buttonGroup3Colors, "buttonGroup3Colors");
            this.buttonGroup3Colors.Controls.Add(this.colorButtonFillMarker1);
            this.buttonGroup3Colors.Controls.Add(this.colorButtonFillMarker2);
            this.buttonGroup3Colors.Controls.Add(this.colorButtonFillMarker3);
            this.buttonGroup3Colors.Id = "539f7521-b080-4fdb-af7f-b44f5bcf038d";
            this.buttonGroup3Colors.Name = "buttonGroup3Colors";
            // 
            // colorButtonFillMarker1
            // 
            this.colorButtonFillMarker1.ButtonColor = System.Drawing.Color.Magenta;
            this.colorButtonFillMarker1.CommandName = "TextMarker";
            this.colorButtonFillMarker1.Id = "9a729ecb-e3e9-4285-bb19-cb60b3c8dc52";
            resources.ApplyResources(this.colorButtonFillMarker1, "colorButtonFillMarker1");
            this.colorButtonFillMarker1.Name = "colorButtonFillMarker1";
            // 
            // colorButtonFillMarker2
            // 
            this.colorButtonFillMarker2.ButtonColor = System.Drawing.Color.Cyan;
            this.colorButtonFillMarker2.CommandName = "TextMarker";
            this.colorButtonFillMarker2.Id = "16ae3ffe-ada1-4907-a5d7-d21b91e9de8e";
            resources.ApplyResources(this.colorButtonFillMarker2, "colorButtonFillMarker2");
            this.colorButtonFillMarker2.Name = "colorButtonFillMarker2";
            // 
            // colorButtonFillMarker3
            // 
            this.colorButtonFillMarker3.ButtonColor = System.Drawing.Color.Yellow;
            this.colorButtonFillMarker3.CommandName = "TextMarker";
            this.colorButtonFillMarker3.Id = "08dee51e-5121-427e-9222-74890f6ba19b";
            resources.ApplyResources(this.colorButtonFillMarker3, "colorButtonFillMarker3");
            this.colorButtonFillMarker3.Name = "colorButtonFillMarker3";
            // 
            // button6
            // 
            this.button6.Id = "ef1786be-0d18-44f3-bbf6-a923b3482c22";
            resources.ApplyResources(this.button6, "button6");
            this.button6.Name = "button6";
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // ribbonGroupStamps
            // 
            this.ribbonGroupStamps.Controls.Add(this.buttonDocIdent);
            this.ribbonGroupStamps.Controls.Add(this.buttonStampEditor);
            this.ribbonGroupStamps.DialogLauncherButtonVisible = false;
            this.ribbonGroupStamps.Id = "a056d6b8-929c-4e93-a12d-0d02dd7e703d";
            this.ribbonGroupStamps.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ribbonGroupStamps.LargeImages.Images"))))});
            resources.ApplyResources(this.ribbonGroupStamps, "ribbonGroupStamps");
            this.ribbonGroupStamps.Name = "ribbonGroupStamps";
            this.ribbonGroupStamps.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("ribbonGroupStamps.SmallImages.Images"))))});
            // 
            // buttonDocIdent
            // 
            this.buttonDocIdent.Id = "d8b5cd17-92c5-462a-8e94-2e76031b5c34";
            resources.ApplyResources(this.buttonDocIdent, "buttonDocIdent");
            this.buttonDocIdent.Name = "buttonDocIdent";
            this.buttonDocIdent.Click += new System.EventHandler(this.buttonDocIdent_Click);
            // 
            // buttonStampEditor
            // 
            this.buttonStampEditor.Id = "f280aed7-98b0-4662-9af6-52e86dfbe7f2";
            resources.ApplyResources(this.buttonStampEditor, "buttonStampEditor");
            this.buttonStampEditor.Name = "buttonStampEditor";
            this.buttonStampEditor.Click += new System.EventHandler(this.buttonStampEditor_Click);
            // 
            // ribbonGroup1
            // 
            this.ribbonGroup1.Controls.Add(this.importAnnots);
            this.ribbonGroup1.Controls.Add(this.exportAnnots);
            this.ribbonGroup1.DialogLauncherButtonVisible = false;
            this.ribbonGroup1.Id = "6cd9676e-100d-4c77-8a72-236dd7425a20";
            resources.ApplyResources(this.ribbonGroup1, "ribbonGroup1");
            this.ribbonGroup1.Name = "ribbonGroup1";
            // 
            // importAnnots
            // 
            this.importAnnots.CommandName = "ImportAnnots";
            this.importAnnots.Id = "32053f8a-89d2-42fb-a66c-b7130bad835f";
            this.importAnnots.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.importAnnots.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnImportLarge)});
            resources.ApplyResources(this.importAnnots, "importAnnots");
            this.importAnnots.Name = "importAnnots";
            this.importAnnots.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnImportSmall)});
            this.importAnnots.Click += new System.EventHandler(this.importAnnots_Click);
            // 
            // exportAnnots
            // 
            this.exportAnnots.CommandName = "ExportAnnots";
            this.exportAnnots.Id = "dc261a87-ba45-484f-bace-906b4b6967b8";
            this.exportAnnots.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.exportAnnots.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnExportLarge)});
            resources.ApplyResources(this.exportAnnots, "exportAnnots");
            this.exportAnnots.Name = "exportAnnots";
            this.exportAnnots.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnExportSmall)});
            this.exportAnnots.Click += new System.EventHandler(this.exportAnnots_Click);
            // 
            // formFrameSkinner
            // 
            this.formFrameSkinner.Form = this;
            // 
            // m_OpenFileDialog
            // 
            this.m_OpenFileDialog.FileName = "*.*";
            // 
            // ApplicationRibbon
            // 
            this.ApplicationRibbon.AllowDrop = true;
            this.ApplicationRibbon.ApplicationButtonAccessibleDescription = null;
            this.ApplicationRibbon.ApplicationButtonAccessibleName = null;
            this.ApplicationRibbon.ApplicationButtonAnimationEnabled = false;
            this.ApplicationRibbon.ApplicationButtonImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.ALVAVEX_Logo_RGB_121x65)});
            this.ApplicationRibbon.ApplicationButtonPopup = this.applicationMenu;
            this.ApplicationRibbon.CurrentTabPage = this.ribbonTabPageAnnotation;
            resources.ApplyResources(this.ApplicationRibbon, "ApplicationRibbon");
            this.ApplicationRibbon.HelpButtonAccessibleDescription = null;
            this.ApplicationRibbon.HelpButtonAccessibleName = null;
            this.ApplicationRibbon.HelpButtonCommandName = "Help";
            this.ApplicationRibbon.HelpButtonVisible = true;
            this.ApplicationRibbon.Id = "352b43be-492b-4914-9ef7-ba7e625233a1";
            this.ApplicationRibbon.MinimizeButtonAccessibleDescription = null;
            this.ApplicationRibbon.MinimizeButtonAccessibleName = null;
            this.ApplicationRibbon.Name = "ApplicationRibbon";
            this.ApplicationRibbon.QuickAccessToolbarControls.AddRange(new Elegant.Ui.IControl[] {
            this.menuOpenFile,
            this.menuSaveFile,
            this.menuPrint});
            this.ApplicationRibbon.QuickAccessToolbarCustomizationEnabled = false;
            this.ApplicationRibbon.TabPages.AddRange(new Elegant.Ui.RibbonTabPage[] {
            this.ribbonTabPageView,
            this.ribbonTabEdit,
            this.ribbonTabPageAnnotation,
            this.ribbonTabPageConversion});
            this.ApplicationRibbon.CurrentTabPageChanged += new System.EventHandler(this.ApplicationRibbon_CurrentTabPageChanged);
            // 
            // applicationMenu
            // 
            this.applicationMenu.ContentMinimumHeight = 0;
            this.applicationMenu.ExitButtonAccessibleDescription = null;
            this.applicationMenu.ExitButtonAccessibleName = null;
            this.applicationMenu.ExitButtonCommandName = "Exit";
            this.applicationMenu.ExitButtonText = "Beenden";
            this.applicationMenu.Items.AddRange(new System.Windows.Forms.Control[] {
            this.menuOpenFile,
            this.separator1,
            this.menuSaveFile,
            this.menuSaveFileAs,
            this.separator7,
            this.menuClose,
            this.separator4,
            this.menuPrint,
            this.menuSendEMail,
            this.separator5,
            this.menuAbout});
            this.applicationMenu.OptionsButtonAccessibleDescription = null;
            this.applicationMenu.OptionsButtonAccessibleName = null;
            this.applicationMenu.OptionsButtonCommandName = "Options";
            this.applicationMenu.OptionsButtonText = "Konfiguration";
            this.applicationMenu.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomOverlappingLeft;
            this.applicationMenu.Size = new System.Drawing.Size(100, 300);
            // 
            // menuOpenFile
            // 
            this.menuOpenFile.CommandName = "OpenFile";
            this.menuOpenFile.Id = "490a92a8-ef90-43ff-9950-54ddf1f57a90";
            this.menuOpenFile.KeyTip = "O";
            this.menuOpenFile.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("menuOpenFile.LargeImages.Images"))))});
            resources.ApplyResources(this.menuOpenFile, "menuOpenFile");
            this.menuOpenFile.Name = "menuOpenFile";
            this.menuOpenFile.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("menuOpenFile.SmallImages.Images"))))});
            // 
            // separator1
            // 
            this.separator1.Id = "db5cb848-12aa-4201-854e-ebc32158f81d";
            resources.ApplyResources(this.separator1, "separator1");
            this.separator1.Name = "separator1";
            this.separator1.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            // 
            // menuSaveFile
            // 
            this.menuSaveFile.CommandName = "SaveFile";
            this.menuSaveFile.Id = "ff1296a5-42c0-4bb1-986f-db6e55e3af0e";
            this.menuSaveFile.KeyTip = "S";
            this.menuSaveFile.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("menuSaveFile.LargeImages.Images"))))});
            resources.ApplyResources(this.menuSaveFile, "menuSaveFile");
            this.menuSaveFile.Name = "menuSaveFile";
            this.menuSaveFile.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("menuSaveFile.SmallImages.Images"))))});
            // 
            // menuSaveFileAs
            // 
            this.menuSaveFileAs.CommandName = "SaveFileAs";
            this.menuSaveFileAs.Id = "57d32640-63b6-4552-8d9c-a5870a548f00";
            resources.ApplyResources(this.menuSaveFileAs, "menuSaveFileAs");
            this.menuSaveFileAs.Name = "menuSaveFileAs";
            // 
            // separator7
            // 
            this.separator7.Id = "172b6460-7ed3-4db8-9e74-e42543a3cae5";
            resources.ApplyResources(this.separator7, "separator7");
            this.separator7.Name = "separator7";
            this.separator7.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            // 
            // menuClose
            // 
            this.menuClose.CommandName = "CloseDocument";
            this.menuClose.Id = "f6ce14f2-564c-4a9d-ac03-e876bae3f8ed";
            resources.ApplyResources(this.menuClose, "menuClose");
            this.menuClose.Name = "menuClose";
            // 
            // separator4
            // 
            this.separator4.Id = "b1657ca6-e3c8-4fb4-9caa-cf2a301ec2bb";
            resources.ApplyResources(this.separator4, "separator4");
            this.separator4.Name = "separator4";
            this.separator4.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            // 
            // menuPrint
            // 
            this.menuPrint.CommandName = "PrintFile";
            this.menuPrint.Id = "2b91b863-da01-42bb-9e30-6f506316346b";
            this.menuPrint.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("menuPrint.LargeImages.Images"))))});
            resources.ApplyResources(this.menuPrint, "menuPrint");
            this.menuPrint.Name = "menuPrint";
            this.menuPrint.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("menuPrint.SmallImages.Images"))))});
            // 
            // menuSendEMail
            // 
            this.menuSendEMail.CommandName = "SendFile";
            this.menuSendEMail.Id = "ecaaeb69-276f-4c0f-9a7f-f5941e0afc74";
            this.menuSendEMail.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("menuSendEMail.LargeImages.Images"))))});
            resources.ApplyResources(this.menuSendEMail, "menuSendEMail");
            this.menuSendEMail.Name = "menuSendEMail";
            // 
            // separator5
            // 
            this.separator5.Id = "cbe67368-619d-4db8-82fc-b0c7266dc8de";
            resources.ApplyResources(this.separator5, "separator5");
            this.separator5.Name = "separator5";
            this.separator5.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            // 
            // menuAbout
            // 
            this.menuAbout.CommandName = "About";
            this.menuAbout.Id = "6b8c84d5-bec8-441e-b3ef-e4f2c381104d";
            resources.ApplyResources(this.menuAbout, "menuAbout");
            this.menuAbout.Name = "menuAbout";
            // 
            // ribbonTabEdit
            // 
            this.ribbonTabEdit.Controls.Add(this.ribbonGroupStationeryPaper);
            this.ribbonTabEdit.Controls.Add(this.ribbonGroupPageEdit);
            this.ribbonTabEdit.Controls.Add(this.ribbonGroupOCR);
            this.ribbonTabEdit.Controls.Add(this.ribbonGroupSign);
            this.ribbonTabEdit.Controls.Add(this.ribbonGroupBlackening);
            resources.ApplyResources(this.ribbonTabEdit, "ribbonTabEdit");
            this.ribbonTabEdit.Id = "3a5951d7-432b-40b5-bc46-4d92904fd5af";
            this.ribbonTabEdit.KeyTip = null;
            this.ribbonTabEdit.Name = "ribbonTabEdit";
            // 
            // ribbonGroupStationeryPaper
            // 
            this.ribbonGroupStationeryPaper.Controls.Add(this.panelStationery);
            this.ribbonGroupStationeryPaper.Controls.Add(this.BtnAddStationery);
            this.ribbonGroupStationeryPaper.Controls.Add(this.BtnRemoveStationery);
            this.ribbonGroupStationeryPaper.DialogLauncherButtonEnabled = false;
            this.ribbonGroupStationeryPaper.DialogLauncherButtonVisible = false;
            this.ribbonGroupStationeryPaper.Id = "5366067a-01cc-460e-b113-a860a213ace0";
            resources.ApplyResources(this.ribbonGroupStationeryPaper, "ribbonGroupStationeryPaper");
            this.ribbonGroupStationeryPaper.Name = "ribbonGroupStationeryPaper";
            // 
            // panelStationery
            // 
            this.panelStationery.AllowDrop = true;
            this.panelStationery.Controls.Add(this.panelOverGallery);
            this.panelStationery.Controls.Add(this.galleryStationeryPaper);
            this.panelStationery.Id = "bd670c5b-0fc8-447e-970a-ef6d85d2af75";
            resources.ApplyResources(this.panelStationery, "panelStationery");
            this.panelStationery.Name = "panelStationery";
            // 
            // panelOverGallery
            // 
            this.panelOverGallery.AllowDrop = true;
            this.panelOverGallery.Controls.Add(this.label1);
            this.panelOverGallery.Id = "de85d25e-2ff9-4856-bde4-81e67b83115a";
            resources.ApplyResources(this.panelOverGallery, "panelOverGallery");
            this.panelOverGallery.Name = "panelOverGallery";
            this.panelOverGallery.DragOver += new System.Windows.Forms.DragEventHandler(this.galleryStationeryPaper_DragOver);
            this.panelOverGallery.DragDrop += new System.Windows.Forms.DragEventHandler(this.galleryStationeryPaper_DragDrop);
            this.panelOverGallery.DragEnter += new System.Windows.Forms.DragEventHandler(this.galleryStationeryPaper_DragOver);
            // 
            // label1
            // 
            this.label1.AllowDrop = true;
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Gray;
            this.label1.Id = "c7738a72-595b-4c90-b1dd-f8943d500a9a";
            this.label1.Name = "label1";
            this.label1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.label1.UseVisualThemeForForeground = false;
            this.label1.DragOver += new System.Windows.Forms.DragEventHandler(this.galleryStationeryPaper_DragOver);
            this.label1.DragDrop += new System.Windows.Forms.DragEventHandler(this.galleryStationeryPaper_DragDrop);
            this.label1.DragEnter += new System.Windows.Forms.DragEventHandler(this.galleryStationeryPaper_DragOver);
            // 
            // galleryStationeryPaper
            // 
            this.galleryStationeryPaper.AllowDrop = true;
            resources.ApplyResources(this.galleryStationeryPaper, "galleryStationeryPaper");
            this.galleryStationeryPaper.Id = "c8940178-7d03-42dd-9926-4e69685de588";
            this.galleryStationeryPaper.ItemHeight = 62;
            this.galleryStationeryPaper.ItemWidth = 42;
            this.galleryStationeryPaper.Name = "galleryStationeryPaper";
            this.galleryStationeryPaper.Popup.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.galleryStationeryPaper.Popup.Items.AddRange(new System.Windows.Forms.Control[] {
            this.buttonRemoveStationeryPaper});
            this.galleryStationeryPaper.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomOverlappingLeft;
            this.galleryStationeryPaper.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryStationeryPaper.DragOver += new System.Windows.Forms.DragEventHandler(this.galleryStationeryPaper_DragOver);
            this.galleryStationeryPaper.MouseUp += new System.Windows.Forms.MouseEventHandler(this.galleryStationeryPaper_MouseUp);
            this.galleryStationeryPaper.DragDrop += new System.Windows.Forms.DragEventHandler(this.galleryStationeryPaper_DragDrop);
            this.galleryStationeryPaper.DragEnter += new System.Windows.Forms.DragEventHandler(this.galleryStationeryPaper_DragOver);
            // 
            // buttonRemoveStationeryPaper
            // 
            this.buttonRemoveStationeryPaper.Id = "b483d8c8-f47c-4b86-aa4c-8066612d3e4e";
            resources.ApplyResources(this.buttonRemoveStationeryPaper, "buttonRemoveStationeryPaper");
            this.buttonRemoveStationeryPaper.Name = "buttonRemoveStationeryPaper";
            this.buttonRemoveStationeryPaper.Click += new System.EventHandler(this.buttonDeleteStationeryPaper_Click);
            // 
            // BtnAddStationery
            // 
            this.BtnAddStationery.CommandName = "AddStationery";
            this.BtnAddStationery.Id = "f54d90ad-2852-4d14-a001-dcc215879ac6";
            this.BtnAddStationery.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnStationeryPlusLarge)});
            resources.ApplyResources(this.BtnAddStationery, "BtnAddStationery");
            this.BtnAddStationery.Name = "BtnAddStationery";
            this.BtnAddStationery.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnStationeryPlusSmall)});
            // 
            // BtnRemoveStationery
            // 
            this.BtnRemoveStationery.CommandName = "RemoveStationery";
            resources.ApplyResources(this.BtnRemoveStationery, "BtnRemoveStationery");
            this.BtnRemoveStationery.Id = "a2cd4abb-6407-4ba1-8742-0d5e57afcc71";
            this.BtnRemoveStationery.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnStationeryMinusLarge)});
            this.BtnRemoveStationery.Name = "BtnRemoveStationery";
            this.BtnRemoveStationery.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnStationeryMinusSmall)});
            // 
            // ribbonGroupPageEdit
            // 
            this.ribbonGroupPageEdit.Controls.Add(this.btnSplitAllPages);
            this.ribbonGroupPageEdit.Controls.Add(this.btnDelPage);
            this.ribbonGroupPageEdit.Controls.Add(this.btnInsertPage);
            this.ribbonGroupPageEdit.DialogLauncherButtonVisible = false;
            this.ribbonGroupPageEdit.Id = "81fafa0a-3199-4b02-bb9f-73efad23693b";
            resources.ApplyResources(this.ribbonGroupPageEdit, "ribbonGroupPageEdit");
            this.ribbonGroupPageEdit.Name = "ribbonGroupPageEdit";
            // 
            // btnSplitAllPages
            // 
            this.btnSplitAllPages.CommandName = "SplitPages";
            this.btnSplitAllPages.Id = "26c19225-17ca-43f1-8129-708b08e8c1e1";
            resources.ApplyResources(this.btnSplitAllPages, "btnSplitAllPages");
            this.btnSplitAllPages.Name = "btnSplitAllPages";
            // 
            // btnDelPage
            // 
            this.btnDelPage.CommandName = "DeletePage";
            this.btnDelPage.Id = "08450469-0d0c-49d9-8bf5-f8a8ce9d32cf";
            resources.ApplyResources(this.btnDelPage, "btnDelPage");
            this.btnDelPage.Name = "btnDelPage";
            // 
            // btnInsertPage
            // 
            this.btnInsertPage.CommandName = "InsertPage";
            this.btnInsertPage.Id = "edb30ca6-4440-4c08-a37b-6cf0a957d3d9";
            resources.ApplyResources(this.btnInsertPage, "btnInsertPage");
            this.btnInsertPage.Name = "btnInsertPage";
            // 
            // ribbonGroupOCR
            // 
            this.ribbonGroupOCR.Controls.Add(this.btnOCRAllPages);
            this.ribbonGroupOCR.Controls.Add(this.btnOCRPage);
            this.ribbonGroupOCR.Controls.Add(this.btnOCRSelection);
            this.ribbonGroupOCR.Id = "9fe37d65-7cb5-4fde-b06f-9357b8bf43d3";
            resources.ApplyResources(this.ribbonGroupOCR, "ribbonGroupOCR");
            this.ribbonGroupOCR.Name = "ribbonGroupOCR";
            // 
            // btnOCRAllPages
            // 
            this.btnOCRAllPages.CommandName = "OCR";
            this.btnOCRAllPages.Id = "30d88677-24ac-4ffb-affc-72fafd486998";
            this.btnOCRAllPages.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("btnOCRAllPages.LargeImages.Images")))),
            new Elegant.Ui.ControlImage("Disabled", ((System.Drawing.Image)(resources.GetObject("btnOCRAllPages.LargeImages.Images"))))});
            resources.ApplyResources(this.btnOCRAllPages, "btnOCRAllPages");
            this.btnOCRAllPages.Name = "btnOCRAllPages";
            // 
            // btnOCRPage
            // 
            this.btnOCRPage.Id = "0b137cf1-5e2d-420f-ab4f-8a5763a8dfef";
            this.btnOCRPage.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("btnOCRPage.LargeImages.Images")))),
            new Elegant.Ui.ControlImage("Disabled", ((System.Drawing.Image)(resources.GetObject("btnOCRPage.LargeImages.Images"))))});
            resources.ApplyResources(this.btnOCRPage, "btnOCRPage");
            this.btnOCRPage.Name = "btnOCRPage";
            // 
            // btnOCRSelection
            // 
            this.btnOCRSelection.Id = "2d139e67-ea69-41f4-8592-432a8581c71f";
            this.btnOCRSelection.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("btnOCRSelection.LargeImages.Images")))),
            new Elegant.Ui.ControlImage("Disabled", ((System.Drawing.Image)(resources.GetObject("btnOCRSelection.LargeImages.Images"))))});
            resources.ApplyResources(this.btnOCRSelection, "btnOCRSelection");
            this.btnOCRSelection.Name = "btnOCRSelection";
            this.btnOCRSelection.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("btnOCRSelection.SmallImages.Images"))))});
            // 
            // ribbonGroupSign
            // 
            this.ribbonGroupSign.Controls.Add(this.btnAdHocSign);
            this.ribbonGroupSign.DialogLauncherButtonEnabled = false;
            this.ribbonGroupSign.DialogLauncherButtonVisible = false;
            this.ribbonGroupSign.Id = "f8f110d6-4052-44c8-af8b-6daadc12d98e";
            resources.ApplyResources(this.ribbonGroupSign, "ribbonGroupSign");
            this.ribbonGroupSign.Name = "ribbonGroupSign";
            // 
            // btnAdHocSign
            // 
            this.btnAdHocSign.CommandName = "AdhocSign";
            this.btnAdHocSign.Id = "1a7cb53d-8e88-4471-bde3-ca396d6da6da";
            this.btnAdHocSign.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("btnAdHocSign.LargeImages.Images"))))});
            resources.ApplyResources(this.btnAdHocSign, "btnAdHocSign");
            this.btnAdHocSign.Name = "btnAdHocSign";
            this.btnAdHocSign.Popup = this.popupMenu10;
            this.btnAdHocSign.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("btnAdHocSign.SmallImages.Images"))))});
            // 
            // popupMenu10
            // 
            this.popupMenu10.Items.AddRange(new System.Windows.Forms.Control[] {
            this.toggleButtonDIGSIG,
            this.toggleButtonCIBSIG});
            this.popupMenu10.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomOverlappingLeft;
            this.popupMenu10.Size = new System.Drawing.Size(100, 100);
            // 
            // toggleButtonDIGSIG
            // 
            this.toggleButtonDIGSIG.Id = "07bf1795-c7b4-44ed-b64c-a560263caf7e";
            resources.ApplyResources(this.toggleButtonDIGSIG, "toggleButtonDIGSIG");
            this.toggleButtonDIGSIG.Name = "toggleButtonDIGSIG";
            this.toggleButtonDIGSIG.Pressed = true;
            this.toggleButtonDIGSIG.Click += new System.EventHandler(this.toggleButtonDIGSIGCIBSIG_Click);
            // 
            // toggleButtonCIBSIG
            // 
            this.toggleButtonCIBSIG.Id = "8615125d-5f13-4424-8d7d-f1a95b319083";
            resources.ApplyResources(this.toggleButtonCIBSIG, "toggleButtonCIBSIG");
            this.toggleButtonCIBSIG.Name = "toggleButtonCIBSIG";
            this.toggleButtonCIBSIG.Click += new System.EventHandler(this.toggleButtonDIGSIGCIBSIG_Click);
            // 
            // ribbonGroupBlackening
            // 
            this.ribbonGroupBlackening.Controls.Add(this.buttonEditBlackening);
            this.ribbonGroupBlackening.Controls.Add(this.buttonGroupBlackening);
            this.ribbonGroupBlackening.Controls.Add(this.btnApplyBlackening);
            this.ribbonGroupBlackening.DialogLauncherButtonVisible = false;
            this.ribbonGroupBlackening.Id = "5e9ed788-58f9-419f-91f2-5cdb06b8ef5c";
            resources.ApplyResources(this.ribbonGroupBlackening, "ribbonGroupBlackening");
            this.ribbonGroupBlackening.Name = "ribbonGroupBlackening";
            // 
            // buttonEditBlackening
            // 
            this.buttonEditBlackening.Id = "c3f2113a-79cb-4b93-93ce-a0a171b3225f";
            this.buttonEditBlackening.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnBlackeningLarge),
            new Elegant.Ui.ControlImage("Selected", global::Alvavex.EvteVia.Properties.Resources.BtnBlackeningLarge)});
            resources.ApplyResources(this.buttonEditBlackening, "buttonEditBlackening");
            this.buttonEditBlackening.Name = "buttonEditBlackening";
            this.buttonEditBlackening.PressedChanged += new System.EventHandler(this.buttonEditBlackening_PressedChanged);
            // 
            // buttonGroupBlackening
            // 
            resources.ApplyResources(this.buttonGroupBlackening, "buttonGroupBlackening");
            this.buttonGroupBlackening.Controls.Add(this.colorButtonBlackening);
            this.buttonGroupBlackening.Id = "82386377-904d-462f-a014-d0f331b2245c";
            this.buttonGroupBlackening.Name = "buttonGroupBlackening";
            // 
            // colorButtonBlackening
            // 
            this.colorButtonBlackening.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.colorButtonBlackening.CommandName = "TextMarker";
            this.colorButtonBlackening.Id = "eb8f5f61-cd17-4652-b2de-35310572f065";
            resources.ApplyResources(this.colorButtonBlackening, "colorButtonBlackening");
            this.colorButtonBlackening.Name = "colorButtonBlackening";
            // 
            // btnApplyBlackening
            // 
            this.btnApplyBlackening.Id = "2e62637d-9612-4b42-a59b-5f18a07a213d";
            this.btnApplyBlackening.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnStationeryPlusLarge)});
            resources.ApplyResources(this.btnApplyBlackening, "btnApplyBlackening");
            this.btnApplyBlackening.Name = "btnApplyBlackening";
            this.btnApplyBlackening.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnStationeryPlusSmall)});
            this.btnApplyBlackening.Click += new System.EventHandler(this.btnApplyBlackening_Click);
            // 
            // ribbonTabPageConversion
            // 
            this.ribbonTabPageConversion.Controls.Add(this.convert2PDFRibbonGroupConvert);
            this.ribbonTabPageConversion.Controls.Add(this.convert2PDFRibbonGroupSettings);
            resources.ApplyResources(this.ribbonTabPageConversion, "ribbonTabPageConversion");
            this.ribbonTabPageConversion.Id = "17df70b7-8aff-4f14-8a9f-9ca584f120c1";
            this.ribbonTabPageConversion.KeyTip = null;
            this.ribbonTabPageConversion.Name = "ribbonTabPageConversion";
            // 
            // convert2PDFRibbonGroupConvert
            // 
            this.convert2PDFRibbonGroupConvert.Controls.Add(this.convert2PDFbutton);
            this.convert2PDFRibbonGroupConvert.DialogLauncherButtonEnabled = false;
            this.convert2PDFRibbonGroupConvert.DialogLauncherButtonVisible = false;
            this.convert2PDFRibbonGroupConvert.Id = "87db7952-5789-4e3a-8c54-33e05cba38e0";
            resources.ApplyResources(this.convert2PDFRibbonGroupConvert, "convert2PDFRibbonGroupConvert");
            this.convert2PDFRibbonGroupConvert.Name = "convert2PDFRibbonGroupConvert";
            // 
            // convert2PDFbutton
            // 
            this.convert2PDFbutton.Id = "3720c546-148a-4373-81c1-459d8dc27900";
            this.convert2PDFbutton.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnPDFConvertLarge)});
            resources.ApplyResources(this.convert2PDFbutton, "convert2PDFbutton");
            this.convert2PDFbutton.Name = "convert2PDFbutton";
            this.convert2PDFbutton.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.BtnPDFConvertSmall)});
            this.convert2PDFbutton.Click += new System.EventHandler(this.convert2PDFbutton_Click);
            // 
            // convert2PDFRibbonGroupSettings
            // 
            this.convert2PDFRibbonGroupSettings.Controls.Add(this.convert2PDFButtonSecurity);
            this.convert2PDFRibbonGroupSettings.Controls.Add(this.convert2PDFDropDownVersion);
            this.convert2PDFRibbonGroupSettings.Controls.Add(this.convert2PDFDropDownFontEmbed);
            this.convert2PDFRibbonGroupSettings.Id = "efc245c5-ba5b-4e48-9eb1-13cab536e838";
            resources.ApplyResources(this.convert2PDFRibbonGroupSettings, "convert2PDFRibbonGroupSettings");
            this.convert2PDFRibbonGroupSettings.Name = "convert2PDFRibbonGroupSettings";
            this.convert2PDFRibbonGroupSettings.DialogLauncherButtonClick += new System.EventHandler(this.convert2PDFRibbonGroupSettings_DialogLauncherButtonClick);
            // 
            // convert2PDFButtonSecurity
            // 
            this.convert2PDFButtonSecurity.Id = "cfbbea73-508e-4442-be8f-d58cc8040537";
            this.convert2PDFButtonSecurity.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFSecurityLarge)});
            resources.ApplyResources(this.convert2PDFButtonSecurity, "convert2PDFButtonSecurity");
            this.convert2PDFButtonSecurity.Name = "convert2PDFButtonSecurity";
            this.convert2PDFButtonSecurity.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFSecuritySmall)});
            this.convert2PDFButtonSecurity.Click += new System.EventHandler(this.convert2PDFButtonSecurity_Click);
            // 
            // convert2PDFDropDownVersion
            // 
            this.convert2PDFDropDownVersion.Id = "62669123-3135-44d6-aa3b-4d81a5231416";
            this.convert2PDFDropDownVersion.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFversion1_4large),
            new Elegant.Ui.ControlImage("Selected", global::Alvavex.EvteVia.Properties.Resources.btnPDFversion1_4hover)});
            resources.ApplyResources(this.convert2PDFDropDownVersion, "convert2PDFDropDownVersion");
            this.convert2PDFDropDownVersion.Name = "convert2PDFDropDownVersion";
            this.convert2PDFDropDownVersion.Popup = this.popupMenu13;
            this.convert2PDFDropDownVersion.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFversion1_4small)});
            // 
            // popupMenu13
            // 
            this.popupMenu13.Items.AddRange(new System.Windows.Forms.Control[] {
            this.convert2PDFVersionSeparator,
            this.convert2PDFToggleFormat1,
            this.convert2PDFToggleFormat2,
            this.convert2PDFToggleFormat3,
            this.convert2PDFToggleFormat4,
            this.convert2PDFToggleFormat5,
            this.convert2PDFToggleFormat6,
            this.convert2PDFToggleFormat7});
            this.popupMenu13.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomOverlappingLeft;
            this.popupMenu13.Size = new System.Drawing.Size(100, 100);
            // 
            // convert2PDFVersionSeparator
            // 
            this.convert2PDFVersionSeparator.Id = "6f294e9b-2c15-4c28-9a5a-48290980466e";
            this.convert2PDFVersionSeparator.InformativenessFixedLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            resources.ApplyResources(this.convert2PDFVersionSeparator, "convert2PDFVersionSeparator");
            this.convert2PDFVersionSeparator.Name = "convert2PDFVersionSeparator";
            this.convert2PDFVersionSeparator.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            // 
            // convert2PDFToggleFormat1
            // 
            this.convert2PDFToggleFormat1.Id = "02c528c1-7c41-4c98-9099-7a3c1c098c25";
            this.convert2PDFToggleFormat1.InformativenessMinimumLevel = "Elegant.Ui.PopupMenuButtonInformativenessLevel:Large";
            this.convert2PDFToggleFormat1.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFversion1_3large)});
            resources.ApplyResources(this.convert2PDFToggleFormat1, "convert2PDFToggleFormat1");
            this.convert2PDFToggleFormat1.Name = "convert2PDFToggleFormat1";
            this.convert2PDFToggleFormat1.RadioGroupName = "convert2PDFVersionGroup";
            this.convert2PDFToggleFormat1.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFversion1_3small)});
            this.convert2PDFToggleFormat1.PressedChanged += new System.EventHandler(this.convert2PDFToggleFormat1_PressedChanged);
            // 
            // convert2PDFToggleFormat2
            // 
            this.convert2PDFToggleFormat2.Id = "43fb0d6d-ec9b-4e3e-bac8-9217c301e173";
            this.convert2PDFToggleFormat2.InformativenessMinimumLevel = "Elegant.Ui.PopupMenuButtonInformativenessLevel:Large";
            this.convert2PDFToggleFormat2.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFversion1_4large)});
            resources.ApplyResources(this.convert2PDFToggleFormat2, "convert2PDFToggleFormat2");
            this.convert2PDFToggleFormat2.Name = "convert2PDFToggleFormat2";
            this.convert2PDFToggleFormat2.RadioGroupName = "convert2PDFVersionGroup";
            this.convert2PDFToggleFormat2.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFversion1_4small)});
            this.convert2PDFToggleFormat2.PressedChanged += new System.EventHandler(this.convert2PDFToggleFormat2_PressedChanged);
            // 
            // convert2PDFToggleFormat3
            // 
            this.convert2PDFToggleFormat3.Id = "8f6bef68-5ebe-4968-8379-f3333585cd3a";
            this.convert2PDFToggleFormat3.InformativenessMinimumLevel = "Elegant.Ui.PopupMenuButtonInformativenessLevel:Large";
            this.convert2PDFToggleFormat3.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFversion1_5large)});
            resources.ApplyResources(this.convert2PDFToggleFormat3, "convert2PDFToggleFormat3");
            this.convert2PDFToggleFormat3.Name = "convert2PDFToggleFormat3";
            this.convert2PDFToggleFormat3.RadioGroupName = "convert2PDFVersionGroup";
            this.convert2PDFToggleFormat3.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFversion1_5small)});
            this.convert2PDFToggleFormat3.PressedChanged += new System.EventHandler(this.convert2PDFToggleFormat3_PressedChanged);
            // 
            // convert2PDFToggleFormat4
            // 
            this.convert2PDFToggleFormat4.Id = "c4315bbd-ffab-4f2a-aa16-0a1a75b35cbe";
            this.convert2PDFToggleFormat4.InformativenessMinimumLevel = "Elegant.Ui.PopupMenuButtonInformativenessLevel:Large";
            this.convert2PDFToggleFormat4.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFversion1_6large)});
            resources.ApplyResources(this.convert2PDFToggleFormat4, "convert2PDFToggleFormat4");
            this.convert2PDFToggleFormat4.Name = "convert2PDFToggleFormat4";
            this.convert2PDFToggleFormat4.RadioGroupName = "convert2PDFVersionGroup";
            this.convert2PDFToggleFormat4.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFversion1_6small)});
            this.convert2PDFToggleFormat4.PressedChanged += new System.EventHandler(this.convert2PDFToggleFormat4_PressedChanged);
            // 
            // convert2PDFToggleFormat5
            // 
            this.convert2PDFToggleFormat5.Id = "e93d1430-38ca-4908-897b-6fc1791c7959";
            this.convert2PDFToggleFormat5.InformativenessMinimumLevel = "Elegant.Ui.PopupMenuButtonInformativenessLevel:Large";
            this.convert2PDFToggleFormat5.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFversion1_7large)});
            resources.ApplyResources(this.convert2PDFToggleFormat5, "convert2PDFToggleFormat5");
            this.convert2PDFToggleFormat5.Name = "convert2PDFToggleFormat5";
            this.convert2PDFToggleFormat5.RadioGroupName = "convert2PDFVersionGroup";
            this.convert2PDFToggleFormat5.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFversion1_7small)});
            this.convert2PDFToggleFormat5.PressedChanged += new System.EventHandler(this.convert2PDFToggleFormat5_PressedChanged);
            // 
            // convert2PDFToggleFormat6
            // 
            this.convert2PDFToggleFormat6.Id = "ca2cbed3-7096-4797-b336-f8e4667745ea";
            this.convert2PDFToggleFormat6.InformativenessMinimumLevel = "Elegant.Ui.PopupMenuButtonInformativenessLevel:Large";
            this.convert2PDFToggleFormat6.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFversion1_7EL3large),
            new Elegant.Ui.ControlImage("Selected", global::Alvavex.EvteVia.Properties.Resources.btnPDFversion1_7EL3hover)});
            resources.ApplyResources(this.convert2PDFToggleFormat6, "convert2PDFToggleFormat6");
            this.convert2PDFToggleFormat6.Name = "convert2PDFToggleFormat6";
            this.convert2PDFToggleFormat6.RadioGroupName = "convert2PDFVersionGroup";
            this.convert2PDFToggleFormat6.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFversion1_7EL3small)});
            this.convert2PDFToggleFormat6.PressedChanged += new System.EventHandler(this.convert2PDFToggleFormat6_PressedChanged);
            // 
            // convert2PDFToggleFormat7
            // 
            this.convert2PDFToggleFormat7.Id = "69b4f5f4-f32a-4204-967d-1831e724a911";
            this.convert2PDFToggleFormat7.InformativenessMinimumLevel = "Elegant.Ui.PopupMenuButtonInformativenessLevel:Large";
            this.convert2PDFToggleFormat7.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFversionA_1blarge)});
            resources.ApplyResources(this.convert2PDFToggleFormat7, "convert2PDFToggleFormat7");
            this.convert2PDFToggleFormat7.Name = "convert2PDFToggleFormat7";
            this.convert2PDFToggleFormat7.RadioGroupName = "convert2PDFVersionGroup";
            this.convert2PDFToggleFormat7.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFversionA_1bsmall)});
            this.convert2PDFToggleFormat7.PressedChanged += new System.EventHandler(this.convert2PDFToggleFormat7_PressedChanged);
            // 
            // convert2PDFDropDownFontEmbed
            // 
            this.convert2PDFDropDownFontEmbed.Id = "791a55cf-9958-4e66-a437-0439b103f9b5";
            this.convert2PDFDropDownFontEmbed.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFFontsAllLarge)});
            resources.ApplyResources(this.convert2PDFDropDownFontEmbed, "convert2PDFDropDownFontEmbed");
            this.convert2PDFDropDownFontEmbed.Name = "convert2PDFDropDownFontEmbed";
            this.convert2PDFDropDownFontEmbed.Popup = this.popupMenu14;
            this.convert2PDFDropDownFontEmbed.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFFontsAllSmall)});
            // 
            // popupMenu14
            // 
            this.popupMenu14.Items.AddRange(new System.Windows.Forms.Control[] {
            this.convert2PDFToggleFontEmbed1,
            this.convert2PDFToggleFontEmbed2,
            this.convert2PDFToggleFontEmbed3});
            this.popupMenu14.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomOverlappingLeft;
            this.popupMenu14.Size = new System.Drawing.Size(100, 100);
            // 
            // convert2PDFToggleFontEmbed1
            // 
            this.convert2PDFToggleFontEmbed1.Id = "bff159e0-b3ce-4e81-92ff-558d87120667";
            this.convert2PDFToggleFontEmbed1.InformativenessMinimumLevel = "Elegant.Ui.PopupMenuButtonInformativenessLevel:Large";
            this.convert2PDFToggleFontEmbed1.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFFontsNoneLarge)});
            resources.ApplyResources(this.convert2PDFToggleFontEmbed1, "convert2PDFToggleFontEmbed1");
            this.convert2PDFToggleFontEmbed1.Name = "convert2PDFToggleFontEmbed1";
            this.convert2PDFToggleFontEmbed1.RadioGroupName = "convert2PDFFontEmbedGroup";
            this.convert2PDFToggleFontEmbed1.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFFontsNoneSmall)});
            this.convert2PDFToggleFontEmbed1.PressedChanged += new System.EventHandler(this.convert2PDFToggleFontEmbed1_PressedChanged);
            // 
            // convert2PDFToggleFontEmbed2
            // 
            this.convert2PDFToggleFontEmbed2.Id = "b0d258d4-92a9-48da-b010-4ea9a6628a33";
            this.convert2PDFToggleFontEmbed2.InformativenessMinimumLevel = "Elegant.Ui.PopupMenuButtonInformativenessLevel:Large";
            this.convert2PDFToggleFontEmbed2.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFFontsSomeLarge)});
            resources.ApplyResources(this.convert2PDFToggleFontEmbed2, "convert2PDFToggleFontEmbed2");
            this.convert2PDFToggleFontEmbed2.Name = "convert2PDFToggleFontEmbed2";
            this.convert2PDFToggleFontEmbed2.RadioGroupName = "convert2PDFFontEmbedGroup";
            this.convert2PDFToggleFontEmbed2.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFFontsSomeSmall)});
            this.convert2PDFToggleFontEmbed2.PressedChanged += new System.EventHandler(this.convert2PDFToggleFontEmbed2_PressedChanged);
            // 
            // convert2PDFToggleFontEmbed3
            // 
            this.convert2PDFToggleFontEmbed3.Id = "b3b7d3b1-ef67-457a-80dc-46bac9192f11";
            this.convert2PDFToggleFontEmbed3.InformativenessMinimumLevel = "Elegant.Ui.PopupMenuButtonInformativenessLevel:Large";
            this.convert2PDFToggleFontEmbed3.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFFontsAllLarge)});
            resources.ApplyResources(this.convert2PDFToggleFontEmbed3, "convert2PDFToggleFontEmbed3");
            this.convert2PDFToggleFontEmbed3.Name = "convert2PDFToggleFontEmbed3";
            this.convert2PDFToggleFontEmbed3.RadioGroupName = "convert2PDFFontEmbedGroup";
            this.convert2PDFToggleFontEmbed3.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPDFFontsAllSmall)});
            this.convert2PDFToggleFontEmbed3.PressedChanged += new System.EventHandler(this.convert2PDFToggleFontEmbed3_PressedChanged);
            // 
            // menuResizeThumbs1
            // 
            this.menuResizeThumbs1.Id = "369811fd-c587-44d6-9719-c999cd943721";
            resources.ApplyResources(this.menuResizeThumbs1, "menuResizeThumbs1");
            this.menuResizeThumbs1.Name = "menuResizeThumbs1";
            // 
            // button3
            // 
            this.button3.Id = "dab892b5-9761-49c2-b933-e9ecd09af4c0";
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            // 
            // statusBar1
            // 
            this.statusBar1.Controls.Add(this.statusBarNotificationsArea1);
            this.statusBar1.Controls.Add(this.statusBarControlsArea1);
            this.statusBar1.ControlsArea = this.statusBarControlsArea1;
            resources.ApplyResources(this.statusBar1, "statusBar1");
            this.statusBar1.Id = "7470a9e2-d6c5-49f9-a621-5c9bbb4b3cb6";
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.NotificationsArea = this.statusBarNotificationsArea1;
            // 
            // statusBarNotificationsArea1
            // 
            resources.ApplyResources(this.statusBarNotificationsArea1, "statusBarNotificationsArea1");
            this.statusBarNotificationsArea1.Controls.Add(this.statusBarPane6);
            this.statusBarNotificationsArea1.Controls.Add(this.statusBarPanePageRendering);
            this.statusBarNotificationsArea1.Controls.Add(this.statusBarPane2);
            this.statusBarNotificationsArea1.Controls.Add(this.statusBarPane4);
            this.statusBarNotificationsArea1.Controls.Add(this.statusBarPaneOcr);
            this.statusBarNotificationsArea1.Id = "6344be0d-ee50-4e50-91c3-93cd4036d65b";
            this.statusBarNotificationsArea1.MaximumSize = new System.Drawing.Size(0, 22);
            this.statusBarNotificationsArea1.MinimumSize = new System.Drawing.Size(0, 22);
            this.statusBarNotificationsArea1.Name = "statusBarNotificationsArea1";
            // 
            // statusBarPane6
            // 
            resources.ApplyResources(this.statusBarPane6, "statusBarPane6");
            this.statusBarPane6.Controls.Add(this.m_Status);
            this.statusBarPane6.Id = "ce487dcc-fd40-4520-8b3c-287a55133b36";
            this.statusBarPane6.MaximumSize = new System.Drawing.Size(0, 22);
            this.statusBarPane6.MinimumSize = new System.Drawing.Size(0, 22);
            this.statusBarPane6.Name = "statusBarPane6";
            // 
            // m_Status
            // 
            this.m_Status.Id = "a689b4e9-8ab0-40dd-a6e4-f9a56a6de266";
            resources.ApplyResources(this.m_Status, "m_Status");
            this.m_Status.Name = "m_Status";
            this.m_Status.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusBarPanePageRendering
            // 
            resources.ApplyResources(this.statusBarPanePageRendering, "statusBarPanePageRendering");
            this.statusBarPanePageRendering.Controls.Add(this.m_ProgressBar);
            this.statusBarPanePageRendering.Controls.Add(this.m_PageInfo);
            this.statusBarPanePageRendering.Id = "f4d8796d-9755-4f29-b14e-ad12ce942cc0";
            this.statusBarPanePageRendering.MaximumSize = new System.Drawing.Size(0, 22);
            this.statusBarPanePageRendering.MinimumSize = new System.Drawing.Size(0, 22);
            this.statusBarPanePageRendering.Name = "statusBarPanePageRendering";
            // 
            // m_ProgressBar
            // 
            this.m_ProgressBar.DesiredWidth = 135;
            this.m_ProgressBar.Id = "919740e5-22c9-4eda-8d92-b88fa2c455f7";
            resources.ApplyResources(this.m_ProgressBar, "m_ProgressBar");
            this.m_ProgressBar.Name = "m_ProgressBar";
            // 
            // m_PageInfo
            // 
            this.m_PageInfo.Id = "61129166-ef59-4f74-b147-dc4479ece13a";
            resources.ApplyResources(this.m_PageInfo, "m_PageInfo");
            this.m_PageInfo.Name = "m_PageInfo";
            this.m_PageInfo.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusBarPane2
            // 
            resources.ApplyResources(this.statusBarPane2, "statusBarPane2");
            this.statusBarPane2.Id = "e1beb6e2-1e60-48f4-8151-f2cdba7b5097";
            this.statusBarPane2.MaximumSize = new System.Drawing.Size(0, 22);
            this.statusBarPane2.MinimumSize = new System.Drawing.Size(0, 22);
            this.statusBarPane2.Name = "statusBarPane2";
            // 
            // statusBarPane4
            // 
            resources.ApplyResources(this.statusBarPane4, "statusBarPane4");
            this.statusBarPane4.Controls.Add(this.m_Format);
            this.statusBarPane4.Id = "bf121ea9-36d4-44e5-85db-2903132f2296";
            this.statusBarPane4.MaximumSize = new System.Drawing.Size(0, 22);
            this.statusBarPane4.MinimumSize = new System.Drawing.Size(0, 22);
            this.statusBarPane4.Name = "statusBarPane4";
            // 
            // m_Format
            // 
            this.m_Format.Id = "87485b52-9f04-4393-b09e-b6ff9dbb9fcc";
            resources.ApplyResources(this.m_Format, "m_Format");
            this.m_Format.Name = "m_Format";
            this.m_Format.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusBarPaneOcr
            // 
            resources.ApplyResources(this.statusBarPaneOcr, "statusBarPaneOcr");
            this.statusBarPaneOcr.Controls.Add(this.ocrLabel);
            this.statusBarPaneOcr.Controls.Add(this.ocrPictureBox1);
            this.statusBarPaneOcr.Id = "1768a481-775a-40c0-a7c2-616c9126592f";
            this.statusBarPaneOcr.MaximumSize = new System.Drawing.Size(0, 22);
            this.statusBarPaneOcr.MinimumSize = new System.Drawing.Size(0, 22);
            this.statusBarPaneOcr.Name = "statusBarPaneOcr";
            // 
            // ocrLabel
            // 
            this.ocrLabel.Id = "6bf560a8-808a-4957-b78b-5236a315b5dd";
            resources.ApplyResources(this.ocrLabel, "ocrLabel");
            this.ocrLabel.Name = "ocrLabel";
            // 
            // ocrPictureBox1
            // 
            resources.ApplyResources(this.ocrPictureBox1, "ocrPictureBox1");
            this.ocrPictureBox1.Id = "1f5883ff-684e-4bc8-8475-0de48a9bfc11";
            this.ocrPictureBox1.Image = global::Alvavex.EvteVia.Properties.Resources.busy1_green_16;
            this.ocrPictureBox1.Name = "ocrPictureBox1";
            this.ocrPictureBox1.SizeMode = Elegant.Ui.PictureBoxSizeMode.AutoSize;
            this.ocrPictureBox1.TabStop = false;
            // 
            // statusBarControlsArea1
            // 
            resources.ApplyResources(this.statusBarControlsArea1, "statusBarControlsArea1");
            this.statusBarControlsArea1.Controls.Add(this.statusBarPane1);
            this.statusBarControlsArea1.Controls.Add(this.statusBarPane9);
            this.statusBarControlsArea1.Controls.Add(this.statusBarPane15);
            this.statusBarControlsArea1.Id = "71aecb62-8ae5-4596-a46f-ad69b37624ed";
            this.statusBarControlsArea1.MaximumSize = new System.Drawing.Size(0, 22);
            this.statusBarControlsArea1.MinimumSize = new System.Drawing.Size(0, 22);
            this.statusBarControlsArea1.Name = "statusBarControlsArea1";
            // 
            // statusBarPane1
            // 
            resources.ApplyResources(this.statusBarPane1, "statusBarPane1");
            this.statusBarPane1.Id = "60e14541-8039-4d19-9cb8-abc2e069b4b3";
            this.statusBarPane1.MaximumSize = new System.Drawing.Size(0, 22);
            this.statusBarPane1.MinimumSize = new System.Drawing.Size(0, 22);
            this.statusBarPane1.Name = "statusBarPane1";
            // 
            // statusBarPane9
            // 
            resources.ApplyResources(this.statusBarPane9, "statusBarPane9");
            this.statusBarPane9.Controls.Add(this.btnSameInstance);
            this.statusBarPane9.Controls.Add(this.btFirstPage);
            this.statusBarPane9.Controls.Add(this.btPrevPage);
            this.statusBarPane9.Controls.Add(this.panel2);
            this.statusBarPane9.Controls.Add(this.lblPageInfo);
            this.statusBarPane9.Controls.Add(this.btNextPage);
            this.statusBarPane9.Controls.Add(this.btLastPage);
            this.statusBarPane9.Id = "6b3ca47e-55fe-4d2f-a3ae-755860832e26";
            this.statusBarPane9.MaximumSize = new System.Drawing.Size(0, 22);
            this.statusBarPane9.MinimumSize = new System.Drawing.Size(0, 22);
            this.statusBarPane9.Name = "statusBarPane9";
            // 
            // btnSameInstance
            // 
            this.btnSameInstance.Id = "ceb9e6c1-36ab-4a77-9557-cb319c555c15";
            resources.ApplyResources(this.btnSameInstance, "btnSameInstance");
            this.btnSameInstance.Name = "btnSameInstance";
            this.btnSameInstance.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.pin16x16),
            new Elegant.Ui.ControlImage("Selected", global::Alvavex.EvteVia.Properties.Resources.pin16x16)});
            this.btnSameInstance.PressedChanged += new System.EventHandler(this.btnSameInstance_PressedChanged);
            // 
            // btFirstPage
            // 
            resources.ApplyResources(this.btFirstPage, "btFirstPage");
            this.btFirstPage.CommandName = "GoToFirstPage";
            this.btFirstPage.Id = "d712386b-4e35-4f28-aadd-04cb3d82b2ba";
            this.btFirstPage.Name = "btFirstPage";
            this.btFirstPage.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnFirstPage)});
            // 
            // btPrevPage
            // 
            resources.ApplyResources(this.btPrevPage, "btPrevPage");
            this.btPrevPage.CommandName = "GoToPrevPage";
            this.btPrevPage.Id = "d02f5248-ccba-4903-b4c0-6244bc13379f";
            this.btPrevPage.Name = "btPrevPage";
            this.btPrevPage.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnPrevPage)});
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.textPageInfo);
            this.panel2.Id = "897386a9-8c27-4fb7-9a33-33da26ed85ac";
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.MaximumSize = new System.Drawing.Size(32, 20);
            this.panel2.MinimumSize = new System.Drawing.Size(32, 20);
            this.panel2.Name = "panel2";
            // 
            // textPageInfo
            // 
            this.textPageInfo.Id = "6fead674-49be-46e7-930f-ec31bbcdd06c";
            resources.ApplyResources(this.textPageInfo, "textPageInfo");
            this.textPageInfo.MaximumSize = new System.Drawing.Size(32, 20);
            this.textPageInfo.MinimumSize = new System.Drawing.Size(32, 20);
            this.textPageInfo.Name = "textPageInfo";
            this.textPageInfo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textPageInfo.TextEditorWidth = 26;
            this.textPageInfo.WordWrap = false;
            this.textPageInfo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textPageInfo_KeyPress);
            // 
            // lblPageInfo
            // 
            this.lblPageInfo.Id = "bce5750a-53eb-4e2b-ad17-12f1176a6f47";
            resources.ApplyResources(this.lblPageInfo, "lblPageInfo");
            this.lblPageInfo.Name = "lblPageInfo";
            this.lblPageInfo.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btNextPage
            // 
            resources.ApplyResources(this.btNextPage, "btNextPage");
            this.btNextPage.CommandName = "GoToNextPage";
            this.btNextPage.Id = "a7b002a7-6914-4e4b-a18d-9c3000e7629e";
            this.btNextPage.Name = "btNextPage";
            this.btNextPage.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnNextPage)});
            // 
            // btLastPage
            // 
            resources.ApplyResources(this.btLastPage, "btLastPage");
            this.btLastPage.CommandName = "GoToLastPage";
            this.btLastPage.Id = "562b5b81-afee-4952-a739-ae30db5a953e";
            this.btLastPage.Name = "btLastPage";
            this.btLastPage.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnLastPage)});
            // 
            // statusBarPane15
            // 
            resources.ApplyResources(this.statusBarPane15, "statusBarPane15");
            this.statusBarPane15.Controls.Add(this.buttonGroup4);
            this.statusBarPane15.Id = "6b3ca47e-55fe-4d2f-a3ae-755860832e27";
            this.statusBarPane15.MaximumSize = new System.Drawing.Size(0, 22);
            this.statusBarPane15.MinimumSize = new System.Drawing.Size(0, 22);
            this.statusBarPane15.Name = "statusBarPane15";
            // 
            // buttonGroup4
            // 
            resources.ApplyResources(this.buttonGroup4, "buttonGroup4");
            this.buttonGroup4.Controls.Add(this.tbtnSinglePage);
            this.buttonGroup4.Controls.Add(this.tbtnSinglePageCont);
            this.buttonGroup4.Controls.Add(this.tbtnDualPage);
            this.buttonGroup4.Controls.Add(this.tbtnDualPageCont);
            this.buttonGroup4.Id = "fc1b958c-31b8-4166-8527-5da2f9ffb5f1";
            this.buttonGroup4.Name = "buttonGroup4";
            // 
            // tbtnSinglePage
            // 
            this.tbtnSinglePage.CommandName = "SinglePage";
            resources.ApplyResources(this.tbtnSinglePage, "tbtnSinglePage");
            this.tbtnSinglePage.Id = "5b344edd-25a0-4179-b33b-401cd19dae35";
            this.tbtnSinglePage.Name = "tbtnSinglePage";
            this.tbtnSinglePage.RadioGroupName = "DM";
            this.tbtnSinglePage.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnSinglePage)});
            // 
            // tbtnSinglePageCont
            // 
            this.tbtnSinglePageCont.CommandName = "SinglePageCont";
            this.tbtnSinglePageCont.Id = "9675f25c-0cbb-4f9b-945b-7eb321547973";
            resources.ApplyResources(this.tbtnSinglePageCont, "tbtnSinglePageCont");
            this.tbtnSinglePageCont.Name = "tbtnSinglePageCont";
            this.tbtnSinglePageCont.RadioGroupName = "DM";
            this.tbtnSinglePageCont.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnSinglePageCont)});
            // 
            // tbtnDualPage
            // 
            this.tbtnDualPage.CommandName = "DualPage";
            resources.ApplyResources(this.tbtnDualPage, "tbtnDualPage");
            this.tbtnDualPage.Id = "1a6f41ad-eecb-43be-835f-30056d245173";
            this.tbtnDualPage.Name = "tbtnDualPage";
            this.tbtnDualPage.RadioGroupName = "DM";
            this.tbtnDualPage.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnDualPage)});
            // 
            // tbtnDualPageCont
            // 
            this.tbtnDualPageCont.CommandName = "DualPageCont";
            resources.ApplyResources(this.tbtnDualPageCont, "tbtnDualPageCont");
            this.tbtnDualPageCont.Id = "9f68e122-e004-43b3-b61e-982349633eff";
            this.tbtnDualPageCont.Name = "tbtnDualPageCont";
            this.tbtnDualPageCont.RadioGroupName = "DM";
            this.tbtnDualPageCont.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Alvavex.EvteVia.Properties.Resources.btnDualPageCont)});
            // 
            // popupMenu4
            // 
            this.popupMenu4.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomOverlappingLeft;
            this.popupMenu4.Size = new System.Drawing.Size(100, 100);
            // 
            // _viewer
            // 
            this._viewer.AdhocSignatureField = null;
            this._viewer.AnnotationsRightClickMenuEnabled = true;
            this._viewer.ArchiveObject = null;
            this._viewer.Authorisations = null;
            this._viewer.AutoSave = false;
            resources.ApplyResources(this._viewer, "_viewer");
            this._viewer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(228)))), ((int)(((byte)(242)))));
            this._viewer.CenterMode = CenterMode.Middle;
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this._viewer, null);
            this._viewer.CurrentStamp = null;
            this._viewer.Cursor = System.Windows.Forms.Cursors.Default;
            this._viewer.DocInfoVisible = false;
            this._viewer.FieldHighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this._viewer.FixedBackgroundColor = System.Drawing.SystemColors.Control;
            this._viewer.ImageQuality = RenderQuality.High;
            this._viewer.IsStandAlone = true;
            this._viewer.LicenseCompany = global::Alvavex.EvteVia.Properties.Resources.PDFConvertScreentipSettingsDialogText;
            this._viewer.LicenseKey = global::Alvavex.EvteVia.Properties.Resources.PDFConvertScreentipSettingsDialogText;
            this._viewer.Name = "_viewer";
            this._viewer.NativeDllsPath = global::Alvavex.EvteVia.Properties.Resources.PDFConvertScreentipSettingsDialogText;
            this._viewer.PadConfiguration = null;
            this._viewer.PageMargins = new System.Windows.Forms.Padding(5);
            this._viewer.PageViewMode = PageViewMode.SinglePageScrolling;
            this._viewer.PdfConvertAllowAssembling = false;
            this._viewer.PdfConvertAllowClipboard = true;
            this._viewer.PdfConvertAllowExtract = false;
            this._viewer.PdfConvertAllowForms = true;
            this._viewer.PdfConvertAllowModifying = false;
            this._viewer.PdfConvertAllowNotes = true;
            this._viewer.PdfConvertAllowPrinting = true;
            this._viewer.PdfConvertEmbedFonts = PDFFontEmbedding.AllUsedFonts;
            this._viewer.PdfConvertOwnerPassword = global::Alvavex.EvteVia.Properties.Resources.PDFConvertScreentipSettingsDialogText;
            this._viewer.PdfConvertOwnerPasswordActive = false;
            this._viewer.PdfConvertPasswordsShow = false;
            this._viewer.PdfConvertPDFVersion = PDFVersion.PDF_A;
            this._viewer.PdfConvertSaveOver = SaveBehavior.Warning;
            this._viewer.PdfConvertSaveOverVisible = true;
            this._viewer.PdfConvertUserPassword = global::Alvavex.EvteVia.Properties.Resources.PDFConvertScreentipSettingsDialogText;
            this._viewer.PdfConvertUserPasswordActive = false;
            this._viewer.PrintAnnotations = PrintAnnotations.VisibleOnly;
            this._viewer.PrinterName = "";
            this._viewer.ReadOnly = false;
            this._viewer.ReadOnlyAnnotations = false;
            this._viewer.SaveAnnotationsStampsAsPng = true;
            this._viewer.SearchHitAllBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(216)))), ((int)(((byte)(120)))));
            this._viewer.SearchHitAllFontColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this._viewer.SearchHitBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))));
            this._viewer.SearchHitFontColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this._viewer.StampID = global::Alvavex.EvteVia.Properties.Resources.PDFConvertScreentipSettingsDialogText;
            this._viewer.Stamps = null;
            this._viewer.TextQuality = RenderQuality.High;
            this._viewer.ThumbnailScale = 0.2F;
            this._viewer.UseAlvavexPad = true;
            this._viewer.UseThemeColor = true;
            this._viewer.ViewerMode = ViewerMode.None;
            this._viewer.XfdfInputOrientation = XfdfOrientation.BottomLeft;
            this._viewer.ZoomFactor = 1F;
            this._viewer.ZoomFactorStart = 1F;
            // 
            // colorButton12
            // 
            this.colorButton12.ButtonColor = System.Drawing.Color.Red;
            this.colorButton12.CommandName = "TextMarker";
            this.colorButton12.Id = "942570f6-42f2-4e37-b701-1bf460121bf9";
            resources.ApplyResources(this.colorButton12, "colorButton12");
            this.colorButton12.Name = "colorButton12";
            // 
            // colorButton1
            // 
            this.colorButton1.ButtonColor = System.Drawing.Color.Red;
            this.colorButton1.CommandName = "TextMarker";
            this.colorButton1.Id = "1faa4e19-05ba-49a4-aac9-8c24dfc02127";
            resources.ApplyResources(this.colorButton1, "colorButton1");
            this.colorButton1.Name = "colorButton1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this, null);
            this.Controls.Add(this._viewer);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.ApplicationRibbon);
            this.KeyPreview = true;
            this.Name = "ViewerFrame";
            this.Load += new System.EventHandler(this.ViewerFrame_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ViewerFrame_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ViewerFrame_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ViewerFrame_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupDocument)).EndInit();
            this.ribbonGroupDocument.ResumeLayout(false);
            this.ribbonGroupDocument.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonTabPageView)).EndInit();
            this.ribbonTabPageView.ResumeLayout(false);
            this.ribbonTabPageView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupView)).EndInit();
            this.ribbonGroupView.ResumeLayout(false);
            this.ribbonGroupView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupZoom)).EndInit();
            this.ribbonGroupZoom.ResumeLayout(false);
            this.ribbonGroupZoom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupSearch)).EndInit();
            this.ribbonGroupSearch.ResumeLayout(false);
            this.ribbonGroupSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupMouse)).EndInit();
            this.ribbonGroupMouse.ResumeLayout(false);
            this.ribbonGroupMouse.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupForm)).EndInit();
            this.ribbonGroupForm.ResumeLayout(false);
            this.ribbonGroupForm.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonTabPageAnnotation)).EndInit();
            this.ribbonTabPageAnnotation.ResumeLayout(false);
            this.ribbonTabPageAnnotation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupSelectAnno)).EndInit();
            this.ribbonGroupSelectAnno.ResumeLayout(false);
            this.ribbonGroupSelectAnno.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupAnnoSettings)).EndInit();
            this.ribbonGroupAnnoSettings.ResumeLayout(false);
            this.ribbonGroupAnnoSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            this.buttonGroupLineThickness.ResumeLayout(false);
            this.buttonGroupLineThickness.PerformLayout();
            this.buttonGroupFontSelection.ResumeLayout(false);
            this.buttonGroupFontSelection.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.buttonGroupFontOptions.ResumeLayout(false);
            this.buttonGroupFontOptions.PerformLayout();
            this.buttonGroupLineStyles.ResumeLayout(false);
            this.buttonGroupLineStyles.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu6)).EndInit();
            this.buttonGroupColors.ResumeLayout(false);
            this.buttonGroupColors.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu7)).EndInit();
            this.buttonGroup3Colors.ResumeLayout(false);
            this.buttonGroup3Colors.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupStamps)).EndInit();
            this.ribbonGroupStamps.ResumeLayout(false);
            this.ribbonGroupStamps.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroup1)).EndInit();
            this.ribbonGroup1.ResumeLayout(false);
            this.ribbonGroup1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ApplicationRibbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonTabEdit)).EndInit();
            this.ribbonTabEdit.ResumeLayout(false);
            this.ribbonTabEdit.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupStationeryPaper)).EndInit();
            this.ribbonGroupStationeryPaper.ResumeLayout(false);
            this.ribbonGroupStationeryPaper.PerformLayout();
            this.panelStationery.ResumeLayout(false);
            this.panelStationery.PerformLayout();
            this.panelOverGallery.ResumeLayout(false);
            this.panelOverGallery.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryStationeryPaper.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryStationeryPaper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupPageEdit)).EndInit();
            this.ribbonGroupPageEdit.ResumeLayout(false);
            this.ribbonGroupPageEdit.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupOCR)).EndInit();
            this.ribbonGroupOCR.ResumeLayout(false);
            this.ribbonGroupOCR.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupSign)).EndInit();
            this.ribbonGroupSign.ResumeLayout(false);
            this.ribbonGroupSign.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupBlackening)).EndInit();
            this.ribbonGroupBlackening.ResumeLayout(false);
            this.ribbonGroupBlackening.PerformLayout();
            this.buttonGroupBlackening.ResumeLayout(false);
            this.buttonGroupBlackening.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonTabPageConversion)).EndInit();
            this.ribbonTabPageConversion.ResumeLayout(false);
            this.ribbonTabPageConversion.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.convert2PDFRibbonGroupConvert)).EndInit();
            this.convert2PDFRibbonGroupConvert.ResumeLayout(false);
            this.convert2PDFRibbonGroupConvert.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.convert2PDFRibbonGroupSettings)).EndInit();
            this.convert2PDFRibbonGroupSettings.ResumeLayout(false);
            this.convert2PDFRibbonGroupSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu14)).EndInit();
            this.statusBar1.ResumeLayout(false);
            this.statusBar1.PerformLayout();
            this.statusBarNotificationsArea1.ResumeLayout(false);
            this.statusBarNotificationsArea1.PerformLayout();
            this.statusBarPane6.ResumeLayout(false);
            this.statusBarPane6.PerformLayout();
            this.statusBarPanePageRendering.ResumeLayout(false);
            this.statusBarPanePageRendering.PerformLayout();
            this.statusBarPane4.ResumeLayout(false);
            this.statusBarPane4.PerformLayout();
            this.statusBarPaneOcr.ResumeLayout(false);
            this.statusBarPaneOcr.PerformLayout();
            this.statusBarControlsArea1.ResumeLayout(false);
            this.statusBarControlsArea1.PerformLayout();
            this.statusBarPane9.ResumeLayout(false);
            this.statusBarPane9.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.statusBarPane15.ResumeLayout(false);
            this.statusBarPane15.PerformLayout();
            this.buttonGroup4.ResumeLayout(false);
            this.buttonGroup4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
