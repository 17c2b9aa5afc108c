/*
 * Keeps the ribbon's annotation controls and the stationery-paper gallery in step with the viewer.
 * Annotation button handlers turn clicks into viewer defaults (annotation type, line ending, fill
 * alpha). They push those onto the selected annotations through
 * ApplyAnnotationDefaultsToSelectedAnnotations, store choices in Settings.Default, and then call
 * the Adjust methods so the ribbon reflects the viewer again. Selecting an annotation runs the
 * path the other way, copying its properties into the viewer defaults. The stationery part renders
 * page one of dropped PDFs into thumbnails and keeps each as a registry-backed StationeryRegEntry
 * whose Sorting value orders the gallery. It reloads these from the current user's registry and
 * removes them from gallery, viewer and registry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Xml.XPath;

using Microsoft.Win32;


using Alvavex;
using Alvavex.EvteVia;
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Converter;
using Alvavex.EvteVia.InOut;
using Alvavex.EvteVia.Stationery;
using Alvavex.EvteVia.Viewing;
using Alvavex.EvteVia.Properties;
using Alvavex.EvteVia.Source;
using Alvavex.EvteVia.Source.DB;

using Elegant.Ui;
using Font = System.Drawing.Font;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Represents the main form of the application.
	/// </summary>
	public partial class ViewerFrame : System.Windows.Forms.Form
	{
			#region Methods

        /// <summary>
        /// Event handler for the <c>Click</c> event of the <see cref="Elegant.Ui.SplitButton"/> elements
        /// <c>DropDownLineEnding</c> and <c>DropDownLineBeginning</c>.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ddLineEnding_Click(object sender, System.EventArgs e)
        {
            // Maps the clicked line-ending button to its LineEndingType, one button per value.
            LineEndingType leType = LineEndingType.None;
            // A sender that matches none of the buttons returns before anything is changed, so the
            // viewer, settings and ribbon stay as they were.
            if (sender == this.btnRNone)
                leType = LineEndingType.None;
            else if (sender == this.btnRSquare)
                leType = LineEndingType.Square;
            else if (sender == this.btnRCircle)
                leType = LineEndingType.Circle;
            else if (sender == this.btnRDiamond)
                leType = LineEndingType.Diamond;
            else if (sender == this.btnROpenArrow)
                leType = LineEndingType.OpenArrow;
            else if (sender == this.btnRClosedArrow)
                leType = LineEndingType.ClosedArrow;
            else if (sender == this.btnRButt)
                leType = LineEndingType.Butt;
            else if (sender == this.btnRROpenArrow)
                leType = LineEndingType.ROpenArrow;
            else if (sender == this.btnRRClosedArrow)
                leType = LineEndingType.RClosedArrow;
            else
                return;
            // The order matters: the viewer default is set first so that applying defaults
            // restyles the selected annotations with the new ending. The choice is then stored in
            // the settings, and the ribbon is refreshed last so it shows the value just stored.
            _viewer.LineEndingType = leType;
            _viewer.ApplyAnnotationDefaultsToSelectedAnnotations();
            Settings.Default.LineEndingType = leType;
            this.AdjustLineTypes();
            AdjustLineFillColor();
        }

        /// <summary>
        /// Event handler for <c>MouseDown</c> event of the annotation selection buttons.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AnnotationSelection_MouseClick(object sender, System.EventArgs e)
        {
            // Sets the viewer's current annotation type from the toggle that was clicked; an
            // unknown sender leaves the type unchanged.
            if (sender == this.annoSelectToogleStamp)
            {
                _viewer.AnnotationTypeId = AnnotationType.Stamp;
            }
            else if (sender == this.annoSelectToogleEllipse)
            {
                _viewer.AnnotationTypeId = AnnotationType.Ellipse;
            }
            else if (sender == this.annoSelectToogleFreehand)
            {
                _viewer.AnnotationTypeId = AnnotationType.Freehand;
            }
            else if (sender == this.annoSelectToogleLine)
            {
                _viewer.AnnotationTypeId = AnnotationType.Line;
            }
            else if (sender == this.annoSelectToogleLink)
            {
                _viewer.AnnotationTypeId = AnnotationType.Hyperlink;
            }
            else if (sender == this.annoSelectToogleRectangle)
            {
                _viewer.AnnotationTypeId = AnnotationType.Rectangle;
            }
            else if (sender == this.annoSelectToggleNote)
            {
                // The single note button stands for two types, and it reuses whichever text
                // annotation (Note or Freetext) was last active according to the settings.
                _viewer.AnnotationTypeId = Settings.Default.LastTextAnnotation;
            }
            else if (sender == this.annoSelectToogleMarker)
            {
                _viewer.AnnotationTypeId = AnnotationType.Marker;
            }
        }

        /// <summary>
        /// Event handler for <c>OnAnnotationUnSelected</c> event of the viewer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _viewer_OnAnnotationUnSelected(object sender, AnnotationEventArgs e)
        {
            // After a deselection on the annotation tab, the tool returns to the type stored in
            // the settings, except when that stored type is Stamp, in which case the current type
            // is kept.
            if (ApplicationRibbon.CurrentTabPage == ribbonTabPageAnnotation && Settings.Default.SelectedAnnotation != AnnotationType.Stamp)
                _viewer.AnnotationTypeId = Settings.Default.SelectedAnnotation;
        }

        /// <summary>
        /// Event handler for <c>OnAnnotationSelected</c> event of the viewer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _viewer_OnAnnotationSelected(object sender, AnnotationEventArgs e)
        {
            // When the document carries permissions that forbid modifying annotations, selection
            // does not touch the viewer defaults or the ribbon. A document without permissions
            // (null) is treated as modifiable.
            if (this.Viewer.CurrentDocument.DocPermissions != null && !this.Viewer.CurrentDocument.DocPermissions.ModifyAnnotations)
                return;

            // The flag is held true while the viewer defaults and ribbon controls below are
            // rewritten from the selected annotation, and it is reset at the end of this method.
            _ignoreAnnoConfigChanges = true;
            AnnotationElement anno = e.AnnotationElement;
            // Blackening is never remembered as the last selected type for the annotation tab.
            if(anno.Type != AnnotationType.Blackening)
                _lastSelectedAnnoTypeOnAnnotationsTab = anno.Type;
            // Which tool follows the selection depends on the ribbon tab: on the annotation tab
            // any type except Blackening and Stamp becomes the active tool; on the edit tab only
            // Blackening does.
            if (ApplicationRibbon.CurrentTabPage == ribbonTabPageAnnotation)
            {
                if (anno.Type != AnnotationType.Blackening && anno.Type != AnnotationType.Stamp)
                    _viewer.AnnotationTypeId = anno.Type;
            }
            else if (ApplicationRibbon.CurrentTabPage == ribbonTabEdit)
            {
                if (anno.Type == AnnotationType.Blackening)
                    _viewer.AnnotationTypeId = anno.Type;
            }

            // Copies the selected annotation's style into the viewer's per-type defaults, so that
            // the next annotation drawn of that type looks the same. Types without a case here
            // leave the defaults untouched.
            switch (anno.Type)
            {
                case AnnotationType.Ellipse:
                    _viewer.LineColorEllipse = anno.LineColor;
                    _viewer.FillColorEllipse = anno.BackColor;
                    _viewer.LineThicknessEllipse = anno.LineThickness;
                    break;
                case AnnotationType.Rectangle:
                    _viewer.LineColorRectangle = anno.LineColor;
                    _viewer.FillColorRectangle = anno.BackColor;
                    _viewer.LineThicknessRectangle = anno.LineThickness;
                    break;
                case AnnotationType.Freehand:
                    _viewer.LineColorFreehand = anno.LineColor;
                    _viewer.LineThicknessFreehand = anno.LineThickness;
                    break;
                case AnnotationType.Line:
                    _viewer.LineThickness = anno.LineThickness;
                    _viewer.LineBeginningType = anno.LineBeginningType;
                    _viewer.LineEndingType = anno.LineEndingType;
                    _viewer.FillColorLine = anno.BackColor;
                    _viewer.LineColor = anno.LineColor;
                    break;
                case AnnotationType.Note:
                case AnnotationType.Freetext:
                    _viewer.FillColorNote = anno.BackColor;
                    _viewer.FontColorNote = anno.ForeColor;
                    _viewer.NoteFontName = anno.Font.Name;
                    _viewer.NoteFontSize = anno.Font.Size;
                    _viewer.NoteFontStyle = anno.Font.Style;
                    // Refreshes the font controls from the note font values just copied.
                    AdjustFontSettings();
                    break;
                case AnnotationType.Marker:
                    // Looks for one of the three marker colour buttons whose colour equals the
                    // annotation's fill, and stores its index 0 to 2 as the selected marker
                    // colour. For example, a fill equal to the second button's colour stores 1.
                    bool colorFound = false;
                    if (anno.BackColor == this.colorButtonFillMarker1.ButtonColor)
                    {
                        Settings.Default.MarkerColorSel = 0;
                        colorFound = true;
                    }
                    else if (anno.BackColor == this.colorButtonFillMarker2.ButtonColor)
                    {
                        Settings.Default.MarkerColorSel = 1;
                        colorFound = true;
                    }
                    else if (anno.BackColor == this.colorButtonFillMarker3.ButtonColor)
                    {
                        Settings.Default.MarkerColorSel = 2;
                        colorFound = true;
                    }

                    // If no button matches, the currently pressed marker button takes over the
                    // annotation's colour instead, so one of the three buttons still shows it;
                    // with no button pressed, only the viewer default changes.
                    if (colorFound)
                        this.AdjustColorButtonMarkerSelection();
                    else if(this.colorButtonFillMarker1.Pressed)
                        this.colorButtonFillMarker1.ButtonColor = anno.BackColor;
                    else if (this.colorButtonFillMarker2.Pressed)
                        this.colorButtonFillMarker2.ButtonColor = anno.BackColor;
                    else if (this.colorButtonFillMarker3.Pressed)
                        this.colorButtonFillMarker3.ButtonColor = anno.BackColor;
                    _viewer.FillColorMarker = anno.BackColor;
                    break;
            }
            // Applies the defaults just copied back to the selected annotations, then refreshes
            // every ribbon control group so it shows the new values.
            _viewer.ApplyAnnotationDefaultsToSelectedAnnotations();
            AdjustLineColor();
            this.AdjustLineFillColor();
            this.AdjustLineThicknessButtonsState();
            AdjustLineTypes();
            this.AdjustFillColor();
            AdjustTransparency();

            _ignoreAnnoConfigChanges = false;
        }

        /// <summary>
        /// Event handler for <c>OnAnnotationTypeChanged</c> event of the viewer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void viewer_OnAnnotationTypeChanged(object sender, EventArgs e)
        {
            // Stores the new type as the selected annotation in the settings, unless it is 0 or
            // AdhocSign; those are not stored, so a later deselection cannot return to them.
            if(_viewer.AnnotationTypeId != 0 && _viewer.AnnotationTypeId != AnnotationType.AdhocSign)
                Settings.Default.SelectedAnnotation = _viewer.AnnotationTypeId;
            // Layout is suspended while several ribbon groups are shown, hidden and re-filled, so
            // the form lays out once at ResumeLayout instead of after each change.
            this.SuspendLayout();
            AdjustLineColor();
            this.AdjustLineFillColor();
            this.AdjustLineThicknessButtonsState();
            AdjustLineTypes();
            this.AdjustFillColor();
            this.AdjustPressedStateAccordingToAnnotationType();
            AdjustTransparency();
            this.ResumeLayout();
        }

        /// <summary>
        /// Derives every toggle's pressed state and which settings groups are visible purely from
        /// the viewer's current annotation type, so at most one type toggle ends up pressed.
        /// </summary>
        private void AdjustPressedStateAccordingToAnnotationType()
        {
            this.annoSelectToogleStamp.Pressed = _viewer.AnnotationTypeId == AnnotationType.Stamp;
            this.annoSelectToogleEllipse.Pressed = _viewer.AnnotationTypeId == AnnotationType.Ellipse;
            this.annoSelectToogleFreehand.Pressed = _viewer.AnnotationTypeId == AnnotationType.Freehand;
            this.annoSelectToogleLine.Pressed = _viewer.AnnotationTypeId == AnnotationType.Line;
            this.annoSelectToogleRectangle.Pressed = _viewer.AnnotationTypeId == AnnotationType.Rectangle;
            this.annoSelectToogleLink.Pressed = _viewer.AnnotationTypeId == AnnotationType.Hyperlink;
            // Note and Freetext share one ribbon toggle.
            this.annoSelectToggleNote.Pressed = (_viewer.AnnotationTypeId == AnnotationType.Note ||
                                                _viewer.AnnotationTypeId == AnnotationType.Freetext);


            // If a text type is active, the sub-toggles and the stored last text type follow it.
            // Otherwise the stored last text type decides which icon the shared note toggle shows.
            AnnotationType noteType = _viewer.AnnotationTypeId;
            if (this.annoSelectToggleNote.Pressed)
            {
                this.toggleButtonFixNote.Pressed = _viewer.AnnotationTypeId == AnnotationType.Note;
                this.toggleButtonFreetextNote.Pressed = _viewer.AnnotationTypeId == AnnotationType.Freetext;
                Settings.Default.LastTextAnnotation = _viewer.AnnotationTypeId;
            }
            else
                noteType = Settings.Default.LastTextAnnotation;
            // Adjust image of Note annotation type selection button
            if(noteType == AnnotationType.Freetext)
                this.annoSelectToggleNote.DefaultLargeImage = this.toggleButtonFreetextNote.DefaultSmallImage;
            else if (noteType == AnnotationType.Note)
                this.annoSelectToggleNote.DefaultLargeImage = this.toggleButtonFixNote.DefaultSmallImage;

            
            this.annoSelectToogleMarker.Pressed = _viewer.AnnotationTypeId == AnnotationType.Marker;
            this.btnAdHocSign.Pressed = _viewer.AnnotationTypeId == AnnotationType.AdhocSign;

            // Each case below chooses the setting groups that apply to the type. For example,
            // Rectangle and Ellipse show the colours and line thickness plus the no-line button,
            // whereas Stamp and unknown types hide them all.
            this.ribbonGroupAnnoSettings.SuspendLayout();
            switch (_viewer.AnnotationTypeId)
            {
                case AnnotationType.Stamp:
                    this.buttonGroupFontOptions.Visible = false;
                    this.buttonGroupFontSelection.Visible = false;
                    this.buttonGroupLineStyles.Visible = false;
                    this.buttonGroupColors.Visible = false;
                    this.buttonGroupLineThickness.Visible = false;
                    this.buttonGroup3Colors.Visible = false;
                    this.toggleButtonNoLine.Visible = false;
                    this.dropDownLinkType.Visible = false;
                    // The no-line button is not only hidden but also taken out of the
                    // line-thickness group, and it is added back only where it applies. The
                    // Contains checks stop it from being added twice or removed when absent.
                    if(this.buttonGroupLineThickness.Controls.Contains(this.toggleButtonNoLine))
                        this.buttonGroupLineThickness.Controls.Remove(this.toggleButtonNoLine);
                    break;
                case AnnotationType.Rectangle:
                case AnnotationType.Ellipse:
                    this.buttonGroupFontOptions.Visible = false;
                    this.buttonGroupFontSelection.Visible = false;
                    this.buttonGroupLineStyles.Visible = false;
                    this.buttonGroupColors.Visible = true;
                    this.buttonGroupLineThickness.Visible = true;
                    this.buttonGroup3Colors.Visible = false;
                    this.toggleButtonNoLine.Visible = true;
                    this.dropDownLinkType.Visible = false;
                    if (!this.buttonGroupLineThickness.Controls.Contains(this.toggleButtonNoLine))
                    {
                        this.buttonGroupLineThickness.Controls.Add(this.toggleButtonNoLine);
                        // BringToFront sets its position among the group's controls after it is
                        // re-added.
                        this.toggleButtonNoLine.BringToFront();
                    }
                    break;
                case AnnotationType.Freehand:
                    this.buttonGroupFontOptions.Visible = false;
                    this.buttonGroupFontSelection.Visible = false;
                    this.buttonGroupLineStyles.Visible = false;
                    this.buttonGroupColors.Visible = false;
                    this.buttonGroupLineThickness.Visible = true;
                    this.buttonGroup3Colors.Visible = false;
                    this.toggleButtonNoLine.Visible = false;
                    this.dropDownLinkType.Visible = false;
                    if (this.buttonGroupLineThickness.Controls.Contains(this.toggleButtonNoLine))
                        this.buttonGroupLineThickness.Controls.Remove(this.toggleButtonNoLine);
                    break;
                case AnnotationType.Line:
                    this.buttonGroupFontOptions.Visible = false;
                    this.buttonGroupFontSelection.Visible = false;
                    this.buttonGroupLineStyles.Visible = true;
                    this.buttonGroupColors.Visible = false;
                    this.buttonGroupLineThickness.Visible = true;
                    this.buttonGroup3Colors.Visible = false;
                    this.toggleButtonNoLine.Visible = false;
                    this.dropDownLinkType.Visible = false;
                    if (this.buttonGroupLineThickness.Controls.Contains(this.toggleButtonNoLine))
                        this.buttonGroupLineThickness.Controls.Remove(this.toggleButtonNoLine);
                    break;
                case AnnotationType.Marker:
                    this.buttonGroupFontOptions.Visible = false;
                    this.buttonGroupFontSelection.Visible = false;
                    this.buttonGroupLineStyles.Visible = false;
                    this.buttonGroupColors.Visible = false;
                    this.buttonGroupLineThickness.Visible = false;
                    this.buttonGroup3Colors.Visible = true;
                    this.toggleButtonNoLine.Visible = false;
                    this.dropDownLinkType.Visible = false;
                    break;
                case AnnotationType.Note:
                case AnnotationType.Freetext:
                    this.buttonGroupFontOptions.Visible = true;
                    this.buttonGroupFontSelection.Visible = true;
                    this.buttonGroupLineStyles.Visible = false;
                    this.buttonGroupColors.Visible = true;
                    this.buttonGroupLineThickness.Visible = false;
                    this.buttonGroup3Colors.Visible = false;
                    this.dropDownLinkType.Visible = false;
                    if (this.buttonGroupLineThickness.Controls.Contains(this.toggleButtonNoLine))
                        this.buttonGroupLineThickness.Controls.Remove(this.toggleButtonNoLine);
                    break;
                case AnnotationType.Hyperlink:
                    this.buttonGroupFontOptions.Visible = false;
                    this.buttonGroupFontSelection.Visible = false;
                    this.buttonGroupLineStyles.Visible = false;
                    this.buttonGroupColors.Visible = false;
                    this.buttonGroupLineThickness.Visible = true;
                    this.buttonGroup3Colors.Visible = false;
                    this.toggleButtonNoLine.Visible = true;
                    this.dropDownLinkType.Visible = true;
                    if (!this.buttonGroupLineThickness.Controls.Contains(this.toggleButtonNoLine))
                    {
                        this.buttonGroupLineThickness.Controls.Add(this.toggleButtonNoLine);
                        this.toggleButtonNoLine.BringToFront();
                    }
                    break;
                default:
                    this.buttonGroupFontOptions.Visible = false;
                    this.buttonGroupFontSelection.Visible = false;
                    this.buttonGroupLineStyles.Visible = false;
                    this.buttonGroupColors.Visible = false;
                    this.buttonGroupLineThickness.Visible = false;
                    this.buttonGroup3Colors.Visible = false;
                    this.toggleButtonNoLine.Visible = false;
                    this.dropDownLinkType.Visible = false;
                    if (this.buttonGroupLineThickness.Controls.Contains(this.toggleButtonNoLine))
                        this.buttonGroupLineThickness.Controls.Remove(this.toggleButtonNoLine);
                    break;
            }
            // Lays out the settings group once after all visibility changes, and repaints it
            // together with its child controls.
            this.ribbonGroupAnnoSettings.ResumeLayout(true);
            this.ribbonGroupAnnoSettings.Invalidate(true);
        }

        /// <summary>
        /// Mouse-up preview on the stamp toggle routes into the shared selection handler; the event
        /// args are unused there, so null is passed.
        /// </summary>
        private void annoSelectToogleStamp_PreviewMouseUp(object sender, Elegant.Ui.PreviewMouseEventArgs e)
        {
               AnnotationSelection_MouseClick(sender, null);
        }

        /// <summary>
        /// Same routing for the shared note toggle, which then picks the last text annotation type.
        /// </summary>
        private void annoSelectToggleNote_PreviewMouseUp(object sender, Elegant.Ui.PreviewMouseEventArgs e)
        {
            AnnotationSelection_MouseClick(sender, null);
        }

        /// <summary>
        /// Any change to a toggle's pressed state is overwritten with the state derived from the
        /// viewer, so the toggles cannot drift from the active annotation type.
        /// </summary>
        private void annoSelectToogle_PressedChanged(object sender, System.EventArgs e)
        {
            this.AdjustPressedStateAccordingToAnnotationType();
        }

        /// <summary>
        /// Drops without file-list data are ignored. Otherwise only the dropped files matching the
        /// PDF MIME type are handed on for stationery creation.
        /// </summary>
        private void galleryStationeryPaper_DragDrop(object sender, DragEventArgs e)
		{
			bool has = e.Data.GetDataPresent(DataFormats.FileDrop);
			if (!has)
				return;

               MimeType[] mimeTypes = new MimeType[] { MimeType.PDF };
			List<string> addfiles = Global.GetFilenamesFromFileDrop(ref e, mimeTypes);
               this.AddStationery(addfiles);
		}

		/// <summary>
		/// For each dropped file the viewer accepts, this renders the first page into an in-memory
		/// TIF and turns it into a gallery thumbnail backed by a new registry entry.
		/// </summary>
		private void AddStationery(List<string> addfiles)
		{
			foreach(string filename in addfiles)
			{
				if (_viewer.FileInsertable(filename))
				{
					PDF2Image converter  = new PDF2Image();
					converter.SourceFileName = filename;
					converter.DestFile = new MemoryStream();
					converter.DestMimeType = MimeType.TIF;
					// Resolution 10 keeps the rendering fast; the result serves only as a
					// thumbnail.
					converter.TargetResolution = 10; // set fast resolution
					converter.PagesToConvert = "1";
					converter.LicenseCompany = _viewer.LicenseCompany;
					converter.LicenseKey = _viewer.LicenseKey;
					converter.Viewer = _viewer;
					// When conversion fails, the failure is logged and the loop moves on to the
					// next file.
					if (!converter.Convert())
					{
						Logger.GetGUILogger().Error("Converter failed for Stationery ");
					}
					else
					{
						System.Drawing.Bitmap bmp = new Bitmap(converter.DestFile);
						StationeryRegEntry bentry = new StationeryRegEntry(this.galleryStationeryPaper);
						// If the registry entry cannot be opened, the method returns, and the
						// files still left in the list are not added.
						if (!bentry.Open())
						{
							Logger.GetGUILogger().Error("IgalleryStationeryPaper_DragDrop failed with creating a StatEntry in registry ");
							return;
						}
						bentry.Filename = filename;
						// The new entry is sorted after every existing item: it gets the highest
						// Sorting plus one. For example, items with Sorting 0, 3 and 1 give 4, and
						// an empty gallery gives 0.
						int sorting = 0;

						for(int i = 0; i < galleryStationeryPaper.Items.Count; i++)
						{
							if (((StationeryRegEntry)((GalleryItem)galleryStationeryPaper.Items[i]).Data).Sorting >= sorting)
								sorting = ((StationeryRegEntry)((GalleryItem)galleryStationeryPaper.Items[i]).Data).Sorting + 1;
						}					
						bentry.Sorting = sorting;
						bentry.PageNr = 1;
						// The bitmap is handed to the entry as its thumbnail before the local
						// bitmap is disposed.
						bentry.ThumbImage = bmp;
						bmp.Dispose();
						galleryStationeryPaper.Items.Add(bentry.GalleryItem);
						this.galleryStationeryPaper.Update();
                         // The panel over the gallery is shown only while the gallery holds at
                         // most one item.
                         this.panelOverGallery.Visible = (this.galleryStationeryPaper.Items.Count <= 1);
					}
				}
			}
		}
              /// <summary>
              /// Rebuilds the gallery from the registry: entry 0 always goes first and is selected,
              /// then each numbered subkey is inserted in order of its Sorting value.
              /// </summary>
              private void ReadStationeryPaperFromRegistry()
              {
                  try
                  {
                      StationeryRegEntry entry = new Alvavex.EvteVia.Stationery.StationeryRegEntry(0, this.galleryStationeryPaper);
                      entry.Open();
                      this.galleryStationeryPaper.Items.Insert(0, entry.GalleryItem);
                      this.galleryStationeryPaper.SelectedItem = entry.GalleryItem;
                      // Without the stationery key, only entry 0 is shown. Note that the return
                      // skips the panel visibility update further down.
                      RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ALVAVEX software GmbH\ALVAVEX image\Stationery Papers");
                      if (rk == null)
                          return;

                      // Subkey names must be integers; a non-numeric name makes Convert.ToInt32
                      // throw, and the outer catch logs it, ending the load of the remaining
                      // entries.
                      string[] stationerySubKeys = rk.GetSubKeyNames();
                      foreach (string stationerySubKey in stationerySubKeys)
                      {
                          entry = new Alvavex.EvteVia.Stationery.StationeryRegEntry(Convert.ToInt32(stationerySubKey), this.galleryStationeryPaper);
                          if (!entry.Open())
                          {
                              Logger.GetGUILogger().Error("ReadStationeryPaperFromRegistry failed with creating a StatEntry in registry ");
                              return;
                          }
                          // Entries whose file no longer exists are removed from the registry and
                          // skipped.
                          if (!File.Exists(entry.Filename))
                          {
                              entry.CleanupRegistry();
                              continue;
                          }
                          // Insertion sort by Sorting: the entry goes before the first item with a
                          // larger value, and after items with an equal value. For example,
                          // inserting 2 into items sorted 0, 1, 3 places it at index 2.
                          int i;
                          for (i = 0; i < this.galleryStationeryPaper.Items.Count; i++)
                          {
                              if (entry.Sorting < ((StationeryRegEntry)((GalleryItem)galleryStationeryPaper.Items[i]).Data).Sorting)
                                  break;
                          }
                          this.galleryStationeryPaper.Items.Insert(i, entry.GalleryItem);
                      }
                      this.panelOverGallery.Visible = (this.galleryStationeryPaper.Items.Count <= 1);
                  }
                  catch (Exception e)
                  {
                      Logger.GetGUILogger().Error("Exception while  ReadStationeryPaperFromRegistry", e);
                  }
              }

               /// <summary>
               /// Event handler for <see cref="DragOver"/> event of the <c>galleryStationeryPaper</c> control.
               /// </summary>
               /// <param name="sender">The source of the event.</param>
               /// <param name="e">A <see cref="DragEventArgs"/> that contains the event data.</param>
               private void galleryStationeryPaper_DragOver(object sender, DragEventArgs e)
		{
			// Shows the Move effect only when at least one dropped PDF can be inserted by the
			// viewer. Otherwise the effect is None, and data with no file list leaves the effect
			// as it is.
			bool has = e.Data.GetDataPresent(DataFormats.FileDrop);
			if (has)
			{
                    MimeType[] mimeTypes = new MimeType[] { MimeType.PDF };
                    List<string> addfiles = Global.GetFilenamesFromFileDrop(ref e, mimeTypes);
				bool found = false;
				foreach(string filename in addfiles)
				{
					if (_viewer.FileInsertable(filename))
					{
						found = true;
						break;
					}
				}
				if (found)
					e.Effect = DragDropEffects.Move;
				else
					e.Effect = DragDropEffects.None;
			}
		}

        /// <summary>
        /// Converts the clicked transparency button into an alpha value in steps of 51, for example
        /// 80 percent gives 204 and 20 percent gives 51. It applies that alpha to the fill default
        /// of the active annotation type.
        /// </summary>
        private void toggleButtonTransparency_Click(object sender, EventArgs e)
        {
            int alpha = 0;
            if(sender == this.toggleButtonTransparency100)
                alpha = 255;
            else if (sender == this.toggleButtonTransparency80)
            {
                this.dropDownTransparency.DefaultSmallImage = this.toggleButtonTransparency80.DefaultSmallImage;
                alpha = 204;
            }
            else if (sender == this.toggleButtonTransparency60)
            {
                this.dropDownTransparency.DefaultSmallImage = this.toggleButtonTransparency60.DefaultSmallImage;
                alpha = 153;
            }
            else if (sender == this.toggleButtonTransparency40)
            {
                this.dropDownTransparency.DefaultSmallImage = this.toggleButtonTransparency40.DefaultSmallImage;
                alpha = 102;
            }
            else if (sender == this.toggleButtonTransparency20)
            {
                this.dropDownTransparency.DefaultSmallImage = this.toggleButtonTransparency20.DefaultSmallImage;
                alpha = 51;
            }
            else if (sender == this.toggleButtonTransparency0)
            {
                this.dropDownTransparency.DefaultSmallImage = this.toggleButtonTransparency0.DefaultSmallImage;
                alpha = 0;
            }
            // Color.FromArgb(alpha, color) keeps the red, green and blue of the current fill and
            // swaps only the alpha. For example, at 60 percent a red fill (255,0,0) becomes alpha
            // 153 with the same red. Freehand and all other types leave their colours as they are.
            switch (_viewer.AnnotationTypeId)
            {
                case AnnotationType.Rectangle:
                    _viewer.FillColorRectangle = Color.FromArgb(alpha, _viewer.FillColorRectangle); 
                    break;
                case AnnotationType.Ellipse:
                    _viewer.FillColorEllipse = Color.FromArgb(alpha, _viewer.FillColorEllipse);
                    break;
                case AnnotationType.Note:
                case AnnotationType.Freetext:
                    _viewer.FillColorNote = Color.FromArgb(alpha, _viewer.FillColorNote);
                    break;
                case AnnotationType.Freehand:
                    break;
            }
            // Restyles the selected annotations with the new fill and then lets AdjustTransparency
            // re-derive the button states from the viewer's value.
            _viewer.ApplyAnnotationDefaultsToSelectedAnnotations();
            this.AdjustTransparency();
        }

        /// <summary>
        /// Reads the fill alpha of the active type and picks the matching transparency button.
        /// Types without a fill case keep alpha 255, which selects the 100 button.
        /// </summary>
        private void AdjustTransparency()
        {
            int alpha = 255;

            switch (_viewer.AnnotationTypeId)
            {
                case AnnotationType.Rectangle:
                    alpha = _viewer.FillColorRectangle.A;
                    break;
                case AnnotationType.Ellipse:
                    alpha = _viewer.FillColorEllipse.A;
                    break;
                case AnnotationType.Note:
                case AnnotationType.Freetext:
                    alpha = _viewer.FillColorNote.A;
                    break;
                case AnnotationType.Freehand:
                    break;
            }
            // The ranges sort any alpha into one of the six buttons. For example, 204 lies in 175
            // to 225 and selects 80, 153 lies in 124 to 174 and selects 60, and 0 selects 0.
            if (alpha >= 0 && alpha <= 21)
                this.dropDownTransparency.DefaultSmallImage = this.toggleButtonTransparency0.DefaultSmallImage;
            else if (alpha > 21 && alpha <= 72)
                this.dropDownTransparency.DefaultSmallImage = this.toggleButtonTransparency20.DefaultSmallImage;
            else if (alpha > 72 && alpha <= 123)
                this.dropDownTransparency.DefaultSmallImage = this.toggleButtonTransparency40.DefaultSmallImage;
            else if (alpha > 123 && alpha <= 174)
                this.dropDownTransparency.DefaultSmallImage = this.toggleButtonTransparency60.DefaultSmallImage;
            else if (alpha > 174 && alpha <= 225)
                this.dropDownTransparency.DefaultSmallImage = this.toggleButtonTransparency80.DefaultSmallImage;
            else
                this.dropDownTransparency.DefaultSmallImage = this.toggleButtonTransparency100.DefaultSmallImage;


            // Sets the pressed states with the same ranges, so exactly one transparency button
            // ends up pressed.
            this.toggleButtonTransparency0.Pressed = (alpha >= 0 && alpha <= 21);
            this.toggleButtonTransparency20.Pressed = (alpha > 21 && alpha <= 72);
            this.toggleButtonTransparency40.Pressed = (alpha > 72 && alpha <= 123);
            this.toggleButtonTransparency60.Pressed = (alpha > 123 && alpha <= 174);
            this.toggleButtonTransparency80.Pressed = (alpha > 174 && alpha <= 225);
            this.toggleButtonTransparency100.Pressed = (alpha > 225);
        }

        /// <summary>
        /// Deletes the gallery item that is selected right now; with no selection, only the panel
        /// visibility is refreshed.
        /// </summary>
        private void buttonDeleteStationeryPaper_Click(object sender, EventArgs e)
        {
            this.RemoveGalleryItem(this.galleryStationeryPaper.SelectedItem);
        }

        /// <summary>
        /// Removes one stationery entry everywhere it is held: from the gallery, from its thumbnail
        /// image, from the viewer's stationery manager and from the registry.
        /// </summary>
        private void RemoveGalleryItem(object item)
        {
            if (item != null)
            {
                GalleryItem pgItem = (GalleryItem)item;
                StationeryRegEntry bentry = (StationeryRegEntry)pgItem.Data;
                // Entries with an empty filename are kept, and the method returns before the panel
                // visibility update.
                if (bentry.Filename == "")
                    return;
                this.galleryStationeryPaper.Items.Remove(pgItem);
                // The thumbnail image is disposed and then cleared from the item, because the item
                // itself is no longer in the gallery.
                pgItem.Image.Dispose();
                pgItem.Image = null;

                // The viewer drops the metafile it holds for this file and page, so the deleted
                // stationery is not used any more.
                _viewer.StationeryManager.RemoveStationeryMetafile(bentry.Filename, bentry.PageNr);

                bentry.CleanupRegistry();

                // Selects the first remaining item; this requires at least one item to be left in
                // the gallery.
                this.galleryStationeryPaper.SelectedItem = this.galleryStationeryPaper.Items[0];
            }
            // Shows the panel over the gallery again once at most one item remains.
            this.panelOverGallery.Visible = (this.galleryStationeryPaper.Items.Count <= 1);
        }
              #endregion
	}
}
