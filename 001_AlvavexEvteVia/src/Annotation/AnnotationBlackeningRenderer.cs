/*
 * Supplies the rectangle renderer for blackening annotations; it changes nothing from its base
 * except reporting AnnotationType.Blackening as its type.
 */
using System;
using System.Windows.Forms;
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Util;
using Alvavex.EvteVia.ViewerFragment;
using Alvavex.EvteVia.Controls;



namespace Alvavex.EvteVia.Annotation
{
  internal class AnnotationBlackeningRenderer : AnnotationRectangleRenderer
  {
    internal AnnotationBlackeningRenderer(AnnotationElement anno)
      : base(anno)
    {
    }
    internal override AnnotationType Type
    {
      get
      {
        return AnnotationType.Blackening;
      }
    }
  }
}
