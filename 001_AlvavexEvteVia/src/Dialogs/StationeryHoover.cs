using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvavex.EvteVia.Dialogs
{
	/// <summary>
	/// The borderless preview shown under the stationery gallery: the hovered stationery's image
	/// with its file name below.
	/// </summary>
	public class StationeryHoover : Form
	{
		private PictureBox pictureBox;
		private Label labelFilename;

		public StationeryHoover()
		{
			InitializeComponent();
		}

		public Image Image
		{
			get { return this.pictureBox.Image; }
			set { this.pictureBox.Image = value; }
		}

		public string Filename
		{
			get { return this.labelFilename.Text; }
			set { this.labelFilename.Text = value; }
		}

		// Shown with ShowWindow(SW_SHOWNOACTIVATE): it never takes the focus from the gallery.
		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		private void InitializeComponent()
		{
			this.pictureBox = new PictureBox();
			this.labelFilename = new Label();
			this.SuspendLayout();
			this.pictureBox.Dock = DockStyle.Fill;
			this.pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
			this.pictureBox.BackColor = Color.White;
			this.labelFilename.Dock = DockStyle.Bottom;
			this.labelFilename.Height = 20;
			this.labelFilename.AutoEllipsis = true;
			this.labelFilename.TextAlign = ContentAlignment.MiddleLeft;
			this.Controls.Add(this.pictureBox);
			this.Controls.Add(this.labelFilename);
			this.ClientSize = new Size(212, 300);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.ControlBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.TopMost = true;
			this.ResumeLayout(false);
		}
	}
}
