/*
 * Modal password prompt: Enter triggers OK and Escape triggers Cancel through AcceptButton and
 * CancelButton, and Password returns the masked text exactly as typed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Asks for the password of a protected document; the caller reads Password after OK.
	/// </summary>
	public class DocumentPasswordForm : Form
	{
		private Label labelPassword;
		private TextBox textPassword;
		private Button btnOK;
		private Button btnCancel;

		public DocumentPasswordForm()
		{
			InitializeComponent();
		}

		public string Password
		{
			get { return this.textPassword.Text; }
		}

		private void InitializeComponent()
		{
			this.labelPassword = new Label();
			this.textPassword = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.labelPassword.Location = new Point(12, 12);
			this.labelPassword.Size = new Size(260, 18);
			this.labelPassword.Text = "This document is protected. Password:";
			this.textPassword.Location = new Point(12, 34);
			this.textPassword.Size = new Size(260, 20);
			this.textPassword.UseSystemPasswordChar = true;
			this.textPassword.Name = "textPassword";
			this.btnOK.Location = new Point(116, 66);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.Name = "btnOK";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnCancel.Location = new Point(197, 66);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { this.labelPassword, this.textPassword, this.btnOK, this.btnCancel });
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(284, 101);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text = "Password";
			this.ResumeLayout(false);
		}
	}
}
