/*
 * Draws an ellipse annotation, filling its rectangle with the back colour and outlining it with a
 * cached pen, and hit-tests mouse positions against that ellipse. The constructor creates the pen
 * from the annotation's line colour and thickness. _Render rebuilds it when either has changed,
 * Contains keeps its width in step with the thickness, and the finalizer disposes it. Contains
 * also decides whether a hit lies on a resize border and records which kind of hit it was in
 * annotation.AnnoHit.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace Alvavex.EvteVia.Annotation
{
	/// <summary>
	/// Klasse für die Darstellung von Ellipsen als Annotation.
	/// </summary>
	internal class AnnotationEllipseRenderer : AnnotationRectangleRenderer
	{
		
		//Field Declaration ----------------------------------------------------------------------		
			//Private .........................................................	
		private Pen borderPen;
		
		

		//Constructors ----------------------------------------------------------------------
		internal AnnotationEllipseRenderer(AnnotationElement anno) : base(anno)
		{
			borderPen = new Pen(annotation.LineColor, anno.LineThickness);
		} //AnnotationEllipseRenderer

		/// <summary>
		/// Releases whichever pen is cached when the object is collected; pens replaced in _Render
		/// are disposed there.
		/// </summary>
		~AnnotationEllipseRenderer()
		{
			if (borderPen != null)
				borderPen.Dispose();
		}
		
		//Methods and Messages ------------------------------------------------------------------
			//Public ..........................................................................
		#region Annotation.IAnnotationRenderer Members

		internal override AnnotationType Type
		{
			get
			{
				return AnnotationType.Ellipse;
			} // get
		} // Type

		#endregion
			//Protected .......................................................................

		protected override void _Render(Graphics p_Graphics, Rectangle rect, bool p_IsDirectDraw)
		{
			// The brush is created and disposed on every call, while the border pen is reused
			// across calls.
			SolidBrush b = new SolidBrush(annotation.BackColor);
			// Antialiasing is switched on only for this drawing and the previous mode is restored
			// at the end, leaving the caller's Graphics as it was.
			SmoothingMode oldMode = p_Graphics.SmoothingMode;
			p_Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			p_Graphics.FillEllipse(b, rect);
			b.Dispose();
			// A thickness of zero or less gives a fill with no outline.
			if(annotation.LineThickness > 0)
			{
				if(borderPen.Color != annotation.LineColor || borderPen.Width != annotation.LineThickness)
				{
					borderPen.Dispose();
					borderPen = new Pen(annotation.LineColor, annotation.LineThickness);
				}
				p_Graphics.DrawEllipse(borderPen, rect);
			}
			p_Graphics.SmoothingMode = oldMode;
		}//_Render


		internal override bool Contains(int p_x, int p_y, ref bool p_doResize)
		{
			// Only an annotation with exactly two path points is tested; otherwise the result is
			// false and p_doResize keeps the caller's value.
			if(annotation.Path.Count != 2)
				return false;
			p_doResize = false;
			bool hit = false;
			GraphicsPath p = new GraphicsPath();
			p.AddEllipse(bv);

			// The pen width sets the tolerance of IsOutlineVisible, so it must match the current
			// thickness before testing.
			if(borderPen.Width != annotation.LineThickness)
				borderPen.Width = annotation.LineThickness;

			// A zero-size bv is never hit.
			if(bv.Size != new Size(0, 0))
			{
				// A point hits when it lies within the pen width of the outline or inside the
				// ellipse built from bv. Border zones reach 5 units either side of the path points
				// and are tried in the order left, right, upper, lower, so a point near a corner
				// reports the X border. For Path[0] at (10, 20), a click at (13, 22) gives
				// LeftBorderHit.
				if(p.IsOutlineVisible(new Point(p_x, p_y), borderPen) || p.IsVisible(p_x, p_y))
				{
					//Test on ResizeHit
					if(annotation.Path[0].X-5 <= p_x && p_x <= annotation.Path[0].X + 5)
					{
						annotation.AnnoHit = AnnotationHit.LeftBorderHit;
						p_doResize = true;
					}
					else if(annotation.Path[1].X-5 <= p_x && p_x <= annotation.Path[1].X + 5)
					{
						annotation.AnnoHit = AnnotationHit.RightBorderHit;
						p_doResize = true;
					}
					else if(annotation.Path[0].Y-5 <= p_y && p_y <= annotation.Path[0].Y + 5)
					{
						annotation.AnnoHit = AnnotationHit.UpperBorderHit;
						p_doResize = true;
					}
					else if(annotation.Path[1].Y-5 <= p_y && p_y <= annotation.Path[1].Y + 5)
					{
						annotation.AnnoHit = AnnotationHit.LowerBorderHit;
						p_doResize = true;
					}
					else
						annotation.AnnoHit = AnnotationHit.InnerHit;
					hit = true;
				}//if
			}//if
			p.Dispose();
			return hit;
		} //Contains
	} //AnnotationEllipseRenderer
} //namespace
