using System;
using System.Drawing;

namespace Alvavex.EvteVia.Annotation
{
	/// <summary>
	/// Draws a rectangle between Path[0] and Path[1], filled with the back colour and framed with
	/// the line colour. Its borders resize it, its inside moves it. Base of the blackening,
	/// ellipse, marker, note and hyperlink renderers.
	/// </summary>
	internal class AnnotationRectangleRenderer : AnnotationRenderer
	{
		//Constructors ----------------------------------------------------------------------
		internal AnnotationRectangleRenderer(AnnotationElement anno) : base(anno)
		{
		} //AnnotationRectangleRenderer

		//Methods and Messages ------------------------------------------------------------------
			//Public ..........................................................................
		internal override AnnotationType Type
		{
			get
			{
				return AnnotationType.Rectangle;
			} // get
		} // Type

		internal override Rectangle GetBoundingBox()
		{
			return bv;
		}

		/// <summary>
		/// A point inside within 5 units of an edge is a border hit and resizes; the edges are
		/// tested in the order left, right, upper, lower. Any other point inside is an inner hit.
		/// </summary>
		internal override bool Contains(int p_x, int p_y, ref bool p_doResize)
		{
			if(annotation.Path.Count != 2)
				return false;
			p_doResize = false;
			if(bv.Size == new Size(0, 0) || !bv.Contains(p_x, p_y))
				return false;

			p_doResize = true;
			if(annotation.Path[0].X-5 <= p_x && p_x <= annotation.Path[0].X + 5)
				annotation.AnnoHit = AnnotationHit.LeftBorderHit;
			else if(annotation.Path[1].X-5 <= p_x && p_x <= annotation.Path[1].X + 5)
				annotation.AnnoHit = AnnotationHit.RightBorderHit;
			else if(annotation.Path[0].Y-5 <= p_y && p_y <= annotation.Path[0].Y + 5)
				annotation.AnnoHit = AnnotationHit.UpperBorderHit;
			else if(annotation.Path[1].Y-5 <= p_y && p_y <= annotation.Path[1].Y + 5)
				annotation.AnnoHit = AnnotationHit.LowerBorderHit;
			else
			{
				annotation.AnnoHit = AnnotationHit.InnerHit;
				p_doResize = false;
			}
			return true;
		} //Contains

		/// <summary>
		/// The fill goes to the overlay with its alpha as transparency in percent (alpha 255 gives
		/// 0), then the frame when there is one.
		/// </summary>
		internal override void CreateOverlay(OverlayStringFormatter overlaySF)
		{
			if(annotation.BackColor.A > 0)
				overlaySF.FillRectangle(annotation.BackColor, 100 - annotation.BackColor.A * 100 / 255, bv, 0);
			if(annotation.LineThickness > 0)
				overlaySF.Rectangle(annotation.LineColor, bv);
		}
			//Protected .......................................................................

		protected override void _Render(Graphics p_Graphics, Rectangle rect, bool p_IsDirectDraw)
		{
			SolidBrush b = new SolidBrush(annotation.BackColor);
			p_Graphics.FillRectangle(b, rect);
			b.Dispose();
			if(annotation.LineThickness > 0)
			{
				Pen borderPen = new Pen(annotation.LineColor, annotation.LineThickness);
				p_Graphics.DrawRectangle(borderPen, rect);
				borderPen.Dispose();
			}
		}//_Render

		/// <summary>
		/// The rectangle between Path[0] and Path[1] with a non-negative size, whichever corner the
		/// user started from; empty while the path has fewer than two points.
		/// </summary>
		protected Rectangle bv
		{
			get
			{
				if(annotation.Path.Count < 2)
					return new Rectangle();
				return Global.NormalizedRectangle(annotation.Path[0], annotation.Path[1]);
			}
		}
	} //AnnotationRectangleRenderer
} //namespace
