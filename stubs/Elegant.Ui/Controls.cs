// Stand-in for the Elegant.Ui ribbon library (a library no registry serves): labels, editors,
// panels, status bar, tab control, navigation bar and scroll bars over Windows Forms controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
	public enum PictureBoxSizeMode { Normal, StretchImage, AutoSize, CenterImage, Zoom }

	public class Label : System.Windows.Forms.Label, IControl
	{
		public Label()
		{
			AutoSize = true;
			ScreenTip = new ScreenTip(this);
		}

		public string Id { get; set; }
		public ScreenTip ScreenTip { get; private set; }
		public bool UseVisualThemeForForeground { get; set; }

		public ContentAlignment TextAlignment
		{
			get { return TextAlign; }
			set { TextAlign = value; }
		}
	}

	public class TextBox : System.Windows.Forms.TextBox, IControl
	{
		public string Id { get; set; }
		public string LabelAreaWidthTemplate { get; set; }

		public int TextEditorWidth
		{
			get { return Width; }
			set { Width = value; }
		}
	}

	public class ComboBox : System.Windows.Forms.ComboBox, IControl
	{
		public ComboBox() { ScreenTip = new ScreenTip(this); }

		public string Id { get; set; }
		public ScreenTip ScreenTip { get; private set; }

		public bool Editable
		{
			get { return DropDownStyle != ComboBoxStyle.DropDownList; }
			set { DropDownStyle = value ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
		}

		public int TextEditorWidth
		{
			get { return Width; }
			set { Width = value; }
		}
	}

	public class NumericUpDown : System.Windows.Forms.NumericUpDown, IControl
	{
		public string Id { get; set; }
		public FontStyle BannerTextStyle { get; set; }
		public Image EditorImage { get; set; }

		public int TextEditorWidth
		{
			get { return Width; }
			set { Width = value; }
		}
	}

	public class Panel : System.Windows.Forms.Panel, IControl
	{
		public string Id { get; set; }
	}

	public class PictureBox : System.Windows.Forms.PictureBox, IControl
	{
		public string Id { get; set; }

		public new PictureBoxSizeMode SizeMode
		{
			get { return (PictureBoxSizeMode)base.SizeMode; }
			set { base.SizeMode = (System.Windows.Forms.PictureBoxSizeMode)value; }
		}
	}

	public class ProgressBar : System.Windows.Forms.ProgressBar, IControl
	{
		public string Id { get; set; }

		public int DesiredWidth
		{
			get { return Width; }
			set { Width = value; }
		}
	}

	/// <summary>Buttons side by side.</summary>
	public class ButtonGroup : FlowLayoutPanel, IControl
	{
		public ButtonGroup()
		{
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			WrapContents = false;
			Margin = Padding.Empty;
		}

		public string Id { get; set; }

		protected override void OnControlAdded(ControlEventArgs e)
		{
			e.Control.AutoSize = true;
			e.Control.Margin = Padding.Empty;
			base.OnControlAdded(e);
		}
	}

	/// <summary>A column of (toggle) buttons that choose a page.</summary>
	public class NavigationBar : FlowLayoutPanel, IControl
	{
		public NavigationBar()
		{
			FlowDirection = FlowDirection.TopDown;
			WrapContents = false;
		}

		public string Id { get; set; }
		public bool UseTabToNavigate { get; set; }
		public bool WrapNavigation { get; set; }
	}

	public class TabControl : System.Windows.Forms.TabControl, IControl
	{
		public string Id { get; set; }

		public TabPage SelectedTabPage
		{
			get { return SelectedTab as TabPage; }
			set { SelectedTab = value; }
		}
	}

	public class TabPage : System.Windows.Forms.TabPage, IControl
	{
		public string Id { get; set; }
		public string KeyTip { get; set; }
		public System.Windows.Forms.Control ActiveControl { get; set; }
	}

	/// <summary>The status bar: controls area on the left, notifications area on the right.</summary>
	public class StatusBar : System.Windows.Forms.Panel, IControl
	{
		private StatusBarControlsArea m_ControlsArea;
		private StatusBarNotificationsArea m_NotificationsArea;

		public StatusBar()
		{
			Dock = DockStyle.Bottom;
			Height = 24;
		}

		public string Id { get; set; }

		public StatusBarControlsArea ControlsArea
		{
			get { return m_ControlsArea; }
			set { m_ControlsArea = value; value.Dock = DockStyle.Fill; value.BringToFront(); }
		}

		public StatusBarNotificationsArea NotificationsArea
		{
			get { return m_NotificationsArea; }
			set { m_NotificationsArea = value; value.Dock = DockStyle.Right; }
		}
	}

	public class StatusBarControlsArea : FlowLayoutPanel, IControl
	{
		public StatusBarControlsArea() { WrapContents = false; }
		public string Id { get; set; }
	}

	public class StatusBarNotificationsArea : FlowLayoutPanel, IControl
	{
		public StatusBarNotificationsArea()
		{
			WrapContents = false;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
		}

		public string Id { get; set; }
	}

	public class StatusBarPane : FlowLayoutPanel, IControl
	{
		public StatusBarPane()
		{
			WrapContents = false;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			Margin = new Padding(2, 0, 2, 0);
		}

		public string Id { get; set; }
	}

	public class ScrollBarValueChangedEventArgs : EventArgs
	{
	}

	/// <summary>A scroll bar around a Windows Forms one, raising ValueChanged.</summary>
	public abstract class ScrollBarBase : Control
	{
		private readonly ScrollBar m_Bar;

		protected ScrollBarBase(ScrollBar bar)
		{
			m_Bar = bar;
			m_Bar.Dock = DockStyle.Fill;
			Size = bar.Size;
			Controls.Add(m_Bar);
			m_Bar.ValueChanged += delegate
			{
				if (ValueChanged != null)
					ValueChanged(this, new ScrollBarValueChangedEventArgs());
			};
			m_Bar.GotFocus += delegate (object s, EventArgs e) { OnGotFocus(e); };
			m_Bar.KeyDown += delegate (object s, KeyEventArgs e) { OnKeyDown(e); };
		}

		public event EventHandler<ScrollBarValueChangedEventArgs> ValueChanged;

		public int Value { get { return m_Bar.Value; } set { m_Bar.Value = value; } }
		public int Minimum { get { return m_Bar.Minimum; } set { m_Bar.Minimum = value; } }
		public int Maximum { get { return m_Bar.Maximum; } set { m_Bar.Maximum = value; } }
		public int SmallChange { get { return m_Bar.SmallChange; } set { m_Bar.SmallChange = value; } }
		public int LargeChange { get { return m_Bar.LargeChange; } set { m_Bar.LargeChange = value; } }
	}

	public class HorizontalScrollBar : ScrollBarBase
	{
		public HorizontalScrollBar() : base(new HScrollBar()) { }
	}

	public class VerticalScrollBar : ScrollBarBase
	{
		public VerticalScrollBar() : base(new VScrollBar()) { }
	}

	/// <summary>Skins a form's frame; Windows Forms keeps the system frame.</summary>
	public class FormFrameSkinner : Component
	{
		public FormFrameSkinner() { }
		public FormFrameSkinner(IContainer container) { container.Add(this); }

		public Form Form { get; set; }
	}
}
