using System;
using System.Drawing;
using System.Collections.Generic;
using Alvavex.EvteVia.Archive;

namespace Alvavex.EvteVia.Annotation {
    /// <summary>
    /// Das Interface IAnnotationElement ist unabh√§ngig von der Implementierung des XDocuments.
    /// Dadurch k√∂nnen auch unterschiedliche Dokumenttypen 
    /// (Microsoft Office Dokumente, Macromedia Flash,...) mit ein und der sleben
    /// Funktionalit√§t ausgestattet werden.
    /// </summary>
    public interface IAnnotationElement {
        /// <summary>
        /// Authorisation, Creator and Modifier are plain strings; the interface sets no format for
        /// them.
        /// </summary>
        string Authorisation {get;set;}
        Color BackColor {get;set;}
        DateTime CreationTime {get;set;}
        string Content {get;set;}
        string Creator {get;set;}
        Font Font {get;set;}
        Color ForeColor {get;set;}
        /// <summary>
        /// ID is a string and Index an int, so an element can be looked up by either.
        /// </summary>
        string ID {get;set;}
        int Index {get;set;}
        Color LineColor {get;set;}
        int LineThickness {get;set;}
        DateTime ModificationTime {get;set;}
        string Modifier {get;set;}
        /// <summary>
        /// Rotation and Page are ints; no range is laid down here.
        /// </summary>
        int Rotation {get;set;}
        int Page {get;set;}
        /// <summary>
        /// Path holds the points that define the element shape, as drawing points.
        /// </summary>
        List<Point> Path {get;set;}
        Object Tag {get;set;}
        ContentAlignment TextAlign {get;set;}
        Point TextOffset {get;set;}
        /// <summary>
        /// Uses the archive status type, so save logic can tell new, modified and deleted elements
        /// apart.
        /// </summary>
        ArchiveStatus Status {get;set;}
        AnnotationType Type {get;set;}
        bool EditEnabled {get;set;}
        bool MoveEnabled {get;set;}
        bool DeleteEnabled {get;set;}
        /// <summary>
        /// Back reference to the owning layer.
        /// </summary>
        AnnotationLayer Layer {get;set;}
        bool Visible {get;set;}
        /// <summary>
        /// The flag says whether a repaint is requested straight away.
        /// </summary>
        void Show(bool invalidate);
        void Hide(bool invalidate);
        /// <summary>
        /// Returns the concrete AnnotationElement type, not the interface.
        /// </summary>
        AnnotationElement Copy();
    }
}
