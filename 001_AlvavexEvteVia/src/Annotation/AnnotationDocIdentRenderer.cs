using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvavex.EvteVia.Annotation
{
    /// <summary>
    /// Writes the document identifier set on the viewer (DocIdent) at the point Path[0], placed
    /// with one click. It is moved, never resized.
    /// </summary>
    internal class AnnotationDocIdentRenderer : AnnotationRenderer
    {
        internal AnnotationDocIdentRenderer(AnnotationElement anno)
            : base(anno)
        {
        }

        internal override AnnotationType Type
        {
            get { return AnnotationType.DocIdent; }
        }

        /// <summary>
        /// Takes the identifier, the note font and the note font colour of the viewer. Without a
        /// page canvas, as while the type is first set, nothing is known yet.
        /// </summary>
        internal override void SetDefaults()
        {
            if (PageCanvas != null)
            {
                annotation.Content = PageCanvas.Viewer.DocIdent;
                annotation.Font = new Font(PageCanvas.Viewer.NoteFontName, PageCanvas.Viewer.NoteFontSize, PageCanvas.Viewer.NoteFontStyle);
                annotation.ForeColor = PageCanvas.Viewer.FontColorNote;
            }
        }

        /// <summary>
        /// The text's measured size, placed at Path[0]; empty without a point, text or font.
        /// </summary>
        internal override Rectangle GetBoundingBox()
        {
            if ((annotation.Path.Count == 0) || String.IsNullOrEmpty(annotation.Content) || (annotation.Font == null))
                return new Rectangle();
            return new Rectangle(annotation.Path[0], TextRenderer.MeasureText(annotation.Content, annotation.Font));
        }

        protected override void _Render(Graphics p_Graphics, Rectangle rect, bool p_IsDirectDraw)
        {
            if (rect.IsEmpty)
                return;
            SolidBrush textBrush = new SolidBrush(annotation.ForeColor);
            p_Graphics.DrawString(annotation.Content, annotation.Font, textBrush, rect.Location);
            textBrush.Dispose();
        }

        internal override void CreateOverlay(OverlayStringFormatter overlaySF)
        {
            if (!GetBoundingBox().IsEmpty)
                overlaySF.Text(annotation.Content, 0, annotation.ForeColor, annotation.Font, annotation.Path[0]);
        }
    }
}
