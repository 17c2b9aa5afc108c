/*
 * Handlers for the viewer's main form: ribbon commands for stationery, colours, page layout,
 * rotation, thumbnails and form-field import or export; viewer events that switch controls on and
 * off; and a window-message hook that takes a command line from another running process. Most
 * commands write the choice to Settings.Default and copy it to _viewer, so the setting and the
 * live view stay in step. _viewer_OnUIEvent first moves itself onto the UI thread, then switches
 * on the event type and the UIAction carried in PropertyValue. The lastSearch field is written
 * when a search starts and read when it ends.
 */
using Alvavex.EvteVia.Actions;
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Controls;
using Alvavex.EvteVia.Controls.DockPanel;
using Alvavex.EvteVia.Dialogs;
using Alvavex.EvteVia.BackgroundLib;
using Alvavex.EvteVia.Net;
using Alvavex.EvteVia.Properties;
using Alvavex.EvteVia.Stationery;
using Alvavex.Service.IPC;
using Alvavex.EvteVia.Utils;
using Elegant.Ui;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Signature.SignatureLib;
using Point = System.Drawing.Point;
using System.Diagnostics;

namespace Alvavex.EvteVia
{
	public partial class ViewerFrame : Form
	{
		#region Events

		/// <summary>
		/// Asks the stationery manager to draw the chosen gallery entry on every selected page,
		/// then turns both remove buttons off when the entry's filename is empty and on otherwise.
		/// A null selection returns early, which happens when CheckWhichStationeryToSelect clears
		/// the gallery.
		/// </summary>
		private void galleryStationeryPaper_SelectedItemChanged(object sender, Elegant.Ui.GallerySelectedItemChangedEventArgs e)
		{
			if (galleryStationeryPaper.SelectedItem == null) return;

			StationeryRegEntry registerEntry = (StationeryRegEntry)((GalleryItem)galleryStationeryPaper.SelectedItem).Data;

			// Each selected page gets its own request; with no pages selected, nothing is
			// requested, but the button state below is still updated.
			foreach (int page in _viewer.CurrentDocument.SelectedPages)
			{
				_viewer.StationeryManager.RequestStationeryMetafile(registerEntry.Filename, registerEntry.PageNr, page);
			}
			if (registerEntry.Filename == "")
			{
				BtnRemoveStationery.Enabled = false;
				buttonRemoveStationeryPaper.Enabled = false;
			}
			else
			{
				BtnRemoveStationery.Enabled = true;
				buttonRemoveStationeryPaper.Enabled = true;
			}
		}
		private void _viewer_OnNavbarModeChanged(object sender, ViewerEventArgs e)
		{
			AdjustPressedNavbarmode();
		}
		/// <summary>
		/// Chooses the application-button logo by theme: Blue, Silver and Black get the 150x135
		/// image, and any other theme gets the 121x65 one. The OCR indicator is then matched to the
		/// theme, and the form and its children are redrawn.
		/// </summary>
		private void _viewer_OnThemeChanged(object sender, ViewerEventArgs e)
		{
			switch(_viewer.CurrentThemeUsed)
			{
			case ThemeType.Blue:
			case ThemeType.Silver:
			case ThemeType.Black:
				ApplicationRibbon.ApplicationButtonImages.Images.AddRange(
					new ControlImage[] { new ControlImage("Normal", (System.Drawing.Image)Resources.ALVAVEX_Logo_RGB_150x135) });
				break;
			default:
				ApplicationRibbon.ApplicationButtonImages.Images.AddRange(
					new ControlImage[] { new ControlImage("Normal", (System.Drawing.Image)Resources.ALVAVEX_Logo_RGB_121x65) });
				break;
			}
			AdjustOcrLoadingIndicator(_viewer.CurrentThemeUsed);
			Invalidate(true);
		}
		private void _viewer_OnDocumentPropertiesClosed(object sender, ViewerEventArgs e)
		{
			btnDocInfo.Pressed = false;
		}
		#endregion

		#region Commands


		private void SplitPages_Executed(object sender, CommandExecutedEventArgs e)
		{
		}
		/// <summary>
		/// Handles the registered message that another process sends to this window; every other
		/// message goes on to the base handler.
		/// </summary>
		protected override void WndProc(ref Message message)
		{
			if (message.Msg == _messageFromOtherEvteVia)
			{
				// A WParam of 1 only turns off the same-instance state and reads no arguments.
				if (message.WParam == (IntPtr)1)
				{
					_viewer.SetSameInstanceInternal(false);
					return;
				}
				// The other process leaves its command-line arguments in this named shared memory,
				// and the arguments are parsed as if they had been given at start-up.
				string[] args = MemoryMappedFile.ReadStringArgs("Local\\sharedMemoryEvteVia");
				ViewerSettings settings = new ViewerSettings();
				settings.Parse(args); 
				// A file is opened only when a filename is present and neither the prefetch nor
				// the print option is set. Either way the message is consumed and does not reach
				// base.WndProc.
				if (!string.IsNullOrEmpty(settings.Filename) && !settings.Prefetch && !settings.Print)
				{
					settings.SetArgs(this);
					Viewer.Open(settings.Filename);
				}
				return;
			}
			base.WndProc(ref message);
		}
		/// <summary>
		/// Decides whether to look for an update from the CheckForUpdates setting, ignoring case:
		/// "daily" is true only when the stored date is before today, "every start" is always true,
		/// and any other value is false. Example: if the last check was yesterday and the mode is
		/// daily, last &lt; today gives true.
		/// </summary>
		private static bool HaveToCheckForUpdate()
		{
			bool result = false;
			/* get last date of start DateTime.Now;
			 * save date of start in settings-file;
			 * compare dates: only if actual date is larger then set the result to true;
			 */
			DateTime start = DateTime.Now.Date;
			// The stored date is compared by day only, because start has no time part.
			DateTime last = Settings.Default.LastUpdateCheck;
			
			switch(Settings.Default.CheckForUpdates.ToLower())
			{
				case "daily":
					if(last < start)
						result = true;
					break;
				case "every start":
					result = true;
					break;
				default:
					// don't check for update
					break;
			}
			
			// Speichere aktuelles Datum
			Settings.Default.LastUpdateCheck = start;
			// Today's date is saved even when the result is false, so a daily check runs at most
			// once per day. If saving throws, the exception is swallowed and the result is still
			// returned.
			try
			{
				Settings.Default.Save();
			}
			catch (Exception)
			{
			}
					
			return result;
		}
		private void OriginalSize_Executed(object sender, CommandExecutedEventArgs e)
		{
			_viewer.ZoomFactor = 1f;
		}
		private void RemoveStationery_Executed(object sender, CommandExecutedEventArgs e)
		{
			RemoveGalleryItem(galleryStationeryPaper.SelectedItem);
		}
		/// <summary>
		/// Lets the user pick one or more PDF files and passes every chosen path to AddStationery.
		/// Cancelling adds nothing, and the dialog is disposed in both cases.
		/// </summary>
		private void AddStationery_Executed(object sender, CommandExecutedEventArgs e)
		{
			OpenFileDialog open = new OpenFileDialog();
			open.Filter = "PDF Dokument|*.pdf";
			open.Multiselect = true;
			if (open.ShowDialog() == DialogResult.OK)
			{
				System.Collections.Generic.List<string> files = new System.Collections.Generic.List<string>();
				// Copies the dialog's path array into a list, keeping the order in which the files
				// were selected.
				for (int i = 0; i < open.FileNames.GetLength(0); i++)
				{
					files.Add(open.FileNames[i]);
				}
				AddStationery(files);
			}
			open.Dispose();
		}
		private void anno_AnnotationElementClicked(object sender, AnnotationEventArgs e)
		{
			// If the mouse clicks on an existing annotation object the
			// 'Annotation' tab becomes the selected tab on the menu ribbon.
			this.ApplicationRibbon.CurrentTabPage = this.ribbonTabPageAnnotation;
		}
		/// <summary>
		/// Stores the highlight colour with alpha 70 of 255, about 27% opacity, so form fields stay
		/// readable. Example: pure red becomes ARGB(70,255,0,0). The viewer is refreshed so the
		/// change shows at once.
		/// </summary>
		private void HighlightFFColor_Executed(object sender, CommandExecutedEventArgs e)
		{
			System.Drawing.Color c = ((ColorButton)e.Invoker).ButtonColor;
			_viewer.FieldHighlightColor = Color.FromArgb(70, c);
			_viewer.Refresh();
		}
		/// <summary>
		/// Decides where a picked colour goes from which colour button raised the command. Each of
		/// the three marker buttons fills its own colour slot and sets MarkerColorSel to 0, 1 or 2.
		/// The fill, line and arrow buttons store the colour per annotation type, and types not
		/// listed in a switch leave everything unchanged.
		/// </summary>
		private void TextMarker_Executed(object sender, CommandExecutedEventArgs e)
		{
			System.Drawing.Color c = ((ColorButton)e.Invoker).ButtonColor;
			string name = ((ColorButton)e.Invoker).Name;
			if (e.Invoker == colorButtonFillMarker1)
			{
				// inverse order: set first default color, then destination color
				Settings.Default.TextMarkerColor1 = c;
				Settings.Default.MarkerColorSel = 0;
				_viewer.FillColorMarker = c;

			}
			else if(e.Invoker == colorButtonFillMarker2)
			{
				// inverse order: set first default color, then destination color
				Settings.Default.TextMarkerColor2 = c;
				Settings.Default.MarkerColorSel = 1;
				_viewer.FillColorMarker = c;
			}
			else if(e.Invoker == colorButtonFillMarker3)
			{
				// inverse order: set first default color, then destination color
				Settings.Default.TextMarkerColor3 = c;
				Settings.Default.MarkerColorSel = 2;
				_viewer.FillColorMarker = c;
			}
			else if(e.Invoker == colorButtonFill)
			{
				// Freehand has no fill colour here, and Note and Freetext share one fill setting.
				switch (_viewer.AnnotationTypeId)
				{
					case AnnotationType.Freehand: break;
					case AnnotationType.Rectangle:
						Settings.Default.FillColorRectangle = c;
						_viewer.FillColorRectangle = c;
						break;
					case AnnotationType.Ellipse:
						Settings.Default.FillColorEllipse = c;
						_viewer.FillColorEllipse = c;
						break;
					case AnnotationType.Note:
					case AnnotationType.Freetext:
						Settings.Default.FillColorNote = c;
						_viewer.FillColorNote = c;
						break;
				}
			}
			else if(e.Invoker == colorButtonFont)
			{
				// note color
				Settings.Default.FontColorNote = c;
				_viewer.FontColorNote = c;
			}
			else if(e.Invoker == colorButtonLine)
			{
				switch (_viewer.AnnotationTypeId)
				{
					case AnnotationType.Line:
						Settings.Default.LineColor = c;
						_viewer.LineColor = c;
						break;
					case AnnotationType.Ellipse:
						Settings.Default.LineColorEllipse = c;
						_viewer.LineColorEllipse = c;
						break;
					case AnnotationType.Freehand:
						Settings.Default.LineColorFreehand = c;
						_viewer.LineColorFreehand = c;
						break;
					case AnnotationType.Rectangle:
						Settings.Default.LineColorRectangle = c;
						_viewer.LineColorRectangle = c;
						break;
				}
			}
			else if (e.Invoker == colorButtonArrowFillColor)
			{
				switch (_viewer.AnnotationTypeId)
				{
					case AnnotationType.Line:
						Settings.Default.FillColorLine = c;
						_viewer.FillColorLine = c;
						break;
					case AnnotationType.Ellipse:
						Settings.Default.FillColorEllipse = c;
						_viewer.FillColorEllipse = c;
						break;
					case AnnotationType.Rectangle:
						Settings.Default.FillColorRectangle = c;
						_viewer.FillColorRectangle = c;
						break;
				}
			}
			else if(e.Invoker == colorButtonBlackening)
			{
				// The viewer reads the blackening colour back from the setting just written, so
				// both hold the same value.
				Settings.Default.FillColorBlackening = c;
				_viewer.FillColorBlackening = Settings.Default.FillColorBlackening;
				_viewer.Refresh();
			}

			// If an annotation is selected, change the selected annotation
			_viewer.ApplyAnnotationDefaultsToSelectedAnnotations();
			AdjustColorButtonMarkerSelection();
			AdjustTransparency();
		}
		private void Help_Executed(object sender, CommandExecutedEventArgs e)
		{
			_viewer_HelpRequested(null, null);
		}
		private void DoublePageCont_DataChanged(object sender, CommandDataEventArgs e)
		{
			// The change is acted on only when the old data was false, meaning the button is being
			// switched on; switching a mode button off does not change the view. The same rule
			// holds for the other three page-view handlers.
			if (!(bool)e.OldData)
				_viewer.PageViewMode = PageViewMode.OpposedPagesScrolling;
		}
		private void DoublePage_DataChanged(object sender, CommandDataEventArgs e)
		{
			if (!(bool)e.OldData)
				_viewer.PageViewMode = PageViewMode.OpposedPages;
		}
		private void SinglePageCont_DataChanged(object sender, CommandDataEventArgs e)
		{
			if (!(bool)e.OldData)
				_viewer.PageViewMode = PageViewMode.SinglePageScrolling;
		}
		private void SinglePage_DataChanged(object sender, CommandDataEventArgs e)
		{
			if (!(bool)e.OldData)
				_viewer.PageViewMode = PageViewMode.SinglePage;
		}
		private void Rotate90_Executed(object sender, CommandExecutedEventArgs e)
		{
			_viewer.CurrentDocument.Rotate90Selected();
		}
		private void Rotate270_Executed(object sender, CommandExecutedEventArgs e)
		{
			_viewer.CurrentDocument.Rotate270Selected();
		}
		private void Rotate90All_Executed(object sender, CommandExecutedEventArgs e)
		{
			_viewer.CurrentDocument.Rotate90All();
		}
		private void Rotate270All_Executed(object sender, CommandExecutedEventArgs e)
		{
			_viewer.CurrentDocument.Rotate270All();
		}
		/// <summary>
		/// Copies the checkbox into the viewer and the saved settings; a failed save is ignored.
		/// The highlight colour button is enabled only while highlighting is on.
		/// </summary>
		private void HighlightFF_DataChanged(object sender, CommandDataEventArgs e)
		{
			_viewer.HighlightFormFields = btnHighlightFormFields.Checked;
			Settings.Default.HighlightFormfields = btnHighlightFormFields.Checked;
			try
			{
				Settings.Default.Save();
			}
			catch (Exception)
			{
			}
			colorButtonHighlightFF.Enabled = btnHighlightFormFields.Checked;
			_viewer.Refresh();
		}
		/// <summary>
		/// Each thumbnail size command saves its mode, resizes, and then switches the navigation
		/// bar to thumbnails so the result can be seen.
		/// </summary>
		private void ResizeThumbs1Col_Executed(object sender, CommandExecutedEventArgs e)
		{
			Settings.Default.ThumbnailMode = ThumbnailModes.OneColumn;
			_viewer.ResizeThumbnails(1);
			_viewer.NavBarMode = NavBarMode.Thumbnails;
		}
		private void ResizeThumbs2Col_Executed(object sender, CommandExecutedEventArgs e)
		{
			Settings.Default.ThumbnailMode = ThumbnailModes.TwoColumns;
			_viewer.ResizeThumbnails(2);
			_viewer.NavBarMode = NavBarMode.Thumbnails;
		}
		private void ResizeThumbsUserDefined_Executed(object sender, CommandExecutedEventArgs e)
		{
			Settings.Default.ThumbnailMode = ThumbnailModes.UserDefined;

			_viewer.ResizeThumbnails(_viewer.ThumbnailScale);
			_viewer.NavBarMode = NavBarMode.Thumbnails;
		}
		/// <summary>
		/// Maps a thumbnail mode to a column value: OneColumn gives 1, TwoColumns gives 2, and any
		/// other mode uses cols as given.
		/// </summary>
		private void ResizeThumbnails(ThumbnailModes mode, float cols)
		{
			if(mode == ThumbnailModes.OneColumn)
			{
				_viewer.ResizeThumbnails(1);
			}
			else if(mode == ThumbnailModes.TwoColumns)
			{
				_viewer.ResizeThumbnails(2);
			}
			else
			{
				_viewer.ResizeThumbnails(cols);
			}

		}
		/// <summary>
		/// Reuses the pressed-state handler, so the panel's visibility follows btnDocInfo.Pressed
		/// rather than being toggled.
		/// </summary>
		private void ShowDocInfo_Executed(object sender, CommandExecutedEventArgs e)
		{
			btnDocInfo_PressedChanged(sender, EventArgs.Empty);
		}
		private void btnDocInfo_PressedChanged(object sender, EventArgs e)
		{
			_viewer.DocInfoVisible = btnDocInfo.Pressed;
		}
		/// <summary>
		/// The filter index is 1-based: index 1 is CSV and any other index is XFDF, with XFDF
		/// chosen by default. After a load, the FormularFields flag is OR-ed into Changed so that
		/// other change flags are kept.
		/// </summary>
		private void ImportFields_Executed(object sender, CommandExecutedEventArgs e)
		{
			OpenFileDialog fileDlg = new OpenFileDialog();
			fileDlg.FileName = "";
			fileDlg.Filter = "CSV Datei (*.csv)|*.csv|XFDF Datei (*.xfdf)|*.xfdf";
			fileDlg.FilterIndex = 2;
			if (fileDlg.ShowDialog() == DialogResult.OK)
			{
				_viewer.CurrentDocument.LoadFormFromFile(fileDlg.FileName,
					fileDlg.FilterIndex == 1 ? FormFieldFileType.CSV : FormFieldFileType.XFDF);

				_viewer.CurrentDocument.Changed = _viewer.CurrentDocument.Changed | ChangedType.FormularFields;
				_viewer.Refresh();
			}
			fileDlg.Dispose();
		}
		/// <summary>
		/// Proposes the document's base name with an .xfdf extension and writes CSV only when
		/// filter index 1 is picked. The two-entry filter is set only for PDF documents.
		/// </summary>
		private void ExportFields_Executed(object sender, CommandExecutedEventArgs e)
		{
			SaveFileDialog fileDlg = new SaveFileDialog();
			fileDlg.AddExtension = true;
			if (_viewer.CurrentDocument.MimeType == MimeType.PDF)
			{
				fileDlg.Filter = "CSV Datei (*.csv)|*.csv|XFDF Datei (*.xfdf)|*.xfdf";
			}
			fileDlg.FilterIndex = 2;
			fileDlg.FileName = Path.GetFileNameWithoutExtension(_viewer.CurrentDocument.Filename) + ".xfdf";
			if (fileDlg.ShowDialog() == DialogResult.OK)
			{
				_viewer.CurrentDocument.SaveFormToFile(fileDlg.FileName,
					fileDlg.FilterIndex == 1 ? FormFieldFileType.CSV : FormFieldFileType.XFDF);
			}
			fileDlg.Dispose();
		}
		#endregion
		#region Events
		/// <summary>
		/// When raised off the UI thread, the handler calls itself again through Invoke, which
		/// blocks until the UI thread has run the else branch. Controls are therefore only ever
		/// touched on their own thread.
		/// </summary>
		private void _viewer_OnUIEvent(object sender, ViewerEventArgs e)
		{
			if (this.InvokeRequired)
			{
				_viewer_OnUIEventDelegate handler = _viewer_OnUIEvent;
				Invoke(handler, new object[] { sender, e });
			}
			else
			{
				UIEvent eventType = e.EventType;
				switch (eventType)
				{
					case UIEvent.Closed:
						// Only the Document action is handled on close; it disables the tabs, file
						// menu entries, status panes and page-layout buttons that need an open
						// document.
						switch ((UIAction)e.PropertyValue)
						{
							case UIAction.Document:
								ribbonTabPageView.Enabled = false;
								ribbonTabPageAnnotation.Enabled = false;
								ribbonTabEdit.Enabled = false;
								ribbonTabPageConversion.Enabled = false;
								menuSaveFile.Enabled = false;
								menuSaveFileAs.Enabled = false;
								menuPrint.Enabled = false;
								menuSendEMail.Enabled = false;
								menuClose.Enabled = false;
								statusBarPane9.Enabled = false;
								statusBarPane15.Enabled = false;
								tbtnSinglePage.Enabled = false;
								tbtnSinglePageCont.Enabled = false;
								tbtnDualPage.Enabled = false;
								tbtnDualPageCont.Enabled = false;
								break;
						}
						break;
					case UIEvent.FilenameChanged:
						this.Text = Path.GetFileName((string)e.Tag) + " - ALVAVEX image";
						break;
					// Loading and loaded are treated the same way, so controls are already enabled
					// while a document is still loading.
					case UIEvent.DocumentLoading:
					case UIEvent.DocumentLoaded:
						ribbonTabPageView.Enabled = true;
						ribbonTabEdit.Enabled = true;
						ribbonTabPageConversion.Enabled = true;
						statusBarPane9.Enabled = true;
						statusBarPane15.Enabled = true;
						tbtnSinglePageCont.Enabled = true;
						btnDocInfo.Enabled = true;
						btnOriginal.Enabled = true;
						btnLayers.Enabled = true;
						btnOCRAllPages.Enabled = true;
						splitButtonThumbnails.Enabled = true;

						if (_viewer != null)
						{
							// Signatures, attachments, layers and outlines are shown only for PDF.
							// Each is then enabled only when the document actually has content for
							// it, and the annotation tab follows EditableAnnotations.
							btnSignatures.Visible = _viewer.CurrentDocument.MimeType == MimeType.PDF;
							btnAttachments.Visible = _viewer.CurrentDocument.MimeType == MimeType.PDF;
							btnLayers.Visible = _viewer.CurrentDocument.MimeType == MimeType.PDF;
							btnOutlines.Visible = _viewer.CurrentDocument.MimeType == MimeType.PDF;
							btnAttachments.Enabled = _viewer.CurrentDocument.AttachmentInfo.Count > 0;
							ribbonTabPageAnnotation.Enabled = _viewer.CurrentDocument.EditableAnnotations;
							btnAdHocSign.Enabled = _viewer.IsSignatureAPIAvailable();
							menuPrint.Enabled = _viewer.IsPrintEnabled;

							btnSignatures.Enabled = _viewer.ViewerForm.HasSignatureFields();
							btnOutlines.Enabled = _viewer.HasOutlines();
						}

						colorButtonHighlightFF.Enabled = btnHighlightFormFields.Checked;

						menuSaveFile.Enabled = true;
						menuSaveFileAs.Enabled = true;
						menuSendEMail.Enabled = true;
						menuClose.Enabled = true;
						if (_viewer != null)
							AdjustViewerAccordingToMimeType(_viewer.CurrentDocument.MimeType);
						break;
					case UIEvent.StartAction:
						switch ((UIAction)e.PropertyValue)
						{
							case UIAction.Search:
								// The search term is kept so the end-of-search message can repeat
								// it next to the number of hits.
								lastSearch = e.Tag.ToString();
								m_Status.Text = string.Format(Resources.SearchFor, lastSearch);
								break;
							case UIAction.Save:
								m_Status.Text = _viewer.CurrentDocument.Filename;
								break;
							case UIAction.OcrConversion:
								statusBarPaneOcr.Visible = true;
								SetProgressValue(ProgressCommand.Show, 0, 0);
								break;
							default:
								break;
						}
						break;
					case UIEvent.EndAction:
						switch ((UIAction)e.PropertyValue)
						{
							case UIAction.Search:
								int pages = (int)e.Tag;
								// Tag carries the number found, which is formatted together with
								// the term stored when the search started.
								m_Status.Text = string.Format(Resources.SearchPatternFound, e.Tag.ToString(), lastSearch);
								break;
							case UIAction.Save:
								m_Status.Text = _viewer.CurrentDocument.Filename; 
								this.Text = Path.GetFileName((string)e.Tag) + " - ALVAVEX image";
								break;
							case UIAction.OcrConversion:
								statusBarPaneOcr.Visible = false;
								SetProgressValue(ProgressCommand.Hide, 0, 0);
								this.Refresh();
								break;
							case UIAction.OcrPageConversion:
								// Tag is the page just finished and PageCount is the total, so the
								// progress bar advances one page at a time.
								SetProgressValue(ProgressCommand.Step, (int)e.Tag, _viewer.PageCount);
								break;
							default:
								break;
						}
						break;
					case UIEvent.DocumentPages:
						int num = (int)e.PropertyValue;
						if(_viewer!=null)
							ribbonGroupForm.Enabled = _viewer.CurrentDocument.HasFormFields;
						break;
					case UIEvent.DisableAction:
						switch ((UIAction)e.PropertyValue)
						{
							case UIAction.Save:
								menuSaveFile.Enabled = false;
								break;
							case UIAction.SaveAs:
								menuSaveFileAs.Enabled = false;
								break;
							case UIAction.Print:
								menuPrint.Enabled = false;
								break;
							case UIAction.Send:
								menuSendEMail.Enabled = false;
								break;
							case UIAction.Goto:
								btnGotoPage.Enabled = false;
								break;
							case UIAction.Form:
								ribbonGroupForm.Enabled = false;
								break;
							case UIAction.Rotate:
								btnRotate270.Enabled = false;
								btnRotate.Enabled = false;
								break;
							// First and previous are disabled together, as are next and last; the
							// enable branch below pairs them the same way.
							case UIAction.GotoFirst:
							case UIAction.GotoPrev:
								btFirstPage.Enabled = false;
								btPrevPage.Enabled = false;
								break;
							case UIAction.GotoNext:
							case UIAction.GotoLast:
								btNextPage.Enabled = false;
								btLastPage.Enabled = false;
								break;
							case UIAction.Sign:
								btnAdHocSign.Enabled = false;
								break;
							case UIAction.Blackening:
								btnApplyBlackening.Enabled = false;
								break;
							case UIAction.AnnotationExport:
								exportAnnots.Enabled = false;
								break;
							// For SameInstance, both the disable and the enable branch mirror the
							// viewer's current state into the button and the shared memory,
							// instead of forcing it off or on.
							case UIAction.SameInstance:
								btnSameInstance.Pressed = _viewer.SameInstance;
								SetSharedMemory(_viewer.SameInstance);
								break;
							default:
								break;
						}
						break;
					case UIEvent.EnableAction:
						switch ((UIAction)e.PropertyValue)
						{
							case UIAction.Save:
								menuSaveFile.Enabled = true;
								break;
							case UIAction.SaveAs:
								menuSaveFileAs.Enabled = true;
								break;
							case UIAction.Print:
								menuPrint.Enabled = true;
								break;
							case UIAction.Send:
								menuSendEMail.Enabled = true;
								break;
							case UIAction.Goto:
								btnGotoPage.Enabled = true;
								break;
							case UIAction.Form:
								ribbonGroupForm.Enabled = true;
								btnHighlightFormFields.Enabled = true;
								break;
							case UIAction.Rotate:
								// Rotation is enabled only when the document is editable, even
								// when the viewer asks for it to be enabled.
								btnRotate270.Enabled = _viewer.CurrentDocument.Editable;
								btnRotate.Enabled = _viewer.CurrentDocument.Editable;
								break;
							case UIAction.GotoFirst:
							case UIAction.GotoPrev:
								btFirstPage.Enabled = true;
								btPrevPage.Enabled = true;
								break;
							case UIAction.GotoNext:
							case UIAction.GotoLast:
								btNextPage.Enabled = true;
								btLastPage.Enabled = true;
								break;
							case UIAction.Sign:
								btnAdHocSign.Enabled = true;
								break;
							case UIAction.Blackening:
								// Blackening stays disabled when permissions are present, forbid
								// other modifications, and the document has no owner password; in
								// every other case it is enabled.
								if (CurrentDocument.DocPermissions != null && !CurrentDocument.DocPermissions.ModifyOther && !CurrentDocument.HasOwnerPassword)
									break;
								btnApplyBlackening.Enabled = true;
								break;
							case UIAction.AnnotationExport:
								exportAnnots.Enabled = true;
								break;
							case UIAction.SameInstance:
								btnSameInstance.Pressed = _viewer.SameInstance;
								SetSharedMemory(_viewer.SameInstance);
								break;
							default:
								break;
						}
						break;
					case UIEvent.SelectionChanged:
						CheckWhichStationeryToSelect();
						break;
					case UIEvent.Success:
						// A successful PDF conversion starts EvteVia.exe from the directory of the
						// running assembly. The output path in Tag is quoted so that paths with
						// spaces are passed as a single argument.
						if ((UIAction)e.PropertyValue == UIAction.PDFConversion)
						{
							// start EvteVia.exe with pdffilename
							Process.Start(
								new FileInfo(Assembly.GetExecutingAssembly().Location).DirectoryName +
								"/EvteVia.exe", "\"" + (string)e.Tag + "\"");
						}
						break;
					case UIEvent.Failure:
					default:
						break;
				}

			}
		}

		/// <summary>
		/// Selects the gallery item that matches the stationery of the selected pages, or clears
		/// the selection when the pages differ or no item matches. With no pages selected, the
		/// gallery is left as it is. Example: if pages 2 and 5 both use page 1 of the same file,
		/// the item with that filename and PageNr 1 is selected.
		/// </summary>
		private void CheckWhichStationeryToSelect()
		{
			System.Collections.Generic.List<int> selectedPages = _viewer.CurrentDocument.SelectedPages;
			if (selectedPages.Count == 0) return;
			PageCanvas pageCanvas = _viewer.GetPageCanvas(selectedPages[0]);
			string stationeryPaperFilename = pageCanvas.Data.StationeryPaperFilename;
			int stationeryPaperPage = pageCanvas.Data.StationeryPaperPage;
			bool stationaryDiffers = false;
			// Each selected page after the first is compared with the first page's filename and
			// page number; the loop stops at the first difference.
			for(int i=1;i<selectedPages.Count;i++)
			{
				pageCanvas = _viewer.GetPageCanvas(selectedPages[i]);
				if (pageCanvas.Data.StationeryPaperPage != stationeryPaperPage ||
					pageCanvas.Data.StationeryPaperFilename != stationeryPaperFilename)
				{
					stationaryDiffers = true;
					break;
				}
			}
			if (!stationaryDiffers)
			{
				// Wenn nur eine Seite ausgewählt ist oder die ausgewählten Seiten
				// alle die selbe Briefpapiervorlage nutzen, Button in der Gallerie
				// anwählen
				bool found = false;
				for (int i = 0; i < galleryStationeryPaper.Items.Count; i++)
				{
					StationeryRegEntry registerEntry = (StationeryRegEntry)((GalleryItem)galleryStationeryPaper.Items[i]).Data;
					// When the shared filename is empty, the first item that has a register entry
					// is selected, whatever its filename.
					if( (registerEntry != null && registerEntry.Filename == stationeryPaperFilename && registerEntry.PageNr == stationeryPaperPage) ||
						(registerEntry != null && stationeryPaperFilename == ""))
					{
						galleryStationeryPaper.SelectedItem = galleryStationeryPaper.Items[i];
						found = true;
						break;
					}
				}
				// A matching stationery that has no gallery item is treated like differing pages,
				// so the selection is cleared.
				if(!found)
				{
					stationaryDiffers = true;
				}
			}
			if (stationaryDiffers)
			{
				galleryStationeryPaper.SelectedItem = null;
			}
		}

		private void StampEditor_Executed(object sender, CommandExecutedEventArgs e)
		{
			CreateXmlStampForm stampForm = new CreateXmlStampForm();
			stampForm.ShowDialog();
		}	

		#endregion

		/// <summary>
		/// Ersetzt den direkten MailToUrl-Aufruf durch den ViewerInternen MailDialog
		/// </summary>
		public void SendFile_Executed(object sender, CommandExecutedEventArgs e)
		{
			// Opens the viewer's own mail dialog instead of a mailto URL.
			_viewer.OpenSendMailDlg();
		}
	}
}
