/*
 * Signing dialog: OK raises OnOK before setting DialogResult, so the caller reads SignName and
 * SignReason while the form is still open. When the form is shown modally, that DialogResult then
 * closes it, and FormClosing is forwarded as OnFormClosing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// The signing window: the pad draws into PanelCanvasControl while the user enters name and
	/// reason. OK raises OnOK (the caller signs with SignName and SignReason); closing the window
	/// in any way raises OnFormClosing (the caller stops the capture).
	/// </summary>
	public class SignatureForm : Form
	{
		public delegate void SignatureFormEventHandler(object sender);

		public event SignatureFormEventHandler OnOK;
		/// <summary>
		/// The new modifier hides Form's protected OnFormClosing method, whose name this event
		/// reuses; the base FormClosing event still fires and is forwarded below.
		/// </summary>
		public new event SignatureFormEventHandler OnFormClosing;

		private Panel panelCanvas;
		private Label labelName;
		private TextBox textName;
		private Label labelReason;
		private TextBox textReason;
		private Button btnOK;
		private Button btnCancel;

		public SignatureForm()
		{
			InitializeComponent();
		}

		public Control PanelCanvasControl
		{
			get { return this.panelCanvas; }
		}

		public string SignName
		{
			get { return this.textName.Text; }
		}

		public string SignReason
		{
			get { return this.textReason.Text; }
		}

		/// <summary>
		/// No AcceptButton is set, so only a click on OK reaches this handler.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			if (OnOK != null)
				OnOK(this);
			this.DialogResult = DialogResult.OK;
		}

		private void SignatureForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (OnFormClosing != null)
				OnFormClosing(this);
		}

		private void InitializeComponent()
		{
			this.panelCanvas = new Panel();
			this.labelName = new Label();
			this.textName = new TextBox();
			this.labelReason = new Label();
			this.textReason = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.panelCanvas.Location = new Point(12, 12);
			this.panelCanvas.Size = new Size(400, 200);
			this.panelCanvas.BackColor = Color.White;
			this.panelCanvas.BorderStyle = BorderStyle.FixedSingle;
			this.labelName.Location = new Point(12, 224);
			this.labelName.Size = new Size(60, 20);
			this.labelName.Text = "Name:";
			this.textName.Location = new Point(80, 221);
			this.textName.Size = new Size(332, 20);
			this.labelReason.Location = new Point(12, 252);
			this.labelReason.Size = new Size(60, 20);
			this.labelReason.Text = "Reason:";
			this.textReason.Location = new Point(80, 249);
			this.textReason.Size = new Size(332, 20);
			this.btnOK.Location = new Point(256, 282);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Location = new Point(337, 282);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { this.panelCanvas, this.labelName, this.textName, this.labelReason, this.textReason, this.btnOK, this.btnCancel });
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(424, 317);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Signature";
			this.FormClosing += new FormClosingEventHandler(this.SignatureForm_FormClosing);
			this.ResumeLayout(false);
		}
	}
}
