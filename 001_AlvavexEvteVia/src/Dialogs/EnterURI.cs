/*
 * A fixed dialog, centred on its parent, around one text box whose text is LinkTarget; OK and
 * Cancel close it through their DialogResult, and Enter and Escape press them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvavex.EvteVia.Dialogs
{
	/// <summary>
	/// Edits the link target of hyperlink annotations; the caller sets LinkTarget before and reads
	/// it after OK.
	/// </summary>
	public class EnterURI : Form
	{
		private Label labelURI;
		private TextBox textURI;
		private Button btnOK;
		private Button btnCancel;

		public EnterURI()
		{
			InitializeComponent();
		}

		public string LinkTarget
		{
			get { return this.textURI.Text; }
			set { this.textURI.Text = value; }
		}

		private void InitializeComponent()
		{
			this.labelURI = new Label();
			this.textURI = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.labelURI.Location = new Point(12, 12);
			this.labelURI.Size = new Size(360, 18);
			this.labelURI.Text = "Link target (URI):";
			this.textURI.Location = new Point(12, 34);
			this.textURI.Size = new Size(360, 20);
			this.textURI.Name = "textURI";
			this.btnOK.Location = new Point(216, 66);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnCancel.Location = new Point(297, 66);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { this.labelURI, this.textURI, this.btnOK, this.btnCancel });
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(384, 101);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Hyperlink";
			this.ResumeLayout(false);
		}
	}
}
