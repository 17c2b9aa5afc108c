/*
 * Draws, hit-tests, drags and reshapes a two-point line annotation with optional shapes at each
 * end. Render and CreateOverlay draw the segment from annotation.Path[0] to Path[1] and pass each
 * end to a shared shape builder that sizes the end marker from the line thickness and rotates it
 * to the line's angle. Contains records which part was hit in annotation.AnnoHit, and Resize then
 * moves one endpoint or shifts the whole line according to it. During a drag, DrawRibbonRectangle
 * calls Resize with a flag set so a reversible screen line is drawn as feedback; m_StartPoint and
 * m_EndPoint hold that line until Render or Resize erases it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Alvavex.EvteVia;
using Alvavex.EvteVia.Properties;

namespace Alvavex.EvteVia.Annotation
{
    internal class AnnotationLineRenderer : AnnotationRenderer
    {
        #region Members

        /// <summary>
        /// True only while DrawRibbonRectangle runs Resize; it makes Resize draw the reversible
        /// feedback line and keep the current AnnoHit instead of clearing it.
        /// </summary>
        bool m_IsRecalculateRubberBand = false;
        /// <summary>
        /// Screen points of the reversible line currently shown; (0,0) in both means none is shown,
        /// and a draw must be repeated with the same points to erase it.
        /// </summary>
        private Point m_StartPoint;
        private Point m_EndPoint;
        /// <summary>
        /// Model point of the last drag step; (-1,-1) means no step yet, so Resize starts the delta
        /// from the renderer's ClickDownPoint.
        /// </summary>
        private Point m_LastMovePoint = new Point(-1, -1);

        #endregion

        #region Constructors
        internal AnnotationLineRenderer(AnnotationElement anno)
            : base(anno)
        {
        }
        #endregion
               
        #region Methods

        internal override void Render(Graphics p_Graphics, bool p_IsDirectDraw, System.Drawing.Rectangle p_ClipRect)
        {

            // Lines need exactly two path points; anything else draws nothing.
            if ((annotation.Path == null) || (annotation.Path.Count != 2) || (p_Graphics == null))
                return;

            // A leftover rubber-band line is erased by drawing the same reversible line again and
            // the drag state is reset; the graphics is then scaled by the canvas zoom factor
            // before drawing.
            if ((p_IsDirectDraw) && (m_StartPoint != new Point(0, 0)) && (m_EndPoint != new Point(0, 0)))
            {
                this.m_LastMovePoint.X = -1;
                this.m_LastMovePoint.Y = -1;
                ControlPaint.DrawReversibleLine(m_StartPoint, m_EndPoint, Color.Black);
                m_StartPoint = new Point(0, 0);
                m_EndPoint = new Point(0, 0);
                p_Graphics.ScaleTransform(PageCanvas.ZoomFactor, PageCanvas.ZoomFactor);
            }

            // Keep Path[0] as the left end, which the angle math in GetLineEndingShape relies on;
            // the end types are swapped too so each marker stays on the same physical end. This
            // changes the stored annotation.
            if (annotation.Path[0].X > annotation.Path[1].X)
            {
                this.annotation.Path.Reverse();
                
                LineEndingType lineBeginningType = annotation.LineBeginningType;
                annotation.LineBeginningType = this.annotation.LineEndingType;
                annotation.LineEndingType = lineBeginningType;
            }

            if (p_IsDirectDraw)
            {
                CheckMarginsAndAdjustPath();
            }

            Rectangle bBox = GetBoundingBox();

            // For a normal repaint with a real clip rectangle, skip the line when its bounding box
            // lies outside the clip.
            if ((!p_IsDirectDraw) && (p_ClipRect.Width != 0 && p_ClipRect.Height != 0))
            {
                p_ClipRect.Intersect(bBox);
                if (p_ClipRect.IsEmpty == true)
                    return;
            }

            if (p_Graphics != null)
            {
                // Smoothing is switched to high quality for the line and its ends and restored at
                // the end so the caller's graphics setting survives.
                SmoothingMode sm = p_Graphics.SmoothingMode;
                p_Graphics.SmoothingMode = SmoothingMode.HighQuality;

                Pen t_Pen = new Pen(annotation.LineColor, annotation.LineThickness);
                p_Graphics.DrawLine(t_Pen, annotation.Path[0], annotation.Path[1]);

                DrawLineEnding(p_Graphics, t_Pen, annotation.Path[0], annotation.LineBeginningType);
                DrawLineEnding(p_Graphics, t_Pen, annotation.Path[1], annotation.LineEndingType);


                t_Pen.Dispose();

                if (this.annotation.Locked == true)
                {
                    Bitmap locked_Image = Resources.annotation_Locked_Images;

                    if (locked_Image != null)
                    {
                        p_Graphics.DrawImage(locked_Image, new Point(this.annotation.Path[0].X, this.annotation.Path[0].Y));
                        locked_Image.Dispose();
                    }
                }

                // The red selection box is drawn only for normal repaints, not during direct
                // drawing.
                if (annotation.Selected && !p_IsDirectDraw)
                {
                    Pen cornerPen = new Pen(Color.Red, 1);
                    p_Graphics.DrawRectangle(cornerPen, bBox);
                    cornerPen.Dispose();
                }

                p_Graphics.SmoothingMode = sm;
            }
           
        }

        /// <summary>
        /// Builds the marker as if the line ran toward +X ending at point, then rotates it about
        /// point to the real line angle. Sizes scale with thickness: for thickness 2, d = 4 and d2
        /// = 8, so an arrow at (100,50) starts with wings at (92,46) and (92,54). Returns null for
        /// Circle and unknown types.
        /// </summary>
        private PointF[] GetLineEndingShape(Point point, LineEndingType et)
        {
            int d = annotation.LineThickness * 2;
            int d2 = d * 2;
            PointF[] points = null;
            double angle = 0.0;
            switch (et)
            {
                case LineEndingType.ClosedArrow:
                case LineEndingType.OpenArrow:
                    points = new PointF[3] { new Point(point.X - d2, point.Y - d), point, new Point(point.X - d2, point.Y + d) };
                    break;

                case LineEndingType.RClosedArrow:
                case LineEndingType.ROpenArrow:
                    // Reversed arrows use the same shape turned half a turn, so the tip points
                    // back along the line.
                    angle += 180.0;
                    points = new PointF[3] { new Point(point.X - d2, point.Y - d), point, new Point(point.X - d2, point.Y + d) };
                    break;

                case LineEndingType.Square:
                case LineEndingType.Diamond:
                    if (et == LineEndingType.Diamond)
                        angle += 45.0;
                    points = new PointF[4]
                    {
                        new Point(point.X - d, point.Y - d),
                        new Point(point.X - d, point.Y + d),
                        new Point(point.X + d, point.Y + d),
                        new Point(point.X + d, point.Y - d)
                    };
                    break;

                case LineEndingType.Butt:
                    points = new PointF[2] { new Point(point.X, point.Y - d), new Point(point.X, point.Y + d) };
                    break;

                case LineEndingType.Circle:
                    return null;

                default:
                    return null;
            }
            // The beginning marker faces the other way, so it gets an extra 180 degrees.
            angle += (point == annotation.Path[0]) ? 180 : 0;
            // Vertical lines have no slope; the marker turns 90 degrees when Path[1] lies below
            // Path[0] on screen and -90 otherwise.
            if (annotation.Path[0].X == annotation.Path[1].X)
            {
                angle += annotation.Path[1].Y > annotation.Path[0].Y ? 90 : -90;
            }
            else
            {
                // Slope angle in degrees from the arctangent; e.g. a line from (0,0) to (100,50)
                // gives about 26.57 degrees. Arctangent only covers -90 to 90, which is enough
                // while Path[0] is the left end.
                angle += 360.0 / (2.0 * Math.PI) * Math.Atan((annotation.Path[1].Y - annotation.Path[0].Y) / (double)(annotation.Path[1].X - annotation.Path[0].X));
            }
            Matrix t_Matrix = new Matrix();
            t_Matrix.RotateAt((float)angle, point);
            t_Matrix.TransformPoints(points);

            return points;
        }

        /// <summary>
        /// Strokes or fills the marker for one end; types with no shape other than Circle draw
        /// nothing.
        /// </summary>
        private void DrawLineEnding(Graphics p_Graphics, Pen t_Pen, Point point, LineEndingType et)
        {

            PointF[] points = GetLineEndingShape(point, et);
            if ((points != null) || (et == LineEndingType.Circle))
            {
                switch (et)
                {
                    default:
                        return;

                    case LineEndingType.OpenArrow:
                    case LineEndingType.ROpenArrow:
                    case LineEndingType.Butt:
                        // Open shapes are drawn as a polyline without closing it.
                        p_Graphics.DrawLines(t_Pen, points);
                        return;

                    case LineEndingType.ClosedArrow:
                    case LineEndingType.RClosedArrow:
                    case LineEndingType.Square:
                    case LineEndingType.Diamond:
                        {
                            // Closed shapes are outlined with the line pen, then filled with the
                            // annotation's back color.
                            p_Graphics.DrawPolygon(t_Pen, points);
                            SolidBrush t_Bkgnd = new SolidBrush(annotation.BackColor);
                            try
                            {
                                p_Graphics.FillPolygon(t_Bkgnd, points);
                            }
                            finally
                            {
                                if (t_Bkgnd != null)
                                {
                                    t_Bkgnd.Dispose();
                                }
                            }
                            return;
                        }


                    case LineEndingType.Circle:
                        {
                            // The circle radius matches the d used for the other markers, so the
                            // circle is centred on the end point with a diameter of 4 * thickness.
                            int radius = annotation.LineThickness * 2;
                            int diameter = radius * 2;
                            Rectangle rect = new Rectangle(new Point(point.X - radius, point.Y - radius), new Size(diameter, diameter));
                            p_Graphics.DrawEllipse(t_Pen, rect);
                            SolidBrush t_Bkgnd = new SolidBrush(annotation.BackColor);
                            try
                            {
                                p_Graphics.FillEllipse(t_Bkgnd, rect);
                            }
                            finally
                            {
                                if (t_Bkgnd != null)
                                {
                                    t_Bkgnd.Dispose();
                                }
                            }
                            return;
                        }
                }
            }
        }

        /// <summary>
        /// Writes the same end markers to the overlay as line segments only; circles and shapes
        /// with fewer than two points add nothing.
        /// </summary>
        private void OverlayLineEnding(OverlayStringFormatter overlaySF, Point point, LineEndingType et)
        {

            PointF[] points = GetLineEndingShape(point, et);
            if ((points == null) || (points.Length <= 1))
                return;

            switch (et)
            {
                case LineEndingType.Circle:
                    return;

                case LineEndingType.OpenArrow:
                case LineEndingType.ROpenArrow:
                case LineEndingType.Butt:
                    {
                        overlaySF.Line(annotation.LineColor, points);
                        return;
                    }


                case LineEndingType.ClosedArrow:
                case LineEndingType.RClosedArrow:
                case LineEndingType.Square:
                case LineEndingType.Diamond:
                    {
                        overlaySF.Line(annotation.LineColor, points);
                        // The segment from the last point back to the first closes the outline of
                        // the shape.
                        overlaySF.Line(annotation.LineColor, points[points.Length - 1], points[0]);
                        return;
                    }

            }
        }

        internal override void CreateOverlay(OverlayStringFormatter overlaySF)
        {
            // Unlike Render, this accepts any path with at least two points and uses only the
            // first two.
            if (annotation.Path.Count > 1)
            {
                overlaySF.Line(annotation.LineColor,
                    annotation.Path[0],
                    annotation.Path[1]);
                OverlayLineEnding(overlaySF, annotation.Path[0], annotation.LineBeginningType);
                OverlayLineEnding(overlaySF, annotation.Path[1], annotation.LineEndingType);

            }
        }

        /// <summary>
        /// Box spanning both endpoints; a side no longer than the thickness is widened by the
        /// thickness, centred on the line. E.g. from (10,20) to (110,20) with thickness 4 gives
        /// left 10, top 18, width 100, height 4.
        /// </summary>
        internal override Rectangle GetBoundingBox()
        {
            Size size = new Size(Math.Abs(annotation.Path[0].X - annotation.Path[1].X),
                                  Math.Abs(annotation.Path[0].Y - annotation.Path[1].Y));

            int left = Math.Min(annotation.Path[0].X, annotation.Path[1].X);
            int top = Math.Min(annotation.Path[0].Y, annotation.Path[1].Y);

            if (size.Width <= annotation.LineThickness)
            {
                left -= annotation.LineThickness / 2;
                size.Width += annotation.LineThickness;
            }
            if (size.Height <= annotation.LineThickness)
            {
                top -= annotation.LineThickness / 2;
                size.Height += annotation.LineThickness;
            }

            return new Rectangle(new Point(left, top), size);
        }

        /// <summary>
        /// Sets annotation.AnnoHit and p_doResize as side effects; for a path that is not two
        /// points it returns false and leaves p_doResize unchanged.
        /// </summary>
        internal override bool Contains(int p_x, int p_y, ref bool p_doResize)
        {

            if (annotation.Path.Count != 2)
                return false;

            p_doResize = false;
            bool result = false;

            GraphicsPath pathOutline = new GraphicsPath();
            pathOutline.AddLine(annotation.Path[0], annotation.Path[1]);

            Pen p = new Pen(Color.Black, annotation.LineThickness);

            // A 5-unit square around each endpoint counts as a handle; Path[0] is tested first, so
            // it wins when both handles overlap.
            if (annotation.Path[0].X - 5 <= p_x && p_x <= annotation.Path[0].X + 5 &&
                annotation.Path[0].Y - 5 <= p_y && p_y <= annotation.Path[0].Y + 5)
            {
                annotation.AnnoHit = AnnotationHit.LeftCornerHit;
                p_doResize = true;
                result = true;
            }
            else if (annotation.Path[1].X - 5 <= p_x && p_x <= annotation.Path[1].X + 5 &&
                     annotation.Path[1].Y - 5 <= p_y && p_y <= annotation.Path[1].Y + 5)
            {
                annotation.AnnoHit = AnnotationHit.RightCornerHit;
                p_doResize = true;
                result = true;
            }
            else if (pathOutline.IsOutlineVisible(new Point(p_x, p_y), p))
            {
                annotation.AnnoHit = AnnotationHit.InnerHit;
                result = true;
            }

            p.Dispose();
            pathOutline.Dispose();

            return result;
        }

        /// <summary>
        /// Applies the drag described by AnnoHit: a corner hit moves that endpoint, an inner hit
        /// shifts both. Returns true when the resulting path differs from _pathBackup in count or
        /// in any coordinate.
        /// </summary>
        internal override bool Resize(Point p_NewPoint)
        {
            if (!m_IsRecalculateRubberBand)
            {
                if (annotation.Path.Count != 2)
                    return false;
            }

            if (this.PageCanvas == null)
                return false;

            // Extents before the move; the clamping below keeps them so the line keeps its size.
            int width  = Math.Abs(annotation.Path[0].X - annotation.Path[1].X);
            int height = Math.Abs(annotation.Path[0].Y - annotation.Path[1].Y);

            if (annotation.AnnoHit == AnnotationHit.LeftCornerHit)
            {
                Point PathPoint;

                PathPoint = p_NewPoint;
                AdjustPoint(ref PathPoint);
                annotation.Path[0] = PathPoint;
                
                // Outside rubber-band feedback the hit is consumed; during feedback it stays so
                // later drag steps keep moving the same endpoint.
                if (m_IsRecalculateRubberBand == false)
                {
                    annotation.AnnoHit = AnnotationHit.None;
                }
            }

            if (annotation.AnnoHit == AnnotationHit.RightCornerHit)
            {
                Point PathPoint;

                PathPoint = p_NewPoint;
                AdjustPoint(ref PathPoint);
                annotation.Path[1] = PathPoint;

                if (m_IsRecalculateRubberBand == false)
                {
                    annotation.AnnoHit = AnnotationHit.None;
                }
            }
            else
            if (annotation.AnnoHit == AnnotationHit.InnerHit)
            {
                // The visible client area in model coordinates bounds where the shifted line may
                // go.
                Rectangle pageRectangle = this.PageCanvas.PageToModelTrsf(
                    this.PageCanvas.Surface.ClientRectangle);

                int xMin = pageRectangle.X;
                int xMax = pageRectangle.X + pageRectangle.Width;

                int yMin = pageRectangle.Y;
                int yMax = pageRectangle.Y + pageRectangle.Height;

                int dx = 0;
                int dy = 0;

                // First drag step: measure from where the mouse went down.
                if (this.m_LastMovePoint.X == -1)
			    {
                    this.m_LastMovePoint = new Point(this.annotation.Renderer.ClickDownPoint.X,
                                                     this.annotation.Renderer.ClickDownPoint.Y);
			    }
                
                dx = p_NewPoint.X - this.m_LastMovePoint.X;
                dy = p_NewPoint.Y - this.m_LastMovePoint.Y;

                int newX1 = annotation.Path[0].X + dx;
                int newX2 = annotation.Path[1].X + dx;

                int newY1 = annotation.Path[0].Y + dy;
                int newY2 = annotation.Path[1].Y + dy;

                // Clamp each axis into the visible area while keeping the extent; both endpoint
                // orders are handled. E.g. xMax 500, width 100, newX1 450, newX2 550: 450 + 100 >
                // 500, so the line becomes 400 to 500.
                if (newX1 + width > xMax && newX1 <= newX2)
                {
                    newX1 = xMax - width;
                    newX2 = xMax;
                }
                else if (newX1 > xMax)
                {
                    newX1 = xMax;
                    newX2 = xMax - width;
                }

                if (newX1 < xMin && newX1 <= newX2)
                {
                    newX1 = xMin;
                    newX2 = xMin + width;
                }
                else if (newX2 < xMin)
                {
                    newX2 = xMin;
                    newX1 = xMin + width;
                }

                if (newY1 < yMin && newY1 <= newY2)
                {
                    newY1 = yMin;
                    newY2 = yMin + height;
                }
                else if (newY2 < yMin)
                {
                    newY2 = yMin;
                    newY1 = yMin + height;
                }

                if (newY1 > yMax && newY1 >= newY2)
                {
                    newY1 = yMax;
                    newY2 = yMax - height;
                }
                else if (newY2 > yMax)
                {
                    newY2 = yMax;
                    newY1 = yMax - height;
                }


                // The path is rebuilt with the two shifted points rather than edited in place.
                annotation.Path.Clear();
                annotation.Path.Add(new Point(newX1, newY1));
                annotation.Path.Add(new Point(newX2, newY2));
            }

            // End of a normal resize: clear the inner hit and the drag origin, and erase any
            // rubber-band line still shown.
            if (m_IsRecalculateRubberBand == false)
            {
                if (annotation.AnnoHit == AnnotationHit.InnerHit)
                {
                    annotation.AnnoHit = AnnotationHit.None;
                }

                this.m_LastMovePoint.X = -1;
                this.m_LastMovePoint.Y = -1;

                if ((annotation.AnnoHit == AnnotationHit.None) &&
                    (m_StartPoint != new Point(0, 0)) &&
                    (m_EndPoint != new Point(0, 0)))
                {
                    ControlPaint.DrawReversibleLine(m_StartPoint, m_EndPoint, Color.Black);
                    m_StartPoint = new Point(0, 0);
                    m_EndPoint = new Point(0, 0);
                }
            }
            else
            {
                // Feedback step: fit the path into the margins, convert both ends to screen points
                // and draw the reversible line there, remembering the mouse point so the next
                // delta is incremental.
                CheckMarginsAndAdjustPath();
                m_StartPoint = this.PageCanvas.PointToScreen(this.PageCanvas.ModelToPageTrsf(annotation.Path[0]));
                m_EndPoint = this.PageCanvas.PointToScreen(this.PageCanvas.ModelToPageTrsf(annotation.Path[1]));
                ControlPaint.DrawReversibleLine(m_StartPoint, m_EndPoint, Color.Black);

                this.m_LastMovePoint.X = p_NewPoint.X;
                this.m_LastMovePoint.Y = p_NewPoint.Y;
            }

            
            // A changed point count counts as a change without comparing points.
            if (_pathBackup.Count != annotation.Path.Count)
            {
                return true;
            }
            else
            {
                for (int i = 0; i < _pathBackup.Count; i++)
                {
                    if ((_pathBackup[i].X == annotation.Path[i].X) && (_pathBackup[i].Y == annotation.Path[i].Y))
                    {
                        continue;
                    }
                    else
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Draws one rubber-band step: erases any reversible line shown, runs Resize in feedback
        /// mode, then restores the path order.
        /// </summary>
        internal override void DrawRibbonRectangle(Point p_NewPoint)
        {
            if (this.m_StartPoint != new Point(0, 0) && this.m_EndPoint != new Point(0, 0))
            {
                if (this.PageCanvas == null)
                    return;

                ControlPaint.DrawReversibleLine(this.m_StartPoint, this.m_EndPoint, Color.Black);
            }

            m_IsRecalculateRubberBand = true;

            bool IsReversed = false;
            // Only at the start of feedback is the path normalized so Path[0] is the left end; the
            // reversal is undone after Resize so the stored order is unchanged.
            if ((m_StartPoint == new Point(0, 0)) && (m_EndPoint == new Point(0, 0)))
            {
                if ((annotation.Path == null) || (annotation.Path.Count != 2))
                    return;

                if (annotation.Path[0].X > annotation.Path[1].X)
                {
                    this.annotation.Path.Reverse();
                    IsReversed = true;
                }
            }

            // Resize sees m_IsRecalculateRubberBand set, so it draws the new feedback line and
            // keeps AnnoHit.
            this.Resize(p_NewPoint);

            m_IsRecalculateRubberBand = false;

            if (IsReversed == true)
            {
                this.annotation.Path.Reverse();
                IsReversed = false;
            }

        }

        #endregion

        #region Properties

        internal override AnnotationType Type
        {
            get 
            {
                return AnnotationType.Line;
            }
        }

        #endregion
    }
}
