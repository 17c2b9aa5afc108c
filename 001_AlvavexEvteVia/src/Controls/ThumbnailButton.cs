/*
 * A toggle button that paints itself in one of two modes. In thumbnail mode it fills the padding
 * around a bitmap and draws the bitmap inside a border; the bitmap is inset when hovered and
 * veiled by dotted lines when display is disabled. In the other mode it fills its background and
 * raises OnPaint2 so a subclass or subscriber draws the content. The background brush follows the
 * theme through the skin manager's ThemeChanged event, which is subscribed in the constructor and
 * removed in Dispose. Mouse presses reach others only as OnMouseDown2 and OnMouseUp2 events.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Alvavex.EvteVia.Controls
{
	public class ThumbnailButton : Elegant.Ui.ToggleButton
	{
		public delegate void PaintEventHandler(object sender, PaintEventArgs e);

		private Bitmap _thumbBitmap = null;
		private System.Drawing.Brush _whiteBrush = new SolidBrush(Color.White);
		private Pen whitePenPattern = new Pen(Color.White);
		private System.Drawing.Brush _backBrush;

		private Pen _borderPen = new Pen(Color.FromArgb(100, 100, 100));
		private int _rotation = 0;
		private bool _paintThumbnail = false;
		private bool _displayEnabled = true;

		private System.ComponentModel.IContainer components;

		public ThumbnailButton()
		{
			//This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Together with the empty OnPaintBackground override, these styles mean no separate
			// background erase happens, so OnPaint must cover every pixel itself.
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);

			whitePenPattern.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

			Elegant.Ui.SkinManager.ThemeChanged += new Elegant.Ui.ThemeChangedEventHandler(SkinManager_ThemeChanged);
			SetBackgroundColorPen();
		}

		public new void SetHovered(bool hovered)
		{
			base.SetHovered(hovered);
		}

		public override bool Pressed
		{
			set
			{
				base.Pressed = value;
			}
			get
			{
				return base.Pressed;
			}
		}

		internal bool PaintThumbnail
		{
			get
			{
				return _paintThumbnail;
			}

			set
			{
				_paintThumbnail = true;
			}
		}

		/// <summary>
		/// A change repaints at once with Refresh so the dotted veil appears or disappears
		/// immediately; assigning the same value does nothing.
		/// </summary>
		public bool DisplayEnabled
		{
			get
			{
				return _displayEnabled;
			}

			set
			{
				if (_displayEnabled != value)
				{
					_displayEnabled = value;
					this.Refresh();
				}
			}
		}

		public override bool Hovered
		{
			get
			{
				return base.Hovered;
			}
		}

		/// <summary>
		/// Disposes the bitmap and drawing objects and nulls them, so later paints skip the
		/// null-checked ones, and then disposes the control itself.
		/// </summary>
		public void ClearRessource()
		{
			if (_thumbBitmap != null)
			{
				_thumbBitmap.Dispose();
				_thumbBitmap = null;
			}
			if (_whiteBrush != null)
			{
				_whiteBrush.Dispose();
				_whiteBrush = null;
			}
			if (_borderPen != null)
			{
				_borderPen.Dispose();
				_borderPen = null;
			}
			if (_backBrush != null)
			{
				_backBrush.Dispose();
				_backBrush = null;
			}
			this.Dispose();
		}

		public new event MouseEventHandler OnMouseDown2 = null;

		public new event MouseEventHandler OnMouseUp2 = null;

		/// <summary>
		/// The base handler is not called, so a press only reaches subscribers of OnMouseDown2.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (OnMouseDown2 != null)
			{
				OnMouseDown2(this, e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (OnMouseUp2 != null)
			{
				OnMouseUp2(this, e);
			}
		}

		public event PaintEventHandler OnPaint2 = null;

		protected override void OnPaint(PaintEventArgs pevent)
		{
			if (_paintThumbnail)
			{
				// Thumbnail mode expects the parent to be a Thumbnail; the cast throws if it is
				// not.
				Thumbnail tN = (Thumbnail)this.Parent;
				tN.CheckThumbnailConversionState();

				if (Pressed || Hovered)
				{
					base.OnPaintBackground(pevent);
				}
				else
				{
					// When idle, four rectangles in the theme colour cover the padding strips
					// around the image instead of the whole control.
					pevent.Graphics.FillRectangle(_backBrush, 0, 0, Padding.Left, this.Height);
					pevent.Graphics.FillRectangle(_backBrush, this.Width - Padding.Right, 0, this.Width, this.Height);
					pevent.Graphics.FillRectangle(_backBrush, Padding.Left, 0, this.Width - Padding.Right, Padding.Top);
					pevent.Graphics.FillRectangle(_backBrush, Padding.Left, this.Height - Padding.Top, this.Width - Padding.Right, this.Height);
				}

				if (_thumbBitmap != null)
				{
					if (Hovered)
					{
						if (_whiteBrush != null)
						{
							pevent.Graphics.FillRectangle(_whiteBrush, Padding.Left + 1, Padding.Top + 1, _thumbBitmap.Width - 2, _thumbBitmap.Height - 2);
						}
						// When hovered, the image is drawn one pixel inside its normal area and
						// cropped by one pixel on each side. The border then sits on the image's
						// own edge rather than one pixel outside it.
						Rectangle destRec = new Rectangle(Padding.Left + 1, Padding.Top + 1, _thumbBitmap.Width - 2, _thumbBitmap.Height - 2);
						Rectangle srcRec = new Rectangle(1, 1, _thumbBitmap.Width - 2, _thumbBitmap.Height - 2);
						pevent.Graphics.DrawImage(_thumbBitmap, destRec, srcRec, GraphicsUnit.Pixel);
						if (!_displayEnabled)
						{
							// Each row gets a dotted white line whose start shifts by i % 2, so
							// the dots alternate between rows and form a checker veil over the
							// image.
							for (int i = Padding.Top + 1; i < _thumbBitmap.Height - 1 + Padding.Top; i++)
							{
								pevent.Graphics.DrawLine(whitePenPattern, i % 2 + Padding.Left + 1, i, _thumbBitmap.Width + (i % 2) + Padding.Left - 1, i);
							}
						}
						pevent.Graphics.DrawRectangle(_borderPen, Padding.Left, Padding.Top, _thumbBitmap.Width - 1, _thumbBitmap.Height - 1);
					}
					else
					{
						if (_whiteBrush != null)
						{
							pevent.Graphics.FillRectangle(_whiteBrush, Padding.Left, Padding.Top, _thumbBitmap.Width, _thumbBitmap.Height);
						}
						pevent.Graphics.DrawImage(_thumbBitmap, Padding.Left, Padding.Top);
						if (!_displayEnabled)
						{
							for (int i = Padding.Top; i < _thumbBitmap.Height + Padding.Top; i++)
							{
								pevent.Graphics.DrawLine(whitePenPattern, i % 2 + Padding.Left, i, _thumbBitmap.Width + (i % 2) + Padding.Left, i);
							}
						}
						pevent.Graphics.DrawRectangle(_borderPen, Padding.Left - 1, Padding.Top - 1, _thumbBitmap.Width + 1, _thumbBitmap.Height + 1);
					}
				}
			}
			else
			{
				// Pressed or hovered uses the skin's background, otherwise plain white; the
				// content handler then draws on top.
				if (Pressed || Hovered)
				{
					base.OnPaintBackground(pevent);
					if (OnPaint2 != null)
					{
						OnPaint2(this, pevent);
					}
				}
				else
				{
					if (_whiteBrush != null)
					{
						pevent.Graphics.FillRectangle(_whiteBrush, 0, 0, this.Width, this.Height);
					}
					if (OnPaint2 != null)
					{
						OnPaint2(this, pevent);
					}
				}
			}
		}

		private void SkinManager_ThemeChanged(object sender, Elegant.Ui.ThemeChangedEventArgs e)
		{
			SetBackgroundColorPen();
		}

		/// <summary>
		/// Disposes the previous brush before replacing it with one in the current theme's panel
		/// background colour.
		/// </summary>
		private void SetBackgroundColorPen()
		{
			Elegant.Ui.Glyph backgroundGlyphNormal = Elegant.Ui.SkinManager.GetGlyph("Panel.Normal.Background");

			if (_backBrush != null)
			{
				_backBrush.Dispose();
			}
			_backBrush = new SolidBrush(backgroundGlyphNormal.BackgroundColor);
		}

		/// <summary>
		/// Left empty so that no background is painted outside OnPaint.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		public Bitmap ThumbBitmap
		{
			get
			{
				return _thumbBitmap;
			}

			// The stored rotation is reset to 0 and then reapplied, so a newly assigned bitmap is
			// turned to the current angle. For example, with rotation 90 the setter sees a
			// difference of 90 and rotates the new bitmap by 90.
			set
			{
				_thumbBitmap = value;
				int rot = _rotation;
				_rotation = 0;
				this.Rotation = rot;
			}
		}

		internal int Rotation
		{
			get
			{
				return _rotation;
			}

			// Without a bitmap the value is ignored and the stored rotation stays as it was.
			set
			{
				if (_thumbBitmap == null)
					return;
				if (_rotation != value)
				{
					value = Global.NormalizeRotation(value);
					// Only the difference from the current angle is applied, so going from 90 to
					// 270 rotates the bitmap by 180. A difference other than 90, 180 or 270 leaves
					// the bitmap untouched.
					int diffRot = Global.NormalizeRotation((value - _rotation));

					switch (diffRot)
					{
						case 90:
							_thumbBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
							break;
						case 180:
							_thumbBitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
							break;
						case 270:
							_thumbBitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
							break;
					}
					_rotation = value;
					_rotation = Global.NormalizeRotation(_rotation);
				}
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unsubscribing keeps the static ThemeChanged event from holding a reference to
				// this control after disposal.
				Elegant.Ui.SkinManager.ThemeChanged -= new Elegant.Ui.ThemeChangedEventHandler(SkinManager_ThemeChanged);
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		#endregion
	}
}
