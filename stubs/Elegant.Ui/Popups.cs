// Stand-in for the Elegant.Ui ribbon library (a library no registry serves): popups and popup
// menus as ContextMenuStrip, context menus, and the gallery as a list of selectable images.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
	/// <summary>A drop-down window showing one child control.</summary>
	public class Popup : ContextMenuStrip, ISupportInitialize
	{
		private ToolStripControlHost m_Host;
		private System.Windows.Forms.Control m_Child;

		public Popup()
		{
			ShowImageMargin = false;
			Padding = new Padding(1);
		}

		public PopupPlacementMode PlacementMode { get; set; }

		public Rectangle ActualBounds
		{
			get { return Bounds; }
		}

		public System.Windows.Forms.Control Child
		{
			get { return m_Child; }
			set
			{
				m_Child = value;
				base.Items.Clear();
				m_Host = null;
				if (value == null)
					return;
				m_Host = new ToolStripControlHost(value) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
				// Mono's finalizer of an undisposed host disposes the hosted control, which after
				// Application.Exit writes to the closed X connection and ends the program with an error.
				GC.SuppressFinalize(m_Host);
				base.Items.Add(m_Host);
			}
		}

		protected override void OnOpening(CancelEventArgs e)
		{
			if (m_Host != null)
				m_Host.Size = m_Child.GetPreferredSize(Size.Empty);
			base.OnOpening(e);
		}

		public void BeginInit() { }
		public void EndInit() { }

		/// <summary>Closes the drop-down (popup menu) that holds the control, if any.</summary>
		internal static void CloseDropDownOf(System.Windows.Forms.Control c)
		{
			for (System.Windows.Forms.Control p = c.Parent; p != null; p = p.Parent)
				if (p is ToolStripDropDown)
				{
					((ToolStripDropDown)p).Close();
					break;
				}
		}
	}

	/// <summary>A popup listing controls (buttons, separators) one below the other.</summary>
	public class PopupMenu : Popup
	{
		protected readonly FlowLayoutPanel m_Panel = new FlowLayoutPanel
		{
			FlowDirection = FlowDirection.TopDown,
			WrapContents = false,
			AutoSize = true,
			AutoSizeMode = AutoSizeMode.GrowAndShrink,
			Margin = Padding.Empty
		};

		public PopupMenu()
		{
			m_Panel.ControlAdded += delegate (object s, ControlEventArgs e)
			{
				e.Control.AutoSize = true;
				e.Control.Margin = new Padding(1);
				e.Control.Dock = DockStyle.None;
			};
			Child = m_Panel;
		}

		public new System.Windows.Forms.Control.ControlCollection Items
		{
			get { return m_Panel.Controls; }
		}

		/// <summary>Shows the menu at the mouse position.</summary>
		public new void Show()
		{
			Show(Cursor.Position);
		}
	}

	/// <summary>A popup menu shown on right-click of the controls it is registered with.</summary>
	public class ContextMenu : PopupMenu
	{
		public event EventHandler Showing;

		protected override void OnOpening(CancelEventArgs e)
		{
			base.OnOpening(e);
			if (Showing != null)
				Showing(this, EventArgs.Empty);
		}

		public static void RegisterControlContextMenu(System.Windows.Forms.Control control, ContextMenu menu)
		{
			control.ContextMenuStrip = menu;
		}
	}

	public class ContextMenuExtenderProvider : Component
	{
		public ContextMenuExtenderProvider() { }
		public ContextMenuExtenderProvider(IContainer container) { container.Add(this); }

		public void SetContextPopupMenu(System.Windows.Forms.Control control, PopupMenu menu)
		{
			control.ContextMenuStrip = menu;
		}
	}

	public class GalleryItem
	{
		public GalleryItem(Image image, Image largeImage, string text, string description)
		{
			Image = image;
			Text = text;
			Description = description;
		}

		public Image Image { get; set; }
		public string Text { get; set; }
		public string Description { get; set; }
		public object Data { get; set; }
	}

	public class GallerySelectedItemChangedEventArgs : EventArgs
	{
		public GallerySelectedItemChangedEventArgs(GalleryItem newValue) { NewValue = newValue; }
		public GalleryItem NewValue { get; private set; }
	}

	public class GalleryHoveredItemChangedEventArgs : EventArgs
	{
		public GalleryHoveredItemChangedEventArgs(GalleryItem newValue) { NewValue = newValue; }
		public GalleryItem NewValue { get; private set; }
	}

	/// <summary>A scrollable row of selectable images; its arrow button opens the popup with further menu items.</summary>
	public class Gallery : Control, ISupportInitialize
	{
		private readonly FlowLayoutPanel m_List = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, WrapContents = true };
		private readonly System.Windows.Forms.Button m_Arrow = new System.Windows.Forms.Button { Dock = DockStyle.Right, Width = 16, Text = "\u25BE" };
		private readonly GalleryItemCollection m_Items;
		private GalleryItem m_Selected;
		private PopupMenu m_ContextPopupMenu;

		public Gallery()
		{
			m_Items = new GalleryItemCollection(this);
			Popup = new PopupMenu();
			ItemWidth = 48;
			ItemHeight = 48;
			Size = new Size(200, 70);
			Controls.Add(m_List);
			Controls.Add(m_Arrow);
			m_Arrow.Click += delegate { Popup.Show(this, new Point(0, Height)); };
		}

		public int ItemWidth { get; set; }
		public int ItemHeight { get; set; }
		public PopupMenu Popup { get; private set; }
		public Collection<GalleryItem> Items { get { return m_Items; } }

		public bool IsPopupOpen
		{
			get { return Popup.Visible; }
		}

		public PopupMenu ContextPopupMenu
		{
			get { return m_ContextPopupMenu; }
			set
			{
				m_ContextPopupMenu = value;
				ContextMenuStrip = value;
				foreach (System.Windows.Forms.Control c in m_List.Controls)
					c.ContextMenuStrip = value;
			}
		}

		public object SelectedItem
		{
			get { return m_Selected; }
			set
			{
				GalleryItem old = m_Selected;
				if (old == value)
					return;
				m_Selected = (GalleryItem)value;
				m_List.Invalidate(true);
				if (SelectedItemChanged != null)
					SelectedItemChanged(this, new GallerySelectedItemChangedEventArgs(m_Selected));
			}
		}

		public event EventHandler<GallerySelectedItemChangedEventArgs> SelectedItemChanged;
		public event EventHandler<GalleryHoveredItemChangedEventArgs> HoveredItemChanged;

		public void BeginInit() { }
		public void EndInit() { }

		private void Rebuild()
		{
			m_List.SuspendLayout();
			while (m_List.Controls.Count > 0)
				m_List.Controls[0].Dispose();
			foreach (GalleryItem item in m_Items)
				m_List.Controls.Add(new GalleryItemControl(this, item));
			m_List.ResumeLayout();
			if (m_Selected != null && !m_Items.Contains(m_Selected))
				SelectedItem = null;
		}

		private class GalleryItemCollection : Collection<GalleryItem>
		{
			private readonly Gallery m_Owner;
			public GalleryItemCollection(Gallery owner) { m_Owner = owner; }
			protected override void InsertItem(int index, GalleryItem item) { base.InsertItem(index, item); m_Owner.Rebuild(); }
			protected override void RemoveItem(int index) { base.RemoveItem(index); m_Owner.Rebuild(); }
			protected override void SetItem(int index, GalleryItem item) { base.SetItem(index, item); m_Owner.Rebuild(); }
			protected override void ClearItems() { base.ClearItems(); m_Owner.Rebuild(); }
		}

		/// <summary>Shows one item; the public field GalleryItem tells callers which item is under the mouse.</summary>
		private class GalleryItemControl : Control
		{
			public GalleryItem GalleryItem;
			private readonly Gallery m_Gallery;

			public GalleryItemControl(Gallery gallery, GalleryItem item)
			{
				m_Gallery = gallery;
				GalleryItem = item;
				Size = new Size(gallery.ItemWidth, gallery.ItemHeight);
				Margin = new Padding(2);
				ContextMenuStrip = gallery.ContextPopupMenu;
				SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
				new ScreenTip(this).Caption = item.Text;
			}

			protected override void OnClick(EventArgs e)
			{
				m_Gallery.SelectedItem = GalleryItem;
				base.OnClick(e);
			}

			protected override void OnMouseEnter(EventArgs e)
			{
				if (m_Gallery.HoveredItemChanged != null)
					m_Gallery.HoveredItemChanged(m_Gallery, new GalleryHoveredItemChangedEventArgs(GalleryItem));
				base.OnMouseEnter(e);
			}

			protected override void OnMouseLeave(EventArgs e)
			{
				if (m_Gallery.HoveredItemChanged != null)
					m_Gallery.HoveredItemChanged(m_Gallery, new GalleryHoveredItemChangedEventArgs(null));
				base.OnMouseLeave(e);
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				if (GalleryItem.Image != null)
					e.Graphics.DrawImage(GalleryItem.Image, new Rectangle(2, 2, Width - 4, Height - 4));
				if (m_Gallery.m_Selected == GalleryItem)
					using (Pen p = new Pen(SystemColors.Highlight, 2))
						e.Graphics.DrawRectangle(p, 1, 1, Width - 2, Height - 2);
			}
		}
	}
}
