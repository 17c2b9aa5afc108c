/*
 * Reuses the note annotation renderer unchanged for free-text annotations; the only difference is
 * that it reports its type as Freetext.
 */
using System;
using Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject;

namespace Alvavex.EvteVia.Annotation
{
    internal class AnnotationFreetextRenderer : AnnotationNoteRenderer
    {
        internal AnnotationFreetextRenderer(AnnotationElement anno)
            : base(anno)
        { }

        internal override AnnotationType Type
        {
            get { return AnnotationType.Freetext; }
        }
    }
}
