/*
 * Draws an annotation as a light-gray filled rectangle whose two corners are held in
 * annotation.Path, and lets the user move it or drag one of its edges. Render and
 * DrawRibbonRectangle first reorder the two points so that Path[0] is the top-left and Path[1] the
 * bottom-right corner. Render then rebuilds m_Rect from them, and Contains, Resize, GetBoundingBox
 * and the overlay all read that cached rectangle. Contains picks a hit region and stores it in
 * annotation.AnnoHit, and Resize reads that region to decide which corner to move or whether to
 * translate the whole box. During a drag, DrawRibbonRectangle raises m_IsRecalculateRubberBand
 * around its call to Resize, so each step draws an XOR dashed frame on screen instead of
 * committing the hit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Alvavex.EvteVia.Annotation
{
    internal class AnnotationPadSignRenderer : AnnotationRenderer
    {
        /// <summary>
        /// Cached model-space box, refreshed by Render and by a committing Resize. A zero size
        /// means it has not been built yet, and Resize and DrawRibbonRectangle both test for that
        /// case.
        /// </summary>
        private Rectangle m_Rect = new Rectangle();             //! 繪製範圍矩型
        /// <summary>
        /// Screen-space dashed frame currently XOR-drawn by ControlPaint. Drawing the same
        /// rectangle a second time erases it, so a zero size here means no frame is on screen.
        /// </summary>
        private Rectangle m_RubberBandingRect;
        /// <summary>
        /// Previous mouse point during an inner-hit move; (-1,-1) marks that no move has started
        /// yet.
        /// </summary>
        private Point m_LastMovePoint = new Point(-1, -1);
        /// <summary>
        /// True only while DrawRibbonRectangle is running Resize. In that mode Resize keeps
        /// AnnoHit, draws the frame and tracks m_LastMovePoint instead of finalizing m_Rect.
        /// </summary>
        private bool m_IsRecalculateRubberBand;
        internal AnnotationPadSignRenderer(AnnotationElement anno) : base(anno)
        {
        }

        internal override AnnotationType Type
        {
            get
            {
                return AnnotationType.AdhocSign;
            }
        }

        /// <summary>
        /// Direct draw erases any rubber-band frame, clamps the path with CheckMarginsAndAdjustPath
        /// and always applies the zoom. The normal path instead honours the clip rectangle, scales
        /// only for raster documents and outlines the box when it is selected.
        /// </summary>
        internal override void Render(Graphics p_Graphics, bool p_IsDirectDraw, Rectangle p_ClipRect)
        {
            if (p_IsDirectDraw)
            {
                // Redrawing the stored frame XOR-erases it. The move tracker is also reset so the
                // next drag measures from the click-down point again.
                if (m_RubberBandingRect.Size != new Size(0, 0))
                {
                    m_LastMovePoint.X = -1;
                    m_LastMovePoint.Y = -1;
                    ControlPaint.DrawReversibleFrame(m_RubberBandingRect, Color.Black, FrameStyle.Dashed);
                    m_RubberBandingRect = new Rectangle(0, 0, 0, 0);
                }

                //若無點擊滑鼠左鍵打上標註,直接返回
                if (null == annotation.Path || 2 != annotation.Path.Count || PageCanvas == null)
                    return;

                // Normalization of the corners, traced on two inputs. For (80,90),(20,30), the
                // reverse gives (20,30),(80,90). For (20,90),(80,30), the next block swaps the two
                // Y values and gives (20,30),(80,90).
                if (annotation.Path[0].X > annotation.Path[1].X)
                {
                    annotation.Path.Reverse();
                }

                if (annotation.Path[0].Y > annotation.Path[1].Y)
                {
                    Point pNewPoint = new Point(annotation.Path[0].X, annotation.Path[1].Y);
                    Point pNewPointA = new Point(annotation.Path[1].X, annotation.Path[0].Y);
                    annotation.Path.Clear();
                    annotation.Path.Add(pNewPoint);
                    annotation.Path.Add(pNewPointA);
                }

                // Runs after normalization, so it works on the top-left and bottom-right order,
                // and the box is built from the adjusted points.
                CheckMarginsAndAdjustPath();

                //! 建立繪製範圍
                m_Rect = new Rectangle(annotation.Path[0].X,
                                       annotation.Path[0].Y,
                                       Math.Abs(annotation.Path[0].X - annotation.Path[1].X),
                                       Math.Abs(annotation.Path[0].Y - annotation.Path[1].Y));

                if (p_Graphics != null)
                {
                    SolidBrush brBlack = new SolidBrush(Color.LightGray);
                    // ScaleTransform multiplies onto the Graphics' existing transform, so the
                    // model-space m_Rect is painted at the current zoom.
                    p_Graphics.ScaleTransform((float)PageCanvas.ZoomFactor, (float)PageCanvas.ZoomFactor);
                    p_Graphics.FillRectangle(brBlack, m_Rect);
                    brBlack.Dispose();
                }
            }
            else
            {
                //若無點擊滑鼠左鍵打上標註,直接返回
                if (null == annotation.Path || 2 != annotation.Path.Count)
                    return;

                if (annotation.Path[0].X > annotation.Path[1].X)
                {
                    annotation.Path.Reverse();
                }

                if (annotation.Path[0].Y > annotation.Path[1].Y)
                {
                    Point pNewPoint = new Point(annotation.Path[0].X, annotation.Path[1].Y);
                    Point pNewPointA = new Point(annotation.Path[1].X, annotation.Path[0].Y);
                    annotation.Path.Clear();
                    annotation.Path.Add(pNewPoint);
                    annotation.Path.Add(pNewPointA);
                }

                //! 建立繪製範圍
                m_Rect = new Rectangle(annotation.Path[0].X,
                                       annotation.Path[0].Y,
                                       Math.Abs(annotation.Path[0].X - annotation.Path[1].X),
                                       Math.Abs(annotation.Path[0].Y - annotation.Path[1].Y));

                // A clip rectangle with zero width or height means draw everything. Otherwise
                // painting is skipped when the box lies wholly outside it, and Intersect only
                // changes this local copy.
                if ((p_ClipRect.Width != 0) && (p_ClipRect.Height != 0))
                {
                    p_ClipRect.Intersect(m_Rect);
                    if (p_ClipRect.IsEmpty)
                        return;
                }

                if (p_Graphics != null)
                {
                    SolidBrush brBlack = new SolidBrush(Color.LightGray);
					// Scaling by the zoom happens only for TIF, JPEG and PNG documents; for any
					// other type the rectangle is filled with the transform as it was passed in.
					if (PageCanvas.Viewer.CurrentDocument.MimeType == MimeType.TIF ||
                        PageCanvas.Viewer.CurrentDocument.MimeType == MimeType.JPEG ||
                        PageCanvas.Viewer.CurrentDocument.MimeType == MimeType.PNG)
                    {
                        p_Graphics.ScaleTransform((float)PageCanvas.ZoomFactor, (float)PageCanvas.ZoomFactor);
                    }
                    p_Graphics.FillRectangle(brBlack, m_Rect);
                    if (annotation.Selected)
                    {
                        Pen bluePen = new Pen(Color.Red, 1F);
                        p_Graphics.DrawRectangle(bluePen, m_Rect);
                        bluePen.Dispose();
                    }
                    brBlack.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Adds the cached box, in the same light gray, to the overlay string.
        /// </summary>
        internal override void CreateOverlay(OverlayStringFormatter overlaySF)
        {
            overlaySF.Rectangle(System.Drawing.Color.LightGray, m_Rect);
        }
        
        /// <summary>
        /// Returns the box from the last Render or committing Resize. Path edits made since then
        /// are not reflected until one of those runs again.
        /// </summary>
        internal override Rectangle GetBoundingBox()
        {
            return m_Rect;
        }

        /// <summary>
        /// The edge tests use a 5-unit band on each side of a border line and run in the order
        /// left, right, upper, lower. A point near the top-left corner therefore reports
        /// LeftBorderHit. Only border hits set p_doResize, and p_doResize keeps its caller value
        /// when the path does not hold exactly two points.
        /// </summary>
        internal override bool Contains(int p_x, int p_y, ref bool p_doResize)
        {
            //! 檢查格式
            if (2 != annotation.Path.Count)
                return false;

            //! 起始預設值
            p_doResize = false;
            #region 畫長方形
            // A zero-size box is never hit, so an annotation that has not been rendered cannot be
            // grabbed.
            if (new Size(0, 0) != m_Rect.Size && m_Rect.Contains(p_x, p_y))
            {
                if ((annotation.Path[0].X - 5 <= p_x) && (p_x <= annotation.Path[0].X + 5))
                {
                    annotation.AnnoHit = AnnotationHit.LeftBorderHit;
                    p_doResize = true;
                }
                else if ((annotation.Path[1].X - 5 <= p_x) && (p_x <= annotation.Path[1].X + 5))
                {
                    annotation.AnnoHit = AnnotationHit.RightBorderHit;
                    p_doResize = true;
                }
                else if ((annotation.Path[0].Y - 5 <= p_y) && (p_y <= annotation.Path[0].Y + 5))
                {
                    annotation.AnnoHit = AnnotationHit.UpperBorderHit;
                    p_doResize = true;
                }
                else if ((annotation.Path[1].Y - 5 <= p_y) && (p_y <= annotation.Path[1].Y + 5))
                {
                    annotation.AnnoHit = AnnotationHit.LowerBorderHit;
                    p_doResize = true;
                }
                else
                {
                    annotation.AnnoHit = AnnotationHit.InnerHit;
                }
                return true;
            }
            #endregion
            return false;
        }

        /// <summary>
        /// The client area is converted to model coordinates, and every moved edge or translated
        /// box is clamped into it. The return value is true when the path now differs from
        /// _pathBackup.
        /// </summary>
        internal override bool Resize(Point p_NewPoint)
        {
            // In commit mode an unbuilt box cannot be resized. The rubber-band mode may run before
            // m_Rect exists, while a new annotation is still being drawn.
            if (!m_IsRecalculateRubberBand)
            {
                if (new Size(0, 0) == m_Rect.Size)
                    return false;
            }
            if (2 != annotation.Path.Count)
                return false;
            if (PageCanvas == null)
                return false;
            // Get view size
            System.Drawing.Rectangle m_ClientRect = PageCanvas.PageToModelTrsf(PageCanvas.Surface.ClientRectangle);
            int m_Left = m_ClientRect.X;
            int m_Right = m_ClientRect.X + m_ClientRect.Width;
            int m_Upper = m_ClientRect.Y;
            int m_Lower = m_ClientRect.Y + m_ClientRect.Height;

            #region 調整範圍
            // An edge drag replaces only one coordinate of one corner. For the left edge, Path[0]
            // keeps its Y and takes the new X, or m_Left when the mouse has left the client area.
            // The point is removed and then reinserted at index 0 so that the corner order is
            // kept.
            if (annotation.AnnoHit == AnnotationHit.LeftBorderHit) //端點調整範圍
            {
                Point point = new Point(annotation.Path[0].X, annotation.Path[0].Y);
                int m_MustY = point.Y;
                if (annotation.Path.Remove(point))
                {
                    if (m_ClientRect.Contains(p_NewPoint) && p_NewPoint.X >= m_Left)
                        annotation.Path.Insert(0, new Point(p_NewPoint.X, m_MustY));
                    else
                        annotation.Path.Insert(0, new Point(m_Left, m_MustY));
                }
                // Outside a rubber-band pass a single call consumes the hit, so the next Resize
                // does nothing until Contains sets a new one.
                if (!m_IsRecalculateRubberBand)
                    annotation.AnnoHit = AnnotationHit.None;
            }
            else if (annotation.AnnoHit == AnnotationHit.RightBorderHit)
            {
                // The right edge is the bottom-right corner, so it is re-added at the end of the
                // path and keeps that corner in the second slot.
                Point point = new Point(annotation.Path[1].X, annotation.Path[1].Y);
                int m_MustY = point.Y;
                if (annotation.Path.Remove(point))
                {
                    if (m_ClientRect.Contains(p_NewPoint) && p_NewPoint.X <= m_Right)
                        annotation.Path.Add(new Point(p_NewPoint.X, m_MustY));
                    else
                        annotation.Path.Add(new Point(m_Right, m_MustY));
                }
                if (!m_IsRecalculateRubberBand)
                    annotation.AnnoHit = AnnotationHit.None;

            }
            else if (annotation.AnnoHit == AnnotationHit.UpperBorderHit)
            {
                Point point = new Point(annotation.Path[0].X, annotation.Path[0].Y);
                int m_MustX = point.X;
                if (annotation.Path.Remove(point))
                {
                    if (m_ClientRect.Contains(p_NewPoint) && p_NewPoint.Y >= m_Upper)
                        annotation.Path.Insert(0, new Point(m_MustX, p_NewPoint.Y));
                    else
                        annotation.Path.Insert(0, new Point(m_MustX, m_Upper));
                }
                if (!m_IsRecalculateRubberBand)
                    annotation.AnnoHit = AnnotationHit.None;
            }
            else if (annotation.AnnoHit == AnnotationHit.LowerBorderHit)
            {
                Point point = new Point(annotation.Path[1].X, annotation.Path[1].Y);
                int m_MustX = point.X;
                if (annotation.Path.Remove(point))
                {
                    if (m_ClientRect.Contains(p_NewPoint) && p_NewPoint.Y <= m_Lower)
                        annotation.Path.Add(new Point(m_MustX, p_NewPoint.Y));
                    else
                        annotation.Path.Add(new Point(m_MustX, m_Lower));
                }
                if (!m_IsRecalculateRubberBand)
                    annotation.AnnoHit = AnnotationHit.None;
            }
            else if (annotation.AnnoHit == AnnotationHit.InnerHit)
            {
                // Moving translates the box by the mouse delta and keeps its size. For example,
                // with Path[0]=(100,50), a 40x20 box, a last point of (200,200) and a new point of
                // (210,195), the deltas are 10 and 5 and the box moves to (110,45),(150,65). If
                // m_Right is 140, the X is pulled back to 100.
                int m_deltax = 0;
                int m_deltay = 0;

                // The first step of a move measures from the renderer's click-down point and
                // stores it, so that the direction tests below compare against it.
                if (-1 == m_LastMovePoint.X)
                {
                    m_deltax = Math.Abs(annotation.Renderer.ClickDownPoint.X - p_NewPoint.X);
                    m_deltay = Math.Abs(annotation.Renderer.ClickDownPoint.Y - p_NewPoint.Y);
                    m_LastMovePoint = new Point(annotation.Renderer.ClickDownPoint.X, annotation.Renderer.ClickDownPoint.Y);
                }
                else
                {
                    m_deltax = Math.Abs(m_LastMovePoint.X - p_NewPoint.X);
                    m_deltay = Math.Abs(m_LastMovePoint.Y - p_NewPoint.Y);
                }

                int m_X = 0;
                int m_Y = 0;
                // Absolute deltas are given a sign by comparing against the previous point. Only
                // the leading edge is clamped: the right or lower edge when moving forward, the
                // left or upper edge when moving back.
                if (m_LastMovePoint.X <= p_NewPoint.X)
                {
                    m_X = annotation.Path[0].X + m_deltax;
                    if ((m_X + m_Rect.Width) > m_Right)
                        m_X = m_Right - m_Rect.Width;
                }
                else
                {
                    m_X = annotation.Path[0].X - m_deltax;
                    if (m_X < m_Left)
                        m_X = m_Left;
                }

                if (m_LastMovePoint.Y <= p_NewPoint.Y)
                {
                    m_Y = annotation.Path[0].Y + m_deltay;
                    if ((m_Y + m_Rect.Height) > m_Lower)
                        m_Y = m_Lower - m_Rect.Height;
                }
                else
                {
                    m_Y = annotation.Path[0].Y - m_deltay;
                    if (m_Y < m_Upper)
                        m_Y = m_Upper;
                }
                // The box is rebuilt from the new top-left corner and the cached width and height,
                // so m_Rect must match the path before a move starts.
                annotation.Path.Clear();
                annotation.Path.Add(new Point(m_X, m_Y));
                annotation.Path.Add(new Point(m_X + m_Rect.Width, m_Y + m_Rect.Height));
            }

            // Commit mode clears the move hit and tracker, erases any leftover frame and rebuilds
            // m_Rect from the final path.
            if (!m_IsRecalculateRubberBand)
            {
                if (annotation.AnnoHit == AnnotationHit.InnerHit)
                    annotation.AnnoHit = AnnotationHit.None;
                m_LastMovePoint.X = -1;
                m_LastMovePoint.Y = -1;
                if (AnnotationHit.None == annotation.AnnoHit)
                {
                    if (m_RubberBandingRect.Size != new Size(0, 0))
                    {
                        ControlPaint.DrawReversibleFrame(m_RubberBandingRect, Color.Black, FrameStyle.Dashed);
                        m_RubberBandingRect = new Rectangle(0, 0, 0, 0);
                    }
                    m_Rect.X = annotation.Path[0].X;
                    m_Rect.Y = annotation.Path[0].Y;
                    m_Rect.Size = new Size(Math.Abs(annotation.Path[0].X - annotation.Path[1].X), Math.Abs(annotation.Path[0].Y - annotation.Path[1].Y));
                }
            }
            else
            {
                // Rubber-band mode adjusts the path and maps it to page and then to screen
                // coordinates for ControlPaint. It also records the mouse point so the next call
                // measures its delta from here.
                CheckMarginsAndAdjustPath();

                m_RubberBandingRect = PageCanvas.ModelToPageTrsf(Global.NormalizedRectangle(annotation.Path[0], annotation.Path[1]));
                m_RubberBandingRect.Location = PageCanvas.PointToScreen(new Point(m_RubberBandingRect.X, m_RubberBandingRect.Y));
                ControlPaint.DrawReversibleFrame(m_RubberBandingRect, Color.Black, FrameStyle.Dashed);

                m_LastMovePoint.X = p_NewPoint.X;
                m_LastMovePoint.Y = p_NewPoint.Y;
            }
            #endregion
            // A differing count or any changed point counts as a change.
            if (_pathBackup.Count != annotation.Path.Count)
                return true;
            for (int i = 0; i < _pathBackup.Count; i++)
            {
                if ((_pathBackup[i].X != annotation.Path[i].X) || (_pathBackup[i].Y != annotation.Path[i].Y))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Runs one drag step. It erases the previous frame, normalizes the path if the box has not
        /// been built, lets Resize draw the new frame, and then undoes the normalization so that
        /// the caller keeps its original point order.
        /// </summary>
        internal override void DrawRibbonRectangle(Point p_NewPoint)
        {
            #region Right/Medium Mouse fast rubber banding
            if (m_RubberBandingRect.Size != new Size(0, 0))
            {
                ControlPaint.DrawReversibleFrame(m_RubberBandingRect, Color.Black, FrameStyle.Dashed);
            }
            m_IsRecalculateRubberBand = true;
            bool isRevered = false;
            bool isRevered2 = false;
            // Only an unbuilt box, one still being created, is normalized here. A built box is
            // already in top-left and bottom-right order after Render.
            if (m_Rect.Size == new Size(0, 0))
            {
                if (null == annotation.Path || 2 != annotation.Path.Count)
                    return;
                //移動的點在起始點左方
                if (annotation.Path[0].X > annotation.Path[1].X)
                {
                    annotation.Path.Reverse();
                    isRevered = true;
                }
                //移動的點在起始點上方
                if (annotation.Path[0].Y > annotation.Path[1].Y)
                {
                    isRevered2 = true;
                    #region 起始點座標出現負值點,翻轉後產生正值a,b兩點
                    Point pNewPoint = new Point(annotation.Path[0].X, annotation.Path[1].Y);
                    Point pNewPointA = new Point(annotation.Path[1].X, annotation.Path[0].Y);
                    annotation.Path.Clear();
                    annotation.Path.Add(pNewPoint);
                    annotation.Path.Add(pNewPointA);
                    #endregion
                }
            }
            // Resize sees m_IsRecalculateRubberBand as true, so AnnoHit survives this call and
            // later drag steps keep moving the same edge.
            this.Resize(p_NewPoint);
            m_IsRecalculateRubberBand = false;
            // Both undo steps are their own inverses and give the same result in either order.
            // Reversing swaps the two points, while the second step swaps their Y values.
            if (isRevered)
            {
                annotation.Path.Reverse();
                isRevered = false;
            }
            if (isRevered2)
            {
                #region 還原翻轉的兩個正負座標
                Point pNewPoint = new Point(annotation.Path[0].X, annotation.Path[1].Y);
                Point pNewPointA = new Point(annotation.Path[1].X, annotation.Path[0].Y);
                annotation.Path.Clear();
                annotation.Path.Add(pNewPoint);
                annotation.Path.Add(pNewPointA);
                isRevered2 = false;
                #endregion
            }
            #endregion
        }
        /// <summary>
        /// Exposes the same cached box that GetBoundingBox returns.
        /// </summary>
        public Rectangle Bounds
        {
            get { return m_Rect; }
        }
    }
}
