namespace Alvavex.EvteVia.Annotation {
    //
    // Annotation
    //
    // !CAUTION: when changing this, the archivemanagers have to be udpated!!!
    //

    public enum AnnotationStatus {
        /// <summary>
        /// Values are implicit from zero; reordering changes the numbers that code outside this
        /// file relies on.
        /// </summary>
        UnModified, 
        New, 
        Modified, 
        Deleted
    };
}
