using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Program name, version and copyright, and the native modules found in the viewer's native
	/// DLL folder with their file versions.
	/// </summary>
	public class AboutBox : Form
	{
		private Label labelProduct;
		private ListView listModules;
		private Button btnOK;

		public AboutBox(string nativeDllsPath)
		{
			InitializeComponent();
			this.labelProduct.Text = String.Format("{0}\r\nVersion {1}\r\n{2}", Application.ProductName, AssemblyInfo.Version, AssemblyInfo.Copyright);
			if (!String.IsNullOrEmpty(nativeDllsPath) && Directory.Exists(nativeDllsPath))
			{
				foreach (string file in Directory.GetFiles(nativeDllsPath))
				{
					// The extension test ignores case, so a file ending in .DLL is listed too;
					// subfolders are not searched.
					string ext = Path.GetExtension(file).ToLowerInvariant();
					if (ext != ".dll" && ext != ".so")
						continue;
					ListViewItem item = this.listModules.Items.Add(Path.GetFileName(file));
					// FileVersion is null for a file without a version resource, so that row shows
					// an empty cell.
					item.SubItems.Add(FileVersionInfo.GetVersionInfo(file).FileVersion ?? "");
					item.SubItems.Add(File.GetLastWriteTime(file).ToShortDateString());
				}
			}
		}

		private void InitializeComponent()
		{
			this.labelProduct = new Label();
			this.listModules = new ListView();
			this.btnOK = new Button();
			this.SuspendLayout();
			this.labelProduct.Location = new Point(12, 12);
			this.labelProduct.Size = new Size(400, 50);
			this.listModules.Location = new Point(12, 68);
			this.listModules.Size = new Size(400, 180);
			this.listModules.View = View.Details;
			this.listModules.Columns.Add("Module", 200);
			this.listModules.Columns.Add("Version", 100);
			this.listModules.Columns.Add("Date", 90);
			this.btnOK.Location = new Point(337, 258);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.DialogResult = DialogResult.OK;
			this.Controls.AddRange(new Control[] { this.labelProduct, this.listModules, this.btnOK });
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.ClientSize = new Size(424, 293);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text = "About";
			this.ResumeLayout(false);
		}
	}
}
