/*
 * Kinds of annotation element, with None as the default first value.
 */
namespace Alvavex.EvteVia.Annotation {
    public enum AnnotationType {
        None,
        Note, 
        Line, 
        Stamp, 
        Marker, 
        DocIdent, 
        AdhocSign, 
        Rectangle, 
        Ellipse, 
        Freehand, 
        Freetext, 
        FreetextCallout, 
        Blackening, 
        Hyperlink
    };
}
