using System.Windows.Forms;

namespace Alvavex.EvteVia
{
    

	class PadController
	{
		private ALVAVEXPadWrapper m_pad;
		private FormSignature m_field;
		private bool m_NeedReload = false;


		/// <summary>
		/// Returns true only when the pad produced a signature; then the field is reloaded with the
		/// "&lt;signature&gt;" value.
		/// </summary>
		public bool SignField(FormSignature field)
		{
			// SignApi and a Pad must be available
			if (!field.Viewer.IsSignatureAPIAvailable() || !ALVAVEXPadWrapper.IsPadAvailible(field.Viewer.NativeDllsPath, field.Viewer.PadConfiguration, field.Viewer))
			{
				return false;
			}

			m_field = field;
			m_pad = new ALVAVEXPadWrapper(field.Viewer.NativeDllsPath, field.Viewer.PadConfiguration, field.Viewer);

			// if the provider is signotec, we need a seperate window for the sign result
			if (field.Viewer.PadConfiguration.Provider != "signotec")
			{
				SignatureForm signDlg = new SignatureForm();

				// The dialog opens only if capture starts; its handlers are removed and the dialog
				// disposed whether or not it opened.
				if (m_pad.StartCapture(signDlg.PanelCanvasControl))
				{
					signDlg.OnOK += new SignatureForm.SignatureFormEventHandler(SignDlg_OnOK);
					signDlg.OnFormClosing += new SignatureForm.SignatureFormEventHandler(SignDlg_OnFormClosing);
					signDlg.ShowDialog(m_field.Surface);
				}

				signDlg.OnOK -= new SignatureForm.SignatureFormEventHandler(SignDlg_OnOK);
				signDlg.OnFormClosing -= new SignatureForm.SignatureFormEventHandler(SignDlg_OnFormClosing);
				signDlg.Dispose();
			}
			else
			{
				if (m_pad.StartCapture(field.Surface))
				{
					// Signs at once, with empty name and reason, after capture on the field's own
					// surface.
					AddSignature("", "");
				}
			}

			// Disposed before the reload, so the pad is freed whether or not signing worked.
			m_pad.Dispose();
			m_pad = null;

			if (m_NeedReload)
			{
				m_field.SetValue("<signature>");
			}

			return m_NeedReload;
		}


		void SignDlg_OnFormClosing(object sender)
		{
			m_pad.StopCapture();
		}

		void SignDlg_OnOK(object sender)
		{
			AddSignature(((SignatureForm)sender).SignName, ((SignatureForm)sender).SignReason);
		}




		private void AddSignature(string name, string reason)
		{
			// Nothing is signed unless the sensor was touched.
			if (m_pad != null && m_pad.SensorTouched)
			{
				//RTF Documents are opened at first Time as derived Pdf Document. Convert it to Pdf 
				//before signing it with the AddDigitalSignatureViaSignatureAPI call, because converting 
				//triggers an internal reload.
				if (m_field.Viewer.CurrentDocument.MimeType == MimeType.RTF)
				{
                    Converter.RTF2PDF doConvert = new Converter.RTF2PDF();
                    doConvert.SourceFileName = m_field.Viewer.CurrentDocument.Filename; // From WordRTF
                    doConvert.DestFileName = m_field.Viewer.CurrentDocument.Filename + ".PDF"; // To PDF
                    doConvert.NativeDllPath = m_field.Viewer.NativeDllsPath;
                    // These two settings must not be changed.
                    doConvert.UseDigitalSignatureWidgets = true; // !!! Need for commercial
                    doConvert.NeedAppearancesSignatureWidgets = false; // !!! Need for commercial
                    // Only a successful conversion points the document at the new PDF; if
                    // conversion fails, the RTF file is passed on for signing.
                    if (doConvert.Convert())
                    {
                        m_field.Viewer.CurrentDocument.PatchFileName(doConvert.DestFileName, MimeType.PDF);
                    }

					// do not reload this document, set reload needed and do it on the signField function
				}



				m_field.Viewer.CurrentDocument.UnlockViewerInputFile();
				// The viewer's lock on the file is released so the file can be written while
				// signing, and locked again afterwards.
				m_NeedReload = m_pad.SignDocument(m_field.Viewer.CurrentDocument.Filename, reason, name, m_field);
				m_field.Viewer.CurrentDocument.LockViewerInputFile();
			}
		}
	}
}
