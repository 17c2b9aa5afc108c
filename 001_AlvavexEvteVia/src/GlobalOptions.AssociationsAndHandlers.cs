/*
 * Options-dialog code that keeps the file-type association checkboxes in line with the registry
 * and the saved settings. It also exposes the user's render-quality, centering and association
 * choices as read-only properties and handles the dialog's UI events.
 * CheckRegistryAndSetFileAssociations checks each extension and changes a settings flag only when
 * it disagrees with the registry, then saves once at the end. Each toggle-button handler docks its
 * panel to fill and brings it to the front, so the last pressed panel covers the others. Several
 * handlers push a choice to _viewer or to the settings at once, before the dialog closes; the
 * theme and thumbnail handlers do nothing while bInit is set.
 */
using System;
using System.Windows.Forms;
using log4net;
using ComodNet;
using System.Security.Cryptography;
using WMind;

namespace Alvavex.EvteVia
{
	public partial class GlobalOptions : Form
	{
		/// <summary>
		/// A registry check returning 1 counts as associated; any other value counts as not
		/// associated. For each format, the settings flag is overwritten and the checkbox set to
		/// match the registry, so the registry wins over whatever the settings held.
		/// </summary>
		private void CheckRegistryAndSetFileAssociations()
		{

			bool settingsChanged = false;
			int regSetted = 0;

			regSetted = RegistryUtils.IsShellFileTypesReg(".pdf", "EvteVia.Document", "EvteVia.exe", false);
			RegistryUtils.IsShellFileTypesReg(".pdf", "CIBepdf.Document", "CIBepdf.exe", false);

			// If the EvteVia check does not return 1, PDF still counts as associated when
			// IsPdfAssociatedWithEPdfAndImage is true, and only then does the else branch clear
			// the flag.
			if (regSetted == 1) // only EvteVia
			{
				if (!Properties.Settings.Default.PDFFileAssociation)
				{
					Properties.Settings.Default.PDFFileAssociation = true;
					settingsChanged = true;
				}

				cbPDF.Checked = true;
			}
			else if (RegistryUtils.IsPdfAssociatedWithEPdfAndImage())
			{
				regSetted = 1;
				if (!Properties.Settings.Default.PDFFileAssociation)
				{
					Properties.Settings.Default.PDFFileAssociation = true;
					settingsChanged = true;
				}

				cbPDF.Checked = true;
			}
			else
			{
				// The flag is written only when it differs, so settingsChanged stays false when
				// settings and registry already agree.
				if (Properties.Settings.Default.PDFFileAssociation)
				{
					Properties.Settings.Default.PDFFileAssociation = false;
					settingsChanged = true;
				}


				cbPDF.Checked = false;
			}

			regSetted = RegistryUtils.IsShellFileTypesReg(".rtf", "EvteVia.Document", "EvteVia.exe", false);
			if (regSetted == 1)
			{
				if (!Properties.Settings.Default.RTFFileAssociation)
				{
					Properties.Settings.Default.RTFFileAssociation = true;
					settingsChanged = true;
				}

				cbRTF.Checked = true;
			}
			else
			{
				if (Properties.Settings.Default.RTFFileAssociation)
				{
					Properties.Settings.Default.RTFFileAssociation = false;
					settingsChanged = true;
				}

				cbRTF.Checked = false;
			}

			// TIF counts as associated if either .tif or .tiff returns 1; .tiff is queried only
			// when .tif did not return 1.
			regSetted = RegistryUtils.IsShellFileTypesReg(".tif", "EvteVia.Document", "EvteVia.exe", false);
		  if(regSetted != 1)
          regSetted = RegistryUtils.IsShellFileTypesReg(".tiff", "EvteVia.Document", "EvteVia.exe", false);

			if (regSetted == 1)
			{
				if (!Properties.Settings.Default.TIFFileAssociation)
				{
					Properties.Settings.Default.TIFFileAssociation = true;
					settingsChanged = true;
				}

				cbTIF.Checked = true;
			}
			else
			{

				if (Properties.Settings.Default.TIFFileAssociation)
				{
					Properties.Settings.Default.TIFFileAssociation = false;
					settingsChanged = true;
				}

				cbTIF.Checked = false;
			}

			regSetted = RegistryUtils.IsShellFileTypesReg(".emf", "EvteVia.Document", "EvteVia.exe", false);
			if (regSetted == 1)
			{
				if (!Properties.Settings.Default.EMFFileAssociation)
				{
					Properties.Settings.Default.EMFFileAssociation = true;
					settingsChanged = true;
				}

				cbEMF.Checked = true;
			}
			else
			{
				if (Properties.Settings.Default.EMFFileAssociation)
				{
					Properties.Settings.Default.EMFFileAssociation = false;
					settingsChanged = true;
				}


				cbEMF.Checked = false;
			}

			regSetted = RegistryUtils.IsShellFileTypesReg(".wmf", "EvteVia.Document", "EvteVia.exe", false);
			if (regSetted == 1)
			{
				if (!Properties.Settings.Default.WMFFileAssociation)
				{
					Properties.Settings.Default.WMFFileAssociation = true;
					settingsChanged = true;
				}

				cbWMF.Checked = true;
			}
			else
			{
				if (Properties.Settings.Default.WMFFileAssociation)
				{
					Properties.Settings.Default.WMFFileAssociation = false;
					settingsChanged = true;
				}


				cbWMF.Checked = false;
			}

			// Settings are saved once, and only if some flag flipped. A save failure is swallowed,
			// so the checkboxes still show the registry state even when the settings were not
			// stored.
			if (settingsChanged)
			{
				try
				{
					Properties.Settings.Default.Save();
				}
				catch (Exception)
				{

				}
			}
		}

		
		/// <summary>
		/// Maps the radio buttons Draft to Low, Normal to Medium and High to High; if none is
		/// checked it also returns High.
		/// </summary>
		public RenderQuality TextQuality
		{
			get
			{
				if (rbTextQualityDraft.Checked)
					return RenderQuality.Low;
				else if (rbTextQualityNormal.Checked)
					return RenderQuality.Medium;
				else if (rbTextQualityHigh.Checked)
					return RenderQuality.High;
				return RenderQuality.High;
			}
		}

		/// <summary>
		/// Same mapping as TextQuality, read from the image-quality radio buttons, with High when
		/// none is checked.
		/// </summary>
		public RenderQuality ImageQuality
        {
			get
			{
				if (rbImageQualityDraft.Checked)
					return RenderQuality.Low;
				else if (rbImageQualityNormal.Checked)
					return RenderQuality.Medium;
				else if (rbImageQualityHigh.Checked)
					return RenderQuality.High;
				return RenderQuality.High;
			}
		}

        public bool CenterPageCanvas
        {
			get
            {
				return this.checkBoxCenter.Checked;
            }
        }

		/// <summary>
		/// Returns the checkbox state, not a registry query.
		/// </summary>
		public bool IsProofFileAssociationAtStart
		{
			get
			{
				return cbCheckDefaultLinks.Checked;
			}

		}

		/// <summary>
		/// This and the following association properties read the checkboxes.
		/// CheckRegistryAndSetFileAssociations sets them from the registry, but the user may change
		/// them afterwards, so they report the user's choice.
		/// </summary>
		public bool IsPDFFileAssociation
		{
			get
			{
				return cbPDF.Checked;
			}
		}

		public bool IsRTFFileAssociation
		{
			get
			{
				return cbRTF.Checked;
			}
		}

		public bool IsTIFFileAssociation
		{
			get
			{
				return cbTIF.Checked;
			}
		}

		public bool IsEMFFileAssociation
		{
			get
			{
				return cbEMF.Checked;
			}
		}

		public bool IsWMFFileAssociation
		{
			get
			{
				return cbWMF.Checked;
			}
		}

		
		/// <summary>
		/// Using Windows credentials disables the SMTP user name and password fields; unchecking
		/// enables them again.
		/// </summary>
		private void m_UseWinCredentials_CheckedChanged(object sender, EventArgs e)
		{
			m_SMTPUserName.Enabled = !m_UseWinCredentials.Checked;
			m_SMTPPassword.Enabled = !m_UseWinCredentials.Checked;
		}

		/// <summary>
		/// Setting DialogResult on a form shown modally closes it with Cancel.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Like the other toggle handlers, this acts only when the button becomes pressed;
		/// releasing it leaves the panel in front until another panel is brought forward.
		/// </summary>
		private void toggleButtonDefaultLinks_PressedChanged(object sender, EventArgs e)
		{
			if (toggleButtonDefaultLinks.Pressed)
			{
				panelDefaultLinks.Dock = DockStyle.Fill;
				panelDefaultLinks.BringToFront();
			}
		}

		private void toggleButtonEMailSetup_PressedChanged(object sender, EventArgs e)
		{
			if (toggleButtonEMailSetup.Pressed)
			{
				panelEMail.Dock = DockStyle.Fill;
				panelEMail.BringToFront();
			}
		}

		private void toggleButtonLanguage_PressedChanged(object sender, EventArgs e)
		{
			if (toggleButtonLanguage.Pressed)
			{
				panelLanguage.Dock = DockStyle.Fill;
				panelLanguage.BringToFront();
			}
		}

		private void toggleButtonSignature_PressedChanged(object sender, EventArgs e)
		{
			if (toggleButtonSignature.Pressed)
			{
				panelSignature.Dock = DockStyle.Fill;
				panelSignature.BringToFront();
			}
		}

		private void toggleButtonAutoUpdate_PressedChanged(object sender, EventArgs e)
		{
			if (toggleButtonAutoUpdate.Pressed)
			{
				panelAutoupdate.Dock = DockStyle.Fill;
				panelAutoupdate.BringToFront();
			}
		}

		private void togglePluginsSetup_PressedChanged(object sender, EventArgs e)
		{
			if (toggleButtonPluginsSetup.Pressed)
			{
				panelPlugins.Dock = DockStyle.Fill;
				panelPlugins.BringToFront();
			}
		}

		private void toggleButtonViewOptions_PressedChanged(object sender, EventArgs e)
		{
			if (toggleButtonViewOptions.Pressed)
			{
				panelViewOptions.Dock = DockStyle.Fill;
				panelViewOptions.BringToFront();
			}
		}

		/// <summary>
		/// Applies to the viewer at once: checked saves annotations into the PDF, unchecked saves
		/// them into an XFDF file.
		/// </summary>
		private void checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			if (checkBoxAnnots.Checked)
			{
				_viewer.AnnotationSaveType = AnnotationSaveType.SaveIntoPdf;
			}
			else
			{
				_viewer.AnnotationSaveType = AnnotationSaveType.SaveIntoXfdf;
			}
		}

		private void toggleButtonBeta_PressedChanged(object sender, EventArgs e)
		{
			if (toggleButtonBeta.Pressed)
			{
				panelBeta.Dock = DockStyle.Fill;
				panelBeta.BringToFront();
			}
		}

		/// <summary>
		/// The dialog is disposed after use; the text box changes only when the user confirms a
		/// file.
		/// </summary>
		private void bFileOpen_Click(object sender, EventArgs e)
		{
			var openFileDialog1 = new OpenFileDialog();
			openFileDialog1.InitialDirectory = "";

			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				tbPrivateCertificate.Text = openFileDialog1.FileName;
			}
			openFileDialog1.Dispose();
		}

		/// <summary>
		/// A change of the signature-pad API reloads the pad settings for the new selection.
		/// </summary>
		private void cmbSignPadApi_SelectedIndexChanged(object sender, EventArgs e)
		{
			LoadPadSettings();
		}


		private void comboBoxMethod_SelectedIndexChanged(object sender, EventArgs e)
		{
		  // The hash-algorithm combo is disabled only when the method's displayed text is exactly
		  // digsig_pkcs7_sha1.
		  comboBoxDetachedHashAlgorithm.Enabled = this.comboBoxMethod.Text != "digsig_pkcs7_sha1";
		}

		private void comboBoxBiometricEncryption_SelectedIndexChanged(object sender, EventArgs e)
		{
			int selectedEncryption = comboBoxBiometricEncryption.SelectedIndex;
			// The key-file button is enabled only for index 0. Any other index, including -1 for
			// no selection, disables it.
			buttonOpenBeKey.Enabled = selectedEncryption == 0;
		}

        private void buttonOpenCertFile_Click(object sender, EventArgs e)
        {
			var openFileDialog1 = new OpenFileDialog();
			openFileDialog1.InitialDirectory = "";

			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				textBoxCertificate.Text = openFileDialog1.FileName;
			}
			openFileDialog1.Dispose();
		}

		private void buttonOpenBeKey_Click(object sender, EventArgs e)
		{
			var openFileDialog1 = new OpenFileDialog();
			openFileDialog1.InitialDirectory = "";

			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				textBoxBiometricKeyPath.Text = openFileDialog1.FileName;
			}
			openFileDialog1.Dispose();
		}

		/// <summary>
		/// Index 0 shows panel4 and hides panel3, 1 does the reverse, and 2 hides both. Any other
		/// index, including -1, leaves both as they were.
		/// </summary>
		void AjustCertificatePanels()
        {
			switch (comboBoxCertificate.SelectedIndex)
			{
				case 0: panel3.Visible = false; 
					panel4.Visible = true;
					break;
				case 1: panel3.Visible = true;
					panel4.Visible = false;
					break;
				case 2:
					panel3.Visible = false;
					panel4.Visible = false;
					break;
				default:
					break;
			}
		}

		private void comboBoxCertificate_SelectedIndexChanged(object sender, EventArgs e)
		{
			AjustCertificatePanels();
		}

		/// <summary>
		/// RadioButton.CheckedChanged fires on both the button losing and the one gaining the
		/// check. Moving from Draft to Normal therefore calls TQChanged twice, and the
		/// image-quality handlers likewise call IQChanged twice.
		/// </summary>
		private void rbTextQualityDraft_CheckedChanged(object sender, EventArgs e)
		{
			this.TQChanged();
		}

		private void rbTextQualityNormal_CheckedChanged(object sender, EventArgs e)
		{
			this.TQChanged();
		}

		private void rbTextQualityHigh_CheckedChanged(object sender, EventArgs e)
		{
			this.TQChanged();
		}

		private void rbImageQualityDraft_CheckedChanged(object sender, EventArgs e)
		{
			this.IQChanged();
		}

		private void rbImageQualityNormal_CheckedChanged(object sender, EventArgs e)
		{
			this.IQChanged();
		}

		private void rbImageQualityHigh_CheckedChanged(object sender, EventArgs e)
		{
			this.IQChanged();
		}

		private void comboBoxTheme_SelectedIndexChanged(object sender, EventArgs e)
		{
			// bInit stops the handler while the form is being filled, and -1 means the selection
			// was cleared. The index is cast straight to ThemeType, so the combo items must stay
			// in the enum's order; Invalidate(true) repaints the child controls with the new
			// theme.
			if (bInit)
				return;
			if (comboBoxTheme.SelectedIndex == -1)
				return;
			_viewer.CurrentTheme = (ThemeType)(this.comboBoxTheme.SelectedIndex);
			this.Invalidate(true);
		}

		private void comboBoxThumblist_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (bInit)
				return;
			if (comboBoxThumblist.SelectedIndex == -1)
				return;
			// Unlike the association flags, the thumbnail view is saved at once on every change,
			// and a save failure is ignored. The index-to-enum cast relies on item order as in the
			// theme combo.
			Properties.Settings.Default.ThumbListViewOnStart = (ThumbListView)comboBoxThumblist.SelectedIndex;
			try
			{
				Properties.Settings.Default.Save();
			}
			catch (Exception)
			{
			}
			this.Invalidate(true);
		}

        private void toggleButtonOcr_PressedChanged(object sender, EventArgs e)
        {
            if (toggleButtonOcr.Pressed)
            {
                panelOcr.Dock = DockStyle.Fill;
                panelOcr.BringToFront();
            }
        }

        private void checkBoxMulticore_CheckedChanged(object sender, EventArgs e)
        {
			// Applied to the viewer immediately, not when the dialog is confirmed.
			this._viewer.MulticoreUsage = checkBoxMulticore.Checked;
        }
    }
}
