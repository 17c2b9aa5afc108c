/*
 * Loads the saved thumbnail mode and the viewer's scale into three radio buttons and a numeric
 * box. On OK it writes the chosen mode to the settings, and in user-defined mode only, the scale
 * to the viewer. ThumnailScaleChanged compares against the values kept at opening, so it is meant
 * to be called after the dialog has closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvavex.EvteVia.Dialogs
{
	/// <summary>
	/// Thumbnail layout of the left pane: one column, two columns, or a user-defined number of
	/// thumbnails per row (the viewer's ThumbnailScale). OK stores the mode and scale.
	/// </summary>
	public class LeftPanelOptions : Form
	{
		private Viewer _viewer;
		private ThumbnailModes _oldMode;
		private float _oldScale;
		private GroupBox groupThumbnails;
		private RadioButton radioOneColumn;
		private RadioButton radioTwoColumns;
		private RadioButton radioUserDefined;
		private NumericUpDown numericScale;
		private Button btnOK;
		private Button btnCancel;

		public LeftPanelOptions(Viewer viewer)
		{
			_viewer = viewer;
			InitializeComponent();
			_oldMode = Properties.Settings.Default.ThumbnailMode;
			_oldScale = viewer.ThumbnailScale;
			this.radioOneColumn.Checked = (_oldMode == ThumbnailModes.OneColumn);
			this.radioTwoColumns.Checked = (_oldMode == ThumbnailModes.TwoColumns);
			this.radioUserDefined.Checked = (_oldMode == ThumbnailModes.UserDefined);
			// The box only takes 1 to 5 and throws for a value outside that range, so the stored
			// scale is clamped first: 7 shows as 5 and 0.5 shows as 1.
			this.numericScale.Value = Math.Min(Math.Max((decimal)_oldScale, this.numericScale.Minimum), this.numericScale.Maximum);
		}

		internal ThumbnailModes ThumbnailMode
		{
			get
			{
				if (this.radioOneColumn.Checked)
					return ThumbnailModes.OneColumn;
				if (this.radioTwoColumns.Checked)
					return ThumbnailModes.TwoColumns;
				return ThumbnailModes.UserDefined;
			}
		}

		/// <summary>
		/// True when OK changed the mode or the user-defined scale.
		/// </summary>
		internal bool ThumnailScaleChanged()
		{
			return ThumbnailMode != _oldMode || _viewer.ThumbnailScale != _oldScale;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			Properties.Settings.Default.ThumbnailMode = ThumbnailMode;
			// In one- or two-column mode the viewer's scale is left as it was.
			if (ThumbnailMode == ThumbnailModes.UserDefined)
				_viewer.ThumbnailScale = (float)this.numericScale.Value;
			this.DialogResult = DialogResult.OK;
		}

		private void radio_CheckedChanged(object sender, EventArgs e)
		{
			// All three radio buttons share this handler, so the scale box is enabled exactly
			// while user-defined is checked.
			this.numericScale.Enabled = this.radioUserDefined.Checked;
		}

		private void InitializeComponent()
		{
			this.groupThumbnails = new GroupBox();
			this.radioOneColumn = new RadioButton();
			this.radioTwoColumns = new RadioButton();
			this.radioUserDefined = new RadioButton();
			this.numericScale = new NumericUpDown();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.groupThumbnails.SuspendLayout();
			this.SuspendLayout();
			this.radioOneColumn.Location = new Point(10, 20);
			this.radioOneColumn.Size = new Size(200, 20);
			this.radioOneColumn.Text = "One column";
			this.radioOneColumn.CheckedChanged += new EventHandler(this.radio_CheckedChanged);
			this.radioTwoColumns.Location = new Point(10, 44);
			this.radioTwoColumns.Size = new Size(200, 20);
			this.radioTwoColumns.Text = "Two columns";
			this.radioTwoColumns.CheckedChanged += new EventHandler(this.radio_CheckedChanged);
			this.radioUserDefined.Location = new Point(10, 68);
			this.radioUserDefined.Size = new Size(150, 20);
			this.radioUserDefined.Text = "Thumbnails per row:";
			this.radioUserDefined.CheckedChanged += new EventHandler(this.radio_CheckedChanged);
			this.numericScale.Location = new Point(170, 68);
			this.numericScale.Size = new Size(60, 20);
			this.numericScale.DecimalPlaces = 1;
			this.numericScale.Increment = 0.5m;
			this.numericScale.Minimum = 1;
			this.numericScale.Maximum = 5;
			this.groupThumbnails.Location = new Point(12, 12);
			this.groupThumbnails.Size = new Size(250, 100);
			this.groupThumbnails.Text = "Thumbnails";
			this.groupThumbnails.Controls.AddRange(new Control[] { this.radioOneColumn, this.radioTwoColumns, this.radioUserDefined, this.numericScale });
			this.btnOK.Location = new Point(106, 124);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Location = new Point(187, 124);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { this.groupThumbnails, this.btnOK, this.btnCancel });
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(274, 159);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Left panel";
			this.groupThumbnails.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
