/*
 * Fills three drop-down lists with the allowed PDF versions, font embedding modes and
 * existing-file behaviours, then selects the viewer's current values. On OK it copies the
 * selections and the ask-every-time box back to the viewer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvavex.EvteVia.Dialogs
{
	/// <summary>
	/// PDF conversion settings of the viewer (PDF version, font embedding, what to do when the
	/// target exists); OK writes them back to the viewer, Cancel leaves it unchanged.
	/// </summary>
	public class PdfConvertSettings : Form
	{
		private Viewer _viewer;
		private Label labelVersion;
		private ComboBox comboVersion;
		private Label labelFonts;
		private ComboBox comboFonts;
		private Label labelSaveOver;
		private ComboBox comboSaveOver;
		private CheckBox checkSaveOverVisible;
		private Button btnOK;
		private Button btnCancel;

		public PdfConvertSettings(Viewer viewer)
		{
			_viewer = viewer;
			InitializeComponent();
			this.comboVersion.Items.AddRange(new object[] { PDFVersion.PDFv1_3, PDFVersion.PDFv1_4, PDFVersion.PDFv1_5, PDFVersion.PDFv1_6, PDFVersion.PDFv1_7, PDFVersion.PDFv1_7_EL3, PDFVersion.PDF_A });
			this.comboFonts.Items.AddRange(new object[] { PDFFontEmbedding.NoFonts, PDFFontEmbedding.NoStandardFonts, PDFFontEmbedding.AllUsedFonts });
			this.comboSaveOver.Items.AddRange(new object[] { SaveBehavior.Warning, SaveBehavior.Overwrite, SaveBehavior.AutoNumbering });
			// The items must already be in the lists here; a value that is not among them leaves
			// the list with nothing selected.
			this.comboVersion.SelectedItem = viewer.PdfConvertPDFVersion;
			this.comboFonts.SelectedItem = viewer.PdfConvertEmbedFonts;
			this.comboSaveOver.SelectedItem = viewer.PdfConvertSaveOver;
			// This box is PdfConvertSaveOverVisible, which makes ConvertToPDF ask through a dialog
			// instead of using the chosen behaviour directly.
			this.checkSaveOverVisible.Checked = viewer.PdfConvertSaveOverVisible;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// An empty selection keeps the viewer's current value instead of casting null.
			if (this.comboVersion.SelectedItem != null)
				_viewer.PdfConvertPDFVersion = (PDFVersion)this.comboVersion.SelectedItem;
			if (this.comboFonts.SelectedItem != null)
				_viewer.PdfConvertEmbedFonts = (PDFFontEmbedding)this.comboFonts.SelectedItem;
			if (this.comboSaveOver.SelectedItem != null)
				_viewer.PdfConvertSaveOver = (SaveBehavior)this.comboSaveOver.SelectedItem;
			_viewer.PdfConvertSaveOverVisible = this.checkSaveOverVisible.Checked;
			this.DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			this.labelVersion = new Label();
			this.comboVersion = new ComboBox();
			this.labelFonts = new Label();
			this.comboFonts = new ComboBox();
			this.labelSaveOver = new Label();
			this.comboSaveOver = new ComboBox();
			this.checkSaveOverVisible = new CheckBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.labelVersion.Location = new Point(12, 15);
			this.labelVersion.Size = new Size(120, 20);
			this.labelVersion.Text = "PDF version:";
			this.comboVersion.Location = new Point(140, 12);
			this.comboVersion.Size = new Size(180, 21);
			this.comboVersion.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboVersion.Name = "comboVersion";
			this.labelFonts.Location = new Point(12, 45);
			this.labelFonts.Size = new Size(120, 20);
			this.labelFonts.Text = "Embed fonts:";
			this.comboFonts.Location = new Point(140, 42);
			this.comboFonts.Size = new Size(180, 21);
			this.comboFonts.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboFonts.Name = "comboFonts";
			this.labelSaveOver.Location = new Point(12, 75);
			this.labelSaveOver.Size = new Size(120, 20);
			this.labelSaveOver.Text = "Existing file:";
			this.comboSaveOver.Location = new Point(140, 72);
			this.comboSaveOver.Size = new Size(180, 21);
			this.comboSaveOver.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboSaveOver.Name = "comboSaveOver";
			this.checkSaveOverVisible.Location = new Point(140, 100);
			this.checkSaveOverVisible.Size = new Size(180, 20);
			this.checkSaveOverVisible.Text = "Ask every time";
			this.checkSaveOverVisible.Name = "checkSaveOverVisible";
			this.btnOK.Location = new Point(164, 132);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Location = new Point(245, 132);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { this.labelVersion, this.comboVersion, this.labelFonts, this.comboFonts, this.labelSaveOver, this.comboSaveOver, this.checkSaveOverVisible, this.btnOK, this.btnCancel });
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(332, 167);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "PDF settings";
			this.ResumeLayout(false);
		}
	}
}
