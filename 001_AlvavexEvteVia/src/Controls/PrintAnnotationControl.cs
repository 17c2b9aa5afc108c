/*
 * Three radio buttons in a group box that fills the panel choose which annotations get printed.
 * Selection reads the checked button as a PrintAnnotations value, and setting it checks exactly
 * the matching button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvavex.EvteVia.Controls
{
	/// <summary>
	/// The extra panel PrintDialogEx puts into the print dialog: which annotations to print.
	/// </summary>
	public class PrintAnnotationControl : UserControl
	{
		private GroupBox groupAnnotations;
		private RadioButton radioAll;
		private RadioButton radioVisibleOnly;
		private RadioButton radioNone;

		public PrintAnnotationControl()
		{
			InitializeComponent();
		}

		public PrintAnnotations Selection
		{
			get
			{
				if (this.radioAll.Checked)
					return PrintAnnotations.All;
				if (this.radioNone.Checked)
					return PrintAnnotations.None;
				// Visible only is the fallback, so any state with neither All nor None checked
				// reads as VisibleOnly, including no button checked at all.
				return PrintAnnotations.VisibleOnly;
			}
			set
			{
				this.radioAll.Checked = (value == PrintAnnotations.All);
				this.radioVisibleOnly.Checked = (value == PrintAnnotations.VisibleOnly);
				this.radioNone.Checked = (value == PrintAnnotations.None);
			}
		}

		private void InitializeComponent()
		{
			this.groupAnnotations = new GroupBox();
			this.radioAll = new RadioButton();
			this.radioVisibleOnly = new RadioButton();
			this.radioNone = new RadioButton();
			this.groupAnnotations.SuspendLayout();
			this.SuspendLayout();
			this.radioAll.Location = new Point(10, 18);
			this.radioAll.Size = new Size(120, 20);
			this.radioAll.Text = "All";
			this.radioVisibleOnly.Location = new Point(140, 18);
			this.radioVisibleOnly.Size = new Size(120, 20);
			this.radioVisibleOnly.Text = "Visible only";
			this.radioVisibleOnly.Checked = true;
			this.radioNone.Location = new Point(270, 18);
			this.radioNone.Size = new Size(120, 20);
			this.radioNone.Text = "None";
			this.groupAnnotations.Dock = DockStyle.Fill;
			this.groupAnnotations.Text = "Print annotations";
			this.groupAnnotations.Controls.AddRange(new Control[] { this.radioAll, this.radioVisibleOnly, this.radioNone });
			this.Controls.Add(this.groupAnnotations);
			this.Size = new Size(400, 46);
			this.groupAnnotations.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
