/*
 * Modal page picker whose NumericUpDown runs from 1 to the given page count; PageNr truncates its
 * decimal value to int.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Go to page: asks for a page number from 1 to the page count handed in; the caller reads
	/// PageNr after OK.
	/// </summary>
	public class SelectPageForm : Form
	{
		private Label labelPage;
		private NumericUpDown numericPage;
		private Button btnOK;
		private Button btnCancel;

		public SelectPageForm(int pageCount)
		{
			InitializeComponent();
			// Set after InitializeComponent creates the control, and never below its Minimum of 1,
			// so a count of 0 still gives the range 1 to 1.
			this.numericPage.Maximum = Math.Max(pageCount, 1);
			this.labelPage.Text = String.Format("Page (1 - {0}):", pageCount);
		}

		public int PageNr
		{
			get { return (int)this.numericPage.Value; }
		}

		private void InitializeComponent()
		{
			this.labelPage = new Label();
			this.numericPage = new NumericUpDown();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.labelPage.Location = new Point(12, 15);
			this.labelPage.Size = new Size(110, 20);
			this.labelPage.Name = "labelPage";
			this.numericPage.Location = new Point(125, 12);
			this.numericPage.Size = new Size(80, 20);
			this.numericPage.Minimum = 1;
			this.numericPage.Name = "numericPage";
			this.btnOK.Location = new Point(44, 48);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.Name = "btnOK";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnCancel.Location = new Point(130, 48);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { this.labelPage, this.numericPage, this.btnOK, this.btnCancel });
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(220, 84);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text = "Go to page";
			this.ResumeLayout(false);
		}
	}
}
