using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Alvavex.EvteVia.Annotation
{
    /// <summary>
    /// Draws a freehand annotation: every list in PathsList is one stroke, drawn as connected
    /// lines in the line colour and thickness. A hit on any stroke moves the whole drawing.
    /// </summary>
    internal class AnnotationFreehandRenderer : AnnotationRenderer
    {
        internal AnnotationFreehandRenderer(AnnotationElement anno)
            : base(anno)
        {
        }

        internal override AnnotationType Type
        {
            get { return AnnotationType.Freehand; }
        }

        /// <summary>
        /// The strokes as drawn, one point list per stroke, in model coordinates.
        /// </summary>
        internal List<List<Point>> DisplayPath
        {
            get { return annotation.PathsList; }
        }

        protected override void _Render(Graphics p_Graphics, Rectangle rect, bool p_IsDirectDraw)
        {
            SmoothingMode sm = p_Graphics.SmoothingMode;
            p_Graphics.SmoothingMode = SmoothingMode.HighQuality;
            Pen pen = new Pen(annotation.LineColor, annotation.LineThickness);
            pen.StartCap = LineCap.Round;
            pen.EndCap = LineCap.Round;
            pen.LineJoin = LineJoin.Round;
            foreach (List<Point> stroke in DisplayPath)
            {
                // A single point has no segment yet.
                if (stroke.Count > 1)
                    p_Graphics.DrawLines(pen, stroke.ToArray());
            }
            pen.Dispose();
            p_Graphics.SmoothingMode = sm;
        }

        internal override void CreateOverlay(OverlayStringFormatter overlaySF)
        {
            foreach (List<Point> stroke in DisplayPath)
            {
                overlaySF.Line(annotation.LineColor, stroke.ToArray());
            }
        }

        /// <summary>
        /// Only a point on a stroke, within the line thickness, hits; the drawing is moved, never
        /// resized.
        /// </summary>
        internal override bool Contains(int p_x, int p_y, ref bool p_doResize)
        {
            p_doResize = false;
            bool result = false;
            Pen p = new Pen(Color.Black, annotation.LineThickness);
            foreach (List<Point> stroke in DisplayPath)
            {
                if (stroke.Count < 2)
                    continue;
                GraphicsPath pathOutline = new GraphicsPath();
                pathOutline.AddLines(stroke.ToArray());
                result = pathOutline.IsOutlineVisible(new Point(p_x, p_y), p);
                pathOutline.Dispose();
                if (result)
                {
                    annotation.AnnoHit = AnnotationHit.InnerHit;
                    break;
                }
            }
            p.Dispose();
            return result;
        }
    }
}
