using System;
using System.Collections.Generic;

using Alvavex.EvteVia.Archive;

namespace Alvavex.EvteVia.Annotation {
    /// <summary>
    /// Das Interface IAnnotationLayer ist unabh√§ngig von der Implementierung des XDocuments.
    /// Dadurch k√∂nnen auch unterschiedliche Dokumenttypen 
    /// (Microsoft Office Dokumente, Macromedia Flash,...) mit ein und der sleben
    /// Funktionalit√§t ausgestattet werden.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(IAnnotationLayer))]
    public interface IAnnotationLayer {
        /// <summary>
        /// Add methods report success as a bool rather than throwing.
        /// </summary>
        bool AddAnnotation(AnnotationElement elem);
        bool AddAnnotationList(List<AnnotationElement> list);
        bool RemoveAnnotation(AnnotationElement elem);
        void ClearAnnotations();
        /// <summary>
        /// Read only count; together with GetAnnotation it gives index based access to the
        /// elements.
        /// </summary>
        int AnnotationCount{get;}
        AnnotationElement GetAnnotation(int index);

        string Authorisation{get;set;}
        string Creator {get;set;}
        DateTime CreationTime{get;set;}
        int Index{get;set;}
        string ID{get;set;}
        string Modifier{get;set;}
        DateTime ModificationTime{get;set;}
        string Name{get;set;}
        /// <summary>
        /// Same archive status type as the elements, for saving layers.
        /// </summary>
        ArchiveStatus Status{get;set;}
        object Tag{get;set;}
        bool Visible{get;set;}
        void Show(bool invalidate);
        void Hide(bool invalidate);
        bool EditEnabled {get;set;}
        bool DeleteEnabled {get;set;}
        /// <summary>
        /// Requests a repaint of the layer.
        /// </summary>
        void Invalidate();
        /// <summary>
        /// Returns the concrete AnnotationLayer type.
        /// </summary>
        AnnotationLayer Copy();
    }
}
