using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Alvavex.EvteVia.Properties;

namespace Alvavex.EvteVia.Annotation
{
    /// <summary>
    /// Base of every annotation renderer, and the renderer of types that have none of their own.
    /// It draws the path as connected lines, hit tests the bounding box, moves the annotation when
    /// its inside is dragged and moves one edge of a two-point box when a border is dragged, with a
    /// reversible rubber band frame while the mouse moves.
    /// </summary>
    internal class AnnotationRenderer
    {
        #region Members

        /// <summary>
        /// The annotation this renderer draws; its Path is in model (unzoomed page) coordinates.
        /// </summary>
        protected AnnotationElement annotation;
        /// <summary>
        /// Copy of Path taken by BackupPath on mouse down; Resize compares against it.
        /// </summary>
        protected List<Point> _pathBackup;
        /// <summary>
        /// Bounding box taken by BackupPath, so a moved freehand (whose points are in PathsList)
        /// also counts as changed.
        /// </summary>
        private Rectangle m_BoundsBackup;
        private PageCanvas m_PageCanvas;
        /// <summary>
        /// Model point of the mouse down; (-1, -1) when no drag is running.
        /// </summary>
        private Point m_ClickDownPoint;
        /// <summary>
        /// Screen rectangle of the dashed frame now on screen; zero size means none is drawn.
        /// </summary>
        private Rectangle m_RubberBandingRect;
        /// <summary>
        /// X of -1 means the next move starts again from the click-down point.
        /// </summary>
        private Point m_LastMovePoint = new Point(-1, -1);
        /// <summary>
        /// True only while DrawRibbonRectangle runs Resize, so that Resize keeps AnnoHit and
        /// redraws the frame instead of ending the drag.
        /// </summary>
        private bool m_IsRecalculateRubberBand = false;

        #endregion

        #region Constructors
        internal AnnotationRenderer(AnnotationElement anno)
        {
            annotation = anno;
            Init();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sets the starting state; subclasses add their own and call this.
        /// </summary>
        protected virtual void Init()
        {
            _pathBackup = new List<Point>();
            m_ClickDownPoint = new Point(-1, -1);
        }

        /// <summary>
        /// Draws the annotation. Direct drawing gets unscaled model coordinates, so it applies the
        /// zoom itself and first removes a rubber band frame left from a drag. A clip rectangle of
        /// zero width or height means no clipping.
        /// </summary>
        internal virtual void Render(Graphics p_Graphics, bool p_IsDirectDraw, Rectangle p_ClipRect)
        {
            if ((p_Graphics == null) || (annotation.Path == null))
                return;

            if (p_IsDirectDraw)
            {
                if (m_RubberBandingRect.Size != new Size(0, 0))
                    m_LastMovePoint = new Point(-1, -1);
                EraseRubberBand();
                if (PageCanvas != null)
                {
                    p_Graphics.ScaleTransform(PageCanvas.ZoomFactor, PageCanvas.ZoomFactor);
                    CheckMarginsAndAdjustPath();
                }
            }

            Rectangle bBox = GetBoundingBox();

            if ((!p_IsDirectDraw) && (p_ClipRect.Width != 0) && (p_ClipRect.Height != 0))
            {
                p_ClipRect.Intersect(bBox);
                if (p_ClipRect.IsEmpty)
                    return;
            }

            _Render(p_Graphics, bBox, p_IsDirectDraw);

            if (annotation.Locked)
            {
                Bitmap locked_Image = Resources.annotation_Locked_Images;
                if (locked_Image != null)
                {
                    p_Graphics.DrawImage(locked_Image, bBox.Location);
                    locked_Image.Dispose();
                }
            }

            if (annotation.Selected && !p_IsDirectDraw)
            {
                Pen cornerPen = new Pen(Color.Red, 1);
                p_Graphics.DrawRectangle(cornerPen, bBox);
                cornerPen.Dispose();
            }
        }

        /// <summary>
        /// Draws the shape inside rect, the bounding box; the default joins the path points with
        /// lines in the line colour.
        /// </summary>
        protected virtual void _Render(Graphics p_Graphics, Rectangle rect, bool p_IsDirectDraw)
        {
            if (annotation.Path.Count < 2)
                return;

            Pen pen = new Pen(annotation.LineColor, annotation.LineThickness);
            p_Graphics.DrawLines(pen, annotation.Path.ToArray());
            pen.Dispose();
        }

        internal virtual void CreateOverlay(OverlayStringFormatter overlaySF)
        {
            overlaySF.Line(annotation.LineColor, annotation.Path.ToArray());
        }

        /// <summary>
        /// The smallest rectangle around every point of Path and PathsList; empty without points.
        /// </summary>
        internal virtual Rectangle GetBoundingBox()
        {
            List<Point> points = new List<Point>(annotation.Path);
            foreach (List<Point> list in annotation.PathsList)
            {
                points.AddRange(list);
            }
            if (points.Count == 0)
                return new Rectangle();

            int left = points[0].X, right = points[0].X, top = points[0].Y, bottom = points[0].Y;
            foreach (Point pt in points)
            {
                left = Math.Min(left, pt.X);
                right = Math.Max(right, pt.X);
                top = Math.Min(top, pt.Y);
                bottom = Math.Max(bottom, pt.Y);
            }
            return Rectangle.FromLTRB(left, top, right, bottom);
        }

        /// <summary>
        /// A point inside the bounding box is an inner hit; the default annotation is only moved,
        /// never resized.
        /// </summary>
        internal virtual bool Contains(int p_x, int p_y, ref bool p_doResize)
        {
            p_doResize = false;
            Rectangle bBox = GetBoundingBox();
            if ((bBox.Size != new Size(0, 0)) && bBox.Contains(p_x, p_y))
            {
                annotation.AnnoHit = AnnotationHit.InnerHit;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies a drag to the path by AnnoHit: a border hit moves that edge (Path[0] holds the
        /// left and upper edge, Path[1] the right and lower one) to the point, an inner hit moves
        /// the whole annotation by the mouse delta. Returns true when the path differs from the
        /// one BackupPath saved.
        /// </summary>
        internal virtual bool Resize(Point p_NewPoint)
        {
            if (PageCanvas == null)
                return false;

            Point point = p_NewPoint;
            AdjustPoint(ref point);

            switch (annotation.AnnoHit)
            {
                case AnnotationHit.LeftBorderHit:
                    annotation.Path[0] = new Point(point.X, annotation.Path[0].Y);
                    break;
                case AnnotationHit.RightBorderHit:
                    annotation.Path[1] = new Point(point.X, annotation.Path[1].Y);
                    break;
                case AnnotationHit.UpperBorderHit:
                    annotation.Path[0] = new Point(annotation.Path[0].X, point.Y);
                    break;
                case AnnotationHit.LowerBorderHit:
                    annotation.Path[1] = new Point(annotation.Path[1].X, point.Y);
                    break;
                case AnnotationHit.InnerHit:
                    // The first move of a drag measures from the click-down point, later moves
                    // from the previous move point.
                    if (m_LastMovePoint.X == -1)
                    {
                        m_LastMovePoint = ClickDownPoint;
                    }
                    OffsetPath(p_NewPoint.X - m_LastMovePoint.X, p_NewPoint.Y - m_LastMovePoint.Y);
                    break;
            }

            if (m_IsRecalculateRubberBand == false)
            {
                // A plain call ends the drag and removes the frame.
                annotation.AnnoHit = AnnotationHit.None;
                m_LastMovePoint = new Point(-1, -1);
                EraseRubberBand();
            }
            else
            {
                // DrawReversibleFrame works in screen coordinates.
                m_RubberBandingRect = PageCanvas.ModelToPageTrsf(GetBoundingBox());
                m_RubberBandingRect.Location = PageCanvas.PointToScreen(m_RubberBandingRect.Location);
                ControlPaint.DrawReversibleFrame(m_RubberBandingRect, Color.Black, FrameStyle.Dashed);
                m_LastMovePoint = p_NewPoint;
            }

            return (GetBoundingBox() != m_BoundsBackup);
        }

        /// <summary>
        /// Removes the dashed frame of a drag from the screen, if one is drawn.
        /// </summary>
        private void EraseRubberBand()
        {
            if (m_RubberBandingRect.Size != new Size(0, 0))
            {
                ControlPaint.DrawReversibleFrame(m_RubberBandingRect, Color.Black, FrameStyle.Dashed);
                m_RubberBandingRect = new Rectangle(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Erases the previous frame, applies the move to the path and draws the new frame.
        /// </summary>
        internal virtual void DrawRibbonRectangle(Point p_NewPoint)
        {
            EraseRubberBand();

            m_IsRecalculateRubberBand = true;
            Resize(p_NewPoint);
            m_IsRecalculateRubberBand = false;
        }

        /// <summary>
        /// Sets the properties of a new annotation to their defaults; the default type has none.
        /// </summary>
        internal virtual void SetDefaults()
        {
        }

        /// <summary>
        /// Keeps every point inside the visible page area.
        /// </summary>
        protected virtual void CheckMarginsAndAdjustPath()
        {
            if (PageCanvas == null)
                return;

            for (int i = 0; i < annotation.Path.Count; i++)
            {
                Point pt = annotation.Path[i];
                AdjustPoint(ref pt);
                annotation.Path[i] = pt;
            }
            foreach (List<Point> list in annotation.PathsList)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    Point pt = list[i];
                    AdjustPoint(ref pt);
                    list[i] = pt;
                }
            }
        }

        /// <summary>
        /// Clamps a model point to the visible client area of the page in model coordinates.
        /// Example: with the area (0,0)-(600,800), (650,-5) becomes (600,0).
        /// </summary>
        protected void AdjustPoint(ref Point p_Point)
        {
            if (PageCanvas == null)
                return;

            Rectangle modelArea = PageCanvas.PageToModelTrsf(PageCanvas.Surface.ClientRectangle);
            p_Point.X = Math.Max(modelArea.Left, Math.Min(p_Point.X, modelArea.Right));
            p_Point.Y = Math.Max(modelArea.Top, Math.Min(p_Point.Y, modelArea.Bottom));
        }

        /// <summary>
        /// Shifts every point by the delta. The delta is cut so the whole bounding box stays in the
        /// visible area, keeping its size. Returns false when nothing moved.
        /// </summary>
        private bool OffsetPath(int p_dx, int p_dy)
        {
            if (PageCanvas != null)
            {
                Rectangle modelArea = PageCanvas.PageToModelTrsf(PageCanvas.Surface.ClientRectangle);
                Rectangle bBox = GetBoundingBox();
                p_dx = Math.Max(modelArea.Left - bBox.Left, Math.Min(p_dx, modelArea.Right - bBox.Right));
                p_dy = Math.Max(modelArea.Top - bBox.Top, Math.Min(p_dy, modelArea.Bottom - bBox.Bottom));
            }
            if ((p_dx == 0) && (p_dy == 0))
                return false;

            for (int i = 0; i < annotation.Path.Count; i++)
            {
                annotation.Path[i] = new Point(annotation.Path[i].X + p_dx, annotation.Path[i].Y + p_dy);
            }
            foreach (List<Point> list in annotation.PathsList)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    list[i] = new Point(list[i].X + p_dx, list[i].Y + p_dy);
                }
            }
            return true;
        }

        /// <summary>
        /// Moves the annotation by a step of the arrow keys, like a finished mouse drag.
        /// </summary>
        internal void Move(int p_dx, int p_dy)
        {
            if (!annotation.MoveEnabled)
                return;

            if (OffsetPath(p_dx, p_dy) && (PageCanvas != null))
            {
                PageCanvas.Document.Changed |= ChangedType.Annotations;
                PageCanvas.Surface.Invalidate(true);
                PageCanvas.Viewer.SendAnnoElementEvent(AnnoEvent.Moved, annotation);
                annotation.GotModified();
            }
        }

        /// <summary>
        /// Returns early when already visible, so the page is only repainted on a real change.
        /// </summary>
        internal void Show(bool invalidate)
        {
            if (annotation.Visible)
                return;

            // Writes the field directly; going through Visible would call back into this renderer.
            annotation.SetVisible = true;
            if (invalidate && (PageCanvas != null))
                PageCanvas.Surface.Invalidate(true);
        }

        internal void Hide(bool invalidate)
        {
            if (!annotation.Visible)
                return;

            annotation.SetVisible = false;
            if (invalidate && (PageCanvas != null))
                PageCanvas.Surface.Invalidate(true);
        }

        /// <summary>
        /// Saves the path before a drag, so Resize can tell whether it changed. A frame left from
        /// creating the annotation was wiped by the repaint since, so the drag starts without one.
        /// </summary>
        internal void BackupPath()
        {
            _pathBackup = new List<Point>(annotation.Path);
            m_BoundsBackup = GetBoundingBox();
            m_RubberBandingRect = new Rectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// Draws the red selection frame straight onto the page surface, before the next repaint
        /// draws it with the annotation.
        /// </summary>
        internal void DrawSelection()
        {
            if (PageCanvas == null)
                return;

            Graphics g = PageCanvas.Surface.CreateGraphics();
            g.Transform = PageCanvas.CalcPageRotation(0);
            g.ScaleTransform(PageCanvas.ZoomFactor, PageCanvas.ZoomFactor);
            Pen cornerPen = new Pen(Color.Red, 1);
            g.DrawRectangle(cornerPen, GetBoundingBox());
            cornerPen.Dispose();
            g.Dispose();
        }

        /// <exclude />
        public virtual void Dispose()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The type this renderer draws; the default renderer stands for the annotation's own type.
        /// </summary>
        internal virtual AnnotationType Type
        {
            get { return annotation.Type; }
        }

        /// <summary>
        /// Cursor shown while the annotation is placed; null means the standard cursor.
        /// </summary>
        internal virtual Cursor Cursor
        {
            get { return null; }
        }

        internal PageCanvas PageCanvas
        {
            get { return m_PageCanvas; }
            set { m_PageCanvas = value; }
        }

        internal Point ClickDownPoint
        {
            get { return m_ClickDownPoint; }
            set { m_ClickDownPoint = value; }
        }

        #endregion
    }
}
