/*
 * Lets the user send a file as a mail attachment. The OK handler first validates the subject and
 * recipient address. It then builds a MailMessage from the configured sender address, the entered
 * fields and the file, and sends it over SMTP with the server and credentials taken from the
 * application settings. Send failures are reported through the Viewer passed to the constructor,
 * and only a successful send sets DialogResult to OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Net.Mail;
using Alvavex.EvteVia.Properties;
using System.Net.Mime;
using System.Text.RegularExpressions;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Stellt die Abmaske zum versenden einer Seite per Mail zur Verfügung.
	/// </summary>
	public class SendMailForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Path of the attached file; read again at send time for its creation, write and access
		/// times.
		/// </summary>
		string m_FileName;
		/// <summary>
		/// Used only to show error message boxes when sending fails.
		/// </summary>
		Viewer _viewer;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button m_Cancel;
		private System.Windows.Forms.Button m_OK;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox m_Subject;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox m_EMailAddress;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private Elegant.Ui.FormFrameSkinner formFrameSkinner1;
		private System.Windows.Forms.RichTextBox m_MailText;
		private System.Windows.Forms.Panel panel2;
		
		/// <summary>
		/// Erzeugt eine Instanz der Mailversendeabmaske.
		/// </summary>
		/// <param name="p_FileName">Der Name des Attachments der das Mail anghängt werden soll</param>
		public SendMailForm( string p_FileName, Viewer viewer)
		{
			InitializeComponent();

			m_FileName = p_FileName;
			_viewer = viewer;
		}

		/// <summary>
		/// Checks both inputs on every call instead of stopping at the first failure, so every bad
		/// field is marked at once and marks on fields that are now valid are cleared. Returns true
		/// when at least one field is invalid.
		/// </summary>
		private bool FormError()
		{
			bool errorOccured = false;

			if(m_Subject.Text.Length == 0)
			{
				errorProvider.SetError(m_Subject, "Sie müssen einen Betreff eingeben!");
				errorOccured = true;
			}
			else
			{
				errorProvider.SetError(m_Subject, string.Empty);
			}

			if(!IsValidEmail(m_EMailAddress.Text))
			{
                errorProvider.SetError(m_EMailAddress, "Ungültige E-Mail Adresse");
				errorOccured = true;
			}
			else
			{
				errorProvider.SetError(m_EMailAddress, string.Empty);
			}

			return errorOccured;
		}

		private void m_OK_Click(object sender, System.EventArgs e)
		{
			bool errorOccured = false;
			
			if(FormError())
			{
				return;
			}

			// Remember the cursor so the finally block can restore it whether sending succeeds or
			// throws.
			System.Windows.Forms.Cursor oldCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			// Mail message generieren..
			MailMessage message = new MailMessage( 
				Settings.Default.EMail,
				m_EMailAddress.Text,
				m_Subject.Text,
				m_MailText.Text
				);

			// Anhang hinzufügen
			// und sicherstellen, dass die dateizeitinfos mit übermittelt werden
			Attachment data = new Attachment( m_FileName );
			// Copy the file's timestamps into the attachment's Content-Disposition header so they
			// travel with the mail.
			ContentDisposition disposition = data.ContentDisposition;
			disposition.CreationDate = System.IO.File.GetCreationTime(m_FileName) ;
			disposition.ModificationDate = System.IO.File.GetLastWriteTime(m_FileName);
			disposition.ReadDate = System.IO.File.GetLastAccessTime(m_FileName);
			message.Attachments.Add( data );
					
			// Nachricht senden
			SmtpClient client = new SmtpClient( Settings.Default.SMTPServer );

			// Either the logged-on Windows user's network credentials or the user name and
			// password stored in the settings are given to the SMTP server.
			if( Settings.Default.SMTPUseWinCredentials == true )
			{
				client.Credentials = CredentialCache.DefaultNetworkCredentials;
			}
			else
			{
				string userName = Settings.Default.SMTPUser;
				string password = Settings.Default.SMTPPassword;
				client.Credentials = new NetworkCredential( userName , password );
			}
            // Only the two SMTP exception types are caught and shown as a message box. Any other
            // exception leaves the method after the finally block has disposed the attachment and
            // restored the cursor.
            try
            {
                client.Send(message);
            }
            catch( SmtpFailedRecipientException )
            {
                _viewer.ShowMessageBoxError(MessageBoxId.MailError, Alvavex.EvteVia.Properties.Resources.MailNotSentRecipientError);
                errorOccured = true;
            }
            catch( SmtpException )
            {
                _viewer.ShowMessageBoxError(MessageBoxId.MailError, Alvavex.EvteVia.Properties.Resources.MailConnectionError);
                errorOccured = true;
            }
            finally
            {
                // Mail zusammenbau Ressourcen freigeben
                data.Dispose();
                this.Cursor = oldCursor;

            }

			// Setting DialogResult on a modally shown form closes it; after an error the form
			// stays open so the user can correct the input and retry.
			if( !errorOccured )
			{
				this.DialogResult = DialogResult.OK;
			}
		}

		private void m_EMailAddress_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(!IsValidEmail(m_EMailAddress.Text))
			{
				errorProvider.SetError(m_EMailAddress, Alvavex.EvteVia.Properties.Resources.InvalidEMailAddress);
			}
			else
			{
				errorProvider.SetError(m_EMailAddress, string.Empty);
			}
		}

		private bool IsValidEmail( string p_EMail )
		{
			const string pattern = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
										@"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" +
										@".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
					Regex rx = new Regex( pattern );
			return rx.IsMatch( p_EMail );
		}

		/// <summary>
		/// Setting Cancel keeps the focus in the subject box while it is empty.
		/// </summary>
		private void m_Subject_Validat(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(m_Subject.Text.Length == 0)
			{
				errorProvider.SetError(m_Subject, "Sie müssen einen Betreff eingeben!");
				e.Cancel = true;
			}
			else
			{
				errorProvider.SetError(m_Subject, string.Empty);
			}
		}
		
		#region Vom Windows Form Designer generierter Code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Form Designer
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendMailForm));
			this.panel1 = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.m_Subject = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.m_EMailAddress = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_Cancel = new System.Windows.Forms.Button();
			this.m_OK = new System.Windows.Forms.Button();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.panel2 = new System.Windows.Forms.Panel();
			this.m_MailText = new System.Windows.Forms.RichTextBox();
            this.formFrameSkinner1 = new Elegant.Ui.FormFrameSkinner();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.m_Subject);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.m_EMailAddress);
			this.panel1.Controls.Add(this.label1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// m_Subject
			// 
			resources.ApplyResources(this.m_Subject, "m_Subject");
			this.errorProvider.SetIconPadding(this.m_Subject, ((int)(resources.GetObject("m_Subject.IconPadding"))));
			this.m_Subject.Name = "m_Subject";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// m_EMailAddress
			// 
			this.errorProvider.SetIconPadding(this.m_EMailAddress, ((int)(resources.GetObject("m_EMailAddress.IconPadding"))));
			resources.ApplyResources(this.m_EMailAddress, "m_EMailAddress");
			this.m_EMailAddress.Name = "m_EMailAddress";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// m_Cancel
			// 
			this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.m_Cancel, "m_Cancel");
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.UseVisualStyleBackColor = true;
			// 
			// m_OK
			// 
			resources.ApplyResources(this.m_OK, "m_OK");
			this.m_OK.Name = "m_OK";
			this.m_OK.UseVisualStyleBackColor = true;
			this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.m_Cancel);
			this.panel2.Controls.Add(this.m_OK);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// m_MailText
			// 
			resources.ApplyResources(this.m_MailText, "m_MailText");
			this.m_MailText.Name = "m_MailText";
			// 
			// formFrameSkinner1
			// 
			this.formFrameSkinner1.Form = this;
			// 
			// SendMailForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_MailText);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SendMailForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion // Form Designer
	}
}
