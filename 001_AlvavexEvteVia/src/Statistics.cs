using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// The F12 timing window: one row per measured property (open, close, page generation and
	/// paint times); setting a property again replaces its value.
	/// </summary>
	public class Statistics : Form
	{
		private ListView listView;

		public Statistics(Viewer viewer)
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.listView = new ListView();
			this.SuspendLayout();
			this.listView.Dock = DockStyle.Fill;
			this.listView.View = View.Details;
			this.listView.FullRowSelect = true;
			this.listView.Columns.Add("Property", 300);
			this.listView.Columns.Add("Value", 120);
			this.Controls.Add(this.listView);
			this.ClientSize = new Size(440, 300);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.ShowInTaskbar = false;
			this.Text = "Statistics";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Called from converter threads too; the row is written on the window's thread.
		/// </summary>
		internal void SetProperty(string name, string value)
		{
			if (this.IsDisposed)
				return;
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new System.Action<string, string>(SetProperty), name, value);
				return;
			}
			ListViewItem item = this.listView.Items[name];
			if (item == null)
			{
				item = this.listView.Items.Add(name, name, 0);
				item.SubItems.Add(value);
			}
			else
			{
				item.SubItems[1].Text = value;
			}
		}
	}
}
