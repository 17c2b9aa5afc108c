// Stand-in for the Elegant.Ui ribbon library (a library no registry serves): buttons, toggle
// buttons, split buttons, drop-downs, check boxes and radio buttons over Windows Forms controls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elegant.Ui.Visuals;

namespace Elegant.Ui
{
	public enum FlatStyle { Standard, Flat, Popup, System }
	public enum SeparatorOrientation { Vertical, Horizontal }
	public enum PopupPlacementMode { Bottom, BottomOverlappingLeft, Right }

	public interface IControl
	{
		string Id { get; set; }
	}

	public delegate void PreviewMouseEventHandler(object sender, PreviewMouseEventArgs e);

	public class PreviewMouseEventArgs : MouseEventArgs
	{
		public PreviewMouseEventArgs(MouseEventArgs e) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { }
	}

	/// <summary>Caption and text of a control's tip, shown as a tool tip while the mouse is over it.</summary>
	public class ScreenTip
	{
		private static readonly ToolTip s_toolTip = new ToolTip();

		public ScreenTip(System.Windows.Forms.Control owner)
		{
			if (owner != null)
				owner.MouseEnter += delegate { s_toolTip.SetToolTip(owner, ToString()); };
		}

		public string Caption { get; set; }
		public string Text { get; set; }
		public Image Image { get; set; }

		public override string ToString()
		{
			return string.IsNullOrEmpty(Text) ? Caption : Caption + "\n" + Text;
		}
	}

	/// <summary>An image for one state ("Normal") of a control.</summary>
	public class ControlImage
	{
		public ControlImage(string state, Image image) { State = state; Image = image; }
		public string State { get; private set; }
		public Image Image { get; set; }
	}

	/// <summary>Base of all Elegant.Ui controls that are not Windows Forms controls of their own.</summary>
	public class Control : System.Windows.Forms.Control, IControl
	{
		public string Id { get; set; }

		/// <summary>The deepest control of an open form under the given screen point.</summary>
		public static System.Windows.Forms.Control FromPoint(Point screenPoint)
		{
			foreach (Form f in Application.OpenForms)
			{
				if (!f.Visible || !f.Bounds.Contains(screenPoint))
					continue;
				System.Windows.Forms.Control c = f;
				System.Windows.Forms.Control child;
				while ((child = c.GetChildAtPoint(c.PointToClient(screenPoint), GetChildAtPointSkip.Invisible)) != null)
					c = child;
				return c;
			}
			return null;
		}
	}

	/// <summary>Common part of Button, ToggleButton, SplitButton and DropDown: command, images, tip, pressed state.</summary>
	public class ButtonCore : System.Windows.Forms.Button, IControl
	{
		private string m_CommandName;
		private bool m_Pressed;
		private bool m_Hovered;
		private Image m_DefaultSmallImage;
		private Image m_DefaultLargeImage;

		public ButtonCore()
		{
			ScreenTip = new ScreenTip(this);
			SmallImages = new ControlImages();
			LargeImages = new ControlImages();
			UseVisualStyleBackColor = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
		}

		public string Id { get; set; }
		public string KeyTip { get; set; }
		public object Data { get; set; }
		public ScreenTip ScreenTip { get; private set; }
		public ControlImages SmallImages { get; private set; }
		public ControlImages LargeImages { get; private set; }
		public string InformativenessFixedLevel { get; set; }
		public string InformativenessMaximumLevel { get; set; }
		public string InformativenessMinimumLevel { get; set; }
		public string RadioGroupName { get; set; }
		public Popup Popup { get; set; }

		public new FlatStyle FlatStyle
		{
			get { return (FlatStyle)base.FlatStyle; }
			set { base.FlatStyle = (System.Windows.Forms.FlatStyle)value; }
		}

		public Image DefaultSmallImage
		{
			get { return m_DefaultSmallImage; }
			set { m_DefaultSmallImage = value; UpdateImage(); }
		}

		public Image DefaultLargeImage
		{
			get { return m_DefaultLargeImage; }
			set { m_DefaultLargeImage = value; UpdateImage(); }
		}

		public string CommandName
		{
			get { return m_CommandName; }
			set { Command.Bind(this, m_CommandName, value); m_CommandName = value; }
		}

		public event EventHandler PressedChanged;
		public event PreviewMouseEventHandler PreviewMouseUp;

		public virtual bool Pressed
		{
			get { return m_Pressed; }
			set
			{
				if (m_Pressed == value)
					return;
				m_Pressed = value;
				// Pressing one button of a radio group releases the others of that group.
				if (value && !string.IsNullOrEmpty(RadioGroupName) && Parent != null)
					foreach (System.Windows.Forms.Control c in Parent.Controls)
						if (c != this && c is ButtonCore && ((ButtonCore)c).RadioGroupName == RadioGroupName)
							((ButtonCore)c).Pressed = false;
				Invalidate();
				if (PressedChanged != null)
					PressedChanged(this, EventArgs.Empty);
			}
		}

		public virtual bool Hovered
		{
			get { return m_Hovered; }
		}

		protected void SetHovered(bool hovered)
		{
			if (m_Hovered == hovered)
				return;
			m_Hovered = hovered;
			Invalidate();
		}

		/// <summary>Raises Executed on the command named by CommandName.</summary>
		protected void ExecuteCommand()
		{
			Command c = Command.Find(m_CommandName);
			if (c != null)
				c.Execute(this);
		}

		/// <summary>Click as the user does it: click handlers, then the command.</summary>
		internal void RaiseClick()
		{
			OnClick(EventArgs.Empty);
		}

		protected override void OnClick(EventArgs e)
		{
			// A click on a button inside a popup menu closes the menu.
			Popup.CloseDropDownOf(this);
			base.OnClick(e);
			// Derived controls that raise OnClick(null) themselves call ExecuteCommand on their own.
			if (e != null)
				ExecuteCommand();
		}

		protected override void OnMouseEnter(EventArgs e) { SetHovered(true); base.OnMouseEnter(e); }
		protected override void OnMouseLeave(EventArgs e) { SetHovered(false); base.OnMouseLeave(e); }

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			if (PreviewMouseUp != null)
				PreviewMouseUp(this, new PreviewMouseEventArgs(mevent));
			base.OnMouseUp(mevent);
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			UpdateImage();
		}

		/// <summary>Large image above the text in a ribbon group, else the small image before the text.</summary>
		private void UpdateImage()
		{
			bool large = Parent is RibbonGroup && (InformativenessFixedLevel == null || !InformativenessFixedLevel.Contains("Small"));
			Image img = large ? (m_DefaultLargeImage ?? LargeImages.Normal) : null;
			if (img == null)
				img = m_DefaultSmallImage ?? SmallImages.Normal ?? m_DefaultLargeImage ?? LargeImages.Normal;
			if (img == null)
				return;
			Image = img;
			if (Parent is RibbonGroup)
				TextImageRelation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			if (m_Pressed)
			{
				using (Brush b = new SolidBrush(Color.FromArgb(70, SystemColors.Highlight)))
					pevent.Graphics.FillRectangle(b, ClientRectangle);
				ControlPaint.DrawBorder3D(pevent.Graphics, ClientRectangle, Border3DStyle.Sunken);
			}
		}
	}

	public class Button : ButtonCore
	{
	}

	/// <summary>A button that stays pressed; a click toggles it and raises DataChanged on its command.</summary>
	public class ToggleButton : ButtonCore
	{
		protected override void OnClick(EventArgs e)
		{
			bool old = Pressed;
			// A pressed button of a radio group stays pressed when clicked again.
			if (!(old && !string.IsNullOrEmpty(RadioGroupName)))
				Pressed = !old;
			Command c = Command.Find(CommandName);
			if (c != null && old != Pressed)
				c.ChangeData(old);
			base.OnClick(e);
		}
	}

	/// <summary>A button whose right part opens its popup.</summary>
	public class SplitButton : ButtonCore
	{
		private const int ArrowWidth = 12;
		private bool m_ArrowHit;

		/// <summary>The tip of the button part; the same tip as ScreenTip here.</summary>
		public ScreenTip ButtonScreenTip
		{
			get { return ScreenTip; }
		}

		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			m_ArrowHit = Popup != null && mevent.X >= Width - ArrowWidth;
			base.OnMouseDown(mevent);
		}

		protected override void OnClick(EventArgs e)
		{
			if (m_ArrowHit)
			{
				m_ArrowHit = false;
				Popup.Show(this, new Point(0, Height));
				return;
			}
			base.OnClick(e);
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			Size s = base.GetPreferredSize(proposedSize);
			return Popup == null ? s : new Size(s.Width + ArrowWidth, s.Height);
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			if (Popup != null)
			{
				int x = Width - ArrowWidth / 2 - 1, y = Height / 2;
				pevent.Graphics.FillPolygon(Brushes.Black, new[] { new Point(x - 3, y - 1), new Point(x + 3, y - 1), new Point(x, y + 2) });
			}
		}
	}

	/// <summary>A button that opens its popup.</summary>
	public class DropDown : SplitButton
	{
		protected override void OnClick(EventArgs e)
		{
			if (Popup != null)
				Popup.Show(this, new Point(0, Height));
		}
	}

	public class CheckBox : System.Windows.Forms.CheckBox, IControl
	{
		private string m_CommandName;

		public CheckBox() { AutoSize = true; }

		public string Id { get; set; }
		// Check boxes of one group stay independent (the options dialog's file types are each set on their own).
		public string RadioGroupName { get; set; }

		public string CommandName
		{
			get { return m_CommandName; }
			set { Command.Bind(this, m_CommandName, value); m_CommandName = value; }
		}

		protected override void OnClick(EventArgs e)
		{
			bool old = Checked;
			base.OnClick(e);
			Command c = Command.Find(m_CommandName);
			if (c != null && old != Checked)
				c.ChangeData(old);
		}
	}

	/// <summary>Radio buttons belong together by RadioGroupName, not by parent.</summary>
	public class RadioButton : System.Windows.Forms.RadioButton, IControl
	{
		public RadioButton() { AutoSize = true; AutoCheck = false; }

		public string Id { get; set; }
		public string RadioGroupName { get; set; }

		protected override void OnClick(EventArgs e)
		{
			// Mono's OnClick toggles a button that does not check itself: it checks it here.
			if (!Checked)
				base.OnClick(e);
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			Form form = FindForm();
			if (Checked && form != null)
				Uncheck(form);
			base.OnCheckedChanged(e);
		}

		private void Uncheck(System.Windows.Forms.Control parent)
		{
			foreach (System.Windows.Forms.Control c in parent.Controls)
			{
				RadioButton r = c as RadioButton;
				if (r != null && r != this && r.RadioGroupName == RadioGroupName)
					r.Checked = false;
				Uncheck(c);
			}
		}
	}

	/// <summary>A line between groups of controls.</summary>
	public class Separator : Control
	{
		private SeparatorOrientation m_Orientation;

		public Separator() { Size = new Size(6, 22); }

		public string InformativenessFixedLevel { get; set; }

		public SeparatorOrientation Orientation
		{
			get { return m_Orientation; }
			set { m_Orientation = value; Size = value == SeparatorOrientation.Horizontal ? new Size(100, 6) : new Size(6, 22); Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (m_Orientation == SeparatorOrientation.Horizontal)
				e.Graphics.DrawLine(SystemPens.ControlDark, 2, Height / 2, Width - 3, Height / 2);
			else
				e.Graphics.DrawLine(SystemPens.ControlDark, Width / 2, 2, Width / 2, Height - 3);
		}
	}
}

namespace Elegant.Ui.Visuals
{
	/// <summary>The images of a control for its states.</summary>
	public class ControlImages
	{
		public ControlImages() { Images = new List<ControlImage>(); }

		public List<ControlImage> Images { get; private set; }

		public Image Normal
		{
			get { return Images.Count > 0 ? Images.Find(i => i.State == "Normal")?.Image ?? Images[0].Image : null; }
		}
	}
}
