/*
 * Shapes that can end a line, with None first.
 */
namespace Alvavex.EvteVia.Annotation {
    public enum LineEndingType {
        None, 
        Square, 
        Circle, 
        Diamond, 
        OpenArrow, 
        ClosedArrow, 
        Butt, 
        ROpenArrow, 
        RClosedArrow
    };
}
