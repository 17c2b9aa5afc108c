/*
 * Copies the viewer's PDF conversion security settings into the controls and keeps the password
 * boxes in step with their switches through UpdateState. On OK it copies every control back to the
 * viewer; Cancel closes without writing anything. The three upper check boxes all call
 * UpdateState, so toggling any of them re-evaluates both password boxes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvavex.EvteVia.Dialogs
{
	/// <summary>
	/// Security of converted PDFs: open (user) and permissions (owner) passwords, each only used
	/// when switched on, and the allowed operations. OK writes everything back to the viewer,
	/// Cancel leaves it unchanged.
	/// </summary>
	public class PdfConvertSecurity : Form
	{
		private Viewer _viewer;
		private CheckBox checkUserPassword;
		private TextBox textUserPassword;
		private CheckBox checkOwnerPassword;
		private TextBox textOwnerPassword;
		private CheckBox checkShowPasswords;
		private GroupBox groupAllow;
		private CheckBox checkPrinting;
		private CheckBox checkAssembling;
		private CheckBox checkNotes;
		private CheckBox checkClipboard;
		private CheckBox checkExtract;
		private CheckBox checkForms;
		private CheckBox checkModifying;
		private Button btnOK;
		private Button btnCancel;

		public PdfConvertSecurity(Viewer viewer)
		{
			_viewer = viewer;
			InitializeComponent();
			this.checkUserPassword.Checked = viewer.PdfConvertUserPasswordActive;
			this.textUserPassword.Text = viewer.PdfConvertUserPassword;
			this.checkOwnerPassword.Checked = viewer.PdfConvertOwnerPasswordActive;
			this.textOwnerPassword.Text = viewer.PdfConvertOwnerPassword;
			this.checkShowPasswords.Checked = viewer.PdfConvertPasswordsShow;
			this.checkPrinting.Checked = viewer.PdfConvertAllowPrinting;
			this.checkAssembling.Checked = viewer.PdfConvertAllowAssembling;
			this.checkNotes.Checked = viewer.PdfConvertAllowNotes;
			this.checkClipboard.Checked = viewer.PdfConvertAllowClipboard;
			this.checkExtract.Checked = viewer.PdfConvertAllowExtract;
			this.checkForms.Checked = viewer.PdfConvertAllowForms;
			this.checkModifying.Checked = viewer.PdfConvertAllowModifying;
			// CheckedChanged only fires on a change, so a switch that stays at its unchecked
			// default would never run UpdateState. The explicit call enables and masks the boxes
			// to match the loaded values.
			UpdateState(this, EventArgs.Empty);
		}

		private void UpdateState(object sender, EventArgs e)
		{
			// A password box is editable only while its switch is checked, and its text is kept
			// either way.
			this.textUserPassword.Enabled = this.checkUserPassword.Checked;
			this.textOwnerPassword.Enabled = this.checkOwnerPassword.Checked;
			// Show passwords unmasks both boxes together.
			this.textUserPassword.UseSystemPasswordChar = !this.checkShowPasswords.Checked;
			this.textOwnerPassword.UseSystemPasswordChar = !this.checkShowPasswords.Checked;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			_viewer.PdfConvertUserPasswordActive = this.checkUserPassword.Checked;
			// The text is saved even when the switch is off; ConvertToPDF passes a password on
			// only when its Active flag is set.
			_viewer.PdfConvertUserPassword = this.textUserPassword.Text;
			_viewer.PdfConvertOwnerPasswordActive = this.checkOwnerPassword.Checked;
			_viewer.PdfConvertOwnerPassword = this.textOwnerPassword.Text;
			_viewer.PdfConvertPasswordsShow = this.checkShowPasswords.Checked;
			_viewer.PdfConvertAllowPrinting = this.checkPrinting.Checked;
			_viewer.PdfConvertAllowAssembling = this.checkAssembling.Checked;
			_viewer.PdfConvertAllowNotes = this.checkNotes.Checked;
			_viewer.PdfConvertAllowClipboard = this.checkClipboard.Checked;
			_viewer.PdfConvertAllowExtract = this.checkExtract.Checked;
			_viewer.PdfConvertAllowForms = this.checkForms.Checked;
			_viewer.PdfConvertAllowModifying = this.checkModifying.Checked;
			this.DialogResult = DialogResult.OK;
		}

		private static CheckBox NewCheckBox(string name, string text, int x, int y)
		{
			// Every check box on the form is built here, so they all get the same 170 by 20 size
			// at the given point.
			CheckBox c = new CheckBox();
			c.Name = name;
			c.Text = text;
			c.Location = new Point(x, y);
			c.Size = new Size(170, 20);
			return c;
		}

		private void InitializeComponent()
		{
			this.checkUserPassword = NewCheckBox("checkUserPassword", "Password to open:", 12, 12);
			this.textUserPassword = new TextBox();
			this.checkOwnerPassword = NewCheckBox("checkOwnerPassword", "Password for permissions:", 12, 40);
			this.textOwnerPassword = new TextBox();
			this.checkShowPasswords = NewCheckBox("checkShowPasswords", "Show passwords", 12, 68);
			this.groupAllow = new GroupBox();
			this.checkPrinting = NewCheckBox("checkPrinting", "Printing", 10, 20);
			this.checkAssembling = NewCheckBox("checkAssembling", "Document changes", 10, 44);
			this.checkNotes = NewCheckBox("checkNotes", "Adding comments", 10, 68);
			this.checkClipboard = NewCheckBox("checkClipboard", "Copying contents", 10, 92);
			this.checkExtract = NewCheckBox("checkExtract", "Content extraction", 190, 20);
			this.checkForms = NewCheckBox("checkForms", "Filling in and signing", 190, 44);
			this.checkModifying = NewCheckBox("checkModifying", "Page modification", 190, 68);
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.groupAllow.SuspendLayout();
			this.SuspendLayout();
			this.textUserPassword.Location = new Point(190, 12);
			this.textUserPassword.Size = new Size(180, 20);
			this.textUserPassword.Name = "textUserPassword";
			this.textOwnerPassword.Location = new Point(190, 40);
			this.textOwnerPassword.Size = new Size(180, 20);
			this.textOwnerPassword.Name = "textOwnerPassword";
			this.checkUserPassword.CheckedChanged += new EventHandler(this.UpdateState);
			this.checkOwnerPassword.CheckedChanged += new EventHandler(this.UpdateState);
			this.checkShowPasswords.CheckedChanged += new EventHandler(this.UpdateState);
			this.groupAllow.Location = new Point(12, 96);
			this.groupAllow.Size = new Size(380, 122);
			this.groupAllow.Text = "Allow";
			this.groupAllow.Controls.AddRange(new Control[] { this.checkPrinting, this.checkAssembling, this.checkNotes, this.checkClipboard, this.checkExtract, this.checkForms, this.checkModifying });
			this.btnOK.Location = new Point(236, 230);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Location = new Point(317, 230);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { this.checkUserPassword, this.textUserPassword, this.checkOwnerPassword, this.textOwnerPassword, this.checkShowPasswords, this.groupAllow, this.btnOK, this.btnCancel });
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(404, 265);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "PDF security";
			this.groupAllow.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
