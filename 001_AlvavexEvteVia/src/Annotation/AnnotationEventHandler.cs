/*
 * Signature for annotation event handlers, taking a sender and AnnotationEventArgs.
 */
using System;

namespace Alvavex.EvteVia.Annotation {
    public delegate void AnnotationEventHandler(Object sender,AnnotationEventArgs e);
}
