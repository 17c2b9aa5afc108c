/*
 * Lists the stamps by Name. Whenever the selection or a property in the grid changes, it renders
 * the selected stamp with a new StampRenderer into the picture box. Edits in the grid change the
 * stamp objects themselves, and Close only closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Archive;

namespace Alvavex.EvteVia.Dialogs
{
	/// <summary>
	/// The viewer's stamps: pick one to see it and edit its look in place; "New stamp file" opens
	/// the stamp file editor (CreateXmlStampForm).
	/// </summary>
	public class StampEditor : Form
	{
		private ListBox listStamps;
		private PictureBox pictureStamp;
		private PropertyGrid propertyStamp;
		private Button btnNew;
		private Button btnClose;

		public StampEditor(List<IStampData> stamps, IStampData currentStamp)
		{
			InitializeComponent();
			if (stamps != null)
			{
				foreach (IStampData stamp in stamps)
				{
					this.listStamps.Items.Add(stamp);
				}
			}
			// Selecting the current stamp fires SelectedIndexChanged, which loads the grid and the
			// picture.
			this.listStamps.SelectedItem = currentStamp;
		}

		private void listStamps_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.propertyStamp.SelectedObject = this.listStamps.SelectedItem;
			ShowStamp();
		}

		private void propertyStamp_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			ShowStamp();
			this.listStamps.Refresh();
		}

		private void ShowStamp()
		{
			// The previous bitmap is disposed before it is replaced.
			if (this.pictureStamp.Image != null)
				this.pictureStamp.Image.Dispose();
			StampRenderer renderer = new StampRenderer();
			renderer.StampData = this.listStamps.SelectedItem as IStampData;
			this.pictureStamp.Image = renderer.Bitmap;
		}

		private void btnNew_Click(object sender, EventArgs e)
		{
			using (CreateXmlStampForm form = new CreateXmlStampForm())
			{
				form.ShowDialog(this);
			}
		}

		private void InitializeComponent()
		{
			this.listStamps = new ListBox();
			this.pictureStamp = new PictureBox();
			this.propertyStamp = new PropertyGrid();
			this.btnNew = new Button();
			this.btnClose = new Button();
			this.SuspendLayout();
			this.listStamps.Location = new Point(12, 12);
			this.listStamps.Size = new Size(180, 300);
			this.listStamps.DisplayMember = "Name";
			this.listStamps.SelectedIndexChanged += new EventHandler(this.listStamps_SelectedIndexChanged);
			this.pictureStamp.Location = new Point(204, 12);
			this.pictureStamp.Size = new Size(300, 100);
			this.pictureStamp.SizeMode = PictureBoxSizeMode.Zoom;
			this.propertyStamp.Location = new Point(204, 120);
			this.propertyStamp.Size = new Size(300, 192);
			this.propertyStamp.ToolbarVisible = false;
			this.propertyStamp.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyStamp_PropertyValueChanged);
			this.btnNew.Location = new Point(12, 324);
			this.btnNew.Size = new Size(120, 23);
			this.btnNew.Text = "New stamp file...";
			this.btnNew.Click += new EventHandler(this.btnNew_Click);
			this.btnClose.Location = new Point(429, 324);
			this.btnClose.Size = new Size(75, 23);
			this.btnClose.Text = "Close";
			this.btnClose.DialogResult = DialogResult.OK;
			this.Controls.AddRange(new Control[] { this.listStamps, this.pictureStamp, this.propertyStamp, this.btnNew, this.btnClose });
			this.AcceptButton = this.btnClose;
			this.CancelButton = this.btnClose;
			this.ClientSize = new Size(516, 359);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Stamps";
			this.ResumeLayout(false);
		}
	}
}
