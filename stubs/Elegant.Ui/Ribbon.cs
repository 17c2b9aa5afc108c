// Stand-in for the Elegant.Ui ribbon library (a library no registry serves): the ribbon as a
// TabControl whose pages lay out their groups side by side, the application menu and the
// recent-documents list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elegant.Ui.Visuals;

namespace Elegant.Ui
{
	public enum RibbonApplicationButtonStyle { Office2007, Brick }

	/// <summary>Application button and quick access toolbar above a TabControl of ribbon tab pages.</summary>
	public class Ribbon : Control, ISupportInitialize
	{
		private readonly System.Windows.Forms.TabControl m_Tabs = new System.Windows.Forms.TabControl { Dock = DockStyle.Fill };
		private readonly FlowLayoutPanel m_Bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = false };
		private readonly Button m_AppButton = new Button { Text = "\u2630", AutoSize = true };
		private readonly Button m_HelpButton = new Button { Text = "?", AutoSize = true };
		// The designer may choose the current page before it adds the pages.
		private RibbonTabPage m_PendingTabPage;

		public Ribbon()
		{
			ApplicationButtonImages = new ControlImages();
			QuickAccessToolbarControls = new List<IControl>();
			ApplicationButtonScreenTipData = new ScreenTip(m_AppButton);
			Height = 150;
			Dock = DockStyle.Top;
			m_Bar.Controls.Add(m_AppButton);
			m_Bar.Controls.Add(m_HelpButton);
			Controls.Add(m_Tabs);
			Controls.Add(m_Bar);
			m_AppButton.Click += delegate
			{
				if (ApplicationButtonPopup != null)
					ApplicationButtonPopup.Show(m_AppButton, new Point(0, m_AppButton.Height));
			};
			m_Tabs.SelectedIndexChanged += delegate { if (CurrentTabPageChanged != null) CurrentTabPageChanged(this, EventArgs.Empty); };
		}

		public ControlImages ApplicationButtonImages { get; private set; }
		public ScreenTip ApplicationButtonScreenTipData { get; private set; }
		public Popup ApplicationButtonPopup { get; set; }
		public RibbonApplicationButtonStyle ApplicationButtonStyle { get; set; }
		public bool ApplicationButtonAnimationEnabled { get; set; }
		public string ApplicationButtonAccessibleName { get; set; }
		public string ApplicationButtonAccessibleDescription { get; set; }
		public string HelpButtonAccessibleName { get; set; }
		public string HelpButtonAccessibleDescription { get; set; }
		public string MinimizeButtonAccessibleName { get; set; }
		public string MinimizeButtonAccessibleDescription { get; set; }
		public bool QuickAccessToolbarCustomizationEnabled { get; set; }
		public List<IControl> QuickAccessToolbarControls { get; private set; }

		public bool ApplicationButtonVisible
		{
			get { return m_AppButton.Visible; }
			set { m_AppButton.Visible = value; }
		}

		public string HelpButtonCommandName
		{
			get { return m_HelpButton.CommandName; }
			set { m_HelpButton.CommandName = value; }
		}

		public bool HelpButtonVisible
		{
			get { return m_HelpButton.Visible; }
			set { m_HelpButton.Visible = value; }
		}

		public System.Windows.Forms.TabControl.TabPageCollection TabPages
		{
			get { return m_Tabs.TabPages; }
		}

		public RibbonTabPage CurrentTabPage
		{
			get { return m_Tabs.SelectedTab as RibbonTabPage; }
			set { m_Tabs.SelectedTab = m_PendingTabPage = value; }
		}

		public event EventHandler CurrentTabPageChanged;

		public void BeginInit() { }

		/// <summary>Builds the application button image and one small button per quick access toolbar entry.</summary>
		public void EndInit()
		{
			if (m_PendingTabPage != null)
				m_Tabs.SelectedTab = m_PendingTabPage;
			if (ApplicationButtonImages.Normal != null)
				m_AppButton.Image = new Bitmap(ApplicationButtonImages.Normal, new Size(ApplicationButtonImages.Normal.Width * 20 / ApplicationButtonImages.Normal.Height, 20));
			foreach (IControl c in QuickAccessToolbarControls)
			{
				ButtonCore source = c as ButtonCore;
				if (source == null)
					continue;
				Button b = new Button { AutoSize = true, Image = source.DefaultSmallImage ?? source.SmallImages.Normal };
				if (b.Image == null)
					b.Text = source.Text;
				b.ScreenTip.Caption = source.ScreenTip.Caption ?? source.Text;
				b.Click += delegate { source.RaiseClick(); };
				m_Bar.Controls.Add(b);
				m_Bar.Controls.SetChildIndex(b, m_Bar.Controls.Count - 2);
			}
		}
	}

	/// <summary>A ribbon tab page; lays out its groups from left to right.</summary>
	public class RibbonTabPage : System.Windows.Forms.TabPage, ISupportInitialize
	{
		public string Id { get; set; }
		public string KeyTip { get; set; }

		public void BeginInit() { }
		public void EndInit() { }

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			int x = 2;
			foreach (System.Windows.Forms.Control c in Controls)
			{
				if (!c.Visible && Visible)
					continue;
				c.SetBounds(x, 1, c.Width, ClientSize.Height - 2);
				x += c.Width + 2;
			}
		}
	}

	/// <summary>A ribbon group: its controls flow top-down in columns, with its caption below.</summary>
	public class RibbonGroup : System.Windows.Forms.Panel, ISupportInitialize
	{
		private const int CaptionHeight = 16;
		// shown unless the designer hides it, as in the library
		private bool m_DialogLauncherButtonVisible = true;

		public RibbonGroup()
		{
			LargeImages = new ControlImages();
			SmallImages = new ControlImages();
			ScreenTip = new ScreenTip(this);
			DialogLauncherButtonScreenTip = new ScreenTip(null);
			DialogLauncherButtonEnabled = true;
			Width = 60;
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public string Id { get; set; }
		public ControlImages LargeImages { get; private set; }
		public ControlImages SmallImages { get; private set; }
		public ScreenTip ScreenTip { get; private set; }
		public ScreenTip DialogLauncherButtonScreenTip { get; private set; }
		public bool DialogLauncherButtonEnabled { get; set; }

		public bool DialogLauncherButtonVisible
		{
			get { return m_DialogLauncherButtonVisible; }
			set { m_DialogLauncherButtonVisible = value; Invalidate(); }
		}

		public event EventHandler DialogLauncherButtonClick;

		public void SetLayoutGroupName(System.Windows.Forms.Control control, string name) { }
		public void SetVerticallyDistributed(System.Windows.Forms.Control control, bool value) { }

		public void BeginInit() { }
		public void EndInit() { }

		protected override void OnControlAdded(ControlEventArgs e)
		{
			e.Control.AutoSize = true;
			base.OnControlAdded(e);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			if (!Visible)
				return;
			int bottom = Height - CaptionHeight, x = 3, y = 3, column = 0;
			foreach (System.Windows.Forms.Control c in Controls)
			{
				if (!c.Visible)
					continue;
				if (y > 3 && y + c.Height > bottom)
				{
					x += column + 3;
					y = 3;
					column = 0;
				}
				c.Location = new Point(x, y);
				y += c.Height + 1;
				column = Math.Max(column, c.Width);
			}
			int width = Math.Max(x + column + 3, TextRenderer.MeasureText(Text ?? "", Font).Width + 20);
			if (Width != width)
				Width = width;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle caption = new Rectangle(0, Height - CaptionHeight, Width, CaptionHeight);
			TextRenderer.DrawText(e.Graphics, Text, Font, caption, SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			e.Graphics.DrawLine(SystemPens.ControlDark, Width - 1, 2, Width - 1, Height - 3);
			if (m_DialogLauncherButtonVisible)
				TextRenderer.DrawText(e.Graphics, "\u2198", Font, LauncherBounds, DialogLauncherButtonEnabled ? SystemColors.ControlText : SystemColors.GrayText);
		}

		private Rectangle LauncherBounds
		{
			get { return new Rectangle(Width - CaptionHeight - 2, Height - CaptionHeight, CaptionHeight, CaptionHeight); }
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (m_DialogLauncherButtonVisible && DialogLauncherButtonEnabled && LauncherBounds.Contains(e.Location) && DialogLauncherButtonClick != null)
				DialogLauncherButtonClick(this, EventArgs.Empty);
		}
	}

	/// <summary>The menu of the application button: items on the left, a right pane, Options and Exit below.</summary>
	public class ApplicationMenu : PopupMenu
	{
		private readonly TableLayoutPanel m_Table = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, RowCount = 2 };
		private readonly FlowLayoutPanel m_Bottom = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Right, FlowDirection = FlowDirection.RightToLeft };
		private readonly Button m_Exit = new Button { AutoSize = true };
		private readonly Button m_Options = new Button { AutoSize = true };
		private System.Windows.Forms.Control m_RightPane;

		public ApplicationMenu()
		{
			m_Table.Controls.Add(m_Panel, 0, 0);
			m_Bottom.Controls.Add(m_Exit);
			m_Bottom.Controls.Add(m_Options);
			m_Table.Controls.Add(m_Bottom, 0, 1);
			m_Table.SetColumnSpan(m_Bottom, 2);
			Child = m_Table;
		}

		public int ContentMinimumHeight { get; set; }
		public string ExitButtonAccessibleName { get; set; }
		public string ExitButtonAccessibleDescription { get; set; }
		public string OptionsButtonAccessibleName { get; set; }
		public string OptionsButtonAccessibleDescription { get; set; }
		public ScreenTip ExitButtonScreenTip { get { return m_Exit.ScreenTip; } }
		public ScreenTip OptionsButtonScreenTip { get { return m_Options.ScreenTip; } }
		public string ExitButtonText { get { return m_Exit.Text; } set { m_Exit.Text = value; } }
		public string OptionsButtonText { get { return m_Options.Text; } set { m_Options.Text = value; } }
		public string ExitButtonCommandName { get { return m_Exit.CommandName; } set { m_Exit.CommandName = value; } }
		public string OptionsButtonCommandName { get { return m_Options.CommandName; } set { m_Options.CommandName = value; } }

		public System.Windows.Forms.Control RightPaneControl
		{
			get { return m_RightPane; }
			set
			{
				if (m_RightPane != null)
					m_Table.Controls.Remove(m_RightPane);
				m_RightPane = value;
				if (value != null)
					m_Table.Controls.Add(value, 1, 0);
			}
		}
	}

	public class RecentDocumentsControlItemClickEventArgs : EventArgs
	{
		public RecentDocumentsControlItemClickEventArgs(object item) { Item = item; }
		public object Item { get; private set; }
	}

	/// <summary>The recent documents list of the application menu; an item click raises ItemClick.</summary>
	public class RecentDocumentsControl : System.Windows.Forms.Panel
	{
		private readonly System.Windows.Forms.Label m_Caption = new System.Windows.Forms.Label { Dock = DockStyle.Top, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
		private readonly ListBox m_List = new ListBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None, IntegralHeight = false };

		public RecentDocumentsControl()
		{
			Size = new Size(300, 250);
			Controls.Add(m_List);
			Controls.Add(m_Caption);
			m_List.Click += delegate
			{
				if (m_List.SelectedItem == null)
					return;
				Popup.CloseDropDownOf(this);
				if (ItemClick != null)
					ItemClick(this, new RecentDocumentsControlItemClickEventArgs(m_List.SelectedItem));
				m_List.ClearSelected();
			};
		}

		public string Caption
		{
			get { return m_Caption.Text; }
			set { m_Caption.Text = value; }
		}

		public IList Items
		{
			get { return m_List.Items; }
		}

		public event EventHandler<RecentDocumentsControlItemClickEventArgs> ItemClick;
	}
}
