/*
 * Draws stamp annotations from a cached bitmap, hit-tests them, and moves them by mouse drag
 * inside the visible model area; the file also holds shared annotation and XML name constants.
 * RefreshBitmap fills m_Bitmap lazily from one of three sources: a PDF appearance, image bytes, or
 * text measured and drawn onto a transparent bitmap. Render, the Cursor getter and the CenterPoint
 * setter call it. The annotation's two path points give the stamp rectangle, and the bitmap is
 * stretched into it. A drag is a sequence of DrawRibbonRectangle calls, each running Resize in
 * rubber-band mode, followed by one plain Resize call that ends the drag. The drag state between
 * calls lives in m_LastMovePoint and m_RubberBandingRect.
 */
using System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;
using System.Collections;
using System;
using System.Collections.Generic;
using Alvavex.EvteVia.Data_Form.DataReader;
using Alvavex.EvteVia.Archive;
using Alvavex.EvteVia.Properties;
using System.Windows.Forms;

namespace Alvavex.EvteVia.Annotation
{
#pragma warning disable CA1001 // Typen, die Annotation mit Elementen besitzen, bereitstellen
    class AnnotationStampRenderer : AnnotationRenderer
#pragma warning restore CA1001 // Typen, die Annotation mit Elementen besitzen, bereitstellen
    {
        #region Constructor
        internal AnnotationStampRenderer( AnnotationElement anno )
            : base(anno)
        {
        }
        #endregion

        #region Destructor
        /// <exclude />
        public override void Dispose()
        {
            // Releases the stamp bitmap and the native icon handle kept from the last Cursor
            // access. The handle is reset to zero so a second Dispose does not destroy it again.
            if (m_Bitmap != null)
            {
                m_Bitmap.Dispose();
            }
            if (m_CursorHandle != IntPtr.Zero)
            {
                User32Library.DestroyIcon(m_CursorHandle);
                m_CursorHandle = IntPtr.Zero;
            }
        }
        #endregion

        #region Properties

        internal override AnnotationType Type
        {
            get
            {
                return AnnotationType.Stamp;
            }
        }
        #endregion

        #region Methods

        /// <exclude />
        protected override void Init()
        {
            // m_StringFormat is static, so every stamp renderer shares it. Centring it both ways
            // makes the text drawn by RefreshBitmap sit in the middle of the bitmap.
            m_StringFormat.Alignment = StringAlignment.Center;
            m_StringFormat.LineAlignment = StringAlignment.Center;

            base.Init();
        }

        #region Renderer
        internal override void CreateOverlay(OverlayStringFormatter overlaySF)
        {
            // For overlay output the bitmap is placed at the first path point at its own size.
            overlaySF.Image(m_Bitmap, annotation.Path[0]);
        }

        /// <summary>
        /// Draws the StampAnnotation to the zoom level defined in AnnotationStampWrapper.
        /// If p_ClipRect is empty (width =0 AND height = 0), entire form will be rendered.
        /// Clip Rect calculated on pixel coordinates!
        /// </summary>
        internal override void Render(System.Drawing.Graphics p_Graphics, bool p_IsDirectDraw, System.Drawing.Rectangle p_ClipRect)
        {
            // Any exception while drawing is logged and swallowed, so a broken stamp never stops
            // the caller's paint.
            try
            {
                if (p_Graphics != null)
                {
                    // On direct drawing the bitmap is built only once. It comes from Content if
                    // Content is set; otherwise the code looks for the viewer stamp whose Name
                    // equals the annotation ID, and the StampData setter copies that stamp's
                    // settings before the bitmap is rendered.
                    if (p_IsDirectDraw && PageCanvas != null )                        
                    {
                        // calculate new zoom
                        p_Graphics.ScaleTransform(this.PageCanvas.ZoomFactor, this.PageCanvas.ZoomFactor);

                        if (m_Bitmap == null)                    
                        {
                            if (!String.IsNullOrEmpty(annotation.Content))
                            {
                                // render annotation-bitmap
                                RefreshBitmap();
                            }
                            else
                            {
                                List<IStampData> stampDataList = PageCanvas.Viewer.Stamps; 
                                if (stampDataList != null)
                                {
                                    foreach (IStampData sd in stampDataList)
                                    {
                                        // If several viewer stamps carry the same name, each match
                                        // applies its settings and rebuilds the bitmap, so the
                                        // last match in the list decides.
                                        if (sd.Name == annotation.ID)
                                        {
                                            this.StampData = sd;
                                            RefreshBitmap();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                        if (m_Bitmap == null)
                        {
                            // Outside direct drawing, or without a page canvas, the bitmap is
                            // built from whatever the annotation already holds.
                            RefreshBitmap();
                        }
                    
                    // With an empty path there is no position to draw at.
                    if (annotation.Path.Count < 1)
                    {
                        return;
                    }
                    
                    // get normalized rows from annotation rectangle to draw from
                    int x1 = annotation.Path[0].X;
                    int y1 = annotation.Path[0].Y;
                    int x2 = annotation.Path[1].X;
                    int y2 = annotation.Path[1].Y;

                    // This rectangle from the two path points serves both the clip test and the
                    // selection frame.
                    Rectangle normalizedDrawRect = Global.NormalizedRectangle(new Point(x1, y1), new Point(x2, y2));

                    // check, wether clip rectangle is in annotation, or not --> return
                    if ((p_ClipRect.Width != 0) && (p_ClipRect.Height != 0))
                    {
                        // A clip rectangle with zero width or zero height means that everything is
                        // drawn. Rectangle is a struct, so Intersect only changes the local copy,
                        // and an empty result means the stamp lies outside the repainted area.
                        p_ClipRect.Intersect(normalizedDrawRect);
                        if (p_ClipRect.IsEmpty)
                            return;
                    }

                    if (m_Bitmap != null)
                    {
                        float fX = annotation.Path[0].X;
                        float fY = annotation.Path[0].Y;
                        // The whole bitmap is stretched into the rectangle from Path[0] to
                        // Path[1], so a stamp is scaled rather than cropped. For example, a
                        // 200x100 bitmap with the path (10,10)-(110,60) is drawn at half size.
                        p_Graphics.DrawImage(m_Bitmap,
                                           new Rectangle(annotation.Path[0].X,
                                                         annotation.Path[0].Y,
                                                         annotation.Path[1].X - annotation.Path[0].X,
                                                         annotation.Path[1].Y - annotation.Path[0].Y),
                                           new Rectangle(0, 0, m_Bitmap.Width, m_Bitmap.Height),
                                           GraphicsUnit.Pixel);
                        if (annotation.Locked)
                        {
                            // The lock icon is placed at the stamp's lower-left corner: the x of
                            // the first point, and the bottom edge minus the icon height. The
                            // bitmap this resource hands back is disposed right after drawing.
                            Bitmap bmLocked = Resources.annotation_Locked_Images;
                            if (bmLocked != null)
                            {
                                p_Graphics.DrawImage(bmLocked, new PointF(fX, fY + (annotation.Path[1].Y - annotation.Path[0].Y) - bmLocked.Height));
                                bmLocked.Dispose();
                            }
                        }
                    }

                    // draw selection-frame
                    if (annotation.Selected && (p_IsDirectDraw == false))
                    {
                        // The red frame is drawn only on the non-direct path, and only for a
                        // selected stamp.
                        Pen pen = new Pen(Color.Red, 1);
                        p_Graphics.DrawRectangle(pen, normalizedDrawRect);
                        pen.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.GetGUILogger().Error("AnnotationStamp.Render: ", e);
            }
        }
        #endregion

        /// <summary>
        /// Returns the rectangle spanned by the two path points. It reads Path[0] and Path[1]
        /// directly, so the path must hold both.
        /// </summary>
        internal override Rectangle GetBoundingBox()
        {
            int x1, y1, x2, y2;
            Rectangle normalizedRectangle;

            x1 = annotation.Path[0].X;
            y1 = annotation.Path[0].Y;
            x2 = annotation.Path[1].X;
            y2 = annotation.Path[1].Y;

            // create normalized rectangle from p_EndPoint an m_StartPoint
			normalizedRectangle = Global.NormalizedRectangle(new Point(x1, y1),new Point(x2, y2));

            return normalizedRectangle;
        }
        /// <summary>
        /// Overridden from AnnotationRenderer -> checks if point is placed on the path of this AnnotationStamp.
        /// This is determined by building a rectangle with actual width and height of StampBitmap, and asking
        /// for containment of p_x and p_y.
        /// </summary>
        /// <param name="p_x">X-coordinate of point that should be checked for containment</param>
        /// <param name="p_y">Y-coordinate of point that should be checked for containment</param>
        /// <param name="p_doResize">False -> only move annotation, not resizing it.</param>
        /// <returns>
        ///		True	= Point is inside AnnotationRectangle
        ///		False	= Point is outside AnnotationRectangle
        ///	</returns>
        internal override bool Contains(int p_x, int p_y, ref bool p_doResize)
        {
            // this function is needed by HitTest as well
            // when an annotation is hit by mouse click (LMB) it get selected and subsequent mouse-actions
            // might be resized or moved
            if ((m_Bitmap == null) || (annotation.Path.Count != 2))
            {
                // Without a bitmap, or with anything other than exactly two points, nothing counts
                // as a hit.
                return false;
            }
            p_doResize = false; // doesn't make sense for Stamp-Annotations
            // ContainsPoint() will work, when Rectangle has Width and Height as zero
            Rectangle rect = new Rectangle(annotation.Path[0].X,
                                           annotation.Path[0].Y,
                                           m_Bitmap.Width,
                                           m_Bitmap.Height);

            // The hit area is the bitmap's own size placed at Path[0], not the path rectangle.
            // Contains excludes the right and bottom edges: a 50x20 bitmap at (100,100) accepts
            // (149,119) but rejects (150,100).
            if (((rect.Size != new Size(0, 0)) && (rect.Contains(p_x, p_y)) == true))
            {
                // This inner-hit mark is what Resize checks before it moves the stamp.
                this.annotation.AnnoHit = AnnotationHit.InnerHit;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Moves the stamp but never changes its size, and reports whether Path now differs from
        /// _pathBackup. In rubber-band mode, set by DrawRibbonRectangle, it shifts Path, draws a
        /// reversible frame and remembers the point. Otherwise it ends the drag: it clears the hit
        /// state, erases the frame and re-centres the stamp through CenterPoint, which also clamps
        /// the stamp to the margins.
        /// </summary>
        internal override bool Resize(Point p_NewPoint)
        {
            // check range of annotation and resize, or not
            if ((m_Bitmap == null) || (annotation.Path.Count != 2))
            {
                return false;
            }
            if (PageCanvas == null)
                return false;

            // The allowed area is the canvas surface's client rectangle converted to model
            // coordinates. The stamp is always moved inside it.
            Rectangle modelArea = this.PageCanvas.PageToModelTrsf(this.PageCanvas.Surface.ClientRectangle);

            int minX = modelArea.X;
            int maxX = modelArea.X + modelArea.Width;
            int minY = modelArea.Y;
            int maxY = modelArea.Y + modelArea.Height;
            
            // The size is taken from the current path and reused for the new position, so the
            // stamp keeps its dimensions.
            int width = annotation.Path[1].X - annotation.Path[0].X;
            int height = annotation.Path[1].Y - annotation.Path[0].Y;

            if (annotation.AnnoHit == AnnotationHit.InnerHit)
            {
                int dx = 0;
                int dy = 0;

                // X == -1 marks the first step of a drag. The delta is then measured from the
                // click-down point, and that point becomes the reference for the next step.
                if (m_LastMovePoint.X == -1)
                {
                    dx = Math.Abs(annotation.Renderer.ClickDownPoint.X - p_NewPoint.X);
                    dy = Math.Abs(annotation.Renderer.ClickDownPoint.Y - p_NewPoint.Y);
                    m_LastMovePoint = new Point(annotation.Renderer.ClickDownPoint.X, annotation.Renderer.ClickDownPoint.Y);
                }
                else
                {
                    dx = Math.Abs(m_LastMovePoint.X - p_NewPoint.X);
                    dy = Math.Abs(m_LastMovePoint.Y - p_NewPoint.Y);
                }

                int newLeft = 0;
                int newTop = 0;

                // dx and dy are magnitudes; the direction comes from comparing the reference with
                // the new point. For example, reference (100,100) and new point (90,130) give
                // dx=10 and dy=30, so Path[0] moves by (-10,+30) before clamping.
                if (m_LastMovePoint.X <= p_NewPoint.X)
                {
                    newLeft = annotation.Path[0].X + dx;
                    if ((newLeft + width) > maxX)
                    {
                        // Moving right keeps the right edge at or before maxX; moving left keeps
                        // the left edge at or after minX.
                        newLeft = maxX - width;
                    }
                }
                else
                {
                    newLeft = annotation.Path[0].X - dx;
                    if (newLeft < minX)
                    {
                        newLeft = minX;
                    }
                }


                if (m_LastMovePoint.Y <= p_NewPoint.Y)
                {
                    newTop = annotation.Path[0].Y + dy;

                    if ((newTop + height) > maxY)
                    {
                        newTop = maxY - height;
                    }
                }
                else
                {
                    // Moving up is clamped at minY, just as moving down is clamped so that the
                    // bottom edge stays at or above maxY.
                    newTop = annotation.Path[0].Y - dy;
                    if (newTop < minY)
                    {
                        newTop = minY;
                    }
                }
                
                // Path is rebuilt as the new top-left point and that point offset by the unchanged
                // width and height.
                annotation.Path.Clear();
                
                annotation.Path.Add(new Point(newLeft, newTop));
                annotation.Path.Add(new Point(newLeft + width, newTop + height));
            }


            if (m_IsRecalculateRubberBand == false)
            {
                if (annotation.AnnoHit == AnnotationHit.InnerHit)
                {
                    // Ending a drag clears the inner hit and restores the -1 sentinel, so the next
                    // drag measures again from its click-down point.
                    annotation.AnnoHit = AnnotationHit.None;
                }
                m_LastMovePoint.X = -1;
                m_LastMovePoint.Y = -1;

                if (annotation.AnnoHit == AnnotationHit.None) // ohne wird beim kleinsten MouseMOve immer neu gezeichnet
                {
                    // DrawReversibleFrame inverts the screen pixels, so drawing the last frame
                    // again erases it. Zeroing its size then keeps it from being erased twice.
                    if (m_RubberBandingRect.Size != new Size(0, 0))
                    {
                        ControlPaint.DrawReversibleFrame(m_RubberBandingRect, Color.Black, FrameStyle.Dashed);
                        m_RubberBandingRect = new Rectangle(0, 0, 0, 0);
                    }

                    // Assigning the current centre rebuilds the path around that same centre and
                    // runs CheckMarginsAndAdjustPath.
                    CenterPoint = new Point((int)(annotation.Path[0].X + width / 2.0), (int)(annotation.Path[0].Y + height / 2.0));
                }
            }
            else
            {
                // The frame is computed in model space, mapped to page pixels, then moved to
                // screen coordinates, because DrawReversibleFrame draws on the screen.
                m_RubberBandingRect = this.PageCanvas.ModelToPageTrsf(Global.NormalizedRectangle(annotation.Path[0], annotation.Path[1]));
                m_RubberBandingRect.Location = this.PageCanvas.PointToScreen(new Point(m_RubberBandingRect.X, m_RubberBandingRect.Y));
                ControlPaint.DrawReversibleFrame(m_RubberBandingRect, Color.Black, FrameStyle.Dashed);

                // Each mouse-move step becomes the reference point for the next delta.
                m_LastMovePoint.X = p_NewPoint.X;
                m_LastMovePoint.Y = p_NewPoint.Y;
            }

            //compare with copy of Path, to see if changes were made
            if (_pathBackup.Count != annotation.Path.Count)
            {
                // A different point count counts as a change on its own.
                return true;
            }
            else
            {
                for (int i = 0; i < _pathBackup.Count; i++)
                {
                    if ((_pathBackup[i].X != annotation.Path[i].X) || (_pathBackup[i].Y != annotation.Path[i].Y))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Draws Rectangle during Mousemove and leftclick.
        /// With middle and right click the Reversable Frame will be hidden.
        /// </summary>
        /// <remarks>
        /// m_RubberBandingRect is a screen-rectangle (Points: screencoordinates)
        /// </remarks>
        internal override void DrawRibbonRectangle(Point p_NewPoint)
        {
            // The frame from the previous step is drawn again to invert it back. Resize then moves
            // the path and draws the new frame. The flag is set for this call only, so any other
            // Resize call ends the drag.
            if (m_RubberBandingRect.Size != new Size(0, 0))
            {
                ControlPaint.DrawReversibleFrame(m_RubberBandingRect, Color.Black, FrameStyle.Dashed);
            }

            m_IsRecalculateRubberBand = true;

            Resize(p_NewPoint);

            m_IsRecalculateRubberBand = false;
        }
        #endregion


        #region Fields
        /// <summary>
        /// Shared by all stamp renderers and configured in Init.
        /// </summary>
        private static StringFormat m_StringFormat = new StringFormat();
        /// <summary>
        /// contains ref to bitmap representation of Stamp
        /// </summary>
        private Bitmap m_Bitmap;

        /// <summary>
        /// The smallest font size CreateStampText shrinks to before it starts cutting characters
        /// instead.
        /// </summary>
        internal const float MIN_FONT_SIZE = 3f;

        private PdfAppearance _pdfAppearence;
        /// <summary>
        /// Used when drawing RubberBandRect on MouseMove
        /// </summary>
        private Rectangle m_RubberBandingRect;

        /// <summary>
        /// (-1,-1) means no drag is in progress; Resize tests X against -1.
        /// </summary>
        private Point m_LastMovePoint = new Point(-1, -1);
        /// <summary>
        /// If true RubberBandingRect will be recalculated.
        /// </summary>
        private bool m_IsRecalculateRubberBand = false;

        /// <summary>
        /// CreateStampText reads the STAMP_TEXT_USER_VAR entry from here to fill in the user
        /// placeholder.
        /// </summary>
        private Hashtable m_PropertyContainer = new Hashtable();

        /// <summary>
        /// Icon handle behind the last cursor handed out by the Cursor property.
        /// </summary>
        private IntPtr m_CursorHandle = IntPtr.Zero;
        #endregion

        #region Properties
        /// <summary>
        /// Sets and gets values for pdf pre-rendering purpose
        /// </summary>
        internal PdfAppearance PdfAppearence
        {
            get
            {
                return _pdfAppearence;
            }
            set
            {
                _pdfAppearence = value;
            }
        }
        /// <summary>
        /// Gets bitmap representation of the Stamp-Annotation.
        /// </summary>
        /// <remarks>
        /// This is needed by AnnotationRenderer for EMF writing.
        /// </remarks>
        internal Bitmap BitmapRepresentation
        {
            get { return m_Bitmap; }
        }


        /// <summary>
        /// Returns the actual center point of this StampAnnotation.
        /// </summary>
        internal Point CenterPoint
        {
            get
            {
                // The midpoint of the two path points, using integer division. For example,
                // (10,20)-(111,61) gives (60,40).
                Point startPoint = annotation.Path[0];
                return new Point(
                    (startPoint.X + annotation.Path[1].X) / 2,
                    (annotation.Path[0].Y + annotation.Path[1].Y) / 2);
            }
            set
            {
                // The bitmap must exist because, with an empty path, the stamp's size comes from
                // the bitmap. Otherwise the current path size is kept.
                if (m_Bitmap == null)
                {
                    RefreshBitmap();
                }

                int width = 0;
                int height = 0;

                if (annotation.Path.Count == 0)
                {
                    width = m_Bitmap.Width;
                    height = m_Bitmap.Height;
                }
                else
                {
                    width = annotation.Path[1].X - annotation.Path[0].X;
                    height = annotation.Path[1].Y - annotation.Path[0].Y;
                }

                annotation.Path.Clear();

                // Halves are computed as floats and then truncated. For example, centre (100,50)
                // with size 41x20 gives (79,40)-(120,60).
                annotation.Path.Add(new Point((int)(value.X - width / 2f), (int)(value.Y - height / 2f)));
                annotation.Path.Add(new Point((int)(value.X + width / 2f), (int)(value.Y + height / 2f)));

                // Shifts the new path back inside the visible model area if the centring pushed it
                // out.
                CheckMarginsAndAdjustPath();
            }
        }

        /// <summary>
        /// Represents the stamps pdf-appearence resources as a Hashtable.
        /// </summary>
        internal Hashtable PropertyContainer
        {
            get { return m_PropertyContainer; }
        }

        internal IStampData StampData
        {
            set
            {
                // The previous EditEnabled value is saved here and put back once all appearance
                // values are copied.
                bool g_oldLock = annotation.EditEnabled;
                annotation.EditEnabled = true; // thats neccessary to create the bitmap
                annotation.BackColor = value.BackColor;
                annotation.DPI = value.Dpi;
                // A new Font is built from the stamp's font values rather than sharing the stamp's
                // Font object.
                annotation.Font = new Font(value.Font.Name, value.Font.Size, value.Font.Style, value.Font.Unit);
                annotation.ForeColor = value.FontColor;
                annotation.LineColor = value.LineColor;
                annotation.LineThickness = value.LineThickness;
                annotation.TextOffset = new Point(value.TextOffsetX, value.TextOffsetY);
                annotation.Content = value.Text;
                // Image bytes given directly win over ImagePath, and a file named there is read
                // whole into ImageData. With neither, ImageData keeps its previous value.
                if (value.ImageData != null)
                {
                    annotation.ImageData = value.ImageData;
                }
                else if (!String.IsNullOrEmpty(value.ImagePath))
                {
                    using (FileStream fs = new FileStream(value.ImagePath, FileMode.Open, FileAccess.Read))
                    {
                        byte[] buffer = new byte[fs.Length];
                        fs.Read(buffer, 0, (int)fs.Length);
                        annotation.ImageData = buffer;
                    }
                }
                annotation.EditEnabled = g_oldLock;
            }
        }

        internal override Cursor Cursor
        {
           get 
	        { 
                if (annotation.ImageData == null )
                    return null;// standard-cursor
                // The bitmap is rebuilt on every access, so the cursor reflects the current stamp
                // data.
                RefreshBitmap();

                if (m_Bitmap == null)
                    return null;

		        int oriWidth = m_Bitmap.Width;
                int oriHeight = m_Bitmap.Height;

                Bitmap bm = null;
                bool disposeNecessary = false;
                // Bitmaps up to 80 pixels wide are used as they are. Wider ones are scaled to
                // width 80 with the same aspect ratio, so 200x120 becomes 80x48.
                if (oriWidth <= 80)
                {
                    bm = m_Bitmap;
                }
                else
                {
                    oriWidth = 80;
                    oriHeight = Convert.ToInt32(m_Bitmap.Height / (float)m_Bitmap.Width * oriWidth);
                    bm = new Bitmap(oriWidth, oriHeight);
                    disposeNecessary = true;
                }

                Graphics gr = Graphics.FromImage(bm);
                gr.DrawImage(m_Bitmap, 0, 0, oriWidth, oriHeight);

                // GetHicon creates a native icon for the new cursor. The previous handle is
                // destroyed and this one stored, so only the latest handle is held until Dispose.
                IntPtr hBitmap = bm.GetHicon();
                Cursor cursor = new Cursor(hBitmap);
                if (m_CursorHandle != IntPtr.Zero)
                    User32Library.DestroyIcon(m_CursorHandle);
                m_CursorHandle = hBitmap;

                gr.Dispose();
                if(disposeNecessary)
                    bm.Dispose();

                return cursor;
	        }
        }
        #endregion
        /// <summary>
        /// creates Bitmap
        /// </summary>
        /// <returns>True if success</returns>
        private bool RefreshBitmap()
        {
            // A PDF appearance supplies the bitmap and is stored as PNG bytes in ImageData. The
            // branch below then decodes the bitmap again from those bytes.
            if (_pdfAppearence != null) // Pdf pre-rendering
            {
                m_Bitmap = _pdfAppearence.GetBitmap();
                MemoryStream ms = new MemoryStream();
                m_Bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                annotation.ImageData = ms.ToArray();
                ms.Dispose();
            }

            string stampText = "";
            // Image bytes take priority over text. With text only, a blank bitmap is sized from
            // the measured text plus 6 pixels each way.
            if ((annotation.ImageData != null) || !String.IsNullOrEmpty(annotation.Content))
            {
                MemoryStream oms = new MemoryStream();
                if (oms != null)
                {
                    if (m_Bitmap != null)
                    {
                        m_Bitmap.Dispose();
                    }
                    if (annotation.ImageData != null)
                    {
                        oms.Write(annotation.ImageData, 0, annotation.ImageData.Length);
                        oms.Position = 0;
                        
                        m_Bitmap = new Bitmap(oms);
                    }
                    else if (!String.IsNullOrEmpty(annotation.Content))
                    {
                        // The text is measured with a Graphics object created from the viewer
                        // control.
                        Graphics g = PageCanvas.Viewer.CreateGraphics();
                        SizeF size = g.MeasureString(annotation.Content, annotation.Font);
                        g.Dispose();

                        // For example, text measuring 120.7x18.2 gives a 126x24 bitmap.
                        m_Bitmap = new Bitmap((int)size.Width + 6, (int)size.Height + 6);

                        g = Graphics.FromImage(m_Bitmap);
                        g.FillRectangle(Brushes.LightGray, new Rectangle(0, 0, (int)size.Width + 6, (int)size.Height + 6));
                        // Filling with light grey and then making that colour transparent leaves a
                        // clear background for the text.
                        m_Bitmap.MakeTransparent(Color.LightGray);
                        g.Dispose();
                    }
                }

                if (m_Bitmap == null)
                {
                    // False is returned only when a source was present but no bitmap came out of
                    // it.
                    return false;
                }
                // Content that is the image's own Base64 (stored below) is no stamp text.
                if (!String.IsNullOrEmpty(annotation.Content) && (annotation.ImageData == null || annotation.Content != System.Convert.ToBase64String(annotation.ImageData)))
                {
                    // The text is drawn after its placeholders are filled and it is fitted to the
                    // bitmap width.
                    Graphics g = Graphics.FromImage(m_Bitmap);
                    stampText = CreateStampText(g, annotation.Content);
                    if (stampText != "")
                    {
                        SolidBrush sb = new SolidBrush(annotation.ForeColor);
                        g.DrawString(stampText, annotation.Font, sb, new RectangleF(0, 0, m_Bitmap.Width, m_Bitmap.Height), m_StringFormat);
                        sb.Dispose();
                    }
                    g.Dispose();
                }
                // With empty Content, Content receives the Base64 of the image bytes. The check
                // above recognises that exact string on later calls, so it is never drawn as stamp
                // text.
                if (annotation.Content == "")
                {
                    if (stampText == "")
                    {
                        annotation.Content = System.Convert.ToBase64String(oms.ToArray());
                        oms.Close();
                        oms.Dispose();

                    }
                    else
                    {
                        MemoryStream nms = new MemoryStream();
                        m_Bitmap.Save(nms, System.Drawing.Imaging.ImageFormat.Png);
                        annotation.Content = System.Convert.ToBase64String(nms.ToArray());
                        nms.Close();
                        nms.Dispose();
                    }
                }
            }
            // If a bitmap is still missing, it is decoded from Content as Base64 image bytes.
            if ((m_Bitmap == null) && (annotation.Content != ""))
            {
                MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(annotation.Content));

                m_Bitmap = new Bitmap(ms);
                ms.Close();
                ms.Dispose();
            }            

            return true;
        }

        /// <summary>
        /// Sets necessary boolean-Properties inside Annotation to default-values.
        /// </summary>
        internal override void SetDefaults()
        {
            // New stamps start with editing disabled.
            annotation.EditEnabled = false;
        }
        /// <summary>
        /// Adjust StampBitmap to actual page margins.
        /// </summary>
        protected override void CheckMarginsAndAdjustPath()
        {
            if ((m_Bitmap == null) || (PageCanvas == null))
            {
                return;
            }

            Rectangle modelArea = this.PageCanvas.PageToModelTrsf(this.PageCanvas.Surface.ClientRectangle);
                 
            int minX = modelArea.X;
            int maxX = modelArea.X + modelArea.Width;
            int minY = modelArea.Y;
            int maxY = modelArea.Y + modelArea.Height;

            int x1 = annotation.Path[0].X;
            int x2 = annotation.Path[1].X;
            int y1 = annotation.Path[0].Y;
            int y2 = annotation.Path[1].Y;

            // Each loop shifts both coordinates of an axis one unit at a time, so the stamp moves
            // without changing size. Left and top are fixed first, then right and bottom, so a
            // stamp larger than the area ends flush with the right or bottom edge. For example,
            // with minX 0 and maxX 100, the x range -20..30 becomes 0..50.
            while (x1 < minX)
            {
                x1 = x1 + 1;
                x2 = x2 + 1;
            }
            while (x2 > maxX)
            {
                x2 = x2 - 1;
                x1 = x1 - 1;
            }

            while (y1 < minY)
            {
                y1 = y1 + 1;
                y2 = y2 + 1;
            }
            while (y2 > maxY)
            {
                y2 = y2 - 1;
                y1 = y1 - 1;
            }

            annotation.Path[0] = new Point(x1, y1);
            annotation.Path[1] = new Point(x2, y2);
        }
        /// <summary>
        /// Takes m_Bitmap and draws m_StampText referencing m_Font,
        /// to make bitmap representation of StampAnnotation
        /// </summary>
        /// <param name="p_Graphics">Graphics-Object, where text is drawn on</param>
        /// <param name="stampText">Text to be drawn</param>
        private string CreateStampText(Graphics p_Graphics, string stampText)
        {
            if (p_Graphics != null)
            {
                // %DATE is always replaced with today's date as dd.MM.yyyy; %USER is replaced only
                // when PropertyContainer holds a value for it.
                stampText = stampText.Replace(AnnotationConst.STAMP_TEXT_DATE_VAR, DateTime.Now.ToString("dd.MM.yyyy"));
                if (m_PropertyContainer.ContainsKey(AnnotationConst.STAMP_TEXT_USER_VAR))
                    stampText = stampText.Replace(AnnotationConst.STAMP_TEXT_USER_VAR, (string)m_PropertyContainer[AnnotationConst.STAMP_TEXT_USER_VAR]);

                bool pointsOn = false;
                p_Graphics.PageUnit = GraphicsUnit.Pixel;

                float textWidth = p_Graphics.MeasureString(stampText, annotation.Font).Width;
                // The font is first shrunk one size step at a time, replacing and disposing
                // annotation.Font, so the smaller font stays on the annotation. At or below
                // MIN_FONT_SIZE, characters are dropped from the end instead, each time measuring
                // with "..." appended, and that suffix is added once the text fits.
                while (textWidth > m_Bitmap.Width)
                {
                    if (annotation.Font.Size > MIN_FONT_SIZE)
                    {
                        Font oldFont = annotation.Font;
                        annotation.Font = new Font(oldFont.Name, oldFont.Size - 1, oldFont.Style);
                        textWidth = p_Graphics.MeasureString(stampText, annotation.Font).Width;

                        oldFont.Dispose();
                    }
                    else
                    {
                        pointsOn = true;
                        stampText = stampText.Remove(stampText.Length - 1);
                        textWidth = p_Graphics.MeasureString(stampText + "...", annotation.Font).Width;
                    }
                }

                if (pointsOn)
                {
                    stampText += "...";
                }                

            }
            return stampText;
        }

        internal bool IsValid()
        {
            // A stamp can be drawn from image bytes alone, or from text when a font is set.
            return (annotation.ImageData != null || (!String.IsNullOrEmpty(annotation.Content) && annotation.Font != null));
        }
    }

    /// <summary>
    /// Shared annotation constants: the layer name for annotations outside any layer, the
    /// line-height steps, the note transparency range, the stamp file names, and the stamp text
    /// placeholders.
    /// </summary>
    public class AnnotationConst
    {
        /// <summary>
        /// default-layerName contains all annotations, that
        /// are not part of a layer.
        /// </summary>
        public const String STAND_ALONE_LAYER_NAME = "StandAloneLayer";

        public const int NO_LINE_HEIGHT = 0;
        public const int SMALL_LINE_HEIGHT = 1;
        public const int NORMAL_LINE_HEIGHT = 2;
        public const int BIG_LINE_HEIGHT = 4;
        public const int BIGGEST_LINE_HEIGHT = 6;

        public const int MIN_NOTE_TRANSPARENT = 50;
        public const int MAX_NOTE_TRANSPARENT = 100;


        /// <summary>
        /// file extension for stamp-file
        /// </summary>
        public const string STAMP_FILE_EXTENSION = "stamp";
        /// <summary>
        /// subpath for a stamp-file, will be appended to the app-path
        /// </summary>
        public const string STAMP_PATH_NAME = "stamps";

        /// <summary>
        /// Placeholders that CreateStampText replaces inside stamp text.
        /// </summary>
        public const string STAMP_TEXT_DATE_VAR = "%DATE";
        public const string STAMP_TEXT_USER_VAR = "%USER";

    }
    /// <summary>
    /// Contains names of xml-elements that won't change
    /// names are constant
    /// </summary>
    public class AnnotationXmlConst
    {
        //m_AnnotationDocument
        public const String Annotation = "annotation";
        public const String LayerList = "layer_list";
        public const String Layer = "layer";
        public const String ElementList = "element_list";


        //m_MarkedContentElement
        public const String AnnotationNote = "annotation_note";
        public const String AnnotationFreetext = "annotation_freetext";
        public const String AnnotationMarker = "annotation_marker";
        public const String AnnotationStamp = "annotation_stamp";
        public const String AnnotationLine = "annotation_line";
        public const String AnnotationRectangle = "annotation_rectangle";
        public const String AnnotationEllipse = "annotation_ellipse";
        public const String AnnotationFreehand = "annotation_freehand";
        public const String AnnotationBlackening = "annotation_blackening";
        public const String Path = "path";
        public const String PathsList = "pathslist";
        public const String Point = "point";
        public const String Location = "location";
        public const String Content = "content";
        internal const String ID = "id";
        internal const String Name = "name";
        internal const String Visible = "visible";
        internal const string EditEnabled = "edit_enabled";
        internal const string DeleteEnabled = "delete_enabled";
        internal const string Locked = "locked";
        internal const string CreationDate = "creation_date";
        internal const String RedactType = "redaction_type";
        internal const string X = "x";
        internal const string Y = "y";

        internal const String FontName = "font_name";
        internal const String FontSize = "font_size";
        internal const String FontStyle = "font_style";
        internal const String ForeColor = "forecolor";
        internal const String BackColor = "backcolor";
        internal const String LineColor = "linecolor";
        internal const string PageNr = "page_nr";
        internal const string MoveEnabled = "move_enabled";
        internal const string LineThickness = "line_thickness";
        internal const string BeginningType = "linebeginningtype";
        internal const string EndingType = "lineendingtype";
        internal const string Width = "width";
        internal const string Height = "height";
        internal const string ImageData = "imagedate";
    }

    public class AnnotationStampXmlConst
    {
        /// <summary>
        /// Names used for the fields of a stamp definition: text, font, image, dpi, text offsets,
        /// colours, line and size.
        /// </summary>
        public const string ANNOTATION_STAMP = "annotation_stamp";
        public const string STAMP_TEXT = "stamp_text";
        public const string STAMP_FONT = "stamp_font";
        public const string STAMP_IMAGE = "stamp_image";

        public const string DISPLAY_NAME = "display_name";

        public const string TEXT = "text";

        public const string FONT_NAME = "name";
        public const string FONT_SIZE = "size";
        public const string FONT_COLOR = "color";

        public const string FORMAT = "format";
        public const string FILE = "file";

        public const string DPI = "dpi";

        public const string TEXTOFFSETY = "textoffsetY";

        public const string TEXTOFFSETX = "textoffsetX";

        public const string BACK_COLOR = "back_color";

        public const string LINE_COLOR = "line_color";
        public const string LINE_THICKNESS = "line_thickness";
        public const string WIDTH = "width";
        public const string HEIGHT = "height";

    }

}
