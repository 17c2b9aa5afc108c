using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Alvavex.EvteVia.Annotation
{
    /// <summary>
    /// Draws a hyperlink as a frame in the line colour and runs its link when it is clicked.
    /// Content holds the target: a URI, a file to launch, a page number or a named action.
    /// </summary>
    internal class AnnotationHyperlinkRenderer : AnnotationRectangleRenderer
    {
        internal AnnotationHyperlinkRenderer(AnnotationElement anno)
            : base(anno)
        {
        }

        internal override AnnotationType Type
        {
            get { return AnnotationType.Hyperlink; }
        }

        /// <summary>
        /// URI, Launch and GoToR targets are handed to the shell, which opens them in the program
        /// registered for them. GoTo goes to the page number in Content; Named goes to the page
        /// that the PDF action name stands for.
        /// </summary>
        internal void DoAction()
        {
            if (String.IsNullOrEmpty(annotation.Content))
                return;

            switch (annotation.LinkType)
            {
                case AnnotationLinkType.URI:
                case AnnotationLinkType.Launch:
                case AnnotationLinkType.GoToR:
                    Process.Start(annotation.Content);
                    break;

                case AnnotationLinkType.GoTo:
                    PageCanvas.Viewer.GotoPage(Convert.ToInt32(annotation.Content));
                    break;

                case AnnotationLinkType.Named:
                    int page = 0;
                    if (annotation.Content == "NextPage")
                        page = PageCanvas.PageNr + 1;
                    else if (annotation.Content == "PrevPage")
                        page = PageCanvas.PageNr - 1;
                    else if (annotation.Content == "FirstPage")
                        page = 1;
                    else if (annotation.Content == "LastPage")
                        page = PageCanvas.Document.PageCount;
                    // Unknown names and a step before the first page do nothing.
                    if (page > 0)
                        PageCanvas.Viewer.GotoPage(page);
                    break;
            }
        }

        /// <summary>
        /// Shows the link target as the tooltip of the page surface.
        /// </summary>
        internal void ShowToolTip(ToolTip p_ToolTip)
        {
            if (p_ToolTip.GetToolTip(PageCanvas.Surface) != annotation.Content)
                p_ToolTip.SetToolTip(PageCanvas.Surface, annotation.Content);
        }
    }
}
