using System.Windows.Forms;
using Elegant.Ui;

namespace Alvavex.EvteVia
{
    partial class Layer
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Layer));
            this.panelUI = new Elegant.Ui.Panel();
            this.flowLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.btnVisible = new Elegant.Ui.ToggleButton();
            this.btnLocked = new Elegant.Ui.ToggleButton();
            this.lblName = new Elegant.Ui.Label();
            this.lblDate = new Elegant.Ui.Label();
            this.panelUI.SuspendLayout();
            this.flowLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelUI
            // 
            this.panelUI.BackColor = System.Drawing.SystemColors.Control;
            this.panelUI.Controls.Add(this.flowLayout);
            this.panelUI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelUI.Id = "b13df5a5-f165-4ab6-80e2-fb3328b86f98";
            this.panelUI.Location = new System.Drawing.Point(0, 0);
            this.panelUI.Name = "panelUI";
            this.panelUI.Size = new System.Drawing.Size(242, 29);
            this.panelUI.TabIndex = 4;
            this.panelUI.Text = "panel1";
            // 
            // flowLayout
            // 
            this.flowLayout.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.flowLayout.AutoSize = true;
            this.flowLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayout.BackColor = System.Drawing.Color.Transparent;
            this.flowLayout.Controls.Add(this.btnVisible);
            this.flowLayout.Controls.Add(this.btnLocked);
            this.flowLayout.Controls.Add(this.lblName);
            this.flowLayout.Controls.Add(this.lblDate);
            this.flowLayout.Location = new System.Drawing.Point(0, 0);
            this.flowLayout.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.flowLayout.Name = "flowLayout";
            this.flowLayout.Size = new System.Drawing.Size(201, 24);
            this.flowLayout.TabIndex = 0;
            this.flowLayout.WrapContents = false;
            this.flowLayout.SizeChanged += new System.EventHandler(this.flowLayout_SizeChanged);
            // 
            // btnVisible
            // 
            this.btnVisible.CommandName = "";
            this.btnVisible.Id = "c4df21fa-3f02-4df9-af10-301aef73344b";
            this.btnVisible.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("btnVisible.LargeImages.Images"))))});
            this.btnVisible.Location = new System.Drawing.Point(1, 0);
            this.btnVisible.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnVisible.Name = "btnVisible";
            this.btnVisible.Padding = new System.Windows.Forms.Padding(3);
            this.btnVisible.ScreenTip.Caption = "Visible";
            this.btnVisible.ScreenTip.Text = "Layers visibility.";
            this.btnVisible.Size = new System.Drawing.Size(24, 24);
            this.btnVisible.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("btnVisible.SmallImages.Images"))))});
            this.btnVisible.TabIndex = 9;
            this.btnVisible.PressedChanged += new System.EventHandler(this.btnVisible_PressedChanged);
            // 
            // btnLocked
            // 
            this.btnLocked.CommandName = "";
            this.btnLocked.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnLocked.Id = "68bc603f-6b3f-49f0-9007-cbd1f5abdbef";
            this.btnLocked.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("btnLocked.LargeImages.Images"))))});
            this.btnLocked.Location = new System.Drawing.Point(27, 0);
            this.btnLocked.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnLocked.Name = "btnLocked";
            this.btnLocked.Padding = new System.Windows.Forms.Padding(3);
            this.btnLocked.ScreenTip.Caption = "Editable";
            this.btnLocked.ScreenTip.Text = "Edit enabled.";
            this.btnLocked.Size = new System.Drawing.Size(26, 24);
            this.btnLocked.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("btnLocked.SmallImages.Images"))))});
            this.btnLocked.TabIndex = 10;
            this.btnLocked.PressedChanged += new System.EventHandler(this.btnLocked_PressedChanged);
            // 
            // lblName
            // 
            this.lblName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblName.Id = "d2094e03-6a65-49ca-9d00-a430a0311729";
            this.lblName.Location = new System.Drawing.Point(54, 0);
            this.lblName.Name = "lblName";
            this.lblName.ScreenTip.Caption = "Name";
            this.lblName.ScreenTip.Text = "Layers name.";
            this.lblName.Size = new System.Drawing.Size(28, 24);
            this.lblName.TabIndex = 12;
            this.lblName.Text = "Name";
            this.lblName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lblDate
            //
            this.lblDate.BackColor = System.Drawing.Color.Transparent;
            this.lblDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDate.Id = "9c56e376-1c49-4962-bb4c-917ee1a6a19a";
            this.lblDate.Location = new System.Drawing.Point(82, 0);
            this.lblDate.Name = "lblDate";
            this.lblDate.ScreenTip.Caption = "Creation date";
            this.lblDate.ScreenTip.Text = "Creation date of the layer.";
            this.lblDate.Size = new System.Drawing.Size(119, 24);
            this.lblDate.TabIndex = 11;
            this.lblDate.Text = " MM/dd/yyyy hh:mm:ss tt";
            this.lblDate.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Layer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelUI);
            this.Name = "Layer";
            this.Size = new System.Drawing.Size(242, 29);
            this.panelUI.ResumeLayout(false);
            this.panelUI.PerformLayout();
            this.flowLayout.ResumeLayout(false);
            this.flowLayout.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// ToggleButton used to set the layer view display.
        /// </summary>
        private ToggleButton btnVisible;
        /// <summary>
        /// Panel containing all layer UIs
        /// </summary>
        private Elegant.Ui.Panel panelUI;
        /// <summary>
        /// Label holding the layer name.
        /// </summary>
        private Elegant.Ui.Label lblName;
        /// <summary>
        /// Label that holds the creation time of the layer.
        /// </summary>
        private Elegant.Ui.Label lblDate;
        /// <summary>
        /// ToggleButton used as locked button to restrict the modifications of the layers
        /// </summary>
        private ToggleButton btnLocked;
        /// <summary>
        /// Panel used to keep on line horizontal layers UI's
        /// </summary>
        private FlowLayoutPanel flowLayout;
    }


}
