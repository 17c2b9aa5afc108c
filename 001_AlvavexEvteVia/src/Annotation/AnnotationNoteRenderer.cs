using System;
using System.Drawing;

namespace Alvavex.EvteVia.Annotation
{
    /// <summary>
    /// Draws a note: the rectangle between Path[0] and Path[1] in the back colour with the content
    /// text written inside in the note's font and fore colour. Base of the free-text renderer.
    /// </summary>
    internal class AnnotationNoteRenderer : AnnotationRectangleRenderer
    {
        internal AnnotationNoteRenderer(AnnotationElement anno)
            : base(anno)
        { }

        internal override AnnotationType Type
        {
            get { return AnnotationType.Note; }
        }

        /// <summary>
        /// Takes the note font currently set on the viewer. Without a page canvas, as while the
        /// type is first set, there is no viewer yet and the font stays.
        /// </summary>
        internal override void SetDefaults()
        {
            if (PageCanvas != null)
                annotation.Font = new Font(PageCanvas.Viewer.NoteFontName, PageCanvas.Viewer.NoteFontSize, PageCanvas.Viewer.NoteFontStyle);
        }

        internal override void CreateOverlay(OverlayStringFormatter overlaySF)
        {
            base.CreateOverlay(overlaySF);
            if (!String.IsNullOrEmpty(annotation.Content) && (annotation.Font != null))
                overlaySF.Text(annotation.Content, 0, annotation.ForeColor, annotation.Font, bv);
        }

        protected override void _Render(Graphics p_Graphics, Rectangle rect, bool p_IsDirectDraw)
        {
            base._Render(p_Graphics, rect, p_IsDirectDraw);
            if (!String.IsNullOrEmpty(annotation.Content) && (annotation.Font != null))
            {
                SolidBrush textBrush = new SolidBrush(annotation.ForeColor);
                p_Graphics.DrawString(annotation.Content, annotation.Font, textBrush, rect);
                textBrush.Dispose();
            }
        }
    }
}
