/*
 * Builds and wires the viewer's main window at startup: InitViewer sets the thread culture and
 * theme, creates the form's controls, copies stored user settings into the embedded viewer and the
 * ribbon controls, and subscribes handlers to viewer events and ribbon commands. Culture and theme
 * must be in place before InitializeComponent, and the viewer's properties must be set before the
 * Adjust helpers copy them back into the toggle buttons. A small named shared-memory block holds
 * one window handle per user session; SetSharedMemory and WriteHandleToSharedMemory decide which
 * window's handle it stores. The rest of the file handles key forwarding, search visibility, the
 * OCR busy icon, and the stationery gallery's hover window and context menu.
 */
#pragma warning disable 0105, 0108
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Archive;
using Alvavex.EvteVia.Data.DataManagement.Factory;
using Alvavex.EvteVia.Definitions;
using Alvavex.EvteVia.Dialogs;
using Alvavex.EvteVia.Globals_and_Helpers;
using Alvavex.EvteVia.Helpers;
using Alvavex.EvteVia.Properties;
using Alvavex.EvteVia.Stationery;
using Alvavex.Service.IPC;

using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using Elegant.Ui;
using Application = System.Windows.Forms.Application;
using Button = Elegant.Ui.Button;
using ContextMenu = Elegant.Ui.ContextMenu;
using Control = Elegant.Ui.Control;
using Keys = System.Windows.Forms.Keys;
using Point = System.Drawing.Point;
using Timer = System.Windows.Forms.Timer;
using Alvavex.EvteVia.EvteViaOCR;

namespace Alvavex.EvteVia
{
	public partial class ViewerFrame : Form
	{
		/// <summary>
		/// Initialize viewer
		/// </summary>
		/// <param name="show"></param>
		public void InitViewer(bool show)
		{
			// register window message used for remote commands
			_messageFromOtherEvteVia = User32Library.RegisterWindowMessage("EvteViaRemote");

			// Set language
			if (global::Alvavex.EvteVia.Properties.Settings.Default.Language == "de")
			{
				// The UI culture is set here, before InitializeComponent and before any Resources
				// string is read, so localized form resources and strings load in the chosen
				// language; for example "de" gives German number formatting and German UI text. If
				// the setting is none of the three codes, the thread keeps whatever culture it
				// already had.
				System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
				System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("de");
			}
			else if (global::Alvavex.EvteVia.Properties.Settings.Default.Language == "fr")
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
				System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr");
			}
			else if (global::Alvavex.EvteVia.Properties.Settings.Default.Language == "en")
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
				System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
			}

			// Initialization of the theme and form components starts here, so the culture chosen
			// above already applies to them.
			if (Logger.GetGUILogger().IsInfoEnabled) Logger.GetGUILogger().Info("Initializing viewer");



			// initialize ui theme
			Theme.SetTheme(Settings.Default.ThemeType);

			// initialize components of viewer form
			InitializeComponent();

			// hide stamp tab
			ribbonGroupStamps.Hide();

			// register handler for viewer theme changes to apply theme to child windows
			_viewer.OnThemeChanged += new ViewerEventHandler(_viewer_OnThemeChanged);
			// The theme handler is subscribed before CurrentTheme is assigned, so if the setter
			// raises OnThemeChanged the handler already receives it and can apply the theme to
			// child windows.
			_viewer.CurrentTheme = Settings.Default.ThemeType;

			// set path for native dll's
			if (IntPtr.Size == 4)
				_viewer.NativeDllsPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\win32";
			else
				_viewer.NativeDllsPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\win64";

			// select view page
			ApplicationRibbon.CurrentTabPage = ribbonTabPageView;

			// initial zoom factor
			_viewer.ZoomFactor = 1F;

			// set appropriate dnd property
			_viewer.UseDragDrop = true;
			// IntPtr.Size is 4 in a 32-bit process, so a 32-bit run loads native DLLs from the
			// "win32" folder next to the executable and a 64-bit run loads them from "win64".
			_viewer.IsStandAlone = true;

			// init values in gui
			InitScreenTips();

			// initialize text line color and fill color buttons which have additional forms
			this.colorButtonLine.Init(true);
			// Each colour button is initialised before AdjustColorButtonMarkerSelection runs,
			// because that method works on the marker buttons set up here.
			this.colorButtonFont.Init(true);
			this.colorButtonBlackening.Init(true);
			this.colorButtonArrowFillColor.Init(true);
			this.colorButtonFill.Init(true);
			this.colorButtonHighlightFF.Init(true);
			this.colorButtonFillMarker1.Init(true);
			this.colorButtonFillMarker2.Init(true);
			this.colorButtonFillMarker3.Init(true);
			AdjustColorButtonMarkerSelection();

			// highlight form fields button
			this.btnHighlightFormFields.Checked = Settings.Default.HighlightFormfields;
			// The stored form-field highlight flag drives three things at once: the ribbon
			// button's checked state, the viewer's highlighting, and whether the highlight colour
			// button can be used.
			this._viewer.HighlightFormFields = this.btnHighlightFormFields.Checked;
			this.colorButtonHighlightFF.Enabled = this.btnHighlightFormFields.Checked;

			// Signing
			this._viewer.PadConfiguration = PadConfigurationManager.GetConfiguration(Settings.Default.SignPadAPI);
			// The ad hoc signing button is enabled only if the viewer reports a signature API for
			// the pad configuration it has just received.
			this.btnAdHocSign.Enabled = _viewer.IsSignatureAPIAvailable();

			// datahouse fields
			this.OnViewerFrameHelper += new ViewerFrameHelperEventHandler(viewerFrameHelper_OnViewerFrameHelper);

			// setup max values for zoom
			this.cmbZoomFactor.Items.Clear();
			// The zoom combo is cleared and refilled with one entry per visible zoom factor, for
			// example a factor of 150 becomes the text "150%".
			for (int i = 0; i < Alvavex.EvteVia.Viewer.m_ZoomVisibleFaktorsNum; i++)
			{
				this.cmbZoomFactor.Items.Add(m_ZoomVisibleFaktors[i] + "%");
			}
			// The three fit entries are appended after all percentage entries, and the values
			// SetComboBoxAddString returns are kept in fields for later use with this combo.
			fitWidthIndex = SetComboBoxAddString(this.cmbZoomFactor, Alvavex.EvteVia.Properties.Resources.PageWidth);
			singlePageIndex = SetComboBoxAddString(this.cmbZoomFactor, Alvavex.EvteVia.Properties.Resources.CompletePage);
			dualPageIndex = SetComboBoxAddString(this.cmbZoomFactor, Alvavex.EvteVia.Properties.Resources.DualPage);

			// on mode changed
			this.toggleButtonZoomSelect.Pressed = this._viewer.ViewerMode == ViewerMode.Hand;
			// Both the zoom-select and pan toggles show as pressed in Hand mode, and the command
			// toggle shows as pressed only when the mode is None.
			this.toggleButtonMousePanMode.Pressed = this._viewer.ViewerMode == ViewerMode.Hand;
			this.toggleButtonMouseCommandMode.Pressed = this._viewer.ViewerMode == ViewerMode.None;

			// viewer events
			this._viewer.OnNewFile += new ViewerEventHandler(viewer_OnNewFile);
			// All viewer notifications used to keep the ribbon in step with the viewer are
			// subscribed before documents, stamps and settings are applied, so later changes
			// already reach these handlers.
			this._viewer.OnNavbarModeChanged += new ViewerEventHandler(_viewer_OnNavbarModeChanged);
			this._viewer.OnPageScaleModeChanged += new ViewerEventHandler(viewer_OnPageScaleModeChanged);
			this._viewer.OnPageViewModeChanged += new ViewerEventHandler(viewer_OnPageViewModeChanged);
			this._viewer.OnZoomChanged += new ViewerEventHandler(viewer_OnZoomFactorChanged);
			this._viewer.OnPageCompleted += new ViewerEventHandler(viewer_OnPageCompleted);
			this._viewer.OnFileCompleted += new ViewerEventHandler(viewer_OnFileCompleted);
			this._viewer.OnViewerModeChanged += new ViewerEventHandler(viewer_OnViewerModeChanged);
			this._viewer.OnAnnotationStampList += new ViewerEventHandler(viewer_OnAnnotationStampList);
			this._viewer.OnPageViewed += new ViewerEventHandler(_viewer_OnPageViewed);
			this._viewer.OnDocumentPropertiesClosed += new ViewerEventHandler(_viewer_OnDocumentPropertiesClosed);
			this._viewer.OnAnnotationTypeChanged += new ViewerEventHandler(viewer_OnAnnotationTypeChanged);
			this._viewer.AnnotationElementSelected += new AnnotationEventHandler(_viewer_OnAnnotationSelected);
			this._viewer.AnnotationElementUnSelected += new AnnotationEventHandler(_viewer_OnAnnotationUnSelected);
			this._viewer.OnSearchUIVisibleChanged += new ViewerEventHandler(_viewer_OnSearchVisibleChanged);
			this.KeyDown += new KeyEventHandler(ViewerFrame_OnKeyDown);



			// load graphical stamps
			this._viewer.LoadStamps();
			// The first loaded stamp becomes the current stamp. With no stamps loaded, the stamp
			// toggle is disabled so the user cannot pick a stamp that does not exist.
			if (this._viewer.Stamps.Count > 0)
				this._viewer.CurrentStamp = (StampData)this._viewer.Stamps[0];
			else
				annoSelectToogleStamp.Enabled = false;

			// disable annotation export button either
			this.exportAnnots.Enabled = false;

			// restore last type of signature field
			this.toggleButtonDIGSIG.Pressed = Settings.Default.DefaultSignatureFieldType == "DIGSIG";
			// At most one signature toggle ends up pressed; a stored value other than "DIGSIG" or
			// "CIBSIG" leaves both released.
			this.toggleButtonCIBSIG.Pressed = Settings.Default.DefaultSignatureFieldType == "CIBSIG";

			Color fieldHighlightColor = Settings.Default.FieldHighlightColor;
			// The button shows the highlight colour fully opaque (alpha 255), while the viewer
			// later receives the same RGB with alpha 70, so the swatch stays solid even though the
			// page overlay is translucent.
			this.colorButtonHighlightFF.ButtonColor = Color.FromArgb(255, fieldHighlightColor);
			this.colorButtonFillMarker1.ButtonColor = Settings.Default.TextMarkerColor1;
			this.colorButtonFillMarker2.ButtonColor = Settings.Default.TextMarkerColor2;
			this.colorButtonFillMarker3.ButtonColor = Settings.Default.TextMarkerColor3;

			// app menu recent documents control
			this.recentDocumentsControl = new RecentDocumentsControl();
			this.recentDocumentsControl.Caption = Alvavex.EvteVia.Properties.Resources.RecentDocuments;
			// The recent-documents list is the right pane of the application menu, and clicking
			// one of its items goes to recentDocumentsControl_ItemClick.
			this.recentDocumentsControl.ItemClick += recentDocumentsControl_ItemClick;

			// register for ui change requests
			this._viewer.OnUIEvent += _viewer_OnUIEvent;

			// create complete app menu
			this.applicationMenu.RightPaneControl = this.recentDocumentsControl;
			// The file menu is built only after the recent-documents control is attached as the
			// right pane.
			UpdateFileMenu();

			// The UI handler is called directly with a document-closed event, so the ribbon starts
			// in the same state it takes after a document is closed.
			_viewer_OnUIEvent(this, new ViewerEventArgs(UIEvent.Closed, UIAction.Document));

			// hook into common ribbon button commands
			ApplicationCommands.OpenFile.Executed +=
				new CommandExecutedEventHandler(OpenFile_Executed);
			// Ribbon buttons are routed through ApplicationCommands, so each command's Executed
			// event is mapped to its handler here.
			ApplicationCommands.SaveFile.Executed +=
				new CommandExecutedEventHandler(SaveFile_Executed);
			ApplicationCommands.SaveFileAs.Executed +=
				new CommandExecutedEventHandler(SaveFileAs_Executed);
			ApplicationCommands.PrintFile.Executed +=
				new CommandExecutedEventHandler(PrintFile_Executed);
			ApplicationCommands.Exit.Executed +=
				new CommandExecutedEventHandler(Exit_Executed);
			ApplicationCommands.Options.Executed +=
				new CommandExecutedEventHandler(Options_Executed);
			ApplicationCommands.About.Executed +=
				new CommandExecutedEventHandler(About_Executed);
			ApplicationCommands.GoToPage.Executed +=
				new CommandExecutedEventHandler(GoToPage_Executed);
			ApplicationCommands.GoToFirstPage.Executed +=
				new CommandExecutedEventHandler(GoToFirstPage_Executed);
			ApplicationCommands.GoToPrevPage.Executed +=
				new CommandExecutedEventHandler(GoToPrevPage_Executed);
			ApplicationCommands.GoToNextPage.Executed +=
				new CommandExecutedEventHandler(GoToNextPage_Executed);
			ApplicationCommands.GoToLastPage.Executed +=
				new CommandExecutedEventHandler(GoToLastPage_Executed);
			ApplicationCommands.CloseDocument.Executed +=
				new CommandExecutedEventHandler(CloseDocument_Executed);
			ApplicationCommands.SendFile.Executed +=
				new CommandExecutedEventHandler(SendFile_Executed);
			ApplicationCommands.StampEditor.Executed +=
				new CommandExecutedEventHandler(StampEditor_Executed);
			ApplicationCommands.ExportFields.Executed +=
				new CommandExecutedEventHandler(ExportFields_Executed);
			ApplicationCommands.ImportFields.Executed +=
				new CommandExecutedEventHandler(ImportFields_Executed);
			ApplicationCommands.ShowDocInfo.Executed +=
				new CommandExecutedEventHandler(ShowDocInfo_Executed);
			ApplicationCommands.ResizeThumbs1Col.Executed +=
				new CommandExecutedEventHandler(ResizeThumbs1Col_Executed);
			ApplicationCommands.ResizeThumbs2Col.Executed +=
				new CommandExecutedEventHandler(ResizeThumbs2Col_Executed);
			ApplicationCommands.ResizeThumbsUserDefined.Executed +=
				new CommandExecutedEventHandler(ResizeThumbsUserDefined_Executed);
			// Highlighting and the page-layout commands are toggles, so their handlers listen to
			// DataChanged instead of Executed.
			ApplicationCommands.HighlightFF.DataChanged +=
				new CommandDataEventHandler(HighlightFF_DataChanged);
			ApplicationCommands.Rotate90.Executed +=
				new CommandExecutedEventHandler(Rotate90_Executed);
			ApplicationCommands.Rotate270.Executed +=
				new CommandExecutedEventHandler(Rotate270_Executed);
			ApplicationCommands.Rotate90All.Executed +=
				new CommandExecutedEventHandler(Rotate90All_Executed);
			ApplicationCommands.Rotate270All.Executed +=
				new CommandExecutedEventHandler(Rotate270All_Executed);
			ApplicationCommands.SinglePage.DataChanged +=
				new CommandDataEventHandler(SinglePage_DataChanged);
			ApplicationCommands.SinglePageCont.DataChanged +=
				new CommandDataEventHandler(SinglePageCont_DataChanged);
			ApplicationCommands.DoublePage.DataChanged +=
				new CommandDataEventHandler(DoublePage_DataChanged);
			ApplicationCommands.DoublePageCont.DataChanged +=
				new CommandDataEventHandler(DoublePageCont_DataChanged);
			ApplicationCommands.Help.Executed += new CommandExecutedEventHandler(Help_Executed);
			ApplicationCommands.HighlightFFColor.Executed +=
				new CommandExecutedEventHandler(HighlightFFColor_Executed);
			ApplicationCommands.TextMarker.Executed +=
				new CommandExecutedEventHandler(TextMarker_Executed);
			ApplicationCommands.AdhocSign.Executed += new CommandExecutedEventHandler(AdhocSign_Executed);
			ApplicationCommands.OriginalSize.Executed +=
				new CommandExecutedEventHandler(OriginalSize_Executed);
			ApplicationCommands.RemoveStationery.Executed +=
				new CommandExecutedEventHandler(RemoveStationery_Executed);
			ApplicationCommands.AddStationery.Executed +=
				new CommandExecutedEventHandler(AddStationery_Executed);
			ApplicationCommands.SplitPages.Executed += new CommandExecutedEventHandler(SplitPages_Executed);



			//
			// apply user settings
			//

			// read user settings of thumb strip on open start
			if (Settings.Default.ThumbListViewOnStart == ThumbListView.ThumbListOnStart)
				this._viewer.NavBarMode = NavBarMode.Thumbnails;
			else if (Settings.Default.ThumbListViewOnStart == ThumbListView.ThumbListLastState)
			{
				// In "last state" mode the thumbnail bar opens only if it was visible when the
				// setting was last saved. A ThumbListViewOnStart value outside the three handled
				// cases leaves NavBarMode unchanged.
				if (Settings.Default.ThumbListVisible)
					this._viewer.NavBarMode = NavBarMode.Thumbnails;
				else
					this._viewer.NavBarMode = NavBarMode.None;
			}
			else if (Settings.Default.ThumbListViewOnStart == ThumbListView.ThumbListNotOnStart)
				this._viewer.NavBarMode = NavBarMode.None;

			// set different document handling modes (tab/mdi)
			this._viewer.SetSameInstanceInternal(Settings.Default.OpenInSameInstance);

			/////////////////////////////////////////////////////////////////
			// fill font list
			using (var installedFontCollection = new System.Drawing.Text.InstalledFontCollection())
			{
				// Every installed font family name goes into the note font combo, and then "Arial"
				// is set as the initial text.
				FontFamily[] fontfamilies = installedFontCollection.Families;

				int familyCount = installedFontCollection.Families.Length;

				for (int j = 0; j < familyCount; ++j)
				{
					SetComboBoxAddString(this.cmbNoteFontName, installedFontCollection.Families[j].Name);
				}
			}
			this.cmbNoteFontName.Text = "Arial";

			// restore last selected annotation for annotation tab
			_lastSelectedAnnoTypeOnAnnotationsTab = Settings.Default.SelectedAnnotation;

			// annotation settings
			this._viewer.LineThickness = Settings.Default.LineThickness;
			this._viewer.LineThicknessRectangle = Settings.Default.LineThicknessRectangle;
			this._viewer.LineThicknessEllipse = Settings.Default.LineThicknessEllipse;
			this._viewer.LineThicknessFreehand = Settings.Default.LineThicknessFreehand;
			this._viewer.LineBeginningType = Settings.Default.LineBeginningType;
			this._viewer.LineEndingType = Settings.Default.LineEndingType;
			this._viewer.LineColor = Settings.Default.LineColor;
			this._viewer.LineColorEllipse = Settings.Default.LineColorEllipse;
			this._viewer.LineColorRectangle = Settings.Default.LineColorRectangle;
			this._viewer.LineColorFreehand = Settings.Default.LineColorFreehand;
			this._viewer.FillColorLine = Settings.Default.FillColorLine;
			this._viewer.FillColorRectangle = Settings.Default.FillColorRectangle;
			this._viewer.FillColorBlackening = Settings.Default.FillColorBlackening;
			this._viewer.FillColorEllipse = Settings.Default.FillColorEllipse;
			// The highlight colour is read again and passed to the viewer with alpha 70, which is
			// about 27% opacity (70/255), so form fields stay readable under the overlay.
			fieldHighlightColor = Settings.Default.FieldHighlightColor;
			this._viewer.FieldHighlightColor = Color.FromArgb(70, fieldHighlightColor);
			this._viewer.FontColorNote = Settings.Default.FontColorNote;

			// image quality settings
			this._viewer.TextQuality = Settings.Default.TextQuality;
			this._viewer.ImageQuality = Settings.Default.ImageQuality;
			this._viewer.ThumbnailScale = Settings.Default.ThumbnailScale;

			// note settings
			this._viewer.NoteTransparent = Settings.Default.NoteTransparent;

			// new center center position of image if the image is smaller than the control
			this._viewer.CenterMode = Settings.Default.CenterMode;

			// Page view mode is set after the quality, note and centre settings, using the stored
			// value as it is.
			this._viewer.PageViewMode = Settings.Default.PageViewMode;

			this._selectedFilterIndex = Settings.Default.SelectedFilterIndex;
			this._viewer.AnnotationSaveType = Settings.Default.AnnotationSaveType;

			// fit behavior new documents
			PageScaleMode viewScaleMode = Settings.Default.PageScaleMode;
			// A stored PageScaleMode of None is treated as a value that failed to load and is
			// replaced by FitWidth. The start mode and fixed start zoom are passed through
			// unchanged and apply to newly opened documents.
			PageScaleMode startPageMode = Settings.Default.StartPageMode;
			// viewScaleMode could not be loaded - overwrite with default value
			if (viewScaleMode == PageScaleMode.None)
				this._viewer.PageScaleMode = PageScaleMode.FitWidth;
			else
				this._viewer.PageScaleMode = viewScaleMode;
			this._viewer.PageScaleModeStart = startPageMode;
			this._viewer.ZoomFactorStart = Settings.Default.FixedStartZoom;

			// pdf convert settings
			this._viewer.PdfConvertEmbedFonts = Settings.Default.ConvertEmbedFonts;
			this._viewer.PdfConvertPDFVersion = Settings.Default.ConvertPDFVersion;
			this._viewer.PdfConvertSaveOver = Settings.Default.ConvertSaveOver;
			this._viewer.PdfConvertSaveOverVisible = Settings.Default.ConvertSaveOverVisible;
			this._viewer.PdfConvertUserPasswordActive = Settings.Default.ConvertPDFPasswordOpenActive;
			this._viewer.PdfConvertOwnerPasswordActive = Settings.Default.ConvertPDFPasswordSettingsActive;
			this._viewer.PdfConvertUserPassword = Settings.Default.ConvertPDFPasswordOpen;
			this._viewer.PdfConvertOwnerPassword = Settings.Default.ConvertPDFPasswordSettings;
			this._viewer.PdfConvertPasswordsShow = Settings.Default.ConvertPDFPasswordShow;
			this._viewer.PdfConvertAllowPrinting = Settings.Default.ConvertPDFAllowPrinting;
			this._viewer.PdfConvertAllowAssembling = Settings.Default.ConvertPDFAllowDocumentChanges;
			this._viewer.PdfConvertAllowNotes = Settings.Default.ConvertPDFAllowAddComments;
			this._viewer.PdfConvertAllowClipboard = Settings.Default.ConvertPDFAllowCopyContents;
			this._viewer.PdfConvertAllowExtract = Settings.Default.ConvertPDFAllowReciting;
			this._viewer.PdfConvertAllowForms = Settings.Default.ConvertPDFAllowSigning;
			this._viewer.PdfConvertAllowModifying = Settings.Default.ConvertPDFAllowPageModification;

			// OCR settings
			_viewer.OcrFirstCheck = Settings.Default.OcrFirstCheck;
			// The OCR flags, multicore usage and language are copied into the viewer unchanged;
			// the OCR ribbon group is hidden further down.
			_viewer.OcrInstalled = Settings.Default.OcrInstalled;
			_viewer.OcrEnabled = Settings.Default.OcrEnabled;
			_viewer.MulticoreUsage = Settings.Default.MulticoreUsage;
			// select correct language
			_viewer.OcrLanguage = Settings.Default.OcrLanguage;


			// apply stored settings to controls
			// PDF font embedding
			switch (_viewer.PdfConvertEmbedFonts)
			{
				// The switch picks the one font-embedding toggle that matches the stored mode;
				// NoFonts and any unrecognised value both press the first toggle.
				case PDFFontEmbedding.NoStandardFonts:
					this.convert2PDFToggleFontEmbed2.Pressed = true; break;
				case PDFFontEmbedding.NoFonts:
				default:
					this.convert2PDFToggleFontEmbed1.Pressed = true; break;
				case PDFFontEmbedding.AllUsedFonts:
					this.convert2PDFToggleFontEmbed3.Pressed = true;
					break;
			}
			// PDF version
			switch (_viewer.PdfConvertPDFVersion)
			{
				case PDFVersion.PDFv1_3:
					this.convert2PDFToggleFormat1.Pressed = true; break;
				// PDF 1.4 and any unrecognised version both select the second format toggle.
				case PDFVersion.PDFv1_4:
				default:
					this.convert2PDFToggleFormat2.Pressed = true; break;
				case PDFVersion.PDFv1_5:
					this.convert2PDFToggleFormat3.Pressed = true; break;
				case PDFVersion.PDFv1_6:
					this.convert2PDFToggleFormat4.Pressed = true; break;
				case PDFVersion.PDFv1_7:
					this.convert2PDFToggleFormat5.Pressed = true; break;
				case PDFVersion.PDFv1_7_EL3:
					this.convert2PDFToggleFormat6.Pressed = true; break;
				case PDFVersion.PDF_A:
					// suppress the PDF/A message box while restoring the setting, the user has already chosen PDF/A
					_viewer.OnMessageBoxShow += new MessageBoxShowEventHandler(_viewer_OnMessageBoxShowDisablePdfAMessageBox);
					// The handler is attached only while the PDF/A toggle is pressed, so a PDF/A
					// confirmation raised by that press is answered with OK without asking the
					// user. It is detached straight away; removing a newly created delegate works
					// because delegates for the same method and target compare equal.
					this.convert2PDFToggleFormat7.Pressed = true;
					_viewer.OnMessageBoxShow -= new MessageBoxShowEventHandler(_viewer_OnMessageBoxShowDisablePdfAMessageBox);
					break;
			}
			// The first pressed marker button decides the viewer's marker fill colour. If no
			// marker button is pressed, FillColorMarker keeps its earlier value.
			if (colorButtonFillMarker1.Pressed)
				_viewer.FillColorMarker = colorButtonFillMarker1.ButtonColor;
			else if (colorButtonFillMarker2.Pressed)
				_viewer.FillColorMarker = colorButtonFillMarker2.ButtonColor;
			else if (colorButtonFillMarker3.Pressed)
				_viewer.FillColorMarker = colorButtonFillMarker3.ButtonColor;


			// show correct toggle button setting in controls
			AdjustFitWidthHeightToggleButtons();
			// These helpers run after all viewer properties are set, so the ribbon toggles show
			// the restored values.
			AdjustLineTypes();
			AdjustLineThicknessButtonsState();
			AdjustLineColor();
			AdjustLineFillColor();
			AdjustFillColor();
			AdjustFillColorBlackening();
			AdjustFontSettings();

			ApplicationRibbon.HelpButtonVisible = false;
			HelpButton = false;
			ApplicationRibbon.ApplicationButtonStyle = RibbonApplicationButtonStyle.Brick;
			ApplicationRibbon.ApplicationButtonVisible = true;
			buttonStampEditor.Hide();
			buttonDocIdent.Hide();

			// hide OCR and page edit groups
			ribbonGroupOCR.Hide();
			ribbonGroupPageEdit.Hide();

			// The form is shown only when the caller asks for it; all setup above runs in both
			// cases.
			if (show)
				Show();

			ReadStationeryPaperFromRegistry();


			// These gallery handlers are subscribed after ReadStationeryPaperFromRegistry, so any
			// selection or hover changes it causes happen before the handlers are attached.
			this.galleryStationeryPaper.SelectedItemChanged += galleryStationeryPaper_SelectedItemChanged;
			this.galleryStationeryPaper.HoveredItemChanged += galleryStationeryPaper_HoveredItemChanged;

			// delete item from gallery context menu
			this.buttonRemoveStationeryRightPopup = new Elegant.Ui.Button();
			// The popup's remove button reuses the ribbon remove button's caption and shares
			// buttonRemoveStationery_Click with it; cm_Showing decides which item that handler
			// removes.
			this.buttonRemoveStationeryRightPopup.Text = this.buttonRemoveStationeryPaper.Text;
			this.buttonRemoveStationeryRightPopup.Click += this.buttonRemoveStationery_Click;
			ContextMenu cm = new ContextMenu();
			cm.BeginInit();
			cm.Items.AddRange(new System.Windows.Forms.Control[] {
				this.buttonRemoveStationeryRightPopup,new Elegant.Ui.Separator()});
			cm.EndInit();
			this.galleryStationeryPaper.ContextPopupMenu = cm;
			// The menu is also registered on the popup's child control, so right-clicking items in
			// the opened gallery popup shows it too.
			Elegant.Ui.ContextMenu.RegisterControlContextMenu(this.galleryStationeryPaper.Popup.Child, cm);
			cm.Showing += new EventHandler(this.cm_Showing);

			return;
		}




		/// <summary>
		/// If the window is minimized it is first passed to ShowWindow and then made the foreground
		/// window. A disposed form is skipped, and the method returns true in every case.
		/// </summary>
		private bool BringToFrontOnOpenGDI()
		{
			IntPtr h = this.Handle;
			if (!this.IsDisposed)
			{
				if (WindowState == FormWindowState.Minimized)
					User32Library.ShowWindow(Handle, 9);
				User32Library.SetForegroundWindow(Handle);
			};

			return true;
		}

		/// <summary>
		/// ApplySharedMemory clears the ignore flag first, otherwise SetSharedMemory would return
		/// at once, and then publishes or releases this window's handle according to the viewer's
		/// SameInstance setting.
		/// </summary>
		internal bool ApplySharedMemory()
		{
			_ignoreChangesSharedMemory = false;
			return SetSharedMemory(_viewer.SameInstance);
		}

		/// <summary>
		/// The named block stores the handle of the one window that should receive documents. While
		/// _ignoreChangesSharedMemory is set, the method does nothing and returns true.
		/// </summary>
		internal bool SetSharedMemory(bool set)
		{
			if (_ignoreChangesSharedMemory)
				return true;
			IntPtr handleOld;
			uint msgRemoCmd;

			// Locking on the type means only one ViewerFrame in this process reads or changes the
			// block at a time. The early returns inside still release the lock, because lock
			// expands to try/finally.
			lock (typeof(ViewerFrame))
			{
				handleOld = MemoryMappedFile.ReadHandle("Local\\sharedMemoryEvteVia");
				if (set)
				{
					if (handleOld == this.Handle)
						return true; //Already set

					// Another window's handle is in the block, so that window receives the same
					// registered "EvteViaRemote" message InitViewer listens for, with wParam 1.
					// Registered messages with the same name share one id across processes in a
					// session.
					if (handleOld != IntPtr.Zero)
					{
						msgRemoCmd = User32Library.RegisterWindowMessage("EvteViaRemote");
						User32Library.SendMessage(handleOld, msgRemoCmd, (IntPtr)1, IntPtr.Zero);
					}


					// The 1024-byte block is created and this window's handle written only if this
					// frame has no block yet; a frame that already holds one keeps it.
					if (SharedMemory == null)
					{
						SharedMemory = MemoryMappedFile.CreateMMF("Local\\sharedMemoryEvteVia",
							Kernel32Library.FileMapProtection.PageExecuteReadWrite, 1024);
						WriteHandleToSharedMemory();
					}
						
				}
				else
				{
					// On release, the block is disposed only if it currently names this window and
					// this frame owns it, so one window cannot release another window's entry.
					if (handleOld == this.Handle && SharedMemory != null)
					{
						SharedMemory.Dispose();
						SharedMemory = null;
					}
				}
			}

			return true;
		}

		internal bool WriteHandleToSharedMemory()
		{
			// With no block created the method does nothing. If writing fails, the error is logged
			// and the application exits; true is returned either way.
			if (SharedMemory != null)
			{
				IntPtr h = this.Handle;
				IntPtr t = this.Handle;
				try
				{
					lock (this)
					{
						SharedMemory.WriteHandle(t);
					}
				}
				catch (Exception ex)
				{
					Logger.GetNativeLogger().Error("WriteHandleToSharedMemory: " + ex.Message);
					Application.Exit();
				}
			}
			return true;
		}

		/// <summary>
		/// The two black themes get the black busy icon. Every other theme, including any not
		/// listed, falls through to the green icon.
		/// </summary>
		private void AdjustOcrLoadingIndicator(ThemeType theme)
		{
			switch (theme)
			{
				case ThemeType.Blue:
				case ThemeType.Blue2010:
				case ThemeType.Silver:
				case ThemeType.Silver2010:
				default:
					ocrPictureBox1.Image = Resources.busy1_green_16;
					break;
				case ThemeType.Black:
				case ThemeType.Black2010:
					ocrPictureBox1.Image = Resources.busy1_black_16;
					break;
			}
		}

		/// <summary>
		/// The PDF/A activation message box is answered with OK without being shown; any other
		/// message box gets DialogResult.None from this handler.
		/// </summary>
		private System.Windows.Forms.DialogResult _viewer_OnMessageBoxShowDisablePdfAMessageBox(object sender, MessageBoxShowEventArgs e)
		{
			if (e.Id == MessageBoxId.PDFConvertPDFA_Activated)
			{                
			    return DialogResult.OK;
			}
			return DialogResult.None;
		}  
	
		private void ViewerFrame_OnKeyDown(object sender, KeyEventArgs e)
		{
			 // Every key pressed on the frame is passed to the viewer without filtering.
			 _viewer.HandleKeyEvent(e);
		}

		private void _viewer_OnSearchVisibleChanged(object sender, ViewerEventArgs e)
		{
			// Only VisibleChanged events update the search toggle, and for these PropertyValue
			// must hold a boxed bool, otherwise the cast throws InvalidCastException.
			if(e.EventType == UIEvent.VisibleChanged)
			{
				toggleButtonSearch.Pressed = (bool)e.PropertyValue;
			}
		}

		private void buttonRemoveStationery_Click(object sender, EventArgs e)
		{
			// Removes the item that cm_Showing found under the cursor when the menu opened; that
			// value can still be null if no item was found.
			RemoveGalleryItem(this.currentPopupGalleryItem);
		}


		private void cm_Showing(object sender, EventArgs e)
		{
			// The field is reset first so an item from an earlier popup is never removed by
			// mistake when no item lies under the cursor now.
			this.currentPopupGalleryItem = null;

			//Get the focused control
			Elegant.Ui.Control ctrl = Elegant.Ui.Control.FromPoint(Cursor.Position) as Elegant.Ui.Control;
			// The control under the mouse pointer stands for the right-clicked gallery item.
			// Reflection reads its public instance field "GalleryItem"; if the control has no such
			// field the method returns with no target item.
			if (ctrl == null)
				return;

			//Get the GalleryItem from the control
			FieldInfo fi = ctrl.GetType().GetField("GalleryItem",
				System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

			if (fi == null)
				return;

			this.currentPopupGalleryItem = fi.GetValue(ctrl);

			//Enable/Disable the delete-item-menuitem
			StationeryRegEntry entr = (StationeryRegEntry)((GalleryItem)this.currentPopupGalleryItem).Data;
			// The remove entry is enabled only for stationery entries whose Filename is not an
			// empty string.
			this.buttonRemoveStationeryRightPopup.Enabled = (entr.Filename != "");
		}

		/// <summary>
		/// Shows information about current selected stationery paper
		/// </summary>
		private void galleryStationeryPaper_HoveredItemChanged(object sender, Elegant.Ui.GalleryHoveredItemChangedEventArgs e)
		{
			// A null hovered item means the pointer has left all items, so the preview window is
			// hidden if it exists and nothing else happens.
			if (e.NewValue == null)
			{
				if (this._statHooverWindow != null)
					this._statHooverWindow.Hide();
				return;
			}
			// The preview window is created on first hover and reused for later hovers.
			if (this._statHooverWindow == null)
				this._statHooverWindow = new Dialogs.StationeryHoover();

			StationeryRegEntry entr = (StationeryRegEntry)e.NewValue.Data;

			this._statHooverWindow.Image = entr.ThumbImage;
			this._statHooverWindow.Filename = entr.Filename;

			// The preview is placed at the bottom-left corner of the gallery, using the popup's
			// height when the popup is open; for example a height of 60 puts it 60 pixels below
			// the gallery's top-left corner, in screen coordinates.
			int h = this.galleryStationeryPaper.Height;
			if (galleryStationeryPaper.IsPopupOpen)
				h = this.galleryStationeryPaper.Popup.ActualBounds.Height;

			Point pt = this.galleryStationeryPaper.PointToScreen(new Point(0, h));

			this._statHooverWindow.Location = pt;
			User32Library.ShowWindow(this._statHooverWindow.Handle, 4);
		}

	}
}
