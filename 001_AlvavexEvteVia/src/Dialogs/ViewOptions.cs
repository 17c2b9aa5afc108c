/*
 * Edits the viewer's display options: text and image render quality, page centering, colour theme
 * and thumbnail-list start-up behaviour. The constructor reads the current values from the viewer
 * and from Settings.Default into the controls. Theme and thumbnail-list changes take effect as
 * soon as the selection changes, while quality and centering are applied only by the OK handler.
 * The bInit flag keeps the constructor's own selections from being applied or saved again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Alvavex.EvteVia;
using Alvavex.EvteVia.Dialogs;
using Alvavex.EvteVia.Controls;
using Alvavex.EvteVia.Properties;

namespace Alvavex.EvteVia.Dialogs
{
	/// <summary>
	/// Dialog to set all view options
	/// </summary>
	public class ViewOptions : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private Elegant.Ui.FormFrameSkinner formFrameSkinner1;
		private Elegant.Ui.RadioButton rbTextQualityHigh;
		private Elegant.Ui.RadioButton rbTextQualityNormal;
		private Elegant.Ui.RadioButton rbTextQualityDraft;
		private Elegant.Ui.RadioButton rbImageQualityHigh;
		private Elegant.Ui.RadioButton rbImageQualityNormal;
		private Elegant.Ui.RadioButton rbImageQualityDraft;                
        private Alvavex.EvteVia.Controls.ElegantGroupBox groupBox2;
		private Alvavex.EvteVia.Controls.ElegantGroupBox groupBox1;
		private Elegant.Ui.Button btnCancel;
		private Elegant.Ui.Button btnOK;
		private System.Windows.Forms.PictureBox picImageQuality;
		private System.Windows.Forms.PictureBox picTextQuality;
		private System.Windows.Forms.ImageList imageList;
        private Elegant.Ui.Panel panel1;
        /// <summary>
        /// The viewer that is read during construction and written by OK and by the theme combo
        /// box.
        /// </summary>
        private Viewer _viewer;
		private Elegant.Ui.CheckBox cbCenterPageCanvas;
		private Elegant.Ui.Label labelThemeSelection;
		private Elegant.Ui.ComboBox comboBoxTheme;		
		private Elegant.Ui.Label labelThumblist;
		private Elegant.Ui.ComboBox comboBoxThumblist;

		/// <summary>
		/// Stays true until the constructor finishes, so the SelectedIndexChanged handlers ignore
		/// the selections the constructor sets.
		/// </summary>
		bool bInit = true;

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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewOptions));
			this.formFrameSkinner1 = new Elegant.Ui.FormFrameSkinner();
			this.btnOK = new Elegant.Ui.Button();
			this.btnCancel = new Elegant.Ui.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.panel1 = new Elegant.Ui.Panel();
			this.comboBoxThumblist = new Elegant.Ui.ComboBox();
			this.labelThumblist = new Elegant.Ui.Label();
			this.labelThemeSelection = new Elegant.Ui.Label();
			this.comboBoxTheme = new Elegant.Ui.ComboBox();
			this.groupBox2 = new Alvavex.EvteVia.Controls.ElegantGroupBox();
			this.rbImageQualityDraft = new Elegant.Ui.RadioButton();
			this.rbImageQualityNormal = new Elegant.Ui.RadioButton();
			this.picImageQuality = new System.Windows.Forms.PictureBox();
			this.rbImageQualityHigh = new Elegant.Ui.RadioButton();
			this.groupBox1 = new Alvavex.EvteVia.Controls.ElegantGroupBox();
			this.rbTextQualityDraft = new Elegant.Ui.RadioButton();
			this.rbTextQualityNormal = new Elegant.Ui.RadioButton();
			this.rbTextQualityHigh = new Elegant.Ui.RadioButton();
			this.picTextQuality = new System.Windows.Forms.PictureBox();
			this.cbCenterPageCanvas = new Elegant.Ui.CheckBox();
			this.panel1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picImageQuality)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picTextQuality)).BeginInit();
			this.SuspendLayout();
			// 
			// formFrameSkinner1
			// 
			this.formFrameSkinner1.Form = this;
			// 
			// btnOK
			// 
			this.btnOK.Id = "27ba4740-00d7-4413-a4e3-38e658eadb2f";
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Id = "6a08493a-ae10-42be-9119-cd36a21e06c1";
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "tqh");
			this.imageList.Images.SetKeyName(1, "tqm");
			this.imageList.Images.SetKeyName(2, "tql");
			this.imageList.Images.SetKeyName(3, "iqh");
			this.imageList.Images.SetKeyName(4, "iqm");
			this.imageList.Images.SetKeyName(5, "iql");
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.Controls.Add(this.comboBoxThumblist);
			this.panel1.Controls.Add(this.labelThumblist);
			this.panel1.Controls.Add(this.labelThemeSelection);
			this.panel1.Controls.Add(this.comboBoxTheme);
			this.panel1.Controls.Add(this.groupBox2);
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Controls.Add(this.cbCenterPageCanvas);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Id = "f46d64e8-6380-4ee3-a696-4a436aa8c269";
			this.panel1.Name = "panel1";
			// 
			// comboBoxThumblist
			// 
			this.comboBoxThumblist.BackColor = System.Drawing.SystemColors.Window;
			this.comboBoxThumblist.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.comboBoxThumblist.DroppedDown = false;
			this.comboBoxThumblist.Editable = false;
			this.comboBoxThumblist.FormatInfo = null;
			this.comboBoxThumblist.FormatString = "";
			this.comboBoxThumblist.FormattingEnabled = false;
			this.comboBoxThumblist.Id = "b6d3dad1-7fd0-4618-a291-4822e7df90fc";
			resources.ApplyResources(this.comboBoxThumblist, "comboBoxThumblist");
			this.comboBoxThumblist.Name = "comboBoxThumblist";
			this.comboBoxThumblist.Sorted = false;
			this.comboBoxThumblist.TextEditorWidth = 169;
			this.comboBoxThumblist.SelectedIndexChanged += new System.EventHandler(this.comboBoxThumblist_SelectedIndexChanged);
			// 
			// labelThumblist
			// 
			this.labelThumblist.Id = "b3a937ea-9a65-4602-9e72-2adc52e46011";
			resources.ApplyResources(this.labelThumblist, "labelThumblist");
			this.labelThumblist.Name = "labelThumblist";
			// 
			// labelThemeSelection
			// 
			this.labelThemeSelection.Id = "e9f13c1b-bd79-4765-8393-5d86d83bc89c";
			resources.ApplyResources(this.labelThemeSelection, "labelThemeSelection");
			this.labelThemeSelection.Name = "labelThemeSelection";
			// 
			// comboBoxTheme
			// 
			this.comboBoxTheme.AutoCompleteCustomSource.AddRange(new string[] {
            "Beim Programmstart nicht anzeigen",
            "Bei jedem Programmstart anzeigen",
            "Anzeige abhängig vom letzten Status",
            "Office Theme übernehmen",
            "Blau",
            "Silber",
            "Schwarz",
            "System"});
			this.comboBoxTheme.BackColor = System.Drawing.SystemColors.Window;
			this.comboBoxTheme.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.comboBoxTheme.DroppedDown = false;
			this.comboBoxTheme.Editable = false;
			this.comboBoxTheme.FormatInfo = null;
			this.comboBoxTheme.FormatString = "";
			this.comboBoxTheme.FormattingEnabled = false;
			this.comboBoxTheme.Id = "ab213fe1-5cd4-443d-a9b1-f3ae33600aec";
			resources.ApplyResources(this.comboBoxTheme, "comboBoxTheme");
			this.comboBoxTheme.Name = "comboBoxTheme";
			this.comboBoxTheme.Sorted = false;
			this.comboBoxTheme.TextEditorWidth = 169;
			this.comboBoxTheme.SelectedIndexChanged += new System.EventHandler(this.comboBoxTheme_SelectedIndexChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.BackColor = System.Drawing.Color.Transparent;
			this.groupBox2.Controls.Add(this.rbImageQualityDraft);
			this.groupBox2.Controls.Add(this.rbImageQualityNormal);
			this.groupBox2.Controls.Add(this.picImageQuality);
			this.groupBox2.Controls.Add(this.rbImageQualityHigh);
			this.groupBox2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// rbImageQualityDraft
			// 
			this.rbImageQualityDraft.Id = "680e0795-1b71-42c1-a5a7-9c4b1f50c733";
			resources.ApplyResources(this.rbImageQualityDraft, "rbImageQualityDraft");
			this.rbImageQualityDraft.Name = "rbImageQualityDraft";
			this.rbImageQualityDraft.RadioGroupName = "IQ";
			this.rbImageQualityDraft.Click += new System.EventHandler(this.rbImageQualityDraft_Click);
			// 
			// rbImageQualityNormal
			// 
			this.rbImageQualityNormal.Id = "5476c962-00da-4f10-bdcc-9e536ecefbaa";
			resources.ApplyResources(this.rbImageQualityNormal, "rbImageQualityNormal");
			this.rbImageQualityNormal.Name = "rbImageQualityNormal";
			this.rbImageQualityNormal.RadioGroupName = "IQ";
			this.rbImageQualityNormal.Click += new System.EventHandler(this.rbImageQualityNormal_Click);
			// 
			// picImageQuality
			// 
			this.picImageQuality.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.picImageQuality, "picImageQuality");
			this.picImageQuality.Name = "picImageQuality";
			this.picImageQuality.TabStop = false;
			// 
			// rbImageQualityHigh
			// 
			this.rbImageQualityHigh.Id = "fc684cea-8d6c-4671-86fa-733086e521cd";
			resources.ApplyResources(this.rbImageQualityHigh, "rbImageQualityHigh");
			this.rbImageQualityHigh.Name = "rbImageQualityHigh";
			this.rbImageQualityHigh.RadioGroupName = "IQ";
			this.rbImageQualityHigh.Click += new System.EventHandler(this.rbImageQualityHigh_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Controls.Add(this.rbTextQualityDraft);
			this.groupBox1.Controls.Add(this.rbTextQualityNormal);
			this.groupBox1.Controls.Add(this.rbTextQualityHigh);
			this.groupBox1.Controls.Add(this.picTextQuality);
			this.groupBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// rbTextQualityDraft
			// 
			this.rbTextQualityDraft.Id = "ff05b5dd-9a68-4337-8549-7d20f7b2adfb";
			resources.ApplyResources(this.rbTextQualityDraft, "rbTextQualityDraft");
			this.rbTextQualityDraft.Name = "rbTextQualityDraft";
			this.rbTextQualityDraft.RadioGroupName = "TQ";
			this.rbTextQualityDraft.Click += new System.EventHandler(this.rbTextQualityDraft_Click);
			// 
			// rbTextQualityNormal
			// 
			this.rbTextQualityNormal.Id = "d09d9380-1f69-44c1-9c0f-36be45d83856";
			resources.ApplyResources(this.rbTextQualityNormal, "rbTextQualityNormal");
			this.rbTextQualityNormal.Name = "rbTextQualityNormal";
			this.rbTextQualityNormal.RadioGroupName = "TQ";
			this.rbTextQualityNormal.Click += new System.EventHandler(this.rbTextQualityNormal_Click);
			// 
			// rbTextQualityHigh
			// 
			this.rbTextQualityHigh.Id = "9dda4887-7e87-4f75-9a03-1707328141ca";
			resources.ApplyResources(this.rbTextQualityHigh, "rbTextQualityHigh");
			this.rbTextQualityHigh.Name = "rbTextQualityHigh";
			this.rbTextQualityHigh.RadioGroupName = "TQ";
			this.rbTextQualityHigh.Click += new System.EventHandler(this.rbTextQualityHigh_Click);
			// 
			// picTextQuality
			// 
			resources.ApplyResources(this.picTextQuality, "picTextQuality");
			this.picTextQuality.Name = "picTextQuality";
			this.picTextQuality.TabStop = false;
			// 
			// cbCenterPageCanvas
			// 
			this.cbCenterPageCanvas.Id = "6226e47c-7cd6-45b7-9e83-091c1937d07d";
			resources.ApplyResources(this.cbCenterPageCanvas, "cbCenterPageCanvas");
			this.cbCenterPageCanvas.Name = "cbCenterPageCanvas";
			// 
			// ViewOptions
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ViewOptions";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picImageQuality)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picTextQuality)).EndInit();
			this.ResumeLayout(false);

		}

         
		/// <summary>
		/// Konstruktor
		/// </summary>
		public ViewOptions(Viewer viewer)
		{
			InitializeComponent();
			_viewer = viewer;
            
			#region init option values
			// Text quality comes from the viewer, while image quality below comes from
			// Settings.Default. A value that matches none of the three cases leaves its group with
			// no button checked.
			RenderQuality textQuality = viewer.TextQuality;
			switch (textQuality)
			{
				case RenderQuality.Low:
					rbTextQualityDraft.Checked = true;
					break;

				case RenderQuality.Medium:
					rbTextQualityNormal.Checked = true;
					break;

				case RenderQuality.High:
					rbTextQualityHigh.Checked = true;
					break;
			}


			switch (Settings.Default.ImageQuality)
			{
				case RenderQuality.Low:
					rbImageQualityDraft.Checked = true;
					break;

				case RenderQuality.Medium:
					rbImageQualityNormal.Checked = true;
					break;

				case RenderQuality.High:
					rbImageQualityHigh.Checked = true;
					break;
			}
			

			// Called directly so the two pictures match the initial selection, because the
			// pictures otherwise change only in the Click handlers.
			TQChanged();
			IQChanged();           
			#endregion

			#region init theme choices
			comboBoxTheme.Items.Add(Resources.ThemeOffice);
			comboBoxTheme.Items.Add(Resources.ThemeBlue);
			comboBoxTheme.Items.Add(Resources.ThemeSilver);
			comboBoxTheme.Items.Add(Resources.ThemeBlack);
			comboBoxTheme.Items.Add(Resources.ThemeBlue2010);
			comboBoxTheme.Items.Add(Resources.ThemeSilver2010);
			comboBoxTheme.Items.Add(Resources.ThemeBlack2010);

			// ThemeType is used directly as an item index. With seven items, valid indices are 0
			// to 6; a value of 7 or more leaves the combo box with no selection.
			if ((int)Settings.Default.ThemeType < comboBoxTheme.Items.Count)
			{
				comboBoxTheme.SelectedIndex = (int)Settings.Default.ThemeType;
			}
			#endregion 

			#region init thumb list choices
			comboBoxThumblist.Items.Add(Resources.ThumbListNotOnStart);
			comboBoxThumblist.Items.Add(Resources.ThumbListOnStart);
			comboBoxThumblist.Items.Add(Resources.ThumbListLastState);
			// The stored ThumbListView value is used as the index into the three items added
			// above, in that order.
			comboBoxThumblist.SelectedIndex = (int)Settings.Default.ThumbListViewOnStart;
			#endregion 
			
			#region other display options
			// Only CenterMode.Middle checks the box; OK writes Middle or Left back.
			cbCenterPageCanvas.Checked = (_viewer.CenterMode == CenterMode.Middle);
			#endregion

			// From here on, selection changes come from the user and are applied.
			bInit = false;
		}

        		

		/// <summary>
		/// OK-Btn
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Theme and thumbnail-list choices were already applied when they changed, so OK sets
			// only quality and centering. Cancel does not undo the immediate changes.
			_viewer.TextQuality = this.TextQuality;
			_viewer.ImageQuality = this.ImageQuality;

			if(cbCenterPageCanvas.Checked == true)
			{
				_viewer.CenterMode = Alvavex.EvteVia.CenterMode.Middle;
			}
			else
			{
				_viewer.CenterMode = Alvavex.EvteVia.CenterMode.Left;
			}

			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Cancel btn
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

        /// <summary>
        /// TQ
        /// </summary>
        public RenderQuality TextQuality
        {
            // If no button is checked, the getter returns High.
            get
            {
                if (rbTextQualityDraft.Checked == true)
                {
                    return RenderQuality.Low;
                }
                else if (rbTextQualityNormal.Checked == true)
                {
                    return RenderQuality.Medium;
                }
                else if (rbTextQualityHigh.Checked == true)
                {
                    return RenderQuality.High;
                }
                else
                {
                    return RenderQuality.High;
                }
            }
        }

		/// <summary>
		/// IQ
		/// </summary>
		public RenderQuality ImageQuality
		{
			// Same order and the same High fallback as TextQuality.
			get
			{
				if (rbImageQualityDraft.Checked == true)
				{
					return RenderQuality.Low;
				}
				else if (rbImageQualityNormal.Checked == true)
				{
					return RenderQuality.Medium;
				}
				else if (rbImageQualityHigh.Checked == true)
				{
					return RenderQuality.High;
				}
				else
				{
					return RenderQuality.High;
				}
			}
		}

		/// <summary>
		/// Center Page Canvas
		/// </summary>
		public bool CenterPageCanvas
		{
			get
			{
				return cbCenterPageCanvas.Checked;
			}
		}
		#region private Methoden
		/// <summary>
		/// TQ ändern
		/// </summary>
		private void TQChanged()
		{
			// Picks the preview by imageList key. When no button is checked it shows the
			// low-quality picture.
			if (rbTextQualityHigh.Checked == true)
			{
				picTextQuality.Image = this.imageList.Images["tqh"];
			}
			else if (rbTextQualityNormal.Checked == true)
			{
				picTextQuality.Image = this.imageList.Images["tqm"];
			}
			else // low
			{
				picTextQuality.Image = this.imageList.Images["tql"];
			}
		}

		/// <summary>
		/// IQ ändern
		/// </summary>
		private void IQChanged()
		{
			if (rbImageQualityHigh.Checked == true)
			{
				picImageQuality.Image = this.imageList.Images["iqh"];
			}
			else if (rbImageQualityNormal.Checked == true)
			{
				picImageQuality.Image = this.imageList.Images["iqm"];
			}
			else // low
			{
				picImageQuality.Image = this.imageList.Images["iql"];
			}
		}


		/// <summary>
		/// Text Quality
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void rbTextQualityDraft_Click(object sender, System.EventArgs e)
		{
			// Each text-quality button only refreshes the preview; the value is read when OK is
			// pressed.
			TQChanged();
		}

		private void rbTextQualityNormal_Click(object sender, System.EventArgs e)
		{
			TQChanged();
		}

		private void rbTextQualityHigh_Click(object sender, System.EventArgs e)
		{
			TQChanged();
		}


		/// <summary>
		/// Image Quality
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void rbImageQualityDraft_Click(object sender, System.EventArgs e)
		{
			// Each image-quality button only refreshes the preview, like the text-quality buttons.
			IQChanged();
		}

		private void rbImageQualityNormal_Click(object sender, System.EventArgs e)
		{
			IQChanged();
		}

		private void rbImageQualityHigh_Click(object sender, System.EventArgs e)
		{
			IQChanged();
		}

        private void comboBoxTheme_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bInit == true)
            {
                return;    
            }

            // An index of -1 means nothing is selected, so there is no theme to apply.
            if (comboBoxTheme.SelectedIndex == -1)
            {
                return;
            }

            // The item order added in the constructor must match the ThemeType values; for
            // example, index 2 becomes (ThemeType)2.
            _viewer.CurrentTheme = (ThemeType)comboBoxTheme.SelectedIndex;

			// Repaints the dialog and all its child controls so the new theme shows at once.
			this.Invalidate(true);
        }

		private void comboBoxThumblist_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (bInit == true)
			{
				return;
			}

			if (comboBoxThumblist.SelectedIndex == -1)
			{
				return;
			}

			// Written and saved at once, without waiting for OK.
			Alvavex.EvteVia.Properties.Settings.Default.ThumbListViewOnStart = (ThumbListView)comboBoxThumblist.SelectedIndex;
			try
			{
				// Any exception from Save is swallowed. The new value then stays in memory for
				// this session but may not be stored.
				Alvavex.EvteVia.Properties.Settings.Default.Save();
			}
			catch(Exception)
			{
				// fehlermeldung unterdrücken
			}			

			this.Invalidate(true);
		}
		#endregion
    }
}
