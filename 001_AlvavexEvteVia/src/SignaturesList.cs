/*
 * Lists signature form fields as toggle buttons in a vertical flow panel, with one button for each
 * page a field appears on. The buttons share one radio group, and pressing one raises
 * OnFieldSelected with the field, page and index stored in its Tag.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Elegant.Ui;

namespace Alvavex.EvteVia
{
	public class SignaturesList : UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		System.ComponentModel.Container components = null;
		private Elegant.Ui.Panel panelUI;
        
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		public SignaturesList()
		{
			InitializeComponent();
		}
        
		private System.Windows.Forms.FlowLayoutPanel flowLayout;

		public void AddSignatures(List<LogicalFormField> signatureslist)
        {
            if (signatureslist == null)
                return;

            // When called from another thread, the call is re-sent through Invoke so the buttons
            // are created on the UI thread.
            if (InvokeRequired)
            {
                AddSignaturesDelegate dlg = new AddSignaturesDelegate(AddSignatures);
                Invoke(dlg, new object[] { signatureslist });
            }
            else
            {
                foreach (LogicalFormField fld in signatureslist)
                {
                    if (fld.Pages == null || fld.Pages == System.String.Empty)
                        Logger.GetGUILogger().Error("LogicalFormField " + fld.Name + " has no Pages info.");
                    else
                    {
                        // Pages is a comma-separated list; e.g. "2,5" adds a button with page 2
                        // and index 0, then one with page 5 and index 1. Each entry must convert
                        // to an integer, or Convert.ToInt32 throws.
                        string[] pages = fld.Pages.Split(new char[] { ',' });
                        int i = 0;
                        foreach (string page in pages)
                        {
                            AddControl(fld, System.Convert.ToInt32(page), i++);
                        }
                    }
                }
			}       
        }

		/// <summary>
		/// A null field adds nothing; the button text is the field name.
		/// </summary>
		public void AddControl(LogicalFormField field, int page, int num)
		{
			if(field == null)
				return;
    
			Elegant.Ui.ToggleButton signcontrol = new ToggleButton ();
            signcontrol.Text = field.Name;
			signcontrol.Tag = new SignaturesListEventArgs(field, page, num);
            signcontrol.RadioGroupName = "SignaturesListRadioGroup";
			signcontrol.Size = new System.Drawing.Size(242, 29);
			signcontrol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			signcontrol.PressedChanged += new System.EventHandler(signcontrol_PressedChanged);
            flowLayout.Controls.Add(signcontrol);

		}

		SignaturesListEventHandler dx;
		public event SignaturesListEventHandler OnFieldSelected
		{
			add
			{
				dx += value;
			}
			remove
			{
				dx -= value;
			}
		}

		void signcontrol_PressedChanged(object sender, System.EventArgs e)
		{
			Elegant.Ui.ToggleButton control = sender as Elegant.Ui.ToggleButton;
			// Released buttons are ignored, so only a newly pressed button raises the event, and
			// only if a handler is attached.
			if(control != null && control.Pressed)
			{
				SignaturesListEventArgs args = control.Tag as SignaturesListEventArgs;
				if(args != null)
					if(dx != null)
						dx(args);
			}
		}
		private void InitializeComponent()
        {
			this.panelUI = new Elegant.Ui.Panel();
            this.flowLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.panelUI.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelUI
            // 
            this.panelUI.Controls.Add(this.flowLayout);
            this.panelUI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelUI.Id = "3b373215-ec72-4eeb-b8f8-f2b0054d3338";
            this.panelUI.Location = new System.Drawing.Point(0, 0);
            this.panelUI.Name = "panelUI";
            this.panelUI.Size = new System.Drawing.Size(150, 351);
            this.panelUI.TabIndex = 0;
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
            this.flowLayout.Name = "flowLayout";
            this.flowLayout.Size = new System.Drawing.Size(150, 351);
            this.flowLayout.TabIndex = 0;
            this.flowLayout.WrapContents = false;
            this.flowLayout.Layout += new System.Windows.Forms.LayoutEventHandler(this.flowLayout_Layout);
            // 
            // SignaturesList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelUI);
            this.Name = "SignaturesList";
            this.Size = new System.Drawing.Size(150, 351);
            this.panelUI.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Removes all buttons, with layout suspended while clearing.
        /// </summary>
        public void Clear()
        {
            SuspendLayout();
            flowLayout.Controls.Clear();
            ResumeLayout();
        }
        /// <summary>
        /// The first button is undocked and stretched to the panel's width; all later buttons are
        /// docked to the top.
        /// </summary>
        void flowLayout_Layout(object sender, LayoutEventArgs e)
        {
            if (flowLayout.Controls.Count < 1) return;
            flowLayout.Controls[0].Dock = DockStyle.None;
            flowLayout.Controls[0].Width = flowLayout.Size.Width;
            for (int i = 1; i < flowLayout.Controls.Count; i++)
            {
                flowLayout.Controls[i].Dock = DockStyle.Top;    
            }
        }

        private delegate void AddSignaturesDelegate(List<LogicalFormField> signatureslist);
	}
}
