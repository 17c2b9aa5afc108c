/*
 * Ribbon event handlers for the viewer form pass each user action on to `_viewer` and keep the
 * ribbon's pressed states, enabled flags and drop-down images in step with the viewer's state.
 * Several groups set a single mode on `_viewer` and then rebuild every related button from that
 * stored value, so only the button matching the current mode stays pressed. Some choices are also
 * written to `Properties.Settings.Default`. Annotation import and export move XFDF data between a
 * file chosen in a dialog and the viewer.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.AppResources;
using Alvavex.EvteVia.Dialogs;
using Alvavex.EvteVia.Helper;
using Alvavex.EvteVia.SafeArchive;
using Elegant.Ui;

namespace Alvavex.EvteVia
{
	public partial class ViewerFrame : Form
	{
		#region Stationary
		/// <summary>
		/// Clicking the gallery clears its selection, so both remove buttons are disabled because
		/// there is nothing left to remove.
		/// </summary>
		private void galleryStationeryPaper_MouseClick_1(object sender, MouseEventArgs e)
		{
			galleryStationeryPaper.SelectedItem = null;
			this.buttonRemoveStationeryPaper.Enabled = false;
			this.BtnRemoveStationery.Enabled = false;
		}

		private void galleryStationeryPaper_MouseUp(object sender, MouseEventArgs e)
		{
			// Only the right mouse button shows a menu, and a new popup holding one "Delete" item
			// is built on each click.
			if (e.Button == MouseButtons.Right)
			{
				PopupMenu menu = new PopupMenu();

				var item = new Elegant.Ui.Button();
				item.Text = "Delete";
				menu.Items.Add(item);

				menu.Show();
			}
		}

		#endregion

		#region Annotations
		private void exportAnnots_Click(object sender, EventArgs e)
		{
			// Without an open document there is nothing to export, so no dialog is shown.
			if (_viewer.CurrentDocument == null) return;

			SaveFileDialog sfd = new SaveFileDialog();
			try
			{
				sfd.AddExtension = true;
				sfd.Filter = "XFDF Datei (*.xfdf)|*.xfdf";
				sfd.FilterIndex = 1;
				// Offers the document's own XFDF file name as the default target.
				sfd.FileName = _viewer.CurrentDocument.XfdfFilename;

				if (sfd.ShowDialog() == DialogResult.OK)
				{
					// The export runs only after the user confirms, and the `using` block closes
					// the writer even if writing throws.
					string xfdf = _viewer.XfdfExport();
					using (var sw = new System.IO.StreamWriter(sfd.FileName))
					{
						sw.Write(xfdf);
					}
        }
			}
			catch (Exception ex)
			{
				// Failures are only logged, with the target name; the user sees no message.
				Logger.GetNativeLogger().Error("exportAnnots_Click: to " + sfd.FileName , ex);
			}
			// Runs after the try/catch, so the dialog is disposed on both the success and the
			// logged-failure path.
			sfd.Dispose();
		}

		private void importAnnots_Click(object sender, EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			try
			{
				ofd.Filter = "XFDF Dokument|*.xfdf";
				ofd.Multiselect = false;
				if (ofd.ShowDialog() == DialogResult.OK)
				{
    				// Opens the chosen file read-only and hands the open stream to the viewer's
    				// importer, then closes it.
    				System.IO.FileStream fs = new System.IO.FileStream(ofd.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
					_viewer.XfdfImport(fs);
					fs.Close();
					fs.Dispose();
        }
			}
			catch (Exception ex)
			{
				Logger.GetNativeLogger().Error("importAnnots_Click: to " + ofd.FileName, ex);
			}
			ofd.Dispose();
		}
		#endregion

		#region Signatures
		/// <summary>
		/// Shared by both signature toggles, which are kept mutually exclusive: the other button
		/// takes the opposite state of the clicked one. For example, pressing DIGSIG releases
		/// CIBSIG, and the setting becomes "DIGSIG". The annotation mode is set to ad hoc signing
		/// in every case.
		/// </summary>
		private void toggleButtonDIGSIGCIBSIG_Click(object sender, EventArgs e)
		{
			_viewer.AnnotationTypeId = AnnotationType.AdhocSign;

			if (sender == toggleButtonDIGSIG)
				toggleButtonCIBSIG.Pressed = !toggleButtonDIGSIG.Pressed;
			else
				toggleButtonDIGSIG.Pressed = !toggleButtonCIBSIG.Pressed;

			// The choice is saved to user settings, and any exception from saving is swallowed, so
			// the in-memory setting still applies for this session.
			Properties.Settings.Default.DefaultSignatureFieldType = toggleButtonCIBSIG.Pressed ? "CIBSIG" : "DIGSIG";

// ReSharper disable EmptyGeneralCatchClause
			try { Properties.Settings.Default.Save(); }
			catch (Exception){ }
// ReSharper restore EmptyGeneralCatchClause
		}
		#endregion

		#region Notes and Search
		private void toggleButtonNote_PressedChanged(object sender, EventArgs e)
		{
			// Both note toggles share this handler. While the freetext button is enabled, the
			// sender becomes the only pressed button, and the matching type is stored in settings
			// and on the viewer.
			if (this.toggleButtonFreetextNote.Enabled)
			{
				toggleButtonFixNote.Pressed = sender == toggleButtonFixNote;
				toggleButtonFreetextNote.Pressed = sender == toggleButtonFreetextNote;
				Properties.Settings.Default.SelectedAnnotation =	toggleButtonFixNote.Pressed ? AnnotationType.Note : AnnotationType.Freetext;
				_viewer.AnnotationTypeId = toggleButtonFixNote.Pressed ? AnnotationType.Note : AnnotationType.Freetext;
			}
			else  // freetext note disabled
			{
				// With freetext unavailable, the fixed note is forced on, whichever button raised
				// the event.
				toggleButtonFixNote.Pressed = true;
				_viewer.AnnotationTypeId =	AnnotationType.Note;
			}
		}

		private void toggleButtonSearch_PressedChanged(object sender, EventArgs e)
		{	
			// The viewer is only updated when its state differs from the button, and search
			// results are shown exactly while the search UI is visible. The cast assumes the
			// sender is a `ToggleButton`.
			if ( ((ToggleButton)sender).Pressed != _viewer.SearchUIVisible)
			{
				_viewer.SearchUIVisible = ((ToggleButton)sender).Pressed;
				_viewer.SearchShowResults = _viewer.SearchUIVisible;
			}
		}

		private void annoSelectToggleNote_PreviewMouseDown(object sender, PreviewMouseEventArgs e)
		{
		}
		#endregion

		#region Blackening
		private void btnApplyBlackening_Click(object sender, EventArgs e)
		{
			_viewer.BlackeningApply();
		}

		private void buttonEditBlackening_PressedChanged(object sender, EventArgs e)
		{
			// Pressing enters blackening mode; releasing returns the viewer to no annotation mode.
			_viewer.AnnotationTypeId = buttonEditBlackening.Pressed ? AnnotationType.Blackening : AnnotationType.None;
		}
		#endregion

		#region PDF-Convert
		private void convert2PDFbutton_Click(object sender, EventArgs e)
		{
			_viewer.CurrentDocument.ConvertToPDF();
		}

		/// <summary>
		/// Each version toggle stores its PDF version on the viewer and copies the matching icons
		/// onto the version drop-down, so the closed drop-down shows the current choice. These
		/// handlers run on any pressed-state change without checking `Pressed`.
		/// </summary>
		private void convert2PDFToggleFormat1_PressedChanged(object sender, EventArgs e)
		{
			_viewer.PdfConvertPDFVersion = PDFVersion.PDFv1_3;

			convert2PDFDropDownVersion.DefaultLargeImage = Alvavex.EvteVia.Properties.Resources.btnPDFversion1_3large;
			convert2PDFDropDownVersion.DefaultSmallImage = Alvavex.EvteVia.Properties.Resources.btnPDFversion1_3small;
		}

		private void convert2PDFToggleFormat2_PressedChanged(object sender, EventArgs e)
		{
			_viewer.PdfConvertPDFVersion = PDFVersion.PDFv1_4;

			convert2PDFDropDownVersion.DefaultLargeImage = Alvavex.EvteVia.Properties.Resources.btnPDFversion1_4large;
			convert2PDFDropDownVersion.DefaultSmallImage = Alvavex.EvteVia.Properties.Resources.btnPDFversion1_4small;
		}

		private void convert2PDFToggleFormat3_PressedChanged(object sender, EventArgs e)
		{
			_viewer.PdfConvertPDFVersion = PDFVersion.PDFv1_5;

			convert2PDFDropDownVersion.DefaultLargeImage = Alvavex.EvteVia.Properties.Resources.btnPDFversion1_5large;
			convert2PDFDropDownVersion.DefaultSmallImage = Alvavex.EvteVia.Properties.Resources.btnPDFversion1_5small;
		}

		private void convert2PDFToggleFormat4_PressedChanged(object sender, EventArgs e)
		{
			_viewer.PdfConvertPDFVersion = PDFVersion.PDFv1_6;

			convert2PDFDropDownVersion.DefaultLargeImage = Alvavex.EvteVia.Properties.Resources.btnPDFversion1_6large;
			convert2PDFDropDownVersion.DefaultSmallImage = Alvavex.EvteVia.Properties.Resources.btnPDFversion1_6small;
		}

		private void convert2PDFToggleFormat5_PressedChanged(object sender, EventArgs e)
		{
			_viewer.PdfConvertPDFVersion = PDFVersion.PDFv1_7;

			convert2PDFDropDownVersion.DefaultLargeImage = Alvavex.EvteVia.Properties.Resources.btnPDFversion1_7large;
			convert2PDFDropDownVersion.DefaultSmallImage = Alvavex.EvteVia.Properties.Resources.btnPDFversion1_7small;
		}

		private void convert2PDFToggleFormat6_PressedChanged(object sender, EventArgs e)
		{
			_viewer.PdfConvertPDFVersion = PDFVersion.PDFv1_7_EL3;

			convert2PDFDropDownVersion.DefaultLargeImage = Alvavex.EvteVia.Properties.Resources.btnPDFversion1_7EL3large;
			convert2PDFDropDownVersion.DefaultSmallImage = Alvavex.EvteVia.Properties.Resources.btnPDFversion1_7EL3small;
		}

		private void convert2PDFToggleFormat7_PressedChanged(object sender, EventArgs e)
		{
			// Pressing the PDF/A toggle shows an information box, disables the security button,
			// and locks font embedding with the all-fonts icon shown.
			if (convert2PDFToggleFormat7.Pressed)
			{
				_viewer.ShowMessageBox(MessageBoxId.PDFConvertPDFA_Activated,
					string.Format(Properties.Resources.PDFConvertPDFA_Info),
					MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

        this.convert2PDFButtonSecurity.Enabled = false;

				convert2PDFDropDownFontEmbed.DefaultLargeImage = Alvavex.EvteVia.Properties.Resources.btnPDFFontsAllLarge;
				convert2PDFDropDownFontEmbed.DefaultSmallImage = Alvavex.EvteVia.Properties.Resources.btnPDFFontsAllSmall;
				convert2PDFDropDownFontEmbed.Enabled = false;

			}
			else
			{
        // Releasing PDF/A re-enables security and font embedding and restores the font icon from
        // the viewer's stored embedding choice.
        this.convert2PDFButtonSecurity.Enabled = true;

				convert2PDFDropDownFontEmbed.Enabled = true;
				switch (_viewer.PdfConvertEmbedFonts)
				{
					case PDFFontEmbedding.AllUsedFonts:
					// `default` shares the all-fonts branch, so any other enum value shows the
					// all-fonts icon.
					default:
						convert2PDFDropDownFontEmbed.DefaultLargeImage = Alvavex.EvteVia.Properties.Resources.btnPDFFontsAllLarge;
						convert2PDFDropDownFontEmbed.DefaultSmallImage = Alvavex.EvteVia.Properties.Resources.btnPDFFontsAllSmall;
						break;

					case PDFFontEmbedding.NoStandardFonts:
						convert2PDFDropDownFontEmbed.DefaultLargeImage = Alvavex.EvteVia.Properties.Resources.btnPDFFontsSomeLarge;
						convert2PDFDropDownFontEmbed.DefaultSmallImage = Alvavex.EvteVia.Properties.Resources.btnPDFFontsSomeSmall;
						break;

					case PDFFontEmbedding.NoFonts:
						convert2PDFDropDownFontEmbed.DefaultLargeImage = Alvavex.EvteVia.Properties.Resources.btnPDFFontsNoneLarge;
						convert2PDFDropDownFontEmbed.DefaultSmallImage = Alvavex.EvteVia.Properties.Resources.btnPDFFontsNoneSmall;
						break;
				}
			}

			// Only pressing sets the PDF/A version. Releasing leaves `PdfConvertPDFVersion` at
			// PDF_A until another version toggle changes it.
			if (convert2PDFToggleFormat7.Pressed)
			{
				_viewer.PdfConvertPDFVersion = PDFVersion.PDF_A;
				convert2PDFDropDownVersion.DefaultLargeImage = Alvavex.EvteVia.Properties.Resources.btnPDFversionA_1blarge;
				convert2PDFDropDownVersion.DefaultSmallImage = Alvavex.EvteVia.Properties.Resources.btnPDFversionA_1bsmall;
			}
		}

		private void convert2PDFToggleFontEmbed1_PressedChanged(object sender, EventArgs e)
		{
			// Each font toggle stores its embedding choice and updates the font drop-down icons to
			// match, the same pattern as the version toggles.
			_viewer.PdfConvertEmbedFonts = PDFFontEmbedding.NoFonts;

			convert2PDFDropDownFontEmbed.DefaultLargeImage = Alvavex.EvteVia.Properties.Resources.btnPDFFontsNoneLarge;
			convert2PDFDropDownFontEmbed.DefaultSmallImage = Alvavex.EvteVia.Properties.Resources.btnPDFFontsNoneSmall;
		}

		private void convert2PDFToggleFontEmbed2_PressedChanged(object sender, EventArgs e)
		{
			_viewer.PdfConvertEmbedFonts = PDFFontEmbedding.NoStandardFonts;
			convert2PDFDropDownFontEmbed.DefaultLargeImage = Alvavex.EvteVia.Properties.Resources.btnPDFFontsSomeLarge;
			convert2PDFDropDownFontEmbed.DefaultSmallImage = Alvavex.EvteVia.Properties.Resources.btnPDFFontsSomeSmall;
		}

		private void convert2PDFToggleFontEmbed3_PressedChanged(object sender, EventArgs e)
		{
			_viewer.PdfConvertEmbedFonts = PDFFontEmbedding.AllUsedFonts;
			convert2PDFDropDownFontEmbed.DefaultLargeImage = Alvavex.EvteVia.Properties.Resources.btnPDFFontsAllLarge;
			convert2PDFDropDownFontEmbed.DefaultSmallImage = Alvavex.EvteVia.Properties.Resources.btnPDFFontsAllSmall;
		}

		private void convert2PDFRibbonGroupSettings_DialogLauncherButtonClick(object sender, EventArgs e)
		{
			_viewer.ShowPdfConvertSettingsDialog();
		}

		private void convert2PDFButtonSecurity_Click(object sender, EventArgs e)
		{
			_viewer.ShowPdfConvertSecurityDialog();
		}
		#endregion
    #region navigation
		/// <summary>
		/// Exposes the form's viewer instance to callers outside the form.
		/// </summary>
		public Viewer Viewer { get { return _viewer; } }

		/// <summary>
		/// Prevents that Designer serializes ForceNewInstance in Designer.Code
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ForceNewInstance
		{
			// Plain pass-through to the backing field; the attribute keeps the designer from
			// writing it into generated code.
			get { return _forceNewInstance; }
			set { _forceNewInstance = value; }
		}

    private void NavbarMode_MouseClick(object sender, EventArgs e)
    {
			// Each navigation button toggles its own panel. Clicking the active mode closes the
			// bar (None), and clicking another switches to it. For example, with Thumbnails
			// active, clicking btnOutlines sets Outlines.
			if (sender == splitButtonThumbnails)
			{
				_viewer.NavBarMode = (_viewer.NavBarMode == Alvavex.EvteVia.NavBarMode.Thumbnails) ?
														 NavBarMode.None :
														 NavBarMode.Thumbnails;
			}
			else if (sender == btnAttachments)
			{
				_viewer.NavBarMode = (_viewer.NavBarMode == Alvavex.EvteVia.NavBarMode.Attachments) ?
														 NavBarMode.None :
														 NavBarMode.Attachments;
			}
			else if (sender == btnOutlines)
			{
				_viewer.NavBarMode = (_viewer.NavBarMode == Alvavex.EvteVia.NavBarMode.Outlines) ?
														 NavBarMode.None :
														 NavBarMode.Outlines;
			}
			else if (sender == btnLayers)
			{
				_viewer.NavBarMode = (_viewer.NavBarMode == Alvavex.EvteVia.NavBarMode.Layers) ?
														 NavBarMode.None :
														 NavBarMode.Layers;
			}
			else if (sender == btnSignatures)
			{
				_viewer.NavBarMode = (_viewer.NavBarMode == Alvavex.EvteVia.NavBarMode.Signatures) ?
														 NavBarMode.None :
														 NavBarMode.Signatures;
			}
			// Rebuilds every pressed state from the viewer's mode, because otherwise the button of
			// the previous mode would stay pressed.
			AdjustPressedNavbarmode();
		}

		private void AdjustPressedNavbarmode()
		{
			// Each button is pressed only when its mode is current, so at most one is pressed, and
			// None releases all five.
			NavBarMode m = _viewer.NavBarMode;
			splitButtonThumbnails.Pressed=(m == NavBarMode.Thumbnails);
			btnAttachments.Pressed = (m == NavBarMode.Attachments);
			btnOutlines.Pressed = (m == NavBarMode.Outlines);
			btnLayers.Pressed = (m == NavBarMode.Layers);
			btnSignatures.Pressed = (m == NavBarMode.Signatures);
    }

    private void btnSameInstance_PressedChanged(object sender, EventArgs e)
    {
      // Writes to the viewer only when the value differs, which avoids a redundant assignment when
      // the change came from the viewer's own state.
      if (btnSameInstance.Pressed != _viewer.SameInstance)
        _viewer.SameInstance = btnSameInstance.Pressed;
    }
#endregion

		#region hyperlink
		private void linkbuttonhyperlink_Click(object sender, EventArgs e)
		{
			// Maps the clicked button to its link type. An unrecognised sender leaves the type
			// unchanged, but the buttons are still re-synced below.
			if (sender == linkbuttonhyperlink)
				_viewer.LinkType = AnnotationLinkType.URI;
		  else if (sender == linkbuttongoto)
				_viewer.LinkType = AnnotationLinkType.GoTo;
			else if (sender == linkbuttongotor)
				_viewer.LinkType = AnnotationLinkType.GoToR;
			else if (sender == linkbuttonlaunch)
				_viewer.LinkType = AnnotationLinkType.Launch;

			ApplyLinkType();
		}

		private void ApplyLinkType()
		{
			// The four checks are independent, so only the button matching the viewer's link type
			// ends up pressed. The drop-down then takes that button's small image as its large
			// image, and its text. If the type matches none of them, all four are released and the
			// drop-down keeps its previous look.
			if (_viewer.LinkType == AnnotationLinkType.URI)
			{
				linkbuttonhyperlink.Pressed = true;
				dropDownLinkType.DefaultLargeImage = linkbuttonhyperlink.DefaultSmallImage;
				dropDownLinkType.Text = linkbuttonhyperlink.Text;
			}
			else
			{
				linkbuttonhyperlink.Pressed = false;
			}
			if (_viewer.LinkType == AnnotationLinkType.Launch)
			{
				linkbuttonlaunch.Pressed = true;
				dropDownLinkType.DefaultLargeImage = linkbuttonlaunch.DefaultSmallImage;
				dropDownLinkType.Text = linkbuttonlaunch.Text;
			}
			else
			{
				linkbuttonlaunch.Pressed = false;
			}
			if (_viewer.LinkType == AnnotationLinkType.GoTo)
			{
				linkbuttongoto.Pressed = true;
				dropDownLinkType.DefaultLargeImage = linkbuttongoto.DefaultSmallImage;
				dropDownLinkType.Text = linkbuttongoto.Text;
			}
			else
			{
				linkbuttongoto.Pressed = false;
			}
			if (_viewer.LinkType == AnnotationLinkType.GoToR)
			{
				linkbuttongotor.Pressed = true;
				dropDownLinkType.DefaultLargeImage = linkbuttongotor.DefaultSmallImage;
				dropDownLinkType.Text = linkbuttongotor.Text;
			}
			else
			{
				linkbuttongotor.Pressed = false;
			}
		}

		private void button6_Click(object sender, EventArgs e)
		{
      // The dialog is pre-filled with the viewer's current link target.
      EvteVia.Dialogs.EnterURI DialogEnterURI = new EnterURI();
			DialogEnterURI.LinkTarget = _viewer.LinkTarget;
			System.Windows.Forms.DialogResult Result = DialogEnterURI.ShowDialog(this);
			// Only OK stores the new target and re-applies the annotation defaults to the selected
			// annotations; cancelling changes nothing.
			if (Result == DialogResult.OK)
			{
				_viewer.LinkTarget = DialogEnterURI.LinkTarget;
				_viewer.ApplyAnnotationDefaultsToSelectedAnnotations();
			}
		}
		#endregion

 		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit dispose, not during
			// finalization, while the base class is called in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
