namespace Alvavex.EvteVia.Dialogs
{
	partial class PrintingForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintingForm));
			this.pbProgress = new Elegant.Ui.ProgressBar();
			this.panel1 = new Elegant.Ui.Panel();
			this.btnCancel = new Elegant.Ui.Button();
			this.InfoLabel = new Elegant.Ui.Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pbProgress
			// 
			this.pbProgress.AccessibleDescription = null;
			this.pbProgress.AccessibleName = null;
			resources.ApplyResources(this.pbProgress, "pbProgress");
			this.pbProgress.BackgroundImage = null;
			this.pbProgress.DesiredWidth = 439;
			this.pbProgress.Font = null;
			this.pbProgress.Id = "c8e1e313-9efd-4a7d-a90b-ddfdb4479e46";
			this.pbProgress.Name = "pbProgress";
			// 
			// panel1
			// 
			this.panel1.AccessibleDescription = null;
			this.panel1.AccessibleName = null;
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackgroundImage = null;
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.InfoLabel);
			this.panel1.Controls.Add(this.pbProgress);
			this.panel1.Font = null;
			this.panel1.Id = "2d33cbf6-9c6e-4f5c-a71f-7fa9e3619d0d";
			this.panel1.Name = "panel1";
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.Font = null;
			this.btnCancel.Id = "f2bfd92d-ca74-427c-85de-35a5722a8e2f";
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// InfoLabel
			// 
			this.InfoLabel.AccessibleDescription = null;
			this.InfoLabel.AccessibleName = null;
			resources.ApplyResources(this.InfoLabel, "InfoLabel");
			this.InfoLabel.BackgroundImage = null;
			this.InfoLabel.Font = null;
			this.InfoLabel.Id = "bde9b252-6e62-48fc-9dca-5718293cefe8";
			this.InfoLabel.Name = "InfoLabel";
			// 
			// PrintingForm
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.panel1);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintingForm";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
		}

		private Elegant.Ui.ProgressBar pbProgress;
		private Elegant.Ui.Panel panel1;
		private Elegant.Ui.Button btnCancel;
		private Elegant.Ui.Label InfoLabel;
	}
}
