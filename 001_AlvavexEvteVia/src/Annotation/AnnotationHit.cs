namespace Alvavex.EvteVia.Annotation {
    /// <summary>
    /// Liste aller m√∂glichen Trefferpunkten 
    /// innerhalb eines Annotationsobjektes
    /// </summary>
    public enum AnnotationHit {
        /// <summary>
        /// Values are explicit, so the numbers stay fixed even if members are reordered; zero means
        /// no hit.
        /// </summary>
        None                    = 0,       //Kein Knoten gefunden
        LeftBorderHit           = 1,       //linke Seite
        RightBorderHit          = 2,       //rechte Seite
        LowerBorderHit          = 3,       //untere Seite
        UpperBorderHit          = 4,       //obere Seite
        InnerHit                = 5,       //innere Seite
        LeftCornerHit           = 6,       // left corner hit
        RightCornerHit          = 7,       // right corner hit
        VertexHit               = 8        // hit at any vertex of an polygon
    };
}
