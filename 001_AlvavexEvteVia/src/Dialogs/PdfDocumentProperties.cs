/*
 * SetData fills the description and security lists from the document and loads the open page and
 * hidden pages into the Pages tab, while ClearFonts and AddFont fill the fonts list. After OK the
 * caller reads OpenPage and HiddenPages back. HiddenPages parses the text the user typed, and
 * FormatPages writes a page list the other way. Both work against the page count that SetData
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Alvavex.EvteVia.Dialogs
{
	/// <summary>
	/// Document properties: description, security and fonts as read from the document, and the
	/// two editable values the viewer takes back on OK, the open page and the hidden pages
	/// (written like "2, 4-6").
	/// </summary>
	public class PdfDocumentProperties : Form
	{
		/// <summary>
		/// Set by SetData and read by HiddenPages as the upper bound, so before SetData every
		/// hidden page is dropped.
		/// </summary>
		private int _pageCount = 0;
		private TabControl tabControl;
		private TabPage tabDescription;
		private TabPage tabSecurity;
		private TabPage tabFonts;
		private TabPage tabPages;
		private ListView listDescription;
		private ListView listSecurity;
		private ListView listFonts;
		private Label labelOpenPage;
		private NumericUpDown numericOpenPage;
		private Label labelHiddenPages;
		private TextBox textHiddenPages;
		private Button btnOK;
		private Button btnCancel;

		public PdfDocumentProperties(bool useElegantUI)
		{
			InitializeComponent();
		}

		public void SetData(DocumentPropertiesData data, DocPermissions permissions, string encryptionLevel, string encryptionAlgorithm, int openPage, List<int> hiddenPages, int pageCount)
		{
			_pageCount = pageCount;
			this.listDescription.Items.Clear();
			if (data != null)
			{
				AddRow(this.listDescription, "Title", data.Title);
				AddRow(this.listDescription, "Subject", data.Subject);
				AddRow(this.listDescription, "Author", data.Author);
				AddRow(this.listDescription, "Keywords", data.Keywords);
				AddRow(this.listDescription, "Creator", data.Creator);
				AddRow(this.listDescription, "Producer", data.Producer);
				AddRow(this.listDescription, "Created", data.CreationDateAsString);
				AddRow(this.listDescription, "Modified", data.ModificationDateAsString);
			}
			// The page count row is added even when no description data was given.
			AddRow(this.listDescription, "Pages", pageCount.ToString());

			this.listSecurity.Items.Clear();
			AddRow(this.listSecurity, "Encryption", encryptionLevel);
			AddRow(this.listSecurity, "Algorithm", encryptionAlgorithm);
			if (permissions != null)
			{
				AddRow(this.listSecurity, "Printing", permissions.Printing.ToString());
				AddRow(this.listSecurity, "High quality printing", permissions.PrintingHighLevel.ToString());
				AddRow(this.listSecurity, "Content copying", permissions.TextAndGraphicsExtractOther.ToString());
				AddRow(this.listSecurity, "Content extraction for accessibility", permissions.TextAndGraphicsExtractForAccessibility.ToString());
				AddRow(this.listSecurity, "Form field filling", permissions.FormfieldsSave.ToString());
				AddRow(this.listSecurity, "Form field creation", permissions.FormfieldsCreateModify.ToString());
				AddRow(this.listSecurity, "Commenting", permissions.ModifyAnnotations.ToString());
				AddRow(this.listSecurity, "Document assembly", permissions.BookmarksCreateAndAssemble.ToString());
				AddRow(this.listSecurity, "Page insert, rotate, delete", permissions.InsertRotateDelete.ToString());
				AddRow(this.listSecurity, "Changing the document", permissions.ModifyOther.ToString());
			}

			// Maximum is set before Value because the box throws for a value above it. With 10
			// pages, an open page of 12 shows as 10 and -1 shows as 0.
			this.numericOpenPage.Maximum = Math.Max(pageCount, 0);
			this.numericOpenPage.Value = Math.Min(Math.Max(openPage, 0), this.numericOpenPage.Maximum);
			this.textHiddenPages.Text = FormatPages(hiddenPages);
		}

		public void SetFilename(string filename)
		{
			this.Text = "Document properties - " + System.IO.Path.GetFileName(filename);
		}

		public void ClearFonts()
		{
			this.listFonts.Items.Clear();
		}

		/// <summary>
		/// One line per font the document uses (filled by FontCache.FillPropertiesForm).
		/// </summary>
		public void AddFont(string fontName, bool embedded)
		{
			ListViewItem item = this.listFonts.Items.Add(fontName);
			item.SubItems.Add(embedded ? "embedded" : "");
		}

		/// <summary>
		/// 0 means no open page is set.
		/// </summary>
		public int OpenPage
		{
			get { return (int)this.numericOpenPage.Value; }
		}

		/// <summary>
		/// The pages named in the hidden pages text, ascending and once each; numbers outside 1 to
		/// the page count and unreadable parts are left out.
		/// </summary>
		public List<int> HiddenPages
		{
			get
			{
				List<int> pages = new List<int>();
				// Commas, semicolons and spaces all separate parts, so "2, 4-6;9" gives the parts
				// "2", "4-6" and "9".
				foreach (string part in this.textHiddenPages.Text.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] range = part.Split('-');
					int from, to;
					// A part with two dashes, or one with a leading dash as in "-3" (whose first
					// piece is empty), fails here and is skipped.
					if (range.Length > 2 || !int.TryParse(range[0], out from))
						continue;
					if (range.Length == 1)
						to = from;
					else if (!int.TryParse(range[1], out to))
						continue;
					// Ranges are clipped to 1 through the page count. With 5 pages, "4-9" gives 4
					// and 5, "0-2" gives 1 and 2, and a reversed "6-4" gives nothing.
					for (int p = Math.Max(from, 1); p <= Math.Min(to, _pageCount); p++)
					{
						if (!pages.Contains(p))
							pages.Add(p);
					}
				}
				// Sorting happens once at the end, so the parts may come in any order.
				pages.Sort();
				return pages;
			}
		}

		/// <summary>
		/// Writes runs of consecutive pages as "from-to": 2, 4, 5, 6 gives "2, 4-6".
		/// </summary>
		private static string FormatPages(List<int> pages)
		{
			if (pages == null || pages.Count == 0)
				return "";
			// Works on a copy, so the caller's list is not reordered.
			List<int> sorted = new List<int>(pages);
			sorted.Sort();
			List<string> parts = new List<string>();
			int start = sorted[0];
			// The loop runs one step past the end so the last run is written too. For 2, 4, 5, 6
			// it writes "2" at i = 1, skips i = 2 and 3, and writes "4-6" at i = 4.
			for (int i = 1; i <= sorted.Count; i++)
			{
				if (i < sorted.Count && sorted[i] == sorted[i - 1] + 1)
					continue;
				int end = sorted[i - 1];
				parts.Add(start == end ? start.ToString() : start + "-" + end);
				if (i < sorted.Count)
					start = sorted[i];
			}
			return String.Join(", ", parts.ToArray());
		}

		private static void AddRow(ListView list, string name, string value)
		{
			// A null value shows as an empty cell.
			list.Items.Add(name).SubItems.Add(value ?? "");
		}

		private static ListView NewList(string firstColumn, string secondColumn)
		{
			ListView list = new ListView();
			list.Dock = DockStyle.Fill;
			list.View = View.Details;
			list.FullRowSelect = true;
			list.Columns.Add(firstColumn, 180);
			list.Columns.Add(secondColumn, 220);
			return list;
		}

		private void InitializeComponent()
		{
			this.tabControl = new TabControl();
			this.tabDescription = new TabPage("Description");
			this.tabSecurity = new TabPage("Security");
			this.tabFonts = new TabPage("Fonts");
			this.tabPages = new TabPage("Pages");
			this.listDescription = NewList("Property", "Value");
			this.listSecurity = NewList("Property", "Value");
			this.listFonts = NewList("Font", "");
			this.labelOpenPage = new Label();
			this.numericOpenPage = new NumericUpDown();
			this.labelHiddenPages = new Label();
			this.textHiddenPages = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.tabControl.SuspendLayout();
			this.SuspendLayout();
			this.tabControl.Location = new Point(12, 12);
			this.tabControl.Size = new Size(440, 280);
			this.tabControl.TabPages.AddRange(new TabPage[] { this.tabDescription, this.tabSecurity, this.tabFonts, this.tabPages });
			this.tabDescription.Controls.Add(this.listDescription);
			this.tabSecurity.Controls.Add(this.listSecurity);
			this.tabFonts.Controls.Add(this.listFonts);
			this.labelOpenPage.Location = new Point(10, 15);
			this.labelOpenPage.Size = new Size(120, 20);
			this.labelOpenPage.Text = "Open page:";
			this.numericOpenPage.Location = new Point(140, 12);
			this.numericOpenPage.Size = new Size(80, 20);
			this.numericOpenPage.Name = "numericOpenPage";
			this.labelHiddenPages.Location = new Point(10, 45);
			this.labelHiddenPages.Size = new Size(120, 20);
			this.labelHiddenPages.Text = "Hidden pages:";
			this.textHiddenPages.Location = new Point(140, 42);
			this.textHiddenPages.Size = new Size(270, 20);
			this.textHiddenPages.Name = "textHiddenPages";
			this.tabPages.Controls.AddRange(new Control[] { this.labelOpenPage, this.numericOpenPage, this.labelHiddenPages, this.textHiddenPages });
			this.btnOK.Location = new Point(296, 302);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.Name = "btnOK";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnCancel.Location = new Point(377, 302);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { this.tabControl, this.btnOK, this.btnCancel });
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(464, 337);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text = "Document properties";
			this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
