/*
 * Shows a preview of a stamp annotation. A hidden stamp element's renderer draws the assigned
 * stamp into an offscreen bitmap the size of the control, over a textured background with a gray
 * border, and OnPaint copies that bitmap to the screen. The bitmap is redrawn on creation, resize
 * and mouse-wheel zoom. Setting Stamp does not redraw, so InvalidateStampBitmap must be called
 * afterwards.
 */
using System;
using Alvavex.EvteVia.Annotation;
using System.Windows.Forms;
using Alvavex.EvteVia.Archive;
using System.Drawing;

namespace Alvavex.EvteVia.Controls
{
	internal class StampDisplay : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		IStampData stamp;
		AnnotationElement dummyStamp;
		AnnotationStampRenderer renderer;
		Bitmap bmp;
		TextureBrush tb;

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

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// StampDisplay
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "StampDisplay";
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Render scale, kept between 0.25 and 4 by the wheel handler.
		/// </summary>
		float zoom = 1.0f;
        
		internal StampDisplay()
		{
			//
			// Required for Windows Form Designer support
			//
			this.bmp = null;
			InitializeComponent();
			dummyStamp = new AnnotationElement(AnnotationType.Stamp);
			renderer = (AnnotationStampRenderer)dummyStamp.Renderer;
			tb = new TextureBrush(Alvavex.EvteVia.Properties.Resources.TransparencyBackground);
			this.MouseWheel += new MouseEventHandler(StampDisplay_MouseWheel);
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InvalidateStampBitmap();
            SizeChanged += new EventHandler(StampDisplay_SizeChanged);
		}

        private void StampDisplay_SizeChanged(object sender, EventArgs e)
        {
            InvalidateStampBitmap();
        }

		~StampDisplay()
		{
			if(this.bmp != null)
				this.bmp.Dispose();
			tb.Dispose();
		}

		/// <summary>
		/// Each wheel notch multiplies or divides the zoom by 1.1; from 1.0, fifteen steps up reach
		/// about 4.18, which is clamped to 4.
		/// </summary>
		private void StampDisplay_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Delta > 0)
				zoom *= (float)1.1;
			else
				zoom /= (float)1.1;
			if(zoom < 0.25)
				zoom = (float)0.25;
			if(zoom > 4)
				zoom = 4;
			InvalidateStampBitmap();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if(bmp != null)
				e.Graphics.DrawImage(bmp, this.Width/2 - bmp.Width/2, this.Height/2 - bmp.Height/2);
		}

		internal IStampData Stamp
		{
			set
			{
				stamp = value;
				renderer.StampData = value;
			}
		}	

		/// <summary>
		/// Left empty because the control is opaque and OnPaint covers it with a bitmap of the
		/// control's size.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		internal void InvalidateStampBitmap()
		{
			if(Width <= 0 || Height <= 0)
				return;
			// The bitmap is recreated only when the size changes; otherwise it is reused and
			// repainted.
			if(bmp == null || bmp.Width != Width || bmp.Height != Height)
			{
				if(bmp != null)
					bmp.Dispose();
				bmp = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			}
			Graphics g = Graphics.FromImage(bmp);
			g.FillRectangle(tb, new Rectangle(0, 0, bmp.Width, bmp.Height));
			Pen p = new Pen(Brushes.DarkGray);
			g.DrawRectangle(p, 0, 0, bmp.Width-1, bmp.Height-1);
			p.Dispose();
			if(stamp != null)
			{
				// The center is divided by zoom because ScaleTransform multiplies it again: a 200
				// by 100 bitmap at zoom 2 gives (50, 25), drawn at (100, 50), the bitmap's center.
				renderer.CenterPoint = new Point((int)(bmp.Width/2/zoom), (int)(bmp.Height/2/zoom));
				g.ScaleTransform(zoom, zoom);
				renderer.Render(g, true, new Rectangle(0, 0, 0, 0));
			}
			Invalidate();
		}
	}
}
