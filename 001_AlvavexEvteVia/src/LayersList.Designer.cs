namespace Alvavex.EvteVia
{
    partial class LayersList
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelUI = new Elegant.Ui.Panel();
            this.flowLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.panelUI.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelUI
            // 
            this.panelUI.BackColor = System.Drawing.SystemColors.Control;
            this.panelUI.Controls.Add(this.flowLayout);
            this.panelUI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelUI.Id = "07189740-1a2f-4423-b94f-c3a43330000b";
            this.panelUI.Location = new System.Drawing.Point(0, 0);
            this.panelUI.Name = "panelUI";
            this.panelUI.Size = new System.Drawing.Size(170, 592);
            this.panelUI.TabIndex = 3;
            this.panelUI.Text = "panel1";
            // 
            // flowLayout
            // 
            this.flowLayout.AutoScroll = true;
            this.flowLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayout.BackColor = System.Drawing.Color.Transparent;
            this.flowLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayout.Location = new System.Drawing.Point(0, 0);
            this.flowLayout.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.flowLayout.Name = "flowLayout";
            this.flowLayout.Size = new System.Drawing.Size(170, 592);
            this.flowLayout.TabIndex = 0;
            this.flowLayout.WrapContents = false;
            this.flowLayout.Layout += new System.Windows.Forms.LayoutEventHandler(this.flowLayout_Layout);
            // 
            // LayersList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panelUI);
            this.Name = "LayersList";
            this.Size = new System.Drawing.Size(170, 592);
            this.panelUI.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Elegant.Ui.Panel panelUI;
        private System.Windows.Forms.FlowLayoutPanel flowLayout;
    }
}
