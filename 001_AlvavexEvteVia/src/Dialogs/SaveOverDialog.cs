/*
 * Asks the user what to do when a converted PDF file already exists, and hands the choice back to
 * the caller. The constructor preselects one of three radio buttons from the viewer's current
 * save-over setting and puts the file name into the prompt. The OK handler turns the checked
 * button back into a SaveBehavior, which the caller reads from SelectedBehavior once the dialog
 * returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Alvavex.EvteVia;
using Alvavex.EvteVia.Dialogs;
using Alvavex.EvteVia.Properties;

namespace Alvavex.EvteVia.Dialogs
{
	public class SaveOverDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnSaveOverCancel;
		private System.Windows.Forms.Button btnSaveOverOK;
		private System.Windows.Forms.GroupBox saveOverGroupBox;
		private System.Windows.Forms.RadioButton radioSaveOption3;
		private System.Windows.Forms.RadioButton radioSaveOption2;
		private System.Windows.Forms.RadioButton radioSaveOption1;
		private System.Windows.Forms.Label saveOverLabel;
		private System.Windows.Forms.CheckBox saveCheckBox1;

		/// <summary>
		/// Holds the enum's default value until OK or the public setter assigns it, so callers
		/// should read it only after an OK result.
		/// </summary>
		private SaveBehavior _selectedBehavior;

		/// <summary>
		/// Kept so the OK handler can change the viewer's setting and show the notice through it.
		/// </summary>
		private Viewer tempViewer;


		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveOverDialog));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnSaveOverCancel = new System.Windows.Forms.Button();
			this.btnSaveOverOK = new System.Windows.Forms.Button();
			this.saveOverLabel = new System.Windows.Forms.Label();
			this.saveOverGroupBox = new System.Windows.Forms.GroupBox();
			this.saveCheckBox1 = new System.Windows.Forms.CheckBox();
			this.radioSaveOption3 = new System.Windows.Forms.RadioButton();
			this.radioSaveOption2 = new System.Windows.Forms.RadioButton();
			this.radioSaveOption1 = new System.Windows.Forms.RadioButton();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.saveOverGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.saveOverLabel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.saveOverGroupBox, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.btnSaveOverCancel);
			this.panel1.Controls.Add(this.btnSaveOverOK);
			this.panel1.Name = "panel1";
			// 
			// btnSaveOverCancel
			// 
			resources.ApplyResources(this.btnSaveOverCancel, "btnSaveOverCancel");
			this.btnSaveOverCancel.Name = "btnSaveOverCancel";
			this.btnSaveOverCancel.UseVisualStyleBackColor = true;
			this.btnSaveOverCancel.Click += new System.EventHandler(this.btnSaveOverCancel_Click);
			// 
			// btnSaveOverOK
			// 
			resources.ApplyResources(this.btnSaveOverOK, "btnSaveOverOK");
			this.btnSaveOverOK.Name = "btnSaveOverOK";
			this.btnSaveOverOK.UseVisualStyleBackColor = true;
			this.btnSaveOverOK.Click += new System.EventHandler(this.btnSaveOverOK_Click);
			// 
			// saveOverLabel
			// 
			resources.ApplyResources(this.saveOverLabel, "saveOverLabel");
			this.saveOverLabel.Name = "saveOverLabel";
			// 
			// saveOverGroupBox
			// 
			resources.ApplyResources(this.saveOverGroupBox, "saveOverGroupBox");
			this.saveOverGroupBox.Controls.Add(this.saveCheckBox1);
			this.saveOverGroupBox.Controls.Add(this.radioSaveOption3);
			this.saveOverGroupBox.Controls.Add(this.radioSaveOption2);
			this.saveOverGroupBox.Controls.Add(this.radioSaveOption1);
			this.saveOverGroupBox.Name = "saveOverGroupBox";
			this.saveOverGroupBox.TabStop = false;
			// 
			// saveCheckBox1
			// 
			resources.ApplyResources(this.saveCheckBox1, "saveCheckBox1");
			this.saveCheckBox1.Name = "saveCheckBox1";
			this.saveCheckBox1.UseVisualStyleBackColor = true;
			// 
			// radioSaveOption3
			// 
			resources.ApplyResources(this.radioSaveOption3, "radioSaveOption3");
			this.radioSaveOption3.Name = "radioSaveOption3";
			this.radioSaveOption3.TabStop = true;
			this.radioSaveOption3.UseVisualStyleBackColor = true;
			// 
			// radioSaveOption2
			// 
			resources.ApplyResources(this.radioSaveOption2, "radioSaveOption2");
			this.radioSaveOption2.Name = "radioSaveOption2";
			this.radioSaveOption2.TabStop = true;
			this.radioSaveOption2.UseVisualStyleBackColor = true;
			// 
			// radioSaveOption1
			// 
			resources.ApplyResources(this.radioSaveOption1, "radioSaveOption1");
			this.radioSaveOption1.Name = "radioSaveOption1";
			this.radioSaveOption1.TabStop = true;
			this.radioSaveOption1.UseVisualStyleBackColor = true;
			// 
			// SaveOverDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SaveOverDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.saveOverGroupBox.ResumeLayout(false);
			this.saveOverGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}


		/// <summary>
		/// Selected Behavior
		/// </summary>
		public SaveBehavior SelectedBehavior
		{
			get { return _selectedBehavior; }
			set { _selectedBehavior = value; }
		}

        /// <summary>
        /// Konstruktor
        /// </summary>
        public SaveOverDialog(Viewer viewer, String fileName)
        {
            InitializeComponent();
			tempViewer = viewer;

			// Option1, option2 and option3 stand for Overwrite, AutoNumbering and Warning;
			// btnSaveOverOK_Click uses the same mapping in reverse.
			switch(viewer.PdfConvertSaveOver)
			{
				case (SaveBehavior.Overwrite):
					radioSaveOption1.Checked = true;
					break;

				case (SaveBehavior.AutoNumbering):
					radioSaveOption2.Checked = true;
					break;

				case (SaveBehavior.Warning):
				// A value that matches no other case falls through to the Warning button, so one
				// button is always checked.
				default:
					radioSaveOption3.Checked = true;
					break;
			}

			// The resource text is used as a format string with the file name as its first
			// argument.
			saveOverLabel.Text = String.Format(Resources.PDFConvertSaveOverFileExists, fileName);
        }

		/// <summary>
		/// OK Button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSaveOverOK_Click(object sender, System.EventArgs e)
		{
			// If no button is checked, the final else yields Warning, the same fallback the
			// constructor uses.
			if (radioSaveOption1.Checked == true)
			{
				_selectedBehavior = SaveBehavior.Overwrite;
			}
			else if (radioSaveOption2.Checked == true)
			{
				_selectedBehavior = SaveBehavior.AutoNumbering;
			}
			else
			{
				_selectedBehavior = SaveBehavior.Warning;
			}		


			// Turning the checkbox on sets the viewer's PdfConvertSaveOverVisible to false and
			// shows a notice. The behaviour chosen above is still returned.
			if (saveCheckBox1.Checked == true)
			{
				tempViewer.PdfConvertSaveOverVisible = false;
				tempViewer.ShowMessageBox(MessageBoxId.PDFConvertSaveOverNotice, String.Format(Resources.PDFConvertSaveOverSettingNotice),
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			}

			// When the form is shown with ShowDialog, setting DialogResult closes it and returns
			// OK to the caller.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Cancel Button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSaveOverCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
